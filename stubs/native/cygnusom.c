/*
 * Stand-in for CygnusOM.dll, the PBX O&M (programming) interface under 073 OandM.OMLib: its 33
 * entry points over a plain table of PBX settings held in this library. OM_RegistCygnusData logs
 * in with the PBX's O&M account (CYGNUSOM_USER / CYGNUSOM_PASSWORD, default USER1 / 1111, the
 * account the code uses by default); until a login succeeds every request is answered "not logged
 * in", and a refused login is answered so. The
 * extensions are CYGNUSOM_EXTENSIONS (comma separated; else TAPI_STUB_EXTENSIONS; else
 * 101,102,103,104), with four trunks, two virtual extensions and a small service code list.
 * Each Get answers with what the table holds and each Set changes it; as with the PBX, a call only
 * queues the request (OM_OK), and the result comes back through the callback the code passed, on
 * this library's own thread, in the order the requests were made, a short while later as over the
 * network (CYGNUSOM_DELAY_MS, default 20). Result buffers are placed in
 * the low 2 GB where the platform allows it, since OMLib walks them with 32-bit pointer sums.
 */
#define _GNU_SOURCE
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <sys/mman.h>
#include <time.h>

#define OM_OK 1
#define OM_PARAMRANGE 101
#define OM_NOTFOUND 200
#define OM_NOTLOGIN 202

#define F_REGIST 0x0B
#define F_SETEXTNAME 0x3E
#define F_SETPROGKEY 0x48
#define F_SETTEXTMSG 0x52
#define F_SETDSS 0x5C
#define F_SETACDAGENT 0x66
#define F_SETINCOMING 0x70
#define F_SETGREETING 0x7A
#define F_SETNIGHT 0x84
#define F_SETFORWARD 0x8E
#define F_SETFOLLOWME 0x98
#define F_SETDND 0xA2
#define F_SETMYTEXT 0xAC
#define F_SETLANGUAGE 0xC0

#define MAX_EXT 64
#define EXTNO 9
#define EXTNAME 49
#define MAX_FUNCKEY 48
#define MAX_TEXT 20
#define MAX_DSSCONSOLE 32
#define MAX_DSSKEY 60
#define MAX_ACDMODE 8
#define MAX_OPRGRP 32
#define MAX_INCOMING 100
#define MAX_FWD 5
#define MAX_FOLLOW 8

typedef void (*SetCb)(int32_t rc, int32_t funcId);
typedef void (*ListCb)(int32_t rc, void *items, uint32_t count);
typedef void (*ExtNameCb)(int32_t rc, const char *ext, const char *name, const char *wide);
typedef void (*ExtListCb)(int32_t rc, const char *ext, void *items, uint32_t count);
typedef void (*NumListCb)(int32_t rc, uint32_t n, void *items, uint32_t count);
typedef void (*MyTextCb)(int32_t rc, const char *ext, int32_t msgNo, const char *data);
typedef void (*ExtIntCb)(int32_t rc, const char *ext, int32_t value);

/* the OMLib interop structures */
typedef struct { char ProgNo[9]; char ServiceCode[9]; } ServiceCodeListItem;
typedef struct { uint32_t TxtNo; char TxtData[193]; } TxtMsgItem;
typedef struct { uint32_t ButtonNo; char FunctionNo[4]; char ExpansionData[25]; char FunctionName[128]; } FunctionItem;
typedef struct { uint32_t Mode; uint32_t ACDGroupNo; } ACDOprModeItem;
typedef struct { char ExtNo[EXTNO]; uint32_t flags[16]; } ExtACDOprModeItem;
typedef struct { uint32_t Mode, ACDGroupNo, NightAnnouncement, PriorityData; } IncACDOprModeItem;
typedef struct { uint32_t OprMode, OprGrpNo; } OprModeGroupItem;
typedef struct { uint32_t TransContents; char TransNo[EXTNO]; uint32_t ContentSwitch; } ForwardItem;
typedef struct { char ExtNo[EXTNO]; char Name[EXTNAME]; char NameFullChar[EXTNAME]; } ExtNameItem;

