/* Stands in for the barcode scanner's ScanAPI.dll on Linux. The scanner reads its barcodes, one a
 * line, from the text file named by BARCODE_SCAN_FILE; with no such file there is no scanner.
 * Like the device it announces itself (ScanInit) and each scan (ScanTrigger) by posting the
 * caller's message numbers to the caller's window, through PostMessageW of libcoredll.so. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SCANNER 1 /* handle of the one scanner */

static FILE *file;
static int inited, opened, pending;
static void *devWnd, *dataWnd;
static unsigned msgIns, msgRem, msgData;
static char code[256], fileName[4096];

typedef int (*PostFn)(void *, unsigned, intptr_t, intptr_t);
typedef int (*PeekFn)(void *, unsigned, unsigned, unsigned *, intptr_t *, intptr_t *);

/* libcoredll.so lies beside this library. */
static void *coredll(const char *name)
{
	static void *lib;
	if (!lib) {
		Dl_info di;
		char path[4096] = "";
		char *slash;
		if (dladdr((void *)coredll, &di) && di.dli_fname) snprintf(path, sizeof path - 16, "%s", di.dli_fname);
		slash = strrchr(path, '/');
		strcpy(slash ? slash + 1 : path, "libcoredll.so");
		lib = dlopen(path, RTLD_NOW);
	}
	return lib ? dlsym(lib, name) : NULL;
}

static void post(void *hwnd, unsigned msg, intptr_t wp, intptr_t lp)
{
	PostFn f = (PostFn)coredll("PostMessageW");
	if (f) f(hwnd, msg, wp, lp);
}

/* Takes back the messages not yet delivered, so none arrives after ScanDeinit. */
static void unpost(void *hwnd, unsigned min, unsigned max)
{
	PeekFn f = (PeekFn)coredll("CePeekMessage");
	while (f && hwnd && f(hwnd, min, max, NULL, NULL, NULL)) { }
}

int ScanInit(void *hwnd, unsigned wmInsert, unsigned wmRemove)
{
	const char *name = getenv("BARCODE_SCAN_FILE");
	/* The variable is read on each ScanInit; another file named there is another scanner. */
	if (file && (!name || strcmp(name, fileName))) { fclose(file); file = NULL; }
	if (!file && name) { file = fopen(name, "r"); snprintf(fileName, sizeof fileName, "%s", name); }
	if (!file || !hwnd) return -1;
	devWnd = hwnd; msgIns = wmInsert; msgRem = wmRemove;
	inited = 1;
	post(hwnd, wmInsert, 0, SCANNER);
	return 0;
}

int ScanDeinit(void)
{
	if (!inited) return -1;
	unpost(devWnd, msgIns < msgRem ? msgIns : msgRem, msgIns < msgRem ? msgRem : msgIns);
	unpost(dataWnd, msgData, msgData);
	inited = opened = pending = 0;
	dataWnd = NULL;
	return 0;
}

int ScanOpenDevice(unsigned h)
{
	if (!inited || h != SCANNER) return -1;
	opened = 1;
	return 0;
}

int ScanCloseDevice(unsigned h)
{
	if (!opened || h != SCANNER) return -1;
	opened = pending = 0;
	return 0;
}

int ScanRequestDataEvents(unsigned h, void *hwnd, unsigned wmData)
{
	if (!opened || h != SCANNER) return -1;
	dataWnd = hwnd; msgData = wmData;
	return 0;
}

/* Reads the next barcode (lines added to the file later are read too) and announces it with
 * its size in bytes as two-byte characters with the terminating zero, as the caller sizes its
 * buffer from that. */
int ScanTrigger(unsigned h)
{
	size_t n;
	if (!opened || h != SCANNER || !dataWnd) return -1;
	do {
		clearerr(file);
		if (!fgets(code, sizeof code, file)) return -1; /* nothing left to scan */
		n = strcspn(code, "\r\n");
		code[n] = 0;
	} while (n == 0);
	pending = 1;
	post(dataWnd, msgData, (intptr_t)((n + 1) * 2), SCANNER);
	return 0;
}

/* Hands over the barcode. On Mono the StringBuilder arrives as a char buffer of at least
 * size / 2 characters plus the terminating zero; size comes back as the bytes given. */
int ScanGetData(unsigned h, char *buf, unsigned *size)
{
	size_t n = strlen(code), room = size ? *size / 2 : 0;
	if (!opened || h != SCANNER || !pending || !buf) { if (size) *size = 0; return -1; }
	if (n > room) n = room;
	memcpy(buf, code, n);
	buf[n] = 0;
	*size = (unsigned)(n * 2);
	pending = 0;
	return 0;
}
