/* Stand-in for the native SerialPortDevice library (the sensor hub device behind
 * PNSerialPortDeviceWin): it emulates a hub with its sensors behind that serial-port API. Replies are
 * frames that the project's PNSerialPortFrame_* decoders read; sensor data comes from a hub-traffic
 * recording named by a setting. Frame rules and the data frame layout: hubframe.h.
 *
 * Settings (environment variables):
 *   ZALROVEX_HUB_RECORDING     hub-traffic recording in the project's hex-line format (what
 *                              PNSerialPortDeviceWin.SaveBuffer writes: one line per read, bytes as hex;
 *                              spaces and line breaks between bytes are ignored). Its 09 frames are
 *                              played in real time at 96 hub frames a second, looped. Without it the
 *                              sensors send no data (they show as lost). Read again when it changes.
 *   ZALROVEX_HUB_SENSORS       the sensors switched on, "id[:MHz[:level]]" items and "a-b" ranges,
 *                              comma-separated (default "1-18": the full-body set, 18 the club); MHz is
 *                              the sensor's channel (default the hub's), level its battery 0..7
 *                              (default 6). Read when the port opens: opening switches them on. Read
 *                              again when it changes: the sensors it lists are then the ones there,
 *                              switched on (a sensor switched on by hand, such as a spare).
 *   ZALROVEX_HUB_PORT          the only port name that opens (default: any name opens). Set to another
 *                              name while the port is open, the hub is unplugged: the port closes.
 *   ZALROVEX_HUB_FIRMWARE_DIR  folder with the plain firmware images (mbh_b.bin, mbh_a.bin, mbs_b.bin,
 *                              mbs_am0.bin, mbs_am4.bin); a part that is flashed takes the version of
 *                              its image there (read at 0x400 as SenserManager reads it), because the
 *                              uploaded data is encrypted. Without it a flashed part keeps its version.
 * Each sensor plays the data recorded under the id it was switched on with, also after ChangeDensorID
 * has renamed it.
 *
 * Command table. The class that sends these, PNSerialPortSocket, is missing from the first commit;
 * this table is the encoding its members are to use (PNSerialPortFrame_Command.getHubCommandStream,
 * getCommandStream, getFirmwareDataStream, getCompassSetCalibrationDataStream and
 * PNSerialPortFrame_ImpactThreshold build the frames). Command frames are 13 bytes,
 * FD 01 seq A0 dst cmd p0 p1 p2 p3 p4 parity FE, written below as "dst: cmd p0 p1 p2 p3 p4"
 * (cmd 01 system, 02 query, 03 config, 0B compass, as the constants in PNSerialPortFrame_Command,
 * PNSerialPortFrame_Response and PNSerialPortFrame_Base name them). Replies carry the request's seq:
 *   R(c)     response FD 02 seq src A0 cmd p0 p1 p2 p3 c parity FE (PNSerialPortFrame_Response);
 *            c 00 done, 01 refused (unknown command or parameter)
 *   X(r)     result FD 03 seq src A0 b5 b6 b7 r0 r1 r2 parity FE, b5..b7 = the request's bytes 5..7,
 *            r = 00 00 00 on success (PNSerialPortFrame_CompassCaliCmdResult, and with b5..b7 =
 *            01 03 08 the gyroscope result, with 01 00 >=0A the sensor jump result)
 *   L(t: ..) long frame FD 04 seq src A0 t len payload parity FE, len = 9 + payload
 * src is the device addressed (B0 the hub, or a sensor id). A command to a sensor that the hub does
 * not hear (off, or on another channel) gets no reply. Where the code is silent, the parameter
 * encoding below is this stand-in's own plain choice: p0 names the function, p1.. its arguments.
 *
 *   StartHubConnection             B0: 01 00 01 00 00 00        R(00), L(12)
 *   StartRealtimeRecording         B0: 01 00 02 01 00 00        R(00), then data mode, nine-axis
 *   StartSixAxisRealtimeRecording  B0: 01 00 02 00 00 00        R(00), then data mode, six-axis
 *                                                               (magnetometer bytes 0, flag clear)
 *   StopRealtimeRecording(sl, st)  B0: 01 00 03 sl 00 00        R(00), data mode ends (sl = sleep
 *                                  (sent when st is true)       flag; sensors wake with the next
 *                                                               start, so it has no other effect)
 *   StopDataMode                   B0: 01 00 03 00 00 00        R(00), data and compass modes end
 *   PowerOffSensors                B0: 01 00 04 00 00 00        R(00), the sensors heard switch off
 *                                                               until the port is opened again
 *   Cmd_ResetHub (and, after its   B0: 01 00 05 00 00 00        R(00), modes end, upload buffer
 *   delay, Cmd_ResetHubWithDelay)                               cleared
 *   Cmd_UseFlashBuffer(size)       B0: 01 00 06 s0 s1 s2        R(00), upload of size bytes (24-bit
 *                                                               LE) begins at frame 0
 *   Cmd_UpLoadFirmWareDataFrame    FD 07 f0 f1 A0 B0 n0 n1 data[n] parity FE (f frame number, n data
 *     (frame, data, start, len)    length, 16-bit LE)           X from B0 with seq f0: 00 00 00 for
 *                                                               the next frame or a repeat, 01 00 00
 *                                                               for a frame out of order
 *   Cmd_UpdateHubFirmware(boot)    B0: 01 00 07 b 00 00         X: 00 00 00 when the announced size
 *                                  (b 0 boot, 1 app)            has arrived, 02 00 00 when not
 *   Cmd_UpdateSensorFirmwareBoot/  id: 01 00 08 p 00 00         X from id, as above
 *     M0/M4(id)                    (p 0 boot, 1 m0, 2 m4)
 *   Cmd_SenSorJump(id)             id: 01 00 0A 00 00 00        X from id: 00 00 00
 *   ChangeDensorID(old, new)       old: 01 00 09 new 00 00      R(00) from old; it then sends as new
 *   GroupGyroscopeCaliStart/Step2/ B0: 01 03 08 s 00 00         R(00); 1 s later L(79: ids of the
 *     Step3 (s 1, 2, 3)                                         sensors that moved or sent no data)
 *                                                               and X(n 00 00), n = their count
 *   Cmd_GetHubVersion              B0: 02 01 00 00 00 00        L(01: boot app), 3 bytes a version
 *   Cmd_GetHubVersion_New          B0: 02 01 01 00 00 00        the same reply
 *   Cmd_GetSensorsVersion          B0: 02 71 00 00 00 00        L(71: per sensor id m4 00 00 00 m0
 *                                                               boot), in id order
 *   Cmd_GetSensorsPowerInfo        B0: 02 72 00 00 00 00        L(72: per sensor id 00 level<<5)
 *   get hub frequency              B0: 02 12 00 00 00 00        L(12: MHz - 2400)
 *   get hub pid                    B0: 02 15 00 00 00 00        L(15: 00 x6, the pid last char first)
 *   Cmd_GetFirmareCert             B0: 02 16 00 00 00 00        L(16: the hub's 16-byte certificate)
 *   GetTriggeredClubData           12: 02 32 00 00 00 00        the last 32 frame again, if any
 *   SetFrequency(channel or MHz)   B0: 03 12 m 00 00 00         R(00), L(12); the sensors heard and
 *                                  (m = MHz - 2400)             the hub move to the channel
 *   SetHubFrequency(channel)       B0: 03 12 m 01 00 00         R(00), L(12); the hub alone moves
 *   SetSensorAxis(mode)            B0: 03 20 a 00 00 00         R(00); a 0 six-axis, 1 nine-axis
 *   SetAxisModeEnableApose         B0: 03 21 01 00 00 00        R(00); kept, no other effect
 *   SendCompassCali1(id)           id: 0B 01 00 00 00 00        X from id: 00 00 00; the sensor
 *                                                               enters compass mode
 *   SendCompassCali2               B0: 0B 02 00 00 00 00        one L(08: x y z, int16 raw) from
 *                                                               each sensor in compass mode (src id)
 *   CompassCaliStart               B0: 0B 03 00 00 00 00        R(00), then L(08) from each sensor
 *                                                               in compass mode, 96 a second
 *   CompassCaliStop                B0: 0B 04 00 00 00 00        R(00); compass mode ends
 *   SensorDataPersistent(id)       id: 0B 05 00 00 00 00        X from id: 00 00 00 when calibration
 *                                                               data was set, else 01 00 00
 *   CompassSetCalibrationData      FD 0A seq A0 id 0B 39 m[9] b[3] parity FE (floats LE, the matrix
 *     (id, 48 bytes)               row-major, then the offset)  X from id: 00 00 00
 *   SetImpactThreshold(v)          FD 0A seq A0 12 55 0F v(int32 LE, deg/s) 00 00 parity FE
 *                                                               X from 12: 00 00 00
 * A 0A frame carries its length at +6, as both 0A builders write it and PNSerialPortFrame_Base reads it
 * (the hub sends none). Versions are 3 bytes as VersionDef.GetVersion reads
 * them: (sub << 4 | ctrl), (main << 4), test.
 *
 * Sent by the hub unasked (seq = the hub's own count): in data mode one 09 frame per sensor heard per
 * hub frame and L(72) once a second; and the club sensor's impact data: when its gyro magnitude
 * reaches the impact threshold (1000 deg/s until set), once the hub frame 0.5 s later is out, a 32
 * frame for that hub frame (flag impact) and then 33 frames for the 1.5 s before and the 0.5 s after
 * it; one impact each time the data mode starts or the threshold is set (the program sets it at every
 * capture start).
 *
 * The status-changed callback is called on open and close. The received-data callback is kept but
 * not called: the bytes are handed out by SerialPortRead only (the project's socket reads them there;
 * calling both would hand every byte twice). Bool results are 4-byte ints, as P/Invoke reads bool.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <time.h>
#include <pthread.h>
#include "hubframe.h"

enum { PORT_CLOSED = 0, PORT_OPENED = 1, PORT_ERROR = 2, PORT_INVALID = 3 };
enum { MODE_IDLE, MODE_DATA, MODE_COMPASS };

#define MAX_DEVICES 16
#define MAX_SENSORS 32
#define TRIGGER_POST (HUB_RATE / 2)
#define TRIGGER_PRE (HUB_RATE * 3 / 2)

typedef void (*ReceivedDataCallback)(uintptr_t port, const uint8_t *data, int len);
typedef void (*StatusChangedCallback)(uintptr_t port, int status, const char *message);

typedef struct
{
    int slot;            /* the id its data has in the recording */
    int id;
    int mhz;
    int level;
    int on;
    int compass;
    int hasCalibration;
    float calibration[12];
    uint8_t version[3][4]; /* boot, m0, m4 as main, sub, ctrl, test */
} Sensor;

