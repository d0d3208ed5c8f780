/*
 * Stand-in support for the MotProtect relay (device), written for this project: a preload shim
 * letting Mono's SerialPort open a pty. Mono sets DTR/RTS with the modem-line ioctls, which a
 * pseudo-terminal refuses with ENOTTY; this wraps ioctl so that TIOCMBIS, TIOCMBIC, TIOCMGET and
 * TIOCMSET succeed in that case, keeping the line bits per descriptor.
 *
 * Build: gcc -shared -fPIC -o stubs/relay/modemlines.so stubs/relay/modemlines.c -ldl
 * Use:   LD_PRELOAD=/path/to/modemlines.so mono App.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

#define MAX_FDS 1024
/* Bits reported by TIOCMGET when nothing was set yet: a peer that is present and ready. */
#define DEFAULT_BITS (TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD)
/* Lines the host may drive itself. */
#define HOST_BITS (TIOCM_DTR | TIOCM_RTS)

typedef int (*ioctl_fn)(int, unsigned long, ...);

static int lines[MAX_FDS];
static unsigned char known[MAX_FDS];

static int get_bits(int fd)
{
    if (fd >= 0 && fd < MAX_FDS && known[fd])
        return lines[fd];
    return DEFAULT_BITS;
}

static void set_bits(int fd, int bits)
{
    if (fd >= 0 && fd < MAX_FDS) {
        /* The peer side (CTS, DSR, CD) always reads as present. */
        lines[fd] = (bits & HOST_BITS) | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        known[fd] = 1;
    }
}

int ioctl(int fd, unsigned long request, ...)
{
    static ioctl_fn real_ioctl;
    va_list ap;
    void *arg;
    int rc, saved;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (!real_ioctl)
        real_ioctl = (ioctl_fn)dlsym(RTLD_NEXT, "ioctl");
    if (!real_ioctl) {
        errno = ENOSYS;
        return -1;
    }

    rc = real_ioctl(fd, request, arg);
    if (rc != -1 || errno != ENOTTY)
        return rc;

    saved = errno;
    switch (request) {
    case TIOCMGET:
        if (!arg)
            break;
        *(int *)arg = get_bits(fd);
        return 0;
    case TIOCMSET:
        if (!arg)
            break;
        set_bits(fd, *(const int *)arg);
        return 0;
    case TIOCMBIS:
        if (!arg)
            break;
        set_bits(fd, get_bits(fd) | *(const int *)arg);
        return 0;
    case TIOCMBIC:
        if (!arg)
            break;
        set_bits(fd, get_bits(fd) & ~*(const int *)arg);
        return 0;
    default:
        break;
    }
    errno = saved;
    return rc;
}
