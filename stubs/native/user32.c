/* Stand-in for USER32.DLL, the Windows window manager, which Linux lacks.
   GetSystemMenu/RemoveMenu: a window under Mono's X11 WinForms has no Win32 window menu, so
   there is no menu to hand out and no item to remove; both report that, as Windows does for a
   window without one (NULL, FALSE). */
#include <stdint.h>

void *GetSystemMenu(void *hWnd, uint32_t bRevert)
{
    (void)hWnd; (void)bRevert;
    return 0;
}

uint32_t RemoveMenu(void *hMenu, uint32_t nPosition, uint32_t wFlags)
{
    (void)hMenu; (void)nPosition; (void)wFlags;
    return 0;
}
