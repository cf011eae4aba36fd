/* Stand-in for the native "AVM" video middleware behind 023's wrappers (capture, encoding, RTP
 * send/receive, decoding, rendering). No camera, codec or renderer is had here: the sender sends
 * each encoding session a small blank frame over UDP ten times a second (4-byte SSRC, 4-byte
 * sequence, then the frame), from SourcePort (a port in use answers as the middleware does:
 * message ERR_SOURCEPORT and a failing Start); the receiver listens on ListenPort (in use:
 * RUN_GRAPH), tells of an unknown SSRC (NewDecodingSessionNotify) and of a decoding session that
 * stops receiving for DecodingSessionTimeout ms. Pictures are not drawn (the windows stay blank).
 * Capture devices are the /dev/video* found. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <errno.h>
#include <pthread.h>
#include <dirent.h>
#include <time.h>
#include <arpa/inet.h>
#include <netinet/in.h>
#include <sys/socket.h>

#define ERR_SOURCEPORT (-2130608105)
#define SEND_RUN_GRAPH (-2130640631)
#define RECV_RUN_GRAPH (-2113797879)
#define ERR_LISTENPORT (-2113765347)

typedef void (*message_cb)(int, unsigned, int);
typedef void (*ssrc_cb)(unsigned);

typedef struct enc { int id, ssrc, port, suspended; char ip[64]; } enc_t;
typedef struct dec { unsigned id, ssrc; unsigned short mirror; int suspended; long long last; } dec_t;

typedef struct {
    pthread_mutex_t m; pthread_t t; volatile int running; int sock;
    enc_t *s[64]; int n;
    unsigned short source_port, render, overlay, payload, event, mirror, seq0; char source_ip[64], name[256];
    unsigned char guid[16]; message_cb msg;
} sender_t;

typedef struct {
    pthread_mutex_t m; pthread_t t; volatile int running; int sock; int ipv6;
    dec_t *s[64]; int n; unsigned known[256]; int nknown;
    unsigned short port, render; unsigned timeout; char listen_ip[64];
    message_cb msg; ssrc_cb on_new, on_timeout;
} receiver_t;

static long long now_ms(void) { struct timespec ts; clock_gettime(CLOCK_MONOTONIC, &ts); return ts.tv_sec * 1000LL + ts.tv_nsec / 1000000; }

void *new_Buffer(int size) { return calloc(1, size); }
void delete(void *p) { free(p); }

/* ---- capture devices ---- */
int CaptureDeviceSelector_GetCount(void)
{
    int n = 0; DIR *d = opendir("/dev"); struct dirent *e;
    if (!d) return 0;
    while ((e = readdir(d))) if (!strncmp(e->d_name, "video", 5)) n++;
    closedir(d);
    return n;
}
int CaptureDeviceSelector_GetDevice(int index, char *name, int size, unsigned char *guid)
{
    int n = 0; DIR *d = opendir("/dev"); struct dirent *e;
    if (!d) return -1;
    while ((e = readdir(d))) if (!strncmp(e->d_name, "video", 5) && n++ == index) {
        snprintf(name, size, "/dev/%s", e->d_name);
        memset(guid, 0, 16); guid[0] = 0xAD; guid[15] = (unsigned char)(atoi(e->d_name + 5) + 1);
        closedir(d); return 0;
    }
    closedir(d);
    return -1;
}

/* ---- encoding / decoding sessions ---- */
enc_t *new_CALTETIXVideoEncodingSession(void) { return calloc(1, sizeof(enc_t)); }
void delete_CALTETIXVideoEncodingSession(enc_t *e) { free(e); }
void set_CALTETIXVideoEncodingSession_SessionID(enc_t *e, int v) { e->id = v; }
int get_CALTETIXVideoEncodingSession_SessionID(enc_t *e) { return e->id; }
void set_CALTETIXVideoEncodingSession_SSRC(enc_t *e, int v) { e->ssrc = v; }
void set_CALTETIXVideoEncodingSession_DestinationPort(enc_t *e, int v) { e->port = v; }
void set_CALTETIXVideoEncodingSession_Suspended(enc_t *e, int v) { e->suspended = v & 0xff; }
void set_CALTETIXVideoEncodingSession_DestinationIPAddress(enc_t *e, const char *v) { snprintf(e->ip, sizeof e->ip, "%s", v ? v : ""); }

