/* Stand-in for the user32 window entry points the product calls: there are no Windows windows here, so every lookup answers "no window". */
#include <stdint.h>

int FindWindow(const void *className, const void *windowName) { (void)className; (void)windowName; return 0; }
int FindWindowA(const void *className, const void *windowName) { return FindWindow(className, windowName); }
int FindWindowW(const void *className, const void *windowName) { return FindWindow(className, windowName); }
int SetForegroundWindow(intptr_t hWnd) { (void)hWnd; return 0; }
