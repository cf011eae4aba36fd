/* Stand-in for DrawXmlAPI.dll (019 DrawXmlControl): keeps one whiteboard page's drawn figures
 * as an XML document, <DrawData> holding one element per figure; a figure is known by its
 * userId and drawId attributes (seq and mode may be searched too). Later elements are drawn
 * over earlier ones. Load/Save read and write the document as a file. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <pthread.h>

typedef struct { char *root_open, *root_close; char **el; int n, cap; int used; } doc_t;
typedef struct { int Sequence; const char *UserId; unsigned DrawId; int Mode; } search_t;

#define MAXDOC 4096
static doc_t docs[MAXDOC];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static doc_t *get(int id) { return id > 0 && id < MAXDOC && docs[id].used ? &docs[id] : NULL; }
static char *dupn(const char *s, size_t n) { char *d = malloc(n + 1); memcpy(d, s, n); d[n] = 0; return d; }

static void clear(doc_t *d)
{
    for (int i = 0; i < d->n; i++) free(d->el[i]);
    d->n = 0;
}
static void reset(doc_t *d)
{
    clear(d); free(d->root_open); free(d->root_close);
    d->root_open = strdup("<DrawData>"); d->root_close = strdup("</DrawData>");
}
static void insert(doc_t *d, int at, char *e)
{
    if (d->n == d->cap) { d->cap = d->cap ? d->cap * 2 : 16; d->el = realloc(d->el, d->cap * sizeof *d->el); }
    memmove(d->el + at + 1, d->el + at, (d->n - at) * sizeof *d->el);
    d->el[at] = e; d->n++;
}
static char *take(doc_t *d, int at)
{
    char *e = d->el[at];
    memmove(d->el + at, d->el + at + 1, (d->n - at - 1) * sizeof *d->el);
    d->n--;
    return e;
}

/* end of the markup item starting at p ('<'), or NULL */
static const char *tag_end(const char *p) { const char *q = strchr(p, '>'); return q ? q + 1 : NULL; }

/* end of the element starting at p */
static const char *element_end(const char *p)
{
    int depth = 0;
    while (p && *p) {
        if (*p != '<') { p++; continue; }
        const char *e = tag_end(p);
        if (!e) return NULL;
        if (p[1] == '/') depth--;
        else if (p[1] != '?' && p[1] != '!' && e[-2] != '/') depth++;
        p = e;
        if (depth == 0) return p;
    }
    return NULL;
}

/* children of the root of xml, appended to list (root tags stored when root_open != NULL) */
static int parse(const char *xml, char ***list, int *n, char **root_open, char **root_close)
{
    const char *p = xml;
    while ((p = strchr(p, '<')) != NULL && (p[1] == '?' || p[1] == '!')) p = tag_end(p);
    if (!p) return 0;
    const char *ro = tag_end(p);
    if (!ro) return 0;
    if (root_open) { free(*root_open); *root_open = dupn(p, ro - p); }
    if (ro[-2] == '/') { if (root_close) { free(*root_close); *root_close = strdup(""); } return 1; }
    const char *c = ro;
    for (;;) {
        while (*c && *c != '<') c++;
        if (!*c) return 0;
        if (c[1] == '/') break;
        if (c[1] == '!' || c[1] == '?') { c = tag_end(c); if (!c) return 0; continue; }
        const char *e = element_end(c);
        if (!e) return 0;
        *list = realloc(*list, (*n + 1) * sizeof **list);
        (*list)[(*n)++] = dupn(c, e - c);
        c = e;
    }
    const char *rc = tag_end(c);
    if (root_close) { free(*root_close); *root_close = dupn(c, rc ? rc - c : strlen(c)); }
    return 1;
}

/* value of attribute name in the element's start tag, copied to out */
static int attr(const char *el, const char *name, char *out, size_t size)
{
    const char *end = strchr(el, '>');
    size_t n = strlen(name);
    for (const char *p = el + 1; end && p < end; p++) {
        if ((p[-1] == ' ' || p[-1] == '\t' || p[-1] == '\n') && strncasecmp(p, name, n) == 0 && p[n] == '=' && (p[n + 1] == '"' || p[n + 1] == '\'')) {
            char q = p[n + 1]; const char *v = p + n + 2, *ve = strchr(v, q);
            if (!ve) return 0;
            snprintf(out, size, "%.*s", (int)(ve - v), v);
            return 1;
        }
    }
    return 0;
}

static int same_figure(const char *a, const char *b)
{
    char ua[256] = "", ub[256] = "", da[64] = "", db[64] = "";
    if (!attr(a, "drawId", da, sizeof da) || !attr(b, "drawId", db, sizeof db)) return 0;
    attr(a, "userId", ua, sizeof ua); attr(b, "userId", ub, sizeof ub);
    return strcmp(ua, ub) == 0 && strcmp(da, db) == 0;
}

