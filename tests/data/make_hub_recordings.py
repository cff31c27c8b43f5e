# Makes the hub-traffic recordings (test data for the hub stand-in, stubs/native/SerialPortDevice.c):
# hub_static.txt and hub_swing.txt with the full-body sensor set, ids 1..17 on the body and 18 on the
# club, and hub_rotate.txt with sensor 13 alone turned every way (for the compass calibration): the 09
# data frames (layout in stubs/native/hubframe.h), 96 hub frames a second, one hex line per hub frame. A body posed by orientations gives each sensor's quaternion; gyro, accelerometer
# (from the positions) and magnetometer (earth field, each sensor's own iron offsets) follow from it.
# The poses below are given from a rest with the arms hanging; the solver's rest is the T-pose, so an arm
# sensor's quaternion is its bone's pose turned by TPOSE (the level arm down to its side).
import math, random

RATE = 96
SENSOR_BONE = {1: 0, 2: 1, 3: 2, 4: 3, 5: 4, 6: 5, 7: 6, 8: 7, 9: 8, 10: 9, 11: 10, 12: 11, 13: 12,
               14: 13, 15: 14, 16: 15, 17: 18, 18: 'club'}
PARENT = {1: 0, 2: 1, 3: 2, 4: 0, 5: 4, 6: 5, 7: 18, 8: 7, 9: 8, 10: 9, 11: 18, 12: 11, 13: 12,
          14: 13, 15: 18, 18: 0, 'club': 14}
OFFSET = {1: (0, .12, 0), 2: (0, 0, .45), 3: (0, 0, .43), 4: (0, -.12, 0), 5: (0, 0, .45), 6: (0, 0, .43),
          7: (0, .04, -.48), 8: (0, .15, 0), 9: (0, 0, .3), 10: (0, 0, .26), 11: (0, -.04, -.48),
          12: (0, -.15, 0), 13: (0, 0, .3), 14: (0, 0, .26), 15: (0, 0, -.6), 18: (0, 0, -.3),
          'club': (0, 0, .18)}
FIELD = (20.0, 1.5, 44.0)  # earth field, uT, north-east-down


def qmul(a, b):
    return (a[0]*b[0]-a[1]*b[1]-a[2]*b[2]-a[3]*b[3], a[0]*b[1]+a[1]*b[0]+a[2]*b[3]-a[3]*b[2],
            a[0]*b[2]-a[1]*b[3]+a[2]*b[0]+a[3]*b[1], a[0]*b[3]+a[1]*b[2]-a[2]*b[1]+a[3]*b[0])


def conj(q):
    return (q[0], -q[1], -q[2], -q[3])


def rot(q, v):
    r = qmul(qmul(q, (0,) + tuple(v)), conj(q))
    return r[1:]


def axis(i, deg):
    q = [math.cos(math.radians(deg) / 2), 0, 0, 0]
    q[i + 1] = math.sin(math.radians(deg) / 2)
    return tuple(q)


TPOSE = {b: axis(0, 90 if b < 11 else -90) for b in (8, 9, 10, 12, 13, 14)}


def chain(*qs):
    r = (1, 0, 0, 0)
    for q in qs:
        r = qmul(r, q)
    return r


