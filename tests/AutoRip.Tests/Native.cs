using System;
using System.Reflection;
using System.Reflection.Emit;
using AutoRip;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helpers: native strings and blocks, and the native parts a bridge made.
/// </summary>
static unsafe class Native
{
    public static T* New<T>() where T : unmanaged => (T*)Module1.@new((uint)sizeof(T));

    public static ATL.af* CString(string value)
    {
        ATL.af* s = New<ATL.af>();
        Module1.SetCString(s, value);
        return s;
    }

    public static string Text(void* cstring) => new string(Module1.GetString((ATL.ah*)cstring));

    /// <summary>
    /// Reads a private pointer field; Mono's FieldInfo.GetValue cannot box pointers.
    /// </summary>
    public static T* Field<T>(object owner, string name) where T : unmanaged
    {
        FieldInfo field = owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        var read = new DynamicMethod("read", typeof(IntPtr), new[] { typeof(object) }, typeof(Native).Module, true);
        ILGenerator il = read.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Castclass, field.DeclaringType);
        il.Emit(OpCodes.Ldfld, field);
        il.Emit(OpCodes.Ret);
        return (T*)(IntPtr)read.Invoke(null, new[] { owner });
    }

    public static byte[] Bytes(void* p, int count)
    {
        var bytes = new byte[count];
        System.Runtime.InteropServices.Marshal.Copy((IntPtr)p, bytes, 0, count);
        return bytes;
    }

    public static int Int(void* p, int offset) => *(int*)((byte*)p + offset);

    public static void SetInt(void* p, int offset, int value) => *(int*)((byte*)p + offset) = value;

    /// <summary>
    /// A bridge over a new host, with the host's log cleared.
    /// </summary>
    public static RadioBussinessLogic Bridge(out HostInterfaces host)
    {
        host = new HostInterfaces();
        var bridge = new RadioBussinessLogic(host);
        HostLog.Lines.Clear();
        return bridge;
    }

    /// <summary>
    /// Adds a download to the radio rip manager's list (head 52, tail 56, count 60).
    /// </summary>
    public static void AddDownload(CRadioRipManager* manager, int id)
    {
        int* node = (int*)Module1.@new(12);
        node[2] = id;
        node[1] = Int(manager, 56);
        if (node[1] != 0) *(int*)node[1] = (int)node; else SetInt(manager, 52, (int)node);
        SetInt(manager, 56, (int)node);
        SetInt(manager, 60, Int(manager, 60) + 1);
    }
}
