/* Stand-in for the native emagcalib library (emag_calib_msp, called by SenserManager through
 * src/Com/Torvafen/EmagCalib/EmagCalib.cs): a least-squares ellipsoid or sphere fit of magnetometer
 * samples, giving the correction rot (3x3, row-major) and offset x0 with
 * corrected = rot * (raw - x0), a sphere of the samples' mean radius.
 *
 * pDataSet holds x, y, z triples of Int16; DataSetNum is the number of Int16 values, as SenserManager
 * passes it (samples.Count()). Kth > 1 takes every Kth sample. With outliers_detector_enable, samples
 * whose distance from the centre is off the radius by more than Radii_cof (default 0.25) of it are
 * left out and the fit is made again. P is not used. The config is EMAG_CALIB_CFG_t as
 * EMAG_CALIB_CFG_t.cs lays it out (the fields SenserManager sets):
 *   grip_threshold           the number of direction cells (default 40), bands of equal height on the
 *                            unit sphere times sectors of equal angle
 *   point_threshold_percent  the share of those cells that the samples' directions from the centre
 *                            must reach; below it the fit fails (returns false)
 *   sphere_point_percent     below this share a sphere is fitted (rot is the identity), at or above it
 *                            an ellipsoid
 * Fewer than 10 samples, a sphere fit whose RMS residual is over a tenth of its radius (samples
 * that all point one way fit any small sphere), or a fit that is no ellipsoid, fail too.
 */
#include <stdint.h>
#include <stdlib.h>
#include <math.h>

typedef struct
{
    float point_threshold_percent;
    uint32_t grip_threshold;
    float sphere_point_percent;
} EMAG_CALIB_CFG_t;

/* Solves the n x n system a x = b (a row-major, n <= 9) by elimination; 0 when singular. */
static int solve(double *a, double *b, int n)
{
    for (int c = 0; c < n; c++)
    {
        int p = c;
        for (int r = c + 1; r < n; r++)
        {
            p = fabs(a[r * n + c]) > fabs(a[p * n + c]) ? r : p;
        }
        if (fabs(a[p * n + c]) < 1e-12)
        {
            return 0;
        }
        for (int k = 0; k < n; k++)
        {
            double t = a[c * n + k];
            a[c * n + k] = a[p * n + k];
            a[p * n + k] = t;
        }
        double t = b[c];
        b[c] = b[p];
        b[p] = t;
        for (int r = 0; r < n; r++)
        {
            double f = a[r * n + c] / a[c * n + c];
            for (int k = 0; r != c && k < n; k++)
            {
                a[r * n + k] -= f * a[c * n + k];
            }
            b[r] -= r != c ? f * b[c] : 0;
        }
    }
    for (int r = 0; r < n; r++)
    {
        b[r] /= a[r * n + r];
    }
    return 1;
}

/* Least squares: the n parameters v with rows . v = rhs, over m rows. */
static int least_squares(const double *rows, const double *rhs, int m, int n, double *v)
{
    double a[81] = { 0 };
    for (int k = 0; k < n; k++)
    {
        v[k] = 0;
    }
    for (int i = 0; i < m; i++)
    {
        const double *r = rows + i * n;
        for (int j = 0; j < n; j++)
        {
            v[j] += r[j] * rhs[i];
            for (int k = 0; k < n; k++)
            {
                a[j * n + k] += r[j] * r[k];
            }
        }
    }
    return solve(a, v, n);
}

/* Eigen decomposition of a symmetric 3x3 matrix by Jacobi rotations: m = v diag(e) v'. */
static void eigen(double m[3][3], double e[3], double v[3][3])
{
    for (int i = 0; i < 3; i++)
    {
        for (int j = 0; j < 3; j++)
        {
            v[i][j] = i == j;
        }
    }
    for (int sweep = 0; sweep < 50; sweep++)
    {
        for (int p = 0; p < 2; p++)
        {
            for (int q = p + 1; q < 3; q++)
            {
                if (fabs(m[p][q]) < 1e-15)
                {
                    continue;
                }
                double th = 0.5 * atan2(2 * m[p][q], m[q][q] - m[p][p]), c = cos(th), s = sin(th);
                for (int k = 0; k < 3; k++)
                {
                    double kp = m[k][p], kq = m[k][q];
                    m[k][p] = c * kp - s * kq;
                    m[k][q] = s * kp + c * kq;
                }
                for (int k = 0; k < 3; k++)
                {
                    double pk = m[p][k], qk = m[q][k];
                    m[p][k] = c * pk - s * qk;
                    m[q][k] = s * pk + c * qk;
                }
                for (int k = 0; k < 3; k++)
                {
                    double kp = v[k][p], kq = v[k][q];
                    v[k][p] = c * kp - s * kq;
                    v[k][q] = s * kp + c * kq;
                }
            }
        }
    }
    for (int i = 0; i < 3; i++)
    {
        e[i] = m[i][i];
    }
}

