/* Stand-in for RTCLoggingWrapper.dll (the native logger behind 027 LoggingNet).
 * Each CreateRTCLogging opens a log: lines of Log() at or under its out level are appended to
 * <logFileName>.log as "yyyy/mm/dd hh:mm:ss level file message". Sizes, counts and
 * compression are kept but not applied. */
#include <stdio.h>
#include <string.h>
#include <time.h>
#include <pthread.h>

#define MAX_LOGS 1024
typedef struct { int used; char path[1024]; int level; unsigned dump; int sizeMax, countMax, comp; } rtclog;
static rtclog logs[MAX_LOGS];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

int CreateRTCLogging(const char *name, int outLevel, int backupHour, int fileSizeMax, int lineNoMax,
                     int logMode, int queueSizeMax, int retryMax, int fileCompressType, int fileCountMax)
{
    int id = -1;
    pthread_mutex_lock(&lock);
    for (int i = 1; i < MAX_LOGS; i++) if (!logs[i].used) { id = i; break; }
    if (id > 0) {
        rtclog *l = &logs[id];
        memset(l, 0, sizeof *l);
        l->used = 1;
        snprintf(l->path, sizeof l->path, "%s.log", name && *name ? name : "Sphone");
        for (char *p = l->path; *p; p++) if (*p == '\\') *p = '/';
        l->level = outLevel; l->sizeMax = fileSizeMax; l->countMax = fileCountMax; l->comp = fileCompressType;
    }
    pthread_mutex_unlock(&lock);
    return id;
}

static rtclog *get(int id) { return id > 0 && id < MAX_LOGS && logs[id].used ? &logs[id] : NULL; }

void DestroyRTCLogging(int id) { pthread_mutex_lock(&lock); if (get(id)) logs[id].used = 0; pthread_mutex_unlock(&lock); }

int Log(int level, const char *file, const char *message, int id)
{
    int ok = 0;
    pthread_mutex_lock(&lock);
    rtclog *l = get(id);
    if (l && level <= l->level) {
        FILE *f = fopen(l->path, "a");
        if (f) {
            time_t t = time(NULL); struct tm tm; char ts[32];
            localtime_r(&t, &tm);
            strftime(ts, sizeof ts, "%Y/%m/%d %H:%M:%S", &tm);
            fprintf(f, "%s %d %s %s\n", ts, level, file ? file : "", message ? message : "");
            fclose(f);
            ok = 1;
        }
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

int SetOutLogLevel(int outLevel, int id) { rtclog *l = get(id); if (!l) return 0; l->level = outLevel; return 1; }
int GetOutLogLevel(int id) { rtclog *l = get(id); return l ? l->level : -1; }
int SetDumpMaxSize(unsigned size, int id) { rtclog *l = get(id); if (!l) return 0; l->dump = size; return 1; }
unsigned GetDumpMaxSize(int id) { rtclog *l = get(id); return l ? l->dump : 0; }
int SetfileSizeMax(int v, int id) { rtclog *l = get(id); if (!l) return 0; l->sizeMax = v; return 1; }
int SetfileCountMax(int v, int id) { rtclog *l = get(id); if (!l) return 0; l->countMax = v; return 1; }
int SetfileCompressType(int v, int id) { rtclog *l = get(id); if (!l) return 0; l->comp = v; return 1; }
