/*
 * Stand-in for the Win32 serial port calls of kernel32 and for the Modbus devices on the line.
 *
 * Mono maps DllImport("kernel32.dll") to the process itself, so this library, preloaded into the
 * mono process with LD_PRELOAD, answers CommLib's NativeMethods. Ports are named "COMn" or
 * "\\.\COMn"; handles are small numbers.
 *
 * The setting EVTADEX_SIM_DEVICES lists the simulated devices, separated by ';':
 *     port:address:model:baud:parity        for example "COM3:1:19:9600:E;COM3:2:21:9600:E"
 * with parity N, O or E. A port exists only when a device is listed on it; any other name fails
 * in CreateFile with ERROR_FILE_NOT_FOUND, and a port that is already open with
 * ERROR_ACCESS_DENIED.
 *
 * A device answers only a well-formed frame with a right CRC, sent to its own address at its own
 * baud rate and parity. It answers the model query (0x11: reply address, 0x11, model high, model
 * low, CRC), read holding registers (0x03), write single register (0x06, echoed) and read coils
 * (0x01: coil n is bit n%16 of register n/16); other functions get exception 1 and a bad
 * quantity exception 3. Its 65536 registers start at 0 and keep what is written for the life of
 * the process. SetCommState refuses a baud rate of 0.
 */
#include <errno.h>
#include <pthread.h>
#include <stdio.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_DEVICES 16
#define MAX_HANDLES 32
#define RX_SIZE 1024
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define PURGE_RXCLEAR 0x0008

typedef struct {
    uint32_t DCBlength, BaudRate, Flags;
    uint16_t wReserved, XonLim, XoffLim;
    uint8_t ByteSize, Parity, StopBits;
    char XonChar, XoffChar, ErrorChar, EofChar, EvtChar;
    uint16_t wReserved1;
} DCB;

typedef struct {
    uint32_t ReadIntervalTimeout, ReadTotalTimeoutMultiplier, ReadTotalTimeoutConstant;
    uint32_t WriteTotalTimeoutMultiplier, WriteTotalTimeoutConstant;
} COMMTIMEOUTS;

typedef struct {
    char port[16];
    int address, model, parity;
    uint32_t baud;
    uint16_t registers[65536];
} Device;

typedef struct {
    int used;
    char port[16];
    DCB dcb;
    COMMTIMEOUTS timeouts;
    uint8_t rx[RX_SIZE];
    int rxLength;
} Handle;

static Device *devices[MAX_DEVICES];
static int deviceCount;
static Handle handles[MAX_HANDLES];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_once_t loaded = PTHREAD_ONCE_INIT;

static int parityCode(char c)
{
    switch (c) {
    case 'O': case 'o': return 1;
    case 'E': case 'e': return 2;
    default: return 0;
    }
}

static void loadDevices(void)
{
    const char *setting = getenv("EVTADEX_SIM_DEVICES");
    if (setting == NULL)
        return;
    char *copy = strdup(setting), *save = NULL;
    for (char *item = strtok_r(copy, ";", &save); item != NULL && deviceCount < MAX_DEVICES;
         item = strtok_r(NULL, ";", &save)) {
        char port[16], parity = 'N';
        int address, model;
        unsigned baud;
        if (sscanf(item, " %15[^:]:%d:%d:%u:%c", port, &address, &model, &baud, &parity) < 4)
            continue;
        Device *device = calloc(1, sizeof(Device));
        strcpy(device->port, port);
        device->address = address;
        device->model = model;
        device->baud = baud;
        device->parity = parityCode(parity);
        devices[deviceCount++] = device;
    }
    free(copy);
}

static uint16_t crc16(const uint8_t *data, int length)
{
    uint16_t crc = 0xFFFF;
    for (int i = 0; i < length; i++) {
        crc ^= data[i];
        for (int bit = 0; bit < 8; bit++)
            crc = (crc & 1) ? (uint16_t)((crc >> 1) ^ 0xA001) : (uint16_t)(crc >> 1);
    }
    return crc;
}

