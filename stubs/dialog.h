/*
 * Shared by the shell32 and user32 stand-ins (see shell32.c): the stand-in folder picker's
 * dialog, whose handle the browse callback passes back to SendMessage.
 */
#ifndef GARDALIA_STUB_DIALOG_H
#define GARDALIA_STUB_DIALOG_H

#define MAX_PATH 260

struct folder_dialog {
    char selection[4096];
};

#endif