def spline(keys, values, s):
    """Periodic Catmull-Rom through (keys, values), phase s in [0, 1)."""
    n = len(keys) - 1
    i = max(j for j in range(n) if keys[j] <= s)
    t = lambda j: keys[j % n] + (j // n) * 1.0
    v = lambda j: values[j % n]
    def slope(j):
        return (v(j + 1) - v(j - 1)) / (t(j + 1) - t(j - 1))
    h = t(i + 1) - t(i)
    u = (s - t(i)) / h
    return ((2*u**3 - 3*u**2 + 1) * v(i) + (u**3 - 2*u**2 + u) * h * slope(i)
            + (-2*u**3 + 3*u**2) * v(i + 1) + (u**3 - u**2) * h * slope(i + 1))


# A 3 s swing of a right-handed player facing north, in the face-on plane (east-down): the club and both
# arms turn about the north axis (0 hanging, -90 level to the player's right, 90 to his left), the arms at
# 0.7 of the club's angle and 20 degrees behind it (the program holds the club to the lead hand from
# impact on, so the club stays ahead of the arms then), the body held in its address posture. The
# address is held still from .05 to .45 (a key either side gives the spline no slope there; P1 needs the
# club at rest before it moves, and a capture started during a 3 s countdown at that point of the loop
# starts at address again), the top a moment, the downswing takes a fifth of a second, so the club
# passes the impact threshold at impact only, then the finish is held and the club comes back.
KEYS = [0, .05, .45, .48, .68, .71, .78, .82, .88, 1.0]
CLUB = [0, 0, 0, 0, -270, -268, 0, 230, 230, 0]


def swing_pose(s):
    club = spline(KEYS, CLUB, s)
    arm, chest, thigh, shin, upright = axis(0, 0.7 * club - 20), axis(1, -35), axis(1, 20), axis(1, -5), (1, 0, 0, 0)
    return {0: axis(1, -20), 1: thigh, 2: shin, 3: upright, 4: thigh, 5: shin, 6: upright, 7: chest, 8: arm,
            9: arm, 10: arm, 11: chest, 12: arm, 13: arm, 14: arm, 15: axis(1, -20), 18: chest,
            'club': chain(axis(0, club), axis(1, 25))}


def static_pose(s):
    return {b: axis(2, 25) for b in list(OFFSET) + [0]}


def bend_pose(s):
    # Standing as in static_pose, the pelvis turning 40 degrees either way and the upper body with it,
    # also bending 30 degrees to each side (a screening's movements, for the screening and training tests).
    w = math.sin(2 * math.pi * s)
    pose = static_pose(s)
    pose[0] = chain(axis(2, 25), axis(2, 40 * w))
    for b in (7, 8, 9, 10, 11, 12, 13, 14, 15, 18):
        pose[b] = chain(axis(2, 25), axis(2, 40 * w), axis(0, 30 * w))
    return pose


def rotate_pose(s):
    pose = static_pose(s)
    pose[12] = chain(axis(2, 720 * s), axis(1, 75 * math.sin(10 * math.pi * s)))
    return pose


def positions(pose):
    pos = {0: (0, 0, 0)}
    def at(b):
        if b not in pos:
            p = at(PARENT[b])
            pos[b] = tuple(x + y for x, y in zip(p, rot(pose[PARENT[b]], OFFSET[b])))
        return pos[b]
    return {b: at(b) for b in pose}


def record(name, pose_of, ticks, seed, sensors=SENSOR_BONE):
    rnd = random.Random(seed)
    dt = 1.0 / RATE
    poses = [pose_of(k / ticks) for k in range(ticks)]
    where = [positions(p) for p in poses]
    lines, seq = [], 0
    for k in range(ticks):
        frames = []
        for sensor, bone in sensors.items():
            q, qa, qb = (qmul(p[bone], TPOSE.get(bone, (1, 0, 0, 0))) for p in (poses[k], poses[k - 1], poses[(k + 1) % ticks]))
            d = qmul(conj(qa), qb)
            if d[0] < 0:
                d = tuple(-x for x in d)
            norm = math.sqrt(d[1]**2 + d[2]**2 + d[3]**2)
            angle = 2 * math.atan2(norm, d[0])
            gyro = [math.degrees(angle / (2 * dt)) * x / norm if norm > 1e-12 else 0 for x in d[1:]]
            pa, p, pb = where[k - 1][bone], where[k][bone], where[(k + 1) % ticks][bone]
            acc = [(a - 2 * b + c) / dt**2 for a, b, c in zip(pa, p, pb)]
            force = rot(conj(q), (acc[0], acc[1], acc[2] - 9.80665))
            soft = 1 + 0.06 * math.sin(sensor * 1.7)
            field = rot(conj(q), FIELD)
            mag = (soft * field[0] + 6 * math.sin(sensor), field[1] / soft - 5 * math.cos(1.3 * sensor),
                   field[2] + 0.05 * field[0] + 4 * math.sin(0.7 * sensor))
            values = ([round(x * 16384) for x in q] + [round(x / 9.80665 * 1000 + rnd.gauss(0, 3)) for x in force]
                      + [round((x + rnd.gauss(0, 0.1)) * 10) for x in gyro] + [round((x + rnd.gauss(0, 0.3)) * 10) for x in mag])
            f = bytearray([0xFD, 0x09, seq & 0xFF, sensor, 0xA0, k & 0xFF, k >> 8])
            for v in values:
                f += max(-32768, min(32767, v)).to_bytes(2, 'little', signed=True)
            f += bytes([0x01, 0x00])
            parity = 0
            for b in f:
                parity ^= b
            frames.append(f + bytes([parity, 0xFE]))
            seq += 1
        lines.append(' '.join('%02X' % b for b in b''.join(frames)))
    with open(name, 'w') as out:
        out.write('\n'.join(lines) + '\n')


record('hub_static.txt', static_pose, 40, 1)
record('hub_swing.txt', swing_pose, RATE * 3, 2)
record('hub_rotate.txt', rotate_pose, RATE * 2, 3, {13: 12})
record('hub_bend.txt', bend_pose, RATE, 4)
