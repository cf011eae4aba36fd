/* Stand-in for DtermDictionary.dll (the string tables read by 013 MessageUtil).
 * CDtermSetDefaultDictionaryFlieA loads "key=value" lines from the main file, then from the
 * fallback file for keys the main one lacks; lookups answer from them. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { char *key, *value; } entry;
static entry *table; static int count, cap;

static const char *find(const char *key)
{
    for (int i = 0; i < count; i++) if (strcmp(table[i].key, key) == 0) return table[i].value;
    return NULL;
}

static void load(const char *file)
{
    FILE *f = fopen(file, "r");
    char line[8192];
    if (!f) return;
    while (fgets(line, sizeof line, f)) {
        char *eq = strchr(line, '=');
        if (!eq || line[0] == '#') continue;
        *eq = 0;
        char *v = eq + 1; size_t n = strlen(v);
        while (n && (v[n - 1] == '\n' || v[n - 1] == '\r')) v[--n] = 0;
        if (find(line)) continue;
        if (count == cap) { cap = cap ? cap * 2 : 256; table = realloc(table, cap * sizeof *table); }
        table[count].key = strdup(line);
        /* "\n" in a value stands for a line break */
        char *o = strdup(v), *w = o;
        for (char *r = v; *r; r++) { if (r[0] == '\\' && r[1] == 'n') { *w++ = '\n'; r++; } else *w++ = *r; }
        *w = 0;
        table[count++].value = o;
    }
    fclose(f);
}

int CDtermSetDefaultDictionaryFlieA(const char *file, const char *fallback)
{
    for (int i = 0; i < count; i++) { free(table[i].key); free(table[i].value); }
    count = 0;
    load(file);
    if (fallback) load(fallback);
    return count > 0 ? 0 : -1;
}

int CDtermDictIsAvailA(const char *key) { return key && find(key) ? 1 : 0; }

const char *CDtermDictLookupA(const char *key) { const char *v = key ? find(key) : NULL; return v ? v : ""; }
