/*
 * Stand-in for NITE's C library (libXnVCNITE_1_3_1.so), which can't be had here. It exports every
 * function that SafeNativeMethods declares and computes sessions, hand points, filters, detectors and
 * sliders from the frames that the OpenNI stand-in (stubs/OpenNI) plays back from a recording. A real
 * install uses NITE's native library in its place.
 *
 * The context's frame (Context.ToNative()), the layout that stubs/OpenNI/OpenNI.cs writes:
 *     int time;                                    ms
 *     int handCount;
 *     struct { int id; float x, y, z; } hand[16];
 *     int gestureCount;
 *     struct { char name[32]; float x, y, z, progress; int isProgress; } gesture[16];
 *
 * The stand-in's own start values, where neither a constructor nor a doc comment gives one:
 *     SessionManager: QuickRefocusTimeout 5000 ms, QuickRefocusLengths 300 x 300 x 300 mm,
 *                     PrimaryStaticTimeout 2 s, PrimaryStaticLengths 100 x 100 x 100 mm
 *     PointDenoiser:  CloseRatio 0.1, FarRatio 1
 *     PushDetector:   ImmediateMinimumVelocity 0.33 m/s, ImmediateDuration 240 ms, ImmediateOffset 0 ms,
 *                     PreviousMinimumVelocity 0.17 m/s, PreviousDuration 150 ms, PreviousOffset 240 ms,
 *                     MaximumAngleBetweenImmediateAndZ 30, MinimumAngleBetweenImmediateAndPrevious 20,
 *                     StableMaximumVelocity 0.13 m/s, StableDuration 360 ms
 *     SteadyDetector: MinimumStdDevForNotSteady 0.02 m/s
 *     SwipeDetector:  MotionSpeedThreshold 0.25 m/s, MotionTime 350 ms, XAngleThreshold 25,
 *                     YAngleThreshold 20, SteadyMaxStdDev 0.01 m/s, SteadyDuration 200 ms
 *     WaveDetector:   FlipCount 4, MinLength 50 mm, MaxDeviation 50 mm
 *     SelectableSlider1D/2D: ValueChangeOnOffAxis false; 2D: HysteresisRatio 0.1
 */
#include <math.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))
#define BAD 0x10001 /* unknown object id, callback handle or gesture id, or a null pointer */
#define MAXH 16     /* hand points in a frame or a message */
#define HIST 128    /* positions kept per point */
#define PI 3.14159265358979

typedef struct { float x, y, z; } P3;
typedef struct { P3 min, max; } Box;
typedef struct { P3 pos; int id, user; float time, confidence; } Hand; /* HandPointContext */
typedef struct { P3 center; float radius; } Circ;
typedef struct { int id; float x, y, z; } RecHand;
typedef struct { char name[32]; float x, y, z, progress; int isProgress; } RecGesture;
typedef struct { int time, nHands; RecHand hand[MAXH]; int nGestures; RecGesture gesture[MAXH]; } Frame;
/* A message: the frame time (ms), the hand points, the primary point's id (0: none), the focus point. */
typedef struct { int time, n; Hand h[MAXH]; int primary; P3 focus; } Msg;

enum Kind { SESSION = 1, BROADCASTER, ROUTER, FILTER, AREA, DENOISER, CONTROL,
            CIRCLE, PUSH, SLIDER1D, SLIDER2D, STEADY, SWIPE, WAVE };
enum Slot { ACTIVATE, DEACTIVATE, UPDATE, SESSION_START, SESSION_END, FOCUS_PROGRESS,
            POINT_CREATE, POINT_UPDATE, POINT_DESTROY, PRIMARY_CREATE, PRIMARY_UPDATE, PRIMARY_REPLACE,
            PRIMARY_DESTROY, NO_POINTS, SILENCED, REVIVED, SILENT_REMOVED, CIRCLE_CB, NO_CIRCLE,
            PUSH_CB, STABLE, HOVER, SELECT, SCROLL, VALUE, OFF_AXIS, STEADY_CB, NOT_STEADY,
            SWIPE_UP, SWIPE_DOWN, SWIPE_LEFT, SWIPE_RIGHT, SWIPE_CB, WAVE_CB };
enum Param { SM_TIMEOUT, SM_LX, SM_LY, SM_LZ, SM_STATIC_TIMEOUT, SM_SX, SM_SY, SM_SZ,
             DN_DIST, DN_CLOSE, DN_FAR,
             CI_MINPTS, CI_CLOSE_EXISTING, CI_CLOSE_ENOUGH, CI_MINR, CI_MAXR, CI_WEIGHT, CI_MAXERR,
             PU_IMM_VEL, PU_IMM_DUR, PU_IMM_OFF, PU_PREV_VEL, PU_PREV_DUR, PU_PREV_OFF, PU_ANGLE_Z,
             PU_ANGLE_PREV, PU_STABLE_VEL, PU_STABLE_DUR,
             SL_ITEMS, SL_YITEMS, SL_BORDER, SL_AXIS, SL_RECENTER, SL_HYST, SL_SIZE, SL_YSIZE, SL_FIRST,
             SL_OFFAXIS,
             ST_DUR, ST_MAXSTD, ST_MINSTD,
             SW_SPEED, SW_TIME, SW_XANGLE, SW_YANGLE, SW_STEADY_STD, SW_STEADY_DUR, SW_USE_STEADY,
             WA_FLIPS, WA_MINLEN, WA_MAXDEV, NPARAM };
enum Dir { LEFT, RIGHT, UP, DOWN, BACKWARD, FORWARD };

typedef struct { int slot; void *fn, *cookie; long handle; } Cb;
typedef struct { int id, quick; char name[32]; } Gesture;
typedef struct { int id, n, steady; int t[HIST]; P3 p[HIST]; } Track;
typedef struct { int id, silent, since; } Silence;

typedef struct {
    int kind;
    double p[NPARAM];
    Cb *cb; int ncb;
    int *lis, nlis;          /* message generator: listener ids */
    int active;              /* flow router */
    Msg last;                /* point control: the last message */
    Track tr[MAXH];          /* point control: each point's positions */
    /* session manager */
    Gesture *gest; int ngest, nextGesture;
    Frame frame;
    int inSession, tracked[MAXH], ntracked;
    P3 focus, lastPrimary;
    int waiting, waitStart, waitTimeout, areaSet; Box waitBox, area;
    int primaryStatic, staticId, staticStart; P3 staticAnchor;
    /* filters */
    int override, relative, removeSm, removeDelay; Box box; Silence sil[MAXH];
    /* detectors and sliders */
    int pushed, swiped, wasSteady;
    int wid, wdir, flips; P3 wstart, wext; float ymin, ymax;
    int cid, have, errors, npts; P3 pts[HIST]; Circ circ; double total, lastAngle;
    int sid, off, item, itemY; P3 center;
} Obj;

static Obj **objs;
static int nobjs;
static long nextHandle;

static Obj *get(int id) { return id > 0 && id < nobjs ? objs[id] : NULL; }

static int create(int kind)
{
    Obj *o = calloc(1, sizeof(Obj));
    objs = realloc(objs, (nobjs ? nobjs + 1 : 2) * sizeof(Obj *));
    if (!nobjs) objs[nobjs++] = NULL;
    objs[nobjs] = o;
    o->kind = kind;
    o->item = o->itemY = -1;
    return nobjs++;
}

static int destroy(int id)
{
    Obj *o = get(id);
    if (!o) return BAD;
    free(o->cb); free(o->lis); free(o->gest); free(o);
    objs[id] = NULL;
    return 0;
}

static int reg(int id, int slot, void *fn, void *cookie, void **handle)
{
    Obj *o = get(id);
    if (!o || !handle) return BAD;
    o->cb = realloc(o->cb, (o->ncb + 1) * sizeof(Cb));
    o->cb[o->ncb++] = (Cb){ slot, fn, cookie, ++nextHandle };
    *handle = (void *)nextHandle;
    return 0;
}

static int unreg(int id, int slot, void *handle)
{
    Obj *o = get(id);
    for (int i = 0; o && i < o->ncb; i++)
        if (o->cb[i].slot == slot && o->cb[i].handle == (long)handle) {
            memmove(o->cb + i, o->cb + i + 1, (--o->ncb - i) * sizeof(Cb));
            return 0;
        }
    return BAD;
}

/* Callbacks may register or unregister others: each firing runs over a copy. */
static int snapshot(Obj *o, int slot, Cb *out)
{
    int n = 0;
    for (int i = 0; i < o->ncb && n < 64; i++)
        if (o->cb[i].slot == slot) out[n++] = o->cb[i];
    return n;
}

