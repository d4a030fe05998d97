/* Stand-in for the KERNEL32 calls of 001 SelviNor under Mono (SelviNor.dll.config maps
   KERNEL32.dll here; see README.md, "Stand-ins").
   The ASPI request blocks and SelviNor's SRB buffers hold pointers in 32 bits (a 4-byte buffer
   pointer at offset 16, casts through int), so LocalAlloc hands out memory below 2 GB from an
   arena reserved there; LocalFree gives it back. LoadLibraryA("X.DLL") opens libx.so from the
   folder of this library, FreeLibrary closes it; Sleep waits in milliseconds. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/mman.h>
#include <unistd.h>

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

/* Module.cs declares LocalAlloc (as AllocateMemory) with the byte count as its only argument.
   A block is zeroed; its 16-byte header keeps the size class, and the free list link. */
void *LocalAlloc(uint32_t bytes)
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