/* The hub and its sensors: kept across handles, as the physical devices are. */
static struct
{
    int ready;
    char sensorSetting[512];
    int count;
    Sensor sensors[MAX_SENSORS];
    int mhz;
    uint8_t boot[4];
    uint8_t app[4];
    uint8_t cert[16];
    int threshold;
    int aposeAxis;
} hub;

typedef struct
{
    char path[1024];
    uint8_t *frames;
    int *first;
    int *count;
    int ticks;
} Recording;

static Recording recording;

typedef struct
{
    int used;
    int open;
    char port[256];
    ReceivedDataCallback onData;
    StatusChangedCallback onStatus;
    double openedAt;
    int mode;
    int nineAxis;
    long nextTick;
    long dataStart;
    uint8_t seq;
    uint8_t *out;
    int outLen;
    int outCap;
    HubStream in;
    double gyroDue[4];
    uint8_t gyroSeq[4];
    int armed;
    long triggerTick;
    uint8_t lastTrigger[DF_LEN];
    int hasTrigger;
    long flashSize;
    long flashReceived;
    int flashNext;
} Device;

static Device devices[MAX_DEVICES];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static double now_seconds(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec / 1e9;
}

static Device *device_of(uintptr_t sp)
{
    if (sp < 1 || sp > MAX_DEVICES || !devices[sp - 1].used)
    {
        return NULL;
    }
    return &devices[sp - 1];
}