static int find(doc_t *d, const char *el)
{
    for (int i = 0; i < d->n; i++) if (same_figure(d->el[i], el)) return i;
    return -1;
}

static int matches(const char *el, const search_t *s)
{
    char v[256];
    if (s->UserId && *s->UserId && (!attr(el, "userId", v, sizeof v) || strcmp(v, s->UserId))) return 0;
    if (s->DrawId && (!attr(el, "drawId", v, sizeof v) || strtoul(v, NULL, 10) != s->DrawId)) return 0;
    if (s->Sequence > 0 && (!attr(el, "seq", v, sizeof v) || atoi(v) != s->Sequence)) return 0;
    if (s->Mode > 0 && (!attr(el, "mode", v, sizeof v) || atoi(v) != s->Mode)) return 0;
    return 1;
}

static char *to_xml(doc_t *d)
{
    size_t len = strlen(d->root_open) + strlen(d->root_close) + 1;
    for (int i = 0; i < d->n; i++) len += strlen(d->el[i]);
    char *x = malloc(len), *o = x;
    o = stpcpy(o, d->root_open);
    for (int i = 0; i < d->n; i++) o = stpcpy(o, d->el[i]);
    stpcpy(o, d->root_close);
    return x;
}

/* the first element's name in xml (after any declaration) */
static void root_name(const char *xml, char *out, size_t size)
{
    const char *p = xml;
    while ((p = strchr(p, '<')) != NULL && (p[1] == '?' || p[1] == '!')) p = tag_end(p);
    size_t n = 0;
    if (p) for (p++; p[n] && !strchr(" \t\r\n/>", p[n]); n++);
    snprintf(out, size, "%.*s", (int)n, p ? p : "");
}

/* xml is a page document (same root as d: its figures are merged) or one figure on its own */
static int update(doc_t *d, const char *xml, int replace)
{
    char **list = NULL; int n = 0, ok;
    char mine[128], theirs[128];
    root_name(d->root_open, mine, sizeof mine);
    root_name(xml, theirs, sizeof theirs);
    if (strcmp(mine, theirs) == 0) ok = parse(xml, &list, &n, NULL, NULL);
    else {
        const char *p = strchr(xml, '<');
        const char *e = p ? element_end(p) : NULL;
        ok = e != NULL;
        if (ok) { list = malloc(sizeof *list); list[0] = dupn(p, e - p); n = 1; }
    }
    for (int i = 0; i < n; i++) {
        int at = find(d, list[i]);
        if (at < 0) insert(d, d->n, list[i]);
        else if (replace) { free(d->el[at]); d->el[at] = list[i]; }
        else free(list[i]);
    }
    free(list);
    return ok;
}

static char *read_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END); long n = ftell(f); fseek(f, 0, SEEK_SET);
    char *b = malloc(n + 1);
    n = (long)fread(b, 1, n, f); b[n] = 0; fclose(f);
    return b;
}

/* copies s into the caller's StringBuilder buffer (marshalled as char**) */
static void out(char **sb, const char *s) { if (sb && *sb) strcpy(*sb, s); }

int CreateDrawXmlControl(void)
{
    pthread_mutex_lock(&lock);
    int id = 0;
    for (int i = 1; i < MAXDOC; i++) if (!docs[i].used) { id = i; break; }
    if (id) { memset(&docs[id], 0, sizeof docs[id]); docs[id].used = 1; reset(&docs[id]); }
    pthread_mutex_unlock(&lock);
    return id;
}

int DestroyDrawXmlControl(int id)
{
    pthread_mutex_lock(&lock);
    doc_t *d = get(id);
    if (d) { clear(d); free(d->el); free(d->root_open); free(d->root_close); memset(d, 0, sizeof *d); }
    pthread_mutex_unlock(&lock);
    return d != NULL;
}

