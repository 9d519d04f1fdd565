/* Stand-in for the controller SDK XPacSDK_CE.dll (and PurgeComm of coredll.dll), built as
 * libXPacSDK_CE.so. It simulates one controller with four slots: identity, SRAM and EEPROM,
 * the last error, digital and analog I/O per slot (inputs are wired back to the slot's outputs),
 * latches and counters, the watchdogs, slot interrupts, LEDs and port registers. uart_Open opens
 * a serial port by name ("COM2,9600,N,8,1"), such as the ports of the module emulator
 * (stubs/modemu.py) in the working folder. The environment sets the serial number (XPAC_SERIAL),
 * the rotary switch (XPAC_ROTARY) and the DIP switch (XPAC_DIP). */
#include <errno.h>
#include <fcntl.h>
#include <math.h>
#include <poll.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

#define SLOTS 4
#define SRAM_SIZE (128 * 1024)
#define EEPROM_SIZE (16 * 1024)
#define INVALID_HANDLE ((void *)(intptr_t)-1)

enum {
    ERR_SUCCESS = 0, ERR_UNKNOWN = 0x10001, ERR_INVALID_SLOT = 0x10002, ERR_NO_MODULE = 0x10003,
    ERR_INVALID_ADDRESS = 0x10004, ERR_EEPROM_DISABLED = 0x10005, ERR_INVALID_MEMTYPE = 0x10006,
    ERR_INVALID_CHANNEL = 0x10007, ERR_REMOTE_IO = 0x10008, ERR_INVALID_WDT = 0x10009,
    ERR_UART_OPEN = 0x20001, ERR_UART_HANDLE = 0x20002, ERR_UART_TIMEOUT = 0x20003,
    ERR_UART_CHECKSUM = 0x20004, ERR_UART_WRITE = 0x20005, ERR_INTR_CREATE = 0x30001
};

static const struct { uint32_t code; const char *text; } messages[] = {
    { ERR_SUCCESS, "The operation completed successfully" }, { ERR_UNKNOWN, "Unknown error" },
    { ERR_INVALID_SLOT, "The slot is out of range" }, { ERR_NO_MODULE, "There is no module in the slot" },
    { ERR_INVALID_ADDRESS, "The memory address is out of range" },
    { ERR_EEPROM_DISABLED, "The EEPROM is write protected" }, { ERR_INVALID_MEMTYPE, "Unknown memory type" },
    { ERR_INVALID_CHANNEL, "The channel is out of range" }, { ERR_REMOTE_IO, "Remote I/O is not reachable" },
    { ERR_INVALID_WDT, "Unknown watchdog" }, { ERR_UART_OPEN, "The serial port cannot be opened" },
    { ERR_UART_HANDLE, "The port handle is not valid" }, { ERR_UART_TIMEOUT, "The port timed out" },
    { ERR_UART_CHECKSUM, "The reply checksum is wrong" }, { ERR_UART_WRITE, "The port write failed" },
    { ERR_INTR_CREATE, "No interrupt is registered for the slot" },
};

struct module { const char *name; int type, di_ch, do_ch, ai_ch, ao_ch; };
static const struct module modules[SLOTS] = {
    { "DIO-16", 194, 8, 8, 0, 0 }, { "AI-8", 8000, 0, 0, 8, 0 }, { "AO-4", 8000, 0, 0, 0, 4 }, { NULL, 0, 0, 0, 0, 0 }
};

/* The module of a slot number that may be out of range (the empty slot 3 then). */
#define MOD(slot) modules[(unsigned)(slot) < SLOTS ? (slot) : 3]

typedef int (*callback_t)(void);
static struct {
    uint32_t dout, latch_high, latch_low, counter[32], overflow[32];
    float ao[8];
    callback_t callback;
    int intr_enabled, priority, trigger, pending;
    void *event;
    unsigned char regs[256];
} slot_state[SLOTS];

static uint32_t last_error;
static int current_slot, eeprom_enabled, led[8];
static unsigned char sram[SRAM_SIZE], eeprom[EEPROM_SIZE], ports[65536];
static struct { int enabled; uint32_t time; struct timespec refreshed; } wdt[2];

static int fail(uint32_t code) { last_error = code; return 0; }
static void put(char *buf, const char *s) { strcpy(buf, s); }