static const char *portName(const char *name)
{
    return strncmp(name, "\\\\.\\", 4) == 0 ? name + 4 : name;
}

static Handle *handleOf(void *h)
{
    intptr_t index = (intptr_t)h - 1;
    if (index < 0 || index >= MAX_HANDLES || !handles[index].used)
        return NULL;
    return &handles[index];
}

static void reply(Handle *handle, uint8_t *frame, int length)
{
    uint16_t crc = crc16(frame, length);
    frame[length++] = crc & 0xFF;
    frame[length++] = crc >> 8;
    if (handle->rxLength + length <= RX_SIZE) {
        memcpy(handle->rx + handle->rxLength, frame, length);
        handle->rxLength += length;
    }
}

static void exceptionReply(Handle *handle, const uint8_t *request, uint8_t code)
{
    uint8_t frame[5] = { request[0], (uint8_t)(request[1] | 0x80), code };
    reply(handle, frame, 3);
}

/* One request frame reaching the devices on the handle's port. */
static void answer(Handle *handle, const uint8_t *in, int length)
{
    if (length < 4 || crc16(in, length - 2) != (uint16_t)(in[length - 2] | in[length - 1] << 8))
        return;
    for (int d = 0; d < deviceCount; d++) {
        Device *device = devices[d];
        if (strcasecmp(device->port, handle->port) != 0 || device->address != in[0]
            || device->baud != handle->dcb.BaudRate || device->parity != handle->dcb.Parity)
            continue;
        uint8_t out[RX_SIZE];
        unsigned start = in[2] << 8 | in[3], count = in[4] << 8 | in[5];
        if (in[1] == 0x11 && length == 4) {
            uint8_t frame[6] = { in[0], 0x11, (uint8_t)(device->model >> 8), (uint8_t)device->model };
            reply(handle, frame, 4);
        } else if ((in[1] == 0x03 || in[1] == 0x06 || in[1] == 0x01) && length != 8) {
            continue;
        } else if (in[1] == 0x03) {
            if (count < 1 || count > 125) { exceptionReply(handle, in, 3); continue; }
            out[0] = in[0]; out[1] = 0x03; out[2] = (uint8_t)(count * 2);
            for (unsigned i = 0; i < count; i++) {
                uint16_t value = device->registers[(start + i) & 0xFFFF];
                out[3 + 2 * i] = value >> 8;
                out[4 + 2 * i] = value & 0xFF;
            }
            reply(handle, out, 3 + 2 * count);
        } else if (in[1] == 0x06) {
            device->registers[start] = (uint16_t)count;
            memcpy(out, in, 6);
            reply(handle, out, 6);
        } else if (in[1] == 0x01) {
            if (count < 1 || count > 2000) { exceptionReply(handle, in, 3); continue; }
            unsigned bytes = (count + 7) / 8;
            out[0] = in[0]; out[1] = 0x01; out[2] = (uint8_t)bytes;
            memset(out + 3, 0, bytes);
            for (unsigned i = 0; i < count; i++) {
                unsigned coil = (start + i) & 0xFFFF;
                if (device->registers[coil / 16] & (1 << (coil % 16)))
                    out[3 + i / 8] |= (uint8_t)(1 << (i % 8));
            }
            reply(handle, out, 3 + bytes);
        } else {
            exceptionReply(handle, in, 1);
        }
    }
}

