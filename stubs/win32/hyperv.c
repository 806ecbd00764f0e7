/* Windows path separators for the Hyper-V helper programs: loaded with LD_PRELOAD (Mono 6 has no MONO_IOMAP), these libc
   file-system entry points turn each '\' of a path into '/' before the call, so "D:/bk\vm\Hypervbackup.ini" names a file in
   the folder vm. Without LD_PRELOAD nothing calls them (libc's own entry points come first). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <dirent.h>
#include <sys/types.h>
#include <errno.h>

struct stat;
struct statfs;
struct statvfs;
struct statx;
struct timespec;
struct timeval;
struct utimbuf;

/* Mono's Process.Start(url) runs the URL itself as a program (its xdg-open fallback is never reached): a path holding
   "scheme://" is xdg-open here, and execve hands it the URL, as the Windows shell opens a URL in the browser. */
#define XDG_OPEN "/usr/bin/xdg-open"
static const char *url_in(const char *path)
{
    const char *u = path ? strstr(path, "://") : NULL;
    while (u && u > path && ((u[-1] >= 'a' && u[-1] <= 'z') || (u[-1] >= 'A' && u[-1] <= 'Z'))) u--;
    return u;
}

/* A copy of path with '/' for '\' (into buf, or malloc'd when longer), or path itself when it has none. */
static const char *fs(const char *path, char *buf, size_t size)
{
    size_t n, i;
    char *p;
    if (url_in(path)) return strcpy(buf, XDG_OPEN);
    if (path == NULL || strchr(path, '\\') == NULL) return path;
    n = strlen(path);
    p = n < size ? buf : malloc(n + 1);
    for (i = 0; i <= n; i++) p[i] = path[i] == '\\' ? '/' : path[i];
    return p;
}
#define PATHBUF 4096
#define MAP(a) char b_##a[PATHBUF]; const char *m_##a = fs(a, b_##a, PATHBUF)
#define DONE(a) if (m_##a != a && m_##a != b_##a) free((void *)m_##a)
#define REAL(ret, name, ...) static ret (*real)(__VA_ARGS__); if (!real) real = dlsym(RTLD_NEXT, #name)

#define WRAP1(ret, name, T2, a2) \
    ret name(const char *p, T2 a2) { REAL(ret, name, const char *, T2); MAP(p); ret r = real(m_p, a2); DONE(p); return r; }
#define WRAP1AT(ret, name, T3, a3) \
    ret name(int d, const char *p, T3 a3) { REAL(ret, name, int, const char *, T3); MAP(p); ret r = real(d, m_p, a3); DONE(p); return r; }
#define WRAP2(ret, name) \
    ret name(const char *p, const char *q) { REAL(ret, name, const char *, const char *); MAP(p); MAP(q); ret r = real(m_p, m_q); DONE(p); DONE(q); return r; }

static int open_mode(int flags, va_list ap) { return (flags & 0100) || (flags & 020000000) ? va_arg(ap, int) : 0; } /* O_CREAT, O_TMPFILE */

int tray_mountinfo(const char *p);                   /* tray.c: the mapped drives as mounts */
int tray_statfs(const char *p, struct statfs *st);
int open(const char *p, int flags, ...)
{ va_list ap; va_start(ap, flags); int mode = open_mode(flags, ap); va_end(ap); int t = tray_mountinfo(p); if (t >= 0) return t;
  REAL(int, open, const char *, int, int); MAP(p); int r = real(m_p, flags, mode); DONE(p); return r; }
int open64(const char *p, int flags, ...)
{ va_list ap; va_start(ap, flags); int mode = open_mode(flags, ap); va_end(ap);
  REAL(int, open64, const char *, int, int); MAP(p); int r = real(m_p, flags, mode); DONE(p); return r; }
int openat(int d, const char *p, int flags, ...)
{ va_list ap; va_start(ap, flags); int mode = open_mode(flags, ap); va_end(ap);
  REAL(int, openat, int, const char *, int, int); MAP(p); int r = real(d, m_p, flags, mode); DONE(p); return r; }
int openat64(int d, const char *p, int flags, ...)
{ va_list ap; va_start(ap, flags); int mode = open_mode(flags, ap); va_end(ap);
  REAL(int, openat64, int, const char *, int, int); MAP(p); int r = real(d, m_p, flags, mode); DONE(p); return r; }

