/* Stand-in for RtcSvMgmNet.dll, the meeting session manager that 007 drives
 * (SessionManagerConnection). MGMStart listens on ip at the first free port of
 * [startPort, endPort]; MeetingStart/MeetingUserAdd register a meeting's participants (from the
 * RtcTable XML) and hand each a one-time key; the tool clients log in with it over TCP (frames of
 * 039 McuWrapper: 4-byte big-endian length, 1-byte type, fields) and every message one of them
 * sends is relayed to the other members of the same meeting and tool channel that it names (all
 * of them when it names none).
 * A tool's server (started by MeetingStart for the tools that have one: VideoServer.exe beside
 * this library, with the 27 start arguments of 013 StartArgument) listens for its meeting and
 * channel (LISTEN); it is told of members' logins and logouts and receives what they send to its
 * server ID, and what it sends goes to the members it names (all when none).
 * Results go to the SetCallBack function as (command, status, text): 3201 meeting start,
 * 3202 end, 3203 user add, 3204 user del (RtcData XML: ResultTable/Result, GIDTable/GID,
 * CommunicationKeyRegist/USERID+CommunicationKey), 3205 login and 3206 logout ("user,gid").
 * A meeting that its last logged-in member has left, and that nobody joins again within
 * IDLE_SECONDS, ends as MeetingStop ends it (its servers stopped, 3202). */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <pthread.h>
#include <arpa/inet.h>
#include <netinet/in.h>
#include <sys/socket.h>
#include <signal.h>
#include <dlfcn.h>
#include <libgen.h>
#include <sys/types.h>
#include <sys/wait.h>

enum { F_LOGIN = 1, F_LOGIN_RESULT, F_SEND, F_RECEIVE, F_LOGOUT, F_LOGOUT_RESULT, F_LISTEN, F_LISTEN_RESULT, F_LOGIN_REQUEST, F_LOGOUT_NOTIFY };
enum { LOGIN_OK = 1, LOGIN_REJECT = 3, LOGOUT_ONLOGOUT = 3, LOGOUT_ABORT = 1, LISTEN_OK = 1, LISTEN_REJECT = 2, NOTIFY_LOGOUT = 1, NOTIFY_DISCONNECT = 2 };
#define MAXC 256
#define MAXP 512

typedef void (*callback_t)(int, int, const char *);
typedef struct { int fd; int in; int server; char user[128], gid[128]; unsigned channel; } client;
typedef struct { char gid[128], user[128], key[40]; } participant;

static callback_t cb;
static client clients[MAXC];
static participant parts[MAXP];
static int listen_fd = -1;
static char gm_ip[64], log_folder[1024]; static int gm_port, log_level, log_size, log_count;
typedef struct { char gid[128]; pid_t pid; } solution;
static solution solutions[64];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static void stop_solutions(const char *gid);
static void notify(int cmd, int status, const char *text) { if (cb) cb(cmd, status, text); }

static int write_all(int fd, const void *b, size_t n)
{
    const char *p = b;
    while (n) { ssize_t w = send(fd, p, n, MSG_NOSIGNAL); if (w <= 0) return -1; p += w; n -= w; }
    return 0;
}
static int read_all(int fd, void *b, size_t n)
{
    char *p = b;
    while (n) { ssize_t r = recv(fd, p, n, 0); if (r <= 0) return -1; p += r; n -= r; }
    return 0;
}
static void frame(int fd, int type, const void *a, size_t na, const void *b, size_t nb)
{
    unsigned char h[5]; uint32_t len = htonl((uint32_t)(1 + na + nb));
    memcpy(h, &len, 4); h[4] = (unsigned char)type;
    write_all(fd, h, 5); if (na) write_all(fd, a, na); if (nb) write_all(fd, b, nb);
}
static void frame_status(int fd, int type, int status) { uint32_t s = htonl((uint32_t)status); frame(fd, type, &s, 4, NULL, 0); }

static const char *next_str(const char **p, const char *end)
{
    const char *s = *p, *z = memchr(s, 0, end - s);
    *p = z ? z + 1 : end;
    return z ? s : "";
}