#define FIRE(o, slot, T, ...) do { Cb s_[64]; int n_ = snapshot(o, slot, s_); \
    for (int i_ = 0; i_ < n_; i_++) ((T)s_[i_].fn)(__VA_ARGS__, s_[i_].cookie); } while (0)
#define FIRE0(o, slot) do { Cb s_[64]; int n_ = snapshot(o, slot, s_); \
    for (int i_ = 0; i_ < n_; i_++) ((CbV)s_[i_].fn)(s_[i_].cookie); } while (0)

typedef void (*CbV)(void *);
typedef void (*CbPtr)(void *, void *);
typedef void (*CbP3)(P3 *, void *);
typedef void (*CbProgress)(const char *, P3 *, float, void *);
typedef void (*CbHand)(Hand *, void *);
typedef void (*CbHandFocus)(Hand *, P3 *, void *);
typedef void (*CbIdHand)(int, Hand *, void *);
typedef void (*CbI)(int, void *);
typedef void (*CbIF)(int, float, void *);
typedef void (*CbFI)(float, int, void *);
typedef void (*CbII)(int, int, void *);
typedef void (*CbIII)(int, int, int, void *);
typedef void (*CbF)(float, void *);
typedef void (*CbFF)(float, float, void *);
typedef void (*CbIFF)(int, float, float, void *);
typedef void (*CbCircle)(float, int, Circ *, void *);

/* ---- geometry ---- */

static float coord(P3 p, int axis) { return axis == 0 ? p.x : axis == 1 ? p.y : p.z; }
static P3 sub(P3 a, P3 b) { return (P3){ a.x - b.x, a.y - b.y, a.z - b.z }; }
static double len(P3 a) { return sqrt(a.x * a.x + a.y * a.y + a.z * a.z); }
static double angle(P3 a, P3 b)
{
    double l = len(a) * len(b), c = l > 0 ? (a.x * b.x + a.y * b.y + a.z * b.z) / l : 1;
    return acos(c > 1 ? 1 : c < -1 ? -1 : c) * 180 / PI;
}
static int inside(Box b, P3 p)
{
    return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y &&
           p.z >= b.min.z && p.z <= b.max.z;
}
static float clamp01(double v) { return v < 0 ? 0 : v > 1 ? 1 : v; }

static Hand *find(Msg *m, int id)
{
    for (int i = 0; i < m->n; i++)
        if (m->h[i].id == id) return &m->h[i];
    return NULL;
}

/* ---- message flow ---- */

static void update(Obj *o, Msg *in);

static void generate(Obj *o, Msg *m)
{
    int n = o->nlis, lis[64];
    memcpy(lis, o->lis, (n < 64 ? n : 64) * sizeof(int));
    for (int i = 0; i < n && i < 64; i++)
        if (get(lis[i])) update(get(lis[i]), m);
}

/* Point control: creates, updates and destroys from one message to the next; the tracks it keeps. */
static void point_control(Obj *o, Msg *m)
{
    Msg *old = &o->last;
    for (int i = 0; i < old->n; i++)
        if (!find(m, old->h[i].id)) FIRE(o, POINT_DESTROY, CbI, old->h[i].id);
    for (int i = 0; i < m->n; i++)
        FIRE(o, find(old, m->h[i].id) ? POINT_UPDATE : POINT_CREATE, CbHand, &m->h[i]);
    Hand *np = find(m, m->primary);
    int op = old->primary;
    m->primary = np ? np->id : 0;
    if (!op && np) FIRE(o, PRIMARY_CREATE, CbHandFocus, np, &m->focus);
    else if (op && !np) FIRE(o, PRIMARY_DESTROY, CbI, op);
    else if (op && op != np->id) FIRE(o, PRIMARY_REPLACE, CbIdHand, op, np);
    else if (np) FIRE(o, PRIMARY_UPDATE, CbHand, np);
    if (!m->n && old->n) FIRE0(o, NO_POINTS);
    *old = *m;

    Track kept[MAXH];
    memset(kept, 0, sizeof(kept));
    for (int i = 0; i < m->n; i++) {
        for (int j = 0; j < MAXH; j++)
            if (o->tr[j].id == m->h[i].id) kept[i] = o->tr[j];
        Track *t = &kept[i];
        t->id = m->h[i].id;
        if (t->n == HIST) {
            memmove(t->t, t->t + 1, (HIST - 1) * sizeof(int));
            memmove(t->p, t->p + 1, (HIST - 1) * sizeof(P3));
            t->n--;
        }
        t->t[t->n] = m->time;
        t->p[t->n++] = m->h[i].pos;
    }
    memcpy(o->tr, kept, sizeof(kept));
}

static Track *primary_track(Obj *o)
{
    for (int i = 0; o->last.primary && i < MAXH; i++)
        if (o->tr[i].id == o->last.primary && o->tr[i].n) return &o->tr[i];
    return NULL;
}

/* The latest sample at or before time; -1 when the track doesn't reach back that far. */
static int at(Track *t, int time)
{
    for (int i = t->n - 1; i >= 0; i--)
        if (t->t[i] <= time) return i;
    return -1;
}

/* Velocity (mm/ms = m/s) over the window of dur ms that ends at time end. */
static int motion(Track *t, int end, int dur, P3 *v)
{
    int a = at(t, end - dur), b = at(t, end);
    if (a < 0 || b <= a) return 0;
    P3 d = sub(t->p[b], t->p[a]);
    float dt = t->t[b] - t->t[a];
    *v = (P3){ d.x / dt, d.y / dt, d.z / dt };
    return 1;
}

/* Standard deviation of the velocity (m/s) over the last dur ms. */
static int velocity_stddev(Track *t, int dur, double *sd)
{
    int a = t->n ? at(t, t->t[t->n - 1] - dur) : -1, n = t->n - 1 - a;
    if (a < 0 || n < 1) return 0;
    P3 v[HIST], mean = { 0, 0, 0 };
    for (int i = 0; i < n; i++) {
        P3 d = sub(t->p[a + i + 1], t->p[a + i]);
        float dt = t->t[a + i + 1] - t->t[a + i];
        v[i] = (P3){ d.x / dt, d.y / dt, d.z / dt };
        mean = (P3){ mean.x + v[i].x / n, mean.y + v[i].y / n, mean.z + v[i].z / n };
    }
    double sum = 0;
    for (int i = 0; i < n; i++) sum += pow(len(sub(v[i], mean)), 2);
    *sd = sqrt(sum / n);
    return 1;
}

/* ---- filters ---- */

static void lose_point(Obj *sm, int pt);

static void denoise(Obj *o, Msg *m)
{
    for (int i = 0; i < m->n; i++) {
        Hand *prev = find(&o->last, m->h[i].id);
        if (!prev) continue;
        P3 d = sub(m->h[i].pos, prev->pos);
        double r = o->p[len(d) < o->p[DN_DIST] ? DN_CLOSE : DN_FAR];
        m->h[i].pos = (P3){ prev->pos.x + d.x * r, prev->pos.y + d.y * r, prev->pos.z + d.z * r };
    }
}

static void area(Obj *o, Msg *m)
{
    Box b = o->box;
    if (o->relative) {
        b.min = (P3){ b.min.x + m->focus.x, b.min.y + m->focus.y, b.min.z + m->focus.z };
        b.max = (P3){ b.max.x + m->focus.x, b.max.y + m->focus.y, b.max.z + m->focus.z };
    }
    Silence sil[MAXH];
    memset(sil, 0, sizeof(sil));
    Msg in = *m;
    m->n = 0;
    for (int i = 0; i < in.n; i++) {
        Silence *s = &sil[i];
        s->id = in.h[i].id;
        for (int j = 0; j < MAXH; j++)
            if (o->sil[j].id == s->id) *s = o->sil[j];
        if (inside(b, in.h[i].pos)) {
            m->h[m->n++] = in.h[i];
            if (s->silent) { s->silent = 0; FIRE(o, REVIVED, CbI, s->id); }
        } else if (!s->silent) {
            s->silent = 1;
            s->since = in.time;
            FIRE(o, SILENCED, CbI, s->id);
        }
    }
    for (int i = 0; i < in.n; i++)
        if (sil[i].silent && get(o->removeSm) && in.time - sil[i].since > o->removeDelay) {
            lose_point(get(o->removeSm), sil[i].id);
            FIRE(o, SILENT_REMOVED, CbI, sil[i].id);
            sil[i].id = 0;
        }
    memcpy(o->sil, sil, sizeof(sil));
    if (!find(m, m->primary)) m->primary = m->n ? m->h[0].id : 0;
}

