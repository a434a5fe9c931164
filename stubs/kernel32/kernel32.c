/*
 * Stand-in for the INI functions of the Windows kernel32 library (stubs/kernel32), which Mono on
 * Linux does not have. The build compiles it into libkernel32.so beside each program and test
 * assembly, where Mono's DllImport("kernel32") finds it: the W forms for imports with
 * CharSet.Unicode (UTF-16 strings), the A form for the ANSI import (UTF-8 strings).
 *
 * Files are UTF-8 text of "[section]" and "key=value" lines. Section and key names match without
 * regard to ASCII case. Backslashes in a path are taken as directory separators.
 *   WritePrivateProfileString: creates the file, section and key as needed; a null key deletes
 *     the section, a null value deletes the key.
 *   GetPrivateProfileString: copies the value (or the default) and returns the number of
 *     characters copied; a null key lists the section's key names, each ending in NUL, followed
 *     by one more NUL.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { char **line; size_t count; } Ini;

static char *utf16_to_utf8(const uint16_t *s)
{
    if (!s) return NULL;
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(n * 3 + 1), *p = out;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) *p++ = c;
        else if (c < 0x800) { *p++ = 0xC0 | c >> 6; *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | c >> 12; *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | c >> 18; *p++ = 0x80 | (c >> 12 & 0x3F); *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return out;
}

/* Decodes one UTF-8 character at *s into UTF-16 units (1 or 2) and advances *s. */
static int utf8_next(const unsigned char **s, uint16_t unit[2])
{
    const unsigned char *p = *s;
    uint32_t c = *p++;
    int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
    if (more) c &= 0x3F >> more;
    while (more-- && (*p & 0xC0) == 0x80) c = c << 6 | (*p++ & 0x3F);
    *s = p;
    if (c >= 0x10000) { c -= 0x10000; unit[0] = 0xD800 + (c >> 10); unit[1] = 0xDC00 + (c & 0x3FF); return 2; }
    unit[0] = c;
    return 1;
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

static char *unix_path(const char *file)
{
    char *path = strdup(file);
    for (char *p = path; *p; p++) if (*p == '\\') *p = '/';
    return path;
}

static void ini_load(Ini *ini, const char *path)
{
    ini->line = NULL;
    ini->count = 0;
    FILE *f = fopen(path, "r");
    if (!f) return;
    char *buf = NULL;
    size_t cap = 0;
    ssize_t len;
    while ((len = getline(&buf, &cap, f)) >= 0) {
        while (len > 0 && (buf[len - 1] == '\n' || buf[len - 1] == '\r')) buf[--len] = 0;
        ini->line = realloc(ini->line, (ini->count + 1) * sizeof(char *));
        ini->line[ini->count++] = strdup(buf);
    }
    free(buf);
    fclose(f);
}

static int ini_save(Ini *ini, const char *path)
{
    FILE *f = fopen(path, "w");
    if (!f) return 0;
    for (size_t i = 0; i < ini->count; i++) fprintf(f, "%s\n", ini->line[i]);
    return fclose(f) == 0;
}

static void ini_free(Ini *ini)
{
    for (size_t i = 0; i < ini->count; i++) free(ini->line[i]);
    free(ini->line);
}

/* Name of the section a "[name]" line opens, in buf; NULL for any other line. */
static char *section_of(const char *line, char *buf, size_t size)
{
    snprintf(buf, size, "%s", line);
    char *s = trim(buf), *end = strchr(s, ']');
    if (*s != '[' || !end) return NULL;
    *end = 0;
    return trim(s + 1);
}

/* Splits a "key=value" line in buf; returns the key and sets *value, or NULL. */
static char *key_of(const char *line, char *buf, size_t size, char **value)
{
    snprintf(buf, size, "%s", line);
    char *s = trim(buf), *eq = strchr(s, '=');
    if (*s == ';' || *s == '[' || !eq) return NULL;
    *eq = 0;
    *value = trim(eq + 1);
    return trim(s);
}

/* Index of the "[section]" line, or -1; *end is set to the index after the section's last line. */
static long find_section(Ini *ini, const char *section, size_t *end)
{
    char buf[4096];
    long start = -1;
    for (size_t i = 0; i < ini->count; i++) {
        char *name = section_of(ini->line[i], buf, sizeof buf);
        if (!name) continue;
        if (start >= 0) { *end = i; return start; }
        if (strcasecmp(name, section) == 0) start = i;
    }
    *end = ini->count;
    return start;
}

/* Index of key's line in the section between start and end, or -1; *value points into buf. */
static long find_key(Ini *ini, long start, size_t end, const char *key, char *buf, size_t size, char **value)
{
    for (size_t i = start + 1; start >= 0 && i < end; i++) {
        char *k = key_of(ini->line[i], buf, size, value);
        if (k && strcasecmp(k, key) == 0) return i;
    }
    return -1;
}

static void remove_lines(Ini *ini, size_t from, size_t n)
{
    for (size_t i = from; i < from + n; i++) free(ini->line[i]);
    memmove(ini->line + from, ini->line + from + n, (ini->count - from - n) * sizeof(char *));
    ini->count -= n;
}

static void insert_line(Ini *ini, size_t at, char *text)
{
    ini->line = realloc(ini->line, (ini->count + 1) * sizeof(char *));
    memmove(ini->line + at + 1, ini->line + at, (ini->count - at) * sizeof(char *));
    ini->line[at] = text;
    ini->count++;
}

static int write_profile(const char *section, const char *key, const char *value, const char *file)
{
    if (!section || !file) return 0;
    char *path = unix_path(file), buf[4096], *v;
    Ini ini;
    ini_load(&ini, path);
    size_t end;
    long start = find_section(&ini, section, &end);
    if (!key) {
        if (start >= 0) remove_lines(&ini, start, end - start);
    } else {
        long at = find_key(&ini, start, end, key, buf, sizeof buf, &v);
        char *text = NULL;
        if (value) {
            text = malloc(strlen(key) + strlen(value) + 2);
            sprintf(text, "%s=%s", key, value);
        }
        if (at >= 0 && text) { free(ini.line[at]); ini.line[at] = text; }
        else if (at >= 0) remove_lines(&ini, at, 1);
        else if (text && start >= 0) {
            while (end > (size_t)start + 1 && strspn(ini.line[end - 1], " \t") == strlen(ini.line[end - 1])) end--;
            insert_line(&ini, end, text);
        } else if (text) {
            char *head = malloc(strlen(section) + 3);
            sprintf(head, "[%s]", section);
            insert_line(&ini, ini.count, head);
            insert_line(&ini, ini.count, text);
        }
    }
    int ok = ini_save(&ini, path);
    ini_free(&ini);
    free(path);
    return ok;
}

/* The value of key (or the NUL-separated key names when key is NULL) as UTF-8, in a new string
 * whose length is *len; NULL when the section or key is missing. */
static char *read_profile(const char *section, const char *key, const char *file, size_t *len)
{
    if (!section || !file) return NULL;
    char *path = unix_path(file), buf[4096], *v, *result = NULL;
    Ini ini;
    ini_load(&ini, path);
    size_t end, used = 0;
    long start = find_section(&ini, section, &end);
    if (key && find_key(&ini, start, end, key, buf, sizeof buf, &v) >= 0) {
        result = strdup(v);
        used = strlen(v);
    }
    for (size_t i = start + 1; !key && start >= 0 && i < end; i++) {
        char *k = key_of(ini.line[i], buf, sizeof buf, &v);
        if (!k) continue;
        result = realloc(result, used + strlen(k) + 1);
        memcpy(result + used, k, strlen(k) + 1);
        used += strlen(k) + 1;
    }
    ini_free(&ini);
    free(path);
    *len = used;
    return result;
}

long WritePrivateProfileStringW(const uint16_t *section, const uint16_t *key, const uint16_t *value, const uint16_t *file)
{
    char *s = utf16_to_utf8(section), *k = utf16_to_utf8(key), *v = utf16_to_utf8(value), *f = utf16_to_utf8(file);
    int ok = write_profile(s, k, v, f);
    free(s); free(k); free(v); free(f);
    return ok;
}

uint32_t GetPrivateProfileStringW(const uint16_t *section, const uint16_t *key, const uint16_t *def, uint16_t *out, uint32_t size, const uint16_t *file)
{
    if (!out || size == 0) return 0;
    char *s = utf16_to_utf8(section), *k = utf16_to_utf8(key), *f = utf16_to_utf8(file);
    size_t len;
    char *text = read_profile(s, k, f, &len);
    if (!text && key) { text = def ? utf16_to_utf8(def) : strdup(""); len = strlen(text); }
    uint32_t n = 0;
    uint16_t unit[2];
    for (const unsigned char *p = (const unsigned char *)text, *e = p + len; text && p < e && n + 1 < size;) {
        int count = *p ? utf8_next(&p, unit) : (p++, unit[0] = 0, 1);
        if (n + count >= size) break;
        for (int i = 0; i < count; i++) out[n++] = unit[i];
    }
    out[n] = 0;
    if (!key && n + 1 < size) out[n + 1] = 0;
    free(s); free(k); free(f); free(text);
    return n;
}

uint32_t GetPrivateProfileStringA(const char *section, const char *key, const char *def, char *out, uint32_t size, const char *file)
{
    if (!out || size == 0) return 0;
    size_t len;
    char *text = read_profile(section, key, file, &len);
    if (!text && key) { text = strdup(def ? def : ""); len = strlen(text); }
    uint32_t n = len < size - 1 ? (uint32_t)len : size - 1;
    if (!key && len > n && n > 0) n--;
    if (text) memcpy(out, text, n);
    out[n] = 0;
    if (!key && n + 1 < size) out[n + 1] = 0;
    free(text);
    return n;
}
