/* Stand-in helper (sensor hub and motion solver stand-ins): the hub's frame rules, shared by
 * SerialPortDevice.c and PNLib.c. Not a library of its own.
 *
 * Frame rules, as src/Com/Torvafen/PNSerialPort/PNSerialPortFrame_Base.cs states them:
 *   FD type seq src dst ... parity FE; the parity byte is at len-2 and covers every byte before it.
 *   Lengths: 01, 02, 03, 06 = 13; 05 = 23; 09, 32, 33 = 37; 04 has its length at +6, 0A at +7.
 *   Devices: host A0, hub B0, club sensor 12; the body sensors are 1..17.
 * Parity is taken as the XOR of the bytes it covers (ByteUtils.GetParity is missing from the first
 * commit; a "parity" byte over a frame is read here as the XOR of its bytes).
 *
 * Sensor data frame (types 09 realtime, 32 triggered, 33 buffered; 37 bytes), defined by this
 * stand-in; all numbers little-endian:
 *   0 FD | 1 type | 2 seq | 3 sensor id (src) | 4 A0 (dst)
 *   5..6   hub frame counter, uint16, one count per 96 Hz hub frame
 *   7..14  orientation quaternion w, x, y, z, int16 / 16384; rotates sensor axes into the world
 *          frame, which is north-east-down (x north, y east, z down)
 *   15..20 accelerometer x, y, z, int16, milli-g, sensor axes (specific force: +1 g up at rest)
 *   21..26 gyroscope x, y, z, int16, 0.1 deg/s, sensor axes
 *   27..32 magnetometer x, y, z, int16, raw counts (0.1 uT, before any calibration), sensor axes
 *   33     flags: 0x01 magnetometer valid (nine-axis mode), 0x02 impact, 0x04 dirty (32 only)
 *   34     sub-frame offset 0..4 within the hub frame (32/33; 0 in 09)
 *   35 parity | 36 FE
 */
#ifndef HUBFRAME_H
#define HUBFRAME_H

#include <stdint.h>
#include <string.h>

#define HUB_START 0xFD
#define HUB_END 0xFE
#define HUB_HOST 0xA0
#define HUB_HUB 0xB0
#define HUB_CLUB 0x12
#define HUB_RATE 96

#define HUB_T_COMMAND 0x01
#define HUB_T_RESPONSE 0x02
#define HUB_T_RESULT 0x03
#define HUB_T_LONG_U 0x04
#define HUB_T_SHORT 0x05
#define HUB_T_ALARM 0x06
#define HUB_T_FIRMWARE 0x07
#define HUB_T_REALTIME 0x09
#define HUB_T_LONG_D 0x0A
#define HUB_T_TRIGGERED 0x32
#define HUB_T_BUFFERED 0x33

#define DF_LEN 37
#define DF_COUNTER 5
#define DF_QUAT 7
#define DF_ACC 15
#define DF_GYRO 21
#define DF_MAG 27
#define DF_FLAGS 33
#define DF_SUBFRAME 34
#define DF_F_NINE_AXIS 0x01
#define DF_F_IMPACT 0x02
#define DF_F_DIRTY 0x04

static inline uint8_t hub_parity(const uint8_t *p, int n)
{
    uint8_t x = 0;
    for (int i = 0; i < n; i++)
    {
        x ^= p[i];
    }
    return x;
}

/* Seals a frame of length len: parity at len-2, FE at len-1. */
static inline void hub_seal(uint8_t *f, int len)
{
    f[len - 2] = hub_parity(f, len - 2);
    f[len - 1] = HUB_END;
}

static inline int hub_rd16(const uint8_t *p)
{
    return (int16_t)(p[0] | (p[1] << 8));
}

static inline void hub_wr16(uint8_t *p, int v)
{
    p[0] = (uint8_t)(v & 0xFF);
    p[1] = (uint8_t)((v >> 8) & 0xFF);
}

/* The length of the frame at b (avail bytes there) by PNSerialPortFrame_Base.getValidFrameLen:
 * the length, -1 when more bytes are needed, -2 when the bytes at b are no valid frame. */
static inline int hub_frame_len(const uint8_t *b, int avail)
{
    int len = -2;
    if (b[0] != HUB_START)
    {
        return -2;
    }
    if (6 > avail)
    {
        return -1;
    }
    switch (b[1])
    {
    case HUB_T_COMMAND: case HUB_T_RESPONSE: case HUB_T_RESULT: case HUB_T_ALARM:
        len = 13;
        break;
    case HUB_T_SHORT:
        len = 23;
        break;
    case HUB_T_REALTIME: case HUB_T_TRIGGERED: case HUB_T_BUFFERED:
        len = DF_LEN;
        break;
    case HUB_T_LONG_U:
        len = 6 >= avail - 1 ? -1 : b[6];
        break;
    case HUB_T_LONG_D:
        len = 7 >= avail - 1 ? -1 : b[7];
        break;
    }
    if (len == -1 || (len > 0 && len > avail))
    {
        return -1;
    }
    if (len < 5 || b[len - 1] != HUB_END || b[len - 2] != hub_parity(b, len - 2))
    {
        return -2;
    }
    return len;
}

/* A byte stream cut into frames: bytes gather in buf until the frame they start is complete by a
 * length rule (-1 more bytes needed, -2 no frame: the byte is skipped). */
typedef struct
{
    uint8_t buf[8192];
    int len;
} HubStream;

/* Feeds n bytes; each complete frame is handed to take(context, frame, length). */
static inline void hub_feed(HubStream *s, const uint8_t *data, int n, int (*frame_len)(const uint8_t *, int),
    void (*take)(void *, const uint8_t *, int), void *context)
{
    for (int done = 0; data != NULL && done < n;)
    {
        int part = n - done < (int)sizeof(s->buf) - s->len ? n - done : (int)sizeof(s->buf) - s->len;
        memcpy(s->buf + s->len, data + done, part);
        s->len += part;
        done += part;
        int i = 0;
        while (i < s->len)
        {
            int len = frame_len(s->buf + i, s->len - i);
            if (len == -1)
            {
                break;
            }
            if (len > 0)
            {
                take(context, s->buf + i, len);
            }
            i += len > 0 ? len : 1;
        }
        memmove(s->buf, s->buf + i, s->len - i);
        s->len -= i;
    }
}

#endif
