/* Stand-in for WNASPI32.DLL, the ASPI for Win32 layer (see README.md, "Stand-ins"). It answers
   GetASPI32SupportInfo and SendASPI32Command (host adapter inquiry, get device type, execute SCSI
   command, rescan) for the SCSI disks that the [SCSI<n>] sections of the rack file name
   (VELVIBEX_RACK, else rack.ini beside this library). Each disk keeps its blocks in a sparse
   image file that it creates, and keeps in memory its sense data, mode pages, counters, defect
   and self-test lists, and the blocks that read back uncorrectable (Uncorrectable= of the rack,
   and those written by WRITE LONG with a wrong ECC), and the two logs that the vendor LOG DUMP
   (E6h) hands out: the media log of its reassigned blocks and the event log of the commands that
   ended in a medium or hardware error. A command it does not know ends in CHECK
   CONDITION, ILLEGAL REQUEST, with autosense into the request block.
   The request blocks keep their 32-bit layout: the data buffer is a 4-byte pointer at offset 16. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

enum { SC_HA_INQUIRY = 0, SC_GET_DEV_TYPE = 1, SC_EXEC_SCSI_CMD = 2, SC_RESCAN_SCSI_BUS = 7 };
enum { SS_COMP = 0x01, SS_ERR = 0x04, SS_INVALID_CMD = 0x80, SS_INVALID_HA = 0x81,
       SS_NO_DEVICE = 0x82, SS_NO_ADAPTERS = 0xE8 };
enum { HASTAT_DO_DU = 0x12, GOOD = 0, CHECK_CONDITION = 2, OVERRUN = -1 };
enum { NO_SENSE = 0, NOT_READY = 2, MEDIUM_ERROR = 3, HARDWARE_ERROR = 4, ILLEGAL_REQUEST = 5,
       MISCOMPARE = 0xE };

#define MAX_DISKS 16
#define MAX_BAD 256
#define MAX_ECC 64
#define BUF_SIZE 65536
#define HEADS 4                /* geometry reported in mode page 4 and defect lists */
#define SECTORS 63
#define RPM 10000
#define TEMPERATURE 40         /* degrees C, the disk's and its reference (maximum) one */
#define TEMPERATURE_REF 60
#define NOTCHES 16             /* zones (notches) of the medium, each a run of whole cylinders */
#define NPAGES 7
#define NOTCH 6                /* index of the notch page */
#define SSB_MAX 64             /* entries of each LOG DUMP log; the oldest goes when it is full */
#define SSB_LEN 32

/* Mode pages: error recovery, format device, rigid disk geometry, caching, control,
   informational exceptions control, notch; the length includes the 2-byte page header. */
static const uint8_t page_code[NPAGES] = { 0x01, 0x03, 0x04, 0x08, 0x0A, 0x1C, 0x0C };
static const uint8_t page_len[NPAGES] = { 12, 24, 24, 20, 12, 12, 24 };

typedef struct { uint64_t lba; int pseudo; uint8_t ecc[MAX_ECC]; } bad_t;

typedef struct {
    int ha, target, lun, fd, stopped, starts, has_sense, nbad, nglist;
    char vendor[9], product[17], revision[5], serial[21], image[4096];
    uint64_t blocks, wwn, done[3], unc[3];       /* bytes and uncorrected errors: write, read, verify */
    uint64_t cmds[2];                            /* write and read commands */
    int nssb[2];
    uint8_t ssb[2][SSB_MAX][SSB_LEN];            /* LOG DUMP logs: media, event */
    uint32_t bsize, ecc;
    uint8_t sense[18];                           /* of the last CHECK CONDITION, until the next command */
    bad_t bad[MAX_BAD];
    uint64_t glist[MAX_BAD];
    uint8_t page[4][NPAGES][24];                 /* current, changeable, default, saved */
    uint8_t selftest[20][16];                    /* self-test results log, latest first */
    time_t born;
    uint8_t buffer[BUF_SIZE];
} disk_t;

static disk_t *disks[MAX_DISKS];
static int ndisks, nha;
static char rack_loaded[4096];
static time_t rack_mtime;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static uint64_t get_be(const uint8_t *p, int n) { uint64_t v = 0; while (n--) v = v << 8 | *p++; return v; }
static void put_be(uint8_t *p, int n, uint64_t v) { while (n--) { p[n] = (uint8_t)v; v >>= 8; } }
static void put_le(uint8_t *p, int n, uint64_t v) { while (n--) { *p++ = (uint8_t)v; v >>= 8; } }

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

static bad_t *find_bad(disk_t *d, uint64_t lba)
{
    for (int i = 0; i < d->nbad; i++)
        if (d->bad[i].lba == lba) return &d->bad[i];
    return NULL;
}

static void add_bad(disk_t *d, uint64_t lba, int pseudo, const uint8_t *ecc)
{
    bad_t *b = find_bad(d, lba);
    if (!b && d->nbad < MAX_BAD) b = &d->bad[d->nbad++];
    if (!b) return;
    b->lba = lba;
    b->pseudo = pseudo;
    memset(b->ecc, 0, MAX_ECC);
    if (ecc) memcpy(b->ecc, ecc, d->ecc);
}

