/*
 * Stand-in for msacm32.dll (the Windows Audio Compression Manager), as called by 069
 * WaveLib.AcmNative (AcmConverter, AcmWrapper). It converts for real between PCM (8 or 16 bit),
 * A-law and mu-law (G.711), mono or stereo, at one sample rate (a rate change is refused as not
 * possible), and enumerates those formats and their tags. Structure layouts follow the managed
 * declarations in WaveLib/RPAcmApi.cs and ElriNia.cs (WaveFormat).
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MMSYSERR_NOERROR 0
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_NOMEM 7
#define MMSYSERR_INVALFLAG 10
#define MMSYSERR_INVALPARAM 11
#define ACMERR_NOTPOSSIBLE 512
#define ACMERR_UNPREPARED 514

#define ACM_STREAMOPENF_QUERY 0x1
#define ACM_STREAMSIZEF_DESTINATION 0x1
#define ACMSTREAMHEADER_STATUSF_DONE 0x00010000
#define ACMSTREAMHEADER_STATUSF_PREPARED 0x00020000
#define ACMDRIVERDETAILS_SUPPORTF_CODEC 0x1

#define TAG_PCM 1
#define TAG_ALAW 6
#define TAG_MULAW 7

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
	int32_t cbStruct;
	int32_t fdwStatus;
	void *dwUser;
	unsigned char *pbSrc;
	int32_t cbSrcLength;
	int32_t cbSrcLengthUsed;
	void *dwSrcUser;
	unsigned char *pbDst;
	int32_t cbDstLength;
	int32_t cbDstLengthUsed;
	void *dwDstUser;
	int32_t dwReservedDriver[15];
} ACMSTREAMHEADER;

typedef struct {
	int32_t cbStruct;
	int32_t dwFormatIndex;
	int32_t dwFormatTag;
	int32_t fdwSupport;
	WAVEFORMAT *pwfx;
	int32_t cbwfx;
	char szFormat[128];
} ACMFORMATDETAILS;

typedef struct {
	int32_t cbStruct;
	int32_t dwFormatTagIndex;
	int32_t dwFormatTag;
	int32_t cbFormatSize;
	int32_t fdwSupport;
	int32_t cStandardFormats;
	char szFormatTag[48];
} ACMFORMATTAGDETAILS;

typedef int (*format_callback)(void *had, ACMFORMATDETAILS *pafd, void *instance, int support);
typedef int (*tag_callback)(void *had, ACMFORMATTAGDETAILS *paftd, void *instance, int support);

typedef struct {
	int srcTag, srcBytes, srcChannels;
	int dstTag, dstBytes, dstChannels;
} ACMSTREAM;

/* G.711 expansion and compression */
static int16_t ulaw_decode(unsigned char u)
{
	u = ~u;
	int t = ((u & 0x0F) << 3) + 0x84;
	t <<= (u & 0x70) >> 4;
	return (int16_t)((u & 0x80) ? (0x84 - t) : (t - 0x84));
}

static unsigned char ulaw_encode(int16_t s)
{
	int sign = (s < 0) ? 0x80 : 0;
	int v = sign ? -(int)s : s;
	if (v > 32635)
		v = 32635;
	v += 0x84;
	int exp = 7;
	for (int mask = 0x4000; (v & mask) == 0 && exp > 0; mask >>= 1)
		exp--;
	int mant = (v >> (exp + 3)) & 0x0F;
	return (unsigned char)~(sign | (exp << 4) | mant);
}

static int16_t alaw_decode(unsigned char a)
{
	a ^= 0x55;
	int t = (a & 0x0F) << 4;
	int seg = (a & 0x70) >> 4;
	if (seg == 0)
		t += 8;
	else
		t = (t + 0x108) << (seg - 1);
	return (int16_t)((a & 0x80) ? t : -t);
}

static unsigned char alaw_encode(int16_t s)
{
	int v = s;
	int mask = 0xD5;
	if (v < 0) {
		mask = 0x55;
		v = -v - 1;
	}
	v >>= 3;
	int seg = 0;
	while (seg < 8 && v >= (32 << seg))
		seg++;
	unsigned char a;
	if (seg >= 8)
		a = 0x7F;
	else
		a = (unsigned char)((seg << 4) | ((seg < 2 ? v >> 1 : v >> seg) & 0x0F));
	return (unsigned char)(a ^ mask);
}

static int16_t read_sample(int tag, int bytes, const unsigned char *p)
{
	if (tag == TAG_MULAW)
		return ulaw_decode(*p);
	if (tag == TAG_ALAW)
		return alaw_decode(*p);
	if (bytes == 1)
		return (int16_t)((p[0] - 0x80) << 8);
	return (int16_t)(p[0] | (p[1] << 8));
}