static void set_version(uint8_t v[4], int main, int sub, int ctrl, int test)
{
    v[0] = main;
    v[1] = sub;
    v[2] = ctrl;
    v[3] = test;
}

static void put_version(uint8_t *p, const uint8_t v[4])
{
    p[0] = (uint8_t)((v[1] << 4) | (v[2] & 0x0F));
    p[1] = (uint8_t)(v[0] << 4);
    p[2] = v[3];
}

static void add_sensor(int id, int mhz, int level)
{
    if (id < 1 || id > 255 || hub.count >= MAX_SENSORS)
    {
        return;
    }
    Sensor *s = &hub.sensors[hub.count++];
    memset(s, 0, sizeof(*s));
    s->slot = id;
    s->id = id;
    s->mhz = mhz;
    s->level = level;
    s->on = 1;
    for (int i = 0; i < 3; i++)
    {
        set_version(s->version[i], 1, 0, 1, 0);
    }
}

/* Reads ZALROVEX_HUB_SENSORS when it differs from the last one read: the sensors it lists are then
 * the ones there, switched on (as by hand). */
static void read_sensor_setting(void)
{
    const char *setting = getenv("ZALROVEX_HUB_SENSORS");
    if (setting == NULL || *setting == 0)
    {
        setting = "1-18";
    }
    if (strncmp(setting, hub.sensorSetting, sizeof(hub.sensorSetting)) != 0)
    {
        snprintf(hub.sensorSetting, sizeof(hub.sensorSetting), "%s", setting);
        hub.count = 0;
        const char *p = setting;
        while (*p)
        {
            char *end;
            int from = (int)strtol(p, &end, 10), to = from, mhz = hub.mhz, level = 6;
            if (end == p)
            {
                p++;
                continue;
            }
            p = end;
            if (*p == '-')
            {
                to = (int)strtol(p + 1, &end, 10);
                p = end;
            }
            if (*p == ':')
            {
                mhz = (int)strtol(p + 1, &end, 10);
                p = end;
                if (*p == ':')
                {
                    level = (int)strtol(p + 1, &end, 10) & 7;
                    p = end;
                }
            }
            for (int id = from; id <= to; id++)
            {
                add_sensor(id, mhz, level);
            }
        }
    }
}

static void hub_setup(void)
{
    if (!hub.ready)
    {
        hub.ready = 1;
        hub.mhz = 2402;
        set_version(hub.boot, 1, 0, 1, 0);
        set_version(hub.app, 1, 0, 1, 0);
        hub.threshold = 1000;
        srand((unsigned)time(NULL) ^ (unsigned)(uintptr_t)&hub);
        for (int i = 0; i < 16; i++)
        {
            hub.cert[i] = (uint8_t)(rand() & 0xFF);
        }
        hub.sensorSetting[0] = 1; /* differs from any setting text, so the first open reads it */
    }
    read_sensor_setting();
    for (int i = 0; i < hub.count; i++)
    {
        hub.sensors[i].on = 1;
        hub.sensors[i].compass = 0;
    }
}

static int heard(const Sensor *s)
{
    return s->on && s->mhz == hub.mhz;
}

static Sensor *sensor_by_id(int id)
{
    for (int i = 0; i < hub.count; i++)
    {
        if (hub.sensors[i].id == id && heard(&hub.sensors[i]))
        {
            return &hub.sensors[i];
        }
    }
    return NULL;
}

/* ---- the recording ---- */

static void recording_clear(void)
{
    free(recording.frames);
    free(recording.first);
    free(recording.count);
    recording.frames = NULL;
    recording.first = recording.count = NULL;
    recording.ticks = 0;
}

