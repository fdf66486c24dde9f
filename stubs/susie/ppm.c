/* Stand-in Susie image plug-in ("00IN"). Real .spi plug-ins are Windows DLLs that cannot be
 * loaded here; this shared object exports the same entry points and decodes binary PPM (P6)
 * into a BITMAPINFOHEADER and bottom-up 24-bit DIB bits, both allocated with malloc. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

#define SPI_ALL_RIGHT 0
#define SPI_NOT_SUPPORT 2
#define SPI_OUT_OF_ORDER 3
#define SPI_NO_MEMORY 4
#define SPI_FILE_READ_ERROR 6

#pragma pack(push, 1)
typedef struct {
    uint32_t biSize; int32_t biWidth; int32_t biHeight; uint16_t biPlanes; uint16_t biBitCount;
    uint32_t biCompression; uint32_t biSizeImage; int32_t biXPelsPerMeter; int32_t biYPelsPerMeter;
    uint32_t biClrUsed; uint32_t biClrImportant;
} BITMAPINFOHEADER;
#pragma pack(pop)

static const char *infos[] = { "00IN", "PPM stand-in plug-in", "*.ppm", "PPM image (P6)" };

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
    return dw != NULL && dw[0] == 'P' && dw[1] == '6' && (dw[2] == ' ' || dw[2] == '\n' || dw[2] == '\r' || dw[2] == '\t');
}

/* Reads the next header number, skipping white space and comments. */
static int read_number(FILE *f, int *value)
{
    int c = fgetc(f);
    while (c == '#' || c == ' ' || c == '\n' || c == '\r' || c == '\t') {
        if (c == '#') while (c != '\n' && c != EOF) c = fgetc(f);
        c = fgetc(f);
    }
    if (c < '0' || c > '9') return 0;
    *value = 0;
    while (c >= '0' && c <= '9') { *value = *value * 10 + (c - '0'); c = fgetc(f); }
    return 1; /* the single white space after the number is consumed */
}

int GetPicture(const char *buf, int len, unsigned int flag, void **pHBInfo, void **pHBm, void *progress, int lData)
{
    (void)len; (void)progress; (void)lData;
    *pHBInfo = NULL; *pHBm = NULL;
    if ((flag & 7) != 0) return SPI_NOT_SUPPORT; /* only file input */
    FILE *f = fopen(buf, "rb");
    if (!f) return SPI_FILE_READ_ERROR;
    int w, h, max;
    if (fgetc(f) != 'P' || fgetc(f) != '6' || !read_number(f, &w) || !read_number(f, &h) || !read_number(f, &max)
        || w <= 0 || h <= 0 || max <= 0 || max > 255) {
        fclose(f);
        return SPI_NOT_SUPPORT;
    }
    int stride = (w * 3 + 3) & ~3;
    BITMAPINFOHEADER *bih = calloc(1, sizeof(BITMAPINFOHEADER));
    unsigned char *bits = calloc((size_t)stride, (size_t)h);
    unsigned char *row = malloc((size_t)w * 3);
    if (!bih || !bits || !row) { free(bih); free(bits); free(row); fclose(f); return SPI_NO_MEMORY; }
    for (int y = 0; y < h; ++y) {
        if (fread(row, 3, (size_t)w, f) != (size_t)w) {
            free(bih); free(bits); free(row); fclose(f);
            return SPI_OUT_OF_ORDER;
        }
        unsigned char *dest = bits + (size_t)(h - 1 - y) * stride;
        for (int x = 0; x < w; ++x) {
            dest[x * 3] = (unsigned char)(row[x * 3 + 2] * 255 / max);
            dest[x * 3 + 1] = (unsigned char)(row[x * 3 + 1] * 255 / max);
            dest[x * 3 + 2] = (unsigned char)(row[x * 3] * 255 / max);
        }
    }
    free(row);
    fclose(f);
    bih->biSize = sizeof(BITMAPINFOHEADER);
    bih->biWidth = w;
    bih->biHeight = h;
    bih->biPlanes = 1;
    bih->biBitCount = 24;
    bih->biSizeImage = (uint32_t)(stride * h);
    *pHBInfo = bih;
    *pHBm = bits;
    return SPI_ALL_RIGHT;
}
