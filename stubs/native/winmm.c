/*
 * Stand-in for winmm.dll (the Windows wave audio API), as called by 069 WaveLib.WaveNative
 * (WavePlayer, WaveRecorder and their buffers). It is a plain sound device with no speaker and
 * no microphone: one output and one input device of 16-bit-or-8-bit PCM at any rate.
 * Wave-out buffers are consumed at the play rate of their format and then reported done through
 * the callback (MM_WOM_DONE); wave-in buffers are filled with silence at the record rate and
 * delivered (MM_WIM_DATA). Pause/restart, start/stop and reset behave as the API describes:
 * reset and stop hand back the queued buffers, and a device with queued buffers will not close.
 * Structure layouts follow the managed declarations in WaveNative.cs and WaveLib/RPAcmApi.cs.
 */
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define MMSYSERR_NOERROR 0
#define MMSYSERR_ERROR 1
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_NOMEM 7
#define MMSYSERR_INVALPARAM 11
#define WAVERR_BADFORMAT 32
#define WAVERR_STILLPLAYING 33
#define WAVERR_UNPREPARED 34

#define MM_WOM_DONE 0x3BD
#define MM_WIM_DATA 0x3C0
#define CALLBACK_TYPEMASK 0x00070000
#define CALLBACK_FUNCTION 0x00030000
#define WAVE_MAPPER (-1)

#define WHDR_DONE 0x01
#define WHDR_PREPARED 0x02
#define WHDR_INQUEUE 0x10

typedef void (*wave_callback)(void *hdrvr, int msg, int instance, void *hdr, int param2);

typedef struct {
	char *lpData;
	int32_t dwBufferLength;
	int32_t dwBytesRecorded;
	void *dwUser;
	int32_t dwFlags;
	int32_t dwLoops;
	void *lpNext;
	void *reserved;
} WAVEHDR;

typedef struct {
	int16_t wFormatTag;
	int16_t nChannels;
	int32_t nSamplesPerSec;
	int32_t nAvgBytesPerSec;
	int16_t nBlockAlign;
	int16_t wBitsPerSample;
	int16_t cbSize;
} WAVEFORMAT;

typedef struct {
	int16_t wMid;
	int16_t wPid;
	int32_t mwVersion;
	char szPName[32];
	int32_t dwFormats;
	int16_t wChannels;
	int16_t wReserved1;
	int32_t dwSupport; /* output devices only */
} WAVECAPS;

typedef struct {
	int input;
	wave_callback cb;
	int instance;
	int rate;          /* bytes per second */
	unsigned char silence;
	pthread_mutex_t mu;
	pthread_cond_t cv;
	pthread_t thread;
	WAVEHDR **queue;
	int count, cap;
	int running;       /* output: not paused; input: started */
	int closing;
	double pos;        /* bytes of the head buffer played or recorded */
	struct timespec tick;
} WAVEDEV;

static double seconds(const struct timespec *t) { return t->tv_sec + t->tv_nsec / 1e9; }

