/*
 * Stand-in for shell32.dll under Mono on Linux: SHAppBarMessage of 043 PopupNotify (which edge
 * the taskbar is on, to slide the toast in beside it). There is no Windows shell here; the
 * stand-in keeps the app bars that register with it and reports the desktop's taskbar on the
 * bottom edge, where the Windows shell puts it by default.
 */
#include <stdint.h>

#define ABM_NEW 0
#define ABM_REMOVE 1
#define ABM_QUERYPOS 2
#define ABM_SETPOS 3
#define ABM_GETSTATE 4
#define ABM_GETTASKBARPOS 5
#define ABE_BOTTOM 3
#define MAX_BARS 16

typedef struct {
	uint32_t cbSize;
	intptr_t hWnd;
	uint32_t uCallbackMessage;
	uint32_t uEdge;
	int32_t rc[4];
	int32_t lParam;
} APPBARDATA;

static intptr_t bars[MAX_BARS];

static int find_bar(intptr_t hWnd)
{
	for (int i = 0; i < MAX_BARS; i++)
		if (bars[i] == hWnd)
			return i;
	return -1;
}

uintptr_t SHAppBarMessage(uint32_t msg, APPBARDATA *data)
{
	int i;
	switch (msg) {
	case ABM_NEW:
		if (data == 0 || data->hWnd == 0 || find_bar(data->hWnd) >= 0 || (i = find_bar(0)) < 0)
			return 0;
		bars[i] = data->hWnd;
		return 1;
	case ABM_REMOVE:
		if (data != 0 && (i = find_bar(data->hWnd)) >= 0 && data->hWnd != 0)
			bars[i] = 0;
		return 1;
	case ABM_QUERYPOS:
	case ABM_SETPOS:
		return data != 0 && data->hWnd != 0 && find_bar(data->hWnd) >= 0;
	case ABM_GETSTATE:
		return 0; /* neither auto-hide nor always-on-top */
	case ABM_GETTASKBARPOS:
		if (data == 0)
			return 0;
		data->uEdge = ABE_BOTTOM;
		return 1;
	}
	return 0;
}
