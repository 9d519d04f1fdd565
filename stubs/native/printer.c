/* Stand-in for the Windows CE print dialog and GDI printing (commdlg.dll and coredll.dll), built
 * as libcommdlg.so and libcoredll.so. The printer is a plain letter page at 300 dpi with 1 inch
 * margins; it is set up when CEPRINTER names an output file (empty or unset: no printer), where each document, page and text
 * drawn (position and text) is written as a line. With no printer, PrintDlg fails and
 * CommDlgExtendedError gives 4104 (no default printer). */
#include <stdio.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct {
    uint32_t cbStruct; void *hwndOwner; void *hdc; uint32_t dwFlags;
    RECT rcMinMargin, rcMargin; void *hinst; intptr_t lCustData;
} PRINTDLG;
typedef struct {
    int32_t lfHeight, lfWidth, lfEscapement, lfOrientation, lfWeight;
    uint8_t lfItalic, lfUnderline, lfStrikeOut, lfCharSet, lfOutPrecision, lfClipPrecision, lfQuality, lfPitchAndFamily;
    uint16_t lfFaceName[32];
} LOGFONT;
typedef struct { int32_t cbSize; uint16_t *lpszDocName, *lpszOutput, *lpszDatatype; uint32_t fwType; } DOCINFOW;

static uint32_t extended_error, last_error;
static FILE *out;
static int page;
static LOGFONT fonts[16];
static int font_count;

static void put_utf16(const uint16_t *s, long n)
{
    for (long i = 0; s && (n < 0 ? s[i] != 0 : i < n); i++) {
        unsigned c = s[i];
        if (c < 0x80) fputc(c, out);
        else if (c < 0x800) fprintf(out, "%c%c", 0xC0 | c >> 6, 0x80 | (c & 0x3F));
        else fprintf(out, "%c%c%c", 0xE0 | c >> 12, 0x80 | (c >> 6 & 0x3F), 0x80 | (c & 0x3F));
    }
}

static const char *printer(void)
{
    const char *s = getenv("CEPRINTER");
    return s && *s ? s : NULL;
}

int PrintDlg(PRINTDLG *pd)
{
    if (!printer() || pd->cbStruct < sizeof(PRINTDLG)) {
        extended_error = printer() ? 1 : 4104;
        return 0;
    }
    pd->hdc = (void *)(intptr_t)1;
    pd->rcMinMargin = (RECT){ 250, 250, 250, 250 };
    pd->rcMargin = (RECT){ 1000, 1000, 1000, 1000 };
    extended_error = 0;
    return 1;
}

uint32_t CommDlgExtendedError(void) { return extended_error; }
uint32_t GetLastError(void) { return last_error; }

void *CreateFontIndirect(const LOGFONT *lf)
{
    if (font_count == 16) { last_error = 8; return NULL; }
    fonts[font_count] = *lf;
    return (void *)(intptr_t)(0x100 + font_count++);
}

void *SelectObject(void *hdc, void *obj)
{
    intptr_t i = (intptr_t)obj - 0x100;
    if (!hdc || i < 0 || i >= font_count) { last_error = 6; return NULL; }
    return obj;
}

int StartDoc(void *hdc, const DOCINFOW *di)
{
    if (!hdc || out) { last_error = 6; return -1; }
    out = fopen(printer(), "w");
    if (!out) { last_error = 5; return -1; }
    page = 0;
    fputs("Document ", out);
    put_utf16(di->lpszDocName, -1);
    fputc('\n', out);
    return 1;
}

int StartPage(void *hdc)
{
    if (!out) { last_error = 6; return -1; }
    fprintf(out, "Page %d\n", ++page);
    return 1;
}

int GetDeviceCaps(void *hdc, int index)
{
    switch (index) {
    case 4: return 216;          /* HORZSIZE, mm */
    case 6: return 279;          /* VERTSIZE, mm */
    case 8: case 110: return 2550;   /* HORZRES, PHYSICALWIDTH */
    case 10: case 111: return 3300;  /* VERTRES, PHYSICALHEIGHT */
    case 88: case 90: return 300;    /* LOGPIXELSX, LOGPIXELSY */
    default: return 0;
    }
}

int ExtTextOut(void *hdc, int x, int y, uint32_t options, const RECT *rc, const uint16_t *text, uint32_t count, int dx)
{
    if (!out) { last_error = 6; return 0; }
    fprintf(out, "Text %d %d ", x, y);
    put_utf16(text, count);
    fputc('\n', out);
    return 1;
}

int EndPage(void *hdc)
{
    if (!out) { last_error = 6; return -1; }
    fprintf(out, "EndPage %d\n", page);
    return 1;
}

int EndDoc(void *hdc)
{
    if (!out) { last_error = 6; return -1; }
    fputs("EndDoc\n", out);
    fclose(out);
    out = NULL;
    return 1;
}

int DeleteDC(void *hdc) { return hdc != NULL; }

/* Frees a font; only the newest one can be given back, as the program holds one at a time. */
int DeleteObject(void *obj)
{
    intptr_t i = (intptr_t)obj - 0x100;
    if (i < 0 || i >= font_count) return 0;
    if (i == font_count - 1) font_count--;
    return 1;
}
