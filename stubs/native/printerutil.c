/* Stand-in for PrinterUtil.dll (061 OfficeToPDF): device-mode save/replace/restore and the job
 * queue of the PDF printer. The printer driver is a host program that is not here; this keeps
 * the printer name and the device mode handed in, and its queue is always empty. */
#include <string.h>

static char printer[256];
static int saved, current;

int PrinterUtil_SetPrinterName(const char *name) { if (!name) return -1; strncpy(printer, name, sizeof printer - 1); return 0; }
int PrinterUtil_SaveDeviceMode(void) { if (!printer[0]) return -1; saved = current; return 0; }
int PrinterUtil_ReplaceDeviceMode(int devMode) { if (!printer[0]) return -1; current = devMode; return 0; }
int PrinterUtil_RestoreDeviceMode(void) { if (!printer[0]) return -1; current = saved; return 0; }
int PrinterUtil_GetPrinterJobCount(void) { return 0; }
int PrinterUtil_CancelPrinterJob(void) { return 0; }
