/*
 * Stand-in for Windows' Shell32.dll on Mono (Linux): it exports SHEmptyRecycleBin, which the
 * ObvoRa Updater calls before every pass over its update folder. A Linux service has no
 * recycle bin, so there is nothing to empty: it reports success (S_OK).
 * Built by 022_ObvoRaUpdater's build with the machine's C compiler into libshell32stub.so,
 * which the dllmap in the Updater's configuration names.
 */
#include <stdint.h>

uint32_t SHEmptyRecycleBin(void *hwnd, const uint16_t *pszRootPath, uint32_t dwFlags)
{
    (void)hwnd;
    (void)pszRootPath;
    (void)dwFlags;
    return 0; /* S_OK */
}
