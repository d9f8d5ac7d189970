/*
 * Stand-in for Windows' Shell32.dll on Mono (Linux): it exports SHEmptyRecycleBin, which the
 * ObvoRa Updater calls before every pass over its update folder. A Linux service has no
 * recycle bin, so there is nothing to empty: it reports success (S_OK).
 * Built by ObvoraUpdateManager's build with the machine's C compiler into libshell32stub.so,
 * which the dllmap in ObvoraUpdateManager.dll.config names.
 */
/* No headers and no C library (-nostdlib): a 32-bit UINT is unsigned int here. */
unsigned int SHEmptyRecycleBin(void *hwnd, const void *pszRootPath, unsigned int dwFlags)
{
    (void)hwnd;
    (void)pszRootPath;
    (void)dwFlags;
    return 0; /* S_OK */
}
