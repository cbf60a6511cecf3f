/* Stand-in for the user32.dll functions the program calls, for running under Mono on Linux
 * (Mono finds it through the dllmap in Cydario/App.config). There are no Win32 windows
 * here: window lookups find none, messages go nowhere and carets and window positions are
 * left to Mono. GetLastInputInfo reports the X server's idle time (XScreenSaver extension). */
#include <pthread.h>
#include <stdint.h>
#include <time.h>
#include <X11/Xlib.h>
#include <X11/extensions/scrnsaver.h>

typedef struct { uint32_t cbSize; uint32_t dwTime; } LASTINPUTINFO;
typedef int (*ENUMPROC)(int hwnd, int lParam);

static pthread_mutex_t x_lock = PTHREAD_MUTEX_INITIALIZER;
static Display *x_display;
static XScreenSaverInfo *x_info;

static uint32_t tick_count(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC_COARSE, &ts); /* the clock of Mono's Environment.TickCount */
    return (uint32_t)(ts.tv_sec * 1000 + ts.tv_nsec / 1000000);
}

/* dwTime is the tick count of the last input: now less the X server's idle time. */
int GetLastInputInfo(LASTINPUTINFO *plii)
{
    unsigned long idle = 0;
    int event_base, error_base;

    pthread_mutex_lock(&x_lock);
    if (!x_display && (x_display = XOpenDisplay(NULL)) && XScreenSaverQueryExtension(x_display, &event_base, &error_base))
        x_info = XScreenSaverAllocInfo();
    if (x_info && XScreenSaverQueryInfo(x_display, DefaultRootWindow(x_display), x_info))
        idle = x_info->idle;
    pthread_mutex_unlock(&x_lock);

    plii->dwTime = tick_count() - (uint32_t)idle;
    return 1;
}

long HideCaret(void *hwnd) { return 1; }

intptr_t SetWindowPos(void *hwnd, int after, int x, int y, int cx, int cy, int flags) { return 1; }

int EnumWindows(ENUMPROC callback, int lParam) { return 1; }

int GetWindowText(int hwnd, char *text, int max)
{
    if (max > 0)
        text[0] = 0;
    return 0;
}

int GetClassName(int hwnd, char *name, int max)
{
    if (max > 0)
        name[0] = 0;
    return 0;
}

int PostMessage(void *hwnd, int msg, int wParam, int lParam) { return 0; }

intptr_t SendMessage(void *hwnd, int msg, int wParam, const void *lParam) { return 0; }