static int user_online(const char *gid, const char *user)
{
    for (int i = 0; i < MAXC; i++) if (clients[i].in && !clients[i].server && !strcmp(clients[i].gid, gid) && !strcmp(clients[i].user, user)) return 1;
    return 0;
}

static client *server_of(const char *gid, unsigned channel, const char *name)
{
    for (int i = 0; i < MAXC; i++)
        if (clients[i].in && clients[i].server && clients[i].channel == channel && !strcmp(clients[i].gid, gid) && (!name || !strcmp(clients[i].user, name)))
            return &clients[i];
    return NULL;
}

static void tell_servers(client *c, int type, int status, const char *key)
{
    for (int i = 0; i < MAXC; i++) {
        client *sv = &clients[i];
        if (!sv->in || !sv->server || sv->channel != c->channel || strcmp(sv->gid, c->gid)) continue;
        char b[512]; int n = snprintf(b, sizeof b, "%s", c->user) + 1;
        if (type == F_LOGIN_REQUEST) n += snprintf(b + n, sizeof b - n, "%s", key) + 1;
        else { uint32_t st = htonl((uint32_t)status); memcpy(b + n, &st, 4); n += 4; }
        frame(sv->fd, type, b, n, NULL, 0);
    }
}

static void relay(client *from, const char *p, const char *end)
{
    int nto = ((unsigned char)p[0] << 8) | (unsigned char)p[1]; p += 2;
    const char *to[64]; int ti = 0;
    for (int i = 0; i < nto; i++) { const char *s = next_str(&p, end); if (ti < 64) to[ti++] = s; }
    int nex = ((unsigned char)p[0] << 8) | (unsigned char)p[1]; p += 2;
    const char *ex[64]; int ei = 0;
    for (int i = 0; i < nex; i++) { const char *s = next_str(&p, end); if (ei < 64) ex[ei++] = s; }
    /* no receiver named: every member; a name of the channel's server: that server */
    int all = ti == 0;
    for (int i = 0; i < ti; i++) {
        client *sv = from->server ? NULL : server_of(from->gid, from->channel, to[i]);
        if (sv) frame(sv->fd, F_RECEIVE, from->user, strlen(from->user) + 1, p, end - p);
    }
    for (int i = 0; i < MAXC; i++) {
        client *c = &clients[i];
        if (!c->in || c->server || c == from || c->channel != from->channel || strcmp(c->gid, from->gid)) continue;
        int ok = all;
        for (int k = 0; k < ti && !ok; k++) if (!strcmp(to[k], c->user)) ok = 1;
        for (int k = 0; k < ei && ok; k++) if (!strcmp(ex[k], c->user)) ok = 0;
        if (ok) frame(c->fd, F_RECEIVE, from->user, strlen(from->user) + 1, p, end - p);
    }
}

#define IDLE_SECONDS 5
int MeetingStop(const char *gid);
static int meeting_exists(const char *gid);

static int anyone_online(const char *gid)
{
    for (int i = 0; i < MAXC; i++) if (clients[i].in && !clients[i].server && !strcmp(clients[i].gid, gid)) return 1;
    return 0;
}

static void *end_when_idle(void *arg)
{
    char *gid = arg;
    sleep(IDLE_SECONDS);
    pthread_mutex_lock(&lock);
    int idle = meeting_exists(gid) && !anyone_online(gid);
    pthread_mutex_unlock(&lock);
    if (idle) MeetingStop(gid);
    free(gid);
    return NULL;
}

static void logged_out(client *c, int status)
{
    char text[300];
    if (!c->in) return;
    c->in = 0;
    if (c->server) return;
    tell_servers(c, F_LOGOUT_NOTIFY, status, NULL);
    if (!user_online(c->gid, c->user)) { snprintf(text, sizeof text, "%s,%s", c->user, c->gid); notify(3206, 0, text); }
    if (!anyone_online(c->gid)) { pthread_t t; pthread_create(&t, NULL, end_when_idle, strdup(c->gid)); pthread_detach(t); }
}

static int meeting_exists(const char *gid)
{
    for (int i = 0; i < MAXP; i++) if (parts[i].gid[0] && !strcmp(parts[i].gid, gid)) return 1;
    return 0;
}

