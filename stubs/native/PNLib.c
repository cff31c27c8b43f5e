/* Stand-in for the native PNLib motion solver SDK (called by PNLibManager through
 * PNLibCSharpImporter.PNLib and Com.Torvafen.PNLibrary.PNLib): it keeps avatars, bones, sensor
 * bindings, body dimensions and calibration state, decodes the sensor data frames pushed with
 * PNPushData (layout in hubframe.h) and calls the registered callbacks with data computed from them.
 * A plain solver: each bound bone turns as its sensor turned since the calibration pose, the others
 * follow their neighbours, positions come by forward kinematics over the body dimensions, with the
 * lower foot on the floor, and speeds and accelerations by differences between hub frames.
 *
 * Frames: the world frame of the sensors and of the calculated data is north-east-down (x north,
 * y east, z down), in metres; the BVH data is in BVH axes (x north, y up, z east), in centimetres and
 * degrees, every bone but the root relative to its parent. Bone ids are PNLibManager's (0 Hips ..
 * 20 Spine, 21..39 and 40..58 the fingers, 160 + n the prop n); the BVH order is PNLibManager's
 * Bvh_Bone_Order_*. The rest pose (all rotations identity) is a T-pose: facing north, the arms level to
 * the sides, the legs and the club hanging down; a sensor is taken as worn along its bone, the hips
 * sensor's x axis forward. The BVH angles are in the avatar's bone axes, whose rest faces BVH +z (east)
 * with the left arm along +x (north): each rotation is turned a quarter about the vertical (avatar()),
 * and so is each bone's displacement.
 * The club's buffered and triggered data give its angle in the world (the program reads them without
 * the hand), its real-time data relative to its parent.
 *
 * Buffers handed to the callbacks:
 *   calculated data: a 64-byte header (CalculationDataHeader: tokens DDFF / EEFF, version 1, count
 *     944, avatar, name, frame index at 46) and 59 bones x 16 floats, by bone id: position 3, speed 3,
 *     quaternion w x y z, acceleration 3, gyro 3 (rad/s), as the Set*DataType calls chose.
 *   BVH data: a 64-byte header (BvhDataHeader: tokens DDFF / EEFF, version 1, float count, with
 *     displacement, with reference, avatar, name, frame index at 54 and again at 58, where
 *     PNLibManager reads it) and per bone in BVH order position 3 (with displacement) and rotation 3
 *     in the rotate order given (values in that order): 59 x 6 = 354 floats.
 *   centre of mass: "x: a b c", metres in BVH axes.
 * The frame index is the hub frame counter of the data frames, made continuous.
 * Bool arguments are 4-byte ints, as P/Invoke passes bool.
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <time.h>
#include <pthread.h>
#include "hubframe.h"

#define BODY_BONES 59
#define BONE_SLOTS 167
#define PROP_BONE 160
#define PROPS 5
#define AVATARS 4
#define SENSORS 256
#define RING 512
#define GRAVITY 9.80665
#define PI 3.14159265358979323846

typedef struct { float x, y, z; } Vector3_t;
typedef struct { float s, x, y, z; } Quaternion4_t;
typedef struct
{
    float Head, Neck, Body, ShoulderWidth, UpperArm, Forearm, Palm, HipWidth, UpperLeg, LowerLeg, HeelHeight, FootLength;
} BoneDimension_t;
typedef struct { float ProcessNoise, MeasurementNoise; } Params;
typedef struct { Vector3_t Joint, StartPoint, EndPoint, SensorPoint; } PropInstallationPosition;
typedef struct
{
    int32_t FrameIndex, BoneId, SensorId;
    Quaternion4_t Rotation;
    Vector3_t Acc, Gyro, BoneStart, BoneEnd, BoneDisp, BoneAngle, SensorPosition, SensorVelocity;
} PropData;
typedef struct { int32_t FrameOffset; PropData BufferedData; } BufferedSensorData;
typedef struct { int32_t FrameOffset; int32_t isDirty; int32_t isImpact; PropData BufferedData; } TriggeredSensorData;
typedef struct
{
    int32_t AvatarIndex;
    char AvatarName[64];
    BoneDimension_t BoneDim;
    Vector3_t BodyDirection, LeftDirection;
    Vector3_t BoneDirections[BONE_SLOTS], BoneLeft[BONE_SLOTS], AccData[BONE_SLOTS];
} CalibrationData;

typedef void (*CalculatedCallback)(void *customObject, int avatarIndex, const void *pack, int packLen);
typedef void (*BvhCallback)(void *customObject, int avatarIndex, const void *pack, int packLen);
typedef void (*MassCallback)(void *customObject, int avatarIndex, const char *data);
typedef void (*PropCallback)(void *customObject, int avatarIndex, PropData *data);
typedef void (*BufferedCallback)(void *customObject, int avatarIndex, BufferedSensorData *data);
typedef void (*TriggeredCallback)(void *customObject, int avatarIndex, TriggeredSensorData *data);
typedef void (*CalibrationCallback)(void *customObject, int type, int avatarIndex, float percent);

typedef struct { double w, x, y, z; } Quat;
typedef struct { double x, y, z; } Vec;
typedef struct { Quat q; Vec acc, gyro; } Sample; /* a sensor's reading: m/s2 and rad/s in its axes */

typedef struct
{
    int enabled, parent, asBvh;
    PropInstallationPosition at;
    long ringFrame[RING];
    Vec ringJoint[RING], ringSensor[RING];
} Prop;

typedef struct
{
    int used;
    BoneDimension_t dim;
    int bind[BONE_SLOTS];
    int range[BONE_SLOTS];
    float joint, step, constraint;
    Quat off[BONE_SLOTS];
    Vec calAcc[BONE_SLOTS];
    Vec bodyDir, initDir;
    int calSteps, calActive, calType, calTicks, calNeed;
    Quat calSum[BONE_SLOTS];
    Vec calAccSum[BONE_SLOTS];
    int calCount[BONE_SLOTS];
    Quat g[BONE_SLOTS], prevG[BONE_SLOTS];
    Vec pos[BONE_SLOTS], sp[BONE_SLOTS], vel[BONE_SLOTS], acc[BONE_SLOTS];
    int fresh[BONE_SLOTS];
    long prevFrame;
    Prop props[PROPS];
} Avatar;

