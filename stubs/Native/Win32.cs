// Stand-in of the Win32 calls the native code makes: last error, files, critical sections,
// events, timers, window messages and window state kept in this process, and sockets through libc.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal class Window
    {
        public readonly Queue<uint[]> Messages = new Queue<uint[]>();
        public bool Enabled = true, Invalid;
        public int Selection = -1, Paints;
    }
    internal static readonly Dictionary<int, Window> windows = new Dictionary<int, Window>();
    internal static readonly Dictionary<uint, Queue<uint[]>> threadMessages = new Dictionary<uint, Queue<uint[]>>();
    internal static readonly Dictionary<int, bool> events = new Dictionary<int, bool>();
    internal static readonly HashSet<uint> timers = new HashSet<uint>();
    private static uint lastError;
    private static int nextHandle = 0x100;
    private static uint nextTimerId = 0x7FFE0000;

    internal static Window GetWindow(int hWnd)
    {
        Window w;
        if (!windows.TryGetValue(hWnd, out w))
            windows[hWnd] = w = new Window();
        return w;
    }

    internal static uint GetLastError() => lastError;

    internal static void Sleep(uint milliseconds) => System.Threading.Thread.Sleep((int)milliseconds);

    internal static int DeleteFileW(char* path)
    {
        string file = new string(path);
        if (!File.Exists(file))
        {
            lastError = 2; // ERROR_FILE_NOT_FOUND
            return 0;
        }
        try
        {
            File.Delete(file);
            return 1;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            lastError = 5; // ERROR_ACCESS_DENIED
            return 0;
        }
    }

    internal static bool FileExists(ATL.af* path) => File.Exists(new string(GetString((ATL.ah*)path)));

    /// <summary>
    /// Fails with ERROR_INVALID_PARAMETER for a section that is not in native memory.
    /// </summary>
    internal static uint InitializeCriticalSectionAndSpinCount(_RTL_CRITICAL_SECTION* section, uint spinCount)
    {
        if ((byte*)section < heapBase || (byte*)section >= heapTop)
        {
            lastError = 87;
            return 0;
        }
        *(int*)section = -1;        // LockCount
        *(int*)((byte*)section + 4) = 0; // RecursionCount
        *(uint*)((byte*)section + 20) = spinCount;
        return 1;
    }

    internal static int CreateEventW(bool signaled)
    {
        int handle = nextHandle++;
        events[handle] = signaled;
        return handle;
    }

    internal static int SetEvent(int handle) => SetEventState(handle, true);

    internal static int ResetEvent(int handle) => SetEventState(handle, false);

    private static int SetEventState(int handle, bool signaled)
    {
        if (!events.ContainsKey(handle))
        {
            lastError = 6; // ERROR_INVALID_HANDLE
            return 0;
        }
        events[handle] = signaled;
        return 1;
    }

    /// <summary>
    /// Only event handles are known here, and a failed close leaves the last error unchanged;
    /// Win32's CloseHandle closes any kernel handle and sets the error on failure.
    /// </summary>
    internal static int CloseHandle(int handle) => events.Remove(handle) ? 1 : 0;

    /// <summary>
    /// 0 when the event is signaled, WAIT_TIMEOUT (258) when not, WAIT_FAILED for no event.
    /// </summary>
    internal static uint WaitForSingleObject(int handle, uint milliseconds)
    {
        // Returns at once whatever the timeout, unlike Win32, which blocks until the event is
        // signaled or the milliseconds run out.
        bool signaled;
        if (!events.TryGetValue(handle, out signaled))
        {
            lastError = 6;
            return 0xFFFFFFFF;
        }
        return signaled ? 0u : 258u;
    }

    internal static uint SetTimer(HWND__* hWnd, uint id, uint elapse, void* timerProc)
    {
        // Without a window the requested id is ignored, unless it names a live timer: a new id is
        // handed out.
        if (hWnd == null && !timers.Contains(id))
            id = nextTimerId++;
        // The timer is only recorded and never fires, whereas Win32 posts WM_TIMER or calls
        // timerProc at each interval.
        timers.Add(id);
        return id;
    }

    internal static int KillTimer(HWND__* hWnd, uint id) => timers.Remove(id) ? 1 : 0;

    internal static int PostMessageW(int hWnd, uint msg, void* wParam, int lParam)
    {
        GetWindow(hWnd).Messages.Enqueue(new uint[] { msg, (uint)wParam, (uint)lParam });
        return 1;
    }

    internal static int PostThreadMessageW(uint threadId, uint msg, uint wParam, int lParam)
    {
        Queue<uint[]> queue;
        if (!threadMessages.TryGetValue(threadId, out queue))
            threadMessages[threadId] = queue = new Queue<uint[]>();
        queue.Enqueue(new uint[] { msg, wParam, (uint)lParam });
        return 1;
    }

    /// <summary>
    /// Answers CB_GETCURSEL (327) with the combo's selection, -1 when none is made.
    /// </summary>
    internal static int SendMessageW(HWND__* hWnd, uint msg, uint wParam, int lParam)
    {
        // Every other message gives 0 without reaching any window procedure, unlike Win32, which
        // delivers it.
        if (msg == 327U)
            return GetWindow((int)hWnd).Selection;
        return 0;
    }

    internal static int InvalidateRect(int hWnd, tagRECT* rect, int erase)
    {
        GetWindow(hWnd).Invalid = true;
        return 1;
    }

    internal static int UpdateWindow(int hWnd)
    {
        Window w = GetWindow(hWnd);
        if (w.Invalid)
        {
            w.Invalid = false;
            w.Paints++;
        }
        return 1;
    }

    [DllImport("libc", EntryPoint = "send", SetLastError = true)]
    private static extern IntPtr libc_send(int fd, void* buffer, UIntPtr length, int flags);
    [DllImport("libc", EntryPoint = "shutdown", SetLastError = true)]
    private static extern int libc_shutdown(int fd, int how);
    [DllImport("libc", EntryPoint = "close", SetLastError = true)]
    private static extern int libc_close(int fd);

    internal static int send(uint s, sbyte* buffer, int length, int flags) => (int)libc_send((int)s, buffer, (UIntPtr)(uint)length, flags);

    internal static int shutdown(uint s, int how) => libc_shutdown((int)s, how);

    internal static int closesocket(uint s) => libc_close((int)s);

    internal static int WSAGetLastError() => Marshal.GetLastWin32Error();
}
