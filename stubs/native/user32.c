/*
 * Stand-in for user32.dll under Mono on Linux, where no Win32 window manager exists: Mono's
 * Windows Forms keeps its own window handles (X11 windows), which these raw Win32 calls cannot
 * act on. Each function answers as Win32 does for a handle that is no window, and keeps the one
 * setting that is state of its own (menu animation).
 * Callers:
 *   071 RichLabel/NativeWin32 (hand cursor of links; scroll messages of the text editor),
 *   071 Common/DropDownContainer (drop-down pop-ups: placement, parenting, focus, menu animation).
 * Other helpers add the calls their parts make at the end of this file.
 */
#include <stdint.h>

#define SPI_GETMENUANIMATION 0x1002
#define SPI_SETMENUANIMATION 0x1003

/* No Win32 cursor exists here (Mono's cursors are X11 ones): LoadCursor fails with NULL. */
intptr_t LoadCursorA(intptr_t hInstance, int32_t id) { return 0; }
intptr_t LoadCursorW(intptr_t hInstance, int32_t id) { return LoadCursorA(hInstance, id); }

/* No Win32 window receives the message: it is not handled, and the result is 0. */
intptr_t SendMessageA(intptr_t hWnd, int32_t msg, intptr_t wParam, intptr_t lParam) { return 0; }
intptr_t SendMessageW(intptr_t hWnd, int32_t msg, intptr_t wParam, intptr_t lParam) { return 0; }
intptr_t SendMessage(intptr_t hWnd, int32_t msg, intptr_t wParam, intptr_t lParam) { return 0; }

/* Unlocking (0) always succeeds; there is no Win32 window to lock. */
int32_t LockWindowUpdate(intptr_t hWnd) { return hWnd == 0 ? 1 : 0; }

/* Placement, parenting and focus of a handle that is no Win32 window fail (0). */
int32_t SetWindowPos(intptr_t hWnd, intptr_t after, int32_t x, int32_t y, int32_t cx, int32_t cy, uint32_t flags) { return 0; }
intptr_t SetParent(intptr_t child, intptr_t parent) { return 0; }
intptr_t SetFocus(intptr_t hWnd) { return 0; }
intptr_t GetDesktopWindow(void) { return 0; }

/* SystemParametersInfo: the menu-animation setting is kept here; other settings are not known (0). */
static int menu_animation = 0;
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

/* FlashWindowEx: called by 032 RecvNoticeDlg to draw attention to a received file. The X
 * windows here have no taskbar flashing; the return value is whether the window was active
 * before the call, which this stand-in does not track (FALSE). */
struct flashwinfo { uint32_t cbSize; intptr_t hwnd; uint32_t dwFlags; uint32_t uCount; uint32_t dwTimeout; };
int32_t FlashWindowEx(const struct flashwinfo *info)
{
	(void)info;
	return 0;
}

/* ReleaseCapture: called by the phone faceplates (029 frmPhoneB, 045 frmPhone, 046 frmPhoneUSA)
 * and 042 frmCPhoneBot before starting a window drag. No Win32 window holds the capture, so
 * releasing it succeeds (nonzero). */
int32_t ReleaseCapture(void) { return 1; }

/* RegisterHotKey/UnregisterHotKey: called by 042 frmCPhoneBot for its global dial hot key.
 * WM_HOTKEY can only reach a Win32 window, and the handle is none, so both fail (0). */
int32_t RegisterHotKey(intptr_t hWnd, int32_t id, uint32_t modifiers, uint32_t vk) { return 0; }
int32_t UnregisterHotKey(intptr_t hWnd, int32_t id) { return 0; }
