/* Stand-in for the HQ capture library (no device or SDK can be had here): it lists one device
 * which hands out a frame of a moving test pattern, 24-bit B,G,R, at the size and with the
 * exposure and gains it was given, about 30 frames a second. Settings are kept. */
#include <stddef.h>
#include <stdint.h>
#include <string.h>
#include <unistd.h>

typedef struct {
    uint8_t *Buffer;
    uint32_t Height, Width, OffsetX, OffsetY, Exposure;
    uint8_t Gain[3], Control, InternalUse, ColorOff[3], Reserved[4];
} CapInfoStruct;

static struct { int open, frame; CapInfoStruct info; } dev;
#define HANDLE ((void *)&dev)

int BeginDevice(const char *name, int *count, CapInfoStruct *info, void **handle)
{
    dev.open = 1;
    dev.info = *info;
    *count = 1;
    *handle = HANDLE;
    return 0;
}

int CloseDevice(void **handle)
{
    if (*handle != HANDLE || !dev.open) return -1;
    dev.open = 0;
    *handle = 0;
    return 0;
}

int HqDLGetTotalDeviceNum(void *handle, int *count)
{
    if (handle != HANDLE || !dev.open) return -1;
    *count = 1;
    return 0;
}

int SetCaptureInfo(void *handle, CapInfoStruct *info)
{
    if (handle != HANDLE || !dev.open) return -1;
    if (info->Width == 0 || info->Height == 0 || info->Width > 2048 || info->Height > 1536) return -1;
    dev.info = *info;
    return 0;
}

/* Vertical bars moving right; exposure and each channel's gain scale its brightness. */
int GetRawFrame(void *handle, CapInfoStruct *info, uint8_t *dest)
{
    if (handle != HANDLE || !dev.open) return -1;
    usleep(33000);
    *info = dev.info;
    uint32_t w = dev.info.Width, h = dev.info.Height;
    for (uint32_t y = 0; y < h; y++)
        for (uint32_t x = 0; x < w; x++) {
            int base = (int)((x + dev.frame * 4) & 127) + 64;
            for (int c = 0; c < 3; c++) {
                /* B,G,R in memory; Gain[] is R,G,B. */
                long v = (long)base * dev.info.Exposure / 300 * dev.info.Gain[2 - c] / 44 / 2;
                dest[((size_t)y * w + x) * 3 + c] = (uint8_t)(v > 255 ? 255 : v);
            }
        }
    dev.frame++;
    return 0;
}
