/* Stand-in for the Windows libraries user32.dll and advapi32.dll, built by stubs.targets into
 * libuser32.so and libadvapi32.so, which Mono loads for them. Each function only prints what
 * Windows would have done: no screensaver, window or mouse is touched, and nothing reboots. */
#include <stdio.h>

#ifdef LIB_user32
void mouse_event(int flags, int dx, int dy, int buttons, int extra)
{
    printf("user32: mouse_event flags=%d dx=%d dy=%d\n", flags, dx, dy);
}

void *GetDesktopWindow(void)
{
    printf("user32: GetDesktopWindow\n");
    return (void *)1;
}

void *SendMessage(void *window, unsigned int message, int wParam, int lParam)
{
    printf("user32: SendMessage message=0x%x wParam=0x%x to window %p\n", message, wParam, window);
    return 0;
}

int ShowWindow(void *window, int command)
{
    printf("user32: ShowWindow %p command=%d\n", window, command);
    return 1;
}

int SetForegroundWindow(void *window)
{
    printf("user32: SetForegroundWindow %p\n", window);
    return 1;
}
#endif

#ifdef LIB_advapi32
int InitiateSystemShutdown(const char *machine, const char *message, long long timeout, int forceAppsClosed, int reboot)
{
    printf("advapi32: InitiateSystemShutdown timeout=%lld force=%d reboot=%d (not done)\n", timeout, forceAppsClosed, reboot);
    return 1;
}
#endif