static void *serve(void *arg)
{
    client *c = arg; unsigned char h[4]; char text[300];
    while (read_all(c->fd, h, 4) == 0) {
        uint32_t len; memcpy(&len, h, 4); len = ntohl(len);
        if (len < 1 || len > (64u << 20)) break;
        char *b = malloc(len);
        if (!b || read_all(c->fd, b, len)) { free(b); break; }
        const char *p = b + 1, *end = b + len;
        pthread_mutex_lock(&lock);
        if (b[0] == F_LOGIN && !c->in) {
            const char *user = next_str(&p, end), *key = next_str(&p, end);
            next_str(&p, end);
            const char *gid = next_str(&p, end);
            next_str(&p, end);
            uint32_t ch = 0; if (end - p >= 4) { memcpy(&ch, p, 4); ch = ntohl(ch); }
            int ok = 0;
            for (int i = 0; i < MAXP; i++)
                if (parts[i].gid[0] && !strcmp(parts[i].gid, gid) && !strcmp(parts[i].user, user) && !strcmp(parts[i].key, key)) ok = 1;
            if (ok) {
                int first = !user_online(gid, user);
                snprintf(c->user, sizeof c->user, "%s", user); snprintf(c->gid, sizeof c->gid, "%s", gid);
                c->channel = ch; c->in = 1;
                if (first) { snprintf(text, sizeof text, "%s,%s", user, gid); notify(3205, 0, text); }
                tell_servers(c, F_LOGIN_REQUEST, 0, key);
            }
            frame_status(c->fd, F_LOGIN_RESULT, ok ? LOGIN_OK : LOGIN_REJECT);
        } else if (b[0] == F_LISTEN && !c->in) {
            const char *server = next_str(&p, end), *gid = next_str(&p, end);
            next_str(&p, end);
            uint32_t ch = 0; if (end - p >= 4) { memcpy(&ch, p, 4); ch = ntohl(ch); }
            int ok = meeting_exists(gid) && !server_of(gid, ch, NULL);
            if (ok) {
                snprintf(c->user, sizeof c->user, "%s", server); snprintf(c->gid, sizeof c->gid, "%s", gid);
                c->channel = ch; c->server = 1; c->in = 1;
            }
            frame_status(c->fd, F_LISTEN_RESULT, ok ? LISTEN_OK : LISTEN_REJECT);
        } else if (b[0] == F_SEND && c->in && end - p >= 4) {
            relay(c, p, end);
        } else if (b[0] == F_LOGOUT && c->in) {
            logged_out(c, NOTIFY_LOGOUT);
            frame_status(c->fd, F_LOGOUT_RESULT, LOGOUT_ONLOGOUT);
        }
        pthread_mutex_unlock(&lock);
        free(b);
    }
    pthread_mutex_lock(&lock);
    logged_out(c, NOTIFY_DISCONNECT);
    close(c->fd); c->fd = -1;
    pthread_mutex_unlock(&lock);
    return NULL;
}

static void *accept_loop(void *arg)
{
    int lfd = (int)(long)arg;
    for (;;) {
        int fd = accept(lfd, NULL, NULL);
        if (fd < 0) return NULL;
        pthread_mutex_lock(&lock);
        client *c = NULL;
        for (int i = 0; i < MAXC; i++) if (clients[i].fd <= 0 && !clients[i].in) { c = &clients[i]; break; }
        if (c) { memset(c, 0, sizeof *c); c->fd = fd; }
        pthread_mutex_unlock(&lock);
        if (!c) { close(fd); continue; }
        pthread_t t; pthread_create(&t, NULL, serve, c); pthread_detach(t);
    }
}

int MGMInit(void *hwnd) { return 0; }

int SetCallBack(callback_t f) { cb = f; return 0; }

