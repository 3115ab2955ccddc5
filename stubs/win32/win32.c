/*
 * Stand-in for the Windows API (user32.dll, uxtheme.dll) that Utils.WinForms calls, for Mono on
 * Linux, which has neither. Built into libuser32.so and libuxtheme.so beside the assemblies that
 * load them. Each entry answers as Windows does when there is no such window, menu, placement or
 * theme: NULL handles, zero counts and lengths, FALSE, and a failed HRESULT for theme queries.
 */
#include <stdint.h>
#include <stddef.h>

#define E_FAIL ((int32_t)0x80004005)

typedef void *HANDLE;

intptr_t SendMessage(HANDLE hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam) { return 0; }
HANDLE GetSystemMenu(HANDLE hWnd, int32_t revert) { return NULL; }
int32_t GetMenuItemCount(HANDLE hMenu) { return 0; }
int32_t RemoveMenu(HANDLE hMenu, uint32_t position, uint32_t flags) { return 0; }
int32_t SetWindowPos(HANDLE hWnd, HANDLE after, int32_t x, int32_t y, int32_t cx, int32_t cy, uint32_t flags) { return 0; }
int32_t GetWindowLong(HANDLE hWnd, int32_t index) { return 0; }
int32_t SetWindowLong(HANDLE hWnd, int32_t index, int32_t value) { return 0; }
int32_t ShowWindow(HANDLE hWnd, uint32_t cmdShow) { return 0; }
int32_t FlashWindowEx(void *info) { return 0; }
HANDLE FindWindow(const void *className, const void *windowName) { return NULL; }
int32_t GetWindowPlacement(HANDLE hWnd, void *placement) { return 0; }
int32_t SetForegroundWindow(HANDLE hWnd) { return 0; }
HANDLE GetOpenClipboardWindow(void) { return NULL; }

uint32_t GetWindowThreadProcessId(HANDLE hWnd, int32_t *processId)
{
    if (processId != NULL)
        *processId = 0;
    return 0;
}

int32_t GetWindowText(HANDLE hWnd, uint16_t *text, int32_t maxCount)
{
    if (text != NULL && maxCount > 0)
        text[0] = 0;
    return 0;
}

HANDLE OpenThemeData(HANDLE hWnd, const void *classList) { return NULL; }
int32_t CloseThemeData(HANDLE hTheme) { return E_FAIL; }
int32_t GetThemeColor(HANDLE hTheme, int32_t part, int32_t state, int32_t prop, void *color) { return E_FAIL; }
int32_t GetThemeFont(HANDLE hTheme, HANDLE hdc, int32_t part, int32_t state, int32_t prop, void *font) { return E_FAIL; }