dec_t *new_CALTETIXVideoDecodingSession(void) { return calloc(1, sizeof(dec_t)); }
void delete_CALTETIXVideoDecodingSession(dec_t *d) { free(d); }
void set_CALTETIXVideoDecodingSession_SessionID(dec_t *d, unsigned v) { d->id = v; }
int get_CALTETIXVideoDecodingSession_SessionID(dec_t *d) { return (int)d->id; }
void set_CALTETIXVideoDecodingSession_SSRC(dec_t *d, unsigned v) { d->ssrc = v; }
void set_CALTETIXVideoDecodingSession_MirrorMode(dec_t *d, unsigned short v) { d->mirror = v; }
void set_CALTETIXVideoDecodingSession_Suspended(dec_t *d, int v) { d->suspended = v & 0xff; }
int CALTETIXVideoDecodingSession_SetVideoWindow(dec_t *d, void *w, int l, int t, int wd, int h) { return 0; }
int CALTETIXVideoDecodingSession_GetVideoWindow(dec_t *d, void **w, int *l, int *t, int *wd, int *h) { *w = NULL; *l = *t = *wd = *h = 0; return 0; }

/* ---- sender ---- */
sender_t *new_CALTETIXVideoStreamSender(void) { sender_t *s = calloc(1, sizeof *s); pthread_mutex_init(&s->m, NULL); s->sock = -1; return s; }
int CALTETIXVideoStreamSender_Stop(sender_t *s);
void delete_CALTETIXVideoStreamSender(sender_t *s) { CALTETIXVideoStreamSender_Stop(s); free(s); }
#define SSET(name, type, field) void set_CALTETIXVideoStreamSender_##name(sender_t *s, type v) { s->field = v; }
#define SIGNORE(name, type) void set_CALTETIXVideoStreamSender_##name(sender_t *s, type v) { }
SSET(SourcePort, unsigned short, source_port) SSET(RenderType, unsigned short, render) SSET(OverlayMode, unsigned short, overlay)
SSET(PayloadType, unsigned short, payload) SSET(EventLevel, unsigned short, event) SSET(MirrorMode, unsigned short, mirror)
SSET(InitialSeqNo, unsigned short, seq0)
SIGNORE(AverageBitRate, int) SIGNORE(BitRate, int) SIGNORE(DataPartitioned, int) SIGNORE(HeaderExtensionCode, int)
SIGNORE(InitialTimeStamp, unsigned) SIGNORE(Level, short) SIGNORE(N, int) SIGNORE(PacketSize, unsigned) SIGNORE(Profile, short)
SIGNORE(ResyncMarkerDisable, int) SIGNORE(ReversibleVLC, int) SIGNORE(SendSocketBufferSize, int) SIGNORE(TargetVideoPacketLength, int)
SIGNORE(SenderNetworkDevice, const char *) SIGNORE(TOSField, const char *)
void set_CALTETIXVideoStreamSender_SourceIPAddress(sender_t *s, const char *v) { snprintf(s->source_ip, sizeof s->source_ip, "%s", v ? v : ""); }
void set_CALTETIXVideoStreamSender_CaptureDeviceName(sender_t *s, const char *v) { snprintf(s->name, sizeof s->name, "%s", v ? v : ""); }
void set_CALTETIXVideoStreamSender_CaptureDeviceGuid(sender_t *s, unsigned *g) { memcpy(s->guid, g, 16); }
void get_CALTETIXVideoStreamSender_CaptureDeviceGuid(sender_t *s, unsigned *g) { memcpy(g, s->guid, 16); }
int get_CALTETIXVideoStreamSender_RenderType(sender_t *s) { return s->render; }
int CALTETIXVideoStreamSender_SetMessageNotify(sender_t *s, message_cb f) { s->msg = f; return 0; }
int CALTETIXVideoStreamSender_Initialize(sender_t *s, int mode, int ipver) { return 0; }
int CALTETIXVideoStreamSender_CreateFilter(sender_t *s, void *hwnd) { return 0; }
int CALTETIXVideoStreamSender_ConnectFilter(sender_t *s) { return 0; }
int CALTETIXVideoStreamSender_SetMediaFormat(sender_t *s, unsigned short w, unsigned short h, unsigned short fps) { return 0; }
int CALTETIXVideoStreamSender_SetVideoWindow(sender_t *s, void *hwnd, unsigned l, unsigned t, unsigned w, unsigned h) { return 0; }
int CALTETIXVideoStreamSender_Uninitialize(sender_t *s) { return 0; }

