# Sourced by test.sh and run.sh: installs what is missing (Mono, Xvfb, gcc), starts Xvfb when there
# is no display, and builds stubs/ptyserial.so, the serial-line stand-in (stubs/ptyserial.c).
missing=""
for package in mono-complete xvfb gcc; do
  dpkg -s "$package" >/dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
  sudo=""; [ "$(id -u)" = 0 ] || sudo=sudo
  $sudo apt-get update
  DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y $missing
fi
if [ -z "${DISPLAY:-}" ]; then
  for n in $(seq 90 99); do [ -e /tmp/.X$n-lock ] || break; done
  Xvfb :$n -screen 0 1024x768x24 >/dev/null 2>&1 &
  xvfb_pid=$!
  trap 'kill $xvfb_pid 2>/dev/null' EXIT
  export DISPLAY=:$n
  sleep 1
fi
gcc -shared -fPIC -o stubs/ptyserial.so stubs/ptyserial.c -ldl