static void write_sample(int tag, int bytes, unsigned char *p, int16_t s)
{
	if (tag == TAG_MULAW)
		*p = ulaw_encode(s);
	else if (tag == TAG_ALAW)
		*p = alaw_encode(s);
	else if (bytes == 1)
		*p = (unsigned char)((s >> 8) + 0x80);
	else {
		p[0] = (unsigned char)(s & 0xFF);
		p[1] = (unsigned char)((s >> 8) & 0xFF);
	}
}

/* Bytes per sample of a supported format, or 0. */
static int sample_bytes(const WAVEFORMAT *f)
{
	if (f->nChannels < 1 || f->nChannels > 2 || f->nSamplesPerSec <= 0)
		return 0;
	if (f->wFormatTag == TAG_PCM && (f->wBitsPerSample == 8 || f->wBitsPerSample == 16))
		return f->wBitsPerSample / 8;
	if ((f->wFormatTag == TAG_ALAW || f->wFormatTag == TAG_MULAW) && f->wBitsPerSample == 8)
		return 1;
	return 0;
}

int acmStreamOpen(ACMSTREAM **phas, void *had, const WAVEFORMAT *src, const WAVEFORMAT *dst,
                  void *filter, void *callback, int instance, int flags)
{
	if (src == NULL || dst == NULL)
		return MMSYSERR_INVALPARAM;
	int sb = sample_bytes(src), db = sample_bytes(dst);
	if (sb == 0 || db == 0 || src->nSamplesPerSec != dst->nSamplesPerSec || filter != NULL)
		return ACMERR_NOTPOSSIBLE;
	if (flags & ACM_STREAMOPENF_QUERY)
		return MMSYSERR_NOERROR;
	if (phas == NULL)
		return MMSYSERR_INVALPARAM;
	ACMSTREAM *s = calloc(1, sizeof(ACMSTREAM));
	if (s == NULL)
		return MMSYSERR_NOMEM;
	s->srcTag = src->wFormatTag;
	s->srcBytes = sb;
	s->srcChannels = src->nChannels;
	s->dstTag = dst->wFormatTag;
	s->dstBytes = db;
	s->dstChannels = dst->nChannels;
	*phas = s;
	return MMSYSERR_NOERROR;
}

int acmStreamSize(ACMSTREAM *s, int cbInput, int *out, int flags)
{
	if (s == NULL)
		return MMSYSERR_INVALHANDLE;
	if (out == NULL || cbInput < 0)
		return MMSYSERR_INVALPARAM;
	int srcFrame = s->srcBytes * s->srcChannels, dstFrame = s->dstBytes * s->dstChannels;
	if (flags & ACM_STREAMSIZEF_DESTINATION)
		*out = cbInput / dstFrame * srcFrame;
	else
		*out = cbInput / srcFrame * dstFrame;
	return MMSYSERR_NOERROR;
}

int acmStreamPrepareHeader(ACMSTREAM *s, ACMSTREAMHEADER *h, int flags)
{
	if (s == NULL)
		return MMSYSERR_INVALHANDLE;
	if (h == NULL || h->cbStruct < (int)sizeof(ACMSTREAMHEADER) || h->pbSrc == NULL || h->pbDst == NULL)
		return MMSYSERR_INVALPARAM;
	if (flags != 0)
		return MMSYSERR_INVALFLAG;
	h->fdwStatus = ACMSTREAMHEADER_STATUSF_PREPARED | ACMSTREAMHEADER_STATUSF_DONE;
	return MMSYSERR_NOERROR;
}

int acmStreamUnprepareHeader(ACMSTREAM *s, ACMSTREAMHEADER *h, int flags)
{
	if (s == NULL)
		return MMSYSERR_INVALHANDLE;
	if (h == NULL)
		return MMSYSERR_INVALPARAM;
	if (!(h->fdwStatus & ACMSTREAMHEADER_STATUSF_PREPARED))
		return ACMERR_UNPREPARED;
	h->fdwStatus &= ~ACMSTREAMHEADER_STATUSF_PREPARED;
	return MMSYSERR_NOERROR;
}