static void drop_bad(disk_t *d, bad_t *b, int to_glist)
{
    if (to_glist && d->nglist < MAX_BAD) d->glist[d->nglist++] = b->lba;
    *b = d->bad[--d->nbad];
}

static uint64_t cylinders(disk_t *d) { return (d->blocks + HEADS * SECTORS - 1) / (HEADS * SECTORS); }

static uint32_t notches(disk_t *d) { return cylinders(d) < NOTCHES ? (uint32_t)cylinders(d) : NOTCHES; }

/* The boundaries of the notch page's active notch (the whole medium for notch 0): cylinder and
   head of its first and last track. */
static void notch_bounds(disk_t *d, uint8_t *p)
{
    uint64_t cyl = cylinders(d), n = get_be(p + 6, 2), z = notches(d);
    put_be(p + 8, 3, n ? (n - 1) * cyl / z : 0);
    p[11] = 0;
    put_be(p + 12, 3, (n ? n * cyl / z : cyl) - 1);
    p[15] = HEADS - 1;
}

static void pages_init(disk_t *d)
{
    uint8_t (*p)[24] = d->page[2], (*chg)[24] = d->page[1];
    uint64_t cyl = cylinders(d);
    for (int i = 0; i < NPAGES; i++) {
        p[i][0] = chg[i][0] = 0x80 | page_code[i];
        p[i][1] = chg[i][1] = page_len[i] - 2;
    }
    p[0][2] = 0xC0; p[0][3] = 8; p[0][8] = 8;    /* AWRE ARRE, read and write retry counts */
    chg[0][2] = chg[0][3] = chg[0][8] = 0xFF;
    put_be(p[1] + 10, 2, SECTORS); put_be(p[1] + 12, 2, d->bsize); put_be(p[1] + 14, 2, 1);
    p[1][20] = 0x40;
    put_be(p[2] + 2, 3, cyl); p[2][5] = HEADS; put_be(p[2] + 20, 2, RPM);
    p[3][2] = 0x04; chg[3][2] = 0x05;            /* WCE; WCE and RCD changeable */
    put_be(p[4] + 10, 2, d->blocks * d->bsize / 100000000 + 1);  /* extended self-test seconds */
    p[5][3] = 6; chg[5][2] = 0x08; chg[5][3] = 0x0F;             /* MRIE; DEXCPT and MRIE changeable */
    p[NOTCH][2] = 0x80; put_be(p[NOTCH] + 4, 2, notches(d));     /* ND, physical boundaries */
    chg[NOTCH][6] = chg[NOTCH][7] = 0xFF;                         /* the active notch */
    p[NOTCH][23] = 0x08;                                          /* page 3 is notched */
    notch_bounds(d, p[NOTCH]);
    memcpy(d->page[0], p, sizeof d->page[0]);
    memcpy(d->page[3], p, sizeof d->page[3]);
}

static void rack_path(char *out, size_t n)
{
    const char *env = getenv("VELVIBEX_RACK"), *e;
    Dl_info self;
    if (env && *env) { snprintf(out, n, "%s", env); return; }
    dladdr((void *)rack_path, &self);
    e = strrchr(self.dli_fname, '/');
    snprintf(out, n, "%.*srack.ini", e ? (int)(e - self.dli_fname + 1) : 0, self.dli_fname);
}

