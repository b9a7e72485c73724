/*
 * Exercises Module1's native allocators and containers through raw pointers and fixed byte
 * offsets. It checks count limits, 32-byte alignment of big blocks, vector growth and destruction,
 * string moves and comparisons, and how maps free their associations. Objects come from Native.New
 * or Module1.@new, and fields are read back with Native.Int, so every offset written here must
 * match the native layout. Many asserts observe a free indirectly: they expect the next
 * Module1.@new of the same size to return the block that was just released.
 */
using System;
using Xunit;

public unsafe class NativeContainerTests
{
    /// <summary>
    /// Lets one loop drive allocators of different element types; count is an element count and
    /// aligned is passed through as the allocator's third argument.
    /// </summary>
    private delegate void* Allocate(uint count, bool aligned);
    private delegate void Deallocate(void* block, uint count);

    [Fact]
    public void AllocatorsKeepTheirCountLimitsAndAlignBigBlocks()
    {
        // Each tuple holds an allocator, its element size in bytes, its largest allowed count and
        // a matching deallocator. The limit is the largest count whose byte size still fits in 32
        // bits, e.g. 4294967295 / 72 = 59652323 and 4294967295 / 12 = 357913941. Entries with a
        // null deallocator have only their allocation checked.
        var allocators = new (Allocate, uint, uint, Deallocate)[] {
            ((n, a) => Module1.cyu(n, null, a), 72, 59652323, (p, n) => Module1.cys((std.kn*)p, n)),
            ((n, a) => Module1.cyv(n, null, a), 12, 357913941, (p, n) => Module1.cyt((std.kq*)p, n)),
            ((n, a) => Module1.daw(n, null, a), 24, 178956970, (p, n) => Module1.dav((std.cj*)p, n)),
            ((n, a) => Module1.ddw(n, null, a), 12, 357913941, (p, n) => Module1.ddv((std.cz*)p, n)),
            ((n, a) => Module1.cre(n, null, a), 12, 357913941, (p, n) => Module1.crc((RT_Track*)p, n)),
            ((n, a) => Module1.crj(n, null, a), 4, 1073741823, (p, n) => Module1.crd((CWish**)p, n)),
            ((n, a) => Module1.crl(n, null, a), 8, 536870911, (p, n) => Module1.cri((std._Container_proxy*)p, n)),
            ((n, a) => Module1.cuj(n, null, a), 16, 268435455, (p, n) => Module1.cui((std.jn*)p, n)),
            ((n, a) => Module1.crg(n, null, a), 4, 1073741823, null),
            ((n, a) => Module1.crk(n, null, a), 4, 1073741823, null) };
        foreach ((Allocate allocate, uint size, uint limit, Deallocate deallocate) in allocators)
        {
            // A zero count yields null rather than a block.
            Assert.True(allocate(0, true) == null);
            // One element past the limit would overflow the 32-bit byte size, so the allocator is
            // expected to throw instead of wrapping.
            Assert.Throws<InvalidOperationException>(() => allocate(limit + 1, false));
            // One element more than fits in 4096 bytes pushes the request past 4096; for size 72
            // that is 4096 / 72 + 1 = 57 elements, 4104 bytes.
            uint count = 4096 / size + 1;
            byte* block = (byte*)allocate(count, true);
            // The big block starts on a 32-byte boundary, and the word just before it holds the
            // address of the raw allocation.
            Assert.Equal(0u, (uint)block % 32);
            byte* raw = (byte*)*((uint*)block - 1);
            // The gap from raw to aligned holds at least the 4-byte back-pointer and at most 31
            // bytes of padding plus it, so the raw request is payload + 35.
            Assert.InRange((uint)(block - raw), 4u, 35u);
            deallocate?.Invoke(block, count);
            // Freeing must release the raw block, not the aligned address; asking again for count
            // * size + 35 bytes must return raw.
            Assert.True(deallocate == null || Module1.@new(count * size + 35) == raw);
            // Two elements stay under 4096 bytes, so this block is unpadded and its own address is
            // what comes back after the free.
            byte* small = (byte*)allocate(2, true);
            deallocate?.Invoke(small, 2);
            Assert.True(deallocate == null || Module1.@new(2 * size) == small);
        }
    }