WRAP1(int, creat, unsigned int, mode)
WRAP1(int, creat64, unsigned int, mode)
WRAP1(FILE *, fopen, const char *, m)
WRAP1(FILE *, fopen64, const char *, m)
WRAP1(int, stat, struct stat *, st)
WRAP1(int, stat64, struct stat *, st)
WRAP1(int, lstat, struct stat *, st)
WRAP1(int, lstat64, struct stat *, st)
WRAP1(int, access, int, mode)
WRAP1(int, euidaccess, int, mode)
WRAP1(int, chmod, unsigned int, mode)
WRAP1(int, truncate, long, len)
WRAP1(int, truncate64, long, len)
WRAP1(char *, realpath, char *, resolved)
int statfs(const char *p, struct statfs *st)
{ if (tray_statfs(p, st)) return 0; REAL(int, statfs, const char *, struct statfs *); MAP(p); int r = real(m_p, st); DONE(p); return r; }
int statfs64(const char *p, struct statfs *st)
{ if (tray_statfs(p, st)) return 0; REAL(int, statfs64, const char *, struct statfs *); MAP(p); int r = real(m_p, st); DONE(p); return r; }
WRAP1(int, statvfs, struct statvfs *, st)
WRAP1(int, statvfs64, struct statvfs *, st)
WRAP1(int, utime, const struct utimbuf *, t)
WRAP1(int, utimes, const struct timeval *, t)
WRAP1(int, lutimes, const struct timeval *, t)
WRAP1AT(int, unlinkat, int, flags)
WRAP1AT(int, mkdirat, unsigned int, mode)

/* The managed side splits the path on '/' only, so it asks for "a\b\c" in one step: the missing folders are made here. */
int mkdir(const char *p, unsigned int mode)
{
    REAL(int, mkdir, const char *, unsigned int); MAP(p);
    int r = real(m_p, mode);
    if (r != 0 && errno == ENOENT && m_p != p)
    {
        char *c, *q = strdup(m_p);
        for (c = strchr(q + 1, '/'); c; c = strchr(c + 1, '/')) { *c = '\0'; real(q, mode); *c = '/'; }
        free(q);
        r = real(m_p, mode);
    }
    DONE(p); return r;
}
int rmdir(const char *p) { REAL(int, rmdir, const char *); MAP(p); int r = real(m_p); DONE(p); return r; }
int unlink(const char *p) { REAL(int, unlink, const char *); MAP(p); int r = real(m_p); DONE(p); return r; }
int chdir(const char *p) { REAL(int, chdir, const char *); MAP(p); int r = real(m_p); DONE(p); return r; }
DIR *opendir(const char *p) { REAL(DIR *, opendir, const char *); MAP(p); DIR *r = real(m_p); DONE(p); return r; }
WRAP2(int, rename)
WRAP2(int, link)
WRAP2(int, symlink)

int fstatat(int d, const char *p, struct stat *st, int flags)
{ REAL(int, fstatat, int, const char *, struct stat *, int); MAP(p); int r = real(d, m_p, st, flags); DONE(p); return r; }
int fstatat64(int d, const char *p, struct stat *st, int flags)
{ REAL(int, fstatat64, int, const char *, struct stat *, int); MAP(p); int r = real(d, m_p, st, flags); DONE(p); return r; }
int statx(int d, const char *p, int flags, unsigned int mask, struct statx *st)
{ REAL(int, statx, int, const char *, int, unsigned int, struct statx *); MAP(p); int r = real(d, m_p, flags, mask, st); DONE(p); return r; }
int faccessat(int d, const char *p, int mode, int flags)
{ REAL(int, faccessat, int, const char *, int, int); MAP(p); int r = real(d, m_p, mode, flags); DONE(p); return r; }
int fchmodat(int d, const char *p, unsigned int mode, int flags)
{ REAL(int, fchmodat, int, const char *, unsigned int, int); MAP(p); int r = real(d, m_p, mode, flags); DONE(p); return r; }
int utimensat(int d, const char *p, const struct timespec *t, int flags)
{ REAL(int, utimensat, int, const char *, const struct timespec *, int); MAP(p); int r = real(d, m_p, t, flags); DONE(p); return r; }
int renameat(int d, const char *p, int e, const char *q)
{ REAL(int, renameat, int, const char *, int, const char *); MAP(p); MAP(q); int r = real(d, m_p, e, m_q); DONE(p); DONE(q); return r; }
int renameat2(int d, const char *p, int e, const char *q, unsigned int flags)
{ REAL(int, renameat2, int, const char *, int, const char *, unsigned int); MAP(p); MAP(q); int r = real(d, m_p, e, m_q, flags); DONE(p); DONE(q); return r; }
long readlink(const char *p, char *buf, size_t size)
{ REAL(long, readlink, const char *, char *, size_t); MAP(p); long r = real(m_p, buf, size); DONE(p); return r; }
int execve(const char *p, char *const argv[], char *const envp[])
{ REAL(int, execve, const char *, char *const *, char *const *); char *const a[] = { "xdg-open", (char *)url_in(p), NULL };
  if (a[1]) return real(XDG_OPEN, a, envp);
  MAP(p); int r = real(m_p, argv, envp); DONE(p); return r; }