void pac_GetSerialNumber(char *buf) { const char *s = getenv("XPAC_SERIAL"); snprintf(buf, 32, "%s", s ? s : "0D0E1A2B3C4D5E6F"); }
void pac_GetSDKVersion(char *buf) { put(buf, "2.0.1.0"); }
void pac_GetBackplaneID(char *buf) { put(buf, "BP-4S-1.02"); }
void pac_GetCPUVersion(char *buf) { put(buf, "ARM9-1.2"); }
void pac_GetOSVersion(char *buf) { put(buf, "CE 6.0.1.2"); }
int pac_CheckSDKVersion(uint32_t version) { return version <= 0x02000100; }
int pac_GetSlotCount(void) { return SLOTS; }
int pac_GetRotaryID(void) { const char *s = getenv("XPAC_ROTARY"); return s ? atoi(s) & 0xF : 0; }
int pac_GetDIPSwitch(void) { const char *s = getenv("XPAC_DIP"); return s ? atoi(s) & 0xFF : 0; }
int pac_GetBatteryLevel(int n) { return n == 1 || n == 2 ? 1 : fail(ERR_UNKNOWN) - 1; }
void pac_ChangeSlot(unsigned char slot) { if (slot < SLOTS) current_slot = slot; else fail(ERR_INVALID_SLOT); }
void pac_EnableLED(int pin, int flag) { if (pin >= 0 && pin < 8) led[pin] = flag; }

void pac_GetMacAddress(unsigned char lan, char *buf)
{
    if (lan > 1) { fail(ERR_UNKNOWN); buf[0] = 0; return; }
    sprintf(buf, "00:0D:E0:4C:00:%02X", lan + 1);
}

static int check_slot(int slot)
{
    if (slot >= 4096) return fail(ERR_REMOTE_IO);
    if (slot < 0 || slot >= SLOTS) return fail(ERR_INVALID_SLOT);
    if (!modules[slot].name) return fail(ERR_NO_MODULE);
    return 1;
}

int pac_GetModuleType(unsigned char slot) { return check_slot(slot) ? modules[slot].type : 0; }
int pac_ModuleExists(void *h, unsigned char slot) { return slot < SLOTS && modules[slot].name; }

int pac_GetModuleName(unsigned char slot, char *buf)
{
    buf[0] = 0;
    if (!check_slot(slot)) return -1;
    put(buf, modules[slot].name);
    return 0;
}

uint32_t pac_GetMemorySize(int type)
{
    if (type == 0) return SRAM_SIZE;
    if (type == 1) return EEPROM_SIZE;
    return fail(ERR_INVALID_MEMTYPE);
}

void pac_EnableEEPROM(int enable) { eeprom_enabled = enable; }

static unsigned char *memory(uint32_t address, uint32_t length, int type)
{
    uint32_t size = type == 0 ? SRAM_SIZE : type == 1 ? EEPROM_SIZE : 0;
    if (!size) { fail(ERR_INVALID_MEMTYPE); return NULL; }
    if (address > size || length > size - address) { fail(ERR_INVALID_ADDRESS); return NULL; }
    return (type == 0 ? sram : eeprom) + address;
}

int pac_ReadMemory(uint32_t address, unsigned char *buf, uint32_t length, int type)
{
    unsigned char *m = memory(address, length, type);
    if (!m || !buf) return m ? fail(ERR_UNKNOWN) : 0;
    memcpy(buf, m, length);
    return 1;
}

int pac_WriteMemory(uint32_t address, unsigned char *buf, uint32_t length, int type)
{
    unsigned char *m = memory(address, length, type);
    if (!m || !buf) return m ? fail(ERR_UNKNOWN) : 0;
    if (type == 1 && !eeprom_enabled) return fail(ERR_EEPROM_DISABLED);
    memcpy(m, buf, length);
    return 1;
}

uint32_t pac_GetLastError(void) { return last_error; }
void pac_SetLastError(uint32_t code) { last_error = code; }
void pac_ClearLastError(void) { last_error = 0; }

void pac_GetErrorMessage(uint32_t code, char *buf)
{
    for (size_t i = 0; i < sizeof messages / sizeof messages[0]; i++)
        if (messages[i].code == code) { sprintf(buf, "%s!%08X", messages[i].text, code); return; }
    sprintf(buf, "Unknown error code!%08X", code);
}

/* Digital I/O: a slot's inputs are wired to its outputs, so writing outputs changes the inputs,
 * their latches and counters, and raises the slot interrupt on the edges its trigger asks for. */
static uint32_t mask(int channels) { return channels >= 32 ? 0xFFFFFFFFu : (1u << channels) - 1; }

