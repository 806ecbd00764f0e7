/* Stand-in for the Windows entry points the tray (009 BackupTray) calls beyond user32.c/kernel32.c: window calls answer
   "no window" (weak, so another helper's definition wins), the locale calls answer for the one en-US locale, and
   mpr WNetGetConnection answers from the mapped-drive list file named by WIN32STUB_MAPPED_DRIVES ("X: \\server\share" lines);
   the same drives are the network drives of Mono's DriveInfo.GetDrives (mountinfo and statfs, called from hyperv.c). */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <stdlib.h>
#include <unistd.h>
#include <sys/mman.h>
#include <sys/vfs.h>

#define WEAK __attribute__((weak))

WEAK int SendMessage(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam) { (void)hWnd; (void)msg; (void)wParam; (void)lParam; return 0; }
WEAK int SendMessageA(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam) { return SendMessage(hWnd, msg, wParam, lParam); }
WEAK int SendMessageW(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam) { return SendMessage(hWnd, msg, wParam, lParam); }
WEAK int ReleaseCapture(void) { return 1; }
WEAK int ShowWindow(intptr_t hWnd, int nCmdShow) { (void)hWnd; (void)nCmdShow; return 0; }
WEAK int SetWindowLong(intptr_t hWnd, int nIndex, int dwNewLong) { (void)hWnd; (void)nIndex; (void)dwNewLong; return 0; }
WEAK int SetWindowLongA(intptr_t hWnd, int nIndex, int dwNewLong) { return SetWindowLong(hWnd, nIndex, dwNewLong); }
WEAK int SetWindowLongW(intptr_t hWnd, int nIndex, int dwNewLong) { return SetWindowLong(hWnd, nIndex, dwNewLong); }
WEAK int CallWindowProc(int prev, int hWnd, int msg, intptr_t wParam, intptr_t lParam) { (void)prev; (void)hWnd; (void)msg; (void)wParam; (void)lParam; return 0; }
WEAK int CallWindowProcA(int prev, int hWnd, int msg, intptr_t wParam, intptr_t lParam) { return CallWindowProc(prev, hWnd, msg, wParam, lParam); }
WEAK int CallWindowProcW(int prev, int hWnd, int msg, intptr_t wParam, intptr_t lParam) { return CallWindowProc(prev, hWnd, msg, wParam, lParam); }

/* Locale: one locale, en-US (0x0409). */
WEAK uint16_t GetSystemDefaultLangID(void) { return 0x0409; }
WEAK uint32_t GetUserDefaultLCID(void) { return 0x0409; }
WEAK int GetLocaleInfo(uint32_t locale, uint32_t lcType, char *buf, int cch)
{
    const char *v = NULL;
    if ((locale & 0xFFFF) != 0x0409) return 0;
    switch (lcType) {
    case 0x01: v = "0409"; break;                    /* LOCALE_ILANGUAGE */
    case 0x02: v = "English (United States)"; break; /* LOCALE_SLANGUAGE */
    case 0x06: v = "United States"; break;           /* LOCALE_SCOUNTRY */
    case 0x07: v = "USA"; break;                     /* LOCALE_SABBREVCTRYNAME */
    case 0x0E: v = "."; break;                       /* LOCALE_SDECIMAL */
    case 0x0F: v = ","; break;                       /* LOCALE_STHOUSAND */
    case 0x1D: v = "/"; break;                       /* LOCALE_SDATE */
    case 0x1E: v = ":"; break;                       /* LOCALE_STIME */
    case 0x1F: v = "M/d/yyyy"; break;                /* LOCALE_SSHORTDATE */
    case 0x1004: v = "1252"; break;                  /* LOCALE_IDEFAULTANSICODEPAGE */
    default: return 0;
    }
    int n = (int)strlen(v) + 1;
    if (cch == 0) return n;
    if (buf == NULL || cch < n) return 0;
    memcpy(buf, v, n);
    return n;
}
WEAK int GetLocaleInfoA(uint32_t l, uint32_t t, char *b, int c) { return GetLocaleInfo(l, t, b, c); }