/* ---- detectors ---- */

static void push(Obj *o, Track *t)
{
    int now = t->t[t->n - 1];
    P3 vi, vp, vs, minusZ = { 0, 0, -1 };
    if (!o->pushed && motion(t, now - o->p[PU_IMM_OFF], o->p[PU_IMM_DUR], &vi)) {
        double az = angle(vi, minusZ);
        int slowBefore = !motion(t, now - o->p[PU_PREV_OFF], o->p[PU_PREV_DUR], &vp) || len(vp) < o->p[PU_PREV_VEL];
        if (len(vi) >= o->p[PU_IMM_VEL] && az <= o->p[PU_ANGLE_Z] &&
            (slowBefore || angle(vi, vp) >= o->p[PU_ANGLE_PREV])) {
            o->pushed = 1;
            FIRE(o, PUSH_CB, CbFF, len(vi), az);
        }
    } else if (o->pushed && motion(t, now, o->p[PU_STABLE_DUR], &vs) && len(vs) < o->p[PU_STABLE_VEL]) {
        o->pushed = 0;
        FIRE(o, STABLE, CbF, len(vs));
    }
}

static void swipe(Obj *o, Track *t)
{
    double sd;
    P3 v;
    if (velocity_stddev(t, o->p[SW_STEADY_DUR], &sd) && sd <= o->p[SW_STEADY_STD]) o->wasSteady = 1;
    if (!motion(t, t->t[t->n - 1], o->p[SW_TIME], &v)) return;
    double ax = angle(v, (P3){ v.x < 0 ? -1 : 1, 0, 0 }), ay = angle(v, (P3){ 0, v.y < 0 ? -1 : 1, 0 });
    int dir = -1, slot = 0;
    double ang = 0;
    if (len(v) >= o->p[SW_SPEED] && ax <= o->p[SW_XANGLE]) {
        dir = v.x < 0 ? LEFT : RIGHT; slot = v.x < 0 ? SWIPE_LEFT : SWIPE_RIGHT; ang = ax;
    } else if (len(v) >= o->p[SW_SPEED] && ay <= o->p[SW_YANGLE]) {
        dir = v.y > 0 ? UP : DOWN; slot = v.y > 0 ? SWIPE_UP : SWIPE_DOWN; ang = ay;
    }
    if (dir < 0) { o->swiped = 0; return; }
    if (o->swiped || (o->p[SW_USE_STEADY] && !o->wasSteady)) return;
    o->swiped = 1;
    o->wasSteady = 0;
    FIRE(o, slot, CbFF, len(v), ang);
    FIRE(o, SWIPE_CB, CbIFF, dir, len(v), ang);
}

static void steady(Obj *o)
{
    double sd;
    for (int i = 0; i < MAXH; i++) {
        Track *t = &o->tr[i];
        if (!t->n || !velocity_stddev(t, o->p[ST_DUR], &sd)) continue;
        if (!t->steady && sd <= o->p[ST_MAXSTD]) { t->steady = 1; FIRE(o, STEADY_CB, CbIF, t->id, sd); }
        else if (t->steady && sd >= o->p[ST_MINSTD]) { t->steady = 0; FIRE(o, NOT_STEADY, CbIF, t->id, sd); }
    }
}

static void wave(Obj *o, Track *t)
{
    P3 p = t->p[t->n - 1];
    if (o->wid != t->id) {
        o->wid = t->id; o->wdir = 0; o->flips = 0;
        o->wstart = o->wext = p; o->ymin = o->ymax = p.y;
        return;
    }
    float dx = p.x - o->wext.x;
    if (o->wdir && dx * o->wdir < 0) {
        /* the direction changed: the stroke that ended at wext counts if long and level enough */
        if (fabsf(o->wext.x - o->wstart.x) >= o->p[WA_MINLEN] && o->ymax - o->ymin <= o->p[WA_MAXDEV]) {
            if (++o->flips >= o->p[WA_FLIPS]) { o->flips = 0; FIRE0(o, WAVE_CB); }
        } else {
            o->flips = 0;
        }
        o->wdir = -o->wdir;
        o->wstart = o->wext;
        o->ymin = o->ymax = o->wext.y;
    } else if (!o->wdir && dx) {
        o->wdir = dx > 0 ? 1 : -1;
    }
    o->wext = p;
    o->ymin = fminf(o->ymin, p.y);
    o->ymax = fmaxf(o->ymax, p.y);
}

/* Least-squares circle through the points, in the X-Y plane. */
static Circ fit(P3 *p, int n)
{
    double s[3][4] = { { 0 } };
    float z = 0;
    for (int i = 0; i < n; i++) {
        double r[4] = { p[i].x, p[i].y, 1, -(p[i].x * p[i].x + p[i].y * p[i].y) };
        for (int a = 0; a < 3; a++)
            for (int b = 0; b < 4; b++) s[a][b] += r[a] * r[b];
        z += p[i].z / n;
    }
    for (int c = 0; c < 3; c++)
        for (int r = 0; r < 3; r++)
            if (r != c && s[c][c]) {
                double f = s[r][c] / s[c][c];
                for (int k = 0; k < 4; k++) s[r][k] -= f * s[c][k];
            }
    double d = s[0][3] / s[0][0], e = s[1][3] / s[1][1], f = s[2][3] / s[2][2];
    Circ circ = { { -d / 2, -e / 2, z }, 0 };
    double rr = d * d / 4 + e * e / 4 - f;
    circ.radius = rr > 0 ? sqrt(rr) : 0;
    return circ;
}

static double polar(P3 p, Circ c) { return atan2(p.y - c.center.y, p.x - c.center.x); }
static double turn(double a) { return a > PI ? a - 2 * PI : a < -PI ? a + 2 * PI : a; }

static void circle_reset(Obj *o) { o->cid = o->have = o->errors = o->npts = 0; o->total = 0; }

static void circle(Obj *o, Track *t)
{
    if (!t || o->cid != t->id) {
        if (o->have) FIRE(o, NO_CIRCLE, CbFI, o->total / (2 * PI), 1); /* NoInput */
        circle_reset(o);
        if (!t) return;
        o->cid = t->id;
    }
    P3 p = t->p[t->n - 1];
    if (o->have) {
        if (fabs(len(sub((P3){ p.x, p.y, 0 }, (P3){ o->circ.center.x, o->circ.center.y, 0 })) - o->circ.radius) >
            o->p[CI_CLOSE_EXISTING] * o->circ.radius) {
            if (++o->errors >= o->p[CI_MAXERR]) {
                FIRE(o, NO_CIRCLE, CbFI, o->total / (2 * PI), 2); /* BadPoints */
                circle_reset(o);
                o->cid = t->id;
            }
            return;
        }
        o->errors = 0;
        o->total += turn(polar(p, o->circ) - o->lastAngle);
        o->lastAngle = polar(p, o->circ);
    }
    int min = o->p[CI_MINPTS] < HIST ? o->p[CI_MINPTS] : HIST;
    if (o->npts >= min) memmove(o->pts, o->pts + 1, (--o->npts) * sizeof(P3));
    o->pts[o->npts++] = p;
    if (o->npts < min) return;
    Circ c = fit(o->pts, o->npts);
    int valid = c.radius >= o->p[CI_MINR] && c.radius <= o->p[CI_MAXR];
    if (!o->have) {
        if (!valid) return;
        o->have = 1;
        o->circ = c;
        for (int i = 1; i < o->npts; i++) o->total += turn(polar(o->pts[i], c) - polar(o->pts[i - 1], c));
        o->lastAngle = polar(p, c);
    } else if (valid && len(sub(c.center, o->circ.center)) <= o->p[CI_CLOSE_ENOUGH]) {
        double w = o->p[CI_WEIGHT];
        o->circ.center = (P3){ w * o->circ.center.x + (1 - w) * c.center.x, w * o->circ.center.y + (1 - w) * c.center.y,
                               w * o->circ.center.z + (1 - w) * c.center.z };
        o->circ.radius = w * o->circ.radius + (1 - w) * c.radius;
    }
    FIRE(o, CIRCLE_CB, CbCircle, o->total / (2 * PI), fabs(o->total) >= 2 * PI, &o->circ);
}

/* ---- sliders ---- */

