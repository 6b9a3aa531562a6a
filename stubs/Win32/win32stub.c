/*
 * Stand-in for the Win32 API functions the program calls through kernel32.dll,
 * WtsApi32.dll and shell32.dll (mapped to this library by <dllmap> in the exe's config).
 * Only those functions; no session or drive notices are ever sent.
 */
#include <stdint.h>
#include <time.h>
#include <sys/statvfs.h>

typedef int32_t BOOL;
typedef uint32_t DWORD;
typedef uint32_t UINT;

static UINT errorMode;
static void *exceptionFilter;
static DWORD executionState;
static uint32_t lastNotifyId;

UINT SetErrorMode(UINT uMode)
{
    UINT prev = errorMode;
    errorMode = uMode;
    return prev;
}

void *SetUnhandledExceptionFilter(void *lpTopLevelExceptionFilter)
{
    void *prev = exceptionFilter;
    exceptionFilter = lpTopLevelExceptionFilter;
    return prev;
}

DWORD SetThreadExecutionState(DWORD esFlags)
{
    DWORD prev = executionState;
    executionState = esFlags;
    return prev;
}

BOOL QueryPerformanceCounter(int64_t *lpPerformanceCount)
{
    struct timespec ts;
    if (clock_gettime(CLOCK_MONOTONIC, &ts) != 0)
        return 0;
    *lpPerformanceCount = (int64_t)ts.tv_sec * 1000000000 + ts.tv_nsec;
    return 1;
}

BOOL QueryPerformanceFrequency(int64_t *lpFrequency)
{
    *lpFrequency = 1000000000;
    return 1;
}

static DWORD clamp32(uint64_t v)
{
    return v > UINT32_MAX ? UINT32_MAX : (DWORD)v;
}

/* lpRootPathName arrives as a UTF-8 path (Mono marshals CharSet.Auto strings so off Windows). */
BOOL GetDiskFreeSpace(const char *lpRootPathName, DWORD *lpSectorsPerCluster, DWORD *lpBytesPerSector,
                      DWORD *lpNumberOfFreeClusters, DWORD *lpTotalNumberOfClusters)
{
    struct statvfs st;
    if (lpRootPathName == 0 || statvfs(lpRootPathName, &st) != 0)
        return 0;
    *lpSectorsPerCluster = 1;
    *lpBytesPerSector = (DWORD)st.f_frsize;
    *lpNumberOfFreeClusters = clamp32(st.f_bavail);
    *lpTotalNumberOfClusters = clamp32(st.f_blocks);
    return 1;
}

BOOL WTSRegisterSessionNotification(void *hWnd, DWORD dwFlags)
{
    return 1;
}

BOOL WTSUnRegisterSessionNotification(void *hWnd)
{
    return 1;
}

uint32_t SHChangeNotifyRegister(void *hwnd, int fSources, int fEvents, UINT wMsg, int cEntries, const void *pshcne)
{
    return ++lastNotifyId;
}
