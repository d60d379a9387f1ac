/*
 * Stand-in for OfficeSuite.Documents.Bootstrapper.dll, the native splash-screen and
 * single-instance library that WordApp's Bootstrapper imports. The splash screen is a plain
 * window with the application's name, shown on its own thread until HideSplashScreen. The
 * single-instance check is real: a named mutex that the first instance owns.
 *
 * Build (Windows DLL, with a MinGW-w64 cross compiler):
 *   x86_64-w64-mingw32-gcc -shared -O2 -o OfficeSuite.Documents.Bootstrapper.dll bootstrapper.c -lgdi32
 */
#define WIN32_LEAN_AND_MEAN
#include <windows.h>

#define EXPORT __declspec(dllexport)

static const wchar_t SplashClassName[] = L"OfficeSuiteDocumentsSplash";
static const wchar_t SplashText[] = L"OfficeSuite Documents";

static HANDLE splashThread = NULL;
static HANDLE splashReady = NULL;
static volatile HWND splashWindow = NULL;

static LRESULT CALLBACK SplashProc(HWND hwnd, UINT msg, WPARAM wParam, LPARAM lParam)
{
    switch (msg)
    {
    case WM_PAINT:
    {
        PAINTSTRUCT ps;
        RECT rc;
        HDC dc = BeginPaint(hwnd, &ps);
        GetClientRect(hwnd, &rc);
        FillRect(dc, &rc, (HBRUSH)GetStockObject(WHITE_BRUSH));
        FrameRect(dc, &rc, (HBRUSH)GetStockObject(GRAY_BRUSH));
        SetBkMode(dc, TRANSPARENT);
        DrawTextW(dc, SplashText, -1, &rc, DT_CENTER | DT_VCENTER | DT_SINGLELINE);
        EndPaint(hwnd, &ps);
        return 0;
    }
    case WM_DESTROY:
        PostQuitMessage(0);
        return 0;
    }
    return DefWindowProcW(hwnd, msg, wParam, lParam);
}

static DWORD WINAPI SplashThreadProc(LPVOID unused)
{
    WNDCLASSW wc = { 0 };
    MSG msg;
    int width = 400, height = 200;
    (void)unused;

    wc.lpfnWndProc = SplashProc;
    wc.hInstance = GetModuleHandleW(NULL);
    wc.hCursor = LoadCursorW(NULL, (LPCWSTR)IDC_APPSTARTING);
    wc.lpszClassName = SplashClassName;
    RegisterClassW(&wc);

    splashWindow = CreateWindowExW(WS_EX_TOOLWINDOW | WS_EX_TOPMOST, SplashClassName, SplashText, WS_POPUP,
        (GetSystemMetrics(SM_CXSCREEN) - width) / 2, (GetSystemMetrics(SM_CYSCREEN) - height) / 2,
        width, height, NULL, NULL, wc.hInstance, NULL);
    if (splashWindow != NULL)
    {
        ShowWindow(splashWindow, SW_SHOWNOACTIVATE);
        UpdateWindow(splashWindow);
    }
    SetEvent(splashReady);

    if (splashWindow == NULL)
    {
        return 1;
    }

    while (GetMessageW(&msg, NULL, 0, 0) > 0)
    {
        TranslateMessage(&msg);
        DispatchMessageW(&msg);
    }
    splashWindow = NULL;
    return 0;
}

/* Shows the splash window. Returns 0 when it is shown (or already was), non-zero on failure. */
EXPORT int ShowSplashScreen(void)
{
    if (splashThread != NULL)
    {
        return 0;
    }

    splashReady = CreateEventW(NULL, TRUE, FALSE, NULL);
    if (splashReady == NULL)
    {
        return 1;
    }

    splashThread = CreateThread(NULL, 0, SplashThreadProc, NULL, 0, NULL);
    if (splashThread == NULL)
    {
        CloseHandle(splashReady);
        splashReady = NULL;
        return 1;
    }

    WaitForSingleObject(splashReady, 5000);
    return splashWindow != NULL ? 0 : 1;
}

/* Closes the splash window and waits for its thread. Returns 0; 1 when none was shown. */
EXPORT int HideSplashScreen(void)
{
    if (splashThread == NULL)
    {
        return 1;
    }

    if (splashWindow != NULL)
    {
        PostMessageW(splashWindow, WM_CLOSE, 0, 0);
    }
    WaitForSingleObject(splashThread, 5000);
    CloseHandle(splashThread);
    CloseHandle(splashReady);
    splashThread = NULL;
    splashReady = NULL;
    return 0;
}

/*
 * Creates (or opens) the named mutex and hands its handle out. TRUE when another process had
 * already created it, i.e. another instance runs; the caller closes the handle with CloseMutex.
 */
EXPORT BOOL IsAnotherProcessInstanceRunning(const wchar_t *name, HANDLE *mutexHandle)
{
    HANDLE mutex = CreateMutexW(NULL, FALSE, name);
    BOOL exists = (mutex != NULL && GetLastError() == ERROR_ALREADY_EXISTS);

    if (mutexHandle != NULL)
    {
        *mutexHandle = mutex;
    }
    return exists;
}

/* Closes a handle given out by IsAnotherProcessInstanceRunning. */
EXPORT void CloseMutex(HANDLE mutexHandle)
{
    if (mutexHandle != NULL)
    {
        CloseHandle(mutexHandle);
    }
}