static int hex_value(int c)
{
    if (c >= '0' && c <= '9') return c - '0';
    if (c >= 'a' && c <= 'f') return c - 'a' + 10;
    if (c >= 'A' && c <= 'F') return c - 'A' + 10;
    return -1;
}

static void keep_realtime(void *context, const uint8_t *f, int len)
{
    int *count = context;
    if (len == DF_LEN && f[1] == HUB_T_REALTIME)
    {
        memcpy(recording.frames + (*count)++ * DF_LEN, f, DF_LEN);
    }
}

/* Reads the hex lines into bytes, keeps the 09 frames and groups them into hub frames by their
 * counter. */
static void recording_load(const char *path)
{
    static HubStream stream;
    recording_clear();
    snprintf(recording.path, sizeof(recording.path), "%s", path);
    FILE *fp = fopen(path, "r");
    if (fp == NULL)
    {
        return;
    }
    size_t cap = 65536, n = 0;
    uint8_t *bytes = malloc(cap);
    int c, high = -1;
    while ((c = fgetc(fp)) != EOF)
    {
        int v = hex_value(c);
        if (c == '\n')
        {
            high = -1;
        }
        else if (v >= 0 && high < 0)
        {
            high = v;
        }
        else if (v >= 0)
        {
            if (n == cap)
            {
                bytes = realloc(bytes, cap *= 2);
            }
            bytes[n++] = (uint8_t)(high << 4 | v);
            high = -1;
        }
    }
    fclose(fp);
    int frameCount = 0;
    recording.frames = malloc(n / DF_LEN * DF_LEN + DF_LEN);
    stream.len = 0;
    hub_feed(&stream, bytes, (int)n, hub_frame_len, keep_realtime, &frameCount);
    free(bytes);
    recording.first = malloc(sizeof(int) * (frameCount + 1));
    recording.count = malloc(sizeof(int) * (frameCount + 1));
    for (int i = 0; i < frameCount; i++)
    {
        const uint8_t *f = recording.frames + i * DF_LEN;
        int t = recording.ticks - 1;
        int same = t >= 0 && hub_rd16(f + DF_COUNTER) == hub_rd16(recording.frames + recording.first[t] * DF_LEN + DF_COUNTER);
        for (int j = 0; same && j < recording.count[t]; j++)
        {
            same = recording.frames[(recording.first[t] + j) * DF_LEN + 3] != f[3];
        }
        if (!same)
        {
            t = recording.ticks++;
            recording.first[t] = i;
            recording.count[t] = 0;
        }
        recording.count[t]++;
    }
}

static Recording *recording_get(void)
{
    const char *path = getenv("ZALROVEX_HUB_RECORDING");
    if (path == NULL || *path == 0)
    {
        return NULL;
    }
    if (strcmp(path, recording.path) != 0)
    {
        recording_load(path);
    }
    return recording.ticks > 0 ? &recording : NULL;
}

/* The recorded data frame of a sensor (by its recorded id) for hub frame k, or NULL. */
static const uint8_t *recorded(long k, int slot)
{
    Recording *r = recording_get();
    if (r == NULL)
    {
        return NULL;
    }
    int t = (int)(k % r->ticks);
    for (int i = 0; i < r->count[t]; i++)
    {
        const uint8_t *f = r->frames + (r->first[t] + i) * DF_LEN;
        if (f[3] == slot)
        {
            return f;
        }
    }
    return NULL;
}

static double gyro_dps(const uint8_t *f)
{
    double x = hub_rd16(f + DF_GYRO), y = hub_rd16(f + DF_GYRO + 2), z = hub_rd16(f + DF_GYRO + 4);
    return sqrt(x * x + y * y + z * z) / 10.0;
}

/* ---- output ---- */

static void out(Device *d, const uint8_t *f, int len)
{
    if (d->outLen + len > (1 << 20))
    {
        d->outLen = 0; /* nobody reads: the oldest bytes are lost, as from a full serial buffer */
    }
    if (d->outLen + len > d->outCap)
    {
        d->outCap = (d->outLen + len) * 2;
        d->out = realloc(d->out, d->outCap);
    }
    memcpy(d->out + d->outLen, f, len);
    d->outLen += len;
}

static void send_long(Device *d, uint8_t seq, uint8_t src, uint8_t type, const uint8_t *payload, int n)
{
    uint8_t f[256];
    f[0] = HUB_START;
    f[1] = HUB_T_LONG_U;
    f[2] = seq;
    f[3] = src;
    f[4] = HUB_HOST;
    f[5] = type;
    f[6] = (uint8_t)(n + 9);
    memcpy(f + 7, payload, n);
    hub_seal(f, n + 9);
    out(d, f, n + 9);
}

static void send_response(Device *d, const uint8_t *req, uint8_t src, uint8_t code)
{
    uint8_t f[13];
    memcpy(f, req, 13);
    f[1] = HUB_T_RESPONSE;
    f[3] = src;
    f[4] = HUB_HOST;
    f[10] = code;
    hub_seal(f, 13);
    out(d, f, 13);
}

static void send_result(Device *d, uint8_t seq, uint8_t src, const uint8_t *echo, int r0, int r1, int r2)
{
    uint8_t f[13] = { HUB_START, HUB_T_RESULT, seq, src, HUB_HOST, echo[0], echo[1], echo[2], (uint8_t)r0, (uint8_t)r1, (uint8_t)r2 };
    hub_seal(f, 13);
    out(d, f, 13);
}

