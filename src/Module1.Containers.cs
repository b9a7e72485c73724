/*
 * Helpers that work on native objects by reading and writing fields at fixed byte offsets. They
 * cover station dialog checks, observer bitrate and AAC settings, pointer vectors and 12-byte
 * RT_Track vectors (first, last and end pointers at offsets 0, 4 and 8), deque counters, sized
 * allocators, GCHandle slots holding managed objects, the radio rip manager's internet media
 * state, and MFC-style archive serialization. In the radio rip manager, the byte flag at offset 80
 * is set and cleared by OnInternetMediaStarted and OnInternetMediaStopped. UpdateActionStatuses
 * reads that flag to enable the actions held in the GCHandle slots at 40 and 44. Those slots must
 * be made by AllocActionHandle and filled by SetAction before GetAction returns anything but null.
 * The vector helpers share one layout, so growth, clearing and release all use the same three
 * pointers.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// A null psh leaves the dialog as it is. Otherwise the string at the start of psh goes to the
    /// dialog field at 464 and the int at psh + 4 goes to the field at 472.
    /// </summary>
    internal static unsafe void SetStation(
                                    CDlgStation* dialog,
                                    CShoutcastItem* psh)
    {
        if (psh != null)
        {
            // The string is assigned before the int copied from psh + 4. Both are stored before
            // UpdateData so the refresh sees the new station.
            AssignCString((ATL.af*)((byte*)dialog + 464), (ATL.af*)psh);
            *(int*)((byte*)dialog + 472) = *(int*)((byte*)psh + 4);
            UpdateData((CWnd*)dialog, 0);
        }
    }
    /// <summary>
    /// Recomputes the text at offset 468 and the enabled state of control 1 each time it runs, so
    /// both cno and cnp can call it after any change.
    /// </summary>
    internal static unsafe void ValidateStation(
                                   CDlgStation* dialog)
    {
        // Clearing first means the text stays empty unless the check below fails.
        EmptyCString((ATL.ah*)((byte*)dialog + 468));
        // The handle is read from 32 bytes into the member at offset 168, and the message below is
        // sent to that window.
        HWND__* comboWindow = (HWND__*)*(int*)((byte*)dialog + 168 + 32);
        // A reply of -1 to message 327 loads string resource 5056 into the text field. Any other
        // reply leaves the text empty.
        if (SendMessageW(comboWindow, 327U, 0U, 0) == -1)
        {
            LoadString((ATL.af*)((byte*)dialog + 468), 5056U);
        }
        int enable;
        // Control 1 is enabled only when the int at offset 480 is nonzero. This does not depend on
        // the message result above.
        if (*(int*)((byte*)dialog + 480) == 0)
        {
            enable = 0;
        }
        else
        {
            enable = 1;
        }
        EnableWindow(GetDlgItem((CWnd*)dialog, 1), enable);
        // UpdateData with 0 copies the dialog's fields, including the text just set at 468, out to
        // its controls.
        UpdateData((CWnd*)dialog, 0);
    }
    /// <summary>
    /// Forwards to ValidateStation so the text and the button state are recomputed.
    /// </summary>
    internal static unsafe void cno(CDlgStation* dialog)
    {
        ValidateStation(dialog);
    }
    /// <summary>
    /// Forwards to ValidateStation in the same way as cno.
    /// </summary>
    internal static unsafe void cnp(CDlgStation* dialog)
    {
        ValidateStation(dialog);
    }
    /// <summary>
    /// Both calls get the member 80 bytes into stream: coh receives it as std.hs, then egz receives
    /// it as std.gw.
    /// </summary>
    internal static unsafe void cod(std.hs* stream)
    {
        coh((std.hs*)((byte*)stream + 80));
        egz((std.gw*)((byte*)stream + 80));
    }
    /// <summary>
    /// Measures the NUL-terminated string and hands it to ReplaceString. An empty
    /// string gives length 0 without scanning. Example: "abc" ends 3 bytes past _Ptr, so length is
    /// 3.
    /// </summary>
    internal static unsafe int AssignString(std.cj* text, sbyte* _Ptr)
    {
        uint length;
        if (*_Ptr == 0)
        {
            length = 0U;
        }
        else
        {
            sbyte* current = _Ptr;
            while (*current != 0)
            {
                current = current + 1;
            }
            // The pointer difference is the byte count up to, but not including, the terminator.
            length = (uint)(int)(current - _Ptr);
        }
        // ReplaceString gets position 0, the int at text + 16 as its second count, and the
        // measured length. Its result is returned unchanged.
        int result = ReplaceString(text, 0U, (uint)*(int*)((byte*)text + 16), _Ptr, length);
        return result;
    }
    internal static unsafe void AssertValidWishId(
                                                  ATL.af* wishUid)
    {
    }
    /// <summary>
    /// Returns true only for errorId 15, 16 or 17. Every other value, including 0 and negative
    /// ones, gives false.
    /// </summary>
    internal static unsafe bool cpd(
                                   int errorId)
    {
        int matches;
        if (errorId != 15 && errorId != 16 && errorId != 17)
        {
            matches = 0;
        }
        else
        {
            matches = 1;
        }
        bool result = matches != 0;
        return result;
    }
    /// <summary>
    /// Polls the handle at offset 228 with a zero timeout, so it never blocks.
    /// </summary>
    internal static unsafe bool IsObserverRunning(
                                   CObserver* observer)
    {
        bool signaled;
        // WaitForSingleObject returns 0 only when the object is signaled, and that gives true. A
        // timeout or a failure code gives false.
        if (0U == WaitForSingleObject(*(int*)((byte*)observer + 228), 0U))
        {
            signaled = true;
        }
        else
        {
            signaled = false;
        }
        return signaled;
    }
    /// <summary>
    /// The four bitrate setters each store iBitrate in their own int slot (248, 252, 256 and 260)
    /// as given. The cast keeps the bit pattern, so 4294967295 is held as -1.
    /// </summary>
    internal static unsafe void SetMp3MinBitrate(
                                   CObserver* observer,
                                   uint iBitrate)
    {
        *(int*)((byte*)observer + 248) = (int)iBitrate;
    }
    internal static unsafe void SetMp3MaxBitrate(
                                   CObserver* observer,
                                   uint iBitrate)
    {
        *(int*)((byte*)observer + 252) = (int)iBitrate;
    }
    internal static unsafe void SetAacMinBitrate(
                                   CObserver* observer,
                                   uint iBitrate)
    {
        *(int*)((byte*)observer + 256) = (int)iBitrate;
    }
    internal static unsafe void SetAacMaxBitrate(
                                   CObserver* observer,
                                   uint iBitrate)
    {
        *(int*)((byte*)observer + 260) = (int)iBitrate;
    }
    /// <summary>
    /// The byte at offset 264 is the same flag IsAacEnabled reads. Any nonzero byte reads back as
    /// true.
    /// </summary>
    internal static unsafe void SetAacEnabled(
                                   CObserver* observer,
                                   bool bEnable)
    {
        *(bool*)((byte*)observer + 264) = bEnable;
    }
    internal static unsafe bool IsAacEnabled(
                                   CObserver* observer)
    {
        bool result = *(byte*)((byte*)observer + 264) != 0;
        return result;
    }
    /// <summary>
    /// Appends *_Val to a vector of CWish pointers. When _Val points into the vector's own live
    /// elements, only its index is kept, and the element is re-read at that index after cqk runs,
    /// whatever cqk does to the buffer.
    /// </summary>
    internal static unsafe void cqc(
                                   std.ip* vector,
                                   CWish** _Val)
    {
        int inside;
        // _Val counts as inside when first <= _Val < last. An address equal to last or beyond it
        // is treated as outside.
        if (!((uint)_Val >= (uint)*(int*)((byte*)vector + 4)) && !((uint)*(int*)vector > (uint)_Val))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }
        if ((byte)inside != 0)
        {
            // The byte distance shifted right by 2 is the element index. For example, _Val = first
            // + 8 gives index 2.
            uint index = (uint)((int)_Val - *(int*)vector >> 2);
            // When last equals end there is no spare slot, so cqk is called with 1 before anything
            // is written.
            if (*(int*)((byte*)vector + 4) == *(int*)((byte*)vector + 8))
            {
                cqk(vector, 1U);
            }
            CWish** source = (CWish**)(*(int*)vector + (int)(index * 4U));
            CWish** slot = (CWish**)*(int*)((byte*)vector + 4);
            // The value goes into the slot at last, and last then advances by one 4-byte element.
            if (slot != null)
            {
                *(int*)slot = *(int*)source;
            }
            *(int*)((byte*)vector + 4) = *(int*)((byte*)vector + 4) + 4;
        }
        else
        {
            if (*(int*)((byte*)vector + 4) == *(int*)((byte*)vector + 8))
            {
                cqk(vector, 1U);
            }
            CWish** slot = (CWish**)*(int*)((byte*)vector + 4);
            if (slot != null)
            {
                *(int*)slot = *(int*)_Val;
            }
            *(int*)((byte*)vector + 4) = *(int*)((byte*)vector + 4) + 4;
        }
    }
    /// <summary>
    /// Same append as cqc, step for step, including the index re-read when _Val points into the
    /// vector.
    /// </summary>
    internal static unsafe void euy(
                                   std.ip* vector,
                                   CWish** _Val)
    {
        int inside;
        if (!((uint)_Val >= (uint)*(int*)((byte*)vector + 4)) && !((uint)*(int*)vector > (uint)_Val))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }
        if ((byte)inside != 0)
        {
            uint index = (uint)((int)_Val - *(int*)vector >> 2);
            if (*(int*)((byte*)vector + 4) == *(int*)((byte*)vector + 8))
            {
                cqk(vector, 1U);
            }
            CWish** source = (CWish**)(*(int*)vector + (int)(index * 4U));
            CWish** slot = (CWish**)*(int*)((byte*)vector + 4);
            if (slot != null)
            {
                *(int*)slot = *(int*)source;
            }
            *(int*)((byte*)vector + 4) = *(int*)((byte*)vector + 4) + 4;
        }
        else
        {
            if (*(int*)((byte*)vector + 4) == *(int*)((byte*)vector + 8))
            {
                cqk(vector, 1U);
            }
            CWish** slot = (CWish**)*(int*)((byte*)vector + 4);
            if (slot != null)
            {
                *(int*)slot = *(int*)_Val;
            }
            *(int*)((byte*)vector + 4) = *(int*)((byte*)vector + 4) + 4;
        }
    }
    /// <summary>
    /// Runs DestroyRtTrack on each 12-byte RT_Track from first up to last, then sets last back to
    /// first. The end pointer and the buffer are not touched, so the capacity is kept. An empty
    /// vector only has last reset.
    /// </summary>
    internal static unsafe void cqd(
                                   std.io* vector)
    {
        RT_Track* last = (RT_Track*)*(int*)((byte*)vector + 4);
        RT_Track* first = (RT_Track*)*(int*)vector;
        for (RT_Track* track = first; track != last; track = (RT_Track*)((byte*)track + 12))
        {
            DestroyRtTrack(track, 0U);
        }
        *(int*)((byte*)vector + 4) = *(int*)vector;
    }
    /// <summary>
    /// Writes the vector's last pointer (offset 4) into the caller's iterator and returns that same
    /// iterator. The std.iq overload below does the same.
    /// </summary>
    internal static unsafe std.ie* cqf(
                                  std.io* vector,
                                  std.ie* iterator)
    {
        *(int*)iterator = *(int*)((byte*)vector + 4);
        std.ie* result = iterator;
        return result;
    }
    internal static unsafe std.iq* cqf(
                                  std.io* vector,
                                  std.iq* iterator)
    {
        *(int*)iterator = *(int*)((byte*)vector + 4);
        std.iq* result = iterator;
        return result;
    }
    /// <summary>
    /// Like cqf, but copies the first pointer at offset 0. There is one overload for each iterator
    /// type.
    /// </summary>
    internal static unsafe std.ie* cqg(
                                  std.io* vector,
                                  std.ie* iterator)
    {
        *(int*)iterator = *(int*)vector;
        std.ie* result = iterator;
        return result;
    }
    internal static unsafe std.iq* cqg(
                                  std.io* vector,
                                  std.iq* iterator)
    {
        *(int*)iterator = *(int*)vector;
        std.iq* result = iterator;
        return result;
    }
    /// <summary>
    /// Forwards to cqm, which destroys the elements and releases the buffer.
    /// </summary>
    internal static unsafe void cqi(
                                   std.io* vector)
    {
        cqm(vector);
    }
    /// <summary>
    /// Releases the CWish pointer buffer and zeroes all three pointers. The CWish objects the slots
    /// point to are not touched here.
    /// </summary>
    internal static unsafe void cqj(
                                   std.ip* vector)
    {
        // A null first pointer means there is no buffer, so the vector is left as it is and a
        // second call does nothing.
        if (*(int*)vector != 0)
        {
            // The capacity passed to crd is (end - first) / 4. For example, a 40-byte buffer gives
            // 10 slots.
            uint capacity = (uint)(*(int*)((byte*)vector + 8) - *(int*)vector >> 2);
            CWish** first = (CWish**)*(int*)vector;
            crd(first, capacity);
            *(int*)vector = 0;
            *(int*)((byte*)vector + 4) = 0;
            *(int*)((byte*)vector + 8) = 0;
        }
    }
    /// <summary>
    /// Two iterators are equal when their stored pointers match. Nothing else is compared.
    /// </summary>
    internal static unsafe bool cql(
                                   std.ie* iterator,
                                   std.ie* _Right)
    {
        int equal;
        if (*(int*)iterator == *(int*)_Right)
        {
            equal = 1;
        }
        else
        {
            equal = 0;
        }
        bool result = equal != 0;
        return result;
    }
    /// <summary>
    /// Like cqd, it destroys every element, but then hands the whole buffer to crc and nulls the
    /// three pointers.
    /// </summary>
    internal static unsafe void cqm(
                                   std.io* vector)
    {
        // A null first pointer means there is no storage, so nothing is destroyed or freed.
        if (*(int*)vector != 0)
        {
            RT_Track* last = (RT_Track*)*(int*)((byte*)vector + 4);
            RT_Track* first = (RT_Track*)*(int*)vector;
            for (RT_Track* track = first; track != last; track = (RT_Track*)((byte*)track + 12))
            {
                DestroyRtTrack(track, 0U);
            }
            // The capacity in elements is (end - first) / 12. For example, 120 bytes of storage
            // gives 10.
            uint capacity = (uint)((*(int*)((byte*)vector + 8) - *(int*)vector) / 12);
            RT_Track* storage = (RT_Track*)*(int*)vector;
            crc(storage, capacity);
            *(int*)vector = 0;
            *(int*)((byte*)vector + 4) = 0;
            *(int*)((byte*)vector + 8) = 0;
        }
    }
    /// <summary>
    /// Decrements the count at offset 16. When the count reaches zero, the int at offset 12 is
    /// reset to 0. Otherwise that int moves forward by one.
    /// </summary>
    internal static unsafe void cqr(
                                   std.ir* deque)
    {
        int* size = (int*)((byte*)deque + 16);
        *size = *size - 1;
        if (*size == 0)
        {
            *(int*)((byte*)deque + 12) = 0;
        }
        else
        {
            *(int*)((byte*)deque + 12) = *(int*)((byte*)deque + 12) + 1;
        }
    }
    internal static unsafe void cqs(
                                   std.iw* value)
    {
    }
    internal static unsafe void cqt(
                                   std.ix* value)
    {
    }
    /// <summary>
    /// Passes the proxy pointer stored in owner to cri with 1, then clears owner.
    /// </summary>
    internal static unsafe void cqv(
                                   std.iv* owner)
    {
        std._Container_proxy* proxy = (std._Container_proxy*)*(int*)owner;
        cri(proxy, 1U);
        *(int*)owner = 0;
    }
    /// <summary>
    /// Decrements the count at offset 16 like cqr, but changes the int at offset 12 only when the
    /// count reaches zero, resetting it to 0.
    /// </summary>
    internal static unsafe void cqx(
                                   std.ir* deque)
    {
        int* size = (int*)((byte*)deque + 16);
        *size = *size - 1;
        if (*size == 0)
        {
            *(int*)((byte*)deque + 12) = 0;
        }
    }
    /// <summary>
    /// Returns storage for _Count 12-byte RT_Track elements, or null when _Count is 0.
    /// </summary>
    internal static unsafe RT_Track* cre(
                                        uint _Count,
                                        RT_Track* unused,
                                        bool _Try_aligned_allocation)
    {
        void* memory = null;
        RT_Track* result;
        if (_Count == 0U)
        {
            result = (RT_Track*)memory;
        }
        else
        {
            // 357913941 is the largest count whose product with 12 fits in 32 bits (4294967292),
            // so larger counts go to eev before the multiply.
            if (357913941U < _Count)
            {
                eev();
            }
            uint size = _Count * 12U;
            // Requests of 4096 bytes or more, with _Try_aligned_allocation set, get a 32-byte
            // aligned pointer carved from a larger block.
            if (_Try_aligned_allocation && 4096U <= size)
            {
                // The 35 extra bytes cover the alignment shift plus the 4 bytes that hold the
                // block address below the returned pointer.
                uint paddedSize = size + 35U;
                // If adding 35 wraps past 32 bits, the sum is not above size, and eev is called.
                if (paddedSize <= size)
                {
                    eev();
                }
                uint block = (uint)@new(paddedSize);
                if (block == 0U)
                {
                    _invalid_parameter_noinfo_noreturn();
                }
                // Adding 35 and clearing the low five bits rounds up to a 32-byte boundary that
                // sits 4 to 35 bytes past the block. For example, block 4096 gives 4128. The
                // block's own address is then kept in the 4 bytes just below the returned pointer.
                memory = (void*)(block + 35U & 4294967264U);
                *(int*)((byte*)memory - 4) = (int)block;
            }
            else
            {
                // Smaller requests, or requests without _Try_aligned_allocation, come straight
                // from @new with no stored block address.
                memory = (void*)@new(size);
                if (memory == null)
                {
                    _invalid_parameter_noinfo_noreturn();
                }
            }
            result = (RT_Track*)memory;
        }
        return result;
    }
    /// <summary>
    /// Same scheme as cre, for 4-byte elements. 1073741823 is the largest count whose product with
    /// 4 fits in 32 bits.
    /// </summary>
    internal static unsafe CCommProtocolXMLObj** crg(
                                                    uint _Count,
                                                    CCommProtocolXMLObj** unused,
                                                    bool _Try_aligned_allocation)
    {
        void* memory = null;
        CCommProtocolXMLObj** result;
        if (_Count == 0U)
        {
            result = (CCommProtocolXMLObj**)memory;
        }
        else
        {
            if (1073741823U < _Count)
            {
                eev();
            }
            uint size = _Count * 4U;
            if (_Try_aligned_allocation && 4096U <= size)
            {
                uint paddedSize = size + 35U;
                if (paddedSize <= size)
                {
                    eev();
                }
                uint block = (uint)@new(paddedSize);
                if (block == 0U)
                {
                    _invalid_parameter_noinfo_noreturn();
                }
                memory = (void*)(block + 35U & 4294967264U);
                *(int*)((byte*)memory - 4) = (int)block;
            }
            else
            {
                memory = (void*)@new(size);
                if (memory == null)
                {
                    _invalid_parameter_noinfo_noreturn();
                }
            }
            result = (CCommProtocolXMLObj**)memory;
        }
        return result;
    }
    /// <summary>
    /// Same allocator as crg, for CWish pointer slots, with the same 1073741823 count limit.
    /// </summary>
    internal static unsafe CWish** crj(
                                      uint _Count,
                                      CWish** unused,
                                      bool _Try_aligned_allocation)
    {
        void* memory = null;
        CWish** result;
        if (_Count == 0U)
        {
            result = (CWish**)memory;
        }
        else
        {
            if (1073741823U < _Count)
            {
                eev();
            }
            uint size = _Count * 4U;
            if (_Try_aligned_allocation && 4096U <= size)
            {
                uint paddedSize = size + 35U;
                if (paddedSize <= size)
                {
                    eev();
                }
                uint block = (uint)@new(paddedSize);
                if (block == 0U)
                {
                    _invalid_parameter_noinfo_noreturn();
                }
                memory = (void*)(block + 35U & 4294967264U);
                *(int*)((byte*)memory - 4) = (int)block;
            }
            else
            {
                memory = (void*)@new(size);
                if (memory == null)
                {
                    _invalid_parameter_noinfo_noreturn();
                }
            }
            result = (CWish**)memory;
        }
        return result;
    }
    /// <summary>
    /// Same allocator as crg, for slots of CCommProtocolXMLObj**, with the same count limit.
    /// </summary>
    internal static unsafe CCommProtocolXMLObj*** crk(
                                                     uint _Count,
                                                     CCommProtocolXMLObj*** unused,
                                                     bool _Try_aligned_allocation)
    {
        void* memory = null;
        CCommProtocolXMLObj*** result;
        if (_Count == 0U)
        {
            result = (CCommProtocolXMLObj***)memory;
        }
        else
        {
            if (1073741823U < _Count)
            {
                eev();
            }
            uint size = _Count * 4U;
            if (_Try_aligned_allocation && 4096U <= size)
            {
                uint paddedSize = size + 35U;
                if (paddedSize <= size)
                {
                    eev();
                }
                uint block = (uint)@new(paddedSize);
                if (block == 0U)
                {
                    _invalid_parameter_noinfo_noreturn();
                }
                memory = (void*)(block + 35U & 4294967264U);
                *(int*)((byte*)memory - 4) = (int)block;
            }
            else
            {
                memory = (void*)@new(size);
                if (memory == null)
                {
                    _invalid_parameter_noinfo_noreturn();
                }
            }
            result = (CCommProtocolXMLObj***)memory;
        }
        return result;
    }
    /// <summary>
    /// Same scheme for 8-byte elements. 536870911 times 8 is 4294967288, the largest product that
    /// fits in 32 bits.
    /// </summary>
    internal static unsafe std._Container_proxy* crl(
                                                    uint _Count,
                                                    std._Container_proxy* unused,
                                                    bool _Try_aligned_allocation)
    {
        void* memory = null;
        std._Container_proxy* result;
        if (_Count == 0U)
        {
            result = (std._Container_proxy*)memory;
        }
        else
        {
            if (536870911U < _Count)
            {
                eev();
            }
            uint size = _Count * 8U;
            if (_Try_aligned_allocation && 4096U <= size)
            {
                uint paddedSize = size + 35U;
                if (paddedSize <= size)
                {
                    eev();
                }
                uint block = (uint)@new(paddedSize);
                if (block == 0U)
                {
                    _invalid_parameter_noinfo_noreturn();
                }
                memory = (void*)(block + 35U & 4294967264U);
                *(int*)((byte*)memory - 4) = (int)block;
            }
            else
            {
                memory = (void*)@new(size);
                if (memory == null)
                {
                    _invalid_parameter_noinfo_noreturn();
                }
            }
            result = (std._Container_proxy*)memory;
        }
        return result;
    }
    /// <summary>
    /// Copies the three string members at offsets 0, 4 and 8 from source into track, in that order,
    /// and returns track.
    /// </summary>
    internal static unsafe RT_Track* crn(
                                        RT_Track* track,
                                        RT_Track* source)
    {
        AssignCString((ATL.af*)track, (ATL.af*)source);
        AssignCString((ATL.af*)((byte*)track + 4), (ATL.af*)((byte*)source + 4));
        AssignCString((ATL.af*)((byte*)track + 8), (ATL.af*)((byte*)source + 8));
        RT_Track* result = track;
        return result;
    }
    /// <summary>
    /// Same member-by-member copy as crn.
    /// </summary>
    internal static unsafe RT_Track* euz(
                                        RT_Track* track,
                                        RT_Track* source)
    {
        AssignCString((ATL.af*)track, (ATL.af*)source);
        AssignCString((ATL.af*)((byte*)track + 4), (ATL.af*)((byte*)source + 4));
        AssignCString((ATL.af*)((byte*)track + 8), (ATL.af*)((byte*)source + 8));
        RT_Track* result = track;
        return result;
    }
    /// <summary>
    /// Makes three passes over 12-byte elements: over [_First, _Mid), then [_Mid, _Last), then the
    /// whole range. This is the pattern of a reversal-based rotate.
    /// </summary>
    internal static unsafe RT_Track* crp(
                                        RT_Track* _First,
                                        RT_Track* _Mid,
                                        RT_Track* _Last,
                                        std.random_access_iterator_tag tag)
    {
        RT_Track* front = _First;
        RT_Track* back = _Mid;
        // Each loop moves front up and back down, calling crx on each mirrored pair and stopping
        // when they meet. A segment of n elements gets n / 2 calls, so 5 elements give 2.
        while (front != back)
        {
            back = (RT_Track*)((byte*)back - 12);
            if (front == back)
            {
                break;
            }
            crx(front, back);
            front = (RT_Track*)((byte*)front + 12);
        }
        front = _Mid;
        back = _Last;
        while (front != back)
        {
            back = (RT_Track*)((byte*)back - 12);
            if (front == back)
            {
                break;
            }
            crx(front, back);
            front = (RT_Track*)((byte*)front + 12);
        }
        front = _First;
        back = _Last;
        while (front != back)
        {
            back = (RT_Track*)((byte*)back - 12);
            if (front == back)
            {
                break;
            }
            crx(front, back);
            front = (RT_Track*)((byte*)front + 12);
        }
        // The return value is _First moved forward by the element count of [_Mid, _Last). For
        // example, with 5 elements and _Mid at index 2, it points at index 3.
        RT_Track* result = (RT_Track*)((byte*)_First + ((int)_Last - (int)_Mid) / 12 * 12);
        return result;
    }
    /// <summary>
    /// Forwards to cru with a zero int and a default _Nonscalar_ptr_iterator_tag, and returns cru's
    /// result unchanged.
    /// </summary>
    internal static unsafe RT_Track* crr(
                                        RT_Track* _First,
                                        RT_Track* _Last,
                                        RT_Track* _Dest,
                                        std.it* _Al)
    {
        RT_Track* result;
        result = cru(_First, _Last, _Dest, _Al, 0, default(std._Nonscalar_ptr_iterator_tag));
        return result;
    }
    internal static unsafe void cry(
                                   std._Iterator_base12* iterator)
    {
    }
    internal static unsafe void crz(
                                   std._Container_base12* container)
    {
    }
    /// <summary>
    /// Sets the five int fields, and the two long fields at 24 and 32, to 2147483647
    /// (int.MaxValue), then returns info.
    /// </summary>
    internal static unsafe Fingerprint.FingerprintCutInformation* InitFingerprintCutInformation(
                                                                     Fingerprint.FingerprintCutInformation* info)
    {
        *(int*)info = int.MaxValue;
        *(int*)((byte*)info + 4) = int.MaxValue;
        *(int*)((byte*)info + 8) = int.MaxValue;
        *(int*)((byte*)info + 12) = int.MaxValue;
        *(int*)((byte*)info + 16) = int.MaxValue;
        *(long*)((byte*)info + 24) = 2147483647L;
        *(long*)((byte*)info + 32) = 2147483647L;
        Fingerprint.FingerprintCutInformation* result = info;
        return result;
    }
    /// <summary>
    /// Ignores configurator and forwards the result of GetCurrentConfig to els. cti and ctk below
    /// do the same with elr and elq.
    /// </summary>
    internal static unsafe CUIntArray* cth(
                                          CRTClientReporterObserverConfigurator* configurator)
    {
        CUIntArray* result = els(GetCurrentConfig());
        return result;
    }
    internal static unsafe int cti(
                                  CRTClientReporterObserverConfigurator* configurator)
    {
        int result = elr(GetCurrentConfig());
        return result;
    }
    internal static unsafe void ctk(
                                   CRTClientReporterObserverConfigurator* configurator,
                                   ATL.af* strUrl)
    {
        elq(GetCurrentConfig(), strUrl);
    }
    /// <summary>
    /// Copies the first 4-byte value of container into iterator and returns iterator.
    /// </summary>
    internal static unsafe std.jk* ctu(
                                  std.jj* container,
                                  std.jk* iterator)
    {
        *(int*)iterator = *(int*)container;
        std.jk* result = iterator;
        return result;
    }
    /// <summary>
    /// Turns the int stored in handle back into a GCHandle and casts its target to ILicenseManager.
    /// A null target gives null, and a zero handle, as FreeLicenseManagerHandle leaves it, makes
    /// the conversion throw InvalidOperationException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.ILicenseManager GetLicenseManager(
                                                               LicenseManagerRoot* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gCHandle = (GCHandle)pointer;
        ManagedInterfaces.ILicenseManager result = (ManagedInterfaces.ILicenseManager)gCHandle.Target;
        return result;
    }
    /// <summary>
    /// Frees the GCHandle and then zeroes the slot. A second call converts zero and throws
    /// InvalidOperationException rather than freeing again.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeLicenseManagerHandle(
                                   LicenseManagerRoot* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gCHandle = (GCHandle)pointer;
        gCHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Passes the node pointer stored at the start of owner to cui with 1.
    /// </summary>
    internal static unsafe void cua(
                                   std.jm* owner)
    {
        std.jn* node = (std.jn*)*(int*)owner;
        cui(node, 1U);
    }
    /// <summary>
    /// Zeroes both fields first, so cug runs on a list whose fields are both zero. The node cug
    /// returns is then stored as the first field.
    /// </summary>
    internal static unsafe std.jo* cuc(std.jo* list, std.jp* _Al)
    {
        *(int*)list = 0;
        *(int*)((byte*)list + 4) = 0;
        std.jn* head = cug(list, 0, 0);
        *(int*)list = (int)head;
        return list;
    }
    /// <summary>
    /// Same allocator scheme as cre, for 16-byte nodes. 268435455 times 16 is 4294967280, the
    /// largest product that fits in 32 bits.
    /// </summary>
    internal static unsafe std.jn* cuj(
                                  uint _Count,
                                  std.jn* unused,
                                  bool _Try_aligned_allocation)
    {
        void* memory = null;
        std.jn* result;
        if (_Count == 0U)
        {
            result = (std.jn*)memory;
        }
        else
        {
            if (268435455U < _Count)
            {
                eev();
            }
            uint size = _Count * 16U;
            if (_Try_aligned_allocation && 4096U <= size)
            {
                uint paddedSize = size + 35U;
                if (paddedSize <= size)
                {
                    eev();
                }
                uint block = (uint)@new(paddedSize);
                if (block == 0U)
                {
                    _invalid_parameter_noinfo_noreturn();
                }
                memory = (void*)(block + 35U & 4294967264U);
                *(int*)((byte*)memory - 4) = (int)block;
            }
            else
            {
                memory = (void*)@new(size);
                if (memory == null)
                {
                    _invalid_parameter_noinfo_noreturn();
                }
            }
            result = (std.jn*)memory;
        }
        return result;
    }
    /// <summary>
    /// Shows the custom player tab's playing icon when startOrStopPlaying is true, and hides it
    /// when it is false.
    /// </summary>
    internal static void SET_CUSTOMPLAYER_PLAYINGSTATE(
                                           bool startOrStopPlaying)
    {
        ManagedInterfaces.TabPlayingIconState.getIconState(ManagedInterfaces.ETabButtonsSelection.ETabButtonsSelection_CustomPlayer).IsVisible = startOrStopPlaying;
    }
    /// <summary>
    /// Registers both actions under the custom player tab with the same key. The active action goes
    /// to the handle at 40 and the passive one to the handle at 44, and UpdateActionStatuses later
    /// reads both.
    /// </summary>
    internal static unsafe void RegisterActions(
                                   CRadioRipManager* manager)
    {
        // The handles at offsets 40 and 44 must already be allocated (see AllocActionHandle),
        // because SetAction only replaces their target.
        SetAction((ActionRoot*)((byte*)manager + 40), TormeraComponents.TormeraActionsMaster.Instance.registerActiveAction(ManagedInterfaces.ETabButtonsSelection.ETabButtonsSelection_CustomPlayer, "autorip-radiorip"));
        SetAction((ActionRoot*)((byte*)manager + 44), TormeraComponents.TormeraActionsMaster.Instance.registerPassiveAction(ManagedInterfaces.ETabButtonsSelection.ETabButtonsSelection_CustomPlayer, "autorip-radiorip"));
    }
    internal static unsafe bool IsCaptureActive(
                                   CRadioRipManager* manager,
                                   CaptureCoreCategory category)
    {
        int active;
        // Recording only counts as active for the Radio category, and only when the flag at offset
        // 80 is set and AreSocialRadiosAvailable agrees.
        if (category == CaptureCoreCategory.CaptureCoreCategory_Radio && *(byte*)((byte*)manager + 80) != 0 && AreSocialRadiosAvailable())
        {
            active = 1;
        }
        else
        {
            active = 0;
        }
        bool result = active != 0;
        return result;
    }
    /// <summary>
    /// Notifies the bridge held at offset 4 only when its target is non-null. A null target does
    /// nothing.
    /// </summary>
    internal static unsafe void OnSocialRadioUpdateFinished(
                                   CRadioRipManager* manager)
    {
        if (GetBridge((BridgeRoot*)((byte*)manager + 4)) != null)
        {
            GetBridge((BridgeRoot*)((byte*)manager + 4)).OnSocialRadioUpdateFinished();
        }
    }
    internal static unsafe void OnInternetMediaStarted(
                                   CRadioRipManager* manager,
                                   bool isVideo)
    {
        // Video changes are ignored. The flag is written before UpdateActionStatuses so the action
        // statuses use the new state.
        if (!isVideo)
        {
            *(sbyte*)((byte*)manager + 80) = 1;
            UpdateActionStatuses(manager);
            if (GetBridge((BridgeRoot*)((byte*)manager + 4)) != null)
            {
                // The bridge receives the flag as just written, which is true here.
                GetBridge((BridgeRoot*)((byte*)manager + 4)).OnSocialRadionInternetMediaChangeState(*(byte*)((byte*)manager + 80) != 0);
            }
        }
    }
    /// <summary>
    /// Mirror of OnInternetMediaStarted. It clears the flag at 80, refreshes the actions so that
    /// both become disabled, then passes false to the bridge. Video changes are ignored here too.
    /// </summary>
    internal static unsafe void OnInternetMediaStopped(
                                   CRadioRipManager* manager,
                                   bool isVideo)
    {
        if (!isVideo)
        {
            *(sbyte*)((byte*)manager + 80) = 0;
            UpdateActionStatuses(manager);
            if (GetBridge((BridgeRoot*)((byte*)manager + 4)) != null)
            {
                GetBridge((BridgeRoot*)((byte*)manager + 4)).OnSocialRadionInternetMediaChangeState(*(byte*)((byte*)manager + 80) != 0);
            }
        }
    }
    /// <summary>
    /// Adds nBytes to the counter at offset 76 and reports to the bridge in batches. For example,
    /// calls with 10000, 10000 and 5000 report 25000 on the third call.
    /// </summary>
    internal static unsafe void OnSocialRadioDownloadedBytes(
                                   CRadioRipManager* manager,
                                   int nBytes)
    {
        *(int*)((byte*)manager + 76) = *(int*)((byte*)manager + 76) + nBytes;
        // Once the total reaches 24576 it is reported and reset to 0. The reset also happens when
        // the bridge is null, so those bytes are not reported.
        if (*(int*)((byte*)manager + 76) >= 24576)
        {
            if (GetBridge((BridgeRoot*)((byte*)manager + 4)) != null)
            {
                GetBridge((BridgeRoot*)((byte*)manager + 4)).OnSocialRadioDownloadedBytes((long)*(int*)((byte*)manager + 76));
            }
            *(int*)((byte*)manager + 76) = 0;
        }
    }
    /// <summary>
    /// Reads the flag that OnInternetMediaStarted sets and OnInternetMediaStopped clears.
    /// </summary>
    internal static unsafe bool IsInternetMediaStarted(
                                   CRadioRipManager* manager)
    {
        bool result = *(byte*)((byte*)manager + 80) != 0;
        return result;
    }
    /// <summary>
    /// The passive action is enabled whenever the flag is set and AreSocialRadiosAvailable holds.
    /// The active action also needs a non-zero count at offset 60.
    /// </summary>
    internal static unsafe void UpdateActionStatuses(
                                   CRadioRipManager* manager)
    {
        bool passiveEnabled;
        bool activeEnabled = false;
        passiveEnabled = false;
        // If the flag or the availability check fails, both values stay false, so both actions are
        // disabled.
        if (*(byte*)((byte*)manager + 80) != 0 && AreSocialRadiosAvailable())
        {
            passiveEnabled = true;
            int isEmpty;
            // The int 12 bytes into the member at offset 48 is the count. Zero gives isEmpty = 1,
            // and through hasItems that makes activeEnabled false.
            if (*(int*)((byte*)manager + 48 + 12) == 0)
            {
                isEmpty = 1;
            }
            else
            {
                isEmpty = 0;
            }
            int hasItems;
            if (isEmpty == 0)
            {
                hasItems = 1;
            }
            else
            {
                hasItems = 0;
            }
            activeEnabled = hasItems != 0;
        }
        // A null target skips the update.
        if (GetAction((ActionRoot*)((byte*)manager + 40)) != null)
        {
            GetAction((ActionRoot*)((byte*)manager + 40)).setActionStatus(activeEnabled);
        }
        if (GetAction((ActionRoot*)((byte*)manager + 44)) != null)
        {
            GetAction((ActionRoot*)((byte*)manager + 44)).setActionStatus(passiveEnabled);
        }
    }
    /// <summary>
    /// Same GCHandle lookup as GetLicenseManager. A handle just made by AllocActionHandle gives
    /// null, which callers check before use.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.ITormeraAction GetAction(
                                                              ActionRoot* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gCHandle = (GCHandle)pointer;
        ManagedInterfaces.ITormeraAction result = (ManagedInterfaces.ITormeraAction)gCHandle.Target;
        return result;
    }
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe ActionRoot* SetAction(ActionRoot* handle, ManagedInterfaces.ITormeraAction action)
    {
        // Replaces the target of an existing handle without freeing it. The handle must be
        // allocated, which AllocActionHandle does.
        IntPtr pointer = new IntPtr(*(int*)handle);
        // A zero stored value, as FreeActionHandle leaves it, makes this conversion throw
        // InvalidOperationException.
        GCHandle gCHandle = (GCHandle)pointer;
        gCHandle.Target = (object)action;
        ActionRoot* result = handle;
        return result;
    }
    /// <summary>
    /// Frees the GCHandle and zeroes the slot, as FreeLicenseManagerHandle does. The action object
    /// itself is not disposed here.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeActionHandle(ActionRoot* handle)
    {
        IntPtr pointer = new IntPtr(*(int*)handle);
        GCHandle gCHandle = (GCHandle)pointer;
        gCHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Returns the same handle pointer, so the result can go straight to SetAction.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ActionRoot* AllocActionHandle(ActionRoot* handle)
    {
        // Allocates a handle with a null target, so readers see null until SetAction assigns an
        // action.
        IntPtr pointer = (IntPtr)GCHandle.Alloc((object)null);
        *(int*)handle = (int)pointer.ToPointer();
        ActionRoot* result = handle;
        return result;
    }
    /// <summary>
    /// Pushes the association onto the free list at offset 16 and decrements the count at 12. When
    /// the count reaches zero, RemoveAll runs.
    /// </summary>
    internal static unsafe void FreeAssoc(hc* map, hc.CAssoc* association)
    {
        *(int*)((byte*)association + 8) = *(int*)((byte*)map + 16);
        *(int*)((byte*)map + 16) = (int)association;
        *(int*)((byte*)map + 12) = *(int*)((byte*)map + 12) - 1;
        // Zero is reached only when this was the last association, and RemoveAll then runs on the
        // whole map.
        if (*(int*)((byte*)map + 12) == 0)
        {
            RemoveAll(map);
        }
    }
    /// <summary>
    /// Throws through AfxThrowInvalidArgException if either pointer is null. Otherwise it returns 1
    /// when the two values match and 0 when they differ.
    /// </summary>
    internal static unsafe int CompareElementsEqual(uint* pElement1, uint* pElement2)
    {
        int valid;
        if (pElement1 != null && pElement2 != null)
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }
        int result;
        if (valid == 0)
        {
            // AfxThrowInvalidArgException throws and does not return, so the reads below never use
            // a null pointer.
            AfxThrowInvalidArgException();
        }
        int equal;
        if (*(int*)pElement1 == *(int*)pElement2)
        {
            equal = 1;
        }
        else
        {
            equal = 0;
        }
        result = equal;
        return result;
    }
    /// <summary>
    /// Stores or loads nCount uints as raw bytes through the archive. A null pElements is accepted
    /// only when nCount is 0, and a zero count moves no data.
    /// </summary>
    internal static unsafe void SerializeUInts(
                                   CArchive* ar,
                                   uint* pElements,
                                   int nCount)
    {
        int valid;
        if (nCount != 0 && pElements == null)
        {
            valid = 0;
        }
        else
        {
            valid = 1;
        }
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
        int storing;
        // A set low bit in the int at ar + 24 selects loading, and a clear bit selects storing.
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            storing = 1;
        }
        else
        {
            storing = 0;
        }
        if (storing != 0)
        {
            uint remaining = (uint)nCount;
            uint* current = pElements;
            while (remaining > 0U)
            {
                uint chunk;
                // Chunks are capped at 536870911 elements, so chunk * 4 (at most 2147483644) fits
                // in the int pointer step. For nCount 10 there is one chunk of 40 bytes.
                if (remaining < 536870911U)
                {
                    chunk = remaining;
                }
                else
                {
                    chunk = 536870911U;
                }
                WriteArchive(ar, (void*)current, chunk * 4U);
                remaining = remaining - chunk;
                current = (uint*)((byte*)current + (int)(chunk * 4U));
            }
        }
        else
        {
            uint remaining = (uint)nCount;
            uint* current = pElements;
            while (remaining > 0U)
            {
                uint chunk;
                if (remaining < 536870911U)
                {
                    chunk = remaining;
                }
                else
                {
                    chunk = 536870911U;
                }
                uint byteCount = chunk * 4U;
                uint bytesRead = ReadArchive(ar, (void*)current, byteCount);
                // A short read throws an archive exception with code 3, ending the load partway.
                // Elements read before it stay in the array.
                if (bytesRead != byteCount)
                {
                    AfxThrowArchiveException(3, 0);
                }
                remaining = remaining - chunk;
                current = (uint*)((byte*)current + (int)(chunk * 4U));
            }
        }
    }
    /// <summary>
    /// Same chunked store and load as SerializeUInts, but applied to the raw 4-byte pointer values,
    /// not the objects they point to.
    /// </summary>
    internal static unsafe void SerializeRadioRipTracks(CArchive* ar, CRadioRipTrack** pElements, int nCount)
    {
        int valid;
        if (nCount != 0 && pElements == null)
        {
            valid = 0;
        }
        else
        {
            valid = 1;
        }
        if (valid == 0)
        {
            AfxThrowInvalidArgException();
        }
        int storing;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            storing = 1;
        }
        else
        {
            storing = 0;
        }
        if (storing != 0)
        {
            uint remaining = (uint)nCount;
            CRadioRipTrack** current = pElements;
            while (remaining > 0U)
            {
                uint chunk;
                if (remaining < 536870911U)
                {
                    chunk = remaining;
                }
                else
                {
                    chunk = 536870911U;
                }
                WriteArchive(ar, (void*)current, chunk * 4U);
                remaining = remaining - chunk;
                current = (CRadioRipTrack**)((byte*)current + (int)(chunk * 4U));
            }
        }
        else
        {
            uint remaining = (uint)nCount;
            CRadioRipTrack** current = pElements;
            while (remaining > 0U)
            {
                uint chunk;
                if (remaining < 536870911U)
                {
                    chunk = remaining;
                }
                else
                {
                    chunk = 536870911U;
                }
                uint byteCount = chunk * 4U;
                // As in SerializeUInts, a short read throws an archive exception with code 3.
                uint bytesRead = ReadArchive(ar, (void*)current, byteCount);
                if (bytesRead != byteCount)
                {
                    AfxThrowArchiveException(3, 0);
                }
                remaining = remaining - chunk;
                current = (CRadioRipTrack**)((byte*)current + (int)(chunk * 4U));
            }
        }
    }
}