int MGMStart(const char *logFolder, int logLevel, int logSize, int logCount, const char *ip,
             int startPort, int endPort, const char *tmp)
{
    if (listen_fd >= 0) return 0;
    struct sockaddr_in a; memset(&a, 0, sizeof a); a.sin_family = AF_INET;
    if (!ip || inet_pton(AF_INET, ip, &a.sin_addr) != 1) return -1;
    int fd = socket(AF_INET, SOCK_STREAM, 0), one = 1;
    setsockopt(fd, SOL_SOCKET, SO_REUSEADDR, &one, sizeof one);
    for (int port = startPort; port <= (endPort < startPort ? startPort : endPort); port++) {
        a.sin_port = htons((unsigned short)port);
        if (bind(fd, (struct sockaddr *)&a, sizeof a) == 0 && listen(fd, 16) == 0) {
            listen_fd = fd; gm_port = port;
            snprintf(gm_ip, sizeof gm_ip, "%s", ip);
            snprintf(log_folder, sizeof log_folder, "%s", logFolder && *logFolder ? logFolder : ".");
            log_level = logLevel; log_size = logSize; log_count = logCount;
            pthread_t t; pthread_create(&t, NULL, accept_loop, (void *)(long)fd); pthread_detach(t);
            return 0;
        }
    }
    close(fd);
    return -1;
}

int MGMStop(void)
{
    stop_solutions(NULL);
    pthread_mutex_lock(&lock);
    if (listen_fd >= 0) { shutdown(listen_fd, SHUT_RDWR); close(listen_fd); listen_fd = -1; }
    for (int i = 0; i < MAXC; i++) if (clients[i].fd > 0) shutdown(clients[i].fd, SHUT_RDWR);
    pthread_mutex_unlock(&lock);
    return 0;
}

/* copies the text of each <tag>..</tag> in xml, in turn, to out (one call per next match) */
static const char *xml_next(const char *xml, const char *tag, char *out, size_t n)
{
    char open[64], close_[64];
    snprintf(open, sizeof open, "<%s>", tag); snprintf(close_, sizeof close_, "</%s>", tag);
    const char *s = xml ? strstr(xml, open) : NULL;
    if (!s) return NULL;
    s += strlen(open);
    const char *e = strstr(s, close_);
    if (!e) return NULL;
    snprintf(out, n, "%.*s", (int)(e - s), s);
    return e + strlen(close_);
}

typedef struct { int cmd; char *text; } pending;
static void *deliver(void *arg) { pending *p = arg; notify(p->cmd, 0, p->text); free(p->text); free(p); return NULL; }
static void later(int cmd, const char *text)
{
    pending *p = malloc(sizeof *p); p->cmd = cmd; p->text = strdup(text);
    pthread_t t; pthread_create(&t, NULL, deliver, p); pthread_detach(t);
}

static int add_users(const char *xml, int cmd)
{
    char gid[128], user[128], out[16384], *o = out;
    if (!xml_next(xml, "CommunicationID", gid, sizeof gid) || !*gid) return -1;
    o += sprintf(o, "<?xml version=\"1.0\"?><RtcData><ResultTable><Result>OK</Result></ResultTable><GIDTable><GID>%s</GID></GIDTable>", gid);
    pthread_mutex_lock(&lock);
    for (const char *p = xml; (p = xml_next(p, "UserID", user, sizeof user)) != NULL; ) {
        participant *slot = NULL;
        for (int i = 0; i < MAXP; i++) if (parts[i].gid[0] && !strcmp(parts[i].gid, gid) && !strcmp(parts[i].user, user)) slot = &parts[i];
        for (int i = 0; i < MAXP && !slot; i++) if (!parts[i].gid[0]) slot = &parts[i];
        if (!slot) break;
        snprintf(slot->gid, sizeof slot->gid, "%s", gid); snprintf(slot->user, sizeof slot->user, "%s", user);
        FILE *r = fopen("/dev/urandom", "rb"); unsigned char k[16] = {0};
        if (r) { fread(k, 1, sizeof k, r); fclose(r); }
        for (int i = 0; i < 16; i++) sprintf(slot->key + i * 2, "%02x", k[i]);
        if (o - out < (long)sizeof out - 400)
            o += sprintf(o, "<CommunicationKeyRegist><USERID>%s</USERID><CommunicationKey>%s</CommunicationKey></CommunicationKeyRegist>", user, slot->key);
    }
    pthread_mutex_unlock(&lock);
    strcpy(o, "</RtcData>");
    later(cmd, out);
    return 0;
}