static void send_frequency(Device *d, uint8_t seq)
{
    uint8_t p = (uint8_t)(hub.mhz - 2400);
    send_long(d, seq, HUB_HUB, 0x12, &p, 1);
}

static void send_power(Device *d, uint8_t seq)
{
    uint8_t p[3 * 82];
    int n = 0;
    for (int id = 1; id < 256 && n + 3 <= (int)sizeof(p); id++)
    {
        Sensor *s = sensor_by_id(id);
        if (s != NULL)
        {
            p[n++] = (uint8_t)id;
            p[n++] = 0;
            p[n++] = (uint8_t)(s->level << 5);
        }
    }
    send_long(d, seq, HUB_HUB, 0x72, p, n);
}

/* A recorded frame re-sent as the hub sends it now: type, seq, id and counter of this moment. */
static void send_data(Device *d, const uint8_t *rec, uint8_t type, int id, long k, uint8_t flags)
{
    uint8_t f[DF_LEN];
    memcpy(f, rec, DF_LEN);
    f[1] = type;
    f[2] = d->seq++;
    f[3] = (uint8_t)id;
    f[4] = HUB_HOST;
    hub_wr16(f + DF_COUNTER, (int)(k & 0xFFFF));
    f[DF_FLAGS] = (f[DF_FLAGS] & DF_F_NINE_AXIS) | flags;
    if (!d->nineAxis)
    {
        memset(f + DF_MAG, 0, 6);
        f[DF_FLAGS] &= (uint8_t)~DF_F_NINE_AXIS;
    }
    f[DF_SUBFRAME] = 0;
    hub_seal(f, DF_LEN);
    if (type == HUB_T_TRIGGERED)
    {
        memcpy(d->lastTrigger, f, DF_LEN);
        d->hasTrigger = 1;
    }
    out(d, f, DF_LEN);
}

static void send_compass(Device *d, const Sensor *s, long k, uint8_t seq)
{
    const uint8_t *f = recorded(k, s->slot);
    if (f != NULL)
    {
        send_long(d, seq, (uint8_t)s->id, 0x08, f + DF_MAG, 6);
    }
}

/* ---- the hub's clock ---- */

static long tick_now(const Device *d)
{
    return (long)((now_seconds() - d->openedAt) * HUB_RATE);
}

/* The club sensor's impact data: the trigger and the buffered frames around it. */
static void club_tick(Device *d, const Sensor *club, long k)
{
    const uint8_t *f = recorded(k, club->slot);
    if (d->armed && f != NULL && gyro_dps(f) >= hub.threshold)
    {
        d->armed = 0;
        d->triggerTick = k;
    }
    if (d->triggerTick >= 0 && k > d->triggerTick + TRIGGER_POST)
    {
        const uint8_t *t = recorded(d->triggerTick, club->slot);
        if (t != NULL)
        {
            send_data(d, t, HUB_T_TRIGGERED, club->id, d->triggerTick, DF_F_IMPACT);
        }
        long from = d->triggerTick - TRIGGER_PRE < d->dataStart ? d->dataStart : d->triggerTick - TRIGGER_PRE;
        for (long j = from; j <= d->triggerTick + TRIGGER_POST; j++)
        {
            const uint8_t *b = recorded(j, club->slot);
            if (j != d->triggerTick && b != NULL)
            {
                send_data(d, b, HUB_T_BUFFERED, club->id, j, 0);
            }
        }
        d->triggerTick = -1;
    }
}

static void gyro_result(Device *d, uint8_t seq, long k)
{
    uint8_t failed[MAX_SENSORS];
    int n = 0;
    for (int i = 0; i < hub.count; i++)
    {
        Sensor *s = &hub.sensors[i];
        if (!heard(s))
        {
            continue;
        }
        int samples = 0, moved = 0;
        for (long j = k - HUB_RATE; j < k; j++)
        {
            const uint8_t *f = recorded(j < 0 ? 0 : j, s->slot);
            samples += f != NULL;
            moved |= f != NULL && gyro_dps(f) > 5.0;
        }
        if (samples == 0 || moved)
        {
            failed[n++] = (uint8_t)s->id;
        }
    }
    static const uint8_t echo[3] = { HUB_T_COMMAND, 0x03, 0x08 };
    send_long(d, seq, HUB_HUB, 0x79, failed, n);
    send_result(d, seq, HUB_HUB, echo, n, 0, 0);
}

/* Brings the hub up to now: due results, and the hub frames of the streaming modes. */
static void pump(Device *d)
{
    long k = tick_now(d);
    read_sensor_setting();
    for (int i = 0; i < 4; i++)
    {
        if (d->gyroDue[i] > 0 && now_seconds() >= d->gyroDue[i])
        {
            d->gyroDue[i] = 0;
            gyro_result(d, d->gyroSeq[i], k);
        }
    }
    if (d->mode == MODE_IDLE)
    {
        return;
    }
    if (k - d->nextTick > HUB_RATE)
    {
        d->nextTick = k - HUB_RATE;
    }
    for (; d->nextTick <= k; d->nextTick++)
    {
        long t = d->nextTick;
        for (int id = 1; id < 256; id++)
        {
            Sensor *s = sensor_by_id(id);
            if (s == NULL)
            {
                continue;
            }
            if (d->mode == MODE_COMPASS && s->compass)
            {
                send_compass(d, s, t, d->seq++);
            }
            else if (d->mode == MODE_DATA)
            {
                const uint8_t *f = recorded(t, s->slot);
                if (f != NULL)
                {
                    send_data(d, f, HUB_T_REALTIME, id, t, 0);
                }
                if (id == HUB_CLUB)
                {
                    club_tick(d, s, t);
                }
            }
        }
        if (d->mode == MODE_DATA && t % HUB_RATE == 0)
        {
            send_power(d, d->seq++);
        }
    }
}

