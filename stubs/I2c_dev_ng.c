/*
 * Stand-in for I2c_dev_ng.dll, the native driver of the USB-I2C adapter, which can't be had here.
 * It simulates one adapter and the devices on its bus; the settings are read when the adapter is
 * opened:
 *  - 7-bit 0x50: an EDID EEPROM (one-byte offset) filled from the file named by I2C_STUB_EDID;
 *    without that file nothing answers there. I2C_STUB_NO_FULL_EDID=1 turns read_full_edid off,
 *    so that a caller falls back to reading the EEPROM 16 bytes at a time.
 *  - a scaler, present when I2C_STUB_SCALER_VERSION holds its firmware version (hex, up to two
 *    bytes, e.g. 0501). It enters ISP mode on the broadcast 04 34 06 36 and leaves it on
 *    04 34 06 3C, each byte sent in its own START frame. In ISP mode 0x37 answers a read with a
 *    DDC/CI frame (length, version bytes, checksum); after the request 03 87 F0 49 53 it answers
 *    03 F0 <channel> <checksum>, and a 78 F0 55 <channel> write sets the channel (1 at start).
 *    0x58 is the register port: FF <page> selects a page, <reg> <value> writes, <reg> followed by
 *    a read returns the value.
 * A transfer to an address where nothing answers returns FALSE and sets the last-error text.
 * The normal build compiles it with gcc into the output folders that need it (stubs.targets).
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ADAPTER "NorreBex USB-I2C stand-in"
#define DRIVER "nbx-i2c-stub"

static struct {
    int open, isp, no_full_edid, reply_channel;
    uint32_t speed;
    uint8_t history[4];
    uint8_t eeprom[1024], eeprom_ptr;
    size_t eeprom_len;
    uint8_t version[2], channel, page, reg_ptr;
    size_t version_len;
    uint8_t regs[256][256];
} s;
static char last_error[128];
static int handle;

static int fail(const char *msg)
{
    snprintf(last_error, sizeof last_error, "%s", msg);
    return 0;
}

static int copy_name(const char *name, char *buf, int size)
{
    if (!buf || size <= (int)strlen(name))
        return fail("buffer too small");
    strcpy(buf, name);
    return 1;
}

void *i2c_driver_init(const uint8_t *magic)
{
    (void)magic;
    memset(&s, 0, sizeof s);
    s.speed = 100000;
    return &handle;
}

void i2c_driver_deinit(void *h) { (void)h; s.open = 0; }

int i2c_driver_scan(void *h, intptr_t *count) { (void)h; *count = 1; return 1; }

int i2c_driver_get_scan_result(void *h, int index, char *buf, int size)
{
    (void)h;
    return index == 0 ? copy_name(ADAPTER, buf, size) : fail("no such scan result");
}

int i2c_driver_get_supported_device(void *h, int index, char *buf, int size)
{
    (void)h;
    return index == 0 ? copy_name(DRIVER, buf, size) : fail("no such driver");
}

int i2c_driver_try_install_driver(void *h, const char *device)
{
    (void)h;
    return device && strcmp(device, DRIVER) == 0 ? 1 : fail("unknown driver");
}

const char *i2c_driver_get_last_error(void) { return last_error; }

int i2c_driver_open(void *h, const char *device)
{
    const char *path = getenv("I2C_STUB_EDID"), *version = getenv("I2C_STUB_SCALER_VERSION");
    const char *no_full = getenv("I2C_STUB_NO_FULL_EDID");
    FILE *file;
    (void)h;
    if (!device || strcmp(device, ADAPTER) != 0)
        return fail("no such adapter");

    file = path ? fopen(path, "rb") : NULL;
    s.eeprom_len = file ? fread(s.eeprom, 1, sizeof s.eeprom, file) : 0;
    if (file)
        fclose(file);
    s.no_full_edid = no_full && strcmp(no_full, "1") == 0;
    for (s.version_len = 0; version && s.version_len < sizeof s.version; s.version_len++)
    {
        if (sscanf(version + 2 * s.version_len, "%2hhx", &s.version[s.version_len]) != 1)
            break;
    }
    s.channel = 1;
    s.open = 1;
    return 1;
}

int i2c_driver_close(void *h)
{
    (void)h;
    if (!s.open)
        return fail("adapter not open");
    s.open = 0;
    return 1;
}

int i2c_driver_get_status(void *h, int *status) { (void)h; *status = s.open; return 1; }

int i2c_driver_set_speed(void *h, uint32_t speed)
{
    (void)h;
    if (!s.open)
        return fail("adapter not open");
    s.speed = speed;
    return 1;
}

int i2c_driver_get_speed(void *h, uint32_t *speed) { (void)h; *speed = s.speed; return 1; }

int i2c_driver_start(void *h) { (void)h; return s.open ? 1 : fail("adapter not open"); }

int i2c_driver_stop(void *h) { (void)h; return s.open ? 1 : fail("adapter not open"); }

/* A single byte after START: the scaler watches these for the ISP broadcast. */
int i2c_driver_write_byte(void *h, uint8_t b)
{
    (void)h;
    if (!s.open)
        return fail("adapter not open");
    memmove(s.history, s.history + 1, 3);
    s.history[3] = b;
    if (memcmp(s.history, "\x04\x34\x06", 3) == 0 && (b == 0x36 || b == 0x3C))
    {
        s.isp = b == 0x36 && s.version_len > 0;
        s.reply_channel = 0;
    }
    return 1;
}

