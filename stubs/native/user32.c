/*
 * Stand-in for user32.dll under Mono on Linux, where no Win32 window manager exists: Mono's
 * Windows Forms keeps its own window handles, so the calls that work on raw window handles
 * cannot act on a real window here. Each function does what Win32 does when it has nothing to
 * act on, and says so in its result.
 *   071 RichLabel/NativeWin32 (AElement hand cursor, text editor scroll position) and
 *   071 Common/DropDownContainer (pop-up placement, focus, menu animation setting).
 * Other helpers add the calls their parts make at the end of this file.
 */
#include <stdint.h>
#include <string.h>

#define SPI_GETMENUANIMATION 0x1002
#define SPI_SETMENUANIMATION 0x1003

/* The menu-animation setting that SystemParametersInfo reads and writes (off by default). */
static int menu_animation = 0;

/* LoadCursor with hInstance 0 loads a system cursor by its ordinal; the ordinal is the handle. */
intptr_t LoadCursorA(intptr_t hInstance, int32_t id)
{
	if (hInstance != 0 || id <= 0 || id > 0xFFFF)
		return 0;
	return (intptr_t)id;
}
intptr_t LoadCursorW(intptr_t hInstance, int32_t id) { return LoadCursorA(hInstance, id); }

/* No Win32 window receives messages here: the message is not handled and the result is 0. */
intptr_t SendMessageA(intptr_t hWnd, int32_t msg, intptr_t wParam, intptr_t lParam) { return 0; }
intptr_t SendMessageW(intptr_t hWnd, int32_t msg, intptr_t wParam, intptr_t lParam) { return 0; }
intptr_t SendMessage(intptr_t hWnd, int32_t msg, intptr_t wParam, intptr_t lParam) { return 0; }

/* LockWindowUpdate: there is no Win32 window to lock; unlocking (0) always succeeds. */
int32_t LockWindowUpdate(intptr_t hWnd) { return hWnd == 0 ? 1 : 0; }

/* Window placement and parenting of raw handles: no such Win32 window, so the call fails (0). */
int32_t SetWindowPos(intptr_t hWnd, intptr_t after, int32_t x, int32_t y, int32_t cx, int32_t cy, uint32_t flags) { return 0; }
intptr_t SetParent(intptr_t child, intptr_t parent) { return 0; }
intptr_t SetFocus(intptr_t hWnd) { return 0; }
intptr_t GetDesktopWindow(void) { return 0; }

/* SystemParametersInfo: the menu-animation setting is kept; other settings are not known (0). */
int32_t SystemParametersInfoA(uint32_t action, uint32_t uParam, intptr_t pvParam, uint32_t winIni)
{
	switch (action) {
	case SPI_GETMENUANIMATION:
		if (pvParam == 0)
			return 0;
		*(int32_t *)pvParam = menu_animation;
		return 1;
	case SPI_SETMENUANIMATION:
		menu_animation = pvParam != 0;
		return 1;
	}
	return 0;
}
int32_t SystemParametersInfoW(uint32_t action, uint32_t uParam, intptr_t pvParam, uint32_t winIni)
{
	return SystemParametersInfoA(action, uParam, pvParam, winIni);
}