static int write_outputs(int slot, uint32_t value)
{
    uint32_t old = slot_state[slot].dout, rising = ~old & value, falling = old & ~value;
    slot_state[slot].dout = value;
    slot_state[slot].latch_high |= value;
    slot_state[slot].latch_low |= ~value & mask(modules[slot].di_ch);
    for (int ch = 0; ch < 32; ch++)
        if (rising >> ch & 1 && ++slot_state[slot].counter[ch] == 0) slot_state[slot].overflow[ch]++;
    int trig = slot_state[slot].trigger;
    if ((trig == 0 && rising) || (trig == 2 && falling) || (trig == 1 && value)) slot_state[slot].pending = 1;
    return 1;
}

static int check_dio(int slot, int total, int channels)
{
    if (!check_slot(slot)) return 0;
    if (total <= 0 || total > channels) return fail(ERR_INVALID_CHANNEL);
    return 1;
}

int pac_WriteDO(void *h, int slot, int total, uint32_t value)
{
    return check_dio(slot, total, MOD(slot).do_ch) && write_outputs(slot, value & mask(total));
}

int pac_WriteDOBit(void *h, int slot, int total, int ch, int bit)
{
    if (!check_dio(slot, total, MOD(slot).do_ch)) return 0;
    if (ch < 0 || ch >= total) return fail(ERR_INVALID_CHANNEL);
    uint32_t v = bit ? slot_state[slot].dout | 1u << ch : slot_state[slot].dout & ~(1u << ch);
    return write_outputs(slot, v);
}

int pac_ReadDO(void *h, int slot, int total, uint32_t *value)
{
    if (!check_dio(slot, total, MOD(slot).do_ch)) return 0;
    *value = slot_state[slot].dout & mask(total);
    return 1;
}

int pac_ReadDI(void *h, int slot, int total, uint32_t *value)
{
    if (!check_dio(slot, total, MOD(slot).di_ch)) return 0;
    *value = slot_state[slot].dout & mask(total);
    return 1;
}

int pac_ReadDIO(void *h, int slot, int di_total, int do_total, uint32_t *di, uint32_t *dout)
{
    return pac_ReadDI(h, slot, di_total, di) && pac_ReadDO(h, slot, do_total, dout);
}

int pac_ReadDILatch(void *h, int slot, int total, int type, uint32_t *value)
{
    if (!check_dio(slot, total, MOD(slot).di_ch)) return 0;
    *value = (type ? slot_state[slot].latch_high : slot_state[slot].latch_low) & mask(total);
    return 1;
}

int pac_ClearDILatch(void *h, int slot)
{
    if (!check_slot(slot)) return 0;
    slot_state[slot].latch_high = slot_state[slot].latch_low = 0;
    return 1;
}

int pac_ReadDIOLatch(void *h, int slot, int di_total, int do_total, int type, uint32_t *di, uint32_t *dout)
{
    if (!pac_ReadDILatch(h, slot, di_total, type, di)) return 0;
    if (!check_dio(slot, do_total, modules[slot].do_ch)) return 0;
    *dout = (type ? slot_state[slot].latch_high : ~slot_state[slot].dout) & mask(do_total);
    return 1;
}

int pac_ClearDIOLatch(void *h, int slot) { return pac_ClearDILatch(h, slot); }

static int check_channel(int slot, int ch, int channels)
{
    if (!check_slot(slot)) return 0;
    if (ch < 0 || ch >= channels) return fail(ERR_INVALID_CHANNEL);
    return 1;
}

int pac_ReadDICNT(void *h, int slot, int ch, int total, uint32_t *value)
{
    if (!check_channel(slot, ch, MOD(slot).di_ch) || ch >= total) return ch >= total ? fail(ERR_INVALID_CHANNEL) : 0;
    *value = slot_state[slot].counter[ch];
    return 1;
}

int pac_ClearDICNT(void *h, int slot, int ch, int total)
{
    if (!check_channel(slot, ch, MOD(slot).di_ch) || ch >= total) return ch >= total ? fail(ERR_INVALID_CHANNEL) : 0;
    slot_state[slot].counter[ch] = 0;
    return 1;
}

int pac_ReadCNT(void *h, int slot, int ch, uint32_t *value)
{
    if (!check_channel(slot, ch, 32)) return 0;
    *value = slot_state[slot].counter[ch];
    return 1;
}

int pac_ClearCNT(void *h, int slot, int ch)
{
    if (!check_channel(slot, ch, 32)) return 0;
    slot_state[slot].counter[ch] = slot_state[slot].overflow[ch] = 0;
    return 1;
}