/* ---- commands ---- */

static void image_version(const char *name, uint8_t v[4])
{
    const char *dir = getenv("ZALROVEX_HUB_FIRMWARE_DIR");
    char path[1200];
    uint8_t b[0x406];
    if (dir == NULL || *dir == 0)
    {
        return;
    }
    snprintf(path, sizeof(path), "%s/%s", dir, name);
    FILE *fp = fopen(path, "rb");
    if (fp == NULL)
    {
        return;
    }
    size_t n = fread(b, 1, sizeof(b), fp);
    fclose(fp);
    if (n <= 0x405)
    {
        return;
    }
    uint8_t m[4];
    for (int i = 0; i < 4; i++)
    {
        m[i] = b[0x400 + i] == 0x60 ? 0 : (uint8_t)(b[0x400 + i] - 0x20);
    }
    uint8_t one = (uint8_t)((m[1] << 4) | ((m[2] >> 2) & 0x0F));
    uint8_t two = (uint8_t)((m[2] << 6) | (m[3] & 0x3F));
    set_version(v, one & 0x0F, two >> 4, two & 0x0F, b[0x404]);
}

static int upload_complete(const Device *d)
{
    return d->flashSize > 0 && d->flashReceived >= d->flashSize;
}

static void system_command(Device *d, const uint8_t *f, Sensor *target)
{
    const uint8_t *p = f + 6;
    uint8_t seq = f[2], src = f[4];
    if (p[0] == 0x03 && p[1] == 0x08 && target == NULL)
    {
        for (int i = 0; i < 4; i++)
        {
            if (d->gyroDue[i] == 0)
            {
                d->gyroDue[i] = now_seconds() + 1.0;
                d->gyroSeq[i] = seq;
                break;
            }
        }
        send_response(d, f, src, 0);
        return;
    }
    if (p[0] != 0x00 || (p[1] >= 0x08 && p[1] <= 0x0A) != (target != NULL))
    {
        send_response(d, f, src, 1);
        return;
    }
    static const char *images[3] = { "mbs_b.bin", "mbs_am0.bin", "mbs_am4.bin" };
    switch (p[1])
    {
    case 0x01:
        send_response(d, f, src, 0);
        send_frequency(d, seq);
        return;
    case 0x02:
        d->mode = MODE_DATA;
        d->nineAxis = p[2] != 0;
        d->nextTick = d->dataStart = tick_now(d);
        d->armed = 1;
        d->triggerTick = -1;
        break;
    case 0x03:
        d->mode = MODE_IDLE;
        break;
    case 0x04:
        for (int i = 0; i < hub.count; i++)
        {
            if (heard(&hub.sensors[i]))
            {
                hub.sensors[i].on = 0;
                hub.sensors[i].compass = 0;
            }
        }
        break;
    case 0x05:
        d->mode = MODE_IDLE;
        d->flashSize = d->flashReceived = d->flashNext = 0;
        for (int i = 0; i < hub.count; i++)
        {
            hub.sensors[i].compass = 0;
        }
        break;
    case 0x06:
        d->flashSize = p[2] | (p[3] << 8) | (p[4] << 16);
        d->flashReceived = d->flashNext = 0;
        break;
    case 0x07:
        if (upload_complete(d))
        {
            image_version(p[2] ? "mbh_a.bin" : "mbh_b.bin", p[2] ? hub.app : hub.boot);
        }
        send_result(d, seq, src, f + 5, upload_complete(d) ? 0 : 2, 0, 0);
        return;
    case 0x08:
        if (upload_complete(d) && p[2] < 3)
        {
            image_version(images[p[2]], target->version[p[2]]);
        }
        send_result(d, seq, src, f + 5, upload_complete(d) && p[2] < 3 ? 0 : 2, 0, 0);
        return;
    case 0x09:
        send_response(d, f, src, 0);
        target->id = p[2];
        return;
    case 0x0A:
        send_result(d, seq, src, f + 5, 0, 0, 0);
        return;
    default:
        send_response(d, f, src, 1);
        return;
    }
    send_response(d, f, src, 0);
}

