// Stand-in of the MFC calls the native code makes: its exceptions, CArchive over a byte stream
// in native memory (buffer at 0, length at 4, cursor at 8, mode at 24 with bit 0 set = loading),
// dialog items and window state, base-class calls, runtime classes and CMap clean-up.
using System;
using System.Collections.Generic;

internal class CArchiveException : Exception
{
    public readonly int Cause;
    public CArchiveException(int cause) : base("archive exception " + cause) { Cause = cause; }
}

internal unsafe partial class Module1
{
    private static readonly Dictionary<long, IntPtr> dialogItems = new Dictionary<long, IntPtr>();
    private static CRuntimeClass* winThreadClass, basePageClass;
    internal static int moduleStateDepth;

    internal static void AfxThrowInvalidArgException() => throw new ArgumentException("invalid argument");

    internal static void AfxThrowArchiveException(int cause, int fileName) => throw new CArchiveException(cause);

    /// <summary>
    /// Reads up to count bytes at the cursor; returns how many there were.
    /// </summary>
    internal static uint ReadArchive(CArchive* ar, void* target, uint count)
    {
        uint* stream = (uint*)ar;
        uint available = Math.Min(count, stream[1] - stream[2]);
        Buffer.MemoryCopy((byte*)stream[0] + stream[2], target, available, available);
        stream[2] += available;
        return available;
    }

    /// <summary>
    /// Writes count bytes at the cursor, growing the buffer as needed.
    /// </summary>
    internal static void WriteArchive(CArchive* ar, void* source, uint count)
    {
        uint* stream = (uint*)ar;
        uint end = stream[2] + count;
        if (end > stream[1])
        {
            byte* buffer = (byte*)@new(end);
            Buffer.MemoryCopy((byte*)stream[0], buffer, end, stream[1]);
            delete((void*)stream[0], stream[1]);
            stream[0] = (uint)buffer;
            stream[1] = end;
        }
        Buffer.MemoryCopy(source, (byte*)stream[0] + stream[2], count, count);
        stream[2] = end;
    }

    /// <summary>
    /// GetDlgItem: each item of a dialog is one child window, made on first use.
    /// </summary>
    internal static CWnd* GetDlgItem(CWnd* dialog, int id)
    {
        long key = ((long)(uint)dialog << 32) | (uint)id;
        IntPtr item;
        if (!dialogItems.TryGetValue(key, out item))
        {
            item = (IntPtr)@new((uint)sizeof(CWnd));
            *(int*)((byte*)item + 32) = nextHandle++;
            dialogItems[key] = item;
        }
        return (CWnd*)item;
    }

    /// <summary>
    /// EnableWindow: nonzero when the window was disabled before.
    /// </summary>
    internal static int EnableWindow(CWnd* window, int enable)
    {
        Window w = GetWindow(*(int*)((byte*)window + 32));
        bool wasDisabled = !w.Enabled;
        w.Enabled = enable != 0;
        return wasDisabled ? 1 : 0;
    }

    /// <summary>
    /// UpdateData: with no data exchange of its own the dialog's data is always valid.
    /// </summary>
    internal static int UpdateData(CWnd* window, int saveAndValidate) => 1;

    /// <summary>
    /// CWnd::OnSize: the default window procedure does nothing for WM_SIZE.
    /// </summary>
    internal static void epp(CWnd* window) { }

    /// <summary>
    /// CBasePage::OnEraseBkgnd: the background is erased, so the window is valid again.
    /// </summary>
    internal static int eon(CBasePage* page, CDC* dc)
    {
        GetWindow(*(int*)((byte*)page + 32)).Invalid = false;
        return 1;
    }

    /// <summary>
    /// CResizableDialog's destructor: its window goes away.
    /// </summary>
    internal static void DestroyResizableDialog(CResizableDialog* dialog)
    {
        windows.Remove(*(int*)((byte*)dialog + 32));
        *(int*)((byte*)dialog + 32) = 0;
    }

    // The module state is entered and left around a destructor.
    internal static void eoz() => moduleStateDepth++;
    internal static void eou() => moduleStateDepth--;

    /// <summary>
    /// LoadString: no string table ships, so the id is missing, 0 is returned and the string stays.
    /// </summary>
    internal static int LoadString(ATL.af* text, uint id) => 0;

    /// <summary>
    /// CSingleLock's destructor: an acquired lock (flag at 8) is released.
    /// </summary>
    internal static void eru(CSingleLock* singleLock) => *(int*)((byte*)singleLock + 8) = 0;

    /// <summary>
    /// CWinThread::ExitInstance: the exit code kept at 52.
    /// </summary>
    internal static int etq(CWinThread* thread) => *(int*)((byte*)thread + 52);

    /// <summary>
    /// CWinThread::Delete: the thread handle at 44 is closed.
    /// </summary>
    internal static void etl(CWinThread* thread) => *(int*)((byte*)thread + 44) = 0;

    internal static CRuntimeClass* etw() => winThreadClass != null ? winThreadClass : (winThreadClass = (CRuntimeClass*)@new((uint)sizeof(CRuntimeClass)));

    internal static CRuntimeClass* epo() => basePageClass != null ? basePageClass : (basePageClass = (CRuntimeClass*)@new((uint)sizeof(CRuntimeClass)));

    /// <summary>
    /// CWinApp's destructor: its flag word at 172 is cleared.
    /// </summary>
    internal static void DestroyWinApp(CWinApp* app) => *(int*)((byte*)app + 172) = 0;

    /// <summary>
    /// CWinApp::ProcessWndProcException: -1 fails a WM_CREATE, any other message gets 0.
    /// </summary>
    internal static int WinAppProcessWndProcException(CException* e, tagMSG* msg) => *(uint*)((byte*)msg + 4) == 1u ? -1 : 0;

    /// <summary>
    /// CMap::RemoveAll once the count is zero: the hash table (at 4, size at 8) and the free list go.
    /// </summary>
    private static void RemoveAllAssoc(void* map)
    {
        uint* fields = (uint*)map;
        if (fields[1] != 0)
            delete((void*)fields[1], fields[2] * 4);
        fields[1] = 0;
        fields[4] = 0;
    }

    internal static void RemoveAll(ll* map) => RemoveAllAssoc(map);
    internal static void RemoveAll(lu* map) => RemoveAllAssoc(map);
    internal static void RemoveAll(lv* map) => RemoveAllAssoc(map);
}
