/* Stand-in for the profile (INI file) calls of KERNEL32.DLL that VelviBex's IniFile makes
   (003 Common/GeneralData.cs): GetPrivateProfileString and WritePrivateProfileString, with
   Windows' rules: section and key names match without regard to case, values lose the blanks
   around them and one pair of enclosing quotes, a NULL section or key lists the names (each
   ended by a NUL, the list by a second NUL), writing a NULL string deletes the key and a NULL
   key the section, writing creates the file. Backslashes in the path are folder separators. */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_LINES 4096

typedef struct { char *line[MAX_LINES]; int n; } ini_t;

static void unix_path(const char *in, char *out, size_t size)
{
    size_t i;
    for (i = 0; in[i] && i + 1 < size; i++)
        out[i] = in[i] == '\\' ? '/' : in[i];
    out[i] = 0;
}

static void load(const char *file, ini_t *ini)
{
    char path[4096], buf[4096];
    FILE *f;
    ini->n = 0;
    unix_path(file, path, sizeof path);
    if (!(f = fopen(path, "r")))
        return;
    while (ini->n < MAX_LINES && fgets(buf, sizeof buf, f)) {
        buf[strcspn(buf, "\r\n")] = 0;
        ini->line[ini->n++] = strdup(buf);
    }
    fclose(f);
}

static void release(ini_t *ini)
{
    for (int i = 0; i < ini->n; i++)
        free(ini->line[i]);
    ini->n = 0;
}

/* Copies s[0..len) trimmed of blanks into out. */
static void trim(const char *s, size_t len, char *out, size_t size)
{
    while (len && isspace((unsigned char)*s)) s++, len--;
    while (len && isspace((unsigned char)s[len - 1])) len--;
    if (len >= size) len = size - 1;
    memcpy(out, s, len);
    out[len] = 0;
}

/* The section name of a "[name]" line, or -1. */
static int section_of(const char *line, char *name, size_t size)
{
    const char *a = strchr(line, '['), *b;
    if (!a || (b = strchr(a, ']')) == 0)
        return -1;
    for (const char *p = line; p < a; p++)
        if (!isspace((unsigned char)*p)) return -1;
    trim(a + 1, (size_t)(b - a - 1), name, size);
    return 0;
}

/* The key of a "key=value" line (value pointer in *value), or -1. */
static int key_of(const char *line, char *key, size_t size, const char **value)
{
    const char *eq = strchr(line, '=');
    if (!eq || line[0] == ';')
        return -1;
    trim(line, (size_t)(eq - line), key, size);
    *value = eq + 1;
    return 0;
}

/* Index of the section's header line, or -1. */
static int find_section(ini_t *ini, const char *app)
{
    char name[1024];
    for (int i = 0; i < ini->n; i++)
        if (section_of(ini->line[i], name, sizeof name) == 0 && strcasecmp(name, app) == 0)
            return i;
    return -1;
}

/* Index of the line after the section's last line. */
static int section_end(ini_t *ini, int start)
{
    char name[1024];
    int i = start + 1;
    while (i < ini->n && section_of(ini->line[i], name, sizeof name) != 0)
        i++;
    return i;
}

static int find_key(ini_t *ini, int start, const char *key, const char **value)
{
    char name[1024];
    int end = section_end(ini, start);
    for (int i = start + 1; i < end; i++)
        if (key_of(ini->line[i], name, sizeof name, value) == 0 && strcasecmp(name, key) == 0)
            return i;
    return -1;
}

/* Appends s and its NUL to the name list in out; 0 when it no longer fits. */
static int add_name(char *out, uint32_t size, uint32_t *len, const char *s)
{
    size_t l = strlen(s);
    if (*len + l + 2 > size)
        return 0;
    memcpy(out + *len, s, l + 1);
    *len += (uint32_t)l + 1;
    return 1;
}

uint32_t GetPrivateProfileString(const char *app, const char *key, const char *def,
                                 char *out, uint32_t size, const char *file)
{
    ini_t ini;
    char name[1024], val[4096];
    const char *value = 0;
    uint32_t len = 0;
    int s;
    if (!out || size == 0)
        return 0;
    load(file, &ini);
    if (!app || !key) {
        /* The names of the sections, or of the section's keys. */
        s = app ? find_section(&ini, app) : -1;
        int from = app ? s + 1 : 0, to = app ? (s < 0 ? 0 : section_end(&ini, s)) : ini.n;
        for (int i = from; i < to; i++) {
            if (app ? key_of(ini.line[i], name, sizeof name, &value) != 0
                    : section_of(ini.line[i], name, sizeof name) != 0)
                continue;
            if (!add_name(out, size, &len, name))
                break;
        }
        out[len] = 0;
        if (size > 1 && len == 0) out[1] = 0;
        release(&ini);
        return len;
    }
    s = find_section(&ini, app);
    if (s >= 0 && find_key(&ini, s, key, &value) >= 0) {
        trim(value, strlen(value), val, sizeof val);
        size_t l = strlen(val);
        if (l >= 2 && (val[0] == '"' || val[0] == '\'') && val[l - 1] == val[0]) {
            memmove(val, val + 1, l - 2);
            val[l - 2] = 0;
        }
    } else {
        trim(def ? def : "", strlen(def ? def : ""), val, sizeof val);
    }
    len = (uint32_t)strlen(val);
    if (len >= size) len = size - 1;
    memcpy(out, val, len);
    out[len] = 0;
    release(&ini);
    return len;
}

uint32_t WritePrivateProfileString(const char *app, const char *key, const char *str,
                                   const char *file)
{
    ini_t ini;
    char path[4096], buf[8192];
    const char *value;
    int s, k, i;
    FILE *f;
    if (!app)
        return 0;
    load(file, &ini);
    s = find_section(&ini, app);
    if (!key) {
        /* Delete the whole section. */
        if (s >= 0) {
            int end = section_end(&ini, s);
            for (i = s; i < end; i++) free(ini.line[i]);
            memmove(ini.line + s, ini.line + end, (size_t)(ini.n - end) * sizeof(char *));
            ini.n -= end - s;
        }
    } else if (!str) {
        if (s >= 0 && (k = find_key(&ini, s, key, &value)) >= 0) {
            free(ini.line[k]);
            memmove(ini.line + k, ini.line + k + 1, (size_t)(ini.n - k - 1) * sizeof(char *));
            ini.n--;
        }
    } else {
        snprintf(buf, sizeof buf, "%s=%s", key, str);
        if (s >= 0 && (k = find_key(&ini, s, key, &value)) >= 0) {
            free(ini.line[k]);
            ini.line[k] = strdup(buf);
        } else if (ini.n + 2 <= MAX_LINES) {
            if (s < 0) {
                snprintf(path, sizeof path, "[%s]", app);
                ini.line[ini.n++] = strdup(path);
                s = ini.n - 1;
            }
            /* After the section's last key, before its trailing blank lines. */
            int at = section_end(&ini, s);
            while (at > s + 1 && ini.line[at - 1][0] == 0) at--;
            memmove(ini.line + at + 1, ini.line + at, (size_t)(ini.n - at) * sizeof(char *));
            ini.line[at] = strdup(buf);
            ini.n++;
        }
    }
    unix_path(file, path, sizeof path);
    if (!(f = fopen(path, "w"))) {
        release(&ini);
        return 0;
    }
    for (i = 0; i < ini.n; i++)
        fprintf(f, "%s\r\n", ini.line[i]);
    fclose(f);
    release(&ini);
    return 1;
}