static void query_command(Device *d, const uint8_t *f, Sensor *target)
{
    uint8_t p[256];
    uint8_t seq = f[2];
    int n = 0;
    switch (f[6])
    {
    case 0x01:
        put_version(p, hub.boot);
        put_version(p + 3, hub.app);
        send_long(d, seq, HUB_HUB, 0x01, p, 6);
        return;
    case 0x71:
        for (int id = 1; id < 256 && n + 13 <= 246; id++)
        {
            Sensor *s = sensor_by_id(id);
            if (s != NULL)
            {
                p[n] = (uint8_t)id;
                put_version(p + n + 1, s->version[2]);
                memset(p + n + 4, 0, 3);
                put_version(p + n + 7, s->version[1]);
                put_version(p + n + 10, s->version[0]);
                n += 13;
            }
        }
        send_long(d, seq, HUB_HUB, 0x71, p, n);
        return;
    case 0x72:
        send_power(d, seq);
        return;
    case 0x12:
        send_frequency(d, seq);
        return;
    case 0x15:
    {
        static const char pid[] = "EMUHUB01";
        memset(p, 0, 6);
        for (n = 0; pid[n]; n++)
        {
            p[6 + n] = (uint8_t)pid[sizeof(pid) - 2 - n];
        }
        send_long(d, seq, HUB_HUB, 0x15, p, 6 + n);
        return;
    }
    case 0x16:
        send_long(d, seq, HUB_HUB, 0x16, hub.cert, 16);
        return;
    case 0x32:
        if (target != NULL && d->hasTrigger)
        {
            out(d, d->lastTrigger, DF_LEN);
        }
        return;
    }
    send_response(d, f, f[4], 1);
}

static void config_command(Device *d, const uint8_t *f)
{
    const uint8_t *p = f + 6;
    switch (p[0])
    {
    case 0x12:
        if (p[2] == 0)
        {
            for (int i = 0; i < hub.count; i++)
            {
                if (heard(&hub.sensors[i]))
                {
                    hub.sensors[i].mhz = 2400 + p[1];
                }
            }
        }
        hub.mhz = 2400 + p[1];
        send_response(d, f, HUB_HUB, 0);
        send_frequency(d, f[2]);
        return;
    case 0x20:
        d->nineAxis = p[1] != 0;
        break;
    case 0x21:
        hub.aposeAxis = p[1];
        break;
    default:
        send_response(d, f, HUB_HUB, 1);
        return;
    }
    send_response(d, f, HUB_HUB, 0);
}

static void compass_command(Device *d, const uint8_t *f, Sensor *target)
{
    uint8_t seq = f[2];
    int code = 0;
    switch (f[6])
    {
    case 0x01:
        if (target != NULL)
        {
            target->compass = 1;
            send_result(d, seq, (uint8_t)target->id, f + 5, 0, 0, 0);
        }
        return;
    case 0x02:
        for (int id = 1; id < 256; id++)
        {
            Sensor *s = sensor_by_id(id);
            if (s != NULL && s->compass)
            {
                send_compass(d, s, tick_now(d), seq);
            }
        }
        return;
    case 0x03:
        d->mode = MODE_COMPASS;
        d->nextTick = tick_now(d);
        break;
    case 0x04:
        d->mode = MODE_IDLE;
        for (int i = 0; i < hub.count; i++)
        {
            hub.sensors[i].compass = 0;
        }
        break;
    case 0x05:
        if (target != NULL)
        {
            send_result(d, seq, (uint8_t)target->id, f + 5, target->hasCalibration ? 0 : 1, 0, 0);
        }
        return;
    default:
        code = 1;
    }
    send_response(d, f, f[4], (uint8_t)code);
}

static void command(void *context, const uint8_t *f, int len)
{
    Device *d = context;
    Sensor *target = NULL;
    uint8_t dst = f[1] == HUB_T_FIRMWARE ? f[5] : f[4];
    if (dst != HUB_HUB)
    {
        target = sensor_by_id(dst);
        if (target == NULL)
        {
            return;
        }
    }
    if (f[1] == HUB_T_FIRMWARE)
    {
        int frame = f[2] | (f[3] << 8), n = f[6] | (f[7] << 8), ok = frame <= d->flashNext;
        if (frame == d->flashNext)
        {
            d->flashNext++;
            d->flashReceived += n;
        }
        send_result(d, f[2], HUB_HUB, f + 5, ok ? 0 : 1, 0, 0);
    }
    else if (f[1] == HUB_T_LONG_D && f[5] == 0x0B && target != NULL && len >= 7 + 48 + 2)
    {
        memcpy(target->calibration, f + 7, 48);
        target->hasCalibration = 1;
        send_result(d, f[2], (uint8_t)target->id, f + 5, 0, 0, 0);
    }
    else if (f[1] == HUB_T_LONG_D && f[5] == 0x55 && target != NULL && len >= 15)
    {
        hub.threshold = (int32_t)(f[7] | (f[8] << 8) | (f[9] << 16) | ((uint32_t)f[10] << 24));
        d->armed = 1;
        send_result(d, f[2], (uint8_t)target->id, f + 5, 0, 0, 0);
    }
    else if (f[1] == HUB_T_COMMAND && f[5] == 0x01)
    {
        system_command(d, f, target);
    }
    else if (f[1] == HUB_T_COMMAND && f[5] == 0x02)
    {
        query_command(d, f, target);
    }
    else if (f[1] == HUB_T_COMMAND && f[5] == 0x03 && target == NULL)
    {
        config_command(d, f);
    }
    else if (f[1] == HUB_T_COMMAND && f[5] == 0x0B)
    {
        compass_command(d, f, target);
    }
    else if (f[1] == HUB_T_COMMAND)
    {
        send_response(d, f, dst, 1);
    }
}

