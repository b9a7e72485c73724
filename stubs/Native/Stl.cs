// Stand-in of the MSVC standard library (32-bit layouts) and of boost's shared_count release,
// as the native code links them. std::string / std::wstring: buffer or heap pointer at 0, size
// at 16, capacity at 20; short strings stay inline (capacity < 16 narrow, < 8 wide).
using System;

internal unsafe partial class Module1
{
    internal const uint npos = 0xFFFFFFFF;

    internal static void eev() => throw new InvalidOperationException("length error");

    private static byte* StringData(void* s, int width)
    {
        uint capacity = *(uint*)((byte*)s + 20);
        return capacity < 16u / (uint)width ? (byte*)s : (byte*)*(uint*)s;
    }

    private static byte[] StringBytes(void* s, int width)
    {
        byte[] bytes = new byte[*(uint*)((byte*)s + 16) * width];
        if (bytes.Length > 0)
            System.Runtime.InteropServices.Marshal.Copy((IntPtr)StringData(s, width), bytes, 0, bytes.Length);
        return bytes;
    }

    /// <summary>
    /// Sets the content, growing the buffer as MSVC does: the length with the low bits set, at
    /// least one and a half times the old capacity.
    /// </summary>
    private static void SetString(void* s, byte[] content, int width)
    {
        uint inlineCapacity = 16u / (uint)width - 1u;
        uint capacity = Math.Max(*(uint*)((byte*)s + 20), inlineCapacity);
        uint length = (uint)(content.Length / width);
        if (length > capacity)
        {
            uint grown = Math.Max(length | inlineCapacity, capacity + capacity / 2);
            byte* buffer = (byte*)@new((grown + 1) * (uint)width);
            if (capacity > inlineCapacity)
                delete(StringData(s, width), (capacity + 1) * (uint)width);
            *(uint*)s = (uint)buffer;
            capacity = grown;
        }
        *(uint*)((byte*)s + 20) = capacity;
        byte* data = StringData(s, width);
        System.Runtime.InteropServices.Marshal.Copy(content, 0, (IntPtr)data, content.Length);
        for (int i = 0; i < width; i++)
            data[content.Length + i] = 0;
        *(uint*)((byte*)s + 16) = length;
    }

    private static int Replace(void* s, uint pos, uint count, byte* text, uint length, int width)
    {
        byte[] old = StringBytes(s, width);
        uint size = (uint)old.Length / (uint)width;
        if (pos > size)
            throw new ArgumentOutOfRangeException(nameof(pos), "invalid string position");
        count = Math.Min(count, size - pos);
        byte[] content = new byte[(size - count + length) * width];
        Array.Copy(old, 0, content, 0, pos * width);
        if (length > 0)
            System.Runtime.InteropServices.Marshal.Copy((IntPtr)text, content, (int)pos * width, (int)length * width);
        Array.Copy(old, (pos + count) * width, content, (pos + length) * width, (size - pos - count) * width);
        SetString(s, content, width);
        return (int)s;
    }

    private static void Tidy(void* s, bool built, uint newSize, int width)
    {
        uint inlineCapacity = 16u / (uint)width - 1u;
        uint capacity = *(uint*)((byte*)s + 20);
        if (built && capacity > inlineCapacity)
        {
            byte* heap = (byte*)*(uint*)s;
            if (newSize > 0)
                Buffer.MemoryCopy(heap, s, 16, newSize * width);
            delete(heap, (capacity + 1) * (uint)width);
        }
        *(uint*)((byte*)s + 20) = inlineCapacity;
        *(uint*)((byte*)s + 16) = newSize;
        for (int i = 0; i < width; i++)
            ((byte*)s)[newSize * width + i] = 0;
    }

    internal static std.cs* AssignWideString(std.cs* s, std.cs* right, uint pos, uint count)
    {
        uint size = *(uint*)((byte*)right + 16);
        if (pos > size)
            throw new ArgumentOutOfRangeException(nameof(pos), "invalid string position");
        Replace(s, 0, npos, StringData(right, 2) + pos * 2, Math.Min(count, size - pos), 2);
        return s;
    }

    internal static void TidyWideString(std.cs* s, bool built, uint newSize) => Tidy(s, built, newSize, 2);

    internal static void TidyString(std.cj* s, bool built, uint newSize) => Tidy(s, built, newSize, 1);