static enc_t *enc_find(sender_t *s, unsigned id) { for (int i = 0; i < s->n; i++) if ((unsigned)s->s[i]->id == id) return s->s[i]; return NULL; }
int CALTETIXVideoStreamSender_AddEncodingSession(sender_t *s, enc_t *e)
{
    pthread_mutex_lock(&s->m);
    int ok = s->n < 64 && !enc_find(s, e->id);
    if (ok) s->s[s->n++] = e;
    pthread_mutex_unlock(&s->m);
    return ok ? 0 : -1;
}
int CALTETIXVideoStreamSender_DeleteEncodingSession(sender_t *s, unsigned id)
{
    pthread_mutex_lock(&s->m);
    int r = -1;
    for (int i = 0; i < s->n; i++) if ((unsigned)s->s[i]->id == id) { s->s[i] = s->s[--s->n]; r = 0; break; }
    pthread_mutex_unlock(&s->m);
    return r;
}
int CALTETIXVideoStreamSender_DeleteAllEncodingSession(sender_t *s) { pthread_mutex_lock(&s->m); s->n = 0; pthread_mutex_unlock(&s->m); return 0; }
static int enc_suspend(sender_t *s, unsigned id, int v) { pthread_mutex_lock(&s->m); enc_t *e = enc_find(s, id); if (e) e->suspended = v; pthread_mutex_unlock(&s->m); return e ? 0 : -1; }
int CALTETIXVideoStreamSender_SuspendEncodingSession(sender_t *s, unsigned id) { return enc_suspend(s, id, 1); }
int CALTETIXVideoStreamSender_ResumeEncodingSession(sender_t *s, unsigned id) { return enc_suspend(s, id, 0); }
int CALTETIXVideoStreamSender_SetDestinationIPAddress(sender_t *s, unsigned id, const char *ip)
{ pthread_mutex_lock(&s->m); enc_t *e = enc_find(s, id); if (e) snprintf(e->ip, sizeof e->ip, "%s", ip ? ip : ""); pthread_mutex_unlock(&s->m); return e ? 0 : -1; }
int CALTETIXVideoStreamSender_SetDestinationPort(sender_t *s, unsigned id, unsigned short port)
{ pthread_mutex_lock(&s->m); enc_t *e = enc_find(s, id); if (e) e->port = port; pthread_mutex_unlock(&s->m); return e ? 0 : -1; }

static void *send_loop(void *arg)
{
    sender_t *s = arg; unsigned seq = s->seq0; unsigned char frame[8 + 64];
    memset(frame, 0, sizeof frame);
    while (s->running) {
        pthread_mutex_lock(&s->m);
        for (int i = 0; i < s->n; i++) {
            enc_t *e = s->s[i];
            struct sockaddr_in6 to; memset(&to, 0, sizeof to); to.sin6_family = AF_INET6; to.sin6_port = htons((unsigned short)e->port);
            struct in_addr v4;
            if (e->suspended || !e->port) continue;
            if (inet_pton(AF_INET, e->ip, &v4) == 1) { to.sin6_addr.s6_addr[10] = to.sin6_addr.s6_addr[11] = 0xff; memcpy(&to.sin6_addr.s6_addr[12], &v4, 4); }
            else if (inet_pton(AF_INET6, e->ip, &to.sin6_addr) != 1) continue;
            uint32_t ssrc = htonl((uint32_t)e->ssrc), sq = htonl(seq);
            memcpy(frame, &ssrc, 4); memcpy(frame + 4, &sq, 4);
            if (sendto(s->sock, frame, sizeof frame, 0, (struct sockaddr *)&to, sizeof to) < 0 && s->msg) s->msg(-1, (unsigned)errno, e->id);
        }
        pthread_mutex_unlock(&s->m);
        seq++;
        usleep(100000);
    }
    return NULL;
}

