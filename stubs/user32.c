/*
 * Stand-in for the Windows user32.dll, for the stand-in folder picker (see shell32.c): the
 * SendMessage that Gardalia.Win32.FolderBrowser's browse callback sends to set the selection.
 */
#include <stdint.h>
#include <string.h>
#include "dialog.h"

#define WM_USER 0x0400
#define BFFM_SETSELECTIONW (WM_USER + 103)

intptr_t SendMessageA(struct folder_dialog *dialog, unsigned int msg, uintptr_t wParam, const char *lParam)
{
    /* wParam 1: lParam is a path; it arrives as UTF-8, as Mono marshals CharSet.Auto here. */
    if (msg == BFFM_SETSELECTIONW && (unsigned int)wParam == 1 && lParam) {
        strncpy(dialog->selection, lParam, sizeof dialog->selection - 1);
        dialog->selection[sizeof dialog->selection - 1] = '\0';
    }
    return 0;
}