typedef struct {
	char no[EXTNO];
	char name[EXTNAME];
	char wide[EXTNAME];
	uint32_t dnd, greeting, language, termType;
	int32_t myTextNo;
	char myTextData[193];
	FunctionItem keys[MAX_FUNCKEY];
	uint32_t numKeys;
	ACDOprModeItem acd[MAX_ACDMODE];
	uint32_t numAcd;
	ForwardItem fwd[MAX_FWD];
	uint32_t followOn;
	char follow[MAX_FOLLOW][EXTNO];
	uint32_t numFollow;
} Ext;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int loaded, loggedIn;
static Ext exts[MAX_EXT];
static int numExts;
static TxtMsgItem texts[MAX_TEXT];
static uint32_t numTexts;
static FunctionItem dss[MAX_DSSCONSOLE][MAX_DSSKEY];
static uint32_t numDss[MAX_DSSCONSOLE];
static OprModeGroupItem night[MAX_OPRGRP];
static IncACDOprModeItem incoming[MAX_INCOMING][MAX_ACDMODE];
static uint32_t numIncoming[MAX_INCOMING];
static const char *serviceCodes[][2] = {
	{"111001", "*10"}, {"111101", "*11"}, {"111102", "*12"}, {"111103", "*13"}, {"111201", "*14"},
};

/* ---- result delivery on the library's own thread ---- */

enum Kind { K_SET, K_LIST, K_EXTNAME, K_EXTLIST, K_NUMLIST, K_MYTEXT, K_EXTINT };

typedef struct Job {
	struct Job *next;
	enum Kind kind;
	void *cb;
	int32_t rc, a;
	uint32_t n, count;
	char s1[EXTNO], s2[EXTNAME], s3[193];
	void *items;
	size_t size;
} Job;

static Job *head, *tail;
static pthread_t worker;
static int workerStarted;

