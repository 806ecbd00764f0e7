/* Stand-in for the Windows entry points of the service's remote management: mpr WNetCancelConnection2 (no
   connection is open here: ERROR_NOT_CONNECTED) and wlanapi (the WLAN service does not run: no Wi-Fi). */
#include <stdint.h>

#define ERROR_NOT_CONNECTED 2250
#define ERROR_SERVICE_NOT_ACTIVE 1062

int WNetCancelConnection2W(const uint16_t *name, uint32_t flags, int force) { (void)name; (void)flags; (void)force; return ERROR_NOT_CONNECTED; }

uint32_t WlanOpenHandle(uint32_t version, void *reserved, uint32_t *negotiated, void **handle)
{
    (void)version; (void)reserved;
    if (negotiated) *negotiated = 0;
    if (handle) *handle = 0;
    return ERROR_SERVICE_NOT_ACTIVE;
}
uint32_t WlanCloseHandle(void *handle, void *reserved) { (void)handle; (void)reserved; return 0; }
uint32_t WlanEnumInterfaces(void *handle, void *reserved, void **list) { (void)handle; (void)reserved; if (list) *list = 0; return ERROR_SERVICE_NOT_ACTIVE; }
uint32_t WlanQueryInterface(void *handle, void *guid, int op, void *reserved, uint32_t *size, void **data, void *type)
{ (void)handle; (void)guid; (void)op; (void)reserved; (void)type; if (size) *size = 0; if (data) *data = 0; return ERROR_SERVICE_NOT_ACTIVE; }
void WlanFreeMemory(void *memory) { (void)memory; }
