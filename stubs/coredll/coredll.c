/* Stands in for the device's coredll.dll on Linux: the calls the program makes, each doing the
 * plain Linux thing (or nothing), plus a small message queue (PostMessageW / CePeekMessage) that
 * carries the scanner's messages to the MessageWindow stand-in. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <glob.h>
#include <pthread.h>
#include <spawn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

extern char **environ;

/* Soft keyboard: there is none. */
void SipShowIM(unsigned flag) { }

/* First number after "key" in a text file, times mult; 0 when missing. */
static unsigned long long readnum(const char *path, const char *key, unsigned long long mult)
{
	char line[256];
	unsigned long long v = 0;
	size_t n = strlen(key);
	FILE *f = fopen(path, "r");
	if (!f) return 0;
	while (fgets(line, sizeof line, f))
		if (strncmp(line, key, n) == 0) { v = strtoull(line + n, NULL, 10) * mult; break; }
	fclose(f);
	return v;
}

static uint32_t clamp32(unsigned long long v) { return v > 0xFFFFFFFFull ? 0xFFFFFFFFu : (uint32_t)v; }

typedef struct { uint32_t dwLength, dwMemoryLoad, dwTotalPhys, dwAvailPhys, dwTotalPageFile,
	dwAvailPageFile, dwTotalVirtual, dwAvailVirtual; } MEMORYSTATUS;

void GlobalMemoryStatus(MEMORYSTATUS *ms)
{
	unsigned long long total = readnum("/proc/meminfo", "MemTotal:", 1024);
	unsigned long long avail = readnum("/proc/meminfo", "MemAvailable:", 1024);
	unsigned long long virt = 1ull << 47, used = readnum("/proc/self/status", "VmSize:", 1024);
	if (!avail) avail = readnum("/proc/meminfo", "MemFree:", 1024);
	ms->dwLength = sizeof *ms;
	ms->dwMemoryLoad = total ? (uint32_t)(100 - avail * 100 / total) : 0;
	ms->dwTotalPhys = clamp32(total);
	ms->dwAvailPhys = clamp32(avail);
	ms->dwTotalPageFile = clamp32(readnum("/proc/meminfo", "SwapTotal:", 1024));
	ms->dwAvailPageFile = clamp32(readnum("/proc/meminfo", "SwapFree:", 1024));
	ms->dwTotalVirtual = clamp32(virt);
	ms->dwAvailVirtual = clamp32(virt - used);
}

typedef struct { uint8_t ACLineStatus, BatteryFlag, BatteryLifePercent, Reserved1;
	uint32_t BatteryLifeTime, BatteryFullLifeTime;
	uint8_t Reserved2, BackupBatteryFlag, BackupBatteryLifePercent, Reserved3;
	uint32_t BackupBatteryLifeTime, BackupBatteryFullLifeTime; } SYSTEM_POWER_STATUS_EX;

/* Reads /sys/class/power_supply: a battery gives its level, a mains supply its line state. With
 * no battery the device runs on AC with the level unknown (255). */