static int fit_sphere(const double *pts, int n, double c[3], double *radius)
{
    double residual = 0;
    double *rows = malloc(sizeof(double) * n * 4), *rhs = malloc(sizeof(double) * n), v[4];
    for (int i = 0; i < n; i++)
    {
        const double *p = pts + i * 3;
        rows[i * 4] = 2 * p[0];
        rows[i * 4 + 1] = 2 * p[1];
        rows[i * 4 + 2] = 2 * p[2];
        rows[i * 4 + 3] = 1;
        rhs[i] = p[0] * p[0] + p[1] * p[1] + p[2] * p[2];
    }
    int ok = least_squares(rows, rhs, n, 4, v);
    free(rows);
    free(rhs);
    double r2 = v[3] + v[0] * v[0] + v[1] * v[1] + v[2] * v[2];
    c[0] = v[0];
    c[1] = v[1];
    c[2] = v[2];
    *radius = r2 > 0 ? sqrt(r2) : 0;
    for (int i = 0; i < n; i++)
    {
        const double *p = pts + i * 3;
        double d = sqrt((p[0] - c[0]) * (p[0] - c[0]) + (p[1] - c[1]) * (p[1] - c[1]) + (p[2] - c[2]) * (p[2] - c[2])) - *radius;
        residual += d * d / n;
    }
    return ok && r2 > 0 && sqrt(residual) <= 0.1 * *radius;
}

/* The ellipsoid (x - c)' m (x - c) = 1 through the points. */
static int fit_ellipsoid(const double *pts, int n, double c[3], double m[3][3])
{
    double mean[3] = { 0 }, scale = 0, v[9];
    for (int i = 0; i < n * 3; i++)
    {
        mean[i % 3] += pts[i] / n;
    }
    for (int i = 0; i < n * 3; i++)
    {
        scale += (pts[i] - mean[i % 3]) * (pts[i] - mean[i % 3]) / n;
    }
    scale = sqrt(scale);
    if (scale <= 0)
    {
        return 0;
    }
    double *rows = malloc(sizeof(double) * n * 9), *rhs = malloc(sizeof(double) * n);
    for (int i = 0; i < n; i++)
    {
        double x = (pts[i * 3] - mean[0]) / scale, y = (pts[i * 3 + 1] - mean[1]) / scale, z = (pts[i * 3 + 2] - mean[2]) / scale;
        double r[9] = { x * x, y * y, z * z, 2 * x * y, 2 * x * z, 2 * y * z, 2 * x, 2 * y, 2 * z };
        for (int k = 0; k < 9; k++)
        {
            rows[i * 9 + k] = r[k];
        }
        rhs[i] = 1;
    }
    int ok = least_squares(rows, rhs, n, 9, v);
    free(rows);
    free(rhs);
    double a[9] = { v[0], v[3], v[4], v[3], v[1], v[5], v[4], v[5], v[2] }, cn[3] = { -v[6], -v[7], -v[8] };
    if (!ok || !solve(a, cn, 3))
    {
        return 0;
    }
    double k = 1 + v[0] * cn[0] * cn[0] + v[1] * cn[1] * cn[1] + v[2] * cn[2] * cn[2]
        + 2 * (v[3] * cn[0] * cn[1] + v[4] * cn[0] * cn[2] + v[5] * cn[1] * cn[2]);
    if (k <= 0)
    {
        return 0;
    }
    double s[3][3] = { { v[0], v[3], v[4] }, { v[3], v[1], v[5] }, { v[4], v[5], v[2] } };
    for (int i = 0; i < 3; i++)
    {
        c[i] = mean[i] + scale * cn[i];
        for (int j = 0; j < 3; j++)
        {
            m[i][j] = s[i][j] / k / (scale * scale);
        }
    }
    return 1;
}

