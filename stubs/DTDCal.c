/*
 * Stand-in for DTDCal.dll, the native detailed-timing calculator, which can't be had here and
 * whose full set of timing formulas would outgrow all its callers. It holds one timing, shared by
 * every caller, and does the arithmetic that keeps it consistent:
 *   Blank = Front + Sync + Back, Total = Active + Blank,
 *   H rate = pixel clock / H total, V rate = H rate / V total.
 * Setting Blank or Total moves Back; setting Active, Front, Sync or Back keeps the others.
 * Units: dtdSetPClock takes kHz, dtdSetHRate Hz, dtdSetVRate mHz; dtdGetActualPClock gives MHz.
 * Every ETiming is computed as TIMING_MANUAL. These calls only record their value or report
 * success and leave the timing as it is: dtdSetType, dtdSetLast/dtdIsLast, dtdSetLastRate,
 * dtdUpdate, dtdUpdateInterlaced, dtdUpdateInterlacedRate, dtdUpdateReset, dtdResetPossible,
 * dtdReset, dtdInterlacedPossible, dtdPreferredPossible.
 * The normal build compiles it with gcc into the output folders that use DTDCal (stubs.targets).
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

typedef struct { int active, front, sync, back, polarity; } axis_t;

static struct {
    axis_t h, v;
    int64_t pclock; /* Hz */
    int interlaced, preferred, timing, type, last, last_rate;
    uint8_t dtd[18]; /* the last descriptor read: sizes, borders and flags are written back */
} t;

static const char *timing_names[] = {
    "TIMING_MANUAL", "TIMING_AUTOMATIC_PC", "TIMING_AUTOMATIC_HDTV", "TIMING_AUTOMATIC_CRT",
    "TIMING_NATIVE_PC", "TIMING_NATIVE_HDTV", "TIMING_EXACT", "TIMING_EXACT_REDUCED",
    "TIMING_EXACT_CRT", "TIMING_CVT_STANDARD", "TIMING_CVTRB_STANDARD", "TIMING_CVTRB2_STANDARD",
    "TIMING_GTF_STANDARD", "TIMING_MANUAL_VTOTAL"
};

static int blank(const axis_t *a) { return a->front + a->sync + a->back; }
static int total(const axis_t *a) { return a->active + blank(a); }

void dtdInit(void) { memset(&t, 0, sizeof t); }

void dtdRead(const uint8_t *d, int size)
{
    if (size < 18)
        return;
    memcpy(t.dtd, d, 18);
    t.pclock = (int64_t)(d[0] | d[1] << 8) * 10000;
    t.h.active = d[2] | (d[4] & 0xF0) << 4;
    t.v.active = d[5] | (d[7] & 0xF0) << 4;
    t.h.front = d[8] | (d[11] & 0xC0) << 2;
    t.h.sync = d[9] | (d[11] & 0x30) << 4;
    t.v.front = d[10] >> 4 | (d[11] & 0x0C) << 2;
    t.v.sync = (d[10] & 0x0F) | (d[11] & 0x03) << 4;
    t.h.back = (d[3] | (d[4] & 0x0F) << 8) - t.h.front - t.h.sync;
    t.v.back = (d[6] | (d[7] & 0x0F) << 8) - t.v.front - t.v.sync;
    t.interlaced = d[17] >> 7 & 1;
    t.v.polarity = d[17] >> 2 & 1;
    t.h.polarity = d[17] >> 1 & 1;
}

void dtdWrite(uint8_t *d, int size)
{
    int clock = (int)(t.pclock / 10000), hb = blank(&t.h), vb = blank(&t.v);
    if (size < 18)
        return;
    d[0] = clock & 0xFF;
    d[1] = clock >> 8 & 0xFF;
    d[2] = t.h.active & 0xFF;
    d[3] = hb & 0xFF;
    d[4] = (t.h.active >> 4 & 0xF0) | (hb >> 8 & 0x0F);
    d[5] = t.v.active & 0xFF;
    d[6] = vb & 0xFF;
    d[7] = (t.v.active >> 4 & 0xF0) | (vb >> 8 & 0x0F);
    d[8] = t.h.front & 0xFF;
    d[9] = t.h.sync & 0xFF;
    d[10] = (t.v.front << 4 & 0xF0) | (t.v.sync & 0x0F);
    d[11] = (t.h.front >> 2 & 0xC0) | (t.h.sync >> 4 & 0x30) | (t.v.front >> 2 & 0x0C) | (t.v.sync >> 4 & 0x03);
    memcpy(d + 12, t.dtd + 12, 5);
    d[17] = (t.dtd[17] & 0x79) | t.interlaced << 7 | t.v.polarity << 2 | t.h.polarity << 1;
}

int dtdIsValid(void)
{
    int64_t clock = t.pclock / 10000;
    return clock >= 1 && clock <= 0xFFFF
        && t.h.active >= 1 && t.h.active <= 0xFFF && t.v.active >= 1 && t.v.active <= 0xFFF
        && blank(&t.h) <= 0xFFF && blank(&t.v) <= 0xFFF && t.h.back >= 0 && t.v.back >= 0
        && t.h.front >= 0 && t.h.front <= 0x3FF && t.h.sync >= 0 && t.h.sync <= 0x3FF
        && t.v.front >= 0 && t.v.front <= 0x3F && t.v.sync >= 0 && t.v.sync <= 0x3F;
}

