/* Stand-in for the six KERNEL32 private-profile (INI) functions that IniFile calls; Windows has
 * them, Mono does not. Built by the project's build as libkernel32profile.so beside the exe and
 * mapped for KERNEL32.DLL by a dllmap in src/App.config.
 *
 * Rules: "[name]" starts a section, ';' starts a comment line, the first '=' splits key and
 * value, names compare ASCII case-insensitively, lines before the first header are ignored.
 * Every call re-reads the file; writes rewrite it in place with "\n" endings, keeping all
 * other lines and their order. */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

typedef struct { char *buf; char **ln; int n; } Ini;

static int isws(char c) { return c == ' ' || c == '\t'; }
static char lower(char c) { return c >= 'A' && c <= 'Z' ? c + 32 : c; }

/* Trim [s,e) of spaces/tabs; returns the new start and sets *len. */
static char *trim(char *s, char *e, int *len)
{
    while (s < e && isws(*s)) s++;
    while (e > s && isws(e[-1])) e--;
    *len = (int)(e - s);
    return s;
}

/* Does a[0..alen) equal the trimmed NUL-terminated b, ignoring ASCII case? */
static int eq(const char *a, int alen, const char *b)
{
    int blen;
    b = trim((char *)b, (char *)b + strlen(b), &blen);
    if (alen != blen) return 0;
    for (int i = 0; i < alen; i++)
        if (lower(a[i]) != lower(b[i])) return 0;
    return 1;
}

static int header(char *l, char **name, int *len)
{
    while (isws(*l)) l++;
    if (*l != '[') return 0;
    char *e = strchr(++l, ']');
    *name = trim(l, e ? e : l + strlen(l), len);
    return 1;
}

static int keyval(char *l, char **k, int *klen, char **v, int *vlen)
{
    while (isws(*l)) l++;
    char *e = strchr(l, '=');
    if (*l == ';' || *l == '[' || !e) return 0;
    *k = trim(l, e, klen);
    *v = trim(e + 1, e + 1 + strlen(e + 1), vlen);
    return 1;
}

/* Missing (or NULL) file = empty, returns 0; unreadable = -1. */
static int load(const char *file, Ini *f)
{
    size_t len = 0, cap = 0, got;
    f->buf = NULL; f->ln = NULL; f->n = 0;
    if (!file) return 0;
    FILE *fp = fopen(file, "rb");
    if (!fp) return errno == ENOENT ? 0 : -1;
    do {
        char *nb = realloc(f->buf, cap = cap * 2 + 4096);
        if (!nb) { fclose(fp); return -1; }
        f->buf = nb;
        len += got = fread(f->buf + len, 1, cap - len - 1, fp);
    } while (got && !ferror(fp));
    int bad = ferror(fp);
    fclose(fp);
    if (bad) return -1;
    f->buf[len] = 0;
    int lines = 1;
    for (size_t i = 0; i < len; i++) lines += f->buf[i] == '\n';
    if (!(f->ln = malloc(lines * sizeof *f->ln))) return -1;
    for (char *p = f->buf, *end = f->buf + len, *q; p < end; p = q + 1) {
        if (!(q = memchr(p, '\n', end - p))) q = end;
        *q = 0;
        if (q > p && q[-1] == '\r') q[-1] = 0;
        f->ln[f->n++] = p;
    }
    return 0;
}

static void unload(Ini *f) { free(f->buf); free(f->ln); }

/* Returns the header line of the first section named app, or -1. *end = line after the section,
 * *last = its last non-blank line, *k = the line of key in it (or -1). */
static int find(Ini *f, const char *app, const char *key, int *end, int *last, int *k)
{
    int s = -1, len, klen, vlen;
    char *nm, *kp, *vp;
    *end = f->n; *last = *k = -1;
    for (int i = 0; i < f->n; i++) {
        if (header(f->ln[i], &nm, &len)) {
            if (s >= 0) { *end = i; break; }
            if (eq(nm, len, app)) s = *last = i;
        } else if (s >= 0) {
            if (f->ln[i][strspn(f->ln[i], " \t")]) *last = i;
            if (key && *k < 0 && keyval(f->ln[i], &kp, &klen, &vp, &vlen) && eq(kp, klen, key)) *k = i;
        }
    }
    return s;
}

/* Rewrites the file as lines [0,a), then the new text, then lines [b,n). */
static int store(const char *file, Ini *f, int a, int b, const char *hdr, const char *key,
                 const char *value, const char *lines)
{
    FILE *fp = fopen(file, "w");
    if (!fp) return 0;
    for (int i = 0; i < a; i++) fprintf(fp, "%s\n", f->ln[i]);
    if (hdr) fprintf(fp, "[%s]\n", hdr);
    if (key) fprintf(fp, "%s=%s\n", key, value);
    for (const char *p = lines; p && *p; p += strlen(p) + 1) fprintf(fp, "%s\n", p);
    for (int i = b; i < f->n; i++) fprintf(fp, "%s\n", f->ln[i]);
    int bad = ferror(fp);
    return !(fclose(fp) | bad);
}