static int item_of(double v, int n, double hyst, int current)
{
    int k = v * n < n - 1 ? (int)(v * n) : n - 1;
    if (current < 0 || v < (current - hyst) / n || v > (current + 1 + hyst) / n) return k;
    return current;
}

static float scroll_of(double v, double border)
{
    if (border <= 0) return 0;
    return v < border ? -(border - v) / border : v > 1 - border ? (v - 1 + border) / border : 0;
}

/* Off the slider by more than limit along one of the axes in use (-1 for none): the direction. */
static int off_direction(P3 p, P3 c, int skip, double limit)
{
    int dir = -1;
    static const int neg[] = { LEFT, UP, FORWARD }, pos[] = { RIGHT, DOWN, BACKWARD };
    for (int k = 0; k < 3; k++) {
        double d = coord(p, k) - coord(c, k);
        if (k == skip || (skip == -1 && k < 2) || fabs(d) <= limit) continue;
        limit = fabs(d);
        dir = k == 1 ? (d > 0 ? UP : DOWN) : d < 0 ? neg[k] : pos[k];
    }
    return dir;
}

static void slider(Obj *o, Hand *h)
{
    int two = o->kind == SLIDER2D, axis = o->p[SL_AXIS];
    if (!h) { o->sid = 0; return; }
    P3 p = h->pos;
    if (!o->sid || (o->sid != h->id && !two && o->p[SL_RECENTER])) {
        o->center = p;
        if (!two) {
            float shift = (o->p[SL_FIRST] - 0.5) * o->p[SL_SIZE];
            if (axis == 0) o->center.x -= shift; else if (axis == 1) o->center.y -= shift; else o->center.z -= shift;
        }
        o->item = o->itemY = -1;
        o->off = 0;
    }
    o->sid = h->id;
    double half = (two ? fmin(o->p[SL_SIZE], o->p[SL_YSIZE]) : o->p[SL_SIZE]) / 2;
    int dir = off_direction(p, o->center, two ? -1 : axis, half);
    if (dir >= 0 && !o->off) {
        o->off = 1;
        FIRE(o, OFF_AXIS, CbI, dir);
        if (two) FIRE(o, SELECT, CbIII, o->item, o->itemY, dir);
        else FIRE(o, SELECT, CbII, o->item, dir);
    } else if (dir < 0) {
        o->off = 0;
    }
    if (o->off && !o->p[SL_OFFAXIS]) return;
    float vx = clamp01((coord(p, two ? 0 : axis) - coord(o->center, two ? 0 : axis)) / o->p[SL_SIZE] + 0.5);
    float vy = clamp01((p.y - o->center.y) / o->p[SL_YSIZE] + 0.5);
    int ix = item_of(vx, o->p[SL_ITEMS], o->p[SL_HYST], o->item);
    int iy = two ? item_of(vy, o->p[SL_YITEMS], o->p[SL_HYST], o->itemY) : -1;
    int changed = ix != o->item || iy != o->itemY;
    o->item = ix;
    o->itemY = iy;
    float sx = scroll_of(vx, o->p[SL_BORDER]), sy = scroll_of(vy, o->p[SL_BORDER]);
    if (two) {
        FIRE(o, VALUE, CbFF, vx, vy);
        if (changed) FIRE(o, HOVER, CbII, ix, iy);
        if (sx || sy) FIRE(o, SCROLL, CbFF, sx, sy);
    } else {
        FIRE(o, VALUE, CbF, vx);
        if (changed) FIRE(o, HOVER, CbI, ix);
        if (sx) FIRE(o, SCROLL, CbF, sx);
    }
}

/* A listener's update: the object's own rule, then its UpdateCBs. */
static void update(Obj *o, Msg *in)
{
    Msg m = *in;
    Obj *active = get(o->active);
    switch (o->kind) {
    case BROADCASTER: generate(o, &m); break;
    case ROUTER: if (active) update(active, &m); break;
    case SESSION: break;
    case FILTER: case AREA: case DENOISER:
        if (o->kind == DENOISER) denoise(o, &m);
        if (o->kind == AREA) area(o, &m);
        if (o->override && find(&m, o->override)) m.primary = o->override;
        else o->override = 0;
        point_control(o, &m);
        generate(o, &m);
        break;
    default:
        point_control(o, &m);
        Track *t = primary_track(o);
        if (o->kind == PUSH && t) push(o, t);
        if (o->kind == SWIPE && t) swipe(o, t);
        if (o->kind == STEADY) steady(o);
        if (o->kind == WAVE) { if (t) wave(o, t); else o->wid = 0; }
        if (o->kind == CIRCLE) circle(o, t);
        if (o->kind == SLIDER1D || o->kind == SLIDER2D) slider(o, find(&m, m.primary));
    }
    FIRE(o, UPDATE, CbPtr, in);
}

/* ---- session manager ---- */

static void send(Obj *o)
{
    Msg m;
    memset(&m, 0, sizeof(m));
    m.time = o->frame.time;
    m.focus = o->focus;
    for (int i = 0; i < o->ntracked; i++)
        for (int j = 0; j < o->frame.nHands; j++) {
            RecHand *r = &o->frame.hand[j];
            if (r->id != o->tracked[i]) continue;
            m.h[m.n++] = (Hand){ { r->x, r->y, r->z }, r->id, 1, o->frame.time / 1000.0f, 1 };
        }
    m.primary = m.n ? m.h[0].id : 0;
    if (m.n) o->lastPrimary = m.h[0].pos;
    generate(o, &m);
}

static void track_nearest(Obj *o, P3 p)
{
    int best = -1;
    double d = 0;
    for (int j = 0; j < o->frame.nHands; j++) {
        RecHand *r = &o->frame.hand[j];
        int known = 0;
        for (int i = 0; i < o->ntracked; i++) known |= o->tracked[i] == r->id;
        double dj = len(sub((P3){ r->x, r->y, r->z }, p));
        if (!known && (best < 0 || dj < d)) { best = j; d = dj; }
    }
    if (best >= 0 && o->ntracked < MAXH) o->tracked[o->ntracked++] = o->frame.hand[best].id;
}

static void lose_point(Obj *sm, int pt)
{
    for (int i = 0; i < sm->ntracked; i++)
        if (sm->tracked[i] == pt) {
            memmove(sm->tracked + i, sm->tracked + i + 1, (--sm->ntracked - i) * sizeof(int));
            return;
        }
}

static void start_session(Obj *o, P3 p)
{
    o->inSession = 1;
    o->waiting = o->ntracked = 0;
    o->focus = o->lastPrimary = p;
    track_nearest(o, p);
    FIRE(o, SESSION_START, CbP3, &p);
}

static void end_session(Obj *o)
{
    o->inSession = o->waiting = o->ntracked = 0;
    FIRE0(o, SESSION_END);
    send(o);
}

static int named(Obj *o, const char *name, int quick)
{
    for (int i = 0; i < o->ngest; i++)
        if (o->gest[i].quick == quick && !strcmp(o->gest[i].name, name)) return 1;
    return 0;
}

static int add_gesture(int id, void *source, const char *name, int quick, int *gid)
{
    Obj *o = get(id);
    if (!o || !source || !name) return BAD;
    o->gest = realloc(o->gest, (o->ngest + 1) * sizeof(Gesture));
    Gesture *g = &o->gest[o->ngest++];
    g->id = ++o->nextGesture;
    g->quick = quick;
    strncpy(g->name, name, sizeof(g->name) - 1);
    g->name[sizeof(g->name) - 1] = 0;
    if (gid) *gid = g->id;
    return 0;
}

static int remove_gesture(int id, int gid, int quick)
{
    Obj *o = get(id);
    for (int i = 0; o && i < o->ngest; i++)
        if (o->gest[i].id == gid && o->gest[i].quick == quick) {
            memmove(o->gest + i, o->gest + i + 1, (--o->ngest - i) * sizeof(Gesture));
            return 0;
        }
    return BAD;
}

static void add_names(int id, void *ctx, const char *names, int quick)
{
    char buf[256], *save = NULL;
    strncpy(buf, names ? names : "", sizeof(buf) - 1);
    buf[sizeof(buf) - 1] = 0;
    for (char *n = strtok_r(buf, ",", &save); n; n = strtok_r(NULL, ",", &save))
        add_gesture(id, ctx, n, quick, NULL);
}

