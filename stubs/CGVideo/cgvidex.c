/* Stand-in for the Daheng CG card's extension library CGVidEx.dll: snapping with a callback,
 * and copying a frame out of the card's static memory. */
#include <stdint.h>
#include <string.h>
#include "cgvideo.h"

enum { CG_OK = 0, CG_PARAMETER_INVALID = -4, CG_CARD_HANDLE_INVALID = -7, CG_NOT_OPEN_SNAP_EX = -23 };

int CGOpenSnapEx(int hcg, SNAP_PROC callback, void *param)
{
    if (hcg != CARD || !card.open) return CG_CARD_HANDLE_INVALID;
    card.callback = callback;
    card.param = param;
    return CG_OK;
}

int CGStartSnapEx(int hcg, int offset, int interlace, short sum)
{
    if (hcg != CARD || !card.open) return CG_CARD_HANDLE_INVALID;
    if (!card.callback) return CG_NOT_OPEN_SNAP_EX;
    cg_start(offset);
    return CG_OK;
}

int CGStopSnapEx(int hcg)
{
    if (hcg != CARD || !card.open) return CG_CARD_HANDLE_INVALID;
    cg_stop();
    return CG_OK;
}

int CGCloseSnapEx(int hcg)
{
    if (hcg != CARD || !card.open) return CG_CARD_HANDLE_INVALID;
    cg_stop();
    card.callback = 0;
    return CG_OK;
}

/* Copies width x height pixels of bits/8 bytes from the 32-bit address, rows flipped on asking. */
int CGDataTransform(uint8_t *dest, int source, int width, int height, int bits, int flip)
{
    if (!dest || !source || width <= 0 || height <= 0 || bits % 8) return CG_PARAMETER_INVALID;
    const uint8_t *src = (const uint8_t *)(uintptr_t)(uint32_t)source;
    size_t row = (size_t)width * bits / 8;
    for (int y = 0; y < height; y++)
        memcpy(dest + row * y, src + row * (flip ? height - 1 - y : y), row);
    return CG_OK;
}
