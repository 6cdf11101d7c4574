/* Stand-in for the COM runtime (ole32) and the tablet maker's control with its digitizer, which are
   not on these machines. It is not a rebuild: CoCreateInstance makes a plain control whose device is
   a text file named by TABCON_DEVICE, one report a line (see README). Mono calls it through vtables
   with the C calling convention. Built with gcc as libole32.so and found through LD_LIBRARY_PATH. */
#include <iconv.h>
#include <stdarg.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HRESULT;
typedef struct { uint32_t a; uint16_t b, c; uint8_t d[8]; } GUID;
typedef void **Unknown; /* an interface pointer: it points at its vtable */

#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)
#define CONNECT_E_NOCONNECTION ((HRESULT)0x80040200)
#define E_BAD_CURSORID ((HRESULT)0x80040202)
#define E_NOT_AVAILABLE ((HRESULT)0x80040204)
#define E_NOT_OPEN ((HRESULT)0x80040207)
#define E_TOO_MANY_OPENS ((HRESULT)0x80040209)

#define TABLET_GUID(n) { n, 0x1621, 0x4306, { 0xAE, 0x4D, 0xEA, 0xB4, 0xD0, 0x87, 0x10, 0x8C } }
static const GUID CLSID_TabletControl = TABLET_GUID(0x09811540);
static const GUID IID_ITabletControl = TABLET_GUID(0x09811541);
static const GUID IID_ITabletControlEvents = TABLET_GUID(0x09811542);
static const GUID IID_IUnknown = { 0, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IConnectionPointContainer = { 0xB196B284, 0xBAB4, 0x101A, { 0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07 } };
static const GUID IID_IConnectionPoint = { 0xB196B286, 0xBAB4, 0x101A, { 0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07 } };

typedef struct { int id, transducer, buttons, pressure; } Cursor;
typedef struct { uint32_t cookie; Unknown *sink; } Sink;

typedef struct {
    void **tablet, **container, **point; /* the three interfaces, each a vtable pointer */
    uint32_t refs, cookies;
    int open, app, type, make, filter, enable, buttons, area[4], ncursors, nsinks;
    Cursor cursors[32];
    Sink *sinks;
    FILE *log;
} Control;

#define FROM(p, field) ((Control *)((char *)(p) - offsetof(Control, field)))
#define SAME(a, b) (memcmp((a), (b), sizeof(GUID)) == 0)
#define CALL(type, object, slot) ((type)(*(object))[slot])

static HRESULT not_implemented(void) { return E_NOTIMPL; }

static uint32_t release(Control *c)
{
    if (--c->refs) return c->refs;
    for (int i = 0; i < c->nsinks; i++) CALL(uint32_t (*)(void *), c->sinks[i].sink, 2)(c->sinks[i].sink);
    if (c->log) fclose(c->log);
    free(c->sinks);
    free(c);
    return 0;
}

static HRESULT answer(Control *c, void *interface, void **out)
{
    *out = interface;
    if (!interface) return E_NOINTERFACE;
    c->refs++;
    return 0;
}

/* IUnknown of the control and of its connection-point container, which share one identity */
static HRESULT control_query(Control *c, const GUID *iid, void **out)
{
    if (SAME(iid, &IID_IUnknown) || SAME(iid, &IID_ITabletControl)) return answer(c, &c->tablet, out);
    return answer(c, SAME(iid, &IID_IConnectionPointContainer) ? &c->container : NULL, out);
}
static HRESULT tablet_query(void *p, const GUID *iid, void **out) { return control_query(FROM(p, tablet), iid, out); }
static uint32_t tablet_add_ref(void *p) { return ++FROM(p, tablet)->refs; }
static uint32_t tablet_release(void *p) { return release(FROM(p, tablet)); }
static HRESULT container_query(void *p, const GUID *iid, void **out) { return control_query(FROM(p, container), iid, out); }
static uint32_t container_add_ref(void *p) { return ++FROM(p, container)->refs; }
static uint32_t container_release(void *p) { return release(FROM(p, container)); }

/* One line in the debug log, while it is open, for each call the control receives */
static void note(Control *c, const char *format, ...)
{
    va_list args;
    if (!c->log) return;
    va_start(args, format);
    vfprintf(c->log, format, args);
    va_end(args);
    fputc('\n', c->log);
    fflush(c->log);
}

/* An event goes to every advised sink, in the order advised, through _ITabletControlEvents' vtable */
static void fire(Control *c, int slot, const int *v)
{
    for (int i = 0; i < c->nsinks; i++) {
        Unknown *sink = c->sinks[i].sink, *events;
        if (CALL(HRESULT (*)(void *, const GUID *, void **), sink, 0)(sink, &IID_ITabletControlEvents, (void **)&events)) continue;
        if (slot == 7)
            CALL(HRESULT (*)(void *, int, int, int, int, int, int, int, int, int), events, 7)
                (events, c->app, v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7]);
        else
            CALL(HRESULT (*)(void *, int, int), events, slot)(events, c->app, v[0]);
        CALL(uint32_t (*)(void *), events, 2)(events);
    }
}

