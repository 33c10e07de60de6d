/*
 * STAND-IN support, not part of the program: a preload library that lets Mono's SerialPort open
 * the pseudo-terminal of stubs/tethered_balloon.py in place of a real serial port.
 *
 * Mono sets DTR and RTS as it opens a port, and a pseudo-terminal refuses the modem-line ioctls
 * with ENOTTY. Where the real call fails that way, TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC
 * succeed here instead, TIOCMGET reporting no lines set; every other call is passed on.
 *
 * Build: gcc -shared -fPIC -o stubs/serialpty.so stubs/serialpty.c -ldl
 * Use:   LD_PRELOAD=$PWD/stubs/serialpty.so mono ...
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, void *);
	va_list args;
	void *argument;
	int result;

	va_start(args, request);
	argument = va_arg(args, void *);
	va_end(args);

	if (real_ioctl == NULL)
	{
		real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
	}
	result = real_ioctl(fd, request, argument);
	if (result == -1 && errno == ENOTTY &&
		(request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
	{
		if (request == TIOCMGET)
		{
			*(int *)argument = 0;
		}
		return 0;
	}
	return result;
}
