/* Stand-in for the Daheng CG frame-grabber card library CGVideo.dll (no card or SDK can be had
 * here): it lists one card which snaps a moving test pattern, 24-bit B,G,R at the output window
 * and with the brightness and contrast it was given, into its static memory. Its static memory
 * lies below 2 GB because the card's API hands addresses over as 32-bit integers. */
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <string.h>
#include <sys/mman.h>
#include <unistd.h>
#include "cgvideo.h"

struct card card = { .width = 768, .height = 576, .bits = 24, .lock = PTHREAD_MUTEX_INITIALIZER };

enum { CG_OK = 0, CG_PARAMETER_INVALID = -4, CG_CARD_HANDLE_INVALID = -7, CG_NO_CARD_FOUND = -8,
       CG_NOT_ENOUGH_SYSTEM_MEMORY = -10, CG_VIDEO_FORMAT_INVALID = -24 };
enum { RGB888 = 1, RGB8888 = 4 };
enum { BRIGHTNESS = 1, CONTRAST = 2 };
#define MEMORY (16 << 20)

int CGGetCardTotal(int *count) { *count = 1; return CG_OK; }

int BeginCGCard(int device, int *hcg)
{
    if (device != 1) return CG_NO_CARD_FOUND;
    if (!card.memory) {
        int flags = MAP_PRIVATE | MAP_ANONYMOUS;
#ifdef MAP_32BIT
        flags |= MAP_32BIT;
#endif
        void *memory = mmap((void *)0x40000000, MEMORY, PROT_READ | PROT_WRITE, flags, -1, 0);
        if (memory == MAP_FAILED || (uintptr_t)memory + MEMORY > 0x80000000u) return CG_NOT_ENOUGH_SYSTEM_MEMORY;
        card.memory = memory;
    }
    card.open = 1;
    card.brightness = card.contrast = 128;
    *hcg = CARD;
    return CG_OK;
}

int EndCGCard(int hcg)
{
    if (hcg != CARD || !card.open) return CG_CARD_HANDLE_INVALID;
    cg_stop();
    card.callback = 0;
    card.open = 0;
    return CG_OK;
}

int CGSetVideoFormat(int hcg, int format)
{
    if (hcg != CARD || !card.open) return CG_CARD_HANDLE_INVALID;
    if (format != RGB888 && format != RGB8888) return CG_VIDEO_FORMAT_INVALID;
    card.bits = format == RGB888 ? 24 : 32;
    return CG_OK;
}

int CGSetOutputWindow(int hcg, int x, int y, int width, int height)
{
    if (hcg != CARD || !card.open) return CG_CARD_HANDLE_INVALID;
    if (width <= 0 || height <= 0 || (size_t)width * height * 4 > MEMORY) return CG_PARAMETER_INVALID;
    card.width = width;
    card.height = height;
    return CG_OK;
}

/* 128 leaves the picture as it is; brightness shifts each level, contrast scales it about 128. */
int CGAdjustVideo(int hcg, int param, uint8_t value)
{
    if (hcg != CARD || !card.open) return CG_CARD_HANDLE_INVALID;
    if (param != BRIGHTNESS && param != CONTRAST) return CG_PARAMETER_INVALID;
    pthread_mutex_lock(&card.lock);
    if (param == BRIGHTNESS) card.brightness = value; else card.contrast = value;
    pthread_mutex_unlock(&card.lock);
    return CG_OK;
}

/* One frame into static memory at the offset: horizontal bands moving down. */
void cg_frame(int offset)
{
    int bytes = card.bits / 8;
    uint8_t *out = card.memory + offset;
    for (int y = 0; y < card.height; y++)
        for (int x = 0; x < card.width; x++) {
            int level = (((y + card.frame * 4) & 127) + 64 - 128) * card.contrast / 128 + card.brightness;
            uint8_t v = (uint8_t)(level < 0 ? 0 : level > 255 ? 255 : level);
            uint8_t *p = out + ((size_t)y * card.width + x) * bytes;
            p[0] = p[1] = p[2] = v;
            if (bytes == 4) p[3] = 255;
        }
    card.frame++;
}

int CGSnapShot(int hcg, int offset, short syncs, int interline, short sum)
{
    if (hcg != CARD || !card.open) return CG_CARD_HANDLE_INVALID;
    if (offset < 0 || offset + (size_t)card.width * card.height * card.bits / 8 > MEMORY) return CG_PARAMETER_INVALID;
    pthread_mutex_lock(&card.lock);
    cg_frame(offset);
    pthread_mutex_unlock(&card.lock);
    return CG_OK;
}

int CGStaticMemLock(int offset, int length, int *handle, int *address)
{
    if (!card.memory || offset < 0 || length < 0 || offset + length > MEMORY) return CG_PARAMETER_INVALID;
    *handle = 1;
    *address = (int)(uintptr_t)(card.memory + offset);
    return CG_OK;
}

int CGStaticMemUnlock(int handle) { return handle == 1 ? CG_OK : CG_PARAMETER_INVALID; }

static void *snapping(void *arg)
{
    int generation = (int)(intptr_t)arg;
    for (;;) {
        pthread_mutex_lock(&card.lock);
        if (generation != card.generation) { pthread_mutex_unlock(&card.lock); break; }
        cg_frame(card.offset);
        SNAP_INFO info = { CARD, 1, card.frame, card.param };
        SNAP_PROC callback = card.callback;
        pthread_mutex_unlock(&card.lock);
        if (callback) callback(&info);
        usleep(40000);
    }
    return 0;
}

void cg_start(int offset)
{
    pthread_mutex_lock(&card.lock);
    card.generation++;
    card.offset = offset;
    pthread_t thread;
    pthread_create(&thread, 0, snapping, (void *)(intptr_t)card.generation);
    pthread_detach(thread);
    pthread_mutex_unlock(&card.lock);
}

void cg_stop(void)
{
    pthread_mutex_lock(&card.lock);
    card.generation++;
    pthread_mutex_unlock(&card.lock);
}