int dtdIsSupported(void) { return dtdIsValid(); }

static double hrate(void) { return total(&t.h) > 0 ? (double)t.pclock / total(&t.h) : 0; }
static double vrate(void) { return total(&t.v) > 0 ? hrate() / total(&t.v) : 0; }

int dtdGetText(char *text, int size, const char *prefix)
{
    char sep = prefix[0];
    if (!dtdIsValid())
        return 0;
    snprintf(text, size, "%dx%d%c %c %.3f Hz %c %.3f kHz %c %.2f MHz", t.h.active, t.v.active,
             t.interlaced ? 'i' : 'p', sep, vrate(), sep, hrate() / 1000, sep, t.pclock / 1e6);
    return 1;
}

void dtdGetTimingText(int timing, char *text, int size)
{
    if (timing >= 0 && timing < (int)(sizeof timing_names / sizeof *timing_names))
        snprintf(text, size, "%s", timing_names[timing]);
}

int dtdGetTiming(void) { return t.timing; }
void dtdSetTiming(int timing) { t.timing = timing; }
void dtdSetType(int type) { t.type = type; }
int dtdSetLast(int type) { t.last = type; return 1; }
int dtdIsLast(int type) { return t.last == type; }
int dtdSetLastRate(int value) { t.last_rate = value; return 1; }
int dtdUpdate(void) { return 1; }
int dtdUpdateInterlaced(void) { return 1; }
int dtdUpdateInterlacedRate(void) { return 1; }
int dtdUpdateReset(void) { return 1; }
int dtdResetPossible(void) { return 1; }
int dtdReset(void) { return 1; }
int dtdInterlacedPossible(void) { return 1; }
int dtdGetInterlaced(void) { return t.interlaced; }
int dtdSetInterlaced(int value) { t.interlaced = value != 0; return 1; }
int dtdPreferredPossible(void) { return 1; }
int dtdGetPreferred(void) { return t.preferred; }
int dtdSetPreferred(int value) { t.preferred = value != 0; return 1; }

#define AXIS(N, a)                                                                  \
    int dtdGet##N##Active(void) { return a.active; }                                \
    int dtdGet##N##Front(void) { return a.front; }                                  \
    int dtdGet##N##Sync(void) { return a.sync; }                                    \
    int dtdGet##N##Back(void) { return a.back; }                                    \
    int dtdGet##N##Blank(void) { return blank(&a); }                                \
    int dtdGet##N##Total(void) { return total(&a); }                                \
    int dtdGet##N##Polarity(void) { return a.polarity; }                            \
    int dtdSet##N##Active(int value) { a.active = value; return 1; }                \
    int dtdSet##N##Front(int value) { a.front = value; return 1; }                  \
    int dtdSet##N##Sync(int value) { a.sync = value; return 1; }                    \
    int dtdSet##N##Back(int value) { a.back = value; return 1; }                    \
    int dtdSet##N##Blank(int value) { a.back = value - a.front - a.sync; return 1; } \
    int dtdSet##N##Total(int value) { return dtdSet##N##Blank(value - a.active); }  \
    int dtdSet##N##Polarity(int value) { a.polarity = value != 0; return 1; }
AXIS(H, t.h)
AXIS(V, t.v)

int dtdSetPClock(int64_t khz) { t.pclock = khz * 1000; return 1; }

int dtdSetHRate(int64_t hz)
{
    t.pclock = hz * total(&t.h);
    return total(&t.h) > 0;
}

int dtdSetVRate(int64_t mhz)
{
    t.pclock = mhz * total(&t.h) * total(&t.v) / 1000;
    return total(&t.h) > 0 && total(&t.v) > 0;
}

double dtdGetActualPClock(void) { return t.pclock / 1e6; }

#define LINES_TEXT(N, value) \
    int dtdGetV##N##LinesText(char *text, int size) { snprintf(text, size, "%d lines", value); return 1; }
LINES_TEXT(Active, t.v.active)
LINES_TEXT(Front, t.v.front)
LINES_TEXT(Sync, t.v.sync)
LINES_TEXT(Back, t.v.back)
LINES_TEXT(Blank, blank(&t.v))
LINES_TEXT(Total, total(&t.v))

/* A rate that can't be computed is shown as the three prefix bytes (n/a). */
static int rate_text(char *text, int size, const char *prefix, double value, const char *format)
{
    if (value > 0)
        snprintf(text, size, format, value);
    else
        snprintf(text, size, "%.3s", prefix);
    return value > 0;
}

int dtdGetActualVRateText(char *text, int size, const char *prefix) { return rate_text(text, size, prefix, vrate(), "%.3f Hz"); }
int dtdGetActualHRateText(char *text, int size, const char *prefix) { return rate_text(text, size, prefix, hrate() / 1000, "%.3f kHz"); }
int dtdGetActualPClockText(char *text, int size, const char *prefix) { return rate_text(text, size, prefix, t.pclock / 1e6, "%.2f MHz"); }