EXPORT int xnvSessionManager_Create(const char *name)
{
    int id = create(SESSION);
    Obj *o = get(id);
    o->p[SM_TIMEOUT] = 5000;
    o->p[SM_LX] = o->p[SM_LY] = o->p[SM_LZ] = 300;
    o->p[SM_STATIC_TIMEOUT] = 2;
    o->p[SM_SX] = o->p[SM_SY] = o->p[SM_SZ] = 100;
    return id;
}

EXPORT int xnvSessionManager_Initialize(int id, void *ctx, const char *focus, const char *quick, void *tracker,
                                        void *focusGenerator, void *quickGenerator)
{
    if (!get(id) || !ctx) return BAD;
    add_names(id, ctx, focus, 0);
    add_names(id, ctx, quick, 1);
    return 0;
}

EXPORT int xnvSessionManager_Update(int id, Frame *f)
{
    Obj *o = get(id);
    if (!o || !f) return BAD;
    o->frame = *f;
    for (int i = 0; !o->inSession && i < f->nGestures; i++) {
        RecGesture *g = &f->gesture[i];
        P3 p = { g->x, g->y, g->z };
        if (!named(o, g->name, 0)) continue;
        if (g->isProgress) FIRE(o, FOCUS_PROGRESS, CbProgress, g->name, &p, g->progress);
        else start_session(o, p);
    }
    if (!o->inSession) return 0;

    for (int i = o->ntracked - 1; i >= 0; i--) {
        int seen = 0;
        for (int j = 0; j < f->nHands; j++) seen |= f->hand[j].id == o->tracked[i];
        if (!seen) lose_point(o, o->tracked[i]);
    }
    for (int j = 0; o->primaryStatic && o->ntracked && j < f->nHands; j++) {
        RecHand *r = &f->hand[j];
        if (r->id != o->tracked[0]) continue;
        P3 d = sub((P3){ r->x, r->y, r->z }, o->staticAnchor);
        if (r->id == o->staticId && fabsf(d.x) <= o->p[SM_SX] / 2 && fabsf(d.y) <= o->p[SM_SY] / 2 &&
            fabsf(d.z) <= o->p[SM_SZ] / 2) {
            if (f->time - o->staticStart >= o->p[SM_STATIC_TIMEOUT] * 1000) lose_point(o, r->id);
        } else {
            o->staticId = r->id;
            o->staticStart = f->time;
            o->staticAnchor = (P3){ r->x, r->y, r->z };
        }
    }
    if (!o->ntracked && !o->waiting) {
        P3 c = o->lastPrimary, l = { o->p[SM_LX] / 2, o->p[SM_LY] / 2, o->p[SM_LZ] / 2 };
        o->waiting = 1;
        o->waitStart = f->time;
        o->waitTimeout = o->p[SM_TIMEOUT];
        o->waitBox = o->areaSet ? o->area : (Box){ sub(c, l), { c.x + l.x, c.y + l.y, c.z + l.z } };
    }
    for (int i = 0; o->waiting && i < f->nGestures; i++) {
        RecGesture *g = &f->gesture[i];
        P3 p = { g->x, g->y, g->z };
        if (!g->isProgress && named(o, g->name, 1) && inside(o->waitBox, p)) {
            track_nearest(o, p);
            o->waiting = 0;
        }
    }
    if (o->waiting && f->time - o->waitStart > o->waitTimeout) end_session(o);
    else send(o);
    return 0;
}

EXPORT int xnvSessionManager_Destroy(int id) { return destroy(id); }

#define GETF(name, i) EXPORT int name(int id, float *v) \
    { Obj *o = get(id); if (!o || !v) return BAD; *v = o->p[i]; return 0; }
#define SETF(name, i) EXPORT int name(int id, float v) \
    { Obj *o = get(id); if (!o) return BAD; o->p[i] = v; return 0; }
#define GETI(name, i) EXPORT int name(int id, int *v) \
    { Obj *o = get(id); if (!o || !v) return BAD; *v = o->p[i]; return 0; }
#define SETI(name, i) EXPORT int name(int id, int v) \
    { Obj *o = get(id); if (!o) return BAD; o->p[i] = v; return 0; }
#define GET3(name, i) EXPORT int name(int id, float *x, float *y, float *z) \
    { Obj *o = get(id); if (!o || !x || !y || !z) return BAD; *x = o->p[i]; *y = o->p[i + 1]; *z = o->p[i + 2]; return 0; }
#define REG(name, slot) EXPORT int name(int id, void *fn, void *cookie, void **h) \
    { return reg(id, slot, fn, cookie, h); }
#define UNREG(name, slot) EXPORT int name(int id, void *h) { return unreg(id, slot, h); }
#define DESTROY(name) EXPORT int name(int id) { return destroy(id); }

SETI(xnvSessionManager_SetQuickRefocusTimeout, SM_TIMEOUT)
GETI(xnvSessionManager_GetQuickRefocusTimeout, SM_TIMEOUT)
GET3(xnvSessionManager_GetQuickRefocusArea, SM_LX)
SETF(xnvSessionManager_SetPrimaryStaticTimeout, SM_STATIC_TIMEOUT)
GETF(xnvSessionManager_GetPrimaryStaticTimeout, SM_STATIC_TIMEOUT)
GET3(xnvSessionManager_GetPrimaryStaticBoundingBox, SM_SX)

EXPORT int xnvSessionManager_SetQuickRefocusArea(int id, Box *area)
{
    Obj *o = get(id);
    if (!o || !area) return BAD;
    o->area = *area;
    o->areaSet = 1;
    return 0;
}

EXPORT int xnvSessionManager_SetQuickRefocusAreaByLength(int id, float x, float y, float z)
{
    Obj *o = get(id);
    if (!o) return BAD;
    o->p[SM_LX] = x; o->p[SM_LY] = y; o->p[SM_LZ] = z;
    o->areaSet = 0;
    return 0;
}

EXPORT int xnvSessionManager_SetPrimaryStaticBoundingBox(int id, float x, float y, float z)
{
    Obj *o = get(id);
    if (!o) return BAD;
    o->p[SM_SX] = x; o->p[SM_SY] = y; o->p[SM_SZ] = z;
    return 0;
}

EXPORT int xnvSessionManager_ForceQuickRefocus(int id, Box *area, int timeout)
{
    Obj *o = get(id);
    if (!o || !area) return BAD;
    o->ntracked = 0;
    o->waiting = 1;
    o->waitStart = o->frame.time;
    o->waitTimeout = timeout;
    o->waitBox = *area;
    return 0;
}

EXPORT int xnvSessionManager_AddGestureByGenerator(int id, void *g, const char *n, int *gid) { return add_gesture(id, g, n, 0, gid); }
EXPORT int xnvSessionManager_AddGestureByContext(int id, void *c, const char *n, int *gid) { return add_gesture(id, c, n, 0, gid); }
EXPORT int xnvSessionManager_AddQuickRefocusByGenerator(int id, void *g, const char *n, int *gid) { return add_gesture(id, g, n, 1, gid); }
EXPORT int xnvSessionManager_AddQuickRefocusByContext(int id, void *c, const char *n, int *gid) { return add_gesture(id, c, n, 1, gid); }
EXPORT int xnvSessionManager_RemoveGesture(int id, int gid) { return remove_gesture(id, gid, 0); }
EXPORT int xnvSessionManager_RemoveQuickRefocus(int id, int gid) { return remove_gesture(id, gid, 1); }

EXPORT int xnvSessionManager_StartPrimaryStatic(int id)
{
    Obj *o = get(id);
    if (!o) return BAD;
    o->primaryStatic = 1;
    o->staticId = 0;
    return 0;
}

EXPORT int xnvSessionManager_StopPrimaryStatic(int id)
{
    Obj *o = get(id);
    if (!o) return BAD;
    o->primaryStatic = 0;
    return 0;
}

/* ---- session generator ---- */

EXPORT int xnvSessionGenerator_TrackPoint(int id, P3 *p)
{
    Obj *o = get(id);
    if (!o || !p) return BAD;
    track_nearest(o, *p);
    return 0;
}

EXPORT int xnvSessionGenerator_LosePoint(int id, int pt)
{
    Obj *o = get(id);
    if (!o) return BAD;
    lose_point(o, pt);
    return 0;
}

EXPORT int xnvSessionGenerator_LosePoints(int id)
{
    Obj *o = get(id);
    if (!o) return BAD;
    o->ntracked = 0;
    return 0;
}

EXPORT int xnvSessionGenerator_GetFocusPoint(int id, P3 *p)
{
    Obj *o = get(id);
    if (!o || !p) return BAD;
    *p = o->focus;
    return 0;
}