static struct
{
    int freq, suit, running, footLock, accType, gyroType, quatType, bvhDisp, bvhOrder, bvhReference;
    int calcOn, bvhOn, massOn, newPose, combination[AVATARS];
    void *calcObj, *bvhObj, *massObj, *propObj, *bufObj, *trigObj, *calObj;
    CalculatedCallback calc;
    BvhCallback bvh;
    MassCallback mass;
    PropCallback prop;
    BufferedCallback buffered;
    TriggeredCallback triggered;
    CalibrationCallback calibration;
    Avatar avatars[AVATARS];
    /* the stream: the hub frame being gathered and the latest sample of each sensor */
    HubStream in;
    long frame;
    int counter;
    int haveFrame;
    Sample sample[SENSORS];
    int got[SENSORS], ever[SENSORS];
    double recv[SENSORS][128];
    int recvAt[SENSORS];
    FILE *export;
} lib;

static pthread_mutex_t lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;

/* ---- vectors and quaternions ---- */

static Vec vec(double x, double y, double z) { Vec v = { x, y, z }; return v; }
static Vec v_add(Vec a, Vec b) { return vec(a.x + b.x, a.y + b.y, a.z + b.z); }
static Vec v_sub(Vec a, Vec b) { return vec(a.x - b.x, a.y - b.y, a.z - b.z); }
static Vec v_mul(Vec a, double k) { return vec(a.x * k, a.y * k, a.z * k); }
static double v_len(Vec a) { return sqrt(a.x * a.x + a.y * a.y + a.z * a.z); }
static Vec v_cross(Vec a, Vec b) { return vec(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
static Vector3_t v3(Vec a) { Vector3_t v = { (float)a.x, (float)a.y, (float)a.z }; return v; }
static Vec from_v3(Vector3_t a) { return vec(a.x, a.y, a.z); }
static Vec bvh_axes(Vec a) { return vec(a.x, -a.z, a.y); }

static const Quat Q_ID = { 1, 0, 0, 0 };

static Quat q_mul(Quat a, Quat b)
{
    Quat q = { a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z, a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x, a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w };
    return q;
}

static Quat q_conj(Quat a) { Quat q = { a.w, -a.x, -a.y, -a.z }; return q; }

static Quat q_norm(Quat a)
{
    double n = sqrt(a.w * a.w + a.x * a.x + a.y * a.y + a.z * a.z);
    Quat q = { 1, 0, 0, 0 };
    if (n > 1e-9)
    {
        q.w = a.w / n; q.x = a.x / n; q.y = a.y / n; q.z = a.z / n;
    }
    return q;
}

static Vec q_rot(Quat q, Vec v)
{
    Quat p = { 0, v.x, v.y, v.z };
    Quat r = q_mul(q_mul(q, p), q_conj(q));
    return vec(r.x, r.y, r.z);
}

static Quat q_axis(int axis, double angle)
{
    Quat q = { cos(angle / 2), 0, 0, 0 };
    double s = sin(angle / 2);
    if (axis == 0) q.x = s; else if (axis == 1) q.y = s; else q.z = s;
    return q;
}

static Quat q_slerp(Quat a, Quat b, double t)
{
    double d = a.w * b.w + a.x * b.x + a.y * b.y + a.z * b.z;
    if (d < 0)
    {
        b.w = -b.w; b.x = -b.x; b.y = -b.y; b.z = -b.z;
        d = -d;
    }
    double wa = 1 - t, wb = t;
    if (d < 0.9995)
    {
        double th = acos(d);
        wa = sin((1 - t) * th) / sin(th);
        wb = sin(t * th) / sin(th);
    }
    Quat q = { wa * a.w + wb * b.w, wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z };
    return q_norm(q);
}

/* Angular velocity (world axes) that turns a into b over dt. */
static Vec q_rate(Quat a, Quat b, double dt)
{
    Quat d = q_mul(b, q_conj(a));
    if (d.w < 0)
    {
        d.w = -d.w; d.x = -d.x; d.y = -d.y; d.z = -d.z;
    }
    double s = sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    double k = s < 1e-12 ? 2 / dt : 2 * atan2(s, d.w) / s / dt;
    return vec(d.x * k, d.y * k, d.z * k);
}

/* Euler angles in degrees, in BVH axes, for the rotate order (RotateOrders: XZY, YXZ, XYZ, YZX, ZXY,
 * ZYX): R = Ri(a) Rj(b) Rk(c), written a, b, c. */
static Vec euler(Quat q, int order)
{
    static const int axes[6][3] = { { 0, 2, 1 }, { 1, 0, 2 }, { 0, 1, 2 }, { 1, 2, 0 }, { 2, 0, 1 }, { 2, 1, 0 } };
    Vec v = bvh_axes(vec(q.x, q.y, q.z));
    double w = q.w, x = v.x, y = v.y, z = v.z, m[3][3] = {
        { 1 - 2 * (y * y + z * z), 2 * (x * y - w * z), 2 * (x * z + w * y) },
        { 2 * (x * y + w * z), 1 - 2 * (x * x + z * z), 2 * (y * z - w * x) },
        { 2 * (x * z - w * y), 2 * (y * z + w * x), 1 - 2 * (x * x + y * y) } };
    const int *o = axes[order < 0 || order > 5 ? 1 : order];
    int i = o[0], j = o[1], k = o[2];
    double s = (j - i + 3) % 3 == 1 ? 1 : -1, sb = s * m[i][k];
    double a = atan2(-s * m[j][k], m[k][k]), b = asin(sb > 1 ? 1 : sb < -1 ? -1 : sb), c = atan2(-s * m[i][j], m[i][i]);
    return vec(a * 180 / PI, b * 180 / PI, c * 180 / PI);
}

/* A bone's orientation in the avatar's bone axes (see the top). */
static Quat avatar(Quat g)
{
    return q_mul(g, q_axis(2, -PI / 2));
}

/* ---- the skeleton ---- */

static int parent_of(int b)
{
    static const signed char body[21] = { -1, 0, 1, 2, 0, 4, 5, 17, 7, 8, 9, 17, 11, 12, 13, 16, 17, 18, 19, 20, 0 };
    if (b < 21)
    {
        return body[b];
    }
    int f = (b - 21) % 19, hand = b < 40 ? 10 : 14;
    return (f == 0 || f == 3 || f == 7 || f == 11 || f == 15) ? hand : b - 1;
}

/* The bone's joint relative to its parent's joint, in the parent's axes at rest. */
static Vec rest_offset(const BoneDimension_t *d, int b)
{
    double side = ((b >= 4 && b <= 6) || (b >= 11 && b <= 14) || b >= 40) ? -1 : 1;
    switch (b)
    {
    case 1: case 4: return vec(0, side * d->HipWidth / 2, 0);
    case 2: case 5: return vec(0, 0, d->UpperLeg);
    case 3: case 6: return vec(0, 0, d->LowerLeg);
    case 7: case 11: return vec(0, side * d->ShoulderWidth * 0.1, -d->Body * 0.15);
    case 8: case 12: return vec(0, side * d->ShoulderWidth * 0.4, 0);
    case 9: case 13: return vec(0, side * d->UpperArm, 0);
    case 10: case 14: return vec(0, side * d->Forearm, 0);
    case 15: return vec(0, 0, -d->Neck);
    case 16: case 17: case 18: case 19: case 20: return vec(0, 0, -d->Body * 0.2);
    }
    return b < BODY_BONES && parent_of(b) == (b < 40 ? 10 : 14) ? vec(0, side * d->Palm, 0) : vec(0, side * d->Palm / 4, 0);
}

/* The bone itself, from its joint to its end, in its own axes at rest. */
static Vec segment(const Avatar *a, int b)
{
    static const signed char child[21] = { 20, 2, 3, -1, 5, 6, -1, 8, 9, 10, -1, 12, 13, 14, -1, -1, 15, 16, 17, 18, 19 };
    const BoneDimension_t *d = &a->dim;
    if (b >= PROP_BONE && b < PROP_BONE + PROPS)
    {
        return v_sub(from_v3(a->props[b - PROP_BONE].at.EndPoint), from_v3(a->props[b - PROP_BONE].at.Joint));
    }
    if (b < 21 && child[b] >= 0)
    {
        return rest_offset(d, child[b]);
    }
    switch (b)
    {
    case 3: case 6: return vec(d->FootLength, 0, 0);
    case 10: case 14: return vec(0, (b == 10 ? 1 : -1) * d->Palm, 0);
    case 15: return vec(0, 0, -d->Head);
    }
    return b < BODY_BONES ? vec(0, (b < 40 ? 1 : -1) * d->Palm / 4, 0) : vec(0, 0, 0);
}

static int bvh_bone(int i)
{
    static const signed char spine[6] = { 20, 19, 18, 17, 16, 15 };
    if (i < 7) return i;
    if (i < 13) return spine[i - 7];
    if (i < 17) return i - 6;
    if (i < 36) return i + 4;
    if (i < 40) return i - 25;
    return i;
}

static Avatar *avatar_of(int index)
{
    return index >= 0 && index < AVATARS && lib.avatars[index].used ? &lib.avatars[index] : NULL;
}

static int live(const Avatar *a, int b)
{
    return a->bind[b] > 0 && lib.ever[a->bind[b]];
}

/* A sensor's accelerometer, cut at the range set for the bone (8, 16 or 24 g). */
static Vec raw_acc(const Avatar *a, int b, const Sample *s)
{
    static const double ranges[3] = { 8, 16, 24 };
    double r = (a->range[b] >= 0 && a->range[b] < 3 ? ranges[a->range[b]] : 16) * GRAVITY;
    Vec v = s->acc;
    v.x = v.x > r ? r : v.x < -r ? -r : v.x;
    v.y = v.y > r ? r : v.y < -r ? -r : v.y;
    v.z = v.z > r ? r : v.z < -r ? -r : v.z;
    return v;
}

static Quat heading(Vec dir)
{
    return q_axis(2, atan2(dir.y, dir.x));
}

/* The bone's orientation in the calibration pose of the type (CalibrationTypes), facing north. */
static Quat pose(int type, int b)
{
    double angle = (type == 0 ? PI / 2 : type == 1 ? PI / 4 : 0) - PI / 2;
    if (b >= 8 && b <= 10)
    {
        return q_axis(0, -angle);
    }
    if (b >= 12 && b <= 14)
    {
        return q_axis(0, angle);
    }
    return Q_ID;
}

/* ---- a hub frame's results ---- */

/* The n-th bone that is computed: the body's bones, then the props'. */
static int bone_at(int n)
{
    return n < BODY_BONES ? n : PROP_BONE + n - BODY_BONES;
}

static void orientations(Avatar *a)
{
    static const signed char order[21] = { 0, 18, 15, 20, 19, 17, 16, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 };
    for (int n = 0; n < BODY_BONES + PROPS; n++)
    {
        int b = n < 21 ? order[n] : bone_at(n);
        int p = b >= PROP_BONE ? a->props[b - PROP_BONE].parent : parent_of(b);
        if (live(a, b))
        {
            a->g[b] = q_norm(q_mul(lib.sample[a->bind[b]].q, a->off[b]));
        }
        else if (b == 0)
        {
            a->g[b] = heading(a->bodyDir);
        }
        else if (b == 18)
        {
            a->g[b] = a->g[0];
        }
        else if (b == 15)
        {
            a->g[b] = a->g[18];
        }
        else if (b == 20 || b == 19)
        {
            a->g[b] = q_slerp(a->g[0], a->g[18], b == 20 ? 1.0 / 3 : 2.0 / 3);
        }
        else if (b == 17 || b == 16)
        {
            a->g[b] = q_slerp(a->g[18], a->g[15], b == 17 ? 1.0 / 3 : 2.0 / 3);
        }
        else
        {
            a->g[b] = a->g[p >= 0 && p < BONE_SLOTS ? p : 0];
        }
    }
}

static void positions(Avatar *a)
{
    static const signed char order[21] = { 0, 20, 19, 18, 17, 16, 15, 7, 8, 9, 10, 11, 12, 13, 14, 1, 2, 3, 4, 5, 6 };
    double floor = -1e9;
    a->pos[0] = vec(0, 0, 0);
    for (int n = 1; n < BODY_BONES; n++)
    {
        int b = n < 21 ? order[n] : n, p = parent_of(b);
        a->pos[b] = v_add(a->pos[p], q_rot(a->g[p], rest_offset(&a->dim, b)));
    }
    for (int f = 3; f <= 6; f += 3)
    {
        Vec heel = v_add(a->pos[f], q_rot(a->g[f], vec(0, 0, a->dim.HeelHeight)));
        Vec toe = v_add(a->pos[f], q_rot(a->g[f], vec(a->dim.FootLength, 0, a->dim.HeelHeight)));
        floor = fmax(floor, fmax(heel.z, toe.z));
    }
    for (int b = 0; b < BODY_BONES; b++)
    {
        a->pos[b].z -= floor;
    }
    for (int p = 0; p < PROPS; p++)
    {
        int parent = a->props[p].parent >= 0 && a->props[p].parent < BODY_BONES ? a->props[p].parent : 0;
        a->pos[PROP_BONE + p] = v_add(a->pos[parent], q_rot(a->g[parent], from_v3(a->props[p].at.Joint)));
    }
}

static void motion(Avatar *a, long frame)
{
    double dt = (frame > a->prevFrame && a->prevFrame >= 0 ? frame - a->prevFrame : 1) / (double)lib.freq;
    for (int n = 0; n < BODY_BONES + PROPS; n++)
    {
        int b = bone_at(n);
        Vec half = b >= PROP_BONE ? from_v3(a->props[b - PROP_BONE].at.SensorPoint) : v_mul(segment(a, b), 0.5);
        Vec sp = v_add(a->pos[b], q_rot(a->g[b], half));
        Vec vel = a->prevFrame >= 0 ? v_mul(v_sub(sp, a->sp[b]), 1 / dt) : vec(0, 0, 0);
        a->acc[b] = a->prevFrame >= 0 ? v_mul(v_sub(vel, a->vel[b]), 1 / dt) : vec(0, 0, 0);
        a->vel[b] = vel;
        a->sp[b] = sp;
        a->fresh[b] = a->bind[b] > 0 && lib.got[a->bind[b]];
    }
}

/* Quaternion, acceleration and gyro of a bone as the Set*DataType calls chose; s is its sensor's
 * reading, or NULL for a bone without one (its values then come from its motion). */
static void outputs(const Avatar *a, int b, const Sample *s, Quat bone, double dt, Quat *q, Vec *acc, Vec *gyro)
{
    int p = b >= PROP_BONE ? a->props[b - PROP_BONE].parent : parent_of(b);
    Quat sensor = s != NULL ? s->q : bone;
    Vec omega = s != NULL ? q_rot(sensor, s->gyro) : q_rate(a->prevG[b], bone, dt);
    Vec force = s != NULL ? raw_acc(a, b, s) : q_rot(q_conj(bone), v_sub(a->acc[b], vec(0, 0, GRAVITY)));
    *q = lib.quatType == 0 ? sensor : lib.quatType == 2 && p >= 0 ? q_mul(q_conj(a->g[p]), bone) : bone;
    *acc = lib.accType == 0 ? force : lib.accType == 1 && s != NULL ? v_add(q_rot(sensor, force), vec(0, 0, GRAVITY))
        : lib.accType == 3 ? q_rot(q_conj(bone), a->acc[b]) : a->acc[b];
    *gyro = lib.gyroType == 0 ? q_rot(q_conj(sensor), omega) : lib.gyroType == 3 ? q_rot(q_conj(bone), omega) : omega;
}

static const Sample *sample_of(const Avatar *a, int b)
{
    return live(a, b) ? &lib.sample[a->bind[b]] : NULL;
}

static void put_floats(float *f, Vec v)
{
    f[0] = (float)v.x;
    f[1] = (float)v.y;
    f[2] = (float)v.z;
}

static void header(uint8_t *h, int avatar, int count, long frame, int bvh)
{
    memset(h, 0, 64);
    hub_wr16(h, 0xDDFF);
    h[2] = 1;
    memcpy(h + 6, &count, 4);
    int at = bvh ? 18 : 10;
    if (bvh)
    {
        int32_t disp = lib.bvhDisp, reference = lib.bvhReference;
        memcpy(h + 10, &disp, 4);
        memcpy(h + 14, &reference, 4);
    }
    memcpy(h + at, &avatar, 4);
    snprintf((char *)h + at + 4, 32, "Avatar%d", avatar);
    int32_t index = (int32_t)frame;
    memcpy(h + at + 36, &index, 4);
    if (bvh)
    {
        memcpy(h + 58, &index, 4);
    }
    hub_wr16(h + 62, 0xEEFF);
}

/* parent: the parent's orientation in the avatar's bone axes, or the identity for an angle in the world. */
static void fill_prop(const Avatar *a, int p, long frame, const Sample *s, Quat club, Quat parent, Vec joint, Vec sensorVel, PropData *pd)
{
    const PropInstallationPosition *at = &a->props[p].at;
    int b = PROP_BONE + p;
    Quat q;
    Vec acc, gyro;
    outputs(a, b, s, club, 1.0 / lib.freq, &q, &acc, &gyro);
    memset(pd, 0, sizeof(*pd));
    pd->FrameIndex = (int32_t)frame;
    pd->BoneId = b;
    pd->SensorId = a->bind[b];
    pd->Rotation.s = (float)club.w;
    pd->Rotation.x = (float)club.x;
    pd->Rotation.y = (float)club.y;
    pd->Rotation.z = (float)club.z;
    pd->Acc = v3(acc);
    pd->Gyro = v3(gyro);
    pd->BoneStart = v3(v_add(joint, q_rot(club, from_v3(at->StartPoint))));
    pd->BoneEnd = v3(v_add(joint, q_rot(club, from_v3(at->EndPoint))));
    pd->SensorPosition = v3(v_add(joint, q_rot(club, from_v3(at->SensorPoint))));
    pd->SensorVelocity = v3(sensorVel);
    pd->BoneDisp = v3(v_mul(bvh_axes(from_v3(at->Joint)), 100));
    pd->BoneAngle = v3(euler(q_mul(q_conj(parent), avatar(club)), lib.bvhOrder));
}

static void format_number(char *s, double v)
{
    long m = lround(fabs(v) * 1e6);
    sprintf(s, "%s%ld.%06ld", v < 0 ? "-" : "", m / 1000000, m % 1000000);
}

static void broadcast(Avatar *a, int index, long frame)
{
    static uint8_t calc[64 + BODY_BONES * 16 * 4];
    static uint8_t bvh[64 + (BODY_BONES + 1 + PROPS) * 6 * 4];
    double dt = 1.0 / lib.freq;
    if (lib.calcOn && lib.calc != NULL)
    {
        float *f = (float *)(calc + 64);
        header(calc, index, BODY_BONES * 16, frame, 0);
        for (int b = 0; b < BODY_BONES; b++, f += 16)
        {
            Quat q;
            Vec acc, gyro;
            outputs(a, b, sample_of(a, b), a->g[b], dt, &q, &acc, &gyro);
            put_floats(f, a->sp[b]);
            put_floats(f + 3, a->vel[b]);
            f[6] = (float)q.w;
            put_floats(f + 7, vec(q.x, q.y, q.z));
            put_floats(f + 10, acc);
            put_floats(f + 13, gyro);
        }
        lib.calc(lib.calcObj, index, calc, sizeof(calc));
    }
    for (int p = 0; p < PROPS; p++)
    {
        Prop *pr = &a->props[p];
        int b = PROP_BONE + p, parent = pr->parent >= 0 && pr->parent < BODY_BONES ? pr->parent : 0;
        pr->ringFrame[frame % RING] = frame;
        pr->ringJoint[frame % RING] = a->pos[b];
        pr->ringSensor[frame % RING] = a->sp[b];
        if (pr->enabled && live(a, b) && lib.prop != NULL)
        {
            PropData pd;
            fill_prop(a, p, frame, sample_of(a, b), a->g[b], avatar(a->g[parent]), a->pos[b], a->vel[b], &pd);
            lib.prop(lib.propObj, index, &pd);
        }
    }
    if (lib.massOn && lib.mass != NULL)
    {
        /* segment masses (share of the body) between the joints given */
        static const signed char from[14] = { 0, 15, 8, 12, 9, 13, 10, 14, 1, 4, 2, 5, 3, 6 };
        static const signed char to[14] = { 16, -1, 9, 13, 10, 14, -1, -1, 2, 5, 3, 6, -1, -1 };
        static const double share[14] = { .497, .081, .028, .028, .016, .016, .006, .006, .1, .1, .0465, .0465, .0145, .0145 };
        Vec c = vec(0, 0, 0);
        char text[96], x[24], y[24], z[24];
        for (int i = 0; i < 14; i++)
        {
            Vec end = to[i] >= 0 ? a->pos[(int)to[i]] : v_add(a->pos[(int)from[i]], q_rot(a->g[(int)from[i]], segment(a, from[i])));
            c = v_add(c, v_mul(v_add(a->pos[(int)from[i]], end), share[i] / 2));
        }
        c = bvh_axes(c);
        format_number(x, c.x);
        format_number(y, c.y);
        format_number(z, c.z);
        snprintf(text, sizeof(text), "x: %s %s %s", x, y, z);
        lib.mass(lib.massObj, index, text);
    }
    if (lib.bvhOn && lib.bvh != NULL)
    {
        float *f = (float *)(bvh + 64);
        int n = 0;
        if (lib.bvhReference)
        {
            memset(f, 0, 6 * sizeof(float));
            n += 6;
        }
        for (int i = 0; i < BODY_BONES; i++)
        {
            int b = bvh_bone(i), p = parent_of(b);
            if (i == 0 || lib.bvhDisp)
            {
                put_floats(f + n, v_mul(bvh_axes(i == 0 ? a->pos[0] : q_rot(q_axis(2, PI / 2), rest_offset(&a->dim, b))), 100));
                n += 3;
            }
            put_floats(f + n, euler(i == 0 ? avatar(a->g[0]) : q_mul(q_conj(avatar(a->g[p])), avatar(a->g[b])), lib.bvhOrder));
            n += 3;
        }
        for (int p = 0; p < PROPS; p++)
        {
            Prop *pr = &a->props[p];
            int parent = pr->parent >= 0 && pr->parent < BODY_BONES ? pr->parent : 0;
            if (pr->enabled && pr->asBvh)
            {
                put_floats(f + n, v_mul(bvh_axes(from_v3(pr->at.Joint)), 100));
                put_floats(f + n + 3, euler(q_mul(q_conj(avatar(a->g[parent])), avatar(a->g[PROP_BONE + p])), lib.bvhOrder));
                n += 6;
            }
        }
        header(bvh, index, n, frame, 1);
        lib.bvh(lib.bvhObj, index, bvh, 64 + n * 4);
    }
}

static void calibration_step(Avatar *a, int index)
{
    int any = 0;
    for (int b = 0; b < BONE_SLOTS; b++)
    {
        int s = a->bind[b];
        if (s > 0 && lib.got[s])
        {
            Quat q = lib.sample[s].q, sum = a->calSum[b];
            double d = q.w * sum.w + q.x * sum.x + q.y * sum.y + q.z * sum.z;
            double k = d < 0 ? -1 : 1;
            Quat add = { sum.w + k * q.w, sum.x + k * q.x, sum.y + k * q.y, sum.z + k * q.z };
            a->calSum[b] = add;
            a->calAccSum[b] = v_add(a->calAccSum[b], v_mul(raw_acc(a, b, &lib.sample[s]), 1 / GRAVITY));
            a->calCount[b]++;
            any = 1;
        }
    }
    a->calTicks += any;
    int done = a->calTicks >= a->calNeed;
    if (done)
    {
        Vec forward = a->calCount[0] > 0 ? q_rot(q_norm(a->calSum[0]), vec(1, 0, 0)) : a->bodyDir;
        if (hypot(forward.x, forward.y) > 1e-6)
        {
            a->bodyDir = v_mul(vec(forward.x, forward.y, 0), 1 / hypot(forward.x, forward.y));
        }
        for (int b = 0; b < BONE_SLOTS; b++)
        {
            if (a->calCount[b] > 0)
            {
                a->off[b] = q_norm(q_mul(q_conj(q_norm(a->calSum[b])), q_mul(heading(a->bodyDir), pose(a->calType, b))));
                a->calAcc[b] = v_mul(a->calAccSum[b], 1.0 / a->calCount[b]);
            }
        }
        a->calSteps++;
        a->calActive = 0;
    }
    if (lib.calibration != NULL)
    {
        lib.calibration(lib.calObj, a->calType, index, done ? 1.0f : (float)a->calTicks / a->calNeed);
    }
}

static void finish_frame(void)
{
    for (int i = 0; i < AVATARS; i++)
    {
        Avatar *a = &lib.avatars[i];
        if (!a->used)
        {
            continue;
        }
        memcpy(a->prevG, a->g, sizeof(a->g));
        orientations(a);
        positions(a);
        motion(a, lib.frame);
        if (a->calActive)
        {
            calibration_step(a, i);
        }
        broadcast(a, i, lib.frame);
        a->prevFrame = lib.frame;
    }
    memset(lib.got, 0, sizeof(lib.got));
}

/* Club data of an earlier hub frame (32 triggered, 33 buffered): the prop's pose at that frame. */
static void club_frame(const uint8_t *f, long frame, const Sample *s)
{
    for (int i = 0; i < AVATARS; i++)
    {
        Avatar *a = &lib.avatars[i];
        for (int p = 0; a->used && p < PROPS; p++)
        {
            Prop *pr = &a->props[p];
            int b = PROP_BONE + p, at = (int)(frame % RING), before = (int)((frame + RING - 1) % RING);
            if (!pr->enabled || a->bind[b] != f[3])
            {
                continue;
            }
            int known = pr->ringFrame[at] == frame;
            Vec vel = known && pr->ringFrame[before] == frame - 1 ? v_mul(v_sub(pr->ringSensor[at], pr->ringSensor[before]), lib.freq) : vec(0, 0, 0);
            Quat club = q_norm(q_mul(s->q, a->off[b]));
            if (f[1] == HUB_T_BUFFERED && lib.buffered != NULL)
            {
                BufferedSensorData data;
                data.FrameOffset = f[DF_SUBFRAME];
                fill_prop(a, p, frame, s, club, Q_ID, known ? pr->ringJoint[at] : a->pos[b], vel, &data.BufferedData);
                lib.buffered(lib.bufObj, i, &data);
            }
            else if (f[1] == HUB_T_TRIGGERED && lib.triggered != NULL)
            {
                TriggeredSensorData data;
                data.FrameOffset = f[DF_SUBFRAME];
                data.isDirty = (f[DF_FLAGS] & DF_F_DIRTY) != 0;
                data.isImpact = (f[DF_FLAGS] & DF_F_IMPACT) != 0;
                fill_prop(a, p, frame, s, club, Q_ID, known ? pr->ringJoint[at] : a->pos[b], vel, &data.BufferedData);
                lib.triggered(lib.trigObj, i, &data);
            }
        }
    }
}

static double now_seconds(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec / 1e9;
}

/* A data frame: a reading of the hub frame being gathered (09), or club data of an earlier one. The
 * hub's 16-bit counter becomes a continuous frame index; a counter far behind (the hub restarted)
 * continues the index. */
static void data_frame(void *context, const uint8_t *f, int len)
{
    (void)context;
    (void)len;
    if (f[1] != HUB_T_REALTIME && f[1] != HUB_T_TRIGGERED && f[1] != HUB_T_BUFFERED)
    {
        return;
    }
    int s = f[3], counter = f[DF_COUNTER] | (f[DF_COUNTER + 1] << 8), delta = (int16_t)(counter - lib.counter);
    Sample r;
    r.q.w = hub_rd16(f + DF_QUAT) / 16384.0;
    r.q.x = hub_rd16(f + DF_QUAT + 2) / 16384.0;
    r.q.y = hub_rd16(f + DF_QUAT + 4) / 16384.0;
    r.q.z = hub_rd16(f + DF_QUAT + 6) / 16384.0;
    r.q = q_norm(r.q);
    r.acc = v_mul(vec(hub_rd16(f + DF_ACC), hub_rd16(f + DF_ACC + 2), hub_rd16(f + DF_ACC + 4)), GRAVITY / 1000);
    r.gyro = v_mul(vec(hub_rd16(f + DF_GYRO), hub_rd16(f + DF_GYRO + 2), hub_rd16(f + DF_GYRO + 4)), PI / 1800);
    if (f[1] != HUB_T_REALTIME)
    {
        club_frame(f, lib.haveFrame ? lib.frame + delta : counter, &r);
        return;
    }
    if (lib.haveFrame && delta < 0 && delta >= -HUB_RATE)
    {
        return;
    }
    long frame = !lib.haveFrame ? counter : lib.frame + (delta < 0 ? 1 : delta);
    if (lib.haveFrame && frame > lib.frame)
    {
        finish_frame();
    }
    lib.frame = frame;
    lib.counter = counter;
    lib.haveFrame = 1;
    lib.sample[s] = r;
    lib.got[s] = 1;
    lib.ever[s] = 1;
    lib.recv[s][lib.recvAt[s]++ % 128] = now_seconds();
}

/* ---- the API ---- */

void PNLibInit(void)
{
    pthread_mutex_lock(&lock);
    if (lib.export != NULL)
    {
        fclose(lib.export);
    }
    memset(&lib, 0, sizeof(lib));
    lib.freq = HUB_RATE;
    lib.bvhDisp = 1;
    lib.bvhOrder = 1;
    lib.gyroType = 1;
    pthread_mutex_unlock(&lock);
}

void PNLibRelease(void)
{
    PNLibInit();
}

int PNCreateAvatar(void)
{
    int index = -1;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < AVATARS && index < 0; i++)
    {
        if (!lib.avatars[i].used)
        {
            Avatar *a = &lib.avatars[i];
            memset(a, 0, sizeof(*a));
            a->used = 1;
            BoneDimension_t d = { .2f, .1f, .5f, .38f, .3f, .26f, .18f, .24f, .45f, .43f, .08f, .25f };
            a->dim = d;
            a->bodyDir = a->initDir = vec(1, 0, 0);
            a->prevFrame = -1;
            for (int b = 0; b < BONE_SLOTS; b++)
            {
                a->off[b] = a->g[b] = Q_ID;
                a->range[b] = 1;
            }
            for (int p = 0; p < PROPS; p++)
            {
                a->props[p].parent = 10;
                memset(a->props[p].ringFrame, 0xFF, sizeof(a->props[p].ringFrame));
            }
            index = i;
        }
    }
    pthread_mutex_unlock(&lock);
    return index;
}

int PNGetAvatarCount(void)
{
    int n = 0;
    for (int i = 0; i < AVATARS; i++)
    {
        n += lib.avatars[i].used;
    }
    return n;
}

void PNSetDataAcquisitionFrequency(int frequency) { if (frequency > 0) lib.freq = frequency; }
void PNSetSensorSuitType(int type) { lib.suit = type; }
void PNSetRunningMode(int mode) { lib.running = mode; }
void PNEnableFootLock(int enable) { lib.footLock = enable; }
void PNSetCalculatedAccelerationDataType(int type) { lib.accType = type; }
void PNSetCalculatedGyroDataType(int type) { lib.gyroType = type; }
void PNSetCalculatedQuaternionDataType(int type) { lib.quatType = type; }
void PNSetBvhDataFormat(int withDisp, int order) { lib.bvhDisp = withDisp; lib.bvhOrder = order; }
void PNSetBvhDataWithReference(int withReference) { lib.bvhReference = withReference; }
void PNEnableCalculationDataBoardcast(int enable) { lib.calcOn = enable; }
void PNEnableBvhDataBoardcast(int enable) { lib.bvhOn = enable; }
void PNEnableBodyCenterMassDataBoardcast(int enable) { lib.massOn = enable; }
void PNIsUseNewCalibrationPose(int isUseNew) { lib.newPose = isUseNew; }

void PNRegisterCalculatedDataBoardcastHandle(void *customObject, CalculatedCallback handle) { lib.calcObj = customObject; lib.calc = handle; }
void PNRegisterBodyCenterMassCallback(void *customObject, MassCallback handle) { lib.massObj = customObject; lib.mass = handle; }
void PNRegisterBvhDataBoardcastHandle(void *customObject, BvhCallback handle) { lib.bvhObj = customObject; lib.bvh = handle; }
void PNRegisterPropDataCallbackHandle(void *customObject, PropCallback handle) { lib.propObj = customObject; lib.prop = handle; }
void PNRegisterBufferedSensorDataCallbackHandle(void *customObject, BufferedCallback handle) { lib.bufObj = customObject; lib.buffered = handle; }
void PNRegisterTriggeredSensorDataCallbackHandle(void *customObject, TriggeredCallback handle) { lib.trigObj = customObject; lib.triggered = handle; }
void PNRegisterCalibrationProgressHandle(void *customObject, CalibrationCallback handle) { lib.calObj = customObject; lib.calibration = handle; }

void PNSetJointStiffness(int avatarIndex, float value) { Avatar *a = avatar_of(avatarIndex); if (a) a->joint = value; }
void PNSetStepStiffness(int avatarIndex, float value) { Avatar *a = avatar_of(avatarIndex); if (a) a->step = value; }
void PNSetStepConstraint(int avatarIndex, float value) { Avatar *a = avatar_of(avatarIndex); if (a) a->constraint = value; }
void PNSetSensorCombinationMode(int avatarIndex, int mode) { if (avatar_of(avatarIndex)) lib.combination[avatarIndex] = mode; }

/* The Kalman filter's noise settings (PNLibCSharpImporter.Params): this solver filters nothing, so
 * both are 0. */
Params GetKalmanParams(int avatarIndex)
{
    (void)avatarIndex;
    Params p = { 0, 0 };
    return p;
}

void SetBoneDimensions(int avatarIndex, BoneDimension_t dimensions) { Avatar *a = avatar_of(avatarIndex); if (a) a->dim = dimensions; }

void PNBindSensor(int avatarIndex, int boneId, int sensorId)
{
    Avatar *a = avatar_of(avatarIndex);
    if (a != NULL && boneId >= 0 && boneId < BONE_SLOTS && sensorId > 0 && sensorId < SENSORS)
    {
        a->bind[boneId] = sensorId;
    }
}

void PNRemoveSensor(int avatarIndex, int boneId)
{
    Avatar *a = avatar_of(avatarIndex);
    if (a != NULL && boneId >= 0 && boneId < BONE_SLOTS)
    {
        a->bind[boneId] = 0;
    }
}

void PNSetSensorAcceleratorType(int avatarIndex, int boneId, int type)
{
    Avatar *a = avatar_of(avatarIndex);
    if (a != NULL && boneId >= 0 && boneId < BONE_SLOTS)
    {
        a->range[boneId] = type;
    }
}

static Prop *prop_of(int avatarIndex, int prop)
{
    Avatar *a = avatar_of(avatarIndex);
    return a != NULL && prop >= 0 && prop < PROPS ? &a->props[prop] : NULL;
}

void PNPropEnable(int avatarIndex, int prop, int enable) { Prop *p = prop_of(avatarIndex, prop); if (p) p->enabled = enable; }
void PNPropSetParent(int avatarIndex, int prop, int parentBoneId) { Prop *p = prop_of(avatarIndex, prop); if (p) p->parent = parentBoneId; }
void PNPropHandleNodeAsBVHPart(int avatarIndex, int prop, int asPart) { Prop *p = prop_of(avatarIndex, prop); if (p) p->asBvh = asPart; }
void PNPropSetInstallationPosition(int avatarIndex, int prop, PropInstallationPosition position) { Prop *p = prop_of(avatarIndex, prop); if (p) p->at = position; }
void PNPropBindSensor(int avatarIndex, int prop, int sensorId) { if (prop_of(avatarIndex, prop)) PNBindSensor(avatarIndex, PROP_BONE + prop, sensorId); }

float PNGetBoneLength(int avatarIndex, int boneIndex)
{
    Avatar *a = avatar_of(avatarIndex);
    return a != NULL && boneIndex >= 0 && boneIndex < BONE_SLOTS ? (float)v_len(segment(a, boneIndex)) : 0;
}

/* The share of the expected frames (the acquisition frequency a second) that each bone's sensor sent
 * in the last second, by bone id. */
void PNGetSensorReceivingStatus(int avatarIndex, float *status)
{
    pthread_mutex_lock(&lock);
    Avatar *a = avatar_of(avatarIndex);
    double now = now_seconds();
    for (int b = 0; a != NULL && status != NULL && b < BONE_SLOTS; b++)
    {
        int n = 0, s = a->bind[b];
        for (int i = 0; s > 0 && i < 128; i++)
        {
            n += lib.recv[s][i] > 0 && now - lib.recv[s][i] <= 1.0;
        }
        status[b] = (float)n / lib.freq;
    }
    pthread_mutex_unlock(&lock);
}

/* Per bone id: 1 when its sensor sent the last hub frame, 0 (missed) when not or unbound. */
void PNGetBoneDataLostStatus(int avatarIndex, int *dataLostStatus)
{
    Avatar *a = avatar_of(avatarIndex);
    for (int b = 0; a != NULL && dataLostStatus != NULL && b < BONE_SLOTS; b++)
    {
        dataLostStatus[b] = a->fresh[b];
    }
}

void PNPushData(const uint8_t *data, int len)
{
    pthread_mutex_lock(&lock);
    if (lib.export != NULL && len > 0)
    {
        for (int i = 0; i < len; i++)
        {
            fprintf(lib.export, i ? " %02X" : "%02X", data[i]);
        }
        fputc('\n', lib.export);
    }
    hub_feed(&lib.in, data, len, hub_frame_len, data_frame, NULL);
    pthread_mutex_unlock(&lock);
}

/* Writes what is pushed from now on to rawdata<time>.txt in the working folder, one hex line per
 * PNPushData call (the project's hex-line format, so the file can be played as a recording). */
void PNExportRawData(void)
{
    char name[64];
    time_t t = time(NULL);
    pthread_mutex_lock(&lock);
    if (lib.export == NULL)
    {
        strftime(name, sizeof(name), "rawdata%Y%m%d%H%M%S.txt", localtime(&t));
        lib.export = fopen(name, "w");
    }
    pthread_mutex_unlock(&lock);
}

void PNStopExportRawData(void)
{
    pthread_mutex_lock(&lock);
    if (lib.export != NULL)
    {
        fclose(lib.export);
        lib.export = NULL;
    }
    pthread_mutex_unlock(&lock);
}

void PNClearBufferAndTriggerData(int avatarIndex)
{
    pthread_mutex_lock(&lock);
    for (int p = 0; avatar_of(avatarIndex) != NULL && p < PROPS; p++)
    {
        memset(lib.avatars[avatarIndex].props[p].ringFrame, 0xFF, sizeof(lib.avatars[avatarIndex].props[p].ringFrame));
    }
    pthread_mutex_unlock(&lock);
}

/* Gathers the pose for 2 s of hub frames (15 s for Cali_SevenPose, the walking one), reporting the
 * progress, then takes each bound bone's offset from its sensor. */
void PNCalibrateAvatar(int avatarIndex, int type)
{
    pthread_mutex_lock(&lock);
    Avatar *a = avatar_of(avatarIndex);
    if (a != NULL)
    {
        a->calActive = 1;
        a->calType = type;
        a->calTicks = 0;
        a->calNeed = lib.freq * (type == 6 ? 15 : 2);
        memset(a->calSum, 0, sizeof(a->calSum));
        memset(a->calAccSum, 0, sizeof(a->calAccSum));
        memset(a->calCount, 0, sizeof(a->calCount));
    }
    pthread_mutex_unlock(&lock);
}

void PNResetCalibrationSteps(int avatarIndex)
{
    Avatar *a = avatar_of(avatarIndex);
    if (a != NULL)
    {
        a->calSteps = 0;
        a->calActive = 0;
    }
}

void PNClearAllAvatarCalibrationBufferedData(void)
{
    for (int i = 0; i < AVATARS; i++)
    {
        lib.avatars[i].calActive = 0;
        lib.avatars[i].calTicks = 0;
    }
}

/* Takes the body's present facing as the initiation direction. */
void PNZeroOutPosition(int avatarIndex)
{
    Avatar *a = avatar_of(avatarIndex);
    if (a != NULL)
    {
        Vec f = q_rot(a->g[0], vec(1, 0, 0));
        a->initDir = hypot(f.x, f.y) > 1e-6 ? v_mul(vec(f.x, f.y, 0), 1 / hypot(f.x, f.y)) : a->bodyDir;
    }
}

Vector3_t PNGetInitiationDirection(int avatarIndex)
{
    Avatar *a = avatar_of(avatarIndex);
    return v3(a != NULL ? a->initDir : vec(1, 0, 0));
}

Vector3_t PNGetCalibratedBodyDirection(int avatarIndex)
{
    Avatar *a = avatar_of(avatarIndex);
    return v3(a != NULL ? a->bodyDir : vec(1, 0, 0));
}

/* The calibration as the struct carries it: each bone's offset as its long axis (BoneDirections)
 * and its left axis (BoneLeft), the mean accelerometer reading in g (AccData). */
void PNGetCalibrationData(int avatarIndex, CalibrationData *data)
{
    pthread_mutex_lock(&lock);
    Avatar *a = avatar_of(avatarIndex);
    if (a != NULL && data != NULL)
    {
        memset(data, 0, sizeof(*data));
        data->AvatarIndex = avatarIndex;
        snprintf(data->AvatarName, sizeof(data->AvatarName), "Avatar%d", avatarIndex);
        data->BoneDim = a->dim;
        data->BodyDirection = v3(a->bodyDir);
        data->LeftDirection = v3(v_cross(a->bodyDir, vec(0, 0, 1)));
        for (int b = 0; b < BONE_SLOTS; b++)
        {
            data->BoneDirections[b] = v3(q_rot(a->off[b], vec(0, 0, 1)));
            data->BoneLeft[b] = v3(q_rot(a->off[b], vec(0, -1, 0)));
            data->AccData[b] = v3(a->calAcc[b]);
        }
    }
    pthread_mutex_unlock(&lock);
}

void PNSetCalibrationData(int avatarIndex, CalibrationData *data)
{
    pthread_mutex_lock(&lock);
    Avatar *a = avatar_of(avatarIndex);
    if (a != NULL && data != NULL)
    {
        a->dim = data->BoneDim;
        if (hypot(data->BodyDirection.x, data->BodyDirection.y) > 1e-6)
        {
            a->bodyDir = from_v3(data->BodyDirection);
        }
        for (int b = 0; b < BONE_SLOTS; b++)
        {
            Vec z = from_v3(data->BoneDirections[b]), y = v_mul(from_v3(data->BoneLeft[b]), -1), x = v_cross(y, z);
            a->calAcc[b] = from_v3(data->AccData[b]);
            if (v_len(z) < 0.5 || v_len(y) < 0.5)
            {
                a->off[b] = Q_ID;
                continue;
            }
            /* the rotation whose columns are x, y, z */
            double t = x.x + y.y + z.z;
            Quat q;
            if (t > 0)
            {
                double s = sqrt(t + 1) * 2;
                q = (Quat){ s / 4, (y.z - z.y) / s, (z.x - x.z) / s, (x.y - y.x) / s };
            }
            else if (x.x > y.y && x.x > z.z)
            {
                double s = sqrt(1 + x.x - y.y - z.z) * 2;
                q = (Quat){ (y.z - z.y) / s, s / 4, (y.x + x.y) / s, (z.x + x.z) / s };
            }
            else if (y.y > z.z)
            {
                double s = sqrt(1 + y.y - x.x - z.z) * 2;
                q = (Quat){ (z.x - x.z) / s, (y.x + x.y) / s, s / 4, (z.y + y.z) / s };
            }
            else
            {
                double s = sqrt(1 + z.z - x.x - y.y) * 2;
                q = (Quat){ (x.y - y.x) / s, (z.x + x.z) / s, (z.y + y.z) / s, s / 4 };
            }
            a->off[b] = q_norm(q);
        }
    }
    pthread_mutex_unlock(&lock);
}
