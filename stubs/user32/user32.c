/*
 * Stand-in for Windows' user32, which Linux does not have: only the functions that
 * Form_CTRL's methods reach, so its code can run under Mono. It is not a window manager.
 * Every window is visible, not iconic and owned by the calling process; GetWindowRect gives
 * back what MoveWindow last set for that handle (empty before any move); GetForegroundWindow
 * gives the handle SetForegroundWindow last got.
 */
#include <stdint.h>
#include <unistd.h>

typedef struct { int32_t left, top, right, bottom; } RECT;

#define MAX_WINDOWS 256
static intptr_t handles[MAX_WINDOWS];
static RECT rects[MAX_WINDOWS];
static int count;
static intptr_t foreground;

static int find(intptr_t hWnd)
{
    for (int i = 0; i < count; i++)
        if (handles[i] == hWnd) return i;
    return -1;
}

intptr_t GetForegroundWindow(void) { return foreground; }

int SetForegroundWindow(intptr_t hWnd) { foreground = hWnd; return 1; }

int GetWindowThreadProcessId(intptr_t hWnd, int32_t *lpdwProcessId)
{
    *lpdwProcessId = getpid();
    return getpid();
}

int IsWindowVisible(intptr_t hWnd) { return 1; }

int IsIconic(intptr_t hWnd) { return 0; }

int ShowWindowAsync(intptr_t hWnd, int nCmdShow) { return 1; }

int GetWindowRect(intptr_t hWnd, RECT *rect)
{
    int i = find(hWnd);
    RECT empty = { 0, 0, 0, 0 };
    *rect = i < 0 ? empty : rects[i];
    return 1;
}

int MoveWindow(intptr_t hWnd, int x, int y, int nWidth, int nHeight, int bRepaint)
{
    int i = find(hWnd);
    if (i < 0)
    {
        if (count == MAX_WINDOWS) return 0;
        i = count++;
        handles[i] = hWnd;
    }
    RECT r = { x, y, x + nWidth, y + nHeight };
    rects[i] = r;
    return 1;
}
