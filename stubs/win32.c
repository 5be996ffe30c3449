/*
 * Stand-in for the Windows host (user32.dll and gdi32.dll) that this machine lacks.
 * It is not Windows: it lets the program's own code run under Mono on Linux.
 * tests/run.sh builds it as libuser32.so, libUser32.so and libgdi32.so beside the program.
 * SystemParametersInfo keeps the desktop wallpaper path as Windows does:
 * SPI_SETDESKWALLPAPER (20) stores it, SPI_GETDESKWALLPAPER (0x73) gives it back.
 * Windows, the desktop and layered windows are not drawn; those calls only succeed.
 */
#include <string.h>
#include <stdint.h>

#define SPI_SETDESKWALLPAPER 20
#define SPI_GETDESKWALLPAPER 0x73

static char wallpaper[4096];

int SystemParametersInfo(int uAction, int uParam, char *lpvParam, int fuWinIni)
{
    (void)fuWinIni;
    if (uAction == SPI_SETDESKWALLPAPER) {
        strncpy(wallpaper, lpvParam ? lpvParam : "", sizeof(wallpaper) - 1);
        return 1;
    }
    if (uAction == SPI_GETDESKWALLPAPER && lpvParam && uParam > 0) {
        strncpy(lpvParam, wallpaper, (size_t)uParam - 1);
        lpvParam[uParam - 1] = 0;
        return 1;
    }
    return 0;
}

/* user32 */
int ReleaseCapture(void) { return 1; }
int SendMessage(void *hwnd, int msg, int wParam, int lParam) { (void)hwnd; (void)msg; (void)wParam; (void)lParam; return 0; }
void *FindWindow(const char *cls, const char *name) { (void)cls; (void)name; return (void *)1; }
void *SetParent(void *child, void *parent) { (void)child; (void)parent; return (void *)1; }
void *GetDesktopWindow(void) { return (void *)1; }
uint32_t GetWindowLong(void *hwnd, int index) { (void)hwnd; (void)index; return 0; }
uint32_t SetWindowLong(void *hwnd, int index, uint32_t value) { (void)hwnd; (void)index; (void)value; return 0; }
void *GetDC(void *hwnd) { (void)hwnd; return (void *)1; }
int ReleaseDC(void *hwnd, void *hdc) { (void)hwnd; (void)hdc; return 1; }
int UpdateLayeredWindow(void *hwnd, void *hdcDst, void *pptDst, void *psize, void *hdcSrc,
                        void *pptSrc, int crKey, void *pblend, int flags)
{
    (void)hwnd; (void)hdcDst; (void)pptDst; (void)psize; (void)hdcSrc;
    (void)pptSrc; (void)crKey; (void)pblend; (void)flags;
    return 1;
}

/* gdi32 */
void *CreateCompatibleDC(void *hdc) { (void)hdc; return (void *)1; }
int DeleteDC(void *hdc) { (void)hdc; return 1; }
void *SelectObject(void *hdc, void *obj) { (void)hdc; (void)obj; return 0; }
int DeleteObject(void *obj) { (void)obj; return 1; }
