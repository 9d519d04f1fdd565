/* Stand-in for the controller's platform library CE6_PlatFormBase.dll, built as
 * libCE6_PlatFormBase.so. ChangeSlot writes the chosen backplane slot to the file BACKPLANE_SLOT
 * in the working folder, where the module emulator (stubs/modemu.py) reads it. The slot count
 * comes from BACKPLANE_SLOTS (default 4); the counter is the monotonic clock in microseconds. */
#include <stdio.h>
#include <stdlib.h>
#include <time.h>
#include <stdint.h>

int QueryCounter(int64_t *count)
{
    struct timespec ts;
    if (clock_gettime(CLOCK_MONOTONIC, &ts) != 0) return 0;
    *count = (int64_t)ts.tv_sec * 1000000 + ts.tv_nsec / 1000;
    return 1;
}

int QueryFrequency(int64_t *frequency)
{
    *frequency = 1000000;
    return 1;
}

void ChangeSlot(unsigned char slot)
{
    FILE *f = fopen("BACKPLANE_SLOT", "w");
    if (f) { fprintf(f, "%d\n", slot); fclose(f); }
}

int32_t GetMCUSlotCount(void)
{
    const char *s = getenv("BACKPLANE_SLOTS");
    return s ? atoi(s) : 4;
}
