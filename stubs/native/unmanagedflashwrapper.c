/* Stand-in for UnmanagedFlashWrapper.dll, the host of the Flash whiteboard (CollaBoard.swf) that
 * 017 FlashControl drives. Flash is a host program that cannot run here: this keeps the pages,
 * figures and settings handed in, answers the queries about them, and tells of a page shown,
 * but draws nothing. */
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <pthread.h>

typedef void (*status_cb)(void *, int);
typedef struct { status_cb init, show; void *draw, *down, *up, *error, *operate, *ui; } callbacks;
typedef struct { char key[300]; char image[1024]; char *strokes; } page;

static callbacks cb;
static page *pages; static int npages;
static float scale = 1.0f;
static int mode, line_mode, notify_mode;
static unsigned line_width, line_color, line_alpha;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static page *find(const char *doc, const char *num, int create)
{
    char key[300];
    snprintf(key, sizeof key, "%s/%s", doc ? doc : "", num ? num : "");
    for (int i = 0; i < npages; i++) if (!strcmp(pages[i].key, key)) return &pages[i];
    if (!create) return NULL;
    pages = realloc(pages, (npages + 1) * sizeof *pages);
    page *p = &pages[npages++];
    memset(p, 0, sizeof *p);
    strcpy(p->key, key);
    return p;
}

int InitializeWrapper(const char *collaboard, const char *userId, void *parent, void *scroll, void *log, void *instance, callbacks *c)
{
    if (c) cb = *c;
    return 1;
}
int DeleteFlash(void) { pthread_mutex_lock(&lock); for (int i = 0; i < npages; i++) free(pages[i].strokes); free(pages); pages = NULL; npages = 0; pthread_mutex_unlock(&lock); return 0; }

int AddPageData(int id, const char *doc, const char *num, const char *image, void *list, int count, const char *descriptor, int w, int h)
{
    pthread_mutex_lock(&lock);
    page *p = find(doc, num, 1);
    snprintf(p->image, sizeof p->image, "%s", image ? image : "");
    pthread_mutex_unlock(&lock);
    return 0;
}
int ShowPageData(int id, const char *doc, const char *num)
{
    pthread_mutex_lock(&lock);
    int ok = find(doc, num, 0) != NULL;
    pthread_mutex_unlock(&lock);
    if (cb.show) cb.show(NULL, ok ? 0 : -1);
    return ok ? 0 : -1;
}
int IsPageExist(int id, const char *doc, const char *num) { pthread_mutex_lock(&lock); int ok = find(doc, num, 0) != NULL; pthread_mutex_unlock(&lock); return ok; }
int DeletePageData(int id, const char *doc, const char *num)
{
    pthread_mutex_lock(&lock);
    page *p = find(doc, num, 0);
    if (p) { free(p->strokes); *p = pages[--npages]; }
    pthread_mutex_unlock(&lock);
    return p ? 0 : -1;
}
int SetXMLFileAttribute(int id, const char *doc, const char *num, const char *descriptor, void *attribute) { return 0; }
int DrawStroke(int id, const char *doc, const char *num, const char *descriptor, const char *xml, unsigned invokeMode)
{
    pthread_mutex_lock(&lock);
    page *p = find(doc, num, 1);
    size_t old = p->strokes ? strlen(p->strokes) : 0, add = xml ? strlen(xml) : 0;
    p->strokes = realloc(p->strokes, old + add + 1);
    memcpy(p->strokes + old, xml ? xml : "", add + 1);
    pthread_mutex_unlock(&lock);
    return 0;
}
int ClearStroke(int id, const char *doc, const char *num, const char *descriptor, const char *userId)
{
    pthread_mutex_lock(&lock);
    page *p = find(doc, num, 0);
    if (p) { free(p->strokes); p->strokes = NULL; }
    pthread_mutex_unlock(&lock);
    return 0;
}
int CreateInputText(int id, const char *descriptor, const char *userId) { return 0; }
int ExchangeXMLFile(int id, const char *doc, const char *num, const char *descriptor) { return 0; }
int SetCursorImage(int id, const char *name, double s, int x, int y) { return 0; }
int SetCursorVisible(int id, int visible) { return 0; }
int SetLineAlphaValue(int id, unsigned v) { line_alpha = v; return 0; }
int SetLineColorValue(int id, unsigned v) { line_color = v; return 0; }
int SetLineMode(int id, int v) { line_mode = v; return 0; }
int SetLineWidthValue(int id, unsigned v) { line_width = v; return 0; }
int SetMode(int id, int v) { mode = v; return 0; }
int SetNotifyMode(int id, int v) { notify_mode = v; return 0; }
float GetScale(int id) { return scale; }
int SetScale(int id, float s) { if (s <= 0) return -1; scale = s; return 0; }
int SaveStroke(int id, const char *doc, const char *num, const char *descriptor) { return 0; }
int Resize(int id, int x, int y, int w, int h) { return 0; }
void SetBitmap(int id, const char *file) {}
void SetFolderPath(int id, const char *folder) {}
void SetTextFont(int id, const char *font) {}
void SwapDepth(int id, int info, const char *xml) {}
void GetSwapObject(int id, int info) {}
void CopyObject(int id) {}
void PasteObject(int id) {}
void DeleteSelectObject(int id) {}
void SetTextBold(int id, int b) {}
void SetTextItalic(int id, int i) {}
void SetTextFontSize(int id, int size) {}
void ClearSelectObj(int id) {}
void KillObjectFocus(int id) {}
void SetSelectArea(int id, int w, int h) {}
void ReleaseMouseButton(int id) {}
void SetLockImageVisible(int id, int v) {}
void SetInputFocus(int id) {}
void SetDefaultCursorVisible(int id, int v) {}
void PasteString(int id, const char *text) {}
