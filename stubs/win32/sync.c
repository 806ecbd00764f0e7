/* Stand-in for user32 GetLastInputInfo (011_Sync's idle tracking): this machine has no keyboard or mouse the program
   can watch, so the last input is reported at tick 0 (boot) and the idle time is the time since boot. */
#include <stdint.h>

typedef struct { uint32_t cbSize; uint32_t dwTime; } LASTINPUTINFO;

int GetLastInputInfo(LASTINPUTINFO *plii)
{
    if (plii == 0 || plii->cbSize != sizeof(LASTINPUTINFO)) return 0;
    plii->dwTime = 0;
    return 1;
}