static Cursor *find_cursor(Control *c, int id)
{
    for (int i = 0; i < c->ncursors; i++)
        if (c->cursors[i].id == id) return &c->cursors[i];
    return NULL;
}

/* ITabletControl, in the order src/ITabletControl.cs declares it */
#define CONTROL(name, format, ...) Control *c = FROM(p, tablet); note(c, name format, ##__VA_ARGS__)
#define OPEN_CONTROL(name, format, ...) CONTROL(name, format, ##__VA_ARGS__); if (!c->open) return E_NOT_OPEN

static HRESULT TabletOpen(void *p, int app, int mode)
{
    CONTROL("TabletOpen", " %d %d", app, mode);
    if (c->open) return E_TOO_MANY_OPENS;
    const char *name = getenv("TABCON_DEVICE");
    FILE *device = name ? fopen(name, "r") : NULL;
    if (!device) return E_NOT_AVAILABLE;
    c->open = 1;
    c->app = app;
    c->ncursors = c->type = c->make = c->area[0] = c->area[1] = c->area[2] = c->area[3] = 0;
    char line[512];
    int v[8];
    while (fgets(line, sizeof line, device)) {
        Cursor *k = &c->cursors[c->ncursors];
        if (sscanf(line, "type %d %d", &c->type, &c->make) == 2
            || sscanf(line, "area %d %d %d %d", &c->area[0], &c->area[1], &c->area[2], &c->area[3]) == 4) continue;
        if (c->ncursors < 32 && sscanf(line, "cursor %d %d %d %d", &k->id, &k->transducer, &k->buttons, &k->pressure) == 4) c->ncursors++;
        else if (sscanf(line, "point %d %d %d %d %d %d %d %d", &v[0], &v[1], &v[2], &v[3], &v[4], &v[5], &v[6], &v[7]) == 8) fire(c, 7, v);
        else if (sscanf(line, "block %d", &v[0]) == 1) fire(c, 8, v);
        else if (sscanf(line, "disconnect %d", &v[0]) == 1) fire(c, 9, v);
    }
    if (ferror(device)) c->open = 0;
    fclose(device);
    return c->open ? 0 : E_NOT_AVAILABLE;
}

static HRESULT TabletClose(void *p)
{
    OPEN_CONTROL("TabletClose", "");
    c->open = 0;
    return 0;
}

static HRESULT TabletFilter(void *p, int filter)
{
    OPEN_CONTROL("TabletFilter", " %d", filter);
    c->filter = filter;
    return 0;
}

static HRESULT TabletGetType(void *p, int *make, int *type)
{
    OPEN_CONTROL("TabletGetType", "");
    *make = c->make;
    *type = c->type;
    return 0;
}

static HRESULT TabletGetCursorInfo(void *p, int id, int *pressure, int *buttons, int *transducer)
{
    OPEN_CONTROL("TabletGetCursorInfo", " %d", id);
    Cursor *k = find_cursor(c, id);
    if (!k) return E_BAD_CURSORID;
    *pressure = k->pressure;
    *buttons = k->buttons;
    *transducer = k->transducer;
    return 0;
}

static HRESULT get_TabletPressure(void *p, int id, int *pressure)
{
    OPEN_CONTROL("get_TabletPressure", " %d", id);
    Cursor *k = find_cursor(c, id);
    if (!k) return E_BAD_CURSORID;
    *pressure = k->pressure;
    return 0;
}

static HRESULT set_TabletPressure(void *p, int id, int pressure)
{
    OPEN_CONTROL("set_TabletPressure", " %d %d", id, pressure);
    Cursor *k = find_cursor(c, id);
    if (!k) return E_BAD_CURSORID;
    k->pressure = pressure;
    return 0;
}

