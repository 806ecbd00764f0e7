/* Stand-in for kernel32 GetModuleFileName (main module only): the path of the .exe that mono runs, in Windows form. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>
#include <limits.h>
#include <unistd.h>

/* hModule is ignored: the answer is always the program's own exe, the first ".exe" argument of the
   process (mono X.exe ..., mono-service's own exe skipped), or the process image when there is none. Separators after the root become backslashes. */
uint32_t GetModuleFileName(void *hModule, char *lpFilename, int32_t nSize)
{
    char args[8192], path[PATH_MAX], full[PATH_MAX];
    size_t n = 0, len;
    char *p;
    FILE *f;
    (void)hModule;
    path[0] = '\0';
    f = fopen("/proc/self/cmdline", "rb");
    if (f) { n = fread(args, 1, sizeof(args) - 1, f); fclose(f); }
    args[n] = '\0';
    for (p = args; p < args + n; p += strlen(p) + 1)
    {
        len = strlen(p);
        const char *base = strrchr(p, '/') ? strrchr(p, '/') + 1 : p;
        if (strncasecmp(base, "mono-service", 12) == 0) continue; /* the service host, not the program */
        if (len > 4 && strcasecmp(p + len - 4, ".exe") == 0) { strncpy(path, p, sizeof(path) - 1); path[sizeof(path) - 1] = '\0'; break; }
    }
    if (path[0] == '\0')
    {
        ssize_t r = readlink("/proc/self/exe", path, sizeof(path) - 1);
        path[r > 0 ? r : 0] = '\0';
    }
    if (realpath(path, full) == NULL) strcpy(full, path);
    for (p = full + 1; *p; p++) if (*p == '/') *p = '\\'; /* the root stays "/" so Mono sees an absolute path */
    if (lpFilename == NULL || nSize <= 0) return 0;
    len = strlen(full);
    if (len >= (size_t)nSize) len = (size_t)nSize - 1;
    memcpy(lpFilename, full, len);
    lpFilename[len] = '\0';
    return (uint32_t)len;
}
