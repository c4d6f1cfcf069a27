/* Stand-in for the Daheng CG frame-grabber card libraries: the state CGVideo.dll and
 * CGVidEx.dll share. */
#include <pthread.h>
#include <stdint.h>

#define CARD 1

typedef struct __attribute__((packed)) { int hcg; int nDevice; int nNumber; void *pParam; } SNAP_INFO;
typedef int (*SNAP_PROC)(SNAP_INFO *info);

struct card {
    int open, width, height, bits, frame, generation, offset, brightness, contrast;
    uint8_t *memory;
    SNAP_PROC callback;
    void *param;
    pthread_mutex_t lock;
};

extern struct card card;
void cg_start(int offset);
void cg_stop(void);