EXPORT int xnvSessionGenerator_EndSession(int id)
{
    Obj *o = get(id);
    if (!o) return BAD;
    if (o->inSession) end_session(o);
    return 0;
}

EXPORT int xnvSessionGenerator_ForceSession(int id, P3 *p)
{
    Obj *o = get(id);
    if (!o || !p) return BAD;
    start_session(o, *p);
    return 0;
}

EXPORT int xnvSessionGenerator_IsInSession(int id, int *in)
{
    Obj *o = get(id);
    if (!o || !in) return BAD;
    *in = o->inSession;
    return 0;
}

REG(xnvSessionGenerator_RegisterToSessionStart, SESSION_START)
REG(xnvSessionGenerator_RegisterToSessionEnd, SESSION_END)
REG(xnvSessionGenerator_RegisterToSessionFocusProgress, FOCUS_PROGRESS)
UNREG(xnvSessionGenerator_UnregisterFromSessionStart, SESSION_START)
UNREG(xnvSessionGenerator_UnregisterFromSessionEnd, SESSION_END)
UNREG(xnvSessionGenerator_UnregisterFromSessionFocusProgress, FOCUS_PROGRESS)

/* ---- message generator, listener, broadcaster, flow router ---- */

EXPORT int xnvMessageGenerator_AddListener(int id, int listener)
{
    Obj *o = get(id);
    if (!o || !get(listener)) return BAD;
    o->lis = realloc(o->lis, (o->nlis + 1) * sizeof(int));
    o->lis[o->nlis++] = listener;
    return 0;
}

EXPORT int xnvMessageGenerator_RemoveListener(int id, int listener)
{
    Obj *o = get(id);
    for (int i = 0; o && i < o->nlis; i++)
        if (o->lis[i] == listener) {
            memmove(o->lis + i, o->lis + i + 1, (--o->nlis - i) * sizeof(int));
            return 0;
        }
    return BAD;
}

EXPORT int xnvMessageGenerator_Generate(int id, Msg *m)
{
    Obj *o = get(id);
    if (!o || !m) return BAD;
    generate(o, m);
    return 0;
}

EXPORT int xnvMessageListener_Update(int id, Msg *m)
{
    Obj *o = get(id);
    if (!o || !m) return BAD;
    update(o, m);
    return 0;
}

REG(xnvMessageListener_RegisterActivate, ACTIVATE)
REG(xnvMessageListener_RegisterDeactivate, DEACTIVATE)
REG(xnvMessageListener_RegisterUpdate, UPDATE)
UNREG(xnvMessageListener_UnregisterActivate, ACTIVATE)
UNREG(xnvMessageListener_UnregisterDeactivate, DEACTIVATE)
UNREG(xnvMessageListener_UnregisterUpdate, UPDATE)

EXPORT int xnvBroadcaster_Create(const char *name) { return create(BROADCASTER); }
DESTROY(xnvBroadcaster_Destroy)
EXPORT int xnvFlowRouter_Create(const char *name) { return create(ROUTER); }
DESTROY(xnvFlowRouter_Destroy)

EXPORT int xnvFlowRouter_SetActive(int id, int listener)
{
    Obj *o = get(id), *old, *now = get(listener);
    if (!o || (listener && !now)) return BAD;
    old = get(o->active);
    o->active = listener;
    if (old) FIRE0(old, DEACTIVATE);
    if (now) FIRE0(now, ACTIVATE);
    return 0;
}

EXPORT int xnvFlowRouter_GetActive(int id, int *listener)
{
    Obj *o = get(id);
    if (!o || !listener) return BAD;
    *listener = get(o->active) ? o->active : 0;
    return 0;
}

/* ---- point control and filters ---- */

EXPORT int xnvPointControl_Create(const char *name) { return create(CONTROL); }
DESTROY(xnvPointControl_Destroy)

EXPORT int xnvPointControl_GetPrimaryID(int id, int *primary)
{
    Obj *o = get(id);
    if (!o || !primary) return BAD;
    *primary = o->last.primary;
    return 0;
}

REG(xnvPointControl_RegisterPointCreate, POINT_CREATE)
REG(xnvPointControl_RegisterPointUpdate, POINT_UPDATE)
REG(xnvPointControl_RegisterPointDestroy, POINT_DESTROY)
REG(xnvPointControl_RegisterPrimaryPointCreate, PRIMARY_CREATE)
REG(xnvPointControl_RegisterPrimaryPointUpdate, PRIMARY_UPDATE)
REG(xnvPointControl_RegisterPrimaryPointReplace, PRIMARY_REPLACE)
REG(xnvPointControl_RegisterPrimaryPointDestroy, PRIMARY_DESTROY)
REG(xnvPointControl_RegisterNoPoints, NO_POINTS)
UNREG(xnvPointControl_UnregisterPointCreate, POINT_CREATE)
UNREG(xnvPointControl_UnregisterPointUpdate, POINT_UPDATE)
UNREG(xnvPointControl_UnregisterPointDestroy, POINT_DESTROY)
UNREG(xnvPointControl_UnregisterPrimaryPointCreate, PRIMARY_CREATE)
UNREG(xnvPointControl_UnregisterPrimaryPointUpdate, PRIMARY_UPDATE)
UNREG(xnvPointControl_UnregisterPrimaryPointReplace, PRIMARY_REPLACE)
UNREG(xnvPointControl_UnregisterPrimaryPointDestroy, PRIMARY_DESTROY)
UNREG(xnvPointControl_UnregisterNoPoints, NO_POINTS)

EXPORT int xnvPointFilter_Create(const char *name) { return create(FILTER); }
DESTROY(xnvPointFilter_Destroy)

EXPORT int xnvPointFilter_OverridePrimary(int id, int primary)
{
    Obj *o = get(id);
    if (!o) return BAD;
    o->override = primary;
    return 0;
}

EXPORT int xnvPointDenoiser_Create(float distance, const char *name)
{
    int id = create(DENOISER);
    get(id)->p[DN_DIST] = distance;
    get(id)->p[DN_CLOSE] = 0.1;
    get(id)->p[DN_FAR] = 1;
    return id;
}
DESTROY(xnvPointDenoiser_Destroy)
GETF(xnvPointDenoiser_GetDistanceThreshold, DN_DIST)
SETF(xnvPointDenoiser_SetDistanceThreshold, DN_DIST)
GETF(xnvPointDenoiser_GetCloseRatio, DN_CLOSE)
SETF(xnvPointDenoiser_SetCloseRatio, DN_CLOSE)
GETF(xnvPointDenoiser_GetFarRatio, DN_FAR)
SETF(xnvPointDenoiser_SetFarRatio, DN_FAR)

EXPORT int xnvPointArea_ChangeAreaByPoints(int id, P3 *min, P3 *max, int relative)
{
    Obj *o = get(id);
    if (!o || !min || !max) return BAD;
    o->box = (Box){ *min, *max };
    o->relative = relative;
    return 0;
}

EXPORT int xnvPointArea_ChangeAreaByBoundingBox(int id, Box *area, int relative)
{
    return area ? xnvPointArea_ChangeAreaByPoints(id, &area->min, &area->max, relative) : BAD;
}

EXPORT int xnvPointArea_CreateByPoints(P3 *min, P3 *max, int relative, const char *name)
{
    int id = create(AREA);
    xnvPointArea_ChangeAreaByPoints(id, min, max, relative);
    return id;
}

EXPORT int xnvPointArea_CreateByBoundingBox(Box *area, int relative, const char *name)
{
    return xnvPointArea_CreateByPoints(&area->min, &area->max, relative, name);
}

DESTROY(xnvPointArea_Destroy)

EXPORT int xnvPointArea_RemoveSilent(int id, long long delay, int sessionManager)
{
    Obj *o = get(id);
    if (!o || !get(sessionManager)) return BAD;
    o->removeDelay = delay;
    o->removeSm = sessionManager;
    return 0;
}

REG(xnvPointArea_RegisterToPointSilenced, SILENCED)
REG(xnvPointArea_RegisterToPointRevived, REVIVED)
REG(xnvPointArea_RegisterToSilentPointRemoved, SILENT_REMOVED)
UNREG(xnvPointArea_UnregisterFromPointSilenced, SILENCED)
UNREG(xnvPointArea_UnregisterFromPointRevived, REVIVED)
UNREG(xnvPointArea_UnregisterFromSilentPointRemoved, SILENT_REMOVED)

/* ---- detectors ---- */