static void notify(WAVEDEV *d, WAVEHDR *h)
{
	h->dwFlags = (h->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
	if (d->cb)
		d->cb(d, d->input ? MM_WIM_DATA : MM_WOM_DONE, d->instance, h, 0);
}

/* Removes the head buffer; called with the lock held. */
static WAVEHDR *pop(WAVEDEV *d)
{
	WAVEHDR *h = d->queue[0];
	memmove(d->queue, d->queue + 1, (size_t)(d->count - 1) * sizeof(WAVEHDR *));
	d->count--;
	d->pos = 0;
	return h;
}

/* The device clock: moves the head buffer on by the time passed since the last tick. */
static void *device_thread(void *arg)
{
	WAVEDEV *d = arg;
	pthread_mutex_lock(&d->mu);
	while (!d->closing) {
		if (!d->running || d->count == 0) {
			pthread_cond_wait(&d->cv, &d->mu);
			clock_gettime(CLOCK_MONOTONIC, &d->tick);
			continue;
		}
		struct timespec now, until;
		clock_gettime(CLOCK_REALTIME, &until);
		until.tv_nsec += 10 * 1000000;
		if (until.tv_nsec >= 1000000000) { until.tv_sec++; until.tv_nsec -= 1000000000; }
		pthread_cond_timedwait(&d->cv, &d->mu, &until);
		if (d->closing || !d->running || d->count == 0)
			continue;
		clock_gettime(CLOCK_MONOTONIC, &now);
		d->pos += (seconds(&now) - seconds(&d->tick)) * d->rate;
		d->tick = now;

		WAVEHDR *h = d->queue[0];
		int len = h->dwBufferLength;
		if (d->input) {
			int filled = d->pos < len ? (int)d->pos : len;
			if (filled > h->dwBytesRecorded) {
				memset(h->lpData + h->dwBytesRecorded, d->silence, (size_t)(filled - h->dwBytesRecorded));
				h->dwBytesRecorded = filled;
			}
		}
		if (d->pos >= len) {
			double over = d->pos - len;
			pop(d);
			d->pos = over;
			pthread_mutex_unlock(&d->mu);
			notify(d, h);
			pthread_mutex_lock(&d->mu);
		}
	}
	pthread_mutex_unlock(&d->mu);
	return NULL;
}

static int open_device(void **handle, int id, const WAVEFORMAT *fmt, wave_callback cb, int instance, int flags, int input)
{
	if (handle == NULL || fmt == NULL)
		return MMSYSERR_INVALPARAM;
	if (id != 0 && id != WAVE_MAPPER)
		return MMSYSERR_BADDEVICEID;
	if (fmt->wFormatTag != 1 || (fmt->wBitsPerSample != 8 && fmt->wBitsPerSample != 16) ||
	    fmt->nChannels < 1 || fmt->nChannels > 2 || fmt->nSamplesPerSec <= 0)
		return WAVERR_BADFORMAT;
	WAVEDEV *d = calloc(1, sizeof(WAVEDEV));
	if (d == NULL)
		return MMSYSERR_NOMEM;
	d->input = input;
	d->cb = ((flags & CALLBACK_TYPEMASK) == CALLBACK_FUNCTION) ? cb : NULL;
	d->instance = instance;
	d->rate = fmt->nSamplesPerSec * fmt->nChannels * (fmt->wBitsPerSample / 8);
	d->silence = fmt->wBitsPerSample == 8 ? 0x80 : 0;
	d->running = !input; /* output plays at once, input waits for waveInStart */
	pthread_mutex_init(&d->mu, NULL);
	pthread_cond_init(&d->cv, NULL);
	clock_gettime(CLOCK_MONOTONIC, &d->tick);
	if (pthread_create(&d->thread, NULL, device_thread, d) != 0) {
		free(d);
		return MMSYSERR_NOMEM;
	}
	*handle = d;
	return MMSYSERR_NOERROR;
}

static int close_device(WAVEDEV *d)
{
	if (d == NULL)
		return MMSYSERR_INVALHANDLE;
	pthread_mutex_lock(&d->mu);
	if (d->count > 0) {
		pthread_mutex_unlock(&d->mu);
		return WAVERR_STILLPLAYING;
	}
	d->closing = 1;
	pthread_cond_broadcast(&d->cv);
	pthread_mutex_unlock(&d->mu);
	pthread_join(d->thread, NULL);
	pthread_mutex_destroy(&d->mu);
	pthread_cond_destroy(&d->cv);
	free(d->queue);
	free(d);
	return MMSYSERR_NOERROR;
}

static int prepare(WAVEDEV *d, WAVEHDR *h, int size)
{
	if (d == NULL)
		return MMSYSERR_INVALHANDLE;
	if (h == NULL || size < (int)sizeof(WAVEHDR) || h->lpData == NULL)
		return MMSYSERR_INVALPARAM;
	h->dwFlags = WHDR_PREPARED | WHDR_DONE;
	return MMSYSERR_NOERROR;
}

static int unprepare(WAVEDEV *d, WAVEHDR *h, int size)
{
	if (d == NULL)
		return MMSYSERR_INVALHANDLE;
	if (h == NULL || size < (int)sizeof(WAVEHDR))
		return MMSYSERR_INVALPARAM;
	if (h->dwFlags & WHDR_INQUEUE)
		return WAVERR_STILLPLAYING;
	h->dwFlags &= ~WHDR_PREPARED;
	return MMSYSERR_NOERROR;
}

static int enqueue(WAVEDEV *d, WAVEHDR *h, int size)
{
	if (d == NULL)
		return MMSYSERR_INVALHANDLE;
	if (h == NULL || size < (int)sizeof(WAVEHDR))
		return MMSYSERR_INVALPARAM;
	if (!(h->dwFlags & WHDR_PREPARED))
		return WAVERR_UNPREPARED;
	if (h->dwFlags & WHDR_INQUEUE)
		return WAVERR_STILLPLAYING;
	pthread_mutex_lock(&d->mu);
	if (d->count == d->cap) {
		int cap = d->cap ? d->cap * 2 : 8;
		WAVEHDR **q = realloc(d->queue, (size_t)cap * sizeof(WAVEHDR *));
		if (q == NULL) {
			pthread_mutex_unlock(&d->mu);
			return MMSYSERR_NOMEM;
		}
		d->queue = q;
		d->cap = cap;
	}
	h->dwFlags = (h->dwFlags & ~WHDR_DONE) | WHDR_INQUEUE;
	if (d->input)
		h->dwBytesRecorded = 0;
	if (d->count == 0)
		clock_gettime(CLOCK_MONOTONIC, &d->tick);
	d->queue[d->count++] = h;
	pthread_cond_broadcast(&d->cv);
	pthread_mutex_unlock(&d->mu);
	return MMSYSERR_NOERROR;
}

/* Hands back all queued buffers, or only the head one, as done, and sets the device running
 * or stopped. */
static int give_back(WAVEDEV *d, int all, int running)
{
	if (d == NULL)
		return MMSYSERR_INVALHANDLE;
	pthread_mutex_lock(&d->mu);
	d->running = running;
	int n = all ? d->count : (d->count > 0 ? 1 : 0);
	WAVEHDR **out = NULL;
	if (n > 0) {
		out = malloc((size_t)n * sizeof(WAVEHDR *));
		for (int i = 0; i < n; i++)
			out[i] = pop(d);
	}
	d->pos = 0;
	clock_gettime(CLOCK_MONOTONIC, &d->tick);
	pthread_cond_broadcast(&d->cv);
	pthread_mutex_unlock(&d->mu);
	for (int i = 0; i < n; i++)
		notify(d, out[i]);
	free(out);
	return MMSYSERR_NOERROR;
}

static int set_running(WAVEDEV *d, int running)
{
	if (d == NULL)
		return MMSYSERR_INVALHANDLE;
	pthread_mutex_lock(&d->mu);
	if (running && !d->running)
		clock_gettime(CLOCK_MONOTONIC, &d->tick);
	d->running = running;
	pthread_cond_broadcast(&d->cv);
	pthread_mutex_unlock(&d->mu);
	return MMSYSERR_NOERROR;
}

static int get_caps(int id, WAVECAPS *caps, int size, const char *name, int input)
{
	if (id != 0 && id != WAVE_MAPPER)
		return MMSYSERR_BADDEVICEID;
	if (caps == NULL)
		return MMSYSERR_INVALPARAM;
	WAVECAPS c;
	memset(&c, 0, sizeof(c));
	c.mwVersion = 0x0100;
	snprintf(c.szPName, sizeof(c.szPName), "%s", name);
	c.dwFormats = 0x0FFF;
	c.wChannels = 2;
	int full = input ? (int)offsetof(WAVECAPS, dwSupport) : (int)sizeof(WAVECAPS);
	memcpy(caps, &c, (size_t)(size < full ? size : full));
	return MMSYSERR_NOERROR;
}

int waveOutGetNumDevs(void) { return 1; }
int waveOutGetDevCaps(int id, WAVECAPS *caps, int size) { return get_caps(id, caps, size, "Stand-in wave output", 0); }
int waveOutOpen(void **h, int id, const WAVEFORMAT *fmt, wave_callback cb, int instance, int flags) { return open_device(h, id, fmt, cb, instance, flags, 0); }
int waveOutPrepareHeader(WAVEDEV *d, WAVEHDR *h, int size) { return prepare(d, h, size); }
int waveOutUnprepareHeader(WAVEDEV *d, WAVEHDR *h, int size) { return unprepare(d, h, size); }
int waveOutWrite(WAVEDEV *d, WAVEHDR *h, int size) { return enqueue(d, h, size); }
int waveOutPause(WAVEDEV *d) { return set_running(d, 0); }
int waveOutRestart(WAVEDEV *d) { return set_running(d, 1); }
int waveOutReset(WAVEDEV *d) { return give_back(d, 1, 1); }
int waveOutClose(WAVEDEV *d) { return close_device(d); }

int waveInGetNumDevs(void) { return 1; }
int waveInGetDevCaps(int id, WAVECAPS *caps, int size) { return get_caps(id, caps, size, "Stand-in wave input", 1); }
int waveInOpen(void **h, int id, const WAVEFORMAT *fmt, wave_callback cb, int instance, int flags) { return open_device(h, id, fmt, cb, instance, flags, 1); }
int waveInPrepareHeader(WAVEDEV *d, WAVEHDR *h, int size) { return prepare(d, h, size); }
int waveInUnprepareHeader(WAVEDEV *d, WAVEHDR *h, int size) { return unprepare(d, h, size); }
int waveInAddBuffer(WAVEDEV *d, WAVEHDR *h, int size) { return enqueue(d, h, size); }
int waveInStart(WAVEDEV *d) { return set_running(d, 1); }
/* Stop returns the buffer being filled, with what it holds; empty buffers stay queued. */
int waveInStop(WAVEDEV *d) { return give_back(d, 0, 0); }
int waveInReset(WAVEDEV *d) { return give_back(d, 1, 0); }
int waveInClose(WAVEDEV *d) { return close_device(d); }

int waveInGetErrorText(int err, char *text, int size)
{
	const char *msg;
	switch (err) {
	case MMSYSERR_NOERROR: msg = "No error."; break;
	case MMSYSERR_BADDEVICEID: msg = "The device ID is out of range."; break;
	case MMSYSERR_INVALHANDLE: msg = "The handle is not valid."; break;
	case MMSYSERR_NOMEM: msg = "Out of memory."; break;
	case MMSYSERR_INVALPARAM: msg = "A parameter is not valid."; break;
	case WAVERR_BADFORMAT: msg = "The wave format is not supported."; break;
	case WAVERR_STILLPLAYING: msg = "Buffers are still queued on the device."; break;
	case WAVERR_UNPREPARED: msg = "The buffer is not prepared."; break;
	default: msg = "Unspecified error."; break;
	}
	if (text == NULL || size <= 0)
		return MMSYSERR_INVALPARAM;
	snprintf(text, (size_t)size, "%s", msg);
	return MMSYSERR_NOERROR;
}

/*
 * PlaySound, added for 056 SoundUtilities.SoundPlayer (called by 075 for alert and message
 * sounds). With no speaker, a sound is "played" for its length: the wave is read (a file with
 * SND_FILENAME, an in-memory RIFF image with SND_MEMORY) and its length taken from the fmt byte
 * rate and the data size; SND_ASYNC returns at once, otherwise the call waits the sound out.
 * Returns FALSE for a missing or malformed wave; a NULL sound stops nothing and returns TRUE.
 */
#define SND_ASYNC_FLAG 0x0001
#define SND_MEMORY_FLAG 0x0004
#define SND_FILENAME_FLAG 0x00020000

static uint32_t le32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }

static double wave_length(const unsigned char *b, size_t n)
{
	size_t pos = 12;
	uint32_t rate = 0;
	if (n < 12 || memcmp(b, "RIFF", 4) != 0 || memcmp(b + 8, "WAVE", 4) != 0)
		return -1;
	while (pos + 8 <= n) {
		uint32_t size = le32(b + pos + 4);
		if (memcmp(b + pos, "fmt ", 4) == 0 && size >= 16 && pos + 16 <= n)
			rate = le32(b + pos + 8 + 8);
		else if (memcmp(b + pos, "data", 4) == 0)
			return rate ? (double)size / rate : -1;
		pos += 8 + size + (size & 1);
	}
	return -1;
}

int PlaySound(const void *sound, void *hmod, int flags)
{
	unsigned char *buf = NULL;
	size_t n = 0;
	double secs;
	(void)hmod;
	if (sound == NULL)
		return 1;
	if (flags & SND_MEMORY_FLAG) {
		const unsigned char *m = sound;
		if (memcmp(m, "RIFF", 4) != 0)
			return 0;
		n = le32(m + 4) + 8;
		secs = wave_length(m, n);
	} else {
		FILE *f = fopen((const char *)sound, "rb");
		if (f == NULL)
			return 0;
		fseek(f, 0, SEEK_END);
		n = (size_t)ftell(f);
		fseek(f, 0, SEEK_SET);
		buf = malloc(n ? n : 1);
		n = buf ? fread(buf, 1, n, f) : 0;
		fclose(f);
		secs = wave_length(buf, n);
		free(buf);
	}
	if (secs < 0)
		return 0;
	if (!(flags & SND_ASYNC_FLAG)) {
		struct timespec t = { (time_t)secs, (long)((secs - (time_t)secs) * 1e9) };
		nanosleep(&t, NULL);
	}
	return 1;
}