int pac_ReadCNTOverflow(void *h, int slot, int ch, int *overflow)
{
    if (!check_channel(slot, ch, 32)) return 0;
    *overflow = slot_state[slot].overflow[ch];
    return 1;
}

/* Analog I/O: outputs read back; an input channel reads what the AO-4 module in slot 2 writes on
 * the same channel (inputs 4..7 are open and read 0). Range -10..+10 V, hex -32768..32767. */
int pac_WriteAO(void *h, int slot, int ch, int total, float value)
{
    if (!check_channel(slot, ch, MOD(slot).ao_ch) || ch >= total) return ch >= total ? fail(ERR_INVALID_CHANNEL) : 0;
    if (value < -10 || value > 10) return fail(ERR_UNKNOWN);
    slot_state[slot].ao[ch] = value;
    return 1;
}

int pac_ReadAO(void *h, int slot, int ch, int total, float *value)
{
    if (!check_channel(slot, ch, MOD(slot).ao_ch) || ch >= total) return ch >= total ? fail(ERR_INVALID_CHANNEL) : 0;
    *value = slot_state[slot].ao[ch];
    return 1;
}

int pac_ReadAI(void *h, int slot, int ch, int total, float *value)
{
    if (!check_channel(slot, ch, MOD(slot).ai_ch) || ch >= total) return ch >= total ? fail(ERR_INVALID_CHANNEL) : 0;
    *value = ch < 4 ? slot_state[2].ao[ch] : 0;
    return 1;
}

int pac_ReadAIHex(void *h, int slot, int ch, int total, int *value)
{
    float v;
    if (!pac_ReadAI(h, slot, ch, total, &v)) return 0;
    *value = (int)lroundf(v / 10 * 32767);
    return 1;
}

int pac_ReadAIAll(void *h, int slot, float *values)
{
    if (!check_slot(slot)) return 0;
    if (!modules[slot].ai_ch) return fail(ERR_INVALID_CHANNEL);
    for (int ch = 0; ch < modules[slot].ai_ch; ch++) pac_ReadAI(h, slot, ch, modules[slot].ai_ch, &values[ch]);
    return 1;
}

int pac_ReadAIAllHex(void *h, int slot, int *values)
{
    if (!check_slot(slot)) return 0;
    if (!modules[slot].ai_ch) return fail(ERR_INVALID_CHANNEL);
    for (int ch = 0; ch < modules[slot].ai_ch; ch++) pac_ReadAIHex(h, slot, ch, modules[slot].ai_ch, &values[ch]);
    return 1;
}

/* Watchdogs: 0 hardware, 1 OS; time in ms for the OS watchdog. */
int pac_EnableWatchDog(int w, uint32_t value)
{
    if (w != 0 && w != 1) return fail(ERR_INVALID_WDT);
    wdt[w].enabled = 1;
    wdt[w].time = value;
    clock_gettime(CLOCK_MONOTONIC, &wdt[w].refreshed);
    return 1;
}

void pac_DisableWatchDog(int w) { if (w == 0 || w == 1) wdt[w].enabled = 0; else fail(ERR_INVALID_WDT); }
void pac_RefreshWatchDog(int w) { if (w == 0 || w == 1) clock_gettime(CLOCK_MONOTONIC, &wdt[w].refreshed); }
int pac_GetWatchDogState(int w) { return (w == 0 || w == 1) ? wdt[w].enabled : fail(ERR_INVALID_WDT); }
uint32_t pac_GetWatchDogTime(int w) { return (w == 0 || w == 1) ? wdt[w].time : fail(ERR_INVALID_WDT); }

int pac_SetWatchDogTime(int w, uint32_t value)
{
    if (w != 0 && w != 1) return fail(ERR_INVALID_WDT);
    wdt[w].time = value;
    return 1;
}

/* Slot interrupts: an output change of the slot (above) sets the interrupt pending; pac_DoEvents
 * calls the registered callback of each enabled slot with a pending interrupt. */
int pac_RegisterSlotInterrupt(unsigned char slot, callback_t f)
{
    if (!check_slot(slot)) return 0;
    slot_state[slot].callback = f;
    return 1;
}

int pac_UnregisterSlotInterrupt(unsigned char slot)
{
    if (!check_slot(slot)) return 0;
    slot_state[slot].callback = NULL;
    slot_state[slot].intr_enabled = slot_state[slot].pending = 0;
    return 1;
}