static HRESULT TabletGetMouseArea(void *p, int *xorg, int *yorg, int *xext, int *yext)
{
    OPEN_CONTROL("TabletGetMouseArea", "");
    *xorg = c->area[0];
    *yorg = c->area[1];
    *xext = c->area[2];
    *yext = c->area[3];
    return 0;
}

static HRESULT TabletEnableMouseArea(void *p, int enable, int buttons)
{
    OPEN_CONTROL("TabletEnableMouseArea", " %d %d", enable, buttons);
    c->enable = enable;
    c->buttons = buttons;
    return 0;
}

/* The file name arrives as a BSTR: UTF-16 with its byte length in the 4 bytes before it */
static HRESULT TabletOpenDebugLog(void *p, uint16_t *file_name, int mode, int *success)
{
    char name[4096], *in = (char *)file_name, *out = name;
    size_t left = file_name ? ((uint32_t *)file_name)[-1] : 0, room = sizeof name - 1;
    iconv_t utf8 = iconv_open("UTF-8", "UTF-16LE");
    iconv(utf8, &in, &left, &out, &room);
    iconv_close(utf8);
    *out = 0;
    CONTROL("TabletOpenDebugLog", " %s %d", name, mode);
    if (c->log) fclose(c->log);
    c->log = fopen(name, mode ? "a" : "w");
    *success = c->log != NULL;
    return 0;
}

static HRESULT TabletCloseDebugLog(void *p)
{
    CONTROL("TabletCloseDebugLog", "");
    if (c->log) fclose(c->log);
    c->log = NULL;
    return 0;
}

/* IConnectionPointContainer and the control's one IConnectionPoint, for _ITabletControlEvents */
static HRESULT FindConnectionPoint(void *p, const GUID *iid, void **out)
{
    Control *c = FROM(p, container);
    if (answer(c, SAME(iid, &IID_ITabletControlEvents) ? &c->point : NULL, out)) return CONNECT_E_NOCONNECTION;
    return 0;
}

static HRESULT point_query(void *p, const GUID *iid, void **out)
{
    Control *c = FROM(p, point);
    return answer(c, SAME(iid, &IID_IUnknown) || SAME(iid, &IID_IConnectionPoint) ? p : NULL, out);
}
static uint32_t point_add_ref(void *p) { return ++FROM(p, point)->refs; }
static uint32_t point_release(void *p) { return release(FROM(p, point)); }

static HRESULT Advise(void *p, Unknown *sink, uint32_t *cookie)
{
    Control *c = FROM(p, point);
    c->sinks = realloc(c->sinks, (c->nsinks + 1) * sizeof *c->sinks);
    CALL(uint32_t (*)(void *), sink, 1)(sink);
    c->sinks[c->nsinks].sink = sink;
    c->sinks[c->nsinks++].cookie = *cookie = ++c->cookies;
    return 0;
}

static HRESULT Unadvise(void *p, uint32_t cookie)
{
    Control *c = FROM(p, point);
    for (int i = 0; i < c->nsinks; i++) {
        if (c->sinks[i].cookie != cookie) continue;
        Unknown *sink = c->sinks[i].sink;
        memmove(&c->sinks[i], &c->sinks[i + 1], (--c->nsinks - i) * sizeof *c->sinks);
        CALL(uint32_t (*)(void *), sink, 2)(sink);
        return 0;
    }
    return CONNECT_E_NOCONNECTION;
}

static void *tablet_vtable[] = {
    tablet_query, tablet_add_ref, tablet_release,
    not_implemented, not_implemented, not_implemented, not_implemented, /* IDispatch */
    TabletOpen, TabletClose, TabletFilter, TabletGetType, TabletGetCursorInfo, get_TabletPressure,
    set_TabletPressure, TabletGetMouseArea, TabletEnableMouseArea, TabletOpenDebugLog, TabletCloseDebugLog
};
static void *container_vtable[] = { container_query, container_add_ref, container_release, not_implemented, FindConnectionPoint };
static void *point_vtable[] = {
    point_query, point_add_ref, point_release, not_implemented, not_implemented, Advise, Unadvise, not_implemented
};

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **out)
{
    *out = NULL;
    if (!SAME(clsid, &CLSID_TabletControl)) return REGDB_E_CLASSNOTREG;
    Control *c = calloc(1, sizeof *c);
    c->tablet = tablet_vtable;
    c->container = container_vtable;
    c->point = point_vtable;
    c->refs = 1;
    HRESULT result = control_query(c, iid, out);
    release(c);
    return result;
}
