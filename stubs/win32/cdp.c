/* kernel32 drive queries of continuous data protection (007 CDPUtil.GetCDPDrives, FileSystemNotification): the one fixed
   drive of this machine is the root "/". GetLogicalDriveStrings fills the buffer (one byte a char, as Mono marshals the
   char[]) with "/", a NUL and the closing NUL, and answers the length without the closing NUL; GetDriveType answers
   DRIVE_FIXED (3) for a folder that exists, DRIVE_NO_ROOT_DIR (1) otherwise. */
#include <stdint.h>
#include <string.h>
#include <sys/stat.h>

uint32_t GetLogicalDriveStrings(uint32_t size, char *buffer)
{
    if (size < 3)
        return 3;
    memcpy(buffer, "/\0", 3);
    return 2;
}
uint32_t GetLogicalDriveStringsA(uint32_t size, char *buffer) { return GetLogicalDriveStrings(size, buffer); }

uint32_t GetDriveType(const char *root)
{
    struct stat st;
    return root && stat(root, &st) == 0 && S_ISDIR(st.st_mode) ? 3 : 1;
}
uint32_t GetDriveTypeA(const char *root) { return GetDriveType(root); }