static int reset(int id)
{
    Obj *o = get(id);
    if (!o) return BAD;
    memset(o->tr, 0, sizeof(o->tr));
    o->pushed = o->swiped = o->wasSteady = o->wid = 0;
    circle_reset(o);
    return 0;
}

EXPORT int xnvCircleDetector_Create(const char *name)
{
    int id = create(CIRCLE);
    double *p = get(id)->p;
    p[CI_MINPTS] = 20; p[CI_CLOSE_EXISTING] = 0.05; p[CI_CLOSE_ENOUGH] = 10;
    p[CI_MINR] = 50; p[CI_MAXR] = 1000; p[CI_WEIGHT] = 0.8; p[CI_MAXERR] = 10;
    return id;
}
DESTROY(xnvCircleDetector_Destroy)
EXPORT int xnvCircleDetector_Reset(int id) { return reset(id); }
REG(xnvCircleDetector_RegisterToCircle, CIRCLE_CB)
REG(xnvCircleDetector_RegisterToNoCircle, NO_CIRCLE)
UNREG(xnvCircleDetector_UnregisterFromCircle, CIRCLE_CB)
UNREG(xnvCircleDetector_UnregisterFromNoCircle, NO_CIRCLE)
SETI(xnvCircleDetector_SetMinimumPoints, CI_MINPTS)
GETI(xnvCircleDetector_GetMinimumPoints, CI_MINPTS)
SETF(xnvCircleDetector_SetCloseToExistingRadius, CI_CLOSE_EXISTING)
GETF(xnvCircleDetector_GetCloseToExistingRadius, CI_CLOSE_EXISTING)
SETF(xnvCircleDetector_SetCloseEnough, CI_CLOSE_ENOUGH)
GETF(xnvCircleDetector_GetCloseEnough, CI_CLOSE_ENOUGH)
SETF(xnvCircleDetector_SetMinRadius, CI_MINR)
GETF(xnvCircleDetector_GetMinRadius, CI_MINR)
SETF(xnvCircleDetector_SetMaxRadius, CI_MAXR)
GETF(xnvCircleDetector_GetMaxRadius, CI_MAXR)
SETF(xnvCircleDetector_SetExistingWeight, CI_WEIGHT)
GETF(xnvCircleDetector_GetExistingWeight, CI_WEIGHT)
SETI(xnvCircleDetector_SetMaxErrors, CI_MAXERR)
GETI(xnvCircleDetector_GetMaxErrors, CI_MAXERR)

EXPORT int xnvPushDetector_Create(const char *name)
{
    int id = create(PUSH);
    double *p = get(id)->p;
    p[PU_IMM_VEL] = 0.33; p[PU_IMM_DUR] = 240; p[PU_IMM_OFF] = 0;
    p[PU_PREV_VEL] = 0.17; p[PU_PREV_DUR] = 150; p[PU_PREV_OFF] = 240;
    p[PU_ANGLE_Z] = 30; p[PU_ANGLE_PREV] = 20; p[PU_STABLE_VEL] = 0.13; p[PU_STABLE_DUR] = 360;
    return id;
}
DESTROY(xnvPushDetector_Destroy)
EXPORT int xnvPushDetector_Reset(int id) { return reset(id); }
REG(xnvPushDetector_RegisterPush, PUSH_CB)
REG(xnvPushDetector_RegisterStabilized, STABLE)
UNREG(xnvPushDetector_UnregisterPush, PUSH_CB)
UNREG(xnvPushDetector_UnregisterStabilized, STABLE)
GETF(xnvPushDetector_GetPushImmediateMinimumVelocity, PU_IMM_VEL)
SETF(xnvPushDetector_SetPushImmediateMinimumVelocity, PU_IMM_VEL)
GETI(xnvPushDetector_GetPushImmediateDuration, PU_IMM_DUR)
SETI(xnvPushDetector_SetPushImmediateDuration, PU_IMM_DUR)
GETI(xnvPushDetector_GetPushImmediateOffset, PU_IMM_OFF)
SETI(xnvPushDetector_SetPushImmediateOffset, PU_IMM_OFF)
GETF(xnvPushDetector_GetPushPreviousMinimumVelocity, PU_PREV_VEL)
SETF(xnvPushDetector_SetPushPreviousMinimumVelocity, PU_PREV_VEL)
GETI(xnvPushDetector_GetPushPreviousDuration, PU_PREV_DUR)
SETI(xnvPushDetector_SetPushPreviousDuration, PU_PREV_DUR)
GETI(xnvPushDetector_GetPushPreviousOffset, PU_PREV_OFF)
SETI(xnvPushDetector_SetPushPreviousOffset, PU_PREV_OFF)
GETF(xnvPushDetector_GetPushMaximumAngleBetweenImmediateAndZ, PU_ANGLE_Z)
SETF(xnvPushDetector_SetPushMaximumAngleBetweenImmediateAndZ, PU_ANGLE_Z)
GETF(xnvPushDetector_GetPushMinimumAngleBetweenImmediateAndPrevious, PU_ANGLE_PREV)
SETF(xnvPushDetector_SetPushMinimumAngleBetweenImmediateAndPrevious, PU_ANGLE_PREV)
GETF(xnvPushDetector_GetStableMaximumVelocity, PU_STABLE_VEL)
SETF(xnvPushDetector_SetStableMaximumVelocity, PU_STABLE_VEL)
GETI(xnvPushDetector_GetStableDuration, PU_STABLE_DUR)
SETI(xnvPushDetector_SetStableDuration, PU_STABLE_DUR)

EXPORT int xnvSteadyDetector_Create(int cooldownFrames, int duration, float maxStdDev, const char *name)
{
    int id = create(STEADY);
    double *p = get(id)->p;
    p[ST_DUR] = duration; p[ST_MAXSTD] = maxStdDev; p[ST_MINSTD] = 0.02;
    return id;
}
DESTROY(xnvSteadyDetector_Destroy)
EXPORT int xnvSteadyDetector_Reset(int id) { return reset(id); }
REG(xnvSteadyDetector_RegisterSteady, STEADY_CB)
REG(xnvSteadyDetector_RegisterNotSteady, NOT_STEADY)
UNREG(xnvSteadyDetector_UnregisterSteady, STEADY_CB)
UNREG(xnvSteadyDetector_UnregisterNotSteady, NOT_STEADY)
GETI(xnvSteadyDetector_GetDetectionDuration, ST_DUR)
SETI(xnvSteadyDetector_SetDetectionDuration, ST_DUR)
GETF(xnvSteadyDetector_GetMaximumStdDevForSteady, ST_MAXSTD)
SETF(xnvSteadyDetector_SetMaximumStdDevForSteady, ST_MAXSTD)
GETF(xnvSteadyDetector_GetMinimumStdDevForNotSteady, ST_MINSTD)
SETF(xnvSteadyDetector_SetMinimumStdDevForNotSteady, ST_MINSTD)

EXPORT int xnvSwipeDetector_Create(int useSteady, const char *name)
{
    int id = create(SWIPE);
    double *p = get(id)->p;
    p[SW_SPEED] = 0.25; p[SW_TIME] = 350; p[SW_XANGLE] = 25; p[SW_YANGLE] = 20;
    p[SW_STEADY_STD] = 0.01; p[SW_STEADY_DUR] = 200; p[SW_USE_STEADY] = useSteady;
    return id;
}
DESTROY(xnvSwipeDetector_Destroy)
EXPORT int xnvSwipeDetector_Reset(int id) { return reset(id); }
REG(xnvSwipeDetector_RegisterSwipeUp, SWIPE_UP)
REG(xnvSwipeDetector_RegisterSwipeDown, SWIPE_DOWN)
REG(xnvSwipeDetector_RegisterSwipeLeft, SWIPE_LEFT)
REG(xnvSwipeDetector_RegisterSwipeRight, SWIPE_RIGHT)
REG(xnvSwipeDetector_RegisterSwipe, SWIPE_CB)
UNREG(xnvSwipeDetector_UnregisterSwipeUp, SWIPE_UP)
UNREG(xnvSwipeDetector_UnregisterSwipeDown, SWIPE_DOWN)
UNREG(xnvSwipeDetector_UnregisterSwipeLeft, SWIPE_LEFT)
UNREG(xnvSwipeDetector_UnregisterSwipeRight, SWIPE_RIGHT)
UNREG(xnvSwipeDetector_UnregisterSwipe, SWIPE_CB)
SETF(xnvSwipeDetector_SetMotionSpeedThreshold, SW_SPEED)
GETF(xnvSwipeDetector_GetMotionSpeedThreshold, SW_SPEED)
SETI(xnvSwipeDetector_SetMotionTime, SW_TIME)
GETI(xnvSwipeDetector_GetMotionTime, SW_TIME)
SETF(xnvSwipeDetector_SetXAngleThreshold, SW_XANGLE)
GETF(xnvSwipeDetector_GetXAngleThreshold, SW_XANGLE)
SETF(xnvSwipeDetector_SetYAngleThreshold, SW_YANGLE)
GETF(xnvSwipeDetector_GetYAngleThreshold, SW_YANGLE)
SETF(xnvSwipeDetector_SetSteadyMaxStdDev, SW_STEADY_STD)
GETF(xnvSwipeDetector_GetSteadyMaxStdDev, SW_STEADY_STD)
SETI(xnvSwipeDetector_SetSteadyDuration, SW_STEADY_DUR)
GETI(xnvSwipeDetector_GetSteadyDuration, SW_STEADY_DUR)
SETI(xnvSwipeDetector_SetUseSteady, SW_USE_STEADY)
GETI(xnvSwipeDetector_GetUseSteady, SW_USE_STEADY)