/* Reads the rack file again when its path changed, or (check_time) when it was modified. */
static void rack_load(int check_time)
{
    char path[4096], line[1024], *s, *eq, *key, *val, *tok;
    const char *dir_end;
    struct stat st;
    FILE *f;
    disk_t *d = NULL;

    rack_path(path, sizeof path);
    if (stat(path, &st) != 0) st.st_mtime = 0;
    if (!strcmp(path, rack_loaded) && (!check_time || st.st_mtime == rack_mtime)) return;
    for (int i = 0; i < ndisks; i++) { close(disks[i]->fd); free(disks[i]); }
    ndisks = nha = 0;
    snprintf(rack_loaded, sizeof rack_loaded, "%s", path);
    rack_mtime = st.st_mtime;
    if (!(f = fopen(path, "r"))) return;
    while (fgets(line, sizeof line, f)) {
        s = trim(line);
        if (*s == '[') {
            d = NULL;
            if (!strncasecmp(s, "[SCSI", 5) && isdigit((unsigned char)s[5]) && ndisks < MAX_DISKS) {
                d = disks[ndisks++] = calloc(1, sizeof(disk_t));
                d->bsize = 512;
                d->ecc = 30;
                snprintf(d->image, sizeof d->image, "scsi%d.img", atoi(s + 5));
            }
            continue;
        }
        if (!d || *s == ';' || *s == '#' || !(eq = strchr(s, '='))) continue;
        *eq = 0;
        key = trim(s);
        val = trim(eq + 1);
        if (!strcasecmp(key, "HostAdapter")) d->ha = atoi(val);
        else if (!strcasecmp(key, "Target")) d->target = atoi(val);
        else if (!strcasecmp(key, "Lun")) d->lun = atoi(val);
        else if (!strcasecmp(key, "Vendor")) snprintf(d->vendor, sizeof d->vendor, "%s", val);
        else if (!strcasecmp(key, "Product")) snprintf(d->product, sizeof d->product, "%s", val);
        else if (!strcasecmp(key, "Revision")) snprintf(d->revision, sizeof d->revision, "%s", val);
        else if (!strcasecmp(key, "Serial")) snprintf(d->serial, sizeof d->serial, "%s", val);
        else if (!strcasecmp(key, "Blocks")) d->blocks = strtoull(val, NULL, 0);
        else if (!strcasecmp(key, "BlockSize")) d->bsize = (uint32_t)strtoul(val, NULL, 0);
        else if (!strcasecmp(key, "EccBytes")) d->ecc = (uint32_t)strtoul(val, NULL, 0);
        else if (!strcasecmp(key, "WWN")) d->wwn = strtoull(val, NULL, 16);
        else if (!strcasecmp(key, "Image")) snprintf(d->image, sizeof d->image, "%s", val);
        else if (!strcasecmp(key, "Uncorrectable"))
            for (tok = strtok(val, ", "); tok; tok = strtok(NULL, ", "))
                add_bad(d, strtoull(tok, NULL, 0), 0, NULL);
    }
    fclose(f);
    dir_end = strrchr(path, '/');
    for (int i = 0; i < ndisks; i++) {
        d = disks[i];
        if (d->image[0] != '/') {
            snprintf(line, sizeof line, "%s", d->image);
            snprintf(d->image, sizeof d->image, "%.*s%s", dir_end ? (int)(dir_end - path + 1) : 0, path, line);
        }
        if (d->ecc > MAX_ECC) d->ecc = MAX_ECC;
        d->fd = d->blocks && d->bsize ? open(d->image, O_RDWR | O_CREAT, 0644) : -1;
        if (d->fd < 0 || fstat(d->fd, &st) != 0
            || ((uint64_t)st.st_size < d->blocks * d->bsize && ftruncate(d->fd, d->blocks * d->bsize) != 0)) {
            if (d->fd >= 0) close(d->fd);
            free(d);
            disks[i--] = disks[--ndisks];
            continue;
        }
        pages_init(d);
        d->born = time(NULL);
        if (d->ha + 1 > nha) nha = d->ha + 1;
    }
}

static disk_t *find_disk(int ha, int target, int lun)
{
    for (int i = 0; i < ndisks; i++)
        if (disks[i]->ha == ha && disks[i]->target == target && disks[i]->lun == lun) return disks[i];
    return NULL;
}

static void sense_fill(uint8_t *s, int key, int asc, int ascq, int valid, uint64_t info, int ili)
{
    memset(s, 0, 18);
    s[0] = 0x70 | (valid ? 0x80 : 0);
    s[2] = (uint8_t)key | (ili ? 0x20 : 0);
    put_be(s + 3, 4, info);
    s[7] = 10;
    s[12] = (uint8_t)asc;
    s[13] = (uint8_t)ascq;
}

static int check_info(disk_t *d, int key, int asc, int ascq, int valid, uint64_t info, int ili)
{
    sense_fill(d->sense, key, asc, ascq, valid, info, ili);
    d->has_sense = 1;
    return CHECK_CONDITION;
}

static int check(disk_t *d, int key, int asc, int ascq) { return check_info(d, key, asc, ascq, 0, 0, 0); }

static int data_in(const uint8_t *r, uint32_t n, uint32_t alloc, uint8_t *buf, uint32_t buflen)
{
    if (n > alloc) n = alloc;
    if (n > buflen) n = buflen;
    if (n) memcpy(buf, r, n);
    return GOOD;
}

static void ecc_of(disk_t *d, const uint8_t *data, uint8_t *ecc)
{
    uint32_t c = ~0u;
    for (uint32_t i = 0; i < d->bsize; i++) {
        c ^= data[i];
        for (int k = 0; k < 8; k++) c = c >> 1 ^ (0xEDB88320u & -(c & 1));
    }
    c = ~c;
    for (uint32_t i = 0; i < d->ecc; i++) ecc[i] = (uint8_t)(c >> (i % 4 * 8)) ^ (uint8_t)(i / 4);
}

/* Reads (kind 1) or verifies (kind 2, buf NULL) blocks; the first uncorrectable block ends the
   transfer with MEDIUM ERROR, UNRECOVERED READ ERROR and its LBA. */
static int read_blocks(disk_t *d, uint64_t lba, uint64_t count, uint8_t *buf, int kind)
{
    uint64_t n = count;
    for (int i = 0; i < d->nbad; i++)
        if (d->bad[i].lba >= lba && d->bad[i].lba - lba < n) n = d->bad[i].lba - lba;
    if (buf && n && pread(d->fd, buf, n * d->bsize, (off_t)(lba * d->bsize)) < 0)
        return check(d, HARDWARE_ERROR, 0x44, 0);
    d->done[kind] += n * d->bsize;
    if (n == count) return GOOD;
    d->unc[kind]++;
    return check_info(d, MEDIUM_ERROR, 0x11, 0, 1, lba + n, 0);
}

/* A new entry of a LOG DUMP log (0 media, 1 event) of the given type: the power-on time in 50 ms
   units, the temperature, the type (log version 0); the UEC stays 0, this disk has no such codes. */