/* starts the servers of the meeting's tools that have one (video: SLAPID 30000) */
static void start_solutions(const char *xml)
{
    char gid[128], slap[32], dir[1024], exe[1200], a[6][32];
    Dl_info info;
    if (!xml_next(xml, "CommunicationID", gid, sizeof gid) || !dladdr((void *)start_solutions, &info)) return;
    snprintf(dir, sizeof dir, "%s", info.dli_fname);
    snprintf(exe, sizeof exe, "%s/VideoServer.exe", dirname(dir));
    if (access(exe, R_OK) != 0) return;
    for (const char *p = xml; (p = xml_next(p, "SLAPID", slap, sizeof slap)) != NULL; ) {
        if (strcmp(slap, "30000")) continue;
        snprintf(a[0], 32, "%d", gm_port); snprintf(a[1], 32, "%d", log_level); snprintf(a[2], 32, "%d", log_size); snprintf(a[3], 32, "%d", log_count);
        pid_t pid = fork();
        if (pid == 0) {
            execlp("mono", "mono", exe, "-GMIP", gm_ip, "-GMPORT", a[0], "-SLAPID", slap, "-CID", gid, "-IDLING", "0",
                   "-LOGLEVEL", a[1], "-LOGPATH", log_folder, "-MYIP", gm_ip, "-MINPORT", "0", "-MAXPORT", "0",
                   "-LOGMODE", "1", "-LOGSIZE", a[2], "-LOGCOUNT", a[3], (char *)NULL);
            _exit(127);
        }
        for (int i = 0; i < 64 && pid > 0; i++) if (!solutions[i].pid) { solutions[i].pid = pid; snprintf(solutions[i].gid, sizeof solutions[i].gid, "%s", gid); break; }
    }
}

static void stop_solutions(const char *gid)
{
    for (int i = 0; i < 64; i++)
        if (solutions[i].pid && (!gid || !strcmp(solutions[i].gid, gid))) { kill(solutions[i].pid, SIGTERM); waitpid(solutions[i].pid, NULL, 0); solutions[i].pid = 0; }
}

int MeetingStart(const char *xml)
{
    int r = add_users(xml, 3201);
    if (r == 0) start_solutions(xml);
    return r;
}
int MeetingUserAdd(const char *xml) { return add_users(xml, 3203); }

static void drop(const char *gid, const char *user)
{
    for (int i = 0; i < MAXP; i++)
        if (parts[i].gid[0] && !strcmp(parts[i].gid, gid) && (!user || !strcmp(parts[i].user, user))) parts[i].gid[0] = 0;
    for (int i = 0; i < MAXC; i++)
        if (clients[i].in && !strcmp(clients[i].gid, gid) && (!user || !strcmp(clients[i].user, user))) {
            frame_status(clients[i].fd, F_LOGOUT_RESULT, LOGOUT_ABORT);
            shutdown(clients[i].fd, SHUT_RDWR);
        }
}

int MeetingUserDel(const char *xml)
{
    char gid[128], user[128], out[512];
    if (!xml_next(xml, "CommunicationID", gid, sizeof gid)) return -1;
    pthread_mutex_lock(&lock);
    for (const char *p = xml; (p = xml_next(p, "UserID", user, sizeof user)) != NULL; ) drop(gid, user);
    pthread_mutex_unlock(&lock);
    snprintf(out, sizeof out, "<?xml version=\"1.0\"?><RtcData><ResultTable><Result>OK</Result></ResultTable><GIDTable><GID>%s</GID></GIDTable></RtcData>", gid);
    later(3204, out);
    return 0;
}

int MeetingStop(const char *gid)
{
    char out[512];
    if (!gid || !*gid) return -1;
    pthread_mutex_lock(&lock);
    drop(gid, NULL);
    pthread_mutex_unlock(&lock);
    stop_solutions(gid);
    snprintf(out, sizeof out, "<?xml version=\"1.0\"?><RtcData><ResultTable><Result>OK</Result></ResultTable><GIDTable><GID>%s</GID></GIDTable></RtcData>", gid);
    later(3202, out);
    return 0;
}
