/*
 * Stand-in for the Windows shell32.dll folder picker, for running on Linux under Mono: the calls
 * that Gardalia.Win32.FolderBrowser declares. No window opens. SHBrowseForFolder tells the browse
 * callback the dialog is ready, takes the selection the callback sets through SendMessage
 * (user32 stand-in) and returns it at once, as if the user pressed OK. As in the real dialog, the
 * selection must be an existing folder inside the root, or it stays on the root; with no root and
 * no usable selection the dialog is cancelled. An item ID list here holds the folder's path.
 */
#include <iconv.h>
#include <limits.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include "dialog.h"

/* Each export has the name Mono looks up for FolderBrowser's declaration (A: ANSI, W: Unicode). */

#define BFFM_INITIALIZED 1

typedef int (*browse_callback)(void *hwnd, int msg, void *lp, void *data);

struct browse_info {
    void *hwndOwner;
    char *pidlRoot;
    char *pszDisplayName;
    char *lpszTitle;
    unsigned int ulFlags;
    browse_callback lpfn;
    void *lParam;
    int iImage;
};

/* The canonical path of an existing folder, in memory that Marshal.FreeCoTaskMem frees. */
static char *folder_id_list(const char *path)
{
    char resolved[PATH_MAX];
    struct stat st;
    if (!path || !realpath(path, resolved) || stat(resolved, &st) != 0 || !S_ISDIR(st.st_mode))
        return NULL;
    return strdup(resolved);
}

static int inside(const char *folder, const char *root)
{
    size_t n = strlen(root);
    if (strcmp(root, "/") == 0)
        return 1;
    return strncmp(folder, root, n) == 0 && (folder[n] == '\0' || folder[n] == '/');
}

static size_t convert(const char *to, const char *from, char *in, size_t inlen, char *out, size_t outlen)
{
    size_t left = outlen;
    iconv_t cd = iconv_open(to, from);
    iconv(cd, &in, &inlen, &out, &left);
    iconv_close(cd);
    return outlen - left;
}

void *ILCreateFromPathW(const uint16_t *path)
{
    char utf8[PATH_MAX * 3] = {0};
    size_t len = 0;
    while (path[len])
        len++;
    convert("UTF-8", "UTF-16LE", (char *)path, len * 2, utf8, sizeof utf8 - 1);
    return folder_id_list(utf8);
}

void *SHBrowseForFolderA(struct browse_info *info)
{
    struct folder_dialog dialog = {{0}};
    char *chosen;
    if (info->lpfn)
        info->lpfn(&dialog, BFFM_INITIALIZED, NULL, info->lParam);
    chosen = folder_id_list(dialog.selection);
    if (chosen && info->pidlRoot && !inside(chosen, info->pidlRoot)) {
        free(chosen);
        chosen = NULL;
    }
    if (!chosen && info->pidlRoot)
        chosen = strdup(info->pidlRoot);
    return chosen;
}

int SHGetPathFromIDListW(const char *pidl, uint16_t *path)
{
    size_t written;
    if (!pidl)
        return 0;
    written = convert("UTF-16LE", "UTF-8", (char *)pidl, strlen(pidl), (char *)path, (MAX_PATH - 1) * 2);
    path[written / 2] = 0;
    return 1;
}