void *CreateFileA(const char *name, uint32_t access, uint32_t share, void *security,
                  uint32_t disposition, uint32_t flags, void *templateFile)
{
    pthread_once(&loaded, loadDevices);
    const char *port = portName(name);
    pthread_mutex_lock(&lock);
    int exists = 0;
    for (int d = 0; d < deviceCount; d++)
        if (strcasecmp(devices[d]->port, port) == 0)
            exists = 1;
    int error = exists ? 0 : ERROR_FILE_NOT_FOUND, index = -1;
    for (int i = 0; i < MAX_HANDLES && error == 0; i++)
        if (handles[i].used && strcasecmp(handles[i].port, port) == 0)
            error = ERROR_ACCESS_DENIED;
    for (int i = 0; i < MAX_HANDLES && error == 0 && index < 0; i++)
        if (!handles[i].used)
            index = i;
    if (error == 0 && index < 0)
        error = ERROR_ACCESS_DENIED;
    if (error == 0) {
        Handle *handle = &handles[index];
        memset(handle, 0, sizeof(Handle));
        handle->used = 1;
        strncpy(handle->port, port, sizeof(handle->port) - 1);
        handle->dcb.DCBlength = sizeof(DCB);
        handle->dcb.BaudRate = 9600;
        handle->dcb.ByteSize = 8;
    }
    pthread_mutex_unlock(&lock);
    errno = error;
    return error ? (void *)(intptr_t)-1 : (void *)(intptr_t)(index + 1);
}

void *CreateFile(const char *name, uint32_t access, uint32_t share, void *security,
                 uint32_t disposition, uint32_t flags, void *templateFile)
{
    return CreateFileA(name, access, share, security, disposition, flags, templateFile);
}

/* Runs body on the handle under the lock; an unknown handle fails with ERROR_INVALID_HANDLE. */
#define WITH_HANDLE(h, body)                                      \
    do {                                                          \
        pthread_mutex_lock(&lock);                                \
        Handle *handle = handleOf(h);                             \
        if (handle != NULL) { body; }                             \
        pthread_mutex_unlock(&lock);                              \
        errno = handle != NULL ? 0 : ERROR_INVALID_HANDLE;        \
        return handle != NULL;                                    \
    } while (0)

int CloseHandle(void *h) { WITH_HANDLE(h, handle->used = 0); }
int CancelIo(void *h) { WITH_HANDLE(h, ); }
int SetupComm(void *h, uint32_t inQueue, uint32_t outQueue) { WITH_HANDLE(h, ); }
int GetCommState(void *h, DCB *dcb) { WITH_HANDLE(h, *dcb = handle->dcb); }
/* A baud rate of 0 cannot be set: refused with ERROR_INVALID_PARAMETER, as a driver does. */
int SetCommState(void *h, const DCB *dcb)
{
    if (dcb->BaudRate == 0) { errno = ERROR_INVALID_PARAMETER; return 0; }
    WITH_HANDLE(h, handle->dcb = *dcb);
}
int GetCommTimeouts(void *h, COMMTIMEOUTS *t) { WITH_HANDLE(h, *t = handle->timeouts); }
int SetCommTimeouts(void *h, const COMMTIMEOUTS *t) { WITH_HANDLE(h, handle->timeouts = *t); }
int ClearCommError(void *h, uint32_t *errors, void *stat) { WITH_HANDLE(h, if (errors) *errors = 0); }
int PurgeComm(void *h, uint32_t flags)
{
    WITH_HANDLE(h, if (flags & PURGE_RXCLEAR) handle->rxLength = 0);
}

int WriteFile(void *h, const uint8_t *buffer, uint32_t length, uint32_t *written, void *overlapped)
{
    WITH_HANDLE(h, answer(handle, buffer, (int)length); if (written) *written = length);
}

/* Returns what the devices have answered, up to length bytes; fewer when less came, as a read
 * that runs into its timeout does. */
int ReadFile(void *h, uint8_t *buffer, uint32_t length, uint32_t *read, void *overlapped)
{
    WITH_HANDLE(h, {
        int count = handle->rxLength < (int)length ? handle->rxLength : (int)length;
        memcpy(buffer, handle->rx, count);
        memmove(handle->rx, handle->rx + count, handle->rxLength - count);
        handle->rxLength -= count;
        if (read) *read = (uint32_t)count;
    });
}