int pac_SetSlotInterruptPriority(unsigned char slot, int priority)
{
    if (!check_slot(slot)) return 0;
    slot_state[slot].priority = priority;
    return 1;
}

void pac_EnableSlotInterrupt(unsigned char slot, int enable) { if (check_slot(slot)) slot_state[slot].intr_enabled = enable; }
void pac_InterruptDone(unsigned char slot) { if (check_slot(slot)) slot_state[slot].pending = 0; }
void pac_SetTriggerType(unsigned char slot, int type) { if (check_slot(slot)) slot_state[slot].trigger = type; }
void *pac_GetSlotInterruptEvent(unsigned char slot) { return check_slot(slot) ? slot_state[slot].event : NULL; }
void pac_SetSlotInterruptEvent(unsigned char slot, void *event) { if (check_slot(slot)) slot_state[slot].event = event; }

int pac_InterruptInitialize(unsigned char slot)
{
    if (!check_slot(slot)) return 0;
    if (!slot_state[slot].callback) return fail(ERR_INTR_CREATE);
    slot_state[slot].pending = 0;
    return 1;
}

void pac_DoEvents(void)
{
    for (int s = 0; s < SLOTS; s++)
        if (slot_state[s].pending && slot_state[s].intr_enabled && slot_state[s].callback)
            if (slot_state[s].callback() != 0 || slot_state[s].trigger != 1) slot_state[s].pending = 0;
}

unsigned char _pac_slot_inp(unsigned char slot, int addr) { return slot < SLOTS ? slot_state[slot].regs[addr & 0xFF] : 0; }
void _pac_slot_outp(unsigned char slot, int addr, unsigned char value) { if (slot < SLOTS) slot_state[slot].regs[addr & 0xFF] = value; }
void _pac_outp(int addr, unsigned char value) { ports[addr & 0xFFFF] = value; }

/* Serial ports. */
struct uart {
    int fd, checksum;
    uint32_t retry_ms, read_ms, write_ms;
    char term[8];
};

void *uart_Open(const char *connection)
{
    char name[64], parity = 'N';
    int baud = 9600, data = 8, stop = 1;
    if (sscanf(connection, "%63[^,],%d,%c,%d,%d", name, &baud, &parity, &data, &stop) < 1) return fail(ERR_UART_OPEN), INVALID_HANDLE;
    static const struct { int rate; speed_t code; } rates[] = {
        { 1200, B1200 }, { 2400, B2400 }, { 4800, B4800 }, { 9600, B9600 }, { 19200, B19200 },
        { 38400, B38400 }, { 57600, B57600 }, { 115200, B115200 } };
    speed_t speed = 0;
    for (size_t i = 0; i < sizeof rates / sizeof rates[0]; i++) if (rates[i].rate == baud) speed = rates[i].code;
    int fd = open(name, O_RDWR | O_NOCTTY);
    struct termios t;
    if (fd < 0 || !speed || tcgetattr(fd, &t) != 0) { if (fd >= 0) close(fd); return fail(ERR_UART_OPEN), INVALID_HANDLE; }
    cfmakeraw(&t);
    t.c_cflag &= ~(CSIZE | PARENB | PARODD | CSTOPB);
    t.c_cflag |= CLOCAL | CREAD | (data == 7 ? CS7 : CS8) | (stop == 2 ? CSTOPB : 0);
    if (parity == 'E' || parity == 'e') t.c_cflag |= PARENB;
    if (parity == 'O' || parity == 'o') t.c_cflag |= PARENB | PARODD;
    cfsetispeed(&t, speed);
    cfsetospeed(&t, speed);
    tcsetattr(fd, TCSANOW, &t);
    struct uart *u = calloc(1, sizeof *u);
    u->fd = fd;
    u->retry_ms = 50;
    u->read_ms = u->write_ms = 300;
    strcpy(u->term, "\r");
    return u;
}

static struct uart *handle(void *h)
{
    if (!h || h == INVALID_HANDLE) { fail(ERR_UART_HANDLE); return NULL; }
    return h;
}

int uart_Close(void *h)
{
    struct uart *u = handle(h);
    if (!u) return 0;
    close(u->fd);
    free(u);
    return 1;
}

void uart_SetTimeOut(void *h, uint32_t ms, int type)
{
    struct uart *u = handle(h);
    if (!u) return;
    if (type == 0 || type == 1) u->retry_ms = ms;
    if (type == 0 || type == 2) u->read_ms = ms;
    if (type == 0 || type == 3) u->write_ms = ms;
}

