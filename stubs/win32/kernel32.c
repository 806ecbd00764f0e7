/* Stand-in for the kernel32 entry points the product's DllImport lines reach on Linux (built into libwin32stub.so). */
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

/* Process heap: one pseudo handle; blocks come from malloc. */
void *GetProcessHeap(void) { return (void *)1; }
void *HeapAlloc(void *heap, uint32_t flags, uint32_t bytes)
{
    (void)heap;
    return (flags & 0x8) ? calloc(1, bytes ? bytes : 1) : malloc(bytes ? bytes : 1); /* 0x8: HEAP_ZERO_MEMORY */
}
int HeapFree(void *heap, uint32_t flags, void *block) { (void)heap; (void)flags; free(block); return 1; }

/* Byte length of a zero-terminated string. */
int lstrlen(const char *s) { return s ? (int)strlen(s) : 0; }
int lstrlenA(const char *s) { return lstrlen(s); }
