/*
 * Stand-in for the modem lines of a serial port (stubs/ptyshim), loaded with LD_PRELOAD. A
 * pseudo-terminal has no modem lines, so the modem-line ioctls fail on it ("Inappropriate ioctl
 * for device") and Mono's SerialPort.Open fails. Where the device refuses TIOCMGET, TIOCMSET,
 * TIOCMBIS or TIOCMBIC, this keeps the lines in a variable and reports success. A pty has no UART
 * settings either, which Mono reads and writes for a non-standard baud rate (DMX512's 250000):
 * there TIOCGSERIAL gives zeroed settings and TIOCSSERIAL is accepted. Every other call passes
 * through unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <linux/serial.h>
#include <sys/ioctl.h>

static int lines = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL) && arg) {
        switch (request) {
        case TIOCMGET: *(int *)arg = lines; return 0;
        case TIOCMSET: lines = *(int *)arg; return 0;
        case TIOCMBIS: lines |= *(int *)arg; return 0;
        case TIOCMBIC: lines &= ~*(int *)arg; return 0;
        case TIOCGSERIAL: memset(arg, 0, sizeof(struct serial_struct)); return 0;
        case TIOCSSERIAL: return 0;
        }
    }
    return result;
}
