/* Stand-in for KERNEL32.DLL under Mono, for 003 and 001 (VelviBex.exe.config and
   SelviNor.dll.config map their kernel32 here; see README.md, "Stand-ins").
   The profile (INI file) calls that VelviBex's IniFile makes (003 Common/GeneralData.cs):
   GetPrivateProfileString and WritePrivateProfileString, with Windows' rules: section and key
   names match without regard to case, values lose the blanks around them and one pair of
   enclosing quotes, a NULL section or key lists the names (each ended by a NUL, the list by a
   second NUL), writing a NULL string deletes the key and a NULL key the section, writing
   creates the file. Backslashes in the path are folder separators.
   The calls of 001 SelviNor, further down: LocalAlloc/LocalFree, LoadLibraryA/FreeLibrary and
   Sleep. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/mman.h>
#include <unistd.h>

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

/* 001 SelviNor: the ASPI request blocks and SelviNor's SRB buffers hold pointers in 32 bits (a
   4-byte buffer pointer at offset 16, casts through int), so LocalAlloc hands out memory below
   2 GB from an arena reserved there; LocalFree gives it back. LoadLibraryA("X.DLL") opens
   libx.so from the folder of this library, FreeLibrary closes it; Sleep waits in milliseconds. */
#define LOW_LIMIT 0x80000000u
#define ARENA_BASE 0x10000000u

static uint8_t *arena, *arena_top;
static uint32_t arena_size;
static uint8_t *free_list[32];           /* free blocks by size class (power of two) */
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* Reserves the arena from 256 MB up: 1.75 GB, up to 2 GB, or the largest half of it that is free. */
static int arena_init(void)
{
    for (uint32_t size = LOW_LIMIT - ARENA_BASE; size >= (16u << 20); size /= 2) {
        void *p = mmap((void *)(uintptr_t)ARENA_BASE, size, PROT_READ | PROT_WRITE,
                       MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE, -1, 0);
        if (p == MAP_FAILED)
            continue;
        if ((uintptr_t)p + size <= LOW_LIMIT) {
            arena = arena_top = p;
            arena_size = size;
            return 1;
        }
        munmap(p, size);
    }
    return 0;
}

/* Module.cs's AllocateMemory calls LocalAlloc with flags 0 and the byte count.
   A block is zeroed; its 16-byte header keeps the size class, and the free list link. */
void *LocalAlloc(uint32_t flags, uint32_t bytes)
{
    int c = 5;
    uint8_t *p = NULL;
    while (c < 31 && (1u << c) < (uint64_t)bytes + 16)
        c++;
    pthread_mutex_lock(&lock);
    if (free_list[c]) {
        p = free_list[c];
        free_list[c] = *(uint8_t **)(p + 8);
    } else if ((arena || arena_init()) && (uint64_t)(arena_top - arena) + (1u << c) <= arena_size) {
        p = arena_top;
        arena_top += 1u << c;
    }
    pthread_mutex_unlock(&lock);
    if (!p)
        return NULL;
    memset(p, 0, 1u << c);
    *(int *)p = c;
    return p + 16;
}

void *LocalFree(void *mem)
{
    if (mem) {
        uint8_t *p = (uint8_t *)mem - 16;
        pthread_mutex_lock(&lock);
        *(uint8_t **)(p + 8) = free_list[*(int *)p];
        free_list[*(int *)p] = p;
        pthread_mutex_unlock(&lock);
    }
    return NULL;
}

void *LoadLibraryA(const char *name)
{
    Dl_info self;
    char path[4096], base[256];
    const char *s = strrchr(name, '\\'), *dir_end;
    size_t n = 0;
    s = s ? s + 1 : name;
    while (s[n] && s[n] != '.' && n < sizeof base - 1) {
        base[n] = (char)tolower((unsigned char)s[n]);
        n++;
    }
    base[n] = 0;
    if (!dladdr((void *)LoadLibraryA, &self))
        return NULL;
    dir_end = strrchr(self.dli_fname, '/');
    snprintf(path, sizeof path, "%.*slib%s.so", dir_end ? (int)(dir_end - self.dli_fname + 1) : 0,
             self.dli_fname, base);
    return dlopen(path, RTLD_NOW);
}

int FreeLibrary(void *module)
{
    return dlclose(module) == 0;
}

void Sleep(uint32_t ms)
{
    usleep((useconds_t)ms * 1000);
}