int CALTETIXVideoStreamSender_Start(sender_t *s)
{
    if (s->running) return 0;
    int fd = socket(AF_INET6, SOCK_DGRAM, 0), off = 0;
    setsockopt(fd, IPPROTO_IPV6, IPV6_V6ONLY, &off, sizeof off);
    struct sockaddr_in6 a; memset(&a, 0, sizeof a); a.sin6_family = AF_INET6; a.sin6_addr = in6addr_any; a.sin6_port = htons(s->source_port);
    if (bind(fd, (struct sockaddr *)&a, sizeof a) < 0) {
        int inuse = errno == EADDRINUSE;
        close(fd);
        if (inuse && s->msg) s->msg(ERR_SOURCEPORT, s->source_port, 0);
        return SEND_RUN_GRAPH;
    }
    s->sock = fd; s->running = 1;
    pthread_create(&s->t, NULL, send_loop, s);
    return 0;
}

int CALTETIXVideoStreamSender_Stop(sender_t *s)
{
    if (!s->running) return 0;
    s->running = 0;
    pthread_join(s->t, NULL);
    close(s->sock); s->sock = -1;
    return 0;
}

/* ---- receiver ---- */
receiver_t *new_CALTETIXVideoStreamReceiver(void) { receiver_t *r = calloc(1, sizeof *r); pthread_mutex_init(&r->m, NULL); r->sock = -1; r->timeout = 5000; return r; }
int CALTETIXVideoStreamReceiver_Stop(receiver_t *r);
void delete_CALTETIXVideoStreamReceiver(receiver_t *r) { CALTETIXVideoStreamReceiver_Stop(r); free(r); }
void set_CALTETIXVideoStreamReceiver_ListenPort(receiver_t *r, unsigned short v) { r->port = v; }
int get_CALTETIXVideoStreamReceiver_ListenPort(receiver_t *r) { return r->port; }
void set_CALTETIXVideoStreamReceiver_DecodingSessionTimeout(receiver_t *r, unsigned v) { r->timeout = v; }
void set_CALTETIXVideoStreamReceiver_RenderType(receiver_t *r, unsigned short v) { r->render = v; }
void set_CALTETIXVideoStreamReceiver_ListenIPAddress(receiver_t *r, const char *v) { snprintf(r->listen_ip, sizeof r->listen_ip, "%s", v ? v : ""); }
void set_CALTETIXVideoStreamReceiver_EventLevel(receiver_t *r, unsigned short v) { }
void set_CALTETIXVideoStreamReceiver_OverlayMode(receiver_t *r, unsigned short v) { }
void set_CALTETIXVideoStreamReceiver_PayloadType(receiver_t *r, unsigned short v) { }
void set_CALTETIXVideoStreamReceiver_RecvSocketBufferSize(receiver_t *r, int v) { }
void set_CALTETIXVideoStreamReceiver_UseRenderingMode(receiver_t *r, unsigned v) { }
int CALTETIXVideoStreamReceiver_SetMessageNotify(receiver_t *r, message_cb f) { r->msg = f; return 0; }
int CALTETIXVideoStreamReceiver_SetNewDecodingSessionNotify(receiver_t *r, ssrc_cb f) { r->on_new = f; return 0; }
int CALTETIXVideoStreamReceiver_SetDecodingSessionTimeoutNotify(receiver_t *r, ssrc_cb f) { r->on_timeout = f; return 0; }
int CALTETIXVideoStreamReceiver_Initialize(receiver_t *r, unsigned short mode, unsigned short ipver) { r->ipv6 = ipver == 6; return 0; }
int CALTETIXVideoStreamReceiver_CreateFilter(receiver_t *r, void *hwnd) { return 0; }
int CALTETIXVideoStreamReceiver_Uninitialize(receiver_t *r) { return 0; }
int CALTETIXVideoStreamReceiver_SetVideoWindow(receiver_t *r, unsigned id, void *hwnd, int l, int t, int w, int h) { return 0; }