static uint8_t *ssb_add(disk_t *d, int log, int type)
{
    uint8_t *e;
    if (d->nssb[log] == SSB_MAX) memmove(d->ssb[log][0], d->ssb[log][1], (SSB_MAX - 1) * SSB_LEN);
    else d->nssb[log]++;
    e = d->ssb[log][d->nssb[log] - 1];
    memset(e, 0, SSB_LEN);
    put_le(e, 4, (uint64_t)(time(NULL) - d->born) * 20);
    e[6] = TEMPERATURE;
    e[7] = (uint8_t)type;
    return e;
}

/* Writing a block gives it a good ECC again; a block of the medium that was uncorrectable is
   reassigned, into the grown defect list, and logged in the media log (type 1: the block, its
   cylinder, head and sector, the reassignments so far, one block). */
static int write_blocks(disk_t *d, uint64_t lba, uint64_t count, const uint8_t *buf)
{
    if (pwrite(d->fd, buf, count * d->bsize, (off_t)(lba * d->bsize)) < 0)
        return check(d, HARDWARE_ERROR, 0x44, 0);
    for (int i = d->nbad - 1; i >= 0; i--)
        if (d->bad[i].lba >= lba && d->bad[i].lba - lba < count) {
            uint64_t b = d->bad[i].lba;
            if (!d->bad[i].pseudo) {
                uint8_t *e = ssb_add(d, 0, 1);
                put_le(e + 8, 4, b);
                put_le(e + 12, 4, b / (HEADS * SECTORS));
                e[16] = (uint8_t)(b / SECTORS % HEADS);
                put_le(e + 18, 2, b % SECTORS);
                put_le(e + 24, 2, (uint64_t)d->nglist + 1);
                e[28] = e[29] = 1;
            }
            drop_bad(d, &d->bad[i], !d->bad[i].pseudo);
        }
    d->done[0] += count * d->bsize;
    return GOOD;
}

/* Short self-test: the first percent of the medium; extended: all of it. A block that reads back
   uncorrectable fails the read scan (segment 3). Foreground tests report a failure at once. */
static int self_test(disk_t *d, int code, int log)
{
    uint64_t end = code == 2 || code == 6 ? d->blocks : d->blocks / 100 + 1;
    bad_t *first = NULL;
    uint8_t *e = d->selftest[0];
    for (int i = 0; i < d->nbad; i++)
        if (d->bad[i].lba < end && (!first || d->bad[i].lba < first->lba)) first = &d->bad[i];
    if (log) {
        memmove(d->selftest[1], d->selftest[0], sizeof d->selftest - sizeof d->selftest[0]);
        memset(e, 0, 16);
        e[0] = (uint8_t)(code << 5 | (first ? 7 : 0));
        e[1] = first ? 3 : 0;
        put_be(e + 2, 2, (uint64_t)(time(NULL) - d->born) / 3600);
        put_be(e + 4, 8, first ? first->lba : ~0ull);
        if (first) { e[12] = MEDIUM_ERROR; e[13] = 0x11; }
    }
    return first && (code >= 5 || !log) ? check(d, HARDWARE_ERROR, 0x3E, 0x03) : GOOD;
}

static void log_param(uint8_t *r, uint32_t *n, int code, int ctl, int len, uint64_t value)
{
    put_be(r + *n, 2, code);
    r[*n + 2] = (uint8_t)ctl;
    r[*n + 3] = (uint8_t)len;
    put_be(r + *n + 4, len, value);
    *n += 4 + len;
}

static void pad(uint8_t *p, const char *s, int n)
{
    memset(p, ' ', n);
    memcpy(p, s, strlen(s) < (size_t)n ? strlen(s) : (size_t)n);
}

static int page_index(int code)
{
    for (int i = 0; i < NPAGES; i++)
        if (page_code[i] == code) return i;
    return -1;
}

static void defect_entry(disk_t *d, uint8_t *p, int format, uint64_t lba)
{
    uint64_t cyl = lba / (HEADS * SECTORS), head = lba / SECTORS % HEADS, sector = lba % SECTORS;
    if (format == 0) { put_be(p, 4, lba); return; }
    if (format == 3) { put_be(p, 8, lba); return; }
    put_be(p, 3, cyl);
    p[3] = (uint8_t)head;
    put_be(p + 4, 4, format == 4 ? sector * d->bsize : sector);
}