/* mpr: WNetGetConnection(localName, remoteName, ref length), UTF-16 strings (CharSet.Unicode) or ANSI. */
static int tray_lookup_drive(const char *local, char *remote, size_t cap)
{
    const char *file = getenv("WIN32STUB_MAPPED_DRIVES");
    char line[1024];
    FILE *f;
    if (file == NULL || (f = fopen(file, "r")) == NULL) return 0;
    while (fgets(line, sizeof line, f)) {
        char *sp = strchr(line, ' ');
        if (sp == NULL) continue;
        *sp = 0;
        if (strncasecmp(line, local, 2) == 0) {
            char *r = sp + 1;
            r[strcspn(r, "\r\n")] = 0;
            strncpy(remote, r, cap - 1);
            remote[cap - 1] = 0;
            fclose(f);
            return 1;
        }
    }
    fclose(f);
    return 0;
}
#define ERROR_MORE_DATA 234
#define ERROR_NOT_CONNECTED 2250
WEAK int WNetGetConnectionA(const char *local, char *remote, int *len)
{
    char r[1024];
    if (local == NULL || !tray_lookup_drive(local, r, sizeof r)) return ERROR_NOT_CONNECTED;
    int n = (int)strlen(r) + 1;
    if (*len < n) { *len = n; return ERROR_MORE_DATA; }
    memcpy(remote, r, n);
    return 0;
}
WEAK int WNetGetConnectionW(const uint16_t *local, uint16_t *remote, int *len)
{
    char l[8] = {0}, r[1024];
    int i;
    if (local == NULL) return ERROR_NOT_CONNECTED;
    for (i = 0; i < 7 && local[i]; i++) l[i] = (char)local[i];
    if (!tray_lookup_drive(l, r, sizeof r)) return ERROR_NOT_CONNECTED;
    int n = (int)strlen(r) + 1;
    if (*len < n) { *len = n; return ERROR_MORE_DATA; }
    for (i = 0; i < n; i++) remote[i] = (unsigned char)r[i];
    return 0;
}
WEAK int WNetGetConnection(const char *local, char *remote, int *len) { return WNetGetConnectionA(local, remote, len); }

/* Mono reads /proc/self/mountinfo for the drive list: the real one, then an NFS mount at "X:\" (octal \134) a mapped drive. */
int tray_mountinfo(const char *p)
{
    const char *file = getenv("WIN32STUB_MAPPED_DRIVES");
    char line[1024];
    size_t n;
    int fd, i = 0;
    FILE *f, *m;
    if (p == NULL || strcmp(p, "/proc/self/mountinfo") != 0 || file == NULL || (f = fopen(file, "r")) == NULL) return -1;
    fd = memfd_create("mountinfo", 0);
    if ((m = fopen(p, "r")) != NULL) {
        while ((n = fread(line, 1, sizeof line, m)) > 0) write(fd, line, n);
        fclose(m);
    }
    while (fgets(line, sizeof line, f))
        if (line[0] && line[1] == ':') dprintf(fd, "%d 1 0:%d / %c:\\134 rw - nfs stub rw\n", 90000 + i, 900 + i, line[0]), i++;
    fclose(f);
    lseek(fd, 0, SEEK_SET);
    return fd;
}
/* statfs of a mapped drive's root ("X:\"): an NFS file system, which Mono counts as DriveType.Network. */
int tray_statfs(const char *p, struct statfs *st)
{
    char r[1024];
    if (p == NULL || !p[0] || p[1] != ':' || (p[2] && (p[2] != '\\' || p[3])) || !tray_lookup_drive(p, r, sizeof r)) return 0;
    memset(st, 0, sizeof *st);
    st->f_type = 0x6969; /* NFS_SUPER_MAGIC */
    return 1;
}

/* GetWindowRect: there are no Windows windows, so no rectangle. */
WEAK int GetWindowRect(intptr_t hWnd, int *rect) { (void)hWnd; (void)rect; return 0; }
