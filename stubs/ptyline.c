/* Stand-in support for the PDC stand-in (stubs/pdc_device.py), not part of PDC.exe: an LD_PRELOAD
 * library for mono. Mono's SerialPort.Open sets DTR and RTS through the TIOCMGET, TIOCMSET,
 * TIOCMBIS and TIOCMBIC ioctls, which a pseudo terminal refuses. When the real call fails for one
 * of those, this answers from a word of modem lines that it keeps; all else passes through.
 * Build: gcc -shared -fPIC -o stubs/ptyline.so stubs/ptyline.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int modem_lines;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    int *arg, result;

    va_start(ap, request);
    arg = va_arg(ap, int *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL)) {
        switch (request) {
        case TIOCMGET: *arg = modem_lines; return 0;
        case TIOCMSET: modem_lines = *arg; return 0;
        case TIOCMBIS: modem_lines |= *arg; return 0;
        case TIOCMBIC: modem_lines &= ~*arg; return 0;
        }
    }
    return result;
}