static int exec(disk_t *d, const uint8_t *c, uint8_t *buf, uint32_t len)
{
    static const uint8_t media_ops[] = { 0x00, 0x04, 0x25, 0x28, 0x2A, 0x2F, 0x3E, 0x3F, 0x41, 0x88,
                                         0x9E };
    uint8_t r[4096], *p;
    uint32_t n = 0, alloc, i, k, off;
    uint64_t lba = 0, count = 0, need;
    uint8_t op = c[0];
    int st;

    memset(r, 0, sizeof r);
    if (op != 0x03) d->has_sense = 0;
    if (d->stopped && memchr(media_ops, op, sizeof media_ops))
        return check(d, NOT_READY, 0x04, 0x02);
    switch (c[0] >> 5) {
    case 1: case 2: lba = get_be(c + 2, 4); count = get_be(c + 7, 2); break;
    case 4: lba = get_be(c + 2, 8); count = get_be(c + 10, 4); break;
    }

    switch (op) {
    case 0x00:                                           /* TEST UNIT READY */
        return GOOD;
    case 0x03:                                           /* REQUEST SENSE */
        if (d->has_sense) memcpy(r, d->sense, 18);
        else if (d->stopped) sense_fill(r, NOT_READY, 0x04, 0x02, 0, 0, 0);
        else sense_fill(r, NO_SENSE, 0, 0, 0, 0, 0);
        d->has_sense = 0;
        return data_in(r, 18, c[4], buf, len);
    case 0x12:                                           /* INQUIRY */
        alloc = (uint32_t)get_be(c + 3, 2);
        if (!(c[1] & 1)) {
            if (c[2]) break;
            r[2] = 5; r[3] = 2; r[4] = 31; r[7] = 0x02;
            pad(r + 8, d->vendor, 8); pad(r + 16, d->product, 16); pad(r + 32, d->revision, 4);
            return data_in(r, 36, alloc, buf, len);
        }
        r[1] = c[2];
        if (c[2] == 0x00) { r[3] = 3; r[5] = 0x80; r[6] = 0x83; n = 7; }
        else if (c[2] == 0x80) { n = (uint32_t)strlen(d->serial); r[3] = (uint8_t)n; memcpy(r + 4, d->serial, n); n += 4; }
        else if (c[2] == 0x83) {
            r[4] = 0x01; r[5] = 0x03; r[7] = 8; put_be(r + 8, 8, d->wwn);           /* NAA */
            k = 24 + (uint32_t)strlen(d->serial);                                       /* T10 vendor ID */
            r[16] = 0x02; r[17] = 0x01; r[19] = (uint8_t)k;
            pad(r + 20, d->vendor, 8); pad(r + 28, d->product, 16); memcpy(r + 44, d->serial, k - 24);
            n = 20 + k;
            put_be(r + 2, 2, n - 4);
        } else break;
        return data_in(r, n, alloc, buf, len);
    case 0x25:                                           /* READ CAPACITY (10) */
        put_be(r, 4, d->blocks - 1 > 0xFFFFFFFFu ? 0xFFFFFFFFu : d->blocks - 1);
        put_be(r + 4, 4, d->bsize);
        return data_in(r, 8, 8, buf, len);
    case 0x9E:                                           /* SERVICE ACTION IN: READ CAPACITY (16) */
        if ((c[1] & 0x1F) != 0x10) break;
        put_be(r, 8, d->blocks - 1);
        put_be(r + 8, 4, d->bsize);
        return data_in(r, 32, (uint32_t)get_be(c + 10, 4), buf, len);
    case 0x28: case 0x88:                                /* READ (10/16) */
    case 0x2A:                                           /* WRITE (10) */
    case 0x2F:                                           /* VERIFY (10) */
        if (lba > d->blocks || count > d->blocks - lba) return check(d, ILLEGAL_REQUEST, 0x21, 0);
        need = count * d->bsize;
        if ((op & 0x0F) != 0x0F) d->cmds[(op & 0x0F) == 0x08]++;
        if ((op & 0x0F) == 0x0F && !(c[1] & 0x02)) return read_blocks(d, lba, count, NULL, 2);
        if (need > len) return OVERRUN;
        if ((op & 0x0F) == 0x0A) return write_blocks(d, lba, count, buf);
        if ((op & 0x0F) == 0x08) return read_blocks(d, lba, count, buf, 1);
        if (!(p = malloc(need))) return check(d, HARDWARE_ERROR, 0x44, 0);
        st = read_blocks(d, lba, count, p, 2);
        for (i = 0; st == GOOD && i < count; i++)
            if (memcmp(p + (uint64_t)i * d->bsize, buf + (uint64_t)i * d->bsize, d->bsize))
                st = check_info(d, MISCOMPARE, 0x1D, 0, 1, lba + i, 0);
        free(p);
        return st;
    case 0x41:                                           /* WRITE SAME (10) */
        if (!count) count = lba < d->blocks ? d->blocks - lba : 0;
        if (lba > d->blocks || count > d->blocks - lba) return check(d, ILLEGAL_REQUEST, 0x21, 0);
        if (d->bsize > len) return OVERRUN;
        if (!count) return GOOD;
        k = count < 256 ? (uint32_t)count : 256;
        if (!(p = malloc((size_t)k * d->bsize))) return check(d, HARDWARE_ERROR, 0x44, 0);
        for (i = 0; i < k; i++) memcpy(p + (size_t)i * d->bsize, buf, d->bsize);
        for (st = GOOD; st == GOOD && count; lba += k, count -= k) {
            if (k > count) k = (uint32_t)count;
            st = write_blocks(d, lba, k, p);
        }
        free(p);
        return st;
    case 0x3E: case 0x3F:                                /* READ LONG / WRITE LONG (10) */
        if (lba >= d->blocks) return check(d, ILLEGAL_REQUEST, 0x21, 0);
        if (op == 0x3F && (c[1] & 0x40)) {               /* WR_UNCOR */
            add_bad(d, lba, 1, NULL);
            return GOOD;
        }
        n = (uint32_t)get_be(c + 7, 2);
        if (n != d->bsize + d->ecc)
            return check_info(d, ILLEGAL_REQUEST, 0x24, 0, 1, (uint32_t)(n - d->bsize - d->ecc), 1);
        if (n > len || n > sizeof r) return OVERRUN;
        if (op == 0x3F) {
            ecc_of(d, buf, r);
            if (pwrite(d->fd, buf, d->bsize, (off_t)(lba * d->bsize)) < 0) return check(d, HARDWARE_ERROR, 0x44, 0);
            if (memcmp(r, buf + d->bsize, d->ecc)) add_bad(d, lba, 1, buf + d->bsize);
            else if (find_bad(d, lba) && find_bad(d, lba)->pseudo) drop_bad(d, find_bad(d, lba), 0);
            return GOOD;
        }
        if (pread(d->fd, r, d->bsize, (off_t)(lba * d->bsize)) < 0) return check(d, HARDWARE_ERROR, 0x44, 0);
        if (find_bad(d, lba)) memcpy(r + d->bsize, find_bad(d, lba)->ecc, d->ecc);
        else ecc_of(d, r, r + d->bsize);
        return data_in(r, n, n, buf, len);
    case 0x04:                                           /* FORMAT UNIT */
        if ((c[1] & 0x10) && len < 4) return OVERRUN;
        if ((c[1] & 0x18) == 0x18) d->nglist = 0;        /* FMTDATA and CMPLST */
        for (int j = d->nbad - 1; j >= 0; j--)           /* certification, unless DCRT */
            if (d->bad[j].pseudo || !((c[1] & 0x10) && (buf[1] & 0x20))) drop_bad(d, &d->bad[j], !d->bad[j].pseudo);
        if (ftruncate(d->fd, 0) || ftruncate(d->fd, d->blocks * d->bsize)) return check(d, HARDWARE_ERROR, 0x44, 0);
        return GOOD;
    case 0x1B:                                           /* START STOP UNIT */
        if (!(c[4] >> 4)) {
            if ((c[4] & 1) && d->stopped) d->starts++;
            d->stopped = !(c[4] & 1);
        }
        return GOOD;
    case 0x1A: case 0x5A:                                /* MODE SENSE (6/10) */
        k = op == 0x5A ? 8 : 4;
        alloc = op == 0x5A ? (uint32_t)get_be(c + 7, 2) : c[4];
        if (c[3]) break;
        n = k;
        if (!(c[1] & 0x08)) {
            put_be(r + n, 4, d->blocks > 0xFFFFFFFFu ? 0xFFFFFFFFu : d->blocks);
            put_be(r + n + 5, 3, d->bsize);
            n += 8;
        }
        for (i = 0; i < NPAGES; i++)
            if ((c[2] & 0x3F) == 0x3F || (c[2] & 0x3F) == page_code[i]) {
                memcpy(r + n, d->page[c[2] >> 6][i], page_len[i]);
                n += page_len[i];
            }
        if (n == k + (c[1] & 0x08 ? 0 : 8)) break;
        if (op == 0x5A) { put_be(r, 2, n - 2); r[7] = c[1] & 0x08 ? 0 : 8; }
        else { r[0] = (uint8_t)(n - 1); r[3] = c[1] & 0x08 ? 0 : 8; }
        return data_in(r, n, alloc, buf, len);
    case 0x15: case 0x55:                                /* MODE SELECT (6/10) */
        k = op == 0x55 ? 8 : 4;
        n = op == 0x55 ? (uint32_t)get_be(c + 7, 2) : c[4];
        if (!(c[1] & 0x10)) break;
        if (n > len) return OVERRUN;
        if (!n) return GOOD;
        if (n < k) return check(d, ILLEGAL_REQUEST, 0x1A, 0);
        off = k + (uint32_t)(op == 0x55 ? get_be(buf + 6, 2) : buf[3]);
        if (off != k && (off != k + 8 || n < off || get_be(buf + k + 5, 3) != d->bsize))
            return check(d, ILLEGAL_REQUEST, 0x26, 0);
        for (int pass = 0; pass < 2; pass++)             /* check every page, then apply them */
            for (i = off; i < n; i += 2 + buf[i + 1]) {
                int x = i + 2 > n ? -1 : page_index(buf[i] & 0x3F);
                if (x < 0 || buf[i + 1] != page_len[x] - 2 || i + page_len[x] > n
                    || (x == NOTCH && get_be(buf + i + 6, 2) > notches(d)))
                    return check(d, ILLEGAL_REQUEST, 0x26, 0);
                for (k = 2; k < page_len[x]; k++) {
                    if (x == NOTCH && k >= 8 && k < 16) continue;    /* boundaries follow the notch */
                    if ((buf[i + k] ^ d->page[0][x][k]) & ~d->page[1][x][k] & 0xFF)
                        return check(d, ILLEGAL_REQUEST, 0x26, 0);
                    if (pass) d->page[0][x][k] = buf[i + k];
                }
                if (pass && x == NOTCH) notch_bounds(d, d->page[0][x]);
                if (pass && (c[1] & 1)) memcpy(d->page[3][x], d->page[0][x], page_len[x]);
            }
        return GOOD;
    case 0x4D:                                           /* LOG SENSE */
        off = (uint32_t)get_be(c + 5, 2);
        r[0] = c[2] & 0x3F;
        n = 4;
        switch (c[2] & 0x3F) {
        case 0x00:
            memcpy(r + 4, "\x00\x02\x03\x05\x06\x0D\x0E\x0F\x10\x2F\x37", 11);
            n = 15;
            break;
        case 0x02: case 0x03: case 0x05:                 /* write, read, verify error counters */
            k = (c[2] & 0x3F) == 0x02 ? 0 : (c[2] & 0x3F) == 0x03 ? 1 : 2;
            for (i = off; i <= 6; i++)
                log_param(r, &n, (int)i, 0x02, 8, i == 5 ? d->done[k] : i == 6 ? d->unc[k] : 0);
            break;
        case 0x06:                                       /* non-medium errors */
            if (!off) log_param(r, &n, 0, 0x02, 4, 0);
            break;
        case 0x0D:                                       /* temperature */
            if (!off) log_param(r, &n, 0, 0x03, 2, TEMPERATURE);
            if (off <= 1) log_param(r, &n, 1, 0x03, 2, TEMPERATURE_REF);
            break;
        case 0x0F:                                       /* application client: none kept */
            break;
        case 0x2F:                                       /* informational exceptions: none */
            if (!off) log_param(r, &n, 0, 0x03, 3, TEMPERATURE);
            break;
        case 0x0E:                                       /* start-stop cycle counter */
            if (off <= 1) { log_param(r, &n, 1, 0x01, 6, 0); memset(r + n - 6, ' ', 6); }
            if (off <= 2) { log_param(r, &n, 2, 0x01, 6, 0); memset(r + n - 6, ' ', 6); }
            if (off <= 3) log_param(r, &n, 3, 0x03, 4, 50000);
            if (off <= 4) log_param(r, &n, 4, 0x03, 4, (uint64_t)d->starts);
            break;
        case 0x37:                                       /* vendor: performance statistics */
            if (off) break;
            log_param(r, &n, 0, 0x03, 46, 0);            /* hours, bytes read and written, maximum */
            put_be(r + 8, 4, (uint64_t)(time(NULL) - d->born) / 3600);  /* temperature, G-list */
            put_be(r + 12, 8, d->done[1]);               /* size, PFA count and types (none), */
            put_be(r + 20, 8, d->done[0]);               /* read and write commands, flash */
            r[28] = TEMPERATURE;                         /* corrections (none) */
            put_be(r + 29, 2, (uint64_t)d->nglist);
            put_be(r + 33, 8, d->cmds[1]);
            put_be(r + 41, 8, d->cmds[0]);
            break;
        case 0x10:                                       /* self-test results */
            for (i = off ? off : 1; i <= 20; i++) {
                log_param(r, &n, (int)i, 0x03, 16, 0);
                memcpy(r + n - 16, d->selftest[i - 1], 16);
            }
            break;
        default:
            return check(d, ILLEGAL_REQUEST, 0x24, 0);
        }
        put_be(r + 2, 2, n - 4);
        return data_in(r, n, (uint32_t)get_be(c + 7, 2), buf, len);
    case 0x1D:                                           /* SEND DIAGNOSTIC */
        n = (uint32_t)get_be(c + 3, 2);
        if (c[1] & 0x04) return c[1] >> 5 ? check(d, ILLEGAL_REQUEST, 0x24, 0) : self_test(d, 5, 0);
        switch (c[1] >> 5) {
        case 0:
            if (n > len) return OVERRUN;
            if (n && (!(c[1] & 0x10) || n < 4 || buf[0] != 0)) return check(d, ILLEGAL_REQUEST, 0x26, 0);
            return GOOD;
        case 1: case 2: case 5: case 6:
            return self_test(d, c[1] >> 5, 1);
        case 4:                                          /* abort: no background test runs on */
            return GOOD;
        }
        break;
    case 0x1C:                                           /* RECEIVE DIAGNOSTIC RESULTS: page list */
        if ((c[1] & 1) && c[2]) break;
        r[3] = 1;
        return data_in(r, 5, (uint32_t)get_be(c + 3, 2), buf, len);
    case 0x3B: case 0x3C:                                /* WRITE BUFFER / READ BUFFER */
        off = (uint32_t)get_be(c + 3, 3);
        n = (uint32_t)get_be(c + 6, 3);
        if ((c[1] & 0x1F) == 3 && op == 0x3C) { put_be(r + 1, 3, BUF_SIZE); return data_in(r, 4, n, buf, len); }
        if (op == 0x3B && (c[1] & 0x1F) >= 4 && (c[1] & 0x1F) <= 7)   /* download microcode */
            return n > len ? OVERRUN : GOOD;
        if ((c[1] & 0x1F) != 2 || c[2] || off > BUF_SIZE || n > BUF_SIZE - off) break;
        if (op == 0x3C) return data_in(d->buffer + off, n, n, buf, len);
        if (n > len) return OVERRUN;
        memcpy(d->buffer + off, buf, n);
        return GOOD;
    case 0xE6:                                           /* LOG DUMP (vendor): log 1 media, 2 event */
        k = (uint32_t)get_be(c + 3, 3);
        if (k < 1 || k > 2) break;
        put_be(r, 2, (uint64_t)d->nssb[k - 1]);          /* entries, their size, no snapshot */
        put_be(r + 2, 2, SSB_LEN);
        memcpy(r + 8, d->ssb[k - 1], (size_t)d->nssb[k - 1] * SSB_LEN);
        return data_in(r, 8 + (uint32_t)d->nssb[k - 1] * SSB_LEN, (uint32_t)get_be(c + 6, 3), buf, len);
    case 0x37: case 0xB7:                                /* READ DEFECT DATA (10/12) */
        k = op == 0x37 ? c[2] : c[1];
        if ((k & 7) != 0 && (k & 7) != 3 && (k & 7) != 4 && (k & 7) != 5) break;
        off = op == 0x37 ? 4 : 8;
        r[1] = (uint8_t)(k & 0x1F);
        n = off;
        for (i = 0; (k & 0x08) && i < (uint32_t)d->nglist; i++, n += (k & 7) ? 8 : 4)
            defect_entry(d, r + n, k & 7, d->glist[i]);
        put_be(r + off / 2, off / 2, n - off);
        return data_in(r, n, (uint32_t)(op == 0x37 ? get_be(c + 7, 2) : get_be(c + 6, 4)), buf, len);
    }
    return op == 0x12 || op == 0x9E || op == 0x1A || op == 0x5A || op == 0x15 || op == 0x55 || op == 0x4C
        || op == 0x1D || op == 0x1C || op == 0x3B || op == 0x3C || op == 0x37 || op == 0xB7 || op == 0xE6
        ? check(d, ILLEGAL_REQUEST, 0x24, 0)             /* INVALID FIELD IN CDB */
        : check(d, ILLEGAL_REQUEST, 0x20, 0);            /* INVALID COMMAND OPERATION CODE */
}