static void *lowAlloc(size_t size)
{
	if (size == 0)
		size = 1;
#ifdef MAP_32BIT
	void *p = mmap(NULL, size, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
#else
	void *p = mmap(NULL, size, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS, -1, 0);
#endif
	return p == MAP_FAILED ? NULL : p;
}

static void *run(void *arg)
{
	for (;;) {
		pthread_mutex_lock(&lock);
		Job *j = head;
		if (j == NULL) {
			/* Nothing left: the thread ends, as a runtime that took it on for the callbacks
			   (Mono does) waits for it at the program's exit. The next request starts another. */
			workerStarted = 0;
			pthread_mutex_unlock(&lock);
			return NULL;
		}
		head = j->next;
		if (head == NULL)
			tail = NULL;
		pthread_mutex_unlock(&lock);
		const char *d = getenv("CYGNUSOM_DELAY_MS");
		long ms = d && *d ? atol(d) : 20;
		struct timespec pause = {ms / 1000, (ms % 1000) * 1000000L};
		nanosleep(&pause, NULL);
		switch (j->kind) {
		case K_SET: ((SetCb)j->cb)(j->rc, j->a); break;
		case K_LIST: ((ListCb)j->cb)(j->rc, j->items, j->count); break;
		case K_EXTNAME: ((ExtNameCb)j->cb)(j->rc, j->s1, j->s2, j->s3); break;
		case K_EXTLIST: ((ExtListCb)j->cb)(j->rc, j->s1, j->items, j->count); break;
		case K_NUMLIST: ((NumListCb)j->cb)(j->rc, j->n, j->items, j->count); break;
		case K_MYTEXT: ((MyTextCb)j->cb)(j->rc, j->s1, j->a, j->s3); break;
		case K_EXTINT: ((ExtIntCb)j->cb)(j->rc, j->s1, j->a); break;
		}
		if (j->items)
			munmap(j->items, j->size);
		free(j);
	}
	return NULL;
}

/* Queues the callback; called with lock held. items (if any) come from lowAlloc. */
static Job *queue(enum Kind kind, void *cb, int32_t rc)
{
	Job *j = calloc(1, sizeof(Job));
	j->kind = kind;
	j->cb = cb;
	j->rc = rc;
	if (tail)
		tail->next = j;
	else
		head = j;
	tail = j;
	if (!workerStarted) {
		workerStarted = 1;
		pthread_create(&worker, NULL, run, NULL);
		pthread_detach(worker);
	}
	return j;
}

static void *items(Job *j, size_t size, uint32_t count)
{
	j->size = size * (count ? count : 1);
	j->items = lowAlloc(j->size);
	memset(j->items, 0, j->size);
	j->count = count;
	return j->items;
}

static void copyStr(char *dst, size_t n, const char *src)
{
	strncpy(dst, src ? src : "", n - 1);
	dst[n - 1] = 0;
}

/* ---- the PBX table ---- */

static void load(void)
{
	if (loaded)
		return;
	loaded = 1;
	const char *cfg = getenv("CYGNUSOM_EXTENSIONS");
	if (cfg == NULL || *cfg == 0)
		cfg = getenv("TAPI_STUB_EXTENSIONS");
	if (cfg == NULL || *cfg == 0)
		cfg = "101,102,103,104";
	while (*cfg && numExts < MAX_EXT) {
		const char *end = strchr(cfg, ',');
		size_t n = end ? (size_t)(end - cfg) : strlen(cfg);
		if (n > 0 && n < EXTNO) {
			Ext *e = &exts[numExts++];
			memcpy(e->no, cfg, n);
			snprintf(e->name, sizeof(e->name), "Ext %s", e->no);
			e->termType = 2; /* IP_PHONE */
			for (uint32_t c = 0; c < MAX_FWD; c++)
				e->fwd[c].TransContents = c;
		}
		cfg += n;
		if (*cfg == ',')
			cfg++;
	}
	for (uint32_t i = 0; i < MAX_OPRGRP; i++)
		night[i].OprGrpNo = i + 1;
}

static Ext *find(const char *no)
{
	for (int i = 0; no && i < numExts; i++)
		if (strcmp(exts[i].no, no) == 0)
			return &exts[i];
	return NULL;
}

/* The result code of a request: not logged in, unknown extension, or OK. */
static int32_t check(const char *ext, Ext **e)
{
	load();
	if (!loggedIn)
		return OM_NOTLOGIN;
	if (e) {
		*e = find(ext);
		if (*e == NULL)
			return OM_NOTFOUND;
	}
	return OM_OK;
}

static int setResult(SetCb cb, int32_t rc, int32_t funcId)
{
	Job *j = queue(K_SET, (void *)cb, rc);
	j->a = funcId;
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_RegistCygnusData(SetCb cb, const char *ip, const char *port, int ipv6, uint32_t dest, const char *user,
                        const char *password)
{
	const char *u = getenv("CYGNUSOM_USER"), *p = getenv("CYGNUSOM_PASSWORD");
	pthread_mutex_lock(&lock);
	load();
	/* a refused login leaves an earlier session of the PBX in place */
	int ok = user && password && strcmp(user, u ? u : "USER1") == 0 && strcmp(password, p ? p : "1111") == 0;
	loggedIn |= ok;
	return setResult(cb, ok ? OM_OK : OM_NOTLOGIN, F_REGIST);
}

int OM_GetServiceCodeList(ListCb cb)
{
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	Job *j = queue(K_LIST, (void *)cb, rc);
	if (rc == OM_OK) {
		uint32_t n = sizeof(serviceCodes) / sizeof(serviceCodes[0]);
		ServiceCodeListItem *it = items(j, sizeof(ServiceCodeListItem), n);
		for (uint32_t i = 0; i < n; i++) {
			memcpy(it[i].ProgNo, serviceCodes[i][0], strlen(serviceCodes[i][0]));
			memcpy(it[i].ServiceCode, serviceCodes[i][1], strlen(serviceCodes[i][1]));
		}
	}
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_GetTrunkNoDevCaps(ListCb cb)
{
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	Job *j = queue(K_LIST, (void *)cb, rc);
	if (rc == OM_OK) {
		int32_t *t = items(j, sizeof(int32_t), 4);
		for (int i = 0; i < 4; i++)
			t[i] = i + 1;
	}
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_GetExtNoDevCaps(ListCb cb)
{
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	Job *j = queue(K_LIST, (void *)cb, rc);
	if (rc == OM_OK) {
		char *s = items(j, EXTNO, (uint32_t)numExts);
		for (int i = 0; i < numExts; i++)
			copyStr(s + i * EXTNO, EXTNO, exts[i].no);
	}
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_GetVirtualExtNoDevCaps(ListCb cb)
{
	static const char *virt[] = {"501", "502"};
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	Job *j = queue(K_LIST, (void *)cb, rc);
	if (rc == OM_OK) {
		char *s = items(j, EXTNO, 2);
		for (int i = 0; i < 2; i++)
			copyStr(s + i * EXTNO, EXTNO, virt[i]);
	}
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_SetDisplayLanguage(SetCb cb, const char *ext, uint32_t language)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	if (rc == OM_OK)
		e->language = language;
	return setResult(cb, rc, F_SETLANGUAGE);
}

int OM_GetAllExtensionName(ListCb cb)
{
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	Job *j = queue(K_LIST, (void *)cb, rc);
	if (rc == OM_OK) {
		ExtNameItem *it = items(j, sizeof(ExtNameItem), (uint32_t)numExts);
		for (int i = 0; i < numExts; i++) {
			copyStr(it[i].ExtNo, EXTNO, exts[i].no);
			copyStr(it[i].Name, EXTNAME, exts[i].name);
			copyStr(it[i].NameFullChar, EXTNAME, exts[i].wide);
		}
	}
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_GetExtensionName(ExtNameCb cb, const char *ext)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	Job *j = queue(K_EXTNAME, (void *)cb, rc);
	copyStr(j->s1, EXTNO, ext);
	if (rc == OM_OK) {
		copyStr(j->s2, EXTNAME, e->name);
		copyStr(j->s3, EXTNAME, e->wide);
	}
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_SetExtensionName(SetCb cb, const char *ext, const char *name, const char *wide)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	if (rc == OM_OK) {
		copyStr(e->name, EXTNAME, name);
		copyStr(e->wide, EXTNAME, wide);
	}
	return setResult(cb, rc, F_SETEXTNAME);
}

int OM_GetProgrammableFunctionKey(ExtListCb cb, const char *ext)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	Job *j = queue(K_EXTLIST, (void *)cb, rc);
	copyStr(j->s1, EXTNO, ext);
	if (rc == OM_OK)
		memcpy(items(j, sizeof(FunctionItem), e->numKeys), e->keys, e->numKeys * sizeof(FunctionItem));
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

/* Items replace the ones with the same number (ButtonNo / key number); new numbers are added. */
static void mergeKeys(FunctionItem *table, uint32_t *num, uint32_t max, const FunctionItem *in, uint32_t count)
{
	for (uint32_t i = 0; i < count; i++) {
		uint32_t k;
		for (k = 0; k < *num && table[k].ButtonNo != in[i].ButtonNo; k++)
			;
		if (k == *num) {
			if (*num == max)
				continue;
			(*num)++;
		}
		table[k] = in[i];
	}
}

int OM_SetProgrammableFunctionKey(SetCb cb, const char *ext, const FunctionItem *keys, uint32_t count)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	if (rc == OM_OK && count > MAX_FUNCKEY)
		rc = OM_PARAMRANGE;
	if (rc == OM_OK)
		mergeKeys(e->keys, &e->numKeys, MAX_FUNCKEY, keys, count);
	return setResult(cb, rc, F_SETPROGKEY);
}

int OM_GetTextMessagesSetup(ListCb cb)
{
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	Job *j = queue(K_LIST, (void *)cb, rc);
	if (rc == OM_OK)
		memcpy(items(j, sizeof(TxtMsgItem), numTexts), texts, numTexts * sizeof(TxtMsgItem));
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_SetTextMessagesSetup(SetCb cb, const TxtMsgItem *msgs, uint32_t count)
{
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	if (rc == OM_OK && count > MAX_TEXT)
		rc = OM_PARAMRANGE;
	for (uint32_t i = 0; rc == OM_OK && i < count; i++) {
		uint32_t k;
		for (k = 0; k < numTexts && texts[k].TxtNo != msgs[i].TxtNo; k++)
			;
		if (k == numTexts)
			numTexts++;
		texts[k] = msgs[i];
	}
	return setResult(cb, rc, F_SETTEXTMSG);
}

int OM_GetDSSKeyAssignment(NumListCb cb, uint32_t console)
{
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	if (rc == OM_OK && (console < 1 || console > MAX_DSSCONSOLE))
		rc = OM_PARAMRANGE;
	Job *j = queue(K_NUMLIST, (void *)cb, rc);
	j->n = console;
	if (rc == OM_OK)
		memcpy(items(j, sizeof(FunctionItem), numDss[console - 1]), dss[console - 1],
		       numDss[console - 1] * sizeof(FunctionItem));
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_SetDSSKeyAssignment(SetCb cb, uint32_t console, const FunctionItem *keys, uint32_t count)
{
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	if (rc == OM_OK && (console < 1 || console > MAX_DSSCONSOLE || count > MAX_DSSKEY))
		rc = OM_PARAMRANGE;
	if (rc == OM_OK)
		mergeKeys(dss[console - 1], &numDss[console - 1], MAX_DSSKEY, keys, count);
	return setResult(cb, rc, F_SETDSS);
}

int OM_GetAllACDAgentExtForACDGrp(ListCb cb)
{
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	Job *j = queue(K_LIST, (void *)cb, rc);
	if (rc == OM_OK) {
		ExtACDOprModeItem *it = items(j, sizeof(ExtACDOprModeItem), (uint32_t)numExts);
		for (int i = 0; i < numExts; i++) {
			copyStr(it[i].ExtNo, EXTNO, exts[i].no);
			/* bit n of flags[0]: 1 = logged out of operation mode n's ACD group */
			for (uint32_t m = 0; m < exts[i].numAcd && m < 16; m++)
				it[i].flags[m] = exts[i].acd[m].Mode == 1 ? 0 : 1;
		}
	}
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_GetACDAgentExtForACDGrp(ExtListCb cb, const char *ext)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	Job *j = queue(K_EXTLIST, (void *)cb, rc);
	copyStr(j->s1, EXTNO, ext);
	if (rc == OM_OK)
		memcpy(items(j, sizeof(ACDOprModeItem), e->numAcd), e->acd, e->numAcd * sizeof(ACDOprModeItem));
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_SetACDAgentExtForACDGrp(SetCb cb, const char *ext, const ACDOprModeItem *modes, uint32_t count)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	if (rc == OM_OK && count > MAX_ACDMODE)
		rc = OM_PARAMRANGE;
	if (rc == OM_OK) {
		memcpy(e->acd, modes, count * sizeof(ACDOprModeItem));
		e->numAcd = count;
	}
	return setResult(cb, rc, F_SETACDAGENT);
}

int OM_GetIncomingGrpForACDGrp(NumListCb cb, uint32_t group)
{
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	if (rc == OM_OK && (group < 1 || group > MAX_INCOMING))
		rc = OM_PARAMRANGE;
	Job *j = queue(K_NUMLIST, (void *)cb, rc);
	j->n = group;
	if (rc == OM_OK)
		memcpy(items(j, sizeof(IncACDOprModeItem), numIncoming[group - 1]), incoming[group - 1],
		       numIncoming[group - 1] * sizeof(IncACDOprModeItem));
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_SetIncomingGrpForACDGrp(SetCb cb, uint32_t group, const IncACDOprModeItem *modes, uint32_t count)
{
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	if (rc == OM_OK && (group < 1 || group > MAX_INCOMING || count > MAX_ACDMODE))
		rc = OM_PARAMRANGE;
	if (rc == OM_OK) {
		memcpy(incoming[group - 1], modes, count * sizeof(IncACDOprModeItem));
		numIncoming[group - 1] = count;
	}
	return setResult(cb, rc, F_SETINCOMING);
}

int OM_GetPersonalGreetingMessage(ExtIntCb cb, const char *ext)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	Job *j = queue(K_EXTINT, (void *)cb, rc);
	copyStr(j->s1, EXTNO, ext);
	j->a = rc == OM_OK ? (int32_t)e->greeting : 0;
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_SetPersonalGreetingMessage(SetCb cb, const char *ext, uint32_t msg)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	if (rc == OM_OK && msg > 8)
		rc = OM_PARAMRANGE;
	if (rc == OM_OK)
		e->greeting = msg;
	return setResult(cb, rc, F_SETGREETING);
}

int OM_GetNightModeSwitching(ListCb cb)
{
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	Job *j = queue(K_LIST, (void *)cb, rc);
	if (rc == OM_OK)
		memcpy(items(j, sizeof(OprModeGroupItem), MAX_OPRGRP), night, sizeof(night));
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_SetNightModeSwitching(SetCb cb, const OprModeGroupItem *modes, uint32_t count)
{
	pthread_mutex_lock(&lock);
	int32_t rc = check(NULL, NULL);
	for (uint32_t i = 0; rc == OM_OK && i < count; i++)
		if (modes[i].OprGrpNo < 1 || modes[i].OprGrpNo > MAX_OPRGRP || modes[i].OprMode > 8)
			rc = OM_PARAMRANGE;
	for (uint32_t i = 0; rc == OM_OK && i < count; i++)
		night[modes[i].OprGrpNo - 1].OprMode = modes[i].OprMode;
	return setResult(cb, rc, F_SETNIGHT);
}

int OM_GetCallForward(ExtListCb cb, const char *ext)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	Job *j = queue(K_EXTLIST, (void *)cb, rc);
	copyStr(j->s1, EXTNO, ext);
	if (rc == OM_OK)
		memcpy(items(j, sizeof(ForwardItem), MAX_FWD), e->fwd, sizeof(e->fwd));
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

/* Each item sets the destination and on/off of its forwarding condition (0-4). */
int OM_SetCallForward(SetCb cb, const char *ext, const ForwardItem *fwd, uint32_t count)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	for (uint32_t i = 0; rc == OM_OK && i < count; i++)
		if (fwd[i].TransContents >= MAX_FWD)
			rc = OM_PARAMRANGE;
	for (uint32_t i = 0; rc == OM_OK && i < count; i++) {
		ForwardItem *f = &e->fwd[fwd[i].TransContents];
		memcpy(f->TransNo, fwd[i].TransNo, EXTNO);
		f->TransNo[EXTNO - 1] = 0;
		f->ContentSwitch = fwd[i].ContentSwitch;
	}
	return setResult(cb, rc, F_SETFORWARD);
}

/* The follow-me numbers go back in 512-byte slots, as OM_SetFollowMe takes them. */
int OM_GetFollowMe(ExtListCb cb, const char *ext)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	Job *j = queue(K_EXTLIST, (void *)cb, rc);
	copyStr(j->s1, EXTNO, ext);
	if (rc == OM_OK) {
		char *s = items(j, 512, e->numFollow);
		for (uint32_t i = 0; i < e->numFollow; i++)
			copyStr(s + 512 * i, 512, e->follow[i]);
	}
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

/* OMLib sends the follow-me numbers in 512-byte slots. */
int OM_SetFollowMe(SetCb cb, const char *ext, uint32_t onOff, const char *numbers, uint32_t count)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	if (rc == OM_OK && count > MAX_FOLLOW)
		rc = OM_PARAMRANGE;
	if (rc == OM_OK) {
		e->followOn = onOff;
		for (uint32_t i = 0; i < count; i++)
			copyStr(e->follow[i], EXTNO, numbers + 512 * i);
		e->numFollow = count;
	}
	return setResult(cb, rc, F_SETFOLLOWME);
}

int OM_GetDoNotDisturb(ExtIntCb cb, const char *ext)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	Job *j = queue(K_EXTINT, (void *)cb, rc);
	copyStr(j->s1, EXTNO, ext);
	j->a = rc == OM_OK ? (int32_t)e->dnd : 0;
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_SetDoNotDisturb(SetCb cb, const char *ext, uint32_t mode)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	if (rc == OM_OK && mode > 4)
		rc = OM_PARAMRANGE;
	if (rc == OM_OK)
		e->dnd = mode;
	return setResult(cb, rc, F_SETDND);
}

int OM_GetMyTextMessages(MyTextCb cb, const char *ext)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	Job *j = queue(K_MYTEXT, (void *)cb, rc);
	copyStr(j->s1, EXTNO, ext);
	if (rc == OM_OK) {
		j->a = e->myTextNo;
		copyStr(j->s3, sizeof(j->s3), e->myTextData);
	}
	pthread_mutex_unlock(&lock);
	return OM_OK;
}

int OM_SetMyTextMessages(SetCb cb, const char *ext, uint32_t msgNo, const char *data)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	if (rc == OM_OK && msgNo > MAX_TEXT)
		rc = OM_PARAMRANGE;
	if (rc == OM_OK) {
		e->myTextNo = (int32_t)msgNo;
		copyStr(e->myTextData, sizeof(e->myTextData), data);
	}
	return setResult(cb, rc, F_SETMYTEXT);
}

int OM_GetTermType(ExtIntCb cb, const char *ext)
{
	Ext *e;
	pthread_mutex_lock(&lock);
	int32_t rc = check(ext, &e);
	Job *j = queue(K_EXTINT, (void *)cb, rc);
	copyStr(j->s1, EXTNO, ext);
	j->a = rc == OM_OK ? (int32_t)e->termType : 0;
	pthread_mutex_unlock(&lock);
	return OM_OK;
}
