/* kernel32 drive queries of continuous data protection (007 CDPUtil.GetCDPDrives, FileSystemNotification): this machine's
   one fixed drive is a folder a watcher can watch (not "/", whose /proc a recursive watcher cannot read): the folder named
   by WIN32STUB_DRIVE, else the data root named (UTF-16) in IBLocalAppPath.txt of the working folder, else "/".
   GetLogicalDriveStrings fills the buffer (one byte a char, as Mono marshals the char[]) with it, a NUL and the closing
   NUL, and answers the length without the closing NUL; GetDriveType answers DRIVE_FIXED (3) for a folder that exists,
   DRIVE_NO_ROOT_DIR (1) otherwise. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

/* The data root named (UTF-16) in IBLocalAppPath.txt of the working folder, with slashes; root is kept when there is none
   (also read by the Exchange restore stand-in, adv.c). */
void data_root(char *root, size_t size)
{
    FILE *f;
    size_t n = 0;
    int lo, hi;
    if (!(f = fopen("IBLocalAppPath.txt", "rb"))) return;
    while (n + 1 < size && (lo = fgetc(f)) != EOF && (hi = fgetc(f)) != EOF && lo != '\r' && lo != '\n' && (lo || hi))
        if (!(lo == 0xFF && hi == 0xFE))
            root[n++] = lo == '\\' ? '/' : lo;
    fclose(f);
    if (n > 0) root[n] = 0;
}

static void fixed_drive(char *drive, size_t size)
{
    const char *env = getenv("WIN32STUB_DRIVE");
    strcpy(drive, "/");
    if (env && *env) { snprintf(drive, size, "%s", env); return; }
    data_root(drive, size);
}

uint32_t GetLogicalDriveStrings(uint32_t size, char *buffer)
{
    char drive[1024];
    size_t n;
    fixed_drive(drive, sizeof drive);
    n = strlen(drive);
    if (size < n + 2)
        return n + 2;
    memcpy(buffer, drive, n);
    buffer[n] = buffer[n + 1] = 0;
    return n + 1;
}
uint32_t GetLogicalDriveStringsA(uint32_t size, char *buffer) { return GetLogicalDriveStrings(size, buffer); }

uint32_t GetDriveType(const char *root)
{
    struct stat st;
    return root && stat(root, &st) == 0 && S_ISDIR(st.st_mode) ? 3 : 1;
}
uint32_t GetDriveTypeA(const char *root) { return GetDriveType(root); }