int LoadXml(int id, const char *xml)
{
    pthread_mutex_lock(&lock);
    doc_t *d = get(id); int ok = 0;
    if (d && xml) {
        char **list = NULL; int n = 0; char *ro = NULL, *rc = NULL;
        ok = parse(xml, &list, &n, &ro, &rc);
        if (ok) { clear(d); free(d->root_open); free(d->root_close); d->root_open = ro; d->root_close = rc; for (int i = 0; i < n; i++) insert(d, d->n, list[i]); }
        else { for (int i = 0; i < n; i++) free(list[i]); free(ro); free(rc); }
        free(list);
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

int Load(int id, const char *path)
{
    char *x = path ? read_file(path) : NULL;
    int ok = x ? LoadXml(id, x) : 0;
    free(x);
    return ok;
}

int Save(int id, const char *path)
{
    pthread_mutex_lock(&lock);
    doc_t *d = get(id); int ok = 0;
    if (d && path) {
        char *x = to_xml(d);
        FILE *f = fopen(path, "wb");
        if (f) { ok = fputs(x, f) >= 0; fclose(f); }
        free(x);
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

int GetXmlLength(int id)
{
    pthread_mutex_lock(&lock);
    doc_t *d = get(id); int n = 0;
    if (d) { char *x = to_xml(d); n = (int)strlen(x); free(x); }
    pthread_mutex_unlock(&lock);
    return n;
}

void GetXml(int id, char **sb)
{
    pthread_mutex_lock(&lock);
    doc_t *d = get(id);
    if (d) { char *x = to_xml(d); out(sb, x); free(x); }
    pthread_mutex_unlock(&lock);
}

int UpdateDrawElementXml(int id, const char *xml, int replace)
{
    pthread_mutex_lock(&lock);
    doc_t *d = get(id);
    int ok = d && xml ? update(d, xml, replace) : 0;
    pthread_mutex_unlock(&lock);
    return ok;
}

int UpdateDrawElement(int id, const char *path, int replace)
{
    char *x = path ? read_file(path) : NULL;
    int ok = x ? UpdateDrawElementXml(id, x, replace) : 0;
    free(x);
    return ok;
}

int DeleteDrawElement(int id, search_t s)
{
    pthread_mutex_lock(&lock);
    doc_t *d = get(id); int n = 0;
    if (d) for (int i = d->n - 1; i >= 0; i--) if (matches(d->el[i], &s)) { free(take(d, i)); n++; }
    pthread_mutex_unlock(&lock);
    return n > 0;
}

int GetDrawElementCount(int id, search_t s)
{
    pthread_mutex_lock(&lock);
    doc_t *d = get(id); int n = 0;
    if (d) for (int i = 0; i < d->n; i++) if (matches(d->el[i], &s)) n++;
    pthread_mutex_unlock(&lock);
    return n;
}

int SearchDrawElement(int id, search_t s, char **sb)
{
    pthread_mutex_lock(&lock);
    doc_t *d = get(id); int n = 0;
    if (d) {
        doc_t r = { .root_open = d->root_open, .root_close = d->root_close };
        for (int i = 0; i < d->n; i++) if (matches(d->el[i], &s)) insert(&r, r.n, d->el[i]), n++;
        char *x = to_xml(&r); out(sb, x); free(x); free(r.el);
    }
    pthread_mutex_unlock(&lock);
    return n > 0;
}

int DeleteAllElement(int id)
{
    pthread_mutex_lock(&lock);
    doc_t *d = get(id);
    if (d) clear(d);
    pthread_mutex_unlock(&lock);
    return d != NULL;
}

/* the document with append's figures merged in (the stored document is left as it is) */
int MargeDrawElement(int id, const char *append, const char *userid, char **sb)
{
    pthread_mutex_lock(&lock);
    doc_t *d = get(id); int ok = 0;
    if (d && append) {
        doc_t m = { .root_open = strdup(d->root_open), .root_close = strdup(d->root_close) };
        for (int i = 0; i < d->n; i++) insert(&m, m.n, strdup(d->el[i]));
        ok = update(&m, append, 1);
        char *x = to_xml(&m); out(sb, x); free(x);
        clear(&m); free(m.el); free(m.root_open); free(m.root_close);
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

/* MoveType: 0 Top (drawn last), 1 Upper (one later), 2 Lower (one earlier), 3 Bottom (first) */
int MoveDrawElement(int id, const char *xml, int type)
{
    pthread_mutex_lock(&lock);
    doc_t *d = get(id); int ok = 0;
    char **list = NULL; int n = 0;
    if (d && xml) {
        const char *e = element_end(xml);
        if (e) { list = malloc(sizeof *list); list[0] = dupn(xml, e - xml); n = 1; }
        int at = n ? find(d, list[0]) : -1;
        if (at < 0 && n) { free(list[0]); n = 0; free(list); list = NULL; parse(xml, &list, &n, NULL, NULL); at = n ? find(d, list[0]) : -1; }
        if (at >= 0) {
            char *el = take(d, at);
            int to = type == 0 ? d->n : type == 1 ? (at + 1 > d->n ? d->n : at + 1) : type == 2 ? (at > 0 ? at - 1 : 0) : 0;
            insert(d, to, el);
            ok = 1;
        }
        for (int i = 0; i < n; i++) free(list[i]);
        free(list);
    }
    pthread_mutex_unlock(&lock);
    return ok;
}
