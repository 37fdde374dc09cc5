/*
 * Stand-in for the Windows advapi32.dll, for running on Linux under Mono: the two calls that
 * Gardalia.Win32.SecurityAttributes makes to build a security descriptor with a null DACL.
 * The descriptor is laid out as Windows lays out an absolute one; nothing here enforces it.
 */
#include <stdint.h>
#include <string.h>

struct security_descriptor {
    uint8_t revision;
    uint8_t sbz1;
    uint16_t control;
    void *owner;
    void *group;
    void *sacl;
    void *dacl;
};

#define SE_DACL_PRESENT 0x0004
#define SE_DACL_DEFAULTED 0x0008

int InitializeSecurityDescriptor(struct security_descriptor *sd, unsigned int revision)
{
    if (revision != 1)
        return 0;
    memset(sd, 0, sizeof *sd);
    sd->revision = (uint8_t)revision;
    return 1;
}

int SetSecurityDescriptorDacl(struct security_descriptor *sd, int daclPresent, void *dacl, int daclDefaulted)
{
    sd->control &= ~(SE_DACL_PRESENT | SE_DACL_DEFAULTED);
    if (daclPresent) {
        sd->control |= SE_DACL_PRESENT;
        if (daclDefaulted)
            sd->control |= SE_DACL_DEFAULTED;
    }
    sd->dacl = daclPresent ? dacl : NULL;
    return 1;
}
