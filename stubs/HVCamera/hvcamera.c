/* Stand-in for the Daheng HV camera library (no camera or SDK can be had here): it lists one
 * camera which, once snapping, writes a moving test pattern as a Bayer raw frame of the
 * resolution asked for into the caller's buffer and calls the caller back for each frame.
 * Settings it is given (resolution, window, exposure, gain, device memory) are kept. */
#include <pthread.h>
#include <stdint.h>
#include <string.h>
#include <unistd.h>

enum { STATUS_OK = 0, STATUS_NO_DEVICE_FOUND = -1, STATUS_DEVICE_HANDLE_INVALID = -2, STATUS_PARAMETER_INVALID = -12 };

typedef struct { void *hhv; int nDevice; int nIndex; void *pParam; } HV_SNAP_INFO;
typedef void (*SNAP_PROC)(HV_SNAP_INFO *info);

static const int sizes[3][2] = { { 1280, 1024 }, { 640, 512 }, { 320, 256 } };

static struct {
    int open, width, height, exposure, adc, speed, mode, frame, generation;
    int gain[4];
    uint8_t memory[256];
    SNAP_PROC callback;
    void *param;
    uint8_t *buffer;
    pthread_mutex_t lock;
} cam = { .width = 1280, .height = 1024, .exposure = 2000, .lock = PTHREAD_MUTEX_INITIALIZER };

#define HANDLE ((void *)&cam)
#define CHECK(h) if ((h) != HANDLE || !cam.open) return STATUS_DEVICE_HANDLE_INVALID

int HVGetDeviceTotal(int *count) { *count = 1; return STATUS_OK; }

int BeginHVDevice(int index, void **handle)
{
    if (index != 1) return STATUS_NO_DEVICE_FOUND;
    cam.open = 1;
    *handle = HANDLE;
    return STATUS_OK;
}

static void stop(void)
{
    pthread_mutex_lock(&cam.lock);
    cam.generation++;
    cam.buffer = 0;
    pthread_mutex_unlock(&cam.lock);
}

int EndHVDevice(void *h) { CHECK(h); stop(); cam.callback = 0; cam.open = 0; return STATUS_OK; }

/* Device type: one byte; 0 is a 1280x1024 camera. */
int HVGetDeviceInfo(void *h, int kind, void *buffer, int *size)
{
    CHECK(h);
    if (kind != 0) return STATUS_PARAMETER_INVALID;
    if (buffer) *(uint8_t *)buffer = 0;
    *size = 1;
    return STATUS_OK;
}

int HVSetSnapMode(void *h, int mode) { CHECK(h); cam.mode = mode; return STATUS_OK; }
int HVSetSnapSpeed(void *h, int speed) { CHECK(h); cam.speed = speed; return STATUS_OK; }
int HVADCControl(void *h, int control, int value) { CHECK(h); cam.adc = value; return STATUS_OK; }
int HVAECControl(void *h, int control, int value) { CHECK(h); cam.exposure = value; return STATUS_OK; }

int HVAGCControl(void *h, int channel, int value)
{
    CHECK(h);
    if (channel < 16 || channel > 19) return STATUS_PARAMETER_INVALID;
    cam.gain[channel - 16] = value;
    return STATUS_OK;
}

int HVSetResolution(void *h, int resolution)
{
    CHECK(h);
    if (resolution < 0 || resolution > 2) return STATUS_PARAMETER_INVALID;
    cam.width = sizes[resolution][0];
    cam.height = sizes[resolution][1];
    return STATUS_OK;
}

int HVSetOutputWindow(void *h, int x, int y, int width, int height)
{
    CHECK(h);
    if (width <= 0 || height <= 0) return STATUS_PARAMETER_INVALID;
    cam.width = width;
    cam.height = height;
    return STATUS_OK;
}

int HVDeviceMemRead(void *h, int offset, void *buffer, int count)
{
    CHECK(h);
    if (offset < 0 || offset + count > (int)sizeof cam.memory) return STATUS_PARAMETER_INVALID;
    memcpy(buffer, cam.memory + offset, count);
    return STATUS_OK;
}

int HVDeviceMemWrite(void *h, int offset, void *buffer, int count)
{
    CHECK(h);
    if (offset < 0 || offset + count > (int)sizeof cam.memory) return STATUS_PARAMETER_INVALID;
    memcpy(cam.memory + offset, buffer, count);
    return STATUS_OK;
}

int HVOpenSnap(void *h, SNAP_PROC callback, void *param) { CHECK(h); cam.callback = callback; cam.param = param; return STATUS_OK; }

/* Each frame: diagonal stripes that move a little every frame, brighter with exposure. */
static void *snapping(void *arg)
{
    int generation = (int)(intptr_t)arg;
    for (;;) {
        pthread_mutex_lock(&cam.lock);
        if (generation != cam.generation) { pthread_mutex_unlock(&cam.lock); break; }
        int level = cam.exposure / 16 + 64;
        for (int y = 0; y < cam.height; y++)
            for (int x = 0; x < cam.width; x++) {
                int v = ((x + y + cam.frame * 4) & 63) * level / 64;
                cam.buffer[(size_t)y * cam.width + x] = (uint8_t)(v > 255 ? 255 : v);
            }
        cam.frame++;
        SNAP_PROC callback = cam.callback;
        HV_SNAP_INFO info = { HANDLE, 1, cam.frame, cam.param };
        pthread_mutex_unlock(&cam.lock);
        if (callback) callback(&info);
        usleep(40000);
    }
    return 0;
}

int HVStartSnap(void *h, void **buffers, int count)
{
    CHECK(h);
    if (!buffers || !buffers[0]) return STATUS_PARAMETER_INVALID;
    pthread_mutex_lock(&cam.lock);
    cam.generation++;
    cam.buffer = buffers[0];
    pthread_t thread;
    pthread_create(&thread, 0, snapping, (void *)(intptr_t)cam.generation);
    pthread_detach(thread);
    pthread_mutex_unlock(&cam.lock);
    return STATUS_OK;
}

int HVStopSnap(void *h) { CHECK(h); stop(); return STATUS_OK; }
int HVCloseSnap(void *h) { CHECK(h); stop(); cam.callback = 0; return STATUS_OK; }