int GetSystemPowerStatusEx(SYSTEM_POWER_STATUS_EX *ps, int update)
{
	glob_t g;
	char path[512], type[32];
	size_t i;
	int battery = -1, charging = 0, mains = -1;
	memset(ps, 0, sizeof *ps);
	if (glob("/sys/class/power_supply/*", 0, NULL, &g) == 0) {
		for (i = 0; i < g.gl_pathc; i++) {
			FILE *f;
			snprintf(path, sizeof path, "%s/type", g.gl_pathv[i]);
			if (!(f = fopen(path, "r"))) continue;
			type[0] = 0;
			if (!fgets(type, sizeof type, f)) type[0] = 0;
			fclose(f);
			snprintf(path, sizeof path, "%s/", g.gl_pathv[i]);
			strcat(path, strncmp(type, "Battery", 7) == 0 ? "capacity" : "online");
			if (strncmp(type, "Battery", 7) == 0 && battery < 0) {
				battery = (int)readnum(path, "", 1);
				snprintf(path, sizeof path, "%s/status", g.gl_pathv[i]);
				f = fopen(path, "r");
				if (f) { charging = fgets(type, sizeof type, f) && strncmp(type, "Charging", 8) == 0; fclose(f); }
			} else if (strncmp(type, "Battery", 7) != 0 && (int)readnum(path, "", 1) > mains)
				mains = (int)readnum(path, "", 1);
		}
		globfree(&g);
	}
	ps->ACLineStatus = mains > 0 || battery < 0 || charging;
	if (battery < 0) {
		ps->BatteryFlag = 128; /* no system battery */
		ps->BatteryLifePercent = 255;
	} else {
		ps->BatteryLifePercent = (uint8_t)(battery > 100 ? 100 : battery);
		ps->BatteryFlag = (battery > 66 ? 1 : battery < 5 ? 4 : battery < 33 ? 2 : 0) | (charging ? 8 : 0);
	}
	ps->BatteryLifeTime = ps->BatteryFullLifeTime = 0xFFFFFFFFu;
	ps->BackupBatteryFlag = 128;
	ps->BackupBatteryLifePercent = 255;
	ps->BackupBatteryLifeTime = ps->BackupBatteryFullLifeTime = 0xFFFFFFFFu;
	return 1;
}

/* IOCTL_HAL_GET_DEVICEID: a DEVICE_ID (size, preset id offset/bytes, platform id offset/bytes)
 * whose 16 id bytes come from /etc/machine-id. A buffer too small gets the needed size in its
 * first 4 bytes and error 122; the caller reads it through errno (SetLastError=true on Mono). */
int KernelIoControl(int code, void *in, int inSize, uint8_t *out, int outSize, int *returned)
{
	uint32_t head[5] = { 36, 20, 8, 28, 8 };
	uint8_t id[16] = { 0 };
	char hex[33] = "";
	int i;
	FILE *f;
	if (code != ((0x101 << 16) | (21 << 2))) { errno = 50; return 0; }
	if (returned) *returned = 36;
	if (!out || outSize < 36) {
		if (out && outSize >= 4) memcpy(out, head, 4);
		errno = 122;
		return 0;
	}
	if ((f = fopen("/etc/machine-id", "r"))) { if (!fgets(hex, sizeof hex, f)) hex[0] = 0; fclose(f); }
	for (i = 0; i < 16 && hex[2 * i] && hex[2 * i + 1]; i++)
		sscanf(hex + 2 * i, "%2hhx", &id[i]);
	memcpy(out, head, 20);
	memcpy(out + 20, id, 16);
	return 1;
}

typedef struct { void *hProcess, *hThread, *ProcessID, *ThreadID; } PROCESS_INFORMATION;

/* Starts the program; the path comes as the code writes it (backslashes) and is made a Linux
 * path. The command line, when given, is passed as one argument. */
int CreateProcess(const char *image, const char *cmdLine, void *pa, void *ta, int inherit, int flags,
	void *env, void *curDir, void *si, PROCESS_INFORMATION *pi)
{
	char *path = strdup(image ? image : ""), *p, *argv[3] = { NULL, NULL, NULL };
	pid_t pid;
	int rc;
	for (p = path; *p; p++) if (*p == '\\') *p = '/';
	argv[0] = path;
	if (cmdLine && *cmdLine) argv[1] = (char *)cmdLine;
	rc = posix_spawn(&pid, path, NULL, NULL, argv, environ);
	free(path);
	if (rc) { errno = rc; return 0; }
	if (pi) { memset(pi, 0, sizeof *pi); pi->hProcess = pi->ProcessID = (void *)(intptr_t)pid; }
	return 1;
}

/* The process "handle" is the child's pid and the thread's is empty: closing them releases nothing. */
int CloseHandle(void *h) { return h != NULL; }

/* SW_MINIMIZED (6) iconifies the form's top-level X11 window (the handle is an X window id on
 * Mono). libX11 is loaded at run time. Other commands leave the window as it is. */
