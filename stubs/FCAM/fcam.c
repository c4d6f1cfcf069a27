/* Stand-in for the FCAM camera library (no camera or SDK can be had here): it lists one camera
 * (index 1) which, capturing, hands each frame of a moving test pattern, a 640x480 Bayer raw
 * frame, to the caller's callback. The settings it is given (transfer mode, features such as
 * brightness and shutter) are kept and read back; brightness and shutter light the frame. */
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <string.h>
#include <unistd.h>

#define FCAM_SUCCESS 0x20000000
#define FCAM_ERROR 0x40000000
#define WIDTH 640
#define HEIGHT 480

typedef struct {
    void *pDataBuffer;
    uint32_t ulDataSizes, ulFrameCountOfData, ulFrameLeft, ulFrameTop, ulFrameWidth, ulFrameHeight,
             ulFrameSizes, ulFrameAvaliableSizes;
    int PixelFormat;
    uint32_t ulFramePixelBits, ulDeviceIndex;
    int CameraType;
    void *pUserParam;
} FCAM_COMMU_INFO;

typedef struct {
    int TransMode; uint32_t ulTransFrameCnt, ulStreamBufferCnt, ulFrameCntOfOneBuffer, ulStreamBufferSize; int CameraType;
    struct { uint32_t ulChannel; int TransSpeed; } S1394Spec;
} FCAM_GSP_TRANS;

typedef struct {
    int FeatureType, bAvaliable, bPresentOn, AdjustMode, bValueValid, ValueType;
    uint32_t ulLongCnt; int32_t lValue[3];
    uint32_t ulFloatCnt; float fValue[3];
} FCAM_GSP_FEATURE;

enum { GSP_FEATURE = 0, GSP_TRANS = 2 };
enum { BRIGHTNESS = 0, SHUTTER = 7, FEATURES = 25 };

typedef int (*FCAM_CALLBACK)(void *info);

static struct {
    int open, capturing, generation, frame;
    FCAM_GSP_TRANS trans;
    FCAM_GSP_FEATURE features[FEATURES];
    FCAM_CALLBACK callback;
    void *param;
    uint8_t raw[WIDTH * HEIGHT];
    pthread_mutex_t lock;
} cam = { .lock = PTHREAD_MUTEX_INITIALIZER };

#define HANDLE ((void *)&cam)

void *FCAM_GetDevice(uint32_t index, int type)
{
    if (index != 1) return 0;
    if (!cam.open) {
        for (int i = 0; i < FEATURES; i++) {
            FCAM_GSP_FEATURE f = { i, 1, 1, 0, 1, 1, 1, { 100 } };
            cam.features[i] = f;
        }
        cam.open = 1;
    }
    return HANDLE;
}

int FCAM_ReleaseDevice(void *h)
{
    if (h != HANDLE || !cam.open) return FCAM_ERROR;
    pthread_mutex_lock(&cam.lock);
    cam.generation++;
    cam.capturing = 0;
    cam.open = 0;
    pthread_mutex_unlock(&cam.lock);
    return FCAM_SUCCESS;
}

/* Where the setting of this kind (and, for a feature, of the feature the caller names) is kept. */
static void *stored(int type, void *param, size_t *size)
{
    if (type == GSP_TRANS) { *size = sizeof cam.trans; return &cam.trans; }
    if (type != GSP_FEATURE) return 0;
    int feature = ((FCAM_GSP_FEATURE *)param)->FeatureType;
    if (feature < 0 || feature >= FEATURES) return 0;
    *size = sizeof(FCAM_GSP_FEATURE);
    return &cam.features[feature];
}

int FCAM_GetParameter(void *h, int type, void *param)
{
    size_t size;
    void *setting = h == HANDLE && cam.open ? stored(type, param, &size) : 0;
    if (!setting) return FCAM_ERROR;
    memcpy(param, setting, size);
    return FCAM_SUCCESS;
}

int FCAM_SetParameter(void *h, int type, void *param)
{
    size_t size;
    void *setting = h == HANDLE && cam.open ? stored(type, param, &size) : 0;
    if (!setting) return FCAM_ERROR;
    memcpy(setting, param, size);
    return FCAM_SUCCESS;
}

int FCAM_SetStreamCallBackRoutine(void *h, FCAM_CALLBACK callback, void *param)
{
    if (h != HANDLE || !cam.open) return FCAM_ERROR;
    cam.callback = callback;
    cam.param = param;
    return FCAM_SUCCESS;
}

static void *capturing(void *arg)
{
    int generation = (int)(intptr_t)arg;
    for (;;) {
        pthread_mutex_lock(&cam.lock);
        if (generation != cam.generation) { pthread_mutex_unlock(&cam.lock); break; }
        long level = (long)cam.features[BRIGHTNESS].lValue[0] * cam.features[SHUTTER].lValue[0] / 100;
        for (int y = 0; y < HEIGHT; y++)
            for (int x = 0; x < WIDTH; x++) {
                long v = (long)((y + cam.frame * 4) & 127) * level / 100;
                cam.raw[y * WIDTH + x] = (uint8_t)(v > 255 ? 255 : v);
            }
        cam.frame++;
        FCAM_COMMU_INFO info = { cam.raw, WIDTH * HEIGHT, 1, 0, 0, WIDTH, HEIGHT, WIDTH * HEIGHT, WIDTH * HEIGHT, 0, 8, 1, 0, cam.param };
        FCAM_CALLBACK callback = cam.callback;
        pthread_mutex_unlock(&cam.lock);
        if (callback) callback(&info);
        usleep(40000);
    }
    return 0;
}

int FCAM_StartCapture(void *h)
{
    if (h != HANDLE || !cam.open) return FCAM_ERROR;
    pthread_mutex_lock(&cam.lock);
    if (!cam.capturing) {
        cam.capturing = 1;
        cam.generation++;
        pthread_t thread;
        pthread_create(&thread, 0, capturing, (void *)(intptr_t)cam.generation);
        pthread_detach(thread);
    }
    pthread_mutex_unlock(&cam.lock);
    return FCAM_SUCCESS;
}

int FCAM_StopCapture(void *h)
{
    if (h != HANDLE || !cam.open) return FCAM_ERROR;
    pthread_mutex_lock(&cam.lock);
    cam.generation++;
    cam.capturing = 0;
    pthread_mutex_unlock(&cam.lock);
    return FCAM_SUCCESS;
}