/* key NULL and lines NULL: delete section; value NULL: delete key; lines: replace body. */
static int edit(const char *file, const char *app, const char *key, const char *value,
                const char *lines)
{
    Ini f;
    int end, last, k, r = 1;
    if (!file) return 0;
    if (load(file, &f) < 0) { unload(&f); return 0; }
    int s = find(&f, app, key, &end, &last, &k);
    if (lines) r = s >= 0 ? store(file, &f, s + 1, last + 1, NULL, NULL, NULL, lines)
                          : store(file, &f, f.n, f.n, app, NULL, NULL, lines);
    else if (!key) { if (s >= 0) r = store(file, &f, s, end, NULL, NULL, NULL, NULL); }
    else if (!value) { if (k >= 0) r = store(file, &f, k, k + 1, NULL, NULL, NULL, NULL); }
    else if (k >= 0) r = store(file, &f, k, k + 1, NULL, key, value, NULL);
    else if (s >= 0) r = store(file, &f, last + 1, last + 1, NULL, key, value, NULL);
    else r = store(file, &f, f.n, f.n, app, key, value, NULL);
    unload(&f);
    return r;
}

/* Appends s[0..len) and a NUL to a double-NUL list; *pos = -1 once it no longer fits. */
static void add(char *b, int size, int *pos, const char *s, int len)
{
    if (*pos < 0 || size < 2) return;
    if (*pos + len + 2 > size) {
        len = size - 2 - *pos;
        memcpy(b + *pos, s, len > 0 ? len : 0);
        b[size - 2] = b[size - 1] = 0;
        *pos = -1;
        return;
    }
    memcpy(b + *pos, s, len);
    b[*pos + len] = 0;
    *pos += len + 1;
}

/* Ends the list; returns bytes excluding the final NUL, or size - 2 if it was cut short. */
static int endlist(char *b, int size, int pos)
{
    if (size < 2) { if (size == 1) b[0] = 0; return 0; }
    if (pos < 0) return size - 2;
    b[pos] = 0;
    if (pos == 0) b[1] = 0;
    return pos;
}

EXPORT int GetPrivateProfileStringA(const char *app, const char *key, const char *def, char *buf,
                                    int size, const char *file)
{
    Ini f;
    int end, last, k, len, vlen, pos = 0, in = 0, r;
    char *nm, *v;
    if (!buf || size <= 0) return 0;
    if (load(file, &f) < 0) f.n = 0;
    if (!app || !key) {    /* list of section names, or of the keys of section app */
        for (int i = 0; i < f.n; i++) {
            if (header(f.ln[i], &nm, &len)) {
                if (!app) add(buf, size, &pos, nm, len);
                else in = eq(nm, len, app);
            } else if (in && keyval(f.ln[i], &nm, &len, &v, &vlen)) add(buf, size, &pos, nm, len);
        }
        r = endlist(buf, size, pos);
    } else {
        find(&f, app, key, &end, &last, &k);
        if (k >= 0) {
            keyval(f.ln[k], &nm, &len, &v, &vlen);
            if (vlen >= 2 && v[0] == '"' && v[vlen - 1] == '"') { v++; vlen -= 2; }
        } else {
            v = (char *)(def ? def : "");
            vlen = (int)strlen(v);
        }
        r = vlen < size ? vlen : size - 1;
        memcpy(buf, v, r);
        buf[r] = 0;
    }
    unload(&f);
    return r;
}

EXPORT int GetPrivateProfileSectionNamesA(char *buf, int size, const char *file)
{
    return GetPrivateProfileStringA(NULL, NULL, NULL, buf, size, file);
}

EXPORT int GetPrivateProfileSectionA(const char *app, char *buf, int size, const char *file)
{
    Ini f;
    int len, vlen, pos = 0, in = 0;
    char *nm, *v;
    if (!buf || size <= 0) return 0;
    if (load(file, &f) < 0 || !app) f.n = 0;
    for (int i = 0; i < f.n; i++) {
        if (header(f.ln[i], &nm, &len)) in = eq(nm, len, app);
        else if (in && keyval(f.ln[i], &nm, &len, &v, &vlen)) {
            nm[len] = '=';    /* rebuild "key=value" in place, without the spaces around '=' */
            memmove(nm + len + 1, v, vlen);
            add(buf, size, &pos, nm, len + 1 + vlen);
        }
    }
    unload(&f);
    return endlist(buf, size, pos);
}

EXPORT int GetPrivateProfileIntA(const char *app, const char *key, int def, const char *file)
{
    char b[64];
    unsigned n = 0;
    if (!app || !key || GetPrivateProfileStringA(app, key, "", b, sizeof b, file) == 0) return def;
    const char *p = b + (b[0] == '-' || b[0] == '+');
    while (*p >= '0' && *p <= '9') n = n * 10 + (unsigned)(*p++ - '0');
    return (int)(b[0] == '-' ? 0u - n : n);
}

EXPORT int WritePrivateProfileStringA(const char *app, const char *key, const char *value,
                                      const char *file)
{
    if (!app) return !key && !value;    /* all NULL = flush; nothing is cached */
    return edit(file, app, key, value, NULL);
}

EXPORT int WritePrivateProfileSectionA(const char *app, const char *lines, const char *file)
{
    if (!app) return 0;
    return edit(file, app, NULL, NULL, lines);
}
