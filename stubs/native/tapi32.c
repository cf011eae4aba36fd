/*
 * Stand-in for Tapi32.dll (TAPI 2.x) under 053 MimeVio.TapiProvider and CiscoDevice, over a
 * plain PBX held in this library. The PBX has one line per extension it is configured with:
 * TAPI_STUB_EXTENSIONS (comma separated, default "101,102,103,104"), each named
 * "Extension <n> Ordinary" on the provider "CALTETIX TSP". Calls follow TAPI's states:
 * lineMakeCall goes dialing -> ringback and rings the called line when it is one of the
 * extensions (offering there, connected on both sides once answered), or is connected by the
 * outside party when it is not; hold, unhold, transfer (setup/complete and blind), conference
 * (setup, prepare, add, complete to conference) and drop change the states of every call they
 * touch. lineParkW puts the other party of a call into an orbit (the one named, or the first free
 * "01", "02", ... for a non-directed park), lineUnpark connects it to the line that takes it out,
 * and linePickupW takes a call ringing at an extension (any extension when none is named).
 * An orbit "<n>" is address 255 + n: every open line is told when it is used or free
 * (LINE_ADDRESSSTATE, DEVSPECIFIC), and lineGetAddressStatus hands out its parker, parked party
 * and unparker in the device-specific part (ParkGroup, CallInfoFlag, then size/offset pairs).
 * Every change is queued as the LINE_* message (LINE_REPLY, LINE_CALLSTATE, LINE_NEWCALL, LINE_CALLINFO) that lineGetMessage hands out, and the structures (LINEDEVCAPS, LINEADDRESSCAPS,
 * LINECALLINFO, LINECALLSTATUS, ...) are filled in the TAPI 2.x layout with UTF-16 strings.
 * Strings passed in arrive as UTF-8 (Mono marshals CharSet.Auto as UTF-8 here).
 * Phone devices, one per extension, only with TAPI_STUB_PHONES=1 (the phone block before the ACD
 * block); without it phoneInitializeEx reports none.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef uint32_t DWORD;

#define LINEERR_INVALCALLHANDLE 0x80000018u
#define LINEERR_INVALCALLSTATE 0x8000001Cu
#define LINEERR_INVALLINEHANDLE 0x8000002Bu
#define LINEERR_INVALADDRESSID 0x80000011u
#define LINEERR_BADDEVICEID 0x80000002u
#define LINEERR_INVALPOINTER 0x80000035u
#define LINEERR_OPERATIONFAILED 0x80000048u
#define LINEERR_OPERATIONUNAVAIL 0x80000049u
#define LINEERR_RESOURCEUNAVAIL 0x8000004Bu
#define LINEERR_STRUCTURETOOSMALL 0x8000004Du
#define LINEERR_INVALADDRESS 0x80000010u
#define LINEERR_UNINITIALIZED 0x80000050u
#define PHONEERR_OPERATIONFAILED 0x9000001Cu

#define LINE_ADDRESSSTATE 0
#define LINE_CALLINFO 1
#define LINE_CALLSTATE 2
#define LINE_CLOSE 3
#define LINE_REPLY 12
#define LINE_NEWCALL 23

#define ST_IDLE 0x1
#define ST_OFFERING 0x2
#define ST_DIALTONE 0x8
#define ST_DIALING 0x10
#define ST_RINGBACK 0x20
#define ST_BUSY 0x40
#define ST_CONNECTED 0x100
#define ST_ONHOLD 0x400
#define ST_CONFERENCED 0x800
#define ST_ONHOLDPENDCONF 0x1000
#define ST_ONHOLDPENDTRANSFER 0x2000
#define ST_DISCONNECTED 0x4000

#define ORIGIN_OUTBOUND 0x1
#define ORIGIN_INTERNAL 0x2
#define ORIGIN_EXTERNAL 0x4
#define INFO_CALLERID 0x8000
#define INFO_CONNECTEDID 0x20000
#define PARTYID_NAME 0x4
#define PARTYID_ADDRESS 0x8
#define PARTYID_UNKNOWN 0x20
#define PRIV_OWNER 0x4

#define MAX_LINES 32
#define MAX_CALLS 128
#define MAX_MSGS 1024
#define NUM_LEN 64

typedef struct {
	DWORD hDevice;
	DWORD dwMessageID;
	uintptr_t dwCallbackInstance;
	uintptr_t dwParam1, dwParam2, dwParam3;
} LINEMESSAGE;

typedef struct {
	char ext[NUM_LEN];
	int open;          /* lineOpen done */
	uintptr_t instance; /* callback instance given to lineOpen */
	DWORD statusLines, statusAddrs;
	int numRings;
} Line;

/* A park orbit: while used, the parked party's call on this PBX (-1 for an outside party) and
 * its number; who parked and who took the party out last. */
typedef struct {
	char name[NUM_LEN];
	int used;
	int call;
	char party[NUM_LEN], parker[NUM_LEN], unparker[NUM_LEN];
} Orbit;

typedef struct {
	int used;
	int line;          /* index into lines */
	DWORD state;
	DWORD origin;
	int peer;          /* call index of the other party on this PBX, -1 for none */
	int conf;          /* conference call index this call is a member of, -1 */
	int isConf;        /* this call is the conference bridge of its line */
	int outside;       /* the other party is outside the PBX */
	char remote[NUM_LEN]; /* number of the other party */
	DWORD callId;
	DWORD handle;      /* unique call handle: generation and slot */
	DWORD appSpecific;
	time_t since;
} Call;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Line lines[MAX_LINES];
static int numLines;
static Call calls[MAX_CALLS];
static Orbit orbits[MAX_CALLS];
/* A queue of messages for lineGetMessage or phoneGetMessage; a full queue drops new ones. */
typedef struct {
	LINEMESSAGE m[MAX_MSGS];
	int head, count;
} MsgQueue;
static MsgQueue lineQueue;
static int initialized;
static DWORD nextRequest = 1, nextCallId = 1000;
static void phoneRefresh(int l); /* phone block */
static const char *deviceName(int dev, char *name, size_t size);
static int phonesServed(void);
static int acdAgentState(const char *ext); /* ACD block */

#define HLINEAPP 0x00010001u
#define HLINE(i) (0x00020000u + (DWORD)(i))
/* Call handles are not reused soon, as with TAPI: the slot is in the low byte, a generation above. */
#define HCALL(i) (calls[i].handle)
static DWORD nextGeneration = 1;

static void configure(void)
{
	const char *cfg = getenv("TAPI_STUB_EXTENSIONS");
	phonesServed();
	if (cfg == NULL || *cfg == 0)
		cfg = "101,102,103,104";
	numLines = 0;
	memset(lines, 0, sizeof(lines));
	while (*cfg && numLines < MAX_LINES) {
		const char *end = strchr(cfg, ',');
		size_t n = end ? (size_t)(end - cfg) : strlen(cfg);
		if (n > 0 && n < NUM_LEN) {
			memcpy(lines[numLines].ext, cfg, n);
			lines[numLines].ext[n] = 0;
			numLines++;
		}
		cfg += n;
		if (*cfg == ',')
			cfg++;
	}
	memset(calls, 0, sizeof(calls));
	memset(orbits, 0, sizeof(orbits));
	lineQueue.head = lineQueue.count = 0;
}

static void push(MsgQueue *q, DWORD hDevice, DWORD msg, uintptr_t inst, uintptr_t p1, uintptr_t p2, uintptr_t p3)
{
	if (q->count == MAX_MSGS)
		return;
	LINEMESSAGE *m = &q->m[(q->head + q->count) % MAX_MSGS];
	m->hDevice = hDevice;
	m->dwMessageID = msg;
	m->dwCallbackInstance = inst;
	m->dwParam1 = p1;
	m->dwParam2 = p2;
	m->dwParam3 = p3;
	q->count++;
}

/* Takes the oldest message into *msg (when given); 0 when the queue is empty. */
static int pop(MsgQueue *q, LINEMESSAGE *msg)
{
	if (q->count == 0)
		return 0;
	if (msg)
		*msg = q->m[q->head];
	q->head = (q->head + 1) % MAX_MSGS;
	q->count--;
	return 1;
}

static void post(DWORD hDevice, DWORD msg, uintptr_t inst, uintptr_t p1, uintptr_t p2, uintptr_t p3)
{
	push(&lineQueue, hDevice, msg, inst, p1, p2, p3);
}

/* The id of a new asynchronous request, answered later by a LINE_REPLY or PHONE_REPLY. */
static DWORD newRequest(void)
{
	DWORD req = nextRequest++;
	if (nextRequest > 0x7FFFFFF0u)
		nextRequest = 1;
	return req;
}

static DWORD reply(int line, DWORD result)
{
	DWORD req = newRequest();
	post(HLINE(line), LINE_REPLY, lines[line].instance, req, result, 0);
	return req;
}

static int lineOf(DWORD hLine)
{
	int i = (int)(hLine - HLINE(0));
	return (hLine >= HLINE(0) && i < numLines && lines[i].open) ? i : -1;
}

static int callOf(DWORD hCall)
{
	int i = (int)(hCall & 0xFF);
	return (i < MAX_CALLS && calls[i].used && calls[i].handle == hCall) ? i : -1;
}

static int lineByExt(const char *ext)
{
	for (int i = 0; ext && i < numLines; i++)
		if (strcmp(lines[i].ext, ext) == 0)
			return i;
	return -1;
}

static void setState(int c, DWORD state, DWORD mode)
{
	Call *k = &calls[c];
	if (k->state == state)
		return;
	k->state = state;
	k->since = time(NULL);
	if (lines[k->line].open)
		post(HCALL(c), LINE_CALLSTATE, lines[k->line].instance, state, mode, 0);
	phoneRefresh(k->line);
}

static int newCall(int line, DWORD state, DWORD origin, const char *remote, int announce)
{
	for (int c = 0; c < MAX_CALLS; c++) {
		if (calls[c].used)
			continue;
		memset(&calls[c], 0, sizeof(Call));
		calls[c].used = 1;
		calls[c].line = line;
		calls[c].origin = origin;
		calls[c].peer = -1;
		calls[c].conf = -1;
		calls[c].callId = nextCallId++;
		calls[c].handle = 0x00030000u + ((nextGeneration++ & 0xFFFF) << 8) + (DWORD)c;
		calls[c].since = time(NULL);
		if (remote)
			strncpy(calls[c].remote, remote, NUM_LEN - 1);
		if (announce && lines[line].open)
			post(HLINE(line), LINE_NEWCALL, lines[line].instance, 0, HCALL(c), PRIV_OWNER);
		calls[c].state = 0;
		setState(c, state, 0);
		return c;
	}
	return -1;
}

static void writeHandle(void *p, DWORD h)
{
	if (p)
		memcpy(p, &h, sizeof(DWORD));
}

static void link(int a, int b)
{
	calls[a].peer = b;
	calls[b].peer = a;
	strncpy(calls[a].remote, lines[calls[b].line].ext, NUM_LEN - 1);
	strncpy(calls[b].remote, lines[calls[a].line].ext, NUM_LEN - 1);
}