int acmStreamConvert(ACMSTREAM *s, ACMSTREAMHEADER *h, int flags)
{
	if (s == NULL)
		return MMSYSERR_INVALHANDLE;
	if (h == NULL)
		return MMSYSERR_INVALPARAM;
	if (!(h->fdwStatus & ACMSTREAMHEADER_STATUSF_PREPARED))
		return ACMERR_UNPREPARED;
	int srcFrame = s->srcBytes * s->srcChannels, dstFrame = s->dstBytes * s->dstChannels;
	int frames = h->cbSrcLength / srcFrame;
	if (frames > h->cbDstLength / dstFrame)
		frames = h->cbDstLength / dstFrame;
	for (int i = 0; i < frames; i++) {
		const unsigned char *in = h->pbSrc + i * srcFrame;
		unsigned char *out = h->pbDst + i * dstFrame;
		int16_t left = read_sample(s->srcTag, s->srcBytes, in);
		int16_t right = s->srcChannels == 2 ? read_sample(s->srcTag, s->srcBytes, in + s->srcBytes) : left;
		if (s->dstChannels == 1) {
			write_sample(s->dstTag, s->dstBytes, out, (int16_t)(((int)left + right) / 2));
		} else {
			write_sample(s->dstTag, s->dstBytes, out, left);
			write_sample(s->dstTag, s->dstBytes, out + s->dstBytes, right);
		}
	}
	h->cbSrcLengthUsed = frames * srcFrame;
	h->cbDstLengthUsed = frames * dstFrame;
	h->fdwStatus |= ACMSTREAMHEADER_STATUSF_DONE;
	return MMSYSERR_NOERROR;
}

int acmStreamClose(ACMSTREAM *s, int flags)
{
	if (s == NULL)
		return MMSYSERR_INVALHANDLE;
	free(s);
	return MMSYSERR_NOERROR;
}

static const struct { int tag; const char *name; } tags[] = {
	{ TAG_PCM, "PCM" }, { TAG_ALAW, "CCITT A-Law" }, { TAG_MULAW, "CCITT u-Law" }
};
static const int rates[] = { 8000, 11025, 22050, 44100 };

int acmFormatEnum(void *had, ACMFORMATDETAILS *pafd, format_callback cb, void *instance, int flags)
{
	if (pafd == NULL || cb == NULL || pafd->pwfx == NULL || pafd->cbwfx < (int)sizeof(WAVEFORMAT))
		return MMSYSERR_INVALPARAM;
	int index = 0;
	for (unsigned t = 0; t < sizeof(tags) / sizeof(tags[0]); t++) {
		if (pafd->dwFormatTag != 0 && pafd->dwFormatTag != tags[t].tag)
			continue;
		for (unsigned r = 0; r < sizeof(rates) / sizeof(rates[0]); r++) {
			for (int bits = 8; bits <= 16; bits += 8) {
				if (bits == 16 && tags[t].tag != TAG_PCM)
					continue;
				for (int ch = 1; ch <= 2; ch++) {
					WAVEFORMAT *f = pafd->pwfx;
					memset(f, 0, (size_t)pafd->cbwfx);
					f->wFormatTag = (int16_t)tags[t].tag;
					f->nChannels = (int16_t)ch;
					f->nSamplesPerSec = rates[r];
					f->wBitsPerSample = (int16_t)bits;
					f->nBlockAlign = (int16_t)(ch * bits / 8);
					f->nAvgBytesPerSec = rates[r] * f->nBlockAlign;
					pafd->dwFormatIndex = index++;
					pafd->fdwSupport = ACMDRIVERDETAILS_SUPPORTF_CODEC;
					snprintf(pafd->szFormat, sizeof(pafd->szFormat), "%d.%03d kHz, %d Bit, %s",
					         rates[r] / 1000, rates[r] % 1000, bits, ch == 1 ? "Mono" : "Stereo");
					if (!cb(had, pafd, instance, ACMDRIVERDETAILS_SUPPORTF_CODEC))
						return MMSYSERR_NOERROR;
				}
			}
		}
	}
	return MMSYSERR_NOERROR;
}

int acmFormatTagEnum(void *had, ACMFORMATTAGDETAILS *paftd, tag_callback cb, void *instance, int flags)
{
	if (paftd == NULL || cb == NULL)
		return MMSYSERR_INVALPARAM;
	for (unsigned t = 0; t < sizeof(tags) / sizeof(tags[0]); t++) {
		paftd->dwFormatTagIndex = (int32_t)t;
		paftd->dwFormatTag = tags[t].tag;
		paftd->cbFormatSize = (int32_t)sizeof(WAVEFORMAT);
		paftd->fdwSupport = ACMDRIVERDETAILS_SUPPORTF_CODEC;
		paftd->cStandardFormats = tags[t].tag == TAG_PCM ? 16 : 8;
		snprintf(paftd->szFormatTag, sizeof(paftd->szFormatTag), "%s", tags[t].name);
		if (!cb(had, paftd, instance, ACMDRIVERDETAILS_SUPPORTF_CODEC))
			break;
	}
	return MMSYSERR_NOERROR;
}
