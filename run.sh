#!/usr/bin/env bash
# Builds RP02Prog and the RP-02 stand-in, starts the stand-in in this terminal (type its commands
# here) and RP02Prog under Mono once the stand-in's serial port exists.
set -e
cd "$(dirname "$0")"
. ./setup.sh
dotnet build stubs/RP02Device
link=/dev/ttyUSB0
( while [ ! -e $link ]; do sleep 0.2; done
  LD_PRELOAD=$PWD/stubs/ptyserial.so MONO_IOMAP=all mono src/ctecka/bin/Debug/net48/RP02Prog.exe ) &
mono stubs/RP02Device/bin/Debug/net48/RP02Device.exe $link || true
wait
