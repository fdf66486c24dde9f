/* Stand-in Susie archive plug-in ("00AM"). Real .spi plug-ins are Windows DLLs that cannot be
 * loaded here; this shared object exports the same entry points and lists and extracts the
 * regular files of an uncompressed (ustar) tar archive. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

#define SPI_ALL_RIGHT 0
#define SPI_NOT_SUPPORT 2
#define SPI_NO_MEMORY 4
#define SPI_FILE_READ_ERROR 6

typedef struct {
    char method[8];
    uint32_t position;
    uint32_t compsize;
    uint32_t filesize;
    int32_t timestamp;
    char path[200];
    char filename[200];
    uint32_t crc;
} SusieFileInfo;

static const char *infos[] = { "00AM", "tar stand-in plug-in", "*.tar", "tar archive" };

int GetPluginInfo(int infono, char *buf, int buflen)
{
    if (infono < 0 || infono >= 4 || buflen <= 0) return 0;
    strncpy(buf, infos[infono], buflen - 1);
    buf[buflen - 1] = '\0';
    return (int)strlen(buf);
}

int IsSupported(const char *filename, const unsigned char *dw)
{
    (void)filename;
    return dw != NULL && memcmp(dw + 257, "ustar", 5) == 0;
}

static unsigned long octal(const char *p, int n)
{
    unsigned long v = 0;
    for (int i = 0; i < n && p[i] >= '0' && p[i] <= '7'; ++i) v = v * 8 + (unsigned long)(p[i] - '0');
    return v;
}

static void split(const char *name, SusieFileInfo *info)
{
    const char *slash = strrchr(name, '/');
    if (slash) {
        size_t n = (size_t)(slash - name + 1);
        if (n >= sizeof(info->path)) n = sizeof(info->path) - 1;
        memcpy(info->path, name, n);
        strncpy(info->filename, slash + 1, sizeof(info->filename) - 1);
    } else {
        strncpy(info->filename, name, sizeof(info->filename) - 1);
    }
}

int GetArchiveInfo(const char *buf, int len, unsigned int flag, void **hInf)
{
    (void)len;
    *hInf = NULL;
    if ((flag & 7) != 0) return SPI_NOT_SUPPORT;
    FILE *f = fopen(buf, "rb");
    if (!f) return SPI_FILE_READ_ERROR;
    size_t count = 0, capacity = 8;
    SusieFileInfo *list = calloc(capacity, sizeof(SusieFileInfo));
    unsigned char header[512];
    long pos = 0;
    while (list && fread(header, 1, 512, f) == 512 && header[0] != '\0') {
        unsigned long size = octal((char *)header + 124, 12);
        if (header[156] == '0' || header[156] == '\0') {
            if (count + 1 >= capacity) {
                SusieFileInfo *grown = realloc(list, capacity * 2 * sizeof(SusieFileInfo));
                if (!grown) { free(list); list = NULL; break; }
                list = grown;
                memset(list + capacity, 0, capacity * sizeof(SusieFileInfo));
                capacity *= 2;
            }
            SusieFileInfo *info = &list[count++];
            char name[101];
            memcpy(name, header, 100);
            name[100] = '\0';
            memcpy(info->method, "tar", 4);
            info->position = (uint32_t)pos;
            info->compsize = (uint32_t)size;
            info->filesize = (uint32_t)size;
            info->timestamp = (int32_t)octal((char *)header + 136, 12);
            split(name, info);
        }
        pos += 512 + (long)((size + 511) / 512 * 512);
        if (fseek(f, pos, SEEK_SET) != 0) break;
    }
    fclose(f);
    if (!list) return SPI_NO_MEMORY;
    memset(&list[count], 0, sizeof(SusieFileInfo)); /* the closing zero record */
    *hInf = list;
    return SPI_ALL_RIGHT;
}

int GetFile(const char *src, unsigned int len, void **dest, unsigned int flag, void *progress, int lData)
{
    (void)progress; (void)lData;
    *dest = NULL;
    if ((flag & 7) != 0 || (flag & 0x700) != 0x100) return SPI_NOT_SUPPORT; /* file in, memory out */
    FILE *f = fopen(src, "rb");
    if (!f) return SPI_FILE_READ_ERROR;
    unsigned char header[512];
    if (fseek(f, (long)len, SEEK_SET) != 0 || fread(header, 1, 512, f) != 512) { fclose(f); return SPI_FILE_READ_ERROR; }
    unsigned long size = octal((char *)header + 124, 12);
    unsigned char *data = malloc(size ? size : 1);
    if (!data) { fclose(f); return SPI_NO_MEMORY; }
    if (fread(data, 1, size, f) != size) { free(data); fclose(f); return SPI_FILE_READ_ERROR; }
    fclose(f);
    *dest = data;
    return SPI_ALL_RIGHT;
}
