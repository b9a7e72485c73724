// Stand-in of the C runtime that the native code links: the heap behind operator new/delete,
// memmove, the managed atexit list and the invalid-parameter handler. The heap is one mapping
// below 2 GiB, so every native pointer fits the 4-byte slots the code keeps them in.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    private const uint HeapSize = 256u << 20;
    private static readonly object heapLock = new object();
    private static byte* heapBase, heapTop;
    private static readonly Dictionary<uint, Stack<IntPtr>> freeBlocks = new Dictionary<uint, Stack<IntPtr>>();

    [DllImport("libc", SetLastError = true)]
    private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    private static void MapHeap()
    {
        // PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE, with a low hint.
        IntPtr p = mmap(new IntPtr(0x10000000), new UIntPtr(HeapSize), 3, 0x4022, -1, IntPtr.Zero);
        if (p == new IntPtr(-1) || (ulong)p.ToInt64() + HeapSize > 0x80000000UL)
            throw new OutOfMemoryException("the native heap could not be mapped below 2 GiB (got 0x" + p.ToInt64().ToString("x") + ")");
        heapBase = heapTop = (byte*)p;
    }

    // The size a block takes: new and delete must agree on it, since freed blocks are kept by size.
    private static uint BlockSize(uint size) => (Math.Max(size, 1u) + 7u) & ~7u;

    /// <summary>
    /// Blocks are 8-byte aligned and come back zeroed; a freed block is reused for the same size.
    /// </summary>
    internal static void* @new(uint size)
    {
        uint rounded = BlockSize(size);
        lock (heapLock)
        {
            if (heapBase == null)
                MapHeap();
            Stack<IntPtr> reuse;
            if (freeBlocks.TryGetValue(rounded, out reuse) && reuse.Count > 0)
            {
                byte* block = (byte*)reuse.Pop();
                for (uint i = 0; i < rounded; i++)
                    block[i] = 0;
                return block;
            }
            if (heapTop + rounded > heapBase + HeapSize)
                throw new OutOfMemoryException("native heap exhausted");
            byte* fresh = heapTop;
            heapTop += rounded;
            return fresh;
        }
    }

    internal static void delete(void* block, uint size)
    {
        if (block == null)
            return;
        uint rounded = BlockSize(size);
        lock (heapLock)
        {
            Stack<IntPtr> reuse;
            if (!freeBlocks.TryGetValue(rounded, out reuse))
                freeBlocks[rounded] = reuse = new Stack<IntPtr>();
            reuse.Push((IntPtr)block);
        }
    }

    internal static void* memmove(void* dst, void* src, uint count)
    {
        Buffer.MemoryCopy(src, dst, count, count);
        return dst;
    }

    /// <summary>
    /// The managed atexit: the function runs when the module is unloaded or the process exits.
    /// </summary>
    internal static int _atexit_m(delegate*<void> function)
    {
        IntPtr target = (IntPtr)function;
        TormeraComponents.Vc90.ModuleUninitializer._ModuleUninitializer.AddHandler((s, e) => ((delegate*<void>)target)());
        return 0;
    }

    internal static void _invalid_parameter_noinfo_noreturn()
    {
        throw new InvalidOperationException("invalid parameter");
    }
}
