/* Stand-in for the camera makers' Raw2Rgb.dll (the real one can't be had): turns a Bayer
 * raw frame into 24-bit B,G,R pixels, each pixel taking the colours of its 2x2 Bayer cell. */
#include <stddef.h>
#include <stdint.h>

/* Offsets of the red and blue sites inside a 2x2 cell, 0 = top-left ... 3 = bottom-right;
 * the other two sites are green. */
static void demosaic(uint8_t *rgb, const uint8_t *raw, int width, int height, int red, int blue,
                     const uint8_t *lutR, const uint8_t *lutG, const uint8_t *lutB, int flip)
{
    for (int y = 0; y < height; y++) {
        int cy = y & ~1;
        if (cy + 1 >= height) cy = height >= 2 ? height - 2 : 0;
        uint8_t *out = rgb + (size_t)(flip ? height - 1 - y : y) * width * 3;
        for (int x = 0; x < width; x++) {
            int cx = x & ~1;
            if (cx + 1 >= width) cx = width >= 2 ? width - 2 : 0;
            int site[4];
            for (int i = 0; i < 4; i++) {
                int sx = cx + (i & 1), sy = cy + (i >> 1);
                site[i] = raw[(size_t)(sy < height ? sy : cy) * width + (sx < width ? sx : cx)];
            }
            int g = 0;
            for (int i = 0; i < 4; i++) if (i != red && i != blue) g += site[i];
            g /= 2;
            int r = site[red], b = site[blue];
            out[3 * x] = lutB ? lutB[b] : (uint8_t)b;
            out[3 * x + 1] = lutG ? lutG[g] : (uint8_t)g;
            out[3 * x + 2] = lutR ? lutR[r] : (uint8_t)r;
        }
    }
}

/* Daheng layouts: 1 GB, 2 GR, 3 BG, 4 RG (first row first). */
int ConvertBayer2Rgb(uint8_t *dest, uint8_t *src, int width, int height, int convertType,
                     uint8_t *lutR, uint8_t *lutG, uint8_t *lutB, int flip, int layout)
{
    static const int red[] = { 2, 2, 1, 3, 0 }, blue[] = { 1, 1, 2, 0, 3 };
    if (layout < 1 || layout > 4) layout = 2;
    demosaic(dest, src, width, height, red[layout], blue[layout], lutR, lutG, lutB, flip);
    return 0;
}

/* FCAM patterns: 0x10000000 GB, 0x10000001 BG, 0x10000002 GR, 0x10000003 RG. */
int FC_Raw2Rgb(uint8_t *rgb, uint8_t *raw, uint32_t width, uint32_t height, int pattern, int arithmetic)
{
    static const int red[] = { 2, 3, 1, 0 }, blue[] = { 1, 0, 2, 3 };
    int p = pattern & 3;
    demosaic(rgb, raw, (int)width, (int)height, red[p], blue[p], 0, 0, 0, 0);
    return 0;
}
