/*
 * Stand-in for a real serial line: an LD_PRELOAD library that lets Mono's SerialPort open the
 * pseudo-terminal of the RP-02 stand-in (stubs/RP02Device). Linux answers the modem-line
 * ioctls on a pty with ENOTTY, and SerialPort.Open() then fails; for those four requests
 * only, ENOTTY becomes success (TIOCMGET reads 0). Everything else passes through.
 * Build: gcc -shared -fPIC -o stubs/ptyserial.so stubs/ptyserial.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
