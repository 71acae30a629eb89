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
#include <string.h>

/* As on Windows, InitiateSystemShutdown is refused until the process has enabled the shutdown
 * privilege (LUID 19 here) in its token. */
struct TokenPrivilege { unsigned int count; unsigned int luidLow; int luidHigh; unsigned int attributes; };
static int shutdownPrivilegeEnabled;

int OpenProcessToken(void *process, unsigned int access, void **token)
{
    *token = (void *)1;
    return 1;
}

int LookupPrivilegeValue(const char *system, const char *name, long long *luid)
{
    *luid = strcmp(name, "SeShutdownPrivilege") == 0 ? 19 : 0;
    return *luid != 0;
}

int AdjustTokenPrivileges(void *token, int disableAll, struct TokenPrivilege *state, unsigned int length, void *previous, void *returnLength)
{
    shutdownPrivilegeEnabled = !disableAll && state->count == 1 && state->luidLow == 19 && (state->attributes & 2);
    printf("advapi32: AdjustTokenPrivileges shutdown privilege %s\n", shutdownPrivilegeEnabled ? "enabled" : "not enabled");
    return 1;
}

int InitiateSystemShutdown(const char *machine, const char *message, unsigned int timeout, int forceAppsClosed, int reboot)
{
    if (!shutdownPrivilegeEnabled)
    {
        printf("advapi32: InitiateSystemShutdown access denied\n");
        return 0;
    }
    printf("advapi32: InitiateSystemShutdown timeout=%u force=%d reboot=%d (not done)\n", timeout, forceAppsClosed, reboot);
    return 1;
}
#endif