/* The length of a frame the host sent: 01 13 bytes, 07 10 + its data length, 0A its byte 6. */
static int host_frame_len(const uint8_t *b, int n)
{
    int len;
    if (b[0] != HUB_START)
    {
        return -2;
    }
    if (n < 8)
    {
        return -1;
    }
    switch (b[1])
    {
    case HUB_T_COMMAND:
        len = 13;
        break;
    case HUB_T_FIRMWARE:
        len = 10 + (b[6] | (b[7] << 8));
        break;
    case HUB_T_LONG_D:
        len = b[6];
        break;
    default:
        return -2;
    }
    if (len < 9)
    {
        return -2;
    }
    if (len > n)
    {
        return len > (int)sizeof(((HubStream *)0)->buf) ? -2 : -1;
    }
    return b[len - 1] == HUB_END && b[len - 2] == hub_parity(b, len - 2) ? len : -2;
}

/* ---- the API ---- */

uintptr_t CreateSerialPort(void)
{
    uintptr_t handle = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < MAX_DEVICES && handle == 0; i++)
    {
        if (!devices[i].used)
        {
            memset(&devices[i], 0, sizeof(Device));
            devices[i].used = 1;
            handle = (uintptr_t)i + 1;
        }
    }
    pthread_mutex_unlock(&lock);
    return handle;
}

int RegisterReceivedDataCallback(uintptr_t sp, ReceivedDataCallback handle)
{
    pthread_mutex_lock(&lock);
    Device *d = device_of(sp);
    if (d != NULL)
    {
        d->onData = handle;
    }
    pthread_mutex_unlock(&lock);
    return d != NULL;
}

int RegisterSerialPortStatusChangedCallback(uintptr_t sp, StatusChangedCallback handle)
{
    pthread_mutex_lock(&lock);
    Device *d = device_of(sp);
    if (d != NULL)
    {
        d->onStatus = handle;
    }
    pthread_mutex_unlock(&lock);
    return d != NULL;
}

/* Opens any port name, or only the one ZALROVEX_HUB_PORT names; the baud rate is not used. */
int OpenSerialPort(uintptr_t sp, const char *portName, int baudRate)
{
    (void)baudRate;
    StatusChangedCallback notify = NULL;
    int status = PORT_INVALID;
    const char *only = getenv("ZALROVEX_HUB_PORT");
    pthread_mutex_lock(&lock);
    Device *d = device_of(sp);
    if (d != NULL && d->open)
    {
        status = PORT_OPENED;
    }
    else if (d != NULL && portName != NULL && (only == NULL || *only == 0 || strcmp(only, portName) == 0))
    {
        hub_setup();
        d->open = 1;
        snprintf(d->port, sizeof(d->port), "%s", portName);
        d->openedAt = now_seconds();
        d->mode = MODE_IDLE;
        d->nineAxis = 1;
        d->outLen = d->in.len = 0;
        d->triggerTick = -1;
        d->hasTrigger = 0;
        d->flashSize = d->flashReceived = d->flashNext = 0;
        memset(d->gyroDue, 0, sizeof(d->gyroDue));
        status = PORT_OPENED;
        notify = d->onStatus;
    }
    pthread_mutex_unlock(&lock);
    if (notify != NULL)
    {
        notify(sp, status, "Port opened");
    }
    return status;
}

int SerialPortWrite(uintptr_t sp, const uint8_t *data, int len)
{
    pthread_mutex_lock(&lock);
    Device *d = device_of(sp);
    if (d == NULL || !d->open || data == NULL || len < 0)
    {
        pthread_mutex_unlock(&lock);
        return -1;
    }
    hub_feed(&d->in, data, len, host_frame_len, command, d);
    pthread_mutex_unlock(&lock);
    return len;
}

int SerialPortRead(uintptr_t sp, uint8_t *buffer, int bufferLen)
{
    pthread_mutex_lock(&lock);
    Device *d = device_of(sp);
    if (d == NULL || !d->open || buffer == NULL)
    {
        pthread_mutex_unlock(&lock);
        return -1;
    }
    pump(d);
    int n = d->outLen < bufferLen ? d->outLen : bufferLen;
    if (n > 0)
    {
        memcpy(buffer, d->out, n);
        memmove(d->out, d->out + n, d->outLen - n);
        d->outLen -= n;
    }
    pthread_mutex_unlock(&lock);
    return n;
}

int IsSerialPortOpenning(uintptr_t sp)
{
    const char *only = getenv("ZALROVEX_HUB_PORT");
    pthread_mutex_lock(&lock);
    Device *d = device_of(sp);
    if (d != NULL && d->open && only != NULL && *only != 0 && strcmp(only, d->port) != 0)
    {
        d->open = 0;
        d->mode = MODE_IDLE;
    }
    int status = d == NULL ? PORT_INVALID : d->open ? PORT_OPENED : PORT_CLOSED;
    pthread_mutex_unlock(&lock);
    return status;
}

int CloseSerialPort(uintptr_t sp)
{
    StatusChangedCallback notify = NULL;
    pthread_mutex_lock(&lock);
    Device *d = device_of(sp);
    if (d != NULL && d->open)
    {
        d->open = 0;
        d->mode = MODE_IDLE;
        notify = d->onStatus;
    }
    pthread_mutex_unlock(&lock);
    if (notify != NULL)
    {
        notify(sp, PORT_CLOSED, "Port closed");
    }
    return d != NULL;
}

int DestroySerialPort(uintptr_t sp)
{
    pthread_mutex_lock(&lock);
    Device *d = device_of(sp);
    if (d != NULL)
    {
        free(d->out);
        memset(d, 0, sizeof(Device));
    }
    pthread_mutex_unlock(&lock);
    return d != NULL;
}