EXPORT int xnvWaveDetector_Create(const char *name)
{
    int id = create(WAVE);
    double *p = get(id)->p;
    p[WA_FLIPS] = 4; p[WA_MINLEN] = 50; p[WA_MAXDEV] = 50;
    return id;
}
DESTROY(xnvWaveDetector_Destroy)
EXPORT int xnvWaveDetector_Reset(int id) { return reset(id); }
REG(xnvWaveDetector_RegisterWave, WAVE_CB)
UNREG(xnvWaveDetector_UnregisterWave, WAVE_CB)
SETI(xnvWaveDetector_SetFlipCount, WA_FLIPS)
GETI(xnvWaveDetector_GetFlipCount, WA_FLIPS)
SETI(xnvWaveDetector_SetMinLength, WA_MINLEN)
GETI(xnvWaveDetector_GetMinLength, WA_MINLEN)
SETI(xnvWaveDetector_SetMaxDeviation, WA_MAXDEV)
GETI(xnvWaveDetector_GetMaxDeviation, WA_MAXDEV)

/* ---- sliders ---- */

static int reposition(int id, P3 *center)
{
    Obj *o = get(id);
    if (!o || !center) return BAD;
    o->center = *center;
    return 0;
}

static int get_center(int id, P3 *center)
{
    Obj *o = get(id);
    if (!o || !center) return BAD;
    *center = o->center;
    return 0;
}

EXPORT int xnvSelectableSlider1D_Create(int count, float border, int axis, int recenter, float hysteresis,
                                        float size, float first, const char *name)
{
    int id = create(SLIDER1D);
    double *p = get(id)->p;
    p[SL_ITEMS] = count; p[SL_BORDER] = border; p[SL_AXIS] = axis; p[SL_RECENTER] = recenter;
    p[SL_HYST] = hysteresis; p[SL_SIZE] = size; p[SL_YSIZE] = size; p[SL_FIRST] = first;
    return id;
}
DESTROY(xnvSelectableSlider1D_Destroy)
REG(xnvSelectableSlider1D_RegisterItemHover, HOVER)
REG(xnvSelectableSlider1D_RegisterItemSelect, SELECT)
REG(xnvSelectableSlider1D_RegisterScroll, SCROLL)
REG(xnvSelectableSlider1D_RegisterValueChange, VALUE)
REG(xnvSelectableSlider1D_RegisterOffAxisMovement, OFF_AXIS)
UNREG(xnvSelectableSlider1D_UnregisterItemHover, HOVER)
UNREG(xnvSelectableSlider1D_UnregisterItemSelect, SELECT)
UNREG(xnvSelectableSlider1D_UnregisterScroll, SCROLL)
UNREG(xnvSelectableSlider1D_UnregisterValueChange, VALUE)
UNREG(xnvSelectableSlider1D_UnregisterOffAxisMovement, OFF_AXIS)
EXPORT int xnvSelectableSlider1D_Reposition(int id, P3 *center) { return reposition(id, center); }
EXPORT int xnvSelectableSlider1D_GetCenter(int id, P3 *center) { return get_center(id, center); }
GETI(xnvSelectableSlider1D_GetItemCount, SL_ITEMS)
SETI(xnvSelectableSlider1D_SetItemCount, SL_ITEMS)
GETF(xnvSelectableSlider1D_GetBorderWidth, SL_BORDER)
SETF(xnvSelectableSlider1D_SetBorderWidth, SL_BORDER)
GETF(xnvSelectableSlider1D_GetSliderSize, SL_SIZE)
SETF(xnvSelectableSlider1D_SetSliderSize, SL_SIZE)
SETI(xnvSelectableSlider1D_SetValueChangeOnOffAxis, SL_OFFAXIS)
GETI(xnvSelectableSlider1D_GetValueChangeOnOffAxis, SL_OFFAXIS)
SETF(xnvSelectableSlider1D_SetHysteresisRatio, SL_HYST)
GETF(xnvSelectableSlider1D_GetHysteresisRatio, SL_HYST)

EXPORT int xnvSelectableSlider2D_Create(int xItems, int yItems, float sizeX, float sizeY, float border, const char *name)
{
    int id = create(SLIDER2D);
    double *p = get(id)->p;
    p[SL_ITEMS] = xItems; p[SL_YITEMS] = yItems; p[SL_SIZE] = sizeX; p[SL_YSIZE] = sizeY;
    p[SL_BORDER] = border; p[SL_HYST] = 0.1;
    return id;
}
DESTROY(xnvSelectableSlider2D_Destroy)
REG(xnvSelectableSlider2D_RegisterItemHover, HOVER)
REG(xnvSelectableSlider2D_RegisterScroll, SCROLL)
REG(xnvSelectableSlider2D_RegisterValueChange, VALUE)
REG(xnvSelectableSlider2D_RegisterItemSelect, SELECT)
REG(xnvSelectableSlider2D_RegisterOffAxisMovement, OFF_AXIS)
UNREG(xnvSelectableSlider2D_UnregisterItemHover, HOVER)
UNREG(xnvSelectableSlider2D_UnregisterScroll, SCROLL)
UNREG(xnvSelectableSlider2D_UnregisterValueChange, VALUE)
UNREG(xnvSelectableSlider2D_UnregisterItemSelect, SELECT)
UNREG(xnvSelectableSlider2D_UnregisterOffAxisMovement, OFF_AXIS)
EXPORT int xnvSelectableSlider2D_Reposition(int id, P3 *center) { return reposition(id, center); }
EXPORT int xnvSelectableSlider2D_GetCenter(int id, P3 *center) { return get_center(id, center); }

EXPORT int xnvSelectableSlider2D_GetSliderSize(int id, float *x, float *y)
{
    Obj *o = get(id);
    if (!o || !x || !y) return BAD;
    *x = o->p[SL_SIZE];
    *y = o->p[SL_YSIZE];
    return 0;
}

EXPORT int xnvSelectableSlider2D_SetSliderSize(int id, float x, float y)
{
    Obj *o = get(id);
    if (!o) return BAD;
    o->p[SL_SIZE] = x;
    o->p[SL_YSIZE] = y;
    return 0;
}

EXPORT int xnvSelectableSlider2D_SetItemCount(int id, int x, int y)
{
    Obj *o = get(id);
    if (!o) return BAD;
    o->p[SL_ITEMS] = x;
    o->p[SL_YITEMS] = y;
    return 0;
}

GETI(xnvSelectableSlider2D_GetItemXCount, SL_ITEMS)
GETI(xnvSelectableSlider2D_GetItemYCount, SL_YITEMS)
SETI(xnvSelectableSlider2D_SetItemXCount, SL_ITEMS)
SETI(xnvSelectableSlider2D_SetItemYCount, SL_YITEMS)
SETI(xnvSelectableSlider2D_SetValueChangeOnOffAxis, SL_OFFAXIS)
GETI(xnvSelectableSlider2D_GetValueChangeOnOffAxis, SL_OFFAXIS)
GETF(xnvSelectableSlider2D_GetBorderWidth, SL_BORDER)
SETF(xnvSelectableSlider2D_SetBorderWidth, SL_BORDER)
SETF(xnvSelectableSlider2D_SetHysteresisRatio, SL_HYST)
GETF(xnvSelectableSlider2D_GetHysteresisRatio, SL_HYST)