/* Starts call c (dial tone or new) towards dest: rings an extension, or the outside party answers. */
static void route(int c, const char *dest)
{
	Call *k = &calls[c];
	strncpy(k->remote, dest, NUM_LEN - 1);
	k->remote[NUM_LEN - 1] = 0;
	setState(c, ST_DIALING, 0);
	int target = lineByExt(dest);
	if (target < 0) {
		k->outside = 1;
		k->origin = ORIGIN_OUTBOUND | ORIGIN_EXTERNAL;
		setState(c, ST_RINGBACK, 0);
		setState(c, ST_CONNECTED, 0);
		return;
	}
	k->origin = ORIGIN_OUTBOUND | ORIGIN_INTERNAL;
	int o = newCall(target, ST_OFFERING, ORIGIN_INTERNAL, lines[k->line].ext, 1);
	if (o < 0) {
		setState(c, ST_BUSY, 0);
		return;
	}
	link(c, o);
	setState(c, ST_RINGBACK, 0);
}

/* The other party of c left: c is disconnected, unless it is idle already; a call that was
 * still ringing stops ringing, so it goes idle too. */
static void partyGone(int c)
{
	if (c < 0 || !calls[c].used)
		return;
	calls[c].peer = -1;
	DWORD was = calls[c].state;
	if (was != ST_IDLE)
		setState(c, ST_DISCONNECTED, 1);
	if (was == ST_OFFERING)
		setState(c, ST_IDLE, 0);
}

static void callInfoChanged(int c, DWORD what)
{
	if (lines[calls[c].line].open)
		post(HCALL(c), LINE_CALLINFO, lines[calls[c].line].instance, what, 0, 0);
}

/* Orbit o is now used (reason 16) or free (2); an orbit "<n>" is address 255 + n on every line. */
static void orbitChanged(int o, DWORD reason)
{
	int n = atoi(orbits[o].name);
	orbits[o].used = reason == 16;
	for (int l = 0; n > 0 && l < numLines; l++)
		if (lines[l].open)
			post(HLINE(l), LINE_ADDRESSSTATE, lines[l].instance, 255 + (DWORD)n, 2, reason);
}

/* ---- utilities for the variable-length structures ---- */

static void putDw(uint8_t *buf, int index, DWORD v)
{
	memcpy(buf + 4 * index, &v, 4);
}

static DWORD getDw(const uint8_t *buf, int index)
{
	DWORD v;
	memcpy(&v, buf + 4 * index, 4);
	return v;
}

/* Appends s as UTF-16 (with its terminator) at *used when it fits, and stores size/offset. */
static void putStr(uint8_t *buf, DWORD total, DWORD *used, DWORD *needed, int sizeIdx, const char *s)
{
	size_t n = strlen(s ? s : "");
	DWORD bytes = (DWORD)(n + 1) * 2;
	*needed += bytes;
	if (*used + bytes <= total) {
		for (size_t i = 0; i <= n; i++) {
			uint16_t ch = i < n ? (uint8_t)s[i] : 0;
			memcpy(buf + *used + 2 * i, &ch, 2);
		}
		putDw(buf, sizeIdx, bytes);
		putDw(buf, sizeIdx + 1, *used);
		*used += bytes;
	} else {
		putDw(buf, sizeIdx, 0);
		putDw(buf, sizeIdx + 1, 0);
	}
}

/* Clears the fixed part and checks it fits; returns 0 when it does not. */
static int begin(uint8_t *buf, DWORD fixed, DWORD *total)
{
	if (buf == NULL)
		return 0;
	*total = getDw(buf, 0);
	if (*total < fixed)
		return 0;
	memset(buf, 0, fixed);
	putDw(buf, 0, *total);
	return 1;
}

static void finish(uint8_t *buf, DWORD used, DWORD needed)
{
	putDw(buf, 1, needed);
	putDw(buf, 2, used);
}

/* ---- line API ---- */

DWORD lineInitializeExW(DWORD *hLineApp, void *hInstance, void *callback, const char *appName,
                        DWORD *numDevs, DWORD *apiVersion, void *params)
{
	pthread_mutex_lock(&lock);
	configure();
	initialized = 1;
	if (hLineApp)
		*hLineApp = HLINEAPP;
	if (numDevs)
		*numDevs = (DWORD)numLines;
	if (apiVersion && (*apiVersion == 0 || *apiVersion > 0x00020002u))
		*apiVersion = 0x00020002u;
	pthread_mutex_unlock(&lock);
	return 0;
}

DWORD lineShutdown(DWORD hLineApp)
{
	pthread_mutex_lock(&lock);
	initialized = 0;
	for (int i = 0; i < numLines; i++)
		lines[i].open = 0;
	memset(calls, 0, sizeof(calls));
	lineQueue.head = lineQueue.count = 0;
	pthread_mutex_unlock(&lock);
	return 0;
}

DWORD lineNegotiateAPIVersion(DWORD hLineApp, int dev, int low, int high, int *version, DWORD *extId)
{
	if (dev < 0 || dev >= numLines)
		return LINEERR_BADDEVICEID;
	int v = high > 0x00020002 ? 0x00020002 : high;
	if (v < low)
		return 0x8000000Cu; /* LINEERR_INCOMPATIBLEAPIVERSION */
	if (version)
		*version = v;
	if (extId)
		memset(extId, 0, 16);
	return 0;
}

DWORD lineNegotiateExtVersion(DWORD hLineApp, int dev, int api, int low, int high, int *ext)
{
	if (ext)
		*ext = 0;
	return dev >= 0 && dev < numLines ? 0 : LINEERR_BADDEVICEID;
}

DWORD lineGetDevCapsW(DWORD hLineApp, int dev, int api, int ext, uint8_t *buf)
{
	const DWORD fixed = 268;
	DWORD total, used = fixed, needed = fixed;
	char name[NUM_LEN + 32];
	if (dev < 0 || dev >= numLines)
		return LINEERR_BADDEVICEID;
	if (!begin(buf, fixed, &total))
		return LINEERR_STRUCTURETOOSMALL;
	putStr(buf, total, &used, &needed, 3, "CALTETIX TSP");
	putStr(buf, total, &used, &needed, 5, "Plain PBX");
	putDw(buf, 7, 1000 + (DWORD)dev);
	putStr(buf, total, &used, &needed, 8, deviceName(dev, name, sizeof(name)));
	putDw(buf, 10, 3);      /* STRINGFORMAT_UNICODE */
	putDw(buf, 11, 1);      /* LINEADDRESSMODE_ADDRESSID */
	putDw(buf, 12, 2);      /* the extension and its ANS address */
	putDw(buf, 13, 1);      /* LINEBEARERMODE_VOICE */
	putDw(buf, 15, 4);      /* LINEMEDIAMODE_INTERACTIVEVOICE */
	putDw(buf, 29, 4);      /* max active calls */
	putDw(buf, 32, 0x01FFFFFF);
	putDw(buf, 59, 0x8 | 0x2); /* LINEFEATURE_MAKECALL | FORWARD */
	finish(buf, used, needed);
	return 0;
}

DWORD lineGetAddressCapsW(DWORD hLineApp, int dev, int addr, int api, int ext, uint8_t *buf)
{
	const DWORD fixed = 228;
	DWORD total, used = fixed, needed = fixed;
	if (dev < 0 || dev >= numLines)
		return LINEERR_BADDEVICEID;
	if (addr < 0 || addr > 1)
		return LINEERR_INVALADDRESSID;
	if (!begin(buf, fixed, &total))
		return LINEERR_STRUCTURETOOSMALL;
	putDw(buf, 3, (DWORD)dev);
	putStr(buf, total, &used, &needed, 4, addr == 0 ? lines[dev].ext : "ANS");
	putDw(buf, 8, 1);        /* LINEADDRESSSHARING_PRIVATE */
	putDw(buf, 10, 0x00FFFFFF);
	putDw(buf, 11, PARTYID_ADDRESS | PARTYID_NAME | PARTYID_UNKNOWN);
	putDw(buf, 12, PARTYID_ADDRESS | PARTYID_NAME | PARTYID_UNKNOWN);
	putDw(buf, 13, PARTYID_ADDRESS | PARTYID_NAME | PARTYID_UNKNOWN);
	putDw(buf, 16, 0x7FFF);
	putDw(buf, 21, 4);
	putDw(buf, 22, 4);
	putDw(buf, 23, 1);
	putDw(buf, 24, 3);
	putDw(buf, 25, 3);
	putDw(buf, 30, 0x3);     /* LINETRANSFERMODE_TRANSFER | CONFERENCE */
	finish(buf, used, needed);
	return 0;
}

DWORD lineOpenW(DWORD hLineApp, int dev, DWORD *hLine, int api, int ext, int instance, int privileges,
                int mediaModes, void *callParams)
{
	pthread_mutex_lock(&lock);
	DWORD err = 0;
	if (!initialized)
		err = LINEERR_UNINITIALIZED;
	else if (dev < 0 || dev >= numLines)
		err = LINEERR_BADDEVICEID;
	else {
		lines[dev].open = 1;
		lines[dev].instance = (uintptr_t)(DWORD)instance;
		if (hLine)
			*hLine = HLINE(dev);
	}
	pthread_mutex_unlock(&lock);
	return err;
}

DWORD lineClose(DWORD hLine)
{
	pthread_mutex_lock(&lock);
	int l = lineOf(hLine);
	if (l >= 0)
		lines[l].open = 0;
	pthread_mutex_unlock(&lock);
	return l >= 0 ? 0 : LINEERR_INVALLINEHANDLE;
}