    [Fact]
    public void VectorsGrowCopyAnElementFromInsideAndFreeTheirStorage()
    {
        // Both push routines are run the same way. From the second push on, the value passed
        // points into the vector's own buffer, so growth must read it before the old storage goes
        // away.
        foreach (bool useEuy in new[] { false, true })
        {
            std.ip* vector = Native.New<std.ip>();
            CWish* first = (CWish*)0x1234;
            for (int i = 0; i < 3; i++)
            {
                // Dereferencing the vector's first word gives the address of element 0 inside its
                // current buffer.
                CWish** value = i == 0 ? &first : (CWish**)*(uint*)vector;
                if (useEuy) Module1.euy(vector, value); else Module1.cqc(vector, value);
            }
            uint* items = (uint*)*(uint*)vector;
            Assert.Equal(new uint[] { 0x1234, 0x1234, 0x1234 }, new[] { items[0], items[1], items[2] });
            // Three pushes of 4-byte pointers put the word at offset 4 exactly 12 bytes past the
            // word at offset 0.
            Assert.Equal(12, Native.Int(vector, 4) - Native.Int(vector, 0));
            Module1.cqj(vector);
            // The second call runs on a vector already emptied by the first and must still leave
            // all three words zero.
            Module1.cqj(vector);
            Assert.Equal(new[] { 0, 0, 0 }, new[] { Native.Int(vector, 0), Native.Int(vector, 4), Native.Int(vector, 8) });
        }

        // The vector is assembled by hand over room for four 12-byte tracks, 48 bytes in all. The
        // words at offsets 0, 4 and 8 are set 0, 2 and 4 elements into that storage.
        std.io* tracks = Native.New<std.io>();
        RT_Track* storage = Module1.cre(4, null, false);
        Module1.SetCString((ATL.af*)storage, "kept until destroyed");
        Native.SetInt(tracks, 0, (int)storage);
        Native.SetInt(tracks, 4, (int)(storage + 2));
        Native.SetInt(tracks, 8, (int)(storage + 4));
        Module1.cqd(tracks);
        // After cqd the word at 4 is back at the start and the first track's leading word is zero,
        // but the storage is still held.
        Assert.Equal(new[] { (int)storage, (int)storage }, new[] { Native.Int(tracks, 0), Native.Int(tracks, 4) });
        Assert.Equal(0, Native.Int(storage, 0));
        Module1.cqm(tracks);
        Assert.Equal(0, Native.Int(tracks, 8));
        // Once cqm has run, the word at 8 is zero and a new 48-byte request returns the old
        // storage.
        Assert.True(Module1.@new(48) == storage);

        // text has room for two 24-byte strings. The words at 4 and 8 are set one and two slots
        // on, and the string in the first slot is longer than 15 characters, so it lives on the
        // heap.
        std.kt* strings = Native.New<std.kt>(), moved = Native.New<std.kt>();
        std.cj* text = Module1.daw(2, null, false);
        Module1.AssignString(text, (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi("a string longer than fifteen"));
        Native.SetInt(strings, 0, (int)text);
        Native.SetInt(strings, 4, (int)text + 24);
        Native.SetInt(strings, 8, (int)text + 48);
        Module1.daq(moved, strings);
        // Moving leaves the source's first word zero and hands the same buffer pointer to moved.
        Assert.Equal(new[] { 0, (int)text }, new[] { Native.Int(strings, 0), Native.Int(moved, 0) });
        Module1.dap(moved);
        // After dap the capacity word at offset 20 of the string is back at 15, the inline
        // capacity, and the 48-byte block is free for reuse.
        Assert.Equal(new[] { 0, 15 }, new[] { Native.Int(moved, 0), Native.Int(text, 20) });
        Assert.True(Module1.@new(48) == text);
    }

    [Fact]
    public void DequesListsAndRotation()
    {
        std.ir* deque = Native.New<std.ir>();
        Native.SetInt(deque, 12, 5);
        Native.SetInt(deque, 16, 2);
        // With 5 and 2 at offsets 12 and 16, one call gives 6 and 1; a second call, bringing 16 to
        // zero, also resets 12 to 0.
        Module1.cqr(deque);
        Assert.Equal(new[] { 6, 1 }, new[] { Native.Int(deque, 12), Native.Int(deque, 16) });
        Module1.cqr(deque);
        Assert.Equal(new[] { 0, 0 }, new[] { Native.Int(deque, 12), Native.Int(deque, 16) });
        Native.SetInt(deque, 12, 5);
        Native.SetInt(deque, 16, 2);
        // cqx leaves offset 12 at 5 while a count remains, and sets it to 0 once the count runs
        // out.
        Module1.cqx(deque);
        Assert.Equal(5, Native.Int(deque, 12));
        Module1.cqx(deque);
        Assert.Equal(0, Native.Int(deque, 12));

        std.jo* list = Module1.cuc(Native.New<std.jo>(), null);
        int head = Native.Int(list, 0);
        // A fresh list's head node links to itself through both of its first two words.
        Assert.Equal(new[] { head, head }, new[] { Native.Int((void*)head, 0), Native.Int((void*)head, 4) });

        RT_Track* tracks = Module1.cre(5, null, false);
        for (int i = 0; i < 5; i++)
            Native.SetInt(tracks + i, 0, i);
        // Rotating [0,1,2,3,4] around index 2 brings 2,3,4 to the front. The returned pointer is
        // index 5 - 2 = 3, where the old first element ends up.
        Assert.True(Module1.crp(tracks, tracks + 2, tracks + 5, default) == tracks + 3);
        Assert.Equal(new[] { 2, 3, 4, 0, 1 }, new[] { Native.Int(tracks, 0), Native.Int(tracks + 1, 0), Native.Int(tracks + 2, 0), Native.Int(tracks + 3, 0), Native.Int(tracks + 4, 0) });
    }

    /// <summary>
    /// Reads a wide string's layout: the word at 20 is its capacity, so below 8 the characters sit
    /// inline at the start, otherwise the first word points to them; the word at 16 is the length.
    /// </summary>
    private static string Wide(std.cs* s) => new string(*(uint*)((byte*)s + 20) < 8 ? (char*)s : (char*)*(uint*)s, 0, Native.Int(s, 16));

    [Fact]
    public void StringsAssignMoveAndCompare()
    {
        std.cs* inline = Native.New<std.cs>(), heap = Native.New<std.cs>(), target = Native.New<std.cs>();
        // "abc" fits in the inline buffer of 7 characters, while the 32-character text needs a
        // heap buffer.
        fixed (char* shortText = "abc", longText = "a wide string of more than seven")
        {
            Module1.AssignWideString(inline, shortText);
            Module1.AssignWideString(heap, longText);
            Assert.Equal(new[] { "abc", "a wide string of more than seven" }, new[] { Wide(inline), Wide(heap) });
            // Over one character 'a' equals 'a', giving 0; over two, 'b' beats ' ', giving 1; ' '
            // against 'a' gives -1.
            Assert.Equal(new[] { 0, 1, -1 }, new[] { Module1.CompareChars(shortText, longText, 1), Module1.CompareChars(shortText, longText, 2), Module1.CompareChars(longText + 1, shortText, 1) });
        }
        // The heap pointer is saved to show that the move hands over the buffer rather than
        // copying the text.
        uint heapBuffer = *(uint*)heap;
        Module1.MoveConstructWideString(target, inline);
        // Moving from an inline string copies its characters and leaves the source empty.
        Assert.Equal(new[] { "abc", "" }, new[] { Wide(target), Wide(inline) });
        Module1.MoveWideString(target, heap);
        Assert.Equal(new[] { "a wide string of more than seven", "" }, new[] { Wide(target), Wide(heap) });
        Assert.Equal(heapBuffer, *(uint*)target);
        Module1.AssignWideString(inline, target);
        // Assigning a string to itself must leave its text intact.
        Module1.AssignWideString(inline, inline);
        Assert.Equal("a wide string of more than seven", Wide(inline));

        TrackChange* change = Native.New<TrackChange>(), copy = Native.New<TrackChange>();
        Module1.SetCString((ATL.af*)((byte*)change + 8), "station");
        Native.SetInt(change, 12, 9);
        Module1.AssignString((std.cj*)((byte*)change + 40), (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi("path"));
        Module1.CopyTrackChange(copy, change);
        // The copy carries the CString at offset 8, the int at 12 and the string at 40.
        Assert.Equal(new object[] { "station", 9, "path" }, new object[] { Native.Text((byte*)copy + 8), Native.Int(copy, 12), new string((sbyte*)copy + 40) });

        ATL.af* a = Native.CString("same");
        char* same = Module1.GetString((ATL.ah*)Native.CString("same")), other = Module1.GetString((ATL.ah*)Native.CString("other"));
        // Returns 1 for equal text and 0 otherwise; a null element pointer throws
        // ArgumentException, as does a null first operand of the uint form.
        Assert.Equal(new[] { 1, 0 }, new[] { Module1.CompareElementsEqual(a, &same), Module1.CompareElementsEqual(a, &other) });
        Assert.Throws<ArgumentException>(() => Module1.CompareElementsEqual(a, null));
        uint* one = (uint*)Native.New<uint>(), two = (uint*)Native.New<uint>();
        *one = 1;
        *two = 2;
        Assert.Equal(new[] { 1, 0 }, new[] { Module1.CompareElementsEqual(one, one), Module1.CompareElementsEqual(one, two) });
        Assert.Throws<ArgumentException>(() => Module1.CompareElementsEqual(null, one));
    }

    private delegate void FreeAssoc(void* map, void* assoc);

    [Fact]
    public void FreedAssociationsGoOnTheFreeListAndTheLastEmptiesTheMap()
    {
        var forms = new FreeAssoc[] {
            (m, a) => Module1.FreeAssoc((ll*)m, (ll.CAssoc*)a), (m, a) => Module1.FreeAssoc((lu*)m, (lu.CAssoc*)a),
            (m, a) => Module1.FreeAssoc((lv*)m, (lv.CAssoc*)a), (m, a) => Module1.FreeAssoc((hc*)m, (hc.CAssoc*)a) };
        foreach (FreeAssoc free in forms)
        {
            // The map gets a 17-slot table at word 4, size 17 at word 8 and count 2 at word 12.
            // Marker words at map 20 and block 12 must survive the frees, and the associations sit
            // at block and block + 24.
            byte* map = (byte*)Module1.@new(24), block = (byte*)Module1.@new(36);
            Native.SetInt(map, 4, (int)Module1.@new(17 * 4));
            Native.SetInt(map, 8, 17);
            Native.SetInt(map, 12, 2);
            Native.SetInt(map, 20, 0x7777);
            Native.SetInt(block, 12, 0x5555);
            free(map, block);
            // The first free drops the count to 1 and makes word 16 point at the association. The
            // association's link at 8 takes the old head, zero.
            Assert.Equal(new[] { 1, (int)block, 0, 0x7777, 0x5555 }, new[] { Native.Int(map, 12), Native.Int(map, 16), Native.Int(block, 8), Native.Int(map, 20), Native.Int(block, 12) });
            free(map, block + 24);
            // The last free drops the count to 0 and links the second association to the first
            // through the word at block + 32. The map then reads zero at 16 and 4.
            Assert.Equal(new[] { 0, 0, 0, (int)block }, new[] { Native.Int(map, 12), Native.Int(map, 16), Native.Int(map, 4), Native.Int(block, 32) });
        }
    }
}
