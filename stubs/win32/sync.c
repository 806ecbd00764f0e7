/* Stand-in for user32 GetLastInputInfo (011_Sync's idle tracking): the last keyboard or mouse input on the X display
   (DISPLAY) is now minus the X server's idle time (MIT-SCREEN-SAVER extension, libXss loaded at run time), as a tick of
   the clock of Mono's Environment.TickCount (CLOCK_MONOTONIC_COARSE in ms), so the caller's TickCount - dwTime is the
   idle time and never wraps. Without a display the last input is at tick 0 (boot). */
#include <stdint.h>
#include <dlfcn.h>
#include <time.h>

typedef struct { uint32_t cbSize; uint32_t dwTime; } LASTINPUTINFO;
typedef struct { unsigned long window; int state; int kind; unsigned long til_or_since, idle, eventMask; } XScreenSaverInfo;

/* The display's idle time in ms into *idle; 0 when there is no display or extension. The connection is opened at the
   first call and kept: Xvfb resets, and its idle time with it, whenever its last client leaves. */
static int x_idle_ms(unsigned long *idle)
{
    static int tried;
    static void *dpy;
    static unsigned long (*root)(void *);
    static int (*info)(void *, unsigned long, XScreenSaverInfo *);
    void *xss, *(*open)(const char *);
    int (*query)(void *, int *, int *);
    XScreenSaverInfo si;
    int ev, err;
    if (!tried)
    {
        tried = 1;
        if ((xss = dlopen("libXss.so.1", RTLD_NOW)) == 0) return 0;
        open = (void *(*)(const char *))dlsym(xss, "XOpenDisplay");
        root = (unsigned long (*)(void *))dlsym(xss, "XDefaultRootWindow");
        query = (int (*)(void *, int *, int *))dlsym(xss, "XScreenSaverQueryExtension");
        info = (int (*)(void *, unsigned long, XScreenSaverInfo *))dlsym(xss, "XScreenSaverQueryInfo");
        if (!open || !root || !query || !info || (dpy = open(0)) == 0) return 0;
        if (!query(dpy, &ev, &err)) dpy = 0;
    }
    if (dpy == 0 || !info(dpy, root(dpy), &si)) return 0;
    *idle = si.idle;
    return 1;
}

int GetLastInputInfo(LASTINPUTINFO *plii)
{
    struct timespec ts;
    unsigned long idle;
    if (plii == 0 || plii->cbSize != sizeof(LASTINPUTINFO)) return 0;
    plii->dwTime = 0;
    if (x_idle_ms(&idle) && clock_gettime(CLOCK_MONOTONIC_COARSE, &ts) == 0)
        plii->dwTime = (uint32_t)((uint64_t)ts.tv_sec * 1000 + ts.tv_nsec / 1000000 - idle);
    return 1;
}
