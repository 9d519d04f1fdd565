/* LD_PRELOAD stand-in that lets a serial port program run on a pseudo-terminal:
 * - a pseudo-terminal has no modem lines, so the modem-line ioctls that Mono's SerialPort sends
 *   (DTR/RTS) fail there with ENOTTY; they are answered as if the lines were set;
 * - a pseudo-terminal drops the parity enable bit (PARENB), which glibc's tcsetattr reports as
 *   EINVAL; the bit is kept as input parity checking (INPCK), where the module emulator reads it,
 *   and tcgetattr gives it back as PARENB.
 * Every other call is passed on. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/sysmacros.h>
#include <sys/stat.h>
#include <termios.h>

static int is_pty(int fd)
{
    struct stat st;
    return fstat(fd, &st) == 0 && S_ISCHR(st.st_mode) && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real) real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    if ((request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC) && is_pty(fd)) {
        if (request == TIOCMGET) *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR;
        return 0;
    }
    return real(fd, request, arg);
}

int tcsetattr(int fd, int action, const struct termios *t)
{
    static int (*real)(int, int, const struct termios *);
    if (!real) real = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
    if (!is_pty(fd)) return real(fd, action, t);
    struct termios kept = *t;
    kept.c_iflag = (kept.c_cflag & PARENB) ? kept.c_iflag | INPCK : kept.c_iflag & ~INPCK;
    kept.c_cflag &= ~PARENB;
    return real(fd, action, &kept);
}

int tcgetattr(int fd, struct termios *t)
{
    static int (*real)(int, struct termios *);
    if (!real) real = (int (*)(int, struct termios *))dlsym(RTLD_NEXT, "tcgetattr");
    int r = real(fd, t);
    if (r == 0 && is_pty(fd) && (t->c_iflag & INPCK)) t->c_cflag |= PARENB;
    return r;
}