/* The share of direction cells, seen from c, that hold a point. */
static double coverage(const double *pts, int n, const double c[3], unsigned cells)
{
    int bands = (int)lround(sqrt(cells / 2.0)), sectors, used = 0;
    bands = bands < 1 ? 1 : bands;
    sectors = (int)cells / bands < 1 ? 1 : (int)cells / bands;
    char *hit = calloc((size_t)bands * sectors, 1);
    for (int i = 0; i < n; i++)
    {
        double d[3] = { pts[i * 3] - c[0], pts[i * 3 + 1] - c[1], pts[i * 3 + 2] - c[2] };
        double len = sqrt(d[0] * d[0] + d[1] * d[1] + d[2] * d[2]);
        if (len <= 0)
        {
            continue;
        }
        int band = (int)((d[2] / len + 1) / 2 * bands), sector = (int)((atan2(d[1], d[0]) + M_PI) / (2 * M_PI) * sectors);
        band = band >= bands ? bands - 1 : band;
        sector = sector >= sectors ? sectors - 1 : sector;
        used += !hit[band * sectors + sector];
        hit[band * sectors + sector] = 1;
    }
    free(hit);
    return (double)used / (bands * sectors);
}

int emag_calib_msp(const int16_t *pDataSet, uint32_t DataSetNum, uint32_t Kth, float P, float Radii_cof,
    int outliers_detector_enable, const EMAG_CALIB_CFG_t *pCfg, float *rot, float *x0)
{
    (void)P;
    int step = Kth > 1 ? (int)Kth : 1, n = 0;
    if (pDataSet == NULL || pCfg == NULL || rot == NULL || x0 == NULL)
    {
        return 0;
    }
    double *pts = malloc(sizeof(double) * (DataSetNum / 3 + 1) * 3), c[3], radius, m[3][3];
    for (uint32_t i = 0; i + 2 < DataSetNum; i += 3 * step)
    {
        pts[n * 3] = pDataSet[i];
        pts[n * 3 + 1] = pDataSet[i + 1];
        pts[n * 3 + 2] = pDataSet[i + 2];
        n++;
    }
    int ok = n >= 10 && fit_sphere(pts, n, c, &radius);
    if (ok && outliers_detector_enable)
    {
        double limit = (Radii_cof > 0 ? Radii_cof : 0.25) * radius;
        int kept = 0;
        for (int i = 0; i < n; i++)
        {
            double *p = pts + i * 3, d = sqrt((p[0] - c[0]) * (p[0] - c[0]) + (p[1] - c[1]) * (p[1] - c[1]) + (p[2] - c[2]) * (p[2] - c[2]));
            if (fabs(d - radius) <= limit)
            {
                pts[kept * 3] = p[0];
                pts[kept * 3 + 1] = p[1];
                pts[kept * 3 + 2] = p[2];
                kept++;
            }
        }
        n = kept;
        ok = n >= 10 && fit_sphere(pts, n, c, &radius);
    }
    double share = ok ? coverage(pts, n, c, pCfg->grip_threshold ? pCfg->grip_threshold : 40) : 0;
    ok = ok && share >= pCfg->point_threshold_percent;
    if (ok && share < pCfg->sphere_point_percent)
    {
        for (int i = 0; i < 9; i++)
        {
            rot[i] = i % 4 == 0;
        }
    }
    else if (ok && (ok = fit_ellipsoid(pts, n, c, m)))
    {
        double e[3], v[3][3], w[3][3];
        eigen(m, e, v);
        ok = e[0] > 0 && e[1] > 0 && e[2] > 0;
        double mean = ok ? pow(e[0] * e[1] * e[2], -1.0 / 6) : 0;
        for (int i = 0; ok && i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                w[i][j] = 0;
                for (int k = 0; k < 3; k++)
                {
                    w[i][j] += v[i][k] * sqrt(e[k]) * v[j][k];
                }
                rot[i * 3 + j] = (float)(w[i][j] * mean);
            }
        }
    }
    if (ok)
    {
        x0[0] = (float)c[0];
        x0[1] = (float)c[1];
        x0[2] = (float)c[2];
    }
    free(pts);
    return ok;
}