void uart_EnableCheckSum(void *h, int enable) { struct uart *u = handle(h); if (u) u->checksum = enable; }

void uart_SetTerminator(void *h, const char *term)
{
    struct uart *u = handle(h);
    if (u) snprintf(u->term, sizeof u->term, "%s", term);
}

static int write_all(struct uart *u, const void *buf, size_t n)
{
    return write(u->fd, buf, n) == (ssize_t)n ? 1 : fail(ERR_UART_WRITE);
}

/* Reads until the terminator (stripped; term NULL: until length bytes), or times out. */
static int read_until(struct uart *u, char *buf, size_t length, const char *term)
{
    size_t n = 0, tl = term ? strlen(term) : 0;
    uint32_t wait = u->read_ms;
    struct pollfd p = { u->fd, POLLIN, 0 };
    while (n < length) {
        if (poll(&p, 1, wait) <= 0) return fail(ERR_UART_TIMEOUT);
        if (read(u->fd, buf + n, 1) != 1) return fail(ERR_UART_TIMEOUT);
        n++;
        wait = u->retry_ms;
        if (tl && n >= tl && memcmp(buf + n - tl, term, tl) == 0) { buf[n - tl] = 0; return 1; }
    }
    return term ? fail(ERR_UART_TIMEOUT) : 1;
}

static void checksum(const char *s, char *out)
{
    unsigned sum = 0;
    while (*s) sum += (unsigned char)*s++;
    sprintf(out, "%02X", sum & 0xFF);
}

int uart_Send(void *h, const char *buf)
{
    struct uart *u = handle(h);
    char cs[3] = "";
    if (!u) return 0;
    if (u->checksum) checksum(buf, cs);
    return write_all(u, buf, strlen(buf)) && write_all(u, cs, strlen(cs)) && write_all(u, u->term, strlen(u->term));
}

int uart_Recv(void *h, char *buf)
{
    struct uart *u = handle(h);
    char cs[3];
    if (!u || !read_until(u, buf, 1023, u->term)) return 0;
    if (u->checksum) {
        size_t n = strlen(buf);
        if (n < 2) return fail(ERR_UART_CHECKSUM);
        char given[3] = { buf[n - 2], buf[n - 1], 0 };
        buf[n - 2] = 0;
        checksum(buf, cs);
        if (strcasecmp(cs, given) != 0) return fail(ERR_UART_CHECKSUM);
    }
    return 1;
}

int uart_SendCmd(void *h, const char *cmd, char *result)
{
    return uart_Send(h, cmd) && uart_Recv(h, result);
}

int uart_Write(void *h, const char *buf) { struct uart *u = handle(h); return u && write_all(u, buf, strlen(buf)); }

int uart_Read(void *h, char *buf)
{
    struct uart *u = handle(h);
    return u && read_until(u, buf, 1023, u->term);
}

int uart_BinSend(void *h, const void *buf, int length) { struct uart *u = handle(h); return u && write_all(u, buf, length); }
int uart_BinRecv(void *h, void *buf, int length) { struct uart *u = handle(h); return u && read_until(u, buf, length, NULL); }

int uart_BinSendCmd(void *h, const void *cmd, int length, void *result, int result_length)
{
    return uart_BinSend(h, cmd, length) && uart_BinRecv(h, result, result_length);
}

int uart_GetOutputLineStatus(void *h)
{
    struct uart *u = handle(h);
    int queued = 0;
    return u && ioctl(u->fd, TIOCOUTQ, &queued) == 0 && queued == 0;
}

uint32_t uart_GetDataSize(void *h, int which)
{
    struct uart *u = handle(h);
    int n = 0;
    if (!u || ioctl(u->fd, which == 0 ? FIONREAD : TIOCOUTQ, &n) != 0) return 0;
    return n;
}

int uart_GetLineStatus(void *h, int pin)
{
    struct uart *u = handle(h);
    int lines = 0;
    if (!u) return 0;
    if (ioctl(u->fd, TIOCMGET, &lines) != 0) return fail(ERR_UNKNOWN);
    return (lines & pin) != 0;
}

/* coredll PurgeComm: 4 clears the output buffer, 8 the input buffer. */
int PurgeComm(void *h, uint32_t flags)
{
    struct uart *u = handle(h);
    if (!u) return 0;
    if (flags & 4) tcflush(u->fd, TCOFLUSH);
    if (flags & 8) tcflush(u->fd, TCIFLUSH);
    return 1;
}
