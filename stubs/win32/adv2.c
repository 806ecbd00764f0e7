/* Windows API stand-in entry points of the advanced-backup screens (001): kernel32 FindFirstFile/FindNextFile/FindClose and
   GetFileAttributes over the Linux file system ("\" paths become "/"). */
#include <dirent.h>
#include <fnmatch.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define WEAK __attribute__((weak))

typedef struct {
    uint32_t attributes;
    uint32_t times[6];
    uint32_t sizeHigh, sizeLow, reserved0, reserved1;
    char name[260];
    char altName[14];
} FIND_DATA;

typedef struct { DIR *dir; char folder[PATH_MAX]; char pattern[260]; } FIND_HANDLE;

static void to_unix(char *dst, const char *src, size_t size)
{
    snprintf(dst, size, "%s", src);
    for (char *p = dst; *p; p++)
        if (*p == '\\') *p = '/';
}

static uint32_t attributes_of(const char *path)
{
    struct stat st;
    if (stat(path, &st) != 0) return 0xFFFFFFFFu;
    return S_ISDIR(st.st_mode) ? 0x10u : 0x80u; /* FILE_ATTRIBUTE_DIRECTORY / NORMAL */
}

static int next_entry(FIND_HANDLE *h, FIND_DATA *data)
{
    struct dirent *e;
    while ((e = readdir(h->dir)) != NULL) {
        if (fnmatch(h->pattern, e->d_name, 0) != 0) continue;
        char full[PATH_MAX];
        struct stat st;
        snprintf(full, sizeof full, "%s/%s", h->folder, e->d_name);
        memset(data, 0, sizeof *data);
        data->attributes = attributes_of(full);
        if (stat(full, &st) == 0) {
            data->sizeHigh = (uint32_t)((uint64_t)st.st_size >> 32);
            data->sizeLow = (uint32_t)st.st_size;
        }
        snprintf(data->name, sizeof data->name, "%s", e->d_name);
        return 1;
    }
    return 0;
}

WEAK intptr_t FindFirstFile(const char *fileName, FIND_DATA *data)
{
    char path[PATH_MAX];
    to_unix(path, strncmp(fileName, "\\\\?\\", 4) == 0 ? fileName + 4 : fileName, sizeof path);
    char *slash = strrchr(path, '/');
    FIND_HANDLE *h = calloc(1, sizeof *h);
    if (!h) return -1;
    if (slash) { *slash = 0; snprintf(h->folder, sizeof h->folder, "%s", *path ? path : "/"); snprintf(h->pattern, sizeof h->pattern, "%s", slash + 1); }
    else { snprintf(h->folder, sizeof h->folder, "."); snprintf(h->pattern, sizeof h->pattern, "%s", path); }
    if (strcmp(h->pattern, "*.*") == 0) snprintf(h->pattern, sizeof h->pattern, "*");
    h->dir = opendir(h->folder);
    if (!h->dir || !next_entry(h, data)) {
        if (h->dir) closedir(h->dir);
        free(h);
        return -1;
    }
    return (intptr_t)h;
}
WEAK intptr_t FindFirstFileA(const char *fileName, FIND_DATA *data) { return FindFirstFile(fileName, data); }

WEAK int FindNextFile(intptr_t handle, FIND_DATA *data) { return handle != -1 && next_entry((FIND_HANDLE *)handle, data); }
WEAK int FindNextFileA(intptr_t handle, FIND_DATA *data) { return FindNextFile(handle, data); }

WEAK int FindClose(intptr_t handle)
{
    if (handle == -1 || handle == 0) return 0;
    FIND_HANDLE *h = (FIND_HANDLE *)handle;
    closedir(h->dir);
    free(h);
    return 1;
}

WEAK uint32_t GetFileAttributes(const char *fileName)
{
    char path[PATH_MAX];
    to_unix(path, fileName, sizeof path);
    return attributes_of(path);
}
WEAK uint32_t GetFileAttributesA(const char *fileName) { return GetFileAttributes(fileName); }