int lineMakeCallW(DWORD hLine, void *lphCall, const char *dest, int country, void *params)
{
	pthread_mutex_lock(&lock);
	int l = lineOf(hLine), ret;
	int c = l >= 0 ? newCall(l, ST_DIALTONE, ORIGIN_OUTBOUND, NULL, 0) : -1;
	if (l < 0)
		ret = (int)LINEERR_INVALLINEHANDLE;
	else if (c < 0)
		ret = (int)LINEERR_RESOURCEUNAVAIL;
	else {
		writeHandle(lphCall, HCALL(c));
		ret = (int)reply(l, 0);
		if (dest && *dest)
			route(c, dest);
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

int lineDialW(DWORD hCall, const char *dest, int country)
{
	pthread_mutex_lock(&lock);
	int c = callOf(hCall), ret;
	if (c < 0)
		ret = (int)LINEERR_INVALCALLHANDLE;
	else if (calls[c].state != ST_DIALTONE || dest == NULL || *dest == 0)
		ret = (int)LINEERR_INVALCALLSTATE;
	else {
		ret = (int)reply(calls[c].line, 0);
		route(c, dest);
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

int lineAnswer(DWORD hCall, void *uui, int size)
{
	pthread_mutex_lock(&lock);
	int c = callOf(hCall), ret;
	if (c < 0)
		ret = (int)LINEERR_INVALCALLHANDLE;
	else if (calls[c].state != ST_OFFERING)
		ret = (int)LINEERR_INVALCALLSTATE;
	else {
		ret = (int)reply(calls[c].line, 0);
		setState(c, ST_CONNECTED, 0);
		if (calls[c].peer >= 0) {
			setState(calls[c].peer, ST_CONNECTED, 0);
			callInfoChanged(calls[c].peer, INFO_CONNECTEDID);
		}
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

static void dropCall(int c)
{
	int p = calls[c].peer;
	if (calls[c].isConf) {
		/* dropping the bridge drops the line's members of the conference */
		for (int m = 0; m < MAX_CALLS; m++)
			if (calls[m].used && calls[m].conf == c) {
				calls[m].conf = -1;
				partyGone(calls[m].peer);
				setState(m, ST_IDLE, 0);
			}
	}
	for (int o = 0; o < MAX_CALLS; o++)
		if (orbits[o].used && orbits[o].call == c) { /* the parked party hung up */
			orbits[o].unparker[0] = 0;
			orbitChanged(o, 2);
		}
	calls[c].peer = -1;
	setState(c, ST_IDLE, 0);
	partyGone(p);
}

int lineDrop(DWORD hCall, const char *uui, int size)
{
	pthread_mutex_lock(&lock);
	int c = callOf(hCall), ret;
	if (c < 0)
		ret = (int)LINEERR_INVALCALLHANDLE;
	else {
		ret = (int)reply(calls[c].line, 0);
		dropCall(c);
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

DWORD lineDeallocateCall(DWORD hCall)
{
	pthread_mutex_lock(&lock);
	int c = callOf(hCall);
	DWORD err = 0;
	if (c < 0)
		err = LINEERR_INVALCALLHANDLE;
	else if (calls[c].state != ST_IDLE)
		err = LINEERR_INVALCALLSTATE;
	else
		calls[c].used = 0;
	pthread_mutex_unlock(&lock);
	return err;
}

static int simpleState(DWORD hCall, DWORD from, DWORD to)
{
	pthread_mutex_lock(&lock);
	int c = callOf(hCall), ret;
	if (c < 0)
		ret = (int)LINEERR_INVALCALLHANDLE;
	else if ((calls[c].state & from) == 0)
		ret = (int)LINEERR_INVALCALLSTATE;
	else {
		ret = (int)reply(calls[c].line, 0);
		setState(c, to, 0);
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

int lineHold(DWORD hCall)
{
	return simpleState(hCall, ST_CONNECTED, ST_ONHOLD);
}

int lineUnhold(DWORD hCall)
{
	return simpleState(hCall, ST_ONHOLD | ST_ONHOLDPENDTRANSFER | ST_ONHOLDPENDCONF, ST_CONNECTED);
}

int lineSwapHold(DWORD hActive, DWORD hHeld)
{
	pthread_mutex_lock(&lock);
	int a = callOf(hActive), h = callOf(hHeld), ret;
	if (a < 0 || h < 0)
		ret = (int)LINEERR_INVALCALLHANDLE;
	else {
		ret = (int)reply(calls[a].line, 0);
		setState(a, ST_ONHOLD, 0);
		setState(h, ST_CONNECTED, 0);
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

int lineSetupTransferW(DWORD hCall, void *lphConsult, void *params)
{
	pthread_mutex_lock(&lock);
	int c = callOf(hCall), ret;
	if (c < 0)
		ret = (int)LINEERR_INVALCALLHANDLE;
	else if (calls[c].state != ST_CONNECTED)
		ret = (int)LINEERR_INVALCALLSTATE;
	else {
		int n = newCall(calls[c].line, ST_DIALTONE, ORIGIN_OUTBOUND, NULL, 0);
		if (n < 0)
			ret = (int)LINEERR_RESOURCEUNAVAIL;
		else {
			writeHandle(lphConsult, HCALL(n));
			ret = (int)reply(calls[c].line, 0);
			setState(c, ST_ONHOLDPENDTRANSFER, 0);
		}
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

/* Joins the far ends of a and b (two calls of one line) and takes a and b out of them. */
static void joinFarEnds(int a, int b)
{
	int pa = calls[a].peer, pb = calls[b].peer;
	calls[a].peer = calls[b].peer = -1;
	if (pa >= 0 && pb >= 0) {
		link(pa, pb);
		if (calls[pb].state == ST_OFFERING)
			setState(pa, ST_RINGBACK, 0);
		else if (calls[pa].state == ST_OFFERING)
			setState(pb, ST_RINGBACK, 0);
		callInfoChanged(pa, INFO_CONNECTEDID);
		callInfoChanged(pb, INFO_CONNECTEDID);
	} else {
		partyGone(pa);
		partyGone(pb);
	}
	setState(a, ST_IDLE, 0);
	setState(b, ST_IDLE, 0);
}

int lineCompleteTransfer(DWORD hCall, DWORD hConsult, void *lphConf, DWORD mode)
{
	pthread_mutex_lock(&lock);
	int c = callOf(hCall), k = callOf(hConsult), ret;
	if (c < 0 || k < 0 || calls[c].line != calls[k].line)
		ret = (int)LINEERR_INVALCALLHANDLE;
	else if (mode == 1) {
		ret = (int)reply(calls[c].line, 0);
		joinFarEnds(c, k);
	} else if (mode == 2) {
		int b = newCall(calls[c].line, ST_CONNECTED, ORIGIN_OUTBOUND, "Conference", 0);
		if (b < 0)
			ret = (int)LINEERR_RESOURCEUNAVAIL;
		else {
			calls[b].isConf = 1;
			writeHandle(lphConf, HCALL(b));
			ret = (int)reply(calls[c].line, 0);
			calls[c].conf = calls[k].conf = b;
			setState(c, ST_CONFERENCED, 0);
			setState(k, ST_CONFERENCED, 0);
		}
	} else
		ret = (int)0x8000003Fu; /* LINEERR_INVALTRANSFERMODE */
	pthread_mutex_unlock(&lock);
	return ret;
}

int lineBlindTransferW(DWORD hCall, const char *dest, int country)
{
	pthread_mutex_lock(&lock);
	int c = callOf(hCall), ret;
	if (c < 0)
		ret = (int)LINEERR_INVALCALLHANDLE;
	else if (dest == NULL || *dest == 0)
		ret = (int)LINEERR_INVALADDRESS;
	else {
		ret = (int)reply(calls[c].line, 0);
		int p = calls[c].peer, target = lineByExt(dest);
		calls[c].peer = -1;
		if (p >= 0 && target >= 0) {
			int o = newCall(target, ST_OFFERING, ORIGIN_INTERNAL, lines[calls[p].line].ext, 1);
			if (o >= 0) {
				link(p, o);
				setState(p, ST_RINGBACK, 0);
			} else
				partyGone(p);
		} else if (p >= 0 && target < 0) {
			/* handed to an outside number, which answers */
			strncpy(calls[p].remote, dest, NUM_LEN - 1);
			calls[p].outside = 1;
			callInfoChanged(p, INFO_CONNECTEDID);
		}
		setState(c, ST_IDLE, 0);
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

int lineRedirectW(DWORD hCall, const char *dest, int country)
{
	int ret;
	pthread_mutex_lock(&lock);
	int c = callOf(hCall);
	ret = c < 0 ? (int)LINEERR_INVALCALLHANDLE : calls[c].state != ST_OFFERING ? (int)LINEERR_INVALCALLSTATE : 0;
	pthread_mutex_unlock(&lock);
	return ret == 0 ? lineBlindTransferW(hCall, dest, country) : ret;
}

int lineSetupConferenceW(DWORD hCall, DWORD hLine, void *lphConf, void *lphConsult, int parties, void *params)
{
	pthread_mutex_lock(&lock);
	int c = hCall ? callOf(hCall) : -1, l = c >= 0 ? calls[c].line : lineOf(hLine), ret;
	if (l < 0)
		ret = (int)LINEERR_INVALLINEHANDLE;
	else {
		int b = newCall(l, ST_ONHOLDPENDCONF, ORIGIN_OUTBOUND, "Conference", 0);
		int n = b >= 0 ? newCall(l, ST_DIALTONE, ORIGIN_OUTBOUND, NULL, 0) : -1;
		if (n < 0)
			ret = (int)LINEERR_RESOURCEUNAVAIL;
		else {
			calls[b].isConf = 1;
			writeHandle(lphConf, HCALL(b));
			writeHandle(lphConsult, HCALL(n));
			ret = (int)reply(l, 0);
			if (c >= 0) {
				calls[c].conf = b;
				setState(c, ST_CONFERENCED, 0);
			}
		}
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

int linePrepareAddToConference(DWORD hConf, void *lphConsult, void *params)
{
	pthread_mutex_lock(&lock);
	int b = callOf(hConf), ret;
	if (b < 0 || !calls[b].isConf)
		ret = (int)0x80000020u; /* LINEERR_INVALCONFCALLHANDLE */
	else {
		int n = newCall(calls[b].line, ST_DIALTONE, ORIGIN_OUTBOUND, NULL, 0);
		if (n < 0)
			ret = (int)LINEERR_RESOURCEUNAVAIL;
		else {
			writeHandle(lphConsult, HCALL(n));
			ret = (int)reply(calls[b].line, 0);
			setState(b, ST_ONHOLDPENDCONF, 0);
		}
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

int lineAddToConference(DWORD hConf, DWORD hConsult)
{
	pthread_mutex_lock(&lock);
	int b = callOf(hConf), k = callOf(hConsult), ret;
	if (b < 0 || !calls[b].isConf)
		ret = (int)0x80000020u;
	else if (k < 0)
		ret = (int)0x80000021u; /* LINEERR_INVALCONSULTCALLHANDLE */
	else {
		ret = (int)reply(calls[b].line, 0);
		calls[k].conf = b;
		setState(k, ST_CONFERENCED, 0);
		setState(b, ST_CONNECTED, 0);
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

int lineRemoveFromConference(DWORD hCall)
{
	pthread_mutex_lock(&lock);
	int c = callOf(hCall), ret;
	if (c < 0 || calls[c].conf < 0)
		ret = (int)LINEERR_INVALCALLHANDLE;
	else {
		ret = (int)reply(calls[c].line, 0);
		calls[c].conf = -1;
		int p = calls[c].peer;
		calls[c].peer = -1;
		partyGone(p);
		setState(c, ST_IDLE, 0);
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

DWORD lineGetMessage(DWORD hLineApp, LINEMESSAGE *msg, int timeout)
{
	DWORD err = LINEERR_OPERATIONFAILED;
	struct timespec pause = {0, 5 * 1000 * 1000};
	for (int waited = 0;; waited += 5) {
		pthread_mutex_lock(&lock);
		if (!initialized)
			err = LINEERR_UNINITIALIZED;
		else if (pop(&lineQueue, msg))
			err = 0;
		pthread_mutex_unlock(&lock);
		if (err != LINEERR_OPERATIONFAILED || waited >= timeout)
			return err;
		nanosleep(&pause, NULL);
	}
}

/* LINECALLINFO of call k into buf; 0 or LINEERR_STRUCTURETOOSMALL. */
static DWORD callInfo(const Call *k, uint8_t *buf)
{
	const DWORD fixed = 324;
	DWORD total, used = fixed, needed = fixed;
	if (!begin(buf, fixed, &total))
		return LINEERR_STRUCTURETOOSMALL;
	{
		const char *own = lines[k->line].ext;
		int outbound = (k->origin & ORIGIN_OUTBOUND) != 0;
		const char *caller = outbound ? own : k->remote;
		const char *called = outbound ? k->remote : own;
		DWORD flags = PARTYID_ADDRESS | PARTYID_NAME;
		putDw(buf, 3, HLINE(k->line));
		putDw(buf, 4, (DWORD)k->line);
		putDw(buf, 6, 1);
		putDw(buf, 8, 4);
		putDw(buf, 9, k->appSpecific);
		putDw(buf, 10, k->callId);
		putDw(buf, 11, k->conf >= 0 ? calls[k->conf].callId : 0);
		putDw(buf, 13, 0x7FFF);
		putDw(buf, 20, k->origin);
		putDw(buf, 21, 1); /* LINECALLREASON_DIRECT */
		putDw(buf, 23, 1);
		putDw(buf, 25, 1);
		putDw(buf, 26, k->outside ? 1 : 0);
		putDw(buf, 27, *caller ? flags : PARTYID_UNKNOWN);
		putStr(buf, total, &used, &needed, 28, caller);
		putStr(buf, total, &used, &needed, 30, caller);
		putDw(buf, 32, *called ? flags : PARTYID_UNKNOWN);
		putStr(buf, total, &used, &needed, 33, called);
		putStr(buf, total, &used, &needed, 35, called);
		if (k->state == ST_CONNECTED && *k->remote) {
			putDw(buf, 37, flags);
			putStr(buf, total, &used, &needed, 38, k->remote);
			putStr(buf, total, &used, &needed, 40, k->remote);
		} else
			putDw(buf, 37, PARTYID_UNKNOWN);
		finish(buf, used, needed);
	}
	return 0;
}

DWORD lineGetCallInfoW(DWORD hCall, uint8_t *buf)
{
	pthread_mutex_lock(&lock);
	int c = callOf(hCall);
	DWORD err = c < 0 ? LINEERR_INVALCALLHANDLE : callInfo(&calls[c], buf);
	pthread_mutex_unlock(&lock);
	return err;
}

static DWORD featuresOf(DWORD state)
{
	switch (state) {
	case ST_OFFERING: return 0x4 | 0x20 | 0x10000;   /* ANSWER | DROP | REDIRECT */
	case ST_DIALTONE: return 0x20 | 0x10;            /* DROP | DIAL */
	case ST_DIALING:
	case ST_RINGBACK: return 0x20;
	case ST_CONNECTED: return 0x20 | 0x100 | 0x8 | 0x200000 | 0x100000; /* DROP HOLD BLINDXFER SETUPXFER SETUPCONF */
	case ST_ONHOLD: return 0x20 | 0x1000000;          /* DROP | UNHOLD */
	case ST_ONHOLDPENDTRANSFER: return 0x20 | 0x80;   /* DROP | COMPLETETRANSF */
	case ST_ONHOLDPENDCONF: return 0x20 | 0x2;        /* DROP | ADDTOCONF */
	default: return 0;
	}
}

DWORD lineGetCallStatus(DWORD hCall, uint8_t *buf)
{
	const DWORD fixed = 56;
	DWORD total;
	pthread_mutex_lock(&lock);
	int c = callOf(hCall);
	DWORD err = 0;
	if (c < 0)
		err = LINEERR_INVALCALLHANDLE;
	else if (!begin(buf, fixed, &total))
		err = LINEERR_STRUCTURETOOSMALL;
	else {
		struct tm t;
		localtime_r(&calls[c].since, &t);
		uint16_t st[8] = {(uint16_t)(t.tm_year + 1900), (uint16_t)(t.tm_mon + 1), (uint16_t)t.tm_wday,
		                  (uint16_t)t.tm_mday, (uint16_t)t.tm_hour, (uint16_t)t.tm_min, (uint16_t)t.tm_sec, 0};
		putDw(buf, 3, calls[c].state);
		putDw(buf, 5, PRIV_OWNER);
		putDw(buf, 6, featuresOf(calls[c].state));
		memcpy(buf + 40, st, sizeof(st));
		finish(buf, fixed, fixed);
	}
	pthread_mutex_unlock(&lock);
	return err;
}

DWORD lineGetAddressStatus(DWORD hLine, int addr, uint8_t *buf)
{
	const DWORD fixed = 64;
	DWORD total;
	pthread_mutex_lock(&lock);
	int l = lineOf(hLine);
	DWORD err = 0;
	int o = -1;
	for (int i = 0; addr > 255 && i < MAX_CALLS; i++)
		if (orbits[i].name[0] && atoi(orbits[i].name) == addr - 255)
			o = i;
	if (l < 0)
		err = LINEERR_INVALLINEHANDLE;
	else if ((addr < 0 || addr > 1) && o < 0)
		err = LINEERR_INVALADDRESSID;
	else if (!begin(buf, fixed, &total))
		err = LINEERR_STRUCTURETOOSMALL;
	else if (o >= 0) {
		/* park data: ParkGroup, CallInfoFlag, parker, parked and unparker (size, offset), call info */
		DWORD used = fixed + 40, needed = fixed + 40;
		if (total >= used) {
			memset(buf + fixed, 0, 40);
			putDw(buf, 3, (DWORD)orbits[o].used);
			putStr(buf, total, &used, &needed, 18, orbits[o].parker);
			putStr(buf, total, &used, &needed, 20, orbits[o].party);
			putStr(buf, total, &used, &needed, 22, orbits[o].unparker);
			/* the parked call's LINECALLINFO; an outside party's as an inbound call at the parker */
			Call out = {.used = 1, .line = lineByExt(orbits[o].parker), .state = ST_CONNECTED,
			            .origin = ORIGIN_EXTERNAL, .peer = -1, .conf = -1, .outside = 1};
			strcpy(out.remote, orbits[o].party);
			const Call *k = orbits[o].call >= 0 ? &calls[orbits[o].call] : &out;
			DWORD room = total - used;
			memcpy(buf + used, &room, 4);
			if (k->line >= 0 && callInfo(k, buf + used) == 0) {
				DWORD size = getDw(buf + used, 2);
				putDw(buf, 17, 1);
				putDw(buf, 24, size);
				putDw(buf, 25, used);
				used += size;
				needed += size;
			} else
				needed += 324;
			putDw(buf, 14, used - fixed);
			putDw(buf, 15, fixed);
		} else
			used = fixed;
		finish(buf, used, needed);
	} else {
		DWORD active = 0, held = 0;
		for (int c = 0; c < MAX_CALLS; c++) {
			if (!calls[c].used || calls[c].line != l || calls[c].state == ST_IDLE)
				continue;
			if (calls[c].state & (ST_ONHOLD | ST_ONHOLDPENDCONF | ST_ONHOLDPENDTRANSFER))
				held++;
			else
				active++;
		}
		putDw(buf, 3, active + held > 0 ? 1 : 0);
		putDw(buf, 4, active);
		putDw(buf, 5, held);
		putDw(buf, 8, (DWORD)lines[l].numRings);
		finish(buf, fixed, fixed);
	}
	pthread_mutex_unlock(&lock);
	return err;
}

DWORD lineGetLineDevStatus(DWORD hLine, uint8_t *buf)
{
	const DWORD fixed = 88;
	DWORD total;
	pthread_mutex_lock(&lock);
	int l = lineOf(hLine);
	DWORD err = 0;
	if (l < 0)
		err = LINEERR_INVALLINEHANDLE;
	else if (!begin(buf, fixed, &total))
		err = LINEERR_STRUCTURETOOSMALL;
	else {
		DWORD active = 0;
		for (int c = 0; c < MAX_CALLS; c++)
			if (calls[c].used && calls[c].line == l && calls[c].state != ST_IDLE)
				active++;
		putDw(buf, 3, 1);
		putDw(buf, 4, 4);
		putDw(buf, 5, active);
		putDw(buf, 8, 0x8);
		putDw(buf, 14, 0x1 | 0x2); /* LINEDEVSTATUSFLAGS_CONNECTED | INSERVICE */
		finish(buf, fixed, fixed);
	}
	pthread_mutex_unlock(&lock);
	return err;
}

DWORD lineSetStatusMessages(DWORD hLine, DWORD lineStates, DWORD addrStates)
{
	int l = lineOf(hLine);
	if (l < 0)
		return LINEERR_INVALLINEHANDLE;
	lines[l].statusLines = lineStates;
	lines[l].statusAddrs = addrStates;
	return 0;
}

DWORD lineGetStatusMessages(DWORD hLine, DWORD *lineStates, DWORD *addrStates)
{
	int l = lineOf(hLine);
	if (l < 0)
		return LINEERR_INVALLINEHANDLE;
	if (lineStates)
		*lineStates = lines[l].statusLines;
	if (addrStates)
		*addrStates = lines[l].statusAddrs;
	return 0;
}

DWORD lineGetNumRings(DWORD hLine, int addr, int *rings)
{
	int l = lineOf(hLine);
	if (l < 0)
		return LINEERR_INVALLINEHANDLE;
	if (rings)
		*rings = lines[l].numRings;
	return 0;
}

DWORD lineSetNumRings(DWORD hLine, int addr, int rings)
{
	int l = lineOf(hLine);
	if (l < 0)
		return LINEERR_INVALLINEHANDLE;
	lines[l].numRings = rings;
	return 0;
}

DWORD lineSetAppSpecific(DWORD hCall, int value)
{
	pthread_mutex_lock(&lock);
	int c = callOf(hCall);
	if (c >= 0) {
		calls[c].appSpecific = (DWORD)value;
		callInfoChanged(c, 0x20); /* LINECALLINFOSTATE_APPSPECIFIC */
	}
	pthread_mutex_unlock(&lock);
	return c >= 0 ? 0 : LINEERR_INVALCALLHANDLE;
}

DWORD lineSetCallPrivilege(DWORD hCall, int priv)
{
	return callOf(hCall) >= 0 ? 0 : LINEERR_INVALCALLHANDLE;
}

/* VARSTRING holding the line's device ID as one DWORD. */
DWORD lineGetID(DWORD hLine, DWORD addr, DWORD hCall, int select, uint8_t *buf, const char *devClass)
{
	const DWORD fixed = 24;
	DWORD total;
	int l = lineOf(hLine);
	if (l < 0)
		return LINEERR_INVALLINEHANDLE;
	if (!begin(buf, fixed, &total))
		return LINEERR_STRUCTURETOOSMALL;
	putDw(buf, 3, 4); /* STRINGFORMAT_BINARY */
	if (total >= fixed + 4) {
		putDw(buf, 4, 4);
		putDw(buf, 5, fixed);
		putDw(buf, 6, (DWORD)l);
		finish(buf, fixed + 4, fixed + 4);
	} else
		finish(buf, fixed, fixed + 4);
	return 0;
}

DWORD lineGetAddressIDW(DWORD hLine, int *id, int mode, const char *address, int len)
{
	int l = lineOf(hLine);
	if (l < 0)
		return LINEERR_INVALLINEHANDLE;
	if (address && strcmp(address, "ANS") == 0) {
		*id = 1;
		return 0;
	}
	if (address == NULL || strcmp(address, lines[l].ext) != 0)
		return LINEERR_INVALADDRESS;
	*id = 0;
	return 0;
}

/* One location: country from TAPI_STUB_COUNTRY (default 1), access codes from TAPI_STUB_LOCAL_ACCESS
 * and TAPI_STUB_LONG_DISTANCE_ACCESS (default none). */
DWORD lineGetTranslateCaps(DWORD hLineApp, int api, uint8_t *buf)
{
	const DWORD fixed = 44, entry = 68;
	DWORD total, used = fixed + entry, needed = fixed + entry;
	const char *country = getenv("TAPI_STUB_COUNTRY");
	const char *local = getenv("TAPI_STUB_LOCAL_ACCESS");
	const char *longDist = getenv("TAPI_STUB_LONG_DISTANCE_ACCESS");
	if (!begin(buf, fixed, &total))
		return LINEERR_STRUCTURETOOSMALL;
	putDw(buf, 3, 1);
	putDw(buf, 6, 1);
	if (total >= fixed + entry) {
		uint8_t *e = buf + fixed;
		memset(e, 0, entry);
		putDw(buf, 4, entry);
		putDw(buf, 5, fixed);
		/* entry strings: offsets are from the start of buf, so putStr works on buf with the
		 * entry's DWORD indices shifted by fixed/4 */
		int base = (int)(fixed / 4);
		putDw(buf, base + 0, 1);
		putStr(buf, total, &used, &needed, base + 1, "Default Location");
		putDw(buf, base + 3, (DWORD)(country && *country ? atoi(country) : 1));
		putStr(buf, total, &used, &needed, base + 4, "");
		putStr(buf, total, &used, &needed, base + 7, local ? local : "");
		putStr(buf, total, &used, &needed, base + 9, longDist ? longDist : "");
		putStr(buf, total, &used, &needed, base + 11, "");
		putDw(buf, base + 13, (DWORD)(country && *country ? atoi(country) : 1));
		putStr(buf, total, &used, &needed, base + 15, "");
	} else
		used = fixed;
	finish(buf, used, needed);
	return 0;
}

/* Dialable form of an address: a canonical "+CC (AREA) NUMBER" becomes the long distance access
 * code, 1 and the digits in the home country, or the local access code, 011 and the digits
 * abroad; any other address keeps its dial characters. */
DWORD lineTranslateAddressW(DWORD hLineApp, int dev, int api, const char *in, DWORD card, DWORD options,
                            uint8_t *buf)
{
	const DWORD fixed = 40;
	DWORD total, used = fixed, needed = fixed;
	char out[256] = "", digits[200] = "";
	const char *country = getenv("TAPI_STUB_COUNTRY");
	const char *local = getenv("TAPI_STUB_LOCAL_ACCESS");
	const char *longDist = getenv("TAPI_STUB_LONG_DISTANCE_ACCESS");
	int home = country && *country ? atoi(country) : 1;
	if (in == NULL)
		return LINEERR_INVALADDRESS;
	if (!begin(buf, fixed, &total))
		return LINEERR_STRUCTURETOOSMALL;
	size_t n = 0;
	for (const char *p = in; *p && n < sizeof(digits) - 1; p++)
		if ((*p >= '0' && *p <= '9') || *p == '*' || *p == '#' || (*p == ',' && in[0] != '+'))
			digits[n++] = *p;
	digits[n] = 0;
	int dest = home;
	if (in[0] == '+') {
		dest = atoi(in + 1);
		char cc[16];
		snprintf(cc, sizeof(cc), "%d", dest);
		const char *rest = digits + strlen(cc);
		if (dest == home)
			snprintf(out, sizeof(out), "%s%s%s", longDist ? longDist : "", home == 1 ? "1" : "0", rest);
		else
			snprintf(out, sizeof(out), "%s011%s", local ? local : "", digits);
	} else
		snprintf(out, sizeof(out), "%s", digits);
	putStr(buf, total, &used, &needed, 3, out);
	putStr(buf, total, &used, &needed, 5, in);
	putDw(buf, 7, (DWORD)home);
	putDw(buf, 8, (DWORD)dest);
	putDw(buf, 9, in[0] == '+' ? (dest == home ? 0x8 : 0x10) : 0x2); /* INTOLLLIST/INTERNATIONAL/NOTCANONICAL */
	finish(buf, used, needed);
	return 0;
}

DWORD lineGetProviderList(DWORD api, uint8_t *buf)
{
	const DWORD fixed = 24, entry = 12;
	DWORD total, used = fixed + entry, needed = fixed + entry;
	if (!begin(buf, fixed, &total))
		return LINEERR_STRUCTURETOOSMALL;
	putDw(buf, 3, 1);
	if (total >= fixed + entry) {
		putDw(buf, 4, entry);
		putDw(buf, 5, fixed);
		putDw(buf, 6, 1);
		putStr(buf, total, &used, &needed, 7, "caltetixtsp.tsp");
	} else
		used = fixed;
	finish(buf, used, needed);
	return 0;
}

int lineDevSpecific(DWORD hLine, int addr, DWORD hCall, void *params, int size)
{
	int acdDevSpecific(DWORD hLine, const char *text, int size); /* ACD block at the end */
	int acd = acdDevSpecific(hLine, params, size);
	if (acd)
		return acd;
	pthread_mutex_lock(&lock);
	int l = lineOf(hLine);
	int ret = l < 0 ? (int)LINEERR_INVALLINEHANDLE : (int)LINEERR_OPERATIONUNAVAIL;
	pthread_mutex_unlock(&lock);
	return ret;
}

int lineDevSpecificFeature(DWORD hLine, int feature, void *params, int size)
{
	return lineOf(hLine) < 0 ? (int)LINEERR_INVALLINEHANDLE : (int)LINEERR_OPERATIONUNAVAIL;
}

int lineForwardW(DWORD hLine, DWORD all, DWORD addr, void *list, DWORD rings, void *lphConsult, void *params)
{
	pthread_mutex_lock(&lock);
	int l = lineOf(hLine);
	int ret = l < 0 ? (int)LINEERR_INVALLINEHANDLE : (int)reply(l, 0);
	writeHandle(lphConsult, 0);
	pthread_mutex_unlock(&lock);
	return ret;
}

static int orbitOf(const char *name)
{
	for (int o = 0; name && *name && o < MAX_CALLS; o++)
		if (orbits[o].used && strcmp(orbits[o].name, name) == 0)
			return o;
	return -1;
}

/* Mode 1 (directed) parks at dest; mode 2 takes the first free orbit and returns its name in the
 * VARSTRING nondir. The parking call goes idle; the parked party stays connected to the orbit. */
int lineParkW(DWORD hCall, int mode, const char *dest, uint8_t *nondir)
{
	char name[NUM_LEN] = "";
	DWORD total;
	pthread_mutex_lock(&lock);
	int c = callOf(hCall), o = -1, ret;
	for (int n = 1; mode == 2 && !*name; n++) {
		snprintf(name, sizeof(name), "%02d", n);
		if (orbitOf(name) >= 0 || lineByExt(name) >= 0)
			name[0] = 0;
	}
	if (mode == 1 && dest)
		snprintf(name, sizeof(name), "%s", dest);
	for (int i = 0; i < MAX_CALLS; i++) /* the orbit's own record, else a free one */
		if (!orbits[i].used && (o < 0 || strcmp(orbits[i].name, name) == 0))
			o = i;
	if (c < 0)
		ret = (int)LINEERR_INVALCALLHANDLE;
	else if (calls[c].state != ST_CONNECTED || calls[c].conf >= 0 || calls[c].isConf)
		ret = (int)LINEERR_INVALCALLSTATE;
	else if (!*name || orbitOf(name) >= 0 || lineByExt(name) >= 0)
		ret = (int)LINEERR_INVALADDRESS;
	else if (mode == 2 && !begin(nondir, 24, &total))
		ret = (int)LINEERR_STRUCTURETOOSMALL;
	else if (o < 0)
		ret = (int)LINEERR_RESOURCEUNAVAIL;
	else {
		int p = calls[c].peer;
		if (mode == 2) {
			DWORD used = 24, needed = 24;
			putDw(nondir, 3, 3); /* STRINGFORMAT_UNICODE */
			putStr(nondir, total, &used, &needed, 4, name);
			finish(nondir, used, needed);
		}
		strcpy(orbits[o].name, name);
		orbits[o].call = p;
		strcpy(orbits[o].party, calls[c].remote);
		strcpy(orbits[o].parker, lines[calls[c].line].ext);
		ret = (int)reply(calls[c].line, 0);
		calls[c].peer = -1;
		setState(c, ST_IDLE, 0);
		if (p >= 0) {
			calls[p].peer = -1;
			strcpy(calls[p].remote, name);
			callInfoChanged(p, INFO_CONNECTEDID);
		}
		orbitChanged(o, 16);
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

/* Connects a new call on line l with party p (a call here, or -1 for the outside number). */
static int takeOver(int l, int p, const char *number, void *lphCall)
{
	int n = newCall(l, ST_CONNECTED, ORIGIN_INTERNAL, number, 0);
	if (n < 0)
		return (int)LINEERR_RESOURCEUNAVAIL;
	writeHandle(lphCall, HCALL(n));
	int ret = (int)reply(l, 0);
	if (p >= 0) {
		link(p, n);
		setState(p, ST_CONNECTED, 0);
		callInfoChanged(p, INFO_CONNECTEDID);
	} else {
		calls[n].outside = 1;
		calls[n].origin = ORIGIN_EXTERNAL;
	}
	return ret;
}

/* Takes the party parked in orbit dest out to a new call on this line. */
int lineUnpark(DWORD hLine, DWORD addr, void *lphCall, const char *dest)
{
	pthread_mutex_lock(&lock);
	int l = lineOf(hLine), o = orbitOf(dest), ret;
	if (l < 0)
		ret = (int)LINEERR_INVALLINEHANDLE;
	else if (o < 0)
		ret = (int)LINEERR_INVALADDRESS;
	else {
		ret = takeOver(l, orbits[o].call, orbits[o].party, lphCall);
		if (ret > 0) {
			strcpy(orbits[o].unparker, lines[l].ext);
			orbitChanged(o, 2);
		}
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

/* Answers on this line a call ringing at extension dest (at any other extension without one). */
int linePickupW(DWORD hLine, DWORD addr, void *lphCall, const char *dest, const char *group)
{
	pthread_mutex_lock(&lock);
	int l = lineOf(hLine), at = dest && *dest ? lineByExt(dest) : -1, t = -1, ret;
	for (int c = 0; l >= 0 && t < 0 && c < MAX_CALLS; c++)
		if (calls[c].used && calls[c].state == ST_OFFERING && calls[c].line != l && (at < 0 || calls[c].line == at))
			t = c;
	if (l < 0)
		ret = (int)LINEERR_INVALLINEHANDLE;
	else if (t < 0 || (dest && *dest && at < 0))
		ret = (int)LINEERR_INVALADDRESS;
	else {
		int p = calls[t].peer;
		ret = takeOver(l, p, calls[t].remote, lphCall);
		if (ret > 0) {
			calls[t].peer = -1;
			setState(t, ST_IDLE, 0);
		}
	}
	pthread_mutex_unlock(&lock);
	return ret;
}

int lineCompleteCall(DWORD hCall, void *completionId, int mode)
{
	return callOf(hCall) < 0 ? (int)LINEERR_INVALCALLHANDLE : (int)LINEERR_OPERATIONUNAVAIL;
}

int lineUncompleteCall(DWORD hLine, int id)
{
	return lineOf(hLine) < 0 ? (int)LINEERR_INVALLINEHANDLE : (int)LINEERR_OPERATIONUNAVAIL;
}

int lineSecureCall(DWORD hCall)
{
	pthread_mutex_lock(&lock);
	int c = callOf(hCall);
	int ret = c < 0 ? (int)LINEERR_INVALCALLHANDLE : (int)reply(calls[c].line, 0);
	pthread_mutex_unlock(&lock);
	return ret;
}

int lineSetCallParams(DWORD hCall, int bearer, int minRate, int maxRate, void *dial)
{
	return callOf(hCall) < 0 ? (int)LINEERR_INVALCALLHANDLE : (int)LINEERR_OPERATIONUNAVAIL;
}

int lineRegisterRequestRecipient(DWORD hLineApp, int inst, int mode, int enable)
{
	return 0;
}

DWORD lineConfigDialogW(int dev, void *owner, const char *devClass)
{
	return LINEERR_OPERATIONUNAVAIL;
}

DWORD lineTranslateDialogW(DWORD hLineApp, int dev, int api, void *owner, const char *address)
{
	return LINEERR_OPERATIONUNAVAIL;
}

DWORD lineHandoffW(DWORD hCall, void *file, int mode)
{
	return LINEERR_OPERATIONUNAVAIL;
}

/* ---- phone devices ----
 * With TAPI_STUB_PHONES=1 the PBX has one phone per extension, phone device n beside line device
 * n, named as its line ("CALTETIX Extension <n>", the name both lines and phones then carry, by
 * which 053 CtiManager pairs them: an extension with a display phone, not an ordinary line);
 * without it there are no phone devices. A phone has PHONE_KEYS keys, each with a lamp: 0-11 the dial pad (0-9, *, #), 17-24 the feature keys
 * (Transfer, Redial, Conf, Hold, Flash, Feature, Answer, Speaker), 28 the line key of its
 * extension, 29-32 the ACD keys (ACDLOGIN/OUT, ACDOFFDUTY, ACDWRAPUP, ACDEMERGENCYCALL),
 * 76-79 the soft keys, and lamp 80 the big LED. Keys are pressed by the TSP's text command
 * "KEY <n>" through phoneDevSpecific: a digit takes the line off hook (a dial-tone call) and
 * dials once the digits name an extension (or at "#"), Speaker answers a ringing call, hangs up
 * the line's call or goes off hook, Answer answers, Hold holds, the line key answers or takes
 * back a held call; every press is reported as PHONE_BUTTON. The display (2 rows of 24) shows the extension and
 * the state of its line's call (or the digits being dialled); the line key's lamp follows the
 * call (flash ringing, steady in use, wink held) and the big LED flashes while it rings; the ACD
 * keys' lamps follow the agent's state (steady while logged in, resting, wrapping up). Changes go
 * out as PHONE_STATE (DISPLAY, LAMP, SPEAKERHOOKSWITCH) for the states phoneSetStatusMessages
 * asked for, and each request is answered with PHONE_REPLY. phoneSetDisplay and phoneSetLamp
 * write the display and lamps; "DISPLAY START <rows>" keeps the display for the application
 * until "DISPLAY END"; the TSP's other text commands are accepted.
 */
#define PHONE_BUTTON 14
#define PHONE_REPLY 17
#define PHONE_STATE 18
#define PHONEERR_BADDEVICEID 0x90000002u
#define PHONEERR_INVALBUTTONLAMPID 0x90000009u
#define PHONEERR_INVALPHONEHANDLE 0x90000013u
#define PHONEERR_STRUCTURETOOSMALL 0x90000021u
#define PHONEERR_UNINITIALIZED 0x90000022u
#define PST_DISPLAY 0x20
#define PST_LAMP 0x40
#define PST_SPEAKERHOOK 0x1000
#define LAMP_OFF 0x2
#define LAMP_STEADY 0x4
#define LAMP_WINK 0x8
#define LAMP_FLASH 0x10
#define PHONE_KEYS 81
#define KEY_SPEAKER 24
#define KEY_LINE 28
#define KEY_ACD 29         /* login, rest, wrap-up, emergency */
#define BIG_LED 80
#define DISPLAY_COLS 24
#define HPHONEAPP 0x00040001u
#define HPHONE(i) (0x00050000u + (DWORD)(i))

typedef struct {
	int open;
	uintptr_t instance;
	DWORD states, buttonModes, buttonStates; /* phoneSetStatusMessages */
	DWORD lamps[PHONE_KEYS];
	DWORD bigLed;              /* the big LED as phoneSetLamp left it */
	char display[2 * DISPLAY_COLS + 1];
	int reserved;              /* "DISPLAY START": the application holds the display */
	char digits[NUM_LEN];
} Phone;

static Phone phones[MAX_LINES];
static int phonesInit, phonesOn;
static MsgQueue phoneQueue;

static const char *const keyText[PHONE_KEYS] = {
	"0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "*", "#",
	[17] = "TRANSFER", "REDIAL", "CONF", "HOLD", "FLASH", "FEATURE", "ANSWER", "SPEAKER",
	[29] = "ACDLOGIN/OUT", "ACDOFFDUTY", "ACDWRAPUP", "ACDEMERGENCYCALL",
	[76] = "SOFT1", "SOFT2", "SOFT3", "SOFT4"};

/* Whether phones are served is taken from the environment when the line or phone layer starts. */
static int phonesServed(void)
{
	const char *on = getenv("TAPI_STUB_PHONES");
	phonesOn = on && strcmp(on, "1") == 0;
	return phonesOn;
}

static const char *deviceName(int dev, char *name, size_t size)
{
	snprintf(name, size, phonesOn ? "CALTETIX Extension %s" : "Extension %s Ordinary", lines[dev].ext);
	return name;
}

/* PHONEBUTTONMODE_ of key k: keypad, call (line key), display (soft keys), feature or dummy. */
static DWORD keyMode(int k)
{
	if (k < 12)
		return 0x8;
	if (k == KEY_LINE)
		return 0x2;
	if (k >= 76 && k < BIG_LED)
		return 0x20;
	return keyText[k] ? 0x4 : 0x1;
}

static int phoneOf(DWORD hPhone)
{
	int i = (int)(hPhone - HPHONE(0));
	return (hPhone >= HPHONE(0) && i < numLines && phones[i].open) ? i : -1;
}

static void postPhone(int p, DWORD msg, uintptr_t p1, uintptr_t p2, uintptr_t p3)
{
	if (phones[p].open)
		push(&phoneQueue, HPHONE(p), msg, phones[p].instance, p1, p2, p3);
}

static void phoneState(int p, DWORD state, DWORD detail)
{
	if (phones[p].states & state)
		postPhone(p, PHONE_STATE, state, detail, 0);
}

static int phoneReply(int p, DWORD result)
{
	DWORD req = newRequest();
	postPhone(p, PHONE_REPLY, req, result, 0);
	return (int)req;
}

static void setLamp(int p, int k, DWORD mode)
{
	if (phones[p].lamps[k] == mode)
		return;
	phones[p].lamps[k] = mode;
	phoneState(p, PST_LAMP, (DWORD)k);
}

/* The display as the phone hands it out: each row without trailing blanks, ended by "\n". */
static const char *displayText(int p, char *out)
{
	char d[2 * DISPLAY_COLS + 1];
	snprintf(d, sizeof(d), "%-*s", 2 * DISPLAY_COLS, phones[p].display);
	for (int r = 0, n = 0; r < 2; r++) {
		int len = DISPLAY_COLS;
		while (len > 0 && d[r * DISPLAY_COLS + len - 1] == ' ')
			len--;
		n += sprintf(out + n, "%.*s\n", len, d + r * DISPLAY_COLS);
	}
	return out;
}

static void setDisplay(int p, const char *text)
{
	if (strcmp(phones[p].display, text) == 0)
		return;
	snprintf(phones[p].display, sizeof(phones[p].display), "%s", text);
	phoneState(p, PST_DISPLAY, 0);
}

/* The first call of line l in one of the given states, or -1. */
static int callIn(int l, DWORD states)
{
	for (int c = 0; c < MAX_CALLS; c++)
		if (calls[c].used && calls[c].line == l && !calls[c].isConf && (calls[c].state & states))
			return c;
	return -1;
}

#define ST_INUSE (ST_DIALTONE | ST_DIALING | ST_RINGBACK | ST_BUSY | ST_CONNECTED | ST_CONFERENCED)

/* Phone l shows the state of its line: display, line key lamp, big LED and hook switch. */
static void phoneRefresh(int l)
{
	static const struct { DWORD state; const char *word; } words[] = {
		{ST_OFFERING, "RINGING"}, {ST_DIALTONE, "DIAL"}, {ST_DIALING, "CALLING"},
		{ST_RINGBACK, "CALLING"}, {ST_BUSY, "BUSY"}, {ST_CONNECTED, "TALK"},
		{ST_CONFERENCED, "CONF"}, {ST_ONHOLD, "HOLD"}, {ST_DISCONNECTED, "DISCONNECTED"}};
	char text[2 * DISPLAY_COLS + 1], row[DISPLAY_COLS + 1] = "";
	if (!phonesInit || l < 0 || l >= numLines || !phones[l].open)
		return;
	Phone *ph = &phones[l];
	int ringing = callIn(l, ST_OFFERING), busy = callIn(l, ST_INUSE), held = callIn(l, ST_ONHOLD);
	int shown = ringing >= 0 ? ringing : busy >= 0 ? busy : held >= 0 ? held : callIn(l, ST_DISCONNECTED);
	if (busy < 0 && ringing < 0)
		ph->digits[0] = 0;
	if (shown >= 0 && calls[shown].state == ST_DIALTONE)
		snprintf(row, sizeof(row), "DIAL %s", ph->digits);
	else if (shown >= 0)
		for (size_t w = 0; w < sizeof(words) / sizeof(words[0]); w++)
			if (words[w].state == calls[shown].state)
				snprintf(row, sizeof(row), "%s %s", words[w].word, calls[shown].remote);
	/* row 1 the extension, row 2 the call */
	snprintf(text, sizeof(text), "EXT %-*.*s%s", DISPLAY_COLS - 4, DISPLAY_COLS - 4, lines[l].ext, row);
	if (!ph->reserved)
		setDisplay(l, text);
	int agent = acdAgentState(lines[l].ext); /* ACD keys: logged in, resting, wrapping up */
	setLamp(l, KEY_ACD, agent >= 0 ? LAMP_STEADY : LAMP_OFF);
	setLamp(l, KEY_ACD + 1, agent == 2 ? LAMP_STEADY : LAMP_OFF);
	setLamp(l, KEY_ACD + 2, agent == 3 ? LAMP_STEADY : LAMP_OFF);
	setLamp(l, KEY_LINE, ringing >= 0 ? LAMP_FLASH : busy >= 0 ? LAMP_STEADY : held >= 0 ? LAMP_WINK : LAMP_OFF);
	setLamp(l, BIG_LED, ringing >= 0 ? LAMP_FLASH : ph->bigLed);
	DWORD hook = ph->lamps[KEY_SPEAKER];
	setLamp(l, KEY_SPEAKER, busy >= 0 ? LAMP_STEADY : LAMP_OFF);
	if (hook != ph->lamps[KEY_SPEAKER])
		phoneState(l, PST_SPEAKERHOOK, busy >= 0 ? 0x8 : 0x1);
}

static void answerCall(int c)
{
	setState(c, ST_CONNECTED, 0);
	if (calls[c].peer >= 0) {
		setState(calls[c].peer, ST_CONNECTED, 0);
		callInfoChanged(calls[c].peer, INFO_CONNECTEDID);
	}
}

/* Off hook: answer the ringing call, or take a dial tone. */
static void offHook(int l)
{
	int c = callIn(l, ST_OFFERING);
	if (c >= 0)
		answerCall(c);
	else if (callIn(l, ST_INUSE) < 0)
		newCall(l, ST_DIALTONE, ORIGIN_OUTBOUND, NULL, 1);
}

/* On hook: the line's call in use (or left disconnected) is dropped. */
static void onHook(int l)
{
	int c = callIn(l, ST_INUSE | ST_DISCONNECTED);
	if (c >= 0)
		dropCall(c);
}

static void pressKey(int l, int k)
{
	Phone *ph = &phones[l];
	int c;
	if (k < 12) {
		if (callIn(l, (ST_INUSE & ~ST_DIALTONE) | ST_OFFERING) >= 0)
			return;
		if ((c = callIn(l, ST_DIALTONE)) < 0)
			c = newCall(l, ST_DIALTONE, ORIGIN_OUTBOUND, NULL, 1);
		size_t n = strlen(ph->digits);
		if (c < 0)
			return;
		if (k == 11 && n > 0)
			route(c, ph->digits);
		else if (k != 11 && n + 1 < NUM_LEN) {
			ph->digits[n] = keyText[k][0];
			ph->digits[n + 1] = 0;
			if (lineByExt(ph->digits) >= 0 && lineByExt(ph->digits) != l)
				route(c, ph->digits);
		}
	} else if (k == KEY_SPEAKER) {
		if (callIn(l, ST_OFFERING) < 0 && callIn(l, ST_INUSE | ST_DISCONNECTED) >= 0)
			onHook(l);
		else
			offHook(l);
	} else if (k == 23 && (c = callIn(l, ST_OFFERING)) >= 0)
		answerCall(c);
	else if (k == 20 && (c = callIn(l, ST_CONNECTED)) >= 0)
		setState(c, ST_ONHOLD, 0);
	else if (k == KEY_LINE) {
		if ((c = callIn(l, ST_ONHOLD)) >= 0 && callIn(l, ST_INUSE) < 0)
			setState(c, ST_CONNECTED, 0);
		else
			offHook(l);
	}
	phoneRefresh(l);
}

DWORD phoneInitializeExW(DWORD *hPhoneApp, void *hInstance, void *callback, const char *appName,
                         DWORD *numDevs, DWORD *apiVersion, void *params)
{
	pthread_mutex_lock(&lock);
	if (!initialized && numLines == 0)
		configure();
	memset(phones, 0, sizeof(phones));
	phoneQueue.head = phoneQueue.count = 0;
	phonesInit = 1;
	if (hPhoneApp)
		*hPhoneApp = HPHONEAPP;
	if (numDevs)
		*numDevs = phonesServed() ? (DWORD)numLines : 0;
	if (apiVersion && (*apiVersion == 0 || *apiVersion > 0x00020002u))
		*apiVersion = 0x00020002u;
	pthread_mutex_unlock(&lock);
	return 0;
}

DWORD phoneShutdown(DWORD hPhoneApp)
{
	pthread_mutex_lock(&lock);
	phonesInit = 0;
	memset(phones, 0, sizeof(phones));
	pthread_mutex_unlock(&lock);
	return 0;
}

DWORD phoneGetMessage(DWORD hPhoneApp, LINEMESSAGE *msg, int timeout)
{
	DWORD err = PHONEERR_OPERATIONFAILED;
	pthread_mutex_lock(&lock);
	if (!phonesInit)
		err = PHONEERR_UNINITIALIZED;
	else if (pop(&phoneQueue, msg))
		err = 0;
	pthread_mutex_unlock(&lock);
	return err;
}

static int phoneDev(int dev)
{
	return phonesOn && dev >= 0 && dev < numLines;
}

DWORD phoneNegotiateAPIVersion(DWORD hPhoneApp, int dev, int low, int high, int *version, void *extId)
{
	if (!phoneDev(dev))
		return PHONEERR_BADDEVICEID;
	if (extId)
		memset(extId, 0, 16);
	if (version)
		*version = high > 0x00020002 ? 0x00020002 : high;
	return 0;
}

DWORD phoneNegotiateExtVersion(DWORD hPhoneApp, int dev, int api, int low, int high, int *ext)
{
	if (!phoneDev(dev))
		return PHONEERR_BADDEVICEID;
	if (ext)
		*ext = 0;
	return 0;
}

/* Appends count DWORDs at *used when they fit, and stores size/offset. */
static void putArr(uint8_t *buf, DWORD total, DWORD *used, DWORD *needed, int sizeIdx, const DWORD *v, int count)
{
	DWORD bytes = (DWORD)count * 4;
	*needed += bytes;
	if (*used + bytes > total)
		return;
	memcpy(buf + *used, v, bytes);
	putDw(buf, sizeIdx, bytes);
	putDw(buf, sizeIdx + 1, *used);
	*used += bytes;
}

DWORD phoneGetDevCapsW(DWORD hPhoneApp, int dev, int api, int ext, uint8_t *buf)
{
	const DWORD fixed = 196;
	DWORD total, used = fixed, needed = fixed, modes[PHONE_KEYS], funcs[PHONE_KEYS], lamps[PHONE_KEYS];
	char name[NUM_LEN + 32];
	if (!phoneDev(dev))
		return PHONEERR_BADDEVICEID;
	if (!begin(buf, fixed, &total))
		return PHONEERR_STRUCTURETOOSMALL;
	for (int k = 0; k < PHONE_KEYS; k++) {
		modes[k] = keyMode(k);
		funcs[k] = k == KEY_LINE ? 0x80000118u : 0;
		lamps[k] = 0x7E; /* off, steady, wink, flash, flutter, broken flutter */
	}
	putStr(buf, total, &used, &needed, 3, "CALTETIX TSP");
	putStr(buf, total, &used, &needed, 5, "Plain PBX");
	putDw(buf, 7, 2000 + (DWORD)dev);
	putStr(buf, total, &used, &needed, 8, deviceName(dev, name, sizeof(name)));
	putDw(buf, 10, 3);          /* STRINGFORMAT_UNICODE */
	putDw(buf, 11, PST_DISPLAY | PST_LAMP | PST_SPEAKERHOOK | 0x1 | 0x80);
	putDw(buf, 12, 0x2);        /* PHONEHOOKSWITCHDEV_SPEAKER */
	putDw(buf, 14, 0x1 | 0x8);  /* on hook, mic and speaker */
	putDw(buf, 18, 2);
	putDw(buf, 19, DISPLAY_COLS);
	putDw(buf, 20, 1);
	putDw(buf, 21, PHONE_KEYS);
	putArr(buf, total, &used, &needed, 22, modes, PHONE_KEYS);
	putArr(buf, total, &used, &needed, 24, funcs, PHONE_KEYS);
	putArr(buf, total, &used, &needed, 26, lamps, PHONE_KEYS);
	putDw(buf, 40, 0x1 | 0x8);
	putDw(buf, 43, 0x1 | 0x8);
	finish(buf, used, needed);
	return 0;
}

DWORD phoneOpen(DWORD hPhoneApp, int dev, DWORD *hPhone, int api, int ext, int inst, int priv)
{
	pthread_mutex_lock(&lock);
	DWORD err = 0;
	if (!phonesInit)
		err = PHONEERR_UNINITIALIZED;
	else if (!phoneDev(dev))
		err = PHONEERR_BADDEVICEID;
	else {
		phones[dev].open = 1;
		phones[dev].instance = (uintptr_t)(DWORD)inst;
		if (hPhone)
			*hPhone = HPHONE(dev);
		phoneRefresh(dev);
	}
	pthread_mutex_unlock(&lock);
	return err;
}

DWORD phoneClose(DWORD hPhone)
{
	pthread_mutex_lock(&lock);
	int p = phoneOf(hPhone);
	if (p >= 0) {
		phones[p].open = 0;
		phones[p].states = phones[p].buttonModes = phones[p].buttonStates = 0;
		phones[p].reserved = 0;
	}
	pthread_mutex_unlock(&lock);
	return p >= 0 ? 0 : PHONEERR_INVALPHONEHANDLE;
}

/* Runs body with p the open phone hPhone, under the lock; the handle's error otherwise. */
#define WITH_PHONE(hPhone, p, body) \
	do { \
		pthread_mutex_lock(&lock); \
		int p = phoneOf(hPhone); \
		if (p < 0) { \
			pthread_mutex_unlock(&lock); \
			return PHONEERR_INVALPHONEHANDLE; \
		} \
		body; \
		pthread_mutex_unlock(&lock); \
	} while (0)

DWORD phoneGetDisplay(DWORD hPhone, uint8_t *buf)
{
	DWORD total, used = 24, needed = 24;
	char text[2 * DISPLAY_COLS + 3];
	WITH_PHONE(hPhone, p, {
		if (!begin(buf, 24, &total)) {
			pthread_mutex_unlock(&lock);
			return PHONEERR_STRUCTURETOOSMALL;
		}
		putDw(buf, 3, 3);
		putStr(buf, total, &used, &needed, 4, displayText(p, text));
		finish(buf, used, needed);
	});
	return 0;
}

int phoneSetDisplay(DWORD hPhone, int row, int col, const uint8_t *text, int size)
{
	int req;
	WITH_PHONE(hPhone, p, {
		char d[sizeof(phones[p].display)];
		snprintf(d, sizeof(d), "%-*s", 2 * DISPLAY_COLS, phones[p].display);
		/* the text arrives as UTF-16 */
		for (int i = 0, at = row * DISPLAY_COLS + col; text && i + 1 < size && at >= 0 && at < 2 * DISPLAY_COLS; i += 2, at++)
			d[at] = (char)(text[i] ? text[i] : ' ');
		setDisplay(p, d);
		req = phoneReply(p, 0);
	});
	return req;
}

DWORD phoneGetLamp(DWORD hPhone, int lamp, DWORD *mode)
{
	WITH_PHONE(hPhone, p, {
		if (lamp < 0 || lamp >= PHONE_KEYS) {
			pthread_mutex_unlock(&lock);
			return PHONEERR_INVALBUTTONLAMPID;
		}
		if (mode)
			*mode = phones[p].lamps[lamp] ? phones[p].lamps[lamp] : LAMP_OFF;
	});
	return 0;
}

int phoneSetLamp(DWORD hPhone, int lamp, DWORD mode)
{
	int req;
	WITH_PHONE(hPhone, p, {
		if (lamp < 0 || lamp >= PHONE_KEYS) {
			pthread_mutex_unlock(&lock);
			return (int)PHONEERR_INVALBUTTONLAMPID;
		}
		if (lamp == BIG_LED)
			phones[p].bigLed = mode & 0x7F;
		setLamp(p, lamp, mode & 0x7F);
		req = phoneReply(p, 0);
	});
	return req;
}

DWORD phoneGetButtonInfoW(DWORD hPhone, int key, uint8_t *buf)
{
	const DWORD fixed = 40;
	DWORD total, used = fixed, needed = fixed;
	WITH_PHONE(hPhone, p, {
		if (key < 0 || key >= PHONE_KEYS || !begin(buf, fixed, &total)) {
			pthread_mutex_unlock(&lock);
			return key < 0 || key >= PHONE_KEYS ? PHONEERR_INVALBUTTONLAMPID : PHONEERR_STRUCTURETOOSMALL;
		}
		putDw(buf, 3, keyMode(key));
		putDw(buf, 4, key == KEY_LINE ? 0x80000118u : 0);
		putStr(buf, total, &used, &needed, 5, key == KEY_LINE ? lines[p].ext : keyText[key]);
		if (key == KEY_LINE)
			putStr(buf, total, &used, &needed, 7, lines[p].ext);
		putDw(buf, 9, 0x1); /* PHONEBUTTONSTATE_UP */
		finish(buf, used, needed);
	});
	return 0;
}

int phoneSetStatusMessages(DWORD hPhone, DWORD states, DWORD buttonModes, DWORD buttonStates)
{
	WITH_PHONE(hPhone, p, {
		phones[p].states = states;
		phones[p].buttonModes = buttonModes;
		phones[p].buttonStates = buttonStates;
	});
	return 0;
}

DWORD phoneGetStatusW(DWORD hPhone, uint8_t *buf)
{
	const DWORD fixed = 104;
	DWORD total, used = fixed, needed = fixed, lamps[PHONE_KEYS];
	char text[2 * DISPLAY_COLS + 3];
	WITH_PHONE(hPhone, p, {
		if (!begin(buf, fixed, &total)) {
			pthread_mutex_unlock(&lock);
			return PHONEERR_STRUCTURETOOSMALL;
		}
		for (int k = 0; k < PHONE_KEYS; k++)
			lamps[k] = phones[p].lamps[k] ? phones[p].lamps[k] : LAMP_OFF;
		putDw(buf, 3, 0x1); /* PHONESTATUSFLAGS_CONNECTED */
		putDw(buf, 4, 1);
		putDw(buf, 11, callIn(p, ST_INUSE) >= 0 ? 0x8 : 0x1);
		putStr(buf, total, &used, &needed, 17, displayText(p, text));
		putArr(buf, total, &used, &needed, 19, lamps, PHONE_KEYS);
		finish(buf, used, needed);
	});
	return 0;
}

/* The TSP's text commands (ANSI): "KEY <n>" presses key n, "LAMP <n>" sends lamp n's state
 * again, "DISPLAY START <rows>"/"DISPLAY END" take and give back the display; others are accepted. */
int phoneDevSpecific(DWORD hPhone, const char *text, int size)
{
	char cmd[NUM_LEN];
	int req, n;
	snprintf(cmd, sizeof(cmd), "%.*s", text ? size : 0, text ? text : "");
	WITH_PHONE(hPhone, p, {
		Phone *ph = &phones[p];
		req = phoneReply(p, 0);
		if (sscanf(cmd, "KEY %d", &n) == 1 && n >= 0 && n < PHONE_KEYS) {
			if (ph->buttonModes & keyMode(n))
				for (DWORD s = 2; s >= 1; s--) /* down, then up */
					if (ph->buttonStates & s)
						postPhone(p, PHONE_BUTTON, (DWORD)n, keyMode(n), s);
			pressKey(p, n);
		} else if (sscanf(cmd, "LAMP %d", &n) == 1 && n >= 0 && n < PHONE_KEYS)
			postPhone(p, PHONE_STATE, PST_LAMP, (DWORD)n, 0);
		else if (strncmp(cmd, "DISPLAY START", 13) == 0)
			ph->reserved = 1;
		else if (strcmp(cmd, "DISPLAY END") == 0) {
			ph->reserved = 0;
			phoneRefresh(p);
		}
	});
	return req;
}

/*
 * ACD agent commands. 053 CALTETIXDevice (AcdLogin, AcdLogout, AcdSetAgentState,
 * AcdEmergencyCall), which 016 AcdConnection calls through the client's device, sends them by
 * MimeVio CLine.SendDevSpecific as ANSI text to lineDevSpecific, which hands them here:
 * "AL:1=<agent>=<aic>" logs the line's agent in, "AL:0==" logs it out, "AS:<n>" sets the agent
 * state n (ElriNia.AcdAgentStates: 0 ready, 2 rest, 3 wrap-up), "AE:<mode><info>" is the
 * emergency call. Only a logged-in agent can do more than log in. A command is answered with
 * LINE_REPLY, and the agent's new ACD state follows as LINE_DEVSPECIFIC (22, state, group) as
 * CALTETIXDevice.devSpecific reads it: 2 (logging in) then 1 (idle) on login, 1 on ready, 8
 * (logging off) on logout. Rest and wrap-up get the reply only: the PBX keeps the agent's state,
 * which the lamps of the phone's ACD keys show (phone block). The PBX keeps the logins by extension and has one ACD group, 1.
 * The reply and each event are queued a moment apart, the first once the caller holds the
 * request id.
 */
#ifndef LINE_DEVSPECIFIC
#define LINE_DEVSPECIFIC 4
#endif
#define ACD_EVENT 22
#define ACD_GROUP 1

static char acdLoggedIn[MAX_LINES][NUM_LEN]; /* extensions with an agent logged in */
static int acdAgent[MAX_LINES];                /* and the agent's state: 0 ready, 2 rest, 3 wrap-up */

/* The state of the agent logged in at ext, -1 for none (the phone's ACD keys show it). */
static int acdAgentState(const char *ext)
{
	for (int i = 0; i < MAX_LINES; i++)
		if (acdLoggedIn[i][0] && strcmp(acdLoggedIn[i], ext) == 0)
			return acdAgent[i];
	return -1;
}

typedef struct {
	int line;
	DWORD req, result, states[2];
	int count;
} AcdAnswer;

static void *acdAnswer(void *arg)
{
	AcdAnswer *a = arg;
	struct timespec pause = {0, 100 * 1000 * 1000};
	for (int i = -1; i < a->count; i++) {
		nanosleep(&pause, NULL);
		pthread_mutex_lock(&lock);
		if (lines[a->line].open) {
			if (i < 0)
				post(HLINE(a->line), LINE_REPLY, lines[a->line].instance, a->req, a->result, 0);
			else
				post(HLINE(a->line), LINE_DEVSPECIFIC, lines[a->line].instance, ACD_EVENT, a->states[i], ACD_GROUP);
		}
		pthread_mutex_unlock(&lock);
	}
	free(a);
	return NULL;
}

/* The request id of an ACD command on hLine, an error, or 0 when the text is no ACD command. */
int acdDevSpecific(DWORD hLine, const char *text, int size)
{
	char cmd[NUM_LEN];
	if (!text || size < 3 || (strncmp(text, "AL:", 3) && strncmp(text, "AS:", 3) && strncmp(text, "AE:", 3)))
		return 0;
	snprintf(cmd, sizeof(cmd), "%.*s", size, text);
	pthread_mutex_lock(&lock);
	int l = lineOf(hLine), in = -1, free_ = -1;
	if (l < 0) {
		pthread_mutex_unlock(&lock);
		return (int)LINEERR_INVALLINEHANDLE;
	}
	for (int i = 0; i < MAX_LINES; i++) {
		if (strcmp(acdLoggedIn[i], lines[l].ext) == 0)
			in = i;
		else if (!acdLoggedIn[i][0] && free_ < 0)
			free_ = i;
	}
	AcdAnswer *a = calloc(1, sizeof(AcdAnswer));
	a->line = l;
	a->req = newRequest();
	if (strncmp(cmd, "AL:1", 4) == 0) {
		if (in < 0 && free_ >= 0)
			strcpy(acdLoggedIn[in = free_], lines[l].ext);
		if (in >= 0)
			acdAgent[in] = 0;
		a->states[0] = 2;
		a->states[1] = 1;
		a->count = 2;
	} else if (in < 0)
		a->result = LINEERR_OPERATIONFAILED;
	else if (strncmp(cmd, "AL:0", 4) == 0) {
		acdLoggedIn[in][0] = 0;
		a->states[0] = 8;
		a->count = 1;
	} else if (strcmp(cmd, "AS:0") == 0) {
		a->states[0] = 1;
		a->count = 1;
	} else if (strcmp(cmd, "AS:2") && strcmp(cmd, "AS:3") && strncmp(cmd, "AE:", 3))
		a->result = LINEERR_OPERATIONFAILED;
	if (a->result == 0 && in >= 0 && strncmp(cmd, "AS:", 3) == 0)
		acdAgent[in] = cmd[3] - '0';
	phoneRefresh(l);
	DWORD req = a->req;
	pthread_mutex_unlock(&lock);
	pthread_t t;
	pthread_create(&t, NULL, acdAnswer, a);
	pthread_detach(t);
	return (int)req;
}