static dec_t *dec_find(receiver_t *r, unsigned id) { for (int i = 0; i < r->n; i++) if (r->s[i]->id == id) return r->s[i]; return NULL; }
int CALTETIXVideoStreamReceiver_AddDecodingSession(receiver_t *r, dec_t *d)
{
    pthread_mutex_lock(&r->m);
    int ok = r->n < 64 && !dec_find(r, d->id);
    if (ok) { d->last = now_ms(); r->s[r->n++] = d; }
    pthread_mutex_unlock(&r->m);
    return ok ? 0 : -1;
}
int CALTETIXVideoStreamReceiver_DeleteDecodingSession(receiver_t *r, unsigned id)
{
    pthread_mutex_lock(&r->m);
    int res = -1;
    for (int i = 0; i < r->n; i++) if (r->s[i]->id == id) { r->s[i] = r->s[--r->n]; res = 0; break; }
    pthread_mutex_unlock(&r->m);
    return res;
}
int CALTETIXVideoStreamReceiver_DeleteAllDecodingSession(receiver_t *r) { pthread_mutex_lock(&r->m); r->n = 0; r->nknown = 0; pthread_mutex_unlock(&r->m); return 0; }
static int dec_suspend(receiver_t *r, unsigned id, int v) { pthread_mutex_lock(&r->m); dec_t *d = dec_find(r, id); if (d) { d->suspended = v; d->last = now_ms(); } pthread_mutex_unlock(&r->m); return d ? 0 : -1; }
int CALTETIXVideoStreamReceiver_SuspendDecodingSession(receiver_t *r, unsigned id) { return dec_suspend(r, id, 1); }
int CALTETIXVideoStreamReceiver_ResumeDecodingSession(receiver_t *r, unsigned id) { return dec_suspend(r, id, 0); }
int CALTETIXVideoStreamReceiver_SetMirrorMode(receiver_t *r, unsigned id, unsigned short mode)
{ pthread_mutex_lock(&r->m); dec_t *d = dec_find(r, id); if (d) d->mirror = mode; pthread_mutex_unlock(&r->m); return d ? 0 : -1; }

static void *recv_loop(void *arg)
{
    receiver_t *r = arg; unsigned char buf[2048];
    struct timeval tv = { 0, 100000 };
    setsockopt(r->sock, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
    while (r->running) {
        ssize_t n = recv(r->sock, buf, sizeof buf, 0);
        unsigned timed_out[64]; int nt = 0, is_new = 0; uint32_t ssrc = 0;
        pthread_mutex_lock(&r->m);
        if (n >= 8) {
            memcpy(&ssrc, buf, 4); ssrc = ntohl(ssrc);
            int found = 0;
            for (int i = 0; i < r->n; i++) if (r->s[i]->ssrc == ssrc) { r->s[i]->last = now_ms(); found = 1; }
            for (int i = 0; i < r->nknown && !found; i++) if (r->known[i] == ssrc) found = 1;
            if (!found && r->nknown < 256) { r->known[r->nknown++] = ssrc; is_new = 1; }
        }
        long long t = now_ms();
        for (int i = 0; i < r->n; i++) {
            dec_t *d = r->s[i];
            if (!d->suspended && r->timeout && t - d->last > r->timeout) { d->last = t; if (nt < 64) timed_out[nt++] = d->id; }
        }
        pthread_mutex_unlock(&r->m);
        if (is_new && r->on_new) r->on_new(ssrc);
        for (int i = 0; i < nt; i++) if (r->on_timeout) r->on_timeout(timed_out[i]);
    }
    return NULL;
}

int CALTETIXVideoStreamReceiver_Start(receiver_t *r)
{
    if (r->running) return 0;
    int fd = socket(AF_INET6, SOCK_DGRAM, 0), off = 0;
    setsockopt(fd, IPPROTO_IPV6, IPV6_V6ONLY, &off, sizeof off);
    struct sockaddr_in6 a; memset(&a, 0, sizeof a); a.sin6_family = AF_INET6; a.sin6_addr = in6addr_any; a.sin6_port = htons(r->port);
    if (bind(fd, (struct sockaddr *)&a, sizeof a) < 0) {
        close(fd);
        if (r->msg) r->msg(ERR_LISTENPORT, r->port, 0);
        return RECV_RUN_GRAPH;
    }
    if (!r->port) { socklen_t l = sizeof a; getsockname(fd, (struct sockaddr *)&a, &l); r->port = ntohs(a.sin6_port); }
    r->sock = fd; r->running = 1;
    pthread_create(&r->t, NULL, recv_loop, r);
    return 0;
}

int CALTETIXVideoStreamReceiver_Stop(receiver_t *r)
{
    if (!r->running) return 0;
    r->running = 0;
    pthread_join(r->t, NULL);
    close(r->sock); r->sock = -1;
    return 0;
}