typedef int (*XErr)(void *, void *);
static int quiet(void *d, void *e) { return 0; }
int ShowWindow(void *hwnd, int cmd)
{
	void *x = cmd == 6 ? dlopen("libX11.so.6", RTLD_LAZY) : NULL, *d, *data;
	unsigned long w = (unsigned long)hwnd, root, parent, *kids, state, type, n, after;
	unsigned nkids;
	int fmt, found = 0;
	if (!x) return 0;
	void *(*XOpenDisplay)(const char *) = dlsym(x, "XOpenDisplay");
	int (*XQueryTree)(void *, unsigned long, unsigned long *, unsigned long *, unsigned long **, unsigned *) = dlsym(x, "XQueryTree");
	unsigned long (*XInternAtom)(void *, const char *, int) = dlsym(x, "XInternAtom");
	int (*XGetWindowProperty)(void *, unsigned long, unsigned long, long, long, int, unsigned long,
		unsigned long *, int *, unsigned long *, unsigned long *, void **) = dlsym(x, "XGetWindowProperty");
	int (*XIconifyWindow)(void *, unsigned long, int) = dlsym(x, "XIconifyWindow");
	int (*XDefaultScreen)(void *) = dlsym(x, "XDefaultScreen");
	int (*XFree)(void *) = dlsym(x, "XFree");
	int (*XSync)(void *, int) = dlsym(x, "XSync");
	int (*XCloseDisplay)(void *) = dlsym(x, "XCloseDisplay");
	XErr (*XSetErrorHandler)(XErr) = dlsym(x, "XSetErrorHandler");
	if (!XOpenDisplay || !(d = XOpenDisplay(NULL))) return 0;
	XErr old = XSetErrorHandler(quiet); /* a bad handle must not end the program */
	state = XInternAtom(d, "WM_STATE", 1);
	/* Climb to the window the window manager manages (it carries WM_STATE), or to the one under
	 * the root when there is no window manager. */
	while (XQueryTree(d, w, &root, &parent, &kids, &nkids)) {
		found = 1;
		if (kids) XFree(kids);
		type = 0;
		if (state && XGetWindowProperty(d, w, state, 0, 0, 0, 0, &type, &fmt, &n, &after, &data) == 0 && data) XFree(data);
		if (parent == root || type) break;
		w = parent;
	}
	if (found) XIconifyWindow(d, w, XDefaultScreen(d));
	XSync(d, 0);
	XSetErrorHandler(old);
	XCloseDisplay(d);
	return found;
}

/* Shell and memory calls of the updater. */
int ShellExecuteEx(void *info) { return 1; }
void *LocalAlloc(int flags, int size) { return flags & 0x40 ? calloc(1, size) : malloc(size); }
void *LocalFree(void *p) { free(p); return NULL; }
void *GetCapture(void) { return NULL; }
int MoveWindow(void *hwnd, int x, int y, int w, int h, int repaint) { return 0; }
int GetWindowLong(void *hwnd, int index) { return 0; }
int SetWindowLong(void *hwnd, int index, int value) { return 0; }

/* Posted messages, taken off by the window they are for (CePeekMessage with min = max = 0 takes
 * any message; otherwise only those from min to max). */
typedef struct { void *hwnd; unsigned msg; intptr_t wp, lp; } MSGITEM;
static MSGITEM queue[256];
static int queued;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

int PostMessageW(void *hwnd, unsigned msg, intptr_t wp, intptr_t lp)
{
	int ok;
	pthread_mutex_lock(&lock);
	ok = queued < 256;
	if (ok) { MSGITEM m = { hwnd, msg, wp, lp }; queue[queued++] = m; }
	pthread_mutex_unlock(&lock);
	return ok;
}

int CePeekMessage(void *hwnd, unsigned min, unsigned max, unsigned *msg, intptr_t *wp, intptr_t *lp)
{
	int i, found = 0;
	pthread_mutex_lock(&lock);
	for (i = 0; i < queued && !found; i++) {
		MSGITEM *m = &queue[i];
		if (m->hwnd != hwnd || ((min || max) && (m->msg < min || m->msg > max))) continue;
		if (msg) *msg = m->msg;
		if (wp) *wp = m->wp;
		if (lp) *lp = m->lp;
		memmove(m, m + 1, (queued - i - 1) * sizeof *m);
		queued--;
		found = 1;
	}
	pthread_mutex_unlock(&lock);
	return found;
}