    internal static std.cj* AssignString(std.cj* s, std.cj* right)
    {
        if (s != right)
            Replace(s, 0, npos, StringData(right, 1), *(uint*)((byte*)right + 16), 1);
        return s;
    }

    internal static int ReplaceWideString(std.cs* s, uint pos, uint count, char* text, uint length) => Replace(s, pos, count, (byte*)text, length, 2);

    internal static int ReplaceString(std.cj* s, uint pos, uint count, sbyte* text, uint length) => Replace(s, pos, count, (byte*)text, length, 1);

    /// <summary>
    /// Destroys the ostream part: its stream buffer pointer is dropped.
    /// </summary>
    internal static void coh(std.hs* stream) => *(uint*)stream = 0;

    /// <summary>
    /// Destroys the ios_base part: its state word is cleared.
    /// </summary>
    internal static void egz(std.gw* ios) => *(uint*)ios = 0;

    /// <summary>
    /// Sentry destructor: the stream it guarded is let go.
    /// </summary>
    internal static void cza(std.gx._Sentry_base* sentry) => *(uint*)sentry = 0;

    /// <summary>
    /// Makes room for count more pointers in a vector of CWish*: one and a half times the
    /// capacity, at least what is asked.
    /// </summary>
    internal static void cqk(std.ip* vector, uint count)
    {
        uint first = *(uint*)vector;
        uint size = (*(uint*)((byte*)vector + 4) - first) / 4;
        uint capacity = (*(uint*)((byte*)vector + 8) - first) / 4;
        if (capacity - size >= count)
            return;
        if (1073741823u - size < count)
            eev();
        uint grown = Math.Max(size + count, capacity + capacity / 2);
        CWish** buffer = crj(grown, null, true);
        if (size > 0)
            Buffer.MemoryCopy((void*)first, buffer, size * 4, size * 4);
        if (first != 0)
            crd((CWish**)first, capacity);
        *(uint*)vector = (uint)buffer;
        *(uint*)((byte*)vector + 4) = (uint)buffer + size * 4;
        *(uint*)((byte*)vector + 8) = (uint)buffer + grown * 4;
    }

    /// <summary>
    /// Copies [first, last) into raw storage at dest; returns the end of the copies.
    /// </summary>
    internal static RT_Track* cru(RT_Track* first, RT_Track* last, RT_Track* dest, std.it* al, int unused, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; first != last; first++, dest++)
        {
            *dest = default(RT_Track);
            crn(dest, first);
        }
        return dest;
    }

    internal static void crx(RT_Track* left, RT_Track* right)
    {
        RT_Track swap = *left;
        *left = *right;
        *right = swap;
    }

    /// <summary>
    /// Buys a list node; a missing next or previous node links the node to itself.
    /// </summary>
    internal static std.jn* cug(std.jo* list, int next, int prev)
    {
        std.jn* node = cuj(1, null, false);
        *(int*)node = next != 0 ? next : (int)node;
        *(int*)((byte*)node + 4) = prev != 0 ? prev : (int)node;
        return node;
    }

    /// <summary>
    /// Gives back storage from the allocators: blocks of 4096 bytes or more were moved up to a
    /// 32-byte boundary with the raw pointer stored just below.
    /// </summary>
    private static void Deallocate(void* block, uint count, uint elementSize)
    {
        uint size = count * elementSize;
        if (size >= 4096u)
            delete((void*)*((uint*)block - 1), size + 35u);
        else
            delete(block, size);
    }

    internal static void crc(RT_Track* block, uint count) => Deallocate(block, count, 12);
    internal static void crd(CWish** block, uint count) => Deallocate(block, count, 4);
    internal static void cri(std._Container_proxy* block, uint count) => Deallocate(block, count, 8);
    internal static void cui(std.jn* block, uint count) => Deallocate(block, count, 16);
    internal static void cys(std.kn* block, uint count) => Deallocate(block, count, 72);
    internal static void cyt(std.kq* block, uint count) => Deallocate(block, count, 12);
    internal static void dav(std.cj* block, uint count) => Deallocate(block, count, 24);
    internal static void ddv(std.cz* block, uint count) => Deallocate(block, count, 12);

    /// <summary>
    /// boost's shared_count release: the use count at 4 drops; at zero the weak count at 8 drops,
    /// and at zero the 12-byte count block is freed.
    /// </summary>
    internal static void ReleaseSharedCount(int countBlock)
    {
        int* counts = (int*)countBlock;
        if (--counts[1] == 0 && --counts[2] == 0)
            delete(counts, 12);
    }
}