uint32_t GetASPI32SupportInfo(void)
{
    int n;
    pthread_mutex_lock(&lock);
    rack_load(1);
    n = nha;
    pthread_mutex_unlock(&lock);
    return n ? SS_COMP << 8 | n : SS_NO_ADAPTERS << 8;
}

uint32_t SendASPI32Command(void *request)
{
    uint8_t *srb = request, *buf;
    uint32_t len, ptr;
    disk_t *d;
    int st;

    pthread_mutex_lock(&lock);
    rack_load(srb[0] == SC_RESCAN_SCSI_BUS);
    if (srb[0] > SC_EXEC_SCSI_CMD && srb[0] != SC_RESCAN_SCSI_BUS) srb[1] = SS_INVALID_CMD;
    else if (srb[2] >= nha) srb[1] = SS_INVALID_HA;
    else if (srb[0] == SC_HA_INQUIRY) {
        uint32_t max_transfer = 1u << 24;
        memset(srb + 8, 0, 52);
        srb[8] = (uint8_t)nha;
        srb[9] = 7;
        memcpy(srb + 10, "ASPI stand-in", 13);
        snprintf((char *)srb + 26, 16, "Rack SCSI HA %d", srb[2]);
        srb[45] = 16;
        memcpy(srb + 46, &max_transfer, 4);
        srb[1] = SS_COMP;
    } else if (srb[0] == SC_RESCAN_SCSI_BUS) srb[1] = SS_COMP;
    else if (!(d = find_disk(srb[2], srb[8], srb[9]))) srb[1] = SS_NO_DEVICE;
    else if (srb[0] == SC_GET_DEV_TYPE) {
        srb[10] = 0;                                     /* direct-access block device */
        srb[1] = SS_COMP;
    } else {
        memcpy(&len, srb + 12, 4);
        memcpy(&ptr, srb + 16, 4);
        buf = (uint8_t *)(uintptr_t)ptr;
        st = exec(d, srb + 48, buf, buf ? len : 0);
        if (st == CHECK_CONDITION && ((d->sense[2] & 0x0F) == MEDIUM_ERROR || (d->sense[2] & 0x0F) == HARDWARE_ERROR)) {
            uint8_t *e = ssb_add(d, 1, 6);               /* event log: sense event, with its CDB */
            e[8] = d->sense[2] & 0x0F;
            e[9] = d->sense[12];
            e[10] = d->sense[13];
            put_le(e + 12, 4, get_be(d->sense + 3, 4));
            e[17] = d->sense[2] & 0xF0;
            memcpy(e + 20, srb + 48, 12);
        }
        srb[22] = st == OVERRUN ? HASTAT_DO_DU : 0;
        srb[23] = st == OVERRUN ? GOOD : (uint8_t)st;
        if (st == CHECK_CONDITION) memcpy(srb + 64, d->sense, srb[20] < 18 ? srb[20] : 18);
        srb[1] = st == GOOD ? SS_COMP : SS_ERR;
    }
    st = srb[1];
    pthread_mutex_unlock(&lock);
    return (uint32_t)st;
}