static int dev_write(uint8_t addr, const uint8_t *buf, size_t len)
{
    size_t i;
    if (!s.open)
        return fail("adapter not open");
    if (addr == 0x50 && s.eeprom_len)
    {
        if (len)
            s.eeprom_ptr = buf[0];
        for (i = 1; i < len; i++)
            s.eeprom[s.eeprom_ptr++] = buf[i];
        return 1;
    }
    if (addr == 0x37 && s.isp)
    {
        if (len >= 3 && buf[1] == 0x87 && buf[2] == 0xF0)
            s.reply_channel = 1;
        if (len >= 5 && buf[1] == 0x78 && buf[2] == 0xF0 && buf[3] == 0x55)
            s.channel = buf[4];
        return 1;
    }
    if (addr == 0x58 && s.isp)
    {
        if (len == 2 && buf[0] == 0xFF)
            s.page = buf[1];
        else if (len)
        {
            s.reg_ptr = buf[0];
            for (i = 1; i < len; i++)
                s.regs[s.page][s.reg_ptr++] = buf[i];
        }
        return 1;
    }
    return fail("NACK: no device answers at this address");
}

static int dev_read(uint8_t addr, uint8_t *buf, size_t *len)
{
    uint8_t frame[8], chk = 0x6F;
    size_t i, n = 0;
    if (!s.open)
        return fail("adapter not open");
    if (addr == 0x50 && s.eeprom_len)
    {
        for (i = 0; i < *len; i++, s.eeprom_ptr++)
            buf[i] = s.eeprom_ptr < s.eeprom_len ? s.eeprom[s.eeprom_ptr] : 0xFF;
        return 1;
    }
    if (addr == 0x37 && s.isp)
    {
        if (s.reply_channel)
        {
            frame[n++] = 0x03;
            frame[n++] = 0xF0;
            frame[n++] = s.channel;
        }
        else
        {
            frame[n++] = (uint8_t)s.version_len;
            memcpy(frame + n, s.version, s.version_len);
            n += s.version_len;
        }
        for (i = 0; i < n; i++)
            chk ^= frame[i];
        frame[n++] = chk;
        *len = *len < n ? *len : n;
        memcpy(buf, frame, *len);
        return 1;
    }
    if (addr == 0x58 && s.isp)
    {
        for (i = 0; i < *len; i++)
            buf[i] = s.regs[s.page][s.reg_ptr++];
        return 1;
    }
    return fail("NACK: no device answers at this address");
}

int i2c_driver_read(void *h, uint8_t addr, uint8_t *buf, intptr_t *len)
{
    size_t n = (size_t)*len;
    int ok = dev_read(addr, buf, &n);
    (void)h;
    *len = (intptr_t)n;
    return ok;
}

int i2c_driver_write(void *h, uint8_t addr, const uint8_t *buf, intptr_t *len)
{
    (void)h;
    return dev_write(addr, buf, (size_t)*len);
}

/* The register index goes first, most significant byte first, regWidth bytes long. */
static size_t put_reg(uint8_t *frame, uint32_t reg, uint8_t width)
{
    uint8_t i;
    for (i = 0; i < width; i++)
        frame[i] = (uint8_t)(reg >> 8 * (width - 1 - i));
    return width;
}

int i2c_driver_read_reg(void *h, uint8_t addr, uint32_t reg, uint8_t width, uint8_t *buf, intptr_t *len)
{
    uint8_t frame[4];
    if (width > sizeof frame)
        return fail("register width over 4 bytes");
    return dev_write(addr, frame, put_reg(frame, reg, width)) && i2c_driver_read(h, addr, buf, len);
}

int i2c_driver_write_reg(void *h, uint8_t addr, uint32_t reg, uint8_t width, const uint8_t *buf, intptr_t *len)
{
    uint8_t frame[4 + 256];
    size_t n;
    (void)h;
    if (width > 4 || *len < 0 || *len > 256)
        return fail("transfer too long");
    n = put_reg(frame, reg, width);
    memcpy(frame + n, buf, (size_t)*len);
    return dev_write(addr, frame, n + (size_t)*len);
}

int i2c_driver_read_full_edid(void *h, uint32_t offset, uint8_t *buf, intptr_t *len)
{
    size_t n;
    (void)h;
    if (!s.open)
        return fail("adapter not open");
    if (s.no_full_edid)
        return fail("full EDID read not supported");
    if (offset >= s.eeprom_len)
        return fail("NACK: no device answers at this address");
    n = s.eeprom_len - offset < (size_t)*len ? s.eeprom_len - offset : (size_t)*len;
    memcpy(buf, s.eeprom + offset, n);
    *len = (intptr_t)n;
    return 1;
}
