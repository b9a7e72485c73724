/*
 * Gives native ripping objects their behaviour as static functions that read and write raw fields
 * at fixed byte offsets from the object pointer. Track begin and end events are copied member by
 * member through a chain of copy functions. They update begin/end counters on the ripper base and
 * reach a ripping thread as heap copies posted with PostThreadMessageW. A managed business-logic
 * object is reached from native memory through a GCHandle stored in the first pointer slot of a
 * WishLogicRoot. Its lifecycle is AllocBusinessLogicHandle, then SetBusinessLogic, then any number
 * of GetBusinessLogic calls, then FreeBusinessLogicHandle. Array serializers move raw element
 * bytes to or from an archive in bounded batches.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
	/// Return Type: void
	///track: TrackChange*
	internal static unsafe void NotifyTrackDownloadEnded(CWishlist4Ripper* @this, TrackChange* track) {
        // The downloaded file path is the string member at offset 40 of the track, the same slot
        // CopyTrackChange fills from the source's offset 40.
        std.cj* pathString = (std.cj*)((nint)track + 40);
        sbyte* pathChars;
        // The string keeps its capacity at offset 20. At 16 or more, the characters live in a
        // separate buffer whose address is stored at offset 0; below that they sit inline in the
        // object itself, so the object's own address is the text.
        if (16u <= *(uint*)((nint)pathString + 20)) {
            pathChars = (sbyte*)*(uint*)pathString;
        }
        else {
            pathChars = (sbyte*)pathString;
        }
        // The WishLogicRoot is embedded 4 bytes into the ripper object, so its handle slot must
        // already hold a handle from AllocBusinessLogicHandle with a target set.
        Wishlist.IWishFulfillingBusinessLogic logic = GetBusinessLogic((WishLogicRoot*)((nint)@this + 4));
        // The two CStrings at offsets 0 and 4 of the track and the narrow path are each copied
        // into new managed strings before the call, so the callee holds no pointers into native
        // memory.
        logic.track_DownloadEnded(new string(GetString((ATL.ah*)track)), new string(GetString((ATL.ah*)((nint)track + 4))), new string(pathChars));
	}
	
	/// Return Type: void
	///endEvent: BroadcastTrackEnd_Shoutcast_Event*
	internal static unsafe void DestroyShoutcastTrackEndEvent(BroadcastTrackEnd_Shoutcast_Event* endEvent) {
        // Both end-event kinds are torn down only through their shared base part;
        // DestroyFingerprintTrackEndEvent below does the same.
        DestroyTrackEventBase((BroadcastTrackEvent_Base*)endEvent);
	}
	
	/// Return Type: void
	///endEvent: BroadcastTrackEnd_Fingerprint_Event*
	internal static unsafe void DestroyFingerprintTrackEndEvent(BroadcastTrackEnd_Fingerprint_Event* endEvent) {
        DestroyTrackEventBase((BroadcastTrackEvent_Base*)endEvent);
	}

    /// <summary>
    /// Reads the handle value stored in the first pointer slot, turns it back into a GCHandle and
    /// casts its Target to the interface. A handle whose target was never set yields null; a target
    /// of another type makes the cast throw.
    /// </summary>
    [SecuritySafeCritical]
	internal static unsafe Wishlist.IWishFulfillingBusinessLogic GetBusinessLogic(WishLogicRoot* that) {
        IntPtr nativeAddr = new IntPtr(*(void**)that);
        GCHandle managedAddr = (GCHandle)nativeAddr;
        Wishlist.IWishFulfillingBusinessLogic logic = (Wishlist.IWishFulfillingBusinessLogic)managedAddr.Target;
        return logic;
	}
	
    /// Return Type: void
    [DebuggerStepThrough]
    [SecurityCritical]
	internal static unsafe void FreeBusinessLogicHandle(WishLogicRoot* that) {
        // After Free the slot is set to null, so the stored value no longer names the released
        // handle and a later Alloc can store a new one.
        IntPtr nativeAddr = new IntPtr(*(void**)that);
        GCHandle managedAddr = (GCHandle)nativeAddr;
        managedAddr.Free();
        *(void**)that = null;
	}
	
	/// Return Type: int
	internal static unsafe int GetCurrentCutNumber(CCutTrackDataInfo* m_) {
        // The current cut number is the int at offset 12; HasCurrentCut treats any nonzero value
        // there as a cut being present.
        int ret = *(int*)((nint)m_ + 12);
        return ret;
	}
	
	/// Return Type: BOOL
	///mirror: ATL::CString*
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GetNextCutName(CCutTrackDataInfo* m_, ATL.af* mirror) {
        bool ret;
        // The cursor at offset 60 persists between calls. A null cursor restarts from the list
        // head at offset 4. After the last node the cursor becomes -1: the next call returns
        // false and nulls it, and the call after that starts over from the head.
        uint* pos = (uint*)((nint)m_ + 60);
        if (*pos == uint.MaxValue) {
            *pos = 0;
        }
        else if (*pos == 0) {
            uint head = *(uint*)((nint)m_ + 4);
            *pos = head;
        }
        if (*pos != 0) {
            // Example with nodes A then B: the first call moves the cursor from 0 to A, returns
            // A's name and leaves B in the cursor; the second returns B and leaves -1; the third
            // resets to 0 and returns false.
            CStringList.CNode* pNode = (CStringList.CNode*)*pos;
            if (pNode == null) {
                AfxThrowInvalidArgException();
            }
            *pos = *(uint*)pNode != 0 ? *(uint*)pNode : uint.MaxValue;
            // Each list node keeps its next-node address at offset 0 and its CString at offset 8;
            // the name is assigned into mirror rather than returned by pointer.
            ATL.af* value = (ATL.af*)((nint)pNode + 8);
            AssignCString(mirror, value);
            ret = true;
        }
        else {
            ret = false;
        }
        return ret;
	}
	
	/// Return Type: BOOL
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasCurrentCut(CCutTrackDataInfo* m_) {
        bool ret;
        // Any nonzero cut number, negative ones included, counts as a current cut.
        if (GetCurrentCutNumber(m_) != 0) {
            ret = true;
        }
        else {
            ret = false;
        }
        return ret;
	}
	
	/// Return Type: BOOL
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsCuttingRipMode(CCutTrackDataInfo* m_) {
        bool ret;
        // Only the exact value 1 at offset 32 means cutting mode; 0, 2 or any other value returns
        // false.
        if (*(int*)((nint)m_ + 32) == 1) {
            ret = true;
        }
        else {
            ret = false;
        }
        return ret;
	}
	
	/// Return Type: void
	internal static unsafe void RipperBaseNoOp(CRipperBase* that) {
	}
	
	/// Return Type: TrackChange*
	///pSource: TrackChange*
	internal static unsafe TrackChange* CopyTrackChange(TrackChange* @this, TrackChange* pSource) {
        // Member-wise copy in layout order: three CStrings at 0, 4 and 8, an int at 12 and two
        // strings at 16 and 40. It returns @this so the call can be used like an assignment.
        AssignCString((ATL.af*)@this, (ATL.af*)pSource);
        AssignCString((ATL.af*)((nint)@this + 4), (ATL.af*)((nint)pSource + 4));
        AssignCString((ATL.af*)((nint)@this + 8), (ATL.af*)((nint)pSource + 8));
        *(int*)((nint)@this + 12) = *(int*)((nint)pSource + 12);
        AssignString((std.cj*)((nint)@this + 16), (std.cj*)((nint)pSource + 16));
        AssignString((std.cj*)((nint)@this + 40), (std.cj*)((nint)pSource + 40));
        return @this;
	}
	
	/// Return Type: DWORD
	internal static unsafe uint GetServerIp(CRipperBase* that) {
        // The server-info object pointer is stored at offset 256; GetServerInfo below returns the
        // same pointer without reading it.
        uint ret = GetServerInfoIp((CServerInfo*)*(uint*)((nint)that + 256));
        return ret;
	}
	
	/// Return Type: int
	internal static unsafe int GetServerPort(CRipperBase* that) {
        // The port is kept as a plain int at offset 260, separately from the server-info object
        // used for the IP.
        int ret = *(int*)((nint)that + 260);
        return ret;
	}
	
	/// Return Type: CServerInfo*
	internal static unsafe CServerInfo* GetServerInfo(CRipperBase* that) {
        CServerInfo* ret = (CServerInfo*)*(uint*)((nint)that + 256);
        return ret;
	}
	
	/// Return Type: int
	internal static unsafe int GetLimit(CRipperBase* that) {
        // The limit, connection count and ripper type are neighbouring ints at offsets 272, 276
        // and 280.
        int ret = *(int*)((nint)that + 272);
        return ret;
	}

    /// Return Type: RipperType
	internal static unsafe CRipperBase.RipperType GetRipperType(CRipperBase* that) {
        // The stored int is cast to the enum as is, so a value outside the enum's named members
        // passes through unchanged.
        CRipperBase.RipperType ret = (CRipperBase.RipperType)(*(int*)((nint)that + 280));
        return ret;
	}
	
	/// Return Type: int
	internal static unsafe int GetConnectionCount(CRipperBase* that) {
        int ret = *(int*)((nint)that + 276);
        return ret;
	}
	
	/// Return Type: void
	///pRipperThreadContext: IRippingThreadContext*
	internal static unsafe void SetThreadContext(CRipperBase* that, IRippingThreadContext* pRipperThreadContext) {
        *(IRippingThreadContext**)((nint)that + 284) = pRipperThreadContext;
	}
	
	/// Return Type: int
	internal static unsafe int GetRipperBaseDefault(CRipperBase* that) {
        // Returns 1 regardless of the object's state.
        int ret = 1;
        return ret;
	}
	
	/// Return Type: int
	internal static int GetLastErrorCode() {
        int ret = eam();
        return ret;
	}
	
	/// Return Type: void
	internal static unsafe void RipperBaseNoOp2(CRipperBase* that) {
	}
	
	/// Return Type: int
	internal static unsafe int GetFoundBom(CRipperBase* that) {
        // The found-BOM flag at offset 352 is read here and written only by SetFoundBom in this
        // file.
        int ret = *(int*)((nint)that + 352);
        return ret;
	}
	
	/// Return Type: void
	///bFound: int
	internal static unsafe void SetFoundBom(CRipperBase* that, int bFound) {
        *(int*)((nint)that + 352) = bFound;
	}
	
	/// Return Type: void
	internal static unsafe void StartNoConnectionTimer(CRipperBase* that) {
        // A timer id of 0 at offset 248 means no timer, so a second start while one is running
        // creates nothing new. With a null window, SetTimer chooses its own id and ignores 101,
        // which is why the returned id is stored for StopNoConnectionTimer. The 5000 ms period is
        // 5 seconds, and with no callback the WM_TIMER messages go to the calling thread's queue.
        if (0 == *(int*)((nint)that + 248)) {
            *(int*)((nint)that + 248) = (int)SetTimer(null, 101u, 5000u, null);
        }
	}
	
	/// Return Type: void
	internal static unsafe void StopNoConnectionTimer(CRipperBase* that) {
        // The timer is killed by the stored id, and the id is reset to 0 so that a later
        // StartNoConnectionTimer can arm the timer again. Stopping twice is harmless.
        if (0 != *(int*)((nint)that + 248)) {
            KillTimer(null, *(uint*)((nint)that + 248));
            *(int*)((nint)that + 248) = 0;
        }
	}
	
	/// Return Type: void
	///filePath: ATL::CString*
	internal static unsafe void DeleteFileWithRetry(CRipperBase* that, ATL.af* filePath) {
        // The counter allows at most three delete attempts, checked after each decrement. It goes
        // 3 to 2, 1 and 0, ending either when the file no longer exists or when DeleteFileW
        // succeeds. Each failure is followed by a 20 ms sleep, including the third, and no result
        // is reported to the caller.
        int cntr = 3;
        do {
            cntr -= 1;
            if (!FileExists(filePath)) {
                break;
            }
            char* path = GetString((ATL.ah*)filePath);
            if (DeleteFileW(path) == 0) {
                Sleep(20u);
            }
            else {
                break;
            }
        }
        while (cntr > 0);
	}
	
	/// Return Type: PWAVEFORMATEX
	internal static unsafe tWAVEFORMATEX* GetWaveFormatDefault(CRipperBase* that) {
        // These base defaults return null, 0, 0 and false without touching the object, so each
        // caller gets a neutral value when nothing else supplies one.
        tWAVEFORMATEX* ret = null;
        return ret;
	}
	
	/// Return Type: DWORD
	internal static unsafe uint GetDefaultZero(CRipperBase* that) {
        uint ret = 0;
        return ret;
	}
	
	/// Return Type: int
	///strTrackName: ATL::CString*
	internal static unsafe int CheckTrackNameDefault(CRipperBase* that, ATL.af* strTrackName) {
        int ret = 0;
        return ret;
	}
	
	/// Return Type: BOOL
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RipperBaseDefaultFalse(CRipperBase* that) {
        bool ret = false;
        return ret;
	}
	
	/// Return Type: void
	///beginEvent: BroadcastTrackBegin_Shoutcast_Event*
	internal static unsafe void OnShoutcastTrackBegin(CRipperBase* @this, BroadcastTrackBegin_Shoutcast_Event* beginEvent) {
        *(int*)((nint)@this + 644) = *(int*)((nint)@this + 644) + 1;
        *(sbyte*)((nint)@this + 640) = 1;
	}
	
	/// Return Type: int
	///beginEvent: BroadcastTrackBegin_Fingerprint_Event*
	internal static unsafe int OnFingerprintTrackBegin(CRipperBase* @this, BroadcastTrackBegin_Fingerprint_Event* beginEvent) {
        *(int*)((nint)@this + 644) = *(int*)((nint)@this + 644) + 1;
        *(sbyte*)((nint)@this + 640) = 1;
        // Both begin handlers increment the begin counter at offset 644 and set the in-track byte
        // at 640 to 1; OnTrackEnd increments the end counter at 648 and clears the byte. This
        // fingerprint variant also returns 0 in every case.
        int ret = 0;
        return ret;
	}
	
	/// Return Type: void
	///endEvent: BroadcastTrackEndEvent*
	internal static unsafe void OnTrackEnd(CRipperBase* @this, BroadcastTrackEndEvent* endEvent) {
        *(int*)((nint)@this + 648) = *(int*)((nint)@this + 648) + 1;
        *(sbyte*)((nint)@this + 640) = 0;
	}
	
	/// Return Type: int
	///_Ptr: char*
	internal static unsafe int AssignWideString(std.cs* @this, char* _Ptr) {
        // An empty source gives a count of 0 without scanning; otherwise the pointer walks to the
        // terminating zero.
        uint _Count;
        if (*_Ptr == 0) {
            _Count = 0;
        }
        else {
            char* _Whence = _Ptr;
            for (; *_Whence != 0; _Whence = _Whence + 1) {
            }
            // The byte distance is halved because each UTF-16 char is 2 bytes; for "ab" the walk
            // stops 4 bytes on, so the count is 2.
            _Count = (uint)(((nint)_Whence - (nint)_Ptr) >> 1);
        }
        // Replacing from position 0 over the current length held at offset 16 swaps out the whole
        // existing contents for the new characters.
        int ret = ReplaceWideString(@this, 0u, *(uint*)((nint)@this + 16), _Ptr, _Count);
        return ret;
	}

	/// Return Type: void
	///pSource: CAssoc*
	internal static unsafe void FreeAssoc(ll* @this, ll.CAssoc* pSource) {
		// The freed association is pushed onto the free list, whose head is at offset 16, by
		// linking it through its own offset 8. The count at offset 12 drops by one. When the count
		// reaches zero, the map is passed to RemoveAll.
		DestroyCString((ATL.af*)pSource);
        *(uint*)((nint)pSource + 8) = *(uint*)((nint)@this + 16);
        *(uint*)((nint)@this + 16) = (uint)pSource;
        *(int*)((nint)@this + 12) = *(int*)((nint)@this + 12) - 1;
        if (*(int*)((nint)@this + 12) == 0) {
            RemoveAll(@this);
        }
	}
	
	/// Return Type: BOOL
	///pElement1: ATL::CString*
    ///pElement2: char**
	internal static unsafe int CompareElementsEqual(ATL.af* pElement1, char** pElement2) {
        // Either pointer being null throws before any comparison is made.
        int argsValid;
        if (pElement1 != null 
                    && pElement2 != null) {
            argsValid = 1;
        }
        else {
            argsValid = 0;
        }
        if (argsValid == 0) {
            AfxThrowInvalidArgException();
        }
        int ret;
        // 1 means equal, which is when CompareCString returns 0.
        if (CompareCString(pElement1, *pElement2) == 0) {
            ret = 1;
        }
        else {
            ret = 0;
        }
        return ret;
	}
	
	/// Return Type: void
	///nCount: int
	internal static unsafe void SerializeCutTracks(CArchive* ar, CCutTrack* pElements, int nCount) {
        // A null array is accepted only when nCount is 0; in that case neither loop runs.
        int argsValid;
        if (nCount != 0 
                    && pElements == null) {
            argsValid = 0;
        }
        else {
            argsValid = 1;
        }
        if (argsValid == 0) {
            AfxThrowInvalidArgException();
        }
        // Bit 0 of the mode int at offset 24 of the archive is clear when storing and set when
        // loading.
        bool isStoring = (*(int*)((nint)ar + 24) & 1) == 0;
        if (isStoring) {
            uint nElements = (uint)nCount;
            CCutTrack* pElementStart = pElements;
            while (nElements > 0u) {
                uint nElementBatch;
                // Batches are capped so the byte count fits in a signed int for the pointer
                // advance: 14128181 times 152 is 2,147,483,512. For 20,000,000 elements the
                // batches are 14,128,181 and then 5,871,819.
                if (nElements < 14128181u) {
                    nElementBatch = nElements;
                }
                else {
                    nElementBatch = 14128181u;
                }
                // Each 152-byte element is written as raw memory, with no per-field encoding.
                WriteArchive(ar, (void*)pElementStart, nElementBatch * 152u);
                nElements = nElements - nElementBatch;
                pElementStart = (CCutTrack*)((nint)pElementStart + (int)(nElementBatch * 152u));
            }
        }
        else {
            uint nElements = (uint)nCount;
            CCutTrack* pElementStart = pElements;
            while (nElements > 0u) {
                uint nElementBatch;
                if (nElements < 14128181u) {
                    nElementBatch = nElements;
                }
                else {
                    nElementBatch = 14128181u;
                }
                uint nBytes = nElementBatch * 152u;
                uint nElementsBytesRead = ReadArchive(ar, (void*)pElementStart, nBytes);
                // A short read of any batch throws an archive exception instead of returning a
                // partial array.
                if (nElementsBytesRead != nBytes) {
                    AfxThrowArchiveException(3, 0);
                }
                nElements = nElements - nElementBatch;
                pElementStart = (CCutTrack*)((nint)pElementStart + (int)(nElementBatch * 152u));
            }
        }
	}
	
	/// Return Type: void
	///nCount: int
	internal static unsafe void SerializeFingerprintBeginEvents(CArchive* ar, BroadcastTrackBegin_Fingerprint_Event** pElements, int nCount) {
        // Elements here are 4-byte pointers, so the bytes stored are the pointer values
        // themselves, not the events they point to.
        int argsValid;
        if (nCount != 0 
                    && pElements == null) {
            argsValid = 0;
        }
        else {
            argsValid = 1;
        }
        if (argsValid == 0) {
            AfxThrowInvalidArgException();
        }
        bool isStoring = (*(int*)((nint)ar + 24) & 1) == 0;
        if (isStoring) {
            uint nElements = (uint)nCount;
            BroadcastTrackBegin_Fingerprint_Event** pElementStart = pElements;
            while (nElements > 0u) {
                uint nElementBatch;
                // The cap 536870911 times 4 gives 2,147,483,644 bytes, the largest multiple of 4
                // that fits in a signed int.
                if (nElements < 536870911u) {
                    nElementBatch = nElements;
                }
                else {
                    nElementBatch = 536870911u;
                }
                WriteArchive(ar, (void*)pElementStart, nElementBatch * 4u);
                nElements = nElements - nElementBatch;
                pElementStart = (BroadcastTrackBegin_Fingerprint_Event**)((nint)pElementStart + (int)(nElementBatch * 4u));
            }
        }
        else {
            uint nElements = (uint)nCount;
            BroadcastTrackBegin_Fingerprint_Event** pElementStart = pElements;
            while (nElements > 0u) {
                uint nElementBatch;
                if (nElements < 536870911u) {
                    nElementBatch = nElements;
                }
                else {
                    nElementBatch = 536870911u;
                }
                uint nBytes = nElementBatch * 4u;
                uint nElementsBytesRead = ReadArchive(ar, (void*)pElementStart, nBytes);
                // A short read throws as in SerializeCutTracks, leaving earlier batches already
                // filled in the array.
                if (nElementsBytesRead != nBytes) {
                    AfxThrowArchiveException(3, 0);
                }
                nElements = nElements - nElementBatch;
                pElementStart = (BroadcastTrackBegin_Fingerprint_Event**)((nint)pElementStart + (int)(nElementBatch * 4u));
            }
        }
	}
	
	/// Return Type: int
	///_First1: char*
	///_First2: char*
	///_Count: size_t->unsigned int
	internal static unsafe int CompareChars(char* _First1, char* _First2, uint _Count) {
        // Returns the sign of the first differing pair compared as unsigned 16-bit code units, or
        // 0 when the count is 0 or all pairs match; "abc" against "abd" with count 3 gives -1.
        int returnVal = 0;
        if (_Count != 0) {
            uint _UCount = _Count;
            char* _UFirst2 = _First2;
            char* _UFirst1 = _First1;
            for (; 
                0 < _UCount; 
                _UFirst1 = _UFirst1 + 1, _UFirst2 = _UFirst2 + 1, _UCount = _UCount - 1) {
                if (*_UFirst1 != *_UFirst2) {
                    if (*_UFirst1 < *_UFirst2) {
                        returnVal = -1;
                    }
                    else {
                        returnVal = 1;
                    }
                    break;
                }
            }
        }
        int ret = returnVal;
        return ret;
	}
	
	/// Return Type: void
	///_Right: std::cs*
	internal static unsafe void MoveWideString(std.cs* @this, std.cs* _Right) {
        // A capacity below 8 at offset 20 means the text is inline, so it is copied. The length at
        // offset 16 plus 1 includes the terminator: a length of 3 copies 4 chars, 8 bytes.
        if (*(uint*)((nint)_Right + 20) < 8u) {
            uint _Count = (uint)(*(int*)((nint)_Right + 16) + 1);
            if (_Count != 0) {
                memmove((void*)@this, (void*)_Right, _Count * 2u);
            }
        }
        else {
            // A capacity of 8 or more means a separate buffer; its address is moved over and the
            // source's slot nulled so the source no longer refers to it.
            char** buffer = (char**)@this;
            if (buffer != null) {
                *buffer = *(char**)_Right;
            }
            *(char**)_Right = null;
        }
        *(int*)((nint)@this + 16) = *(int*)((nint)_Right + 16);
        *(int*)((nint)@this + 20) = *(int*)((nint)_Right + 20);
        // Length and capacity are copied before the source is tidied, so the source is reset only
        // after its values have been taken.
        TidyWideString(_Right, false, 0u);
	}
	
	/// Return Type: std::cs*
	///_Right: std::cs*
	internal static unsafe std.cs* MoveConstructWideString(std.cs* @this, std.cs* _Right) {
        *(int*)((nint)@this + 16) = 0;
        *(int*)((nint)@this + 20) = 0;
        // Length and capacity are zeroed first so the new object starts as an empty string before
        // MoveWideString copies the source's fields over it.
        TidyWideString(@this, false, 0u);
        MoveWideString(@this, _Right);
        return @this;
	}
	
	/// Return Type: void
	internal static unsafe void DestroySingleLock(CSingleLock* that) {
        eru(that);
	}
	
	/// Return Type: void
	internal static unsafe void DestroyLocalTrackEndEvent(Local_BroadcastTrackEndEvent* @this) {
        // The wrapper holds an owned event pointer at offset 0. It is destroyed and deleted with
        // size 96, the same size PostTrackEnd allocates for an end event.
        BroadcastTrackEndEvent* ev = *(BroadcastTrackEndEvent**)@this;
        if (ev != null) {
            DestroyTrackEventBase((BroadcastTrackEvent_Base*)ev);
            delete((void*)ev, 96u);
        }
        *(long*)((nint)@this + 8) = 0L;
	}
	
	/// Return Type: CRuntimeClass*
	internal static unsafe CRuntimeClass* GetRippingThreadRuntimeClass() {
        // The runtime-class getters for both thread types return the same etw() result.
        CRuntimeClass* ret = etw();
        return ret;
	}
	
	/// Return Type: int
	internal static unsafe int RippingThreadInvokeBase(CRippingThread* @this) {
        int returnValue = etq((CWinThread*)@this);
        return returnValue;
	}
	
	/// Return Type: const AFX_MSGMAP*
	internal static unsafe AFX_MSGMAP* GetRippingThreadMessageMap(CRippingThread* @this) {
		AFX_MSGMAP* ret = dop();
        return ret;
	}
	
	/// Return Type: BOOL
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsRippingThreadCutMode(CRippingThread* @this) {
        // The net offset is -72 + 588, so the cut-track data sits 516 bytes past @this.
        bool ret = IsCuttingRipMode((CCutTrackDataInfo*)((nint)@this - 72 + 588));
        return ret;
	}
	
	/// Return Type: void
	internal static unsafe void RippingThreadInvokeBaseVoid(CRippingThread* @this) {
        etl((CWinThread*)@this);
	}
	
	/// Return Type: void
	internal static unsafe void LoadRecordingConfig(CRippingThread* @this) {
        // Six config values are copied into ints at offsets 764 to 784 once per call; later config
        // changes are not seen until this runs again.
        CAutoRipConfig* config = GetCurrentConfig();
        *(int*)((nint)@this + 776) = etd(config);
        *(int*)((nint)@this + 764) = etc(config);
        *(int*)((nint)@this + 768) = etb(config);
        *(int*)((nint)@this + 772) = eta(config);
        *(int*)((nint)@this + 780) = esz(config);
        *(int*)((nint)@this + 784) = esy(config);
	}
	
	/// Return Type: void
	///newRipMode: uint
	internal static unsafe void PostRipModeSwitch(CRippingThread* @this, uint newRipMode) {
        // The thread id is read at net offset -24 (-72 + 48); the new mode travels as wParam.
        // PostThreadMessageW only queues the message and does not wait for it to be handled.
        PostThreadMessageW((uint)(*(int*)((nint)@this - 72 + 48)), WM_RIP_MODE_SWITCH, newRipMode, 0);
	}
	
	/// Return Type: int
	///strTrackName: ATL::CString*
	internal static unsafe int UpdateTrackName(CRippingThread* @this, ATL.af* strTrackName) {
        int ret = 0;
        // The stored name sits at net offset 728 (-72 + 800). For example, a new name equal to the
        // stored one gives CompareCString 0, so nothing is assigned and 0 is returned.
        ATL.af* currentName = (ATL.af*)((nint)@this - 72 + 800);
        // 1 is returned only when currentName is replaced. A name is stored when currentName
        // passes IsCStringEmpty. Otherwise it is stored only when CompareCString reports a
        // difference and IsSameTrackName returns false.
        if (!IsCStringEmpty((ATL.ah*)strTrackName)) {
            if (IsCStringEmpty((ATL.ah*)currentName)) {
                AssignCString(currentName, strTrackName);
                ret = 1;
            }
            else if (CompareCString(currentName, GetString((ATL.ah*)strTrackName)) != 0 
                        && !IsSameTrackName((CTrackNameParser*)((nint)@this - 72 + 144), strTrackName, currentName)) {
                AssignCString(currentName, strTrackName);
                ret = 1;
            }
        }
        return ret;
	}
	
	/// Return Type: DWORD
	internal static unsafe uint GetRippingThreadId(CRippingThread* @this) {
        // The same id that PostRipModeSwitch and the event posters target.
        uint ret = (uint)(*(int*)((nint)@this - 72 + 48));
        return ret;
	}
	
	/// Return Type: void
	///mp3Stream: CRippingMP3Stream*
	///stType: StreamType*
	///ui1: unsigned int*
	///ui2: unsigned int*
	///qualityCode: unsigned short*
	///silenceQualityThresholdLevel: int*
	internal static unsafe void EvaluateStreamQuality(CRippingThread* @this, CRippingMP3Stream* mp3Stream, CSHServerInfo.StreamType* stType, uint* ui1, uint* ui2, ushort* qualityCode, int* silenceQualityThresholdLevel) {
        // The -2 start value is always overwritten, since both branches assign a quality result.
        int retQlty = -2;
        *silenceQualityThresholdLevel = 30;
        // Stream type 2 uses GetStreamQuality with a threshold of 15. Every other stream type
        // starts at 30, which GetStreamQualityAndThreshold receives by pointer and may change.
        if (*(int*)stType == 2) {
            retQlty = GetStreamQuality((CRTMP3Stream*)mp3Stream, ui1, ui2);
            *silenceQualityThresholdLevel = 15;
        }
        else {
            // The raw quality result from either branch is turned into the 16-bit code by
            // ToQualityCode.
            retQlty = GetStreamQualityAndThreshold((CRTMP3Stream*)mp3Stream, ui1, ui2, silenceQualityThresholdLevel);
        }
        *qualityCode = ToQualityCode(@this, retQlty);
	}
	
	/// Return Type: BroadcastTrackBegin_Fingerprint_Event*
	///pSource: BroadcastTrackBegin_Fingerprint_Event*
	internal static unsafe BroadcastTrackBegin_Fingerprint_Event* CopyFingerprintBeginEvent(BroadcastTrackBegin_Fingerprint_Event* @this, BroadcastTrackBegin_Fingerprint_Event* pSource) {
		// Copying runs down a chain: this fingerprint copy, then the begin-event copy, then the
		// base copy, then the position copy. Each level assigns its own fields after its base.
		CopyTrackBeginEvent((BroadcastTrackBeginEvent*)@this, (BroadcastTrackBeginEvent*)pSource);
        *(int*)((nint)@this + 96) = *(int*)((nint)pSource + 96);
        *(int*)((nint)@this + 100) = *(int*)((nint)pSource + 100);
        AssignCString((ATL.af*)((nint)@this + 104), (ATL.af*)((nint)pSource + 104));
        return @this;
	}
	
	/// Return Type: BroadcastTrackBeginEvent*
	///pSource: BroadcastTrackBeginEvent*
	internal static unsafe BroadcastTrackBeginEvent* CopyTrackBeginEvent(BroadcastTrackBeginEvent* @this, BroadcastTrackBeginEvent* pSource) {
		CopyTrackEventBase((BroadcastTrackEvent_Base*)@this, (BroadcastTrackEvent_Base*)pSource);
        // Begin events add a CString at 80, a single byte at 84 and an int at 88 to the base part.
        AssignCString((ATL.af*)((nint)@this + 80), (ATL.af*)((nint)pSource + 80));
        *(byte*)((nint)@this + 84) = *(byte*)((nint)pSource + 84);
        *(int*)((nint)@this + 88) = *(int*)((nint)pSource + 88);
        return @this;
	}
	
	/// Return Type: BroadcastTrackEvent_Base*
	///pSource: BroadcastTrackEvent_Base*
	internal static unsafe BroadcastTrackEvent_Base* CopyTrackEventBase(BroadcastTrackEvent_Base* @this, BroadcastTrackEvent_Base* pSource) {
        // The base part starts with five CStrings at offsets 0 to 16.
        AssignCString((ATL.af*)@this, (ATL.af*)pSource);
        AssignCString((ATL.af*)((nint)@this + 4), (ATL.af*)((nint)pSource + 4));
        AssignCString((ATL.af*)((nint)@this + 8), (ATL.af*)((nint)pSource + 8));
        AssignCString((ATL.af*)((nint)@this + 12), (ATL.af*)((nint)pSource + 12));
        AssignCString((ATL.af*)((nint)@this + 16), (ATL.af*)((nint)pSource + 16));
        // The tags object at offset 20 holds two CStrings, at its offsets 0 and 4.
        BroadcastTrackTags* sourceTags = (BroadcastTrackTags*)((nint)pSource + 20);
        BroadcastTrackTags* tags = (BroadcastTrackTags*)((nint)@this + 20);
        AssignCString((ATL.af*)tags, (ATL.af*)sourceTags);
        AssignCString((ATL.af*)((nint)tags + 4), (ATL.af*)((nint)sourceTags + 4));
        // The position block starts at offset 32 and is copied by its own function.
        CopyTrackPosition((BroadcastTrackPosition*)((nint)@this + 32), (BroadcastTrackPosition*)((nint)pSource + 32));
        return @this;
	}
	
	/// Return Type: BroadcastTrackPosition*
	///pSource: BroadcastTrackPosition*
	internal static unsafe BroadcastTrackPosition* CopyTrackPosition(BroadcastTrackPosition* @this, BroadcastTrackPosition* pSource) {
        // A position holds a CString, then four 64-bit values at 8 to 32 and two ints at 40 and
        // 44.
        AssignCString((ATL.af*)@this, (ATL.af*)pSource);
        *(long*)((nint)@this + 8) = *(long*)((nint)pSource + 8);
        *(long*)((nint)@this + 16) = *(long*)((nint)pSource + 16);
        *(long*)((nint)@this + 24) = *(long*)((nint)pSource + 24);
        *(long*)((nint)@this + 32) = *(long*)((nint)pSource + 32);
        *(int*)((nint)@this + 40) = *(int*)((nint)pSource + 40);
        *(int*)((nint)@this + 44) = *(int*)((nint)pSource + 44);
        return @this;
	}

	/// Return Type: void
	///p: BroadcastTrackBegin_Fingerprint_Event*
	internal static unsafe void ForwardFingerprintTrackBegin(CRippingThread* @this, BroadcastTrackBegin_Fingerprint_Event* p) {
        // The ripper base is taken at @this + 72, so the begin counter and in-track flag change on
        // that object.
        OnFingerprintTrackBegin((CRipperBase*)((nint)@this + 72), p);
	}
	
	/// Return Type: int
	///endEvent: BroadcastTrackEnd_Fingerprint_Event*
	internal static unsafe int PostFingerprintTrackEnd(CRippingThread* @this, BroadcastTrackEnd_Fingerprint_Event* endEvent) {
        // A 104-byte event is allocated and its base constructed. If construction throws, the
        // finally block deletes the raw memory and the exception carries on, and no message is
        // posted.
        BroadcastTrackEnd_Fingerprint_Event* pEvent = (BroadcastTrackEnd_Fingerprint_Event*)@new(104u);
        BroadcastTrackEnd_Fingerprint_Event* eventCopy = null;
        bool constructed = false;
        try {
            if (pEvent != null) {
                ConstructTrackEventBase((BroadcastTrackEvent_Base*)pEvent);
                eventCopy = pEvent;
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                delete((void*)pEvent, 104u);
            }
        }
        // The end event is copied into the heap object, so the caller's endEvent can be released
        // once this returns.
        CopyFingerprintEndEvent(eventCopy, endEvent);
        // The copy's address goes in lParam, cast to int. Nothing here frees it, so the posted
        // copy belongs with the message. The function returns 0 in every case.
        PostThreadMessageW((uint)(*(int*)((nint)@this - 72 + 48)), WM_FINGERPRINT_TRACK_END, 0u, (int)eventCopy);
        int ret = 0;
        return ret;
	}
	
	/// Return Type: BroadcastTrackEnd_Fingerprint_Event*
	///pSource: BroadcastTrackEnd_Fingerprint_Event*
	internal static unsafe BroadcastTrackEnd_Fingerprint_Event* CopyFingerprintEndEvent(BroadcastTrackEnd_Fingerprint_Event* @this, BroadcastTrackEnd_Fingerprint_Event* pSource) {
		// Fingerprint end events add ints at 80, 84, 88, 96 and 100 after the base; offset 92 is
		// not copied.
		CopyTrackEventBase((BroadcastTrackEvent_Base*)@this, (BroadcastTrackEvent_Base*)pSource);
        *(int*)((nint)@this + 80) = *(int*)((nint)pSource + 80);
        *(int*)((nint)@this + 84) = *(int*)((nint)pSource + 84);
        *(int*)((nint)@this + 88) = *(int*)((nint)pSource + 88);
        *(int*)((nint)@this + 96) = *(int*)((nint)pSource + 96);
        *(int*)((nint)@this + 100) = *(int*)((nint)pSource + 100);
        return @this;
	}
	
	/// Return Type: void
	///p: BroadcastTrackEnd_Fingerprint_Event*
	internal static unsafe void ForwardFingerprintTrackEnd(CRippingThread* @this, BroadcastTrackEnd_Fingerprint_Event* p) {
        // The end counter and flag are updated on the base at @this + 72.
        OnTrackEnd((CRipperBase*)((nint)@this + 72), (BroadcastTrackEndEvent*)p);
	}
	
	/// Return Type: void
	///ev: BroadcastTrackEndEvent*
	internal static unsafe void PostTrackEnd(CRippingThread* @this, BroadcastTrackEndEvent* ev) {
        // The net offset here is 0 (-72 + 72), so the counters are updated on the object at @this
        // before the copy is made and posted.
        OnTrackEnd((CRipperBase*)((nint)@this - 72 + 72), ev);
        // 96 bytes are allocated for a plain end event, the size DestroyLocalTrackEndEvent deletes
        // with.
        BroadcastTrackEndEvent* pEvent = (BroadcastTrackEndEvent*)@new(96u);
        BroadcastTrackEndEvent* eventCopy = null;
        bool constructed = false;
        try {
            if (pEvent != null) {
                ConstructTrackEventBase((BroadcastTrackEvent_Base*)pEvent);
                eventCopy = pEvent;
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                delete((void*)pEvent, 96u);
            }
        }
        // The base part is copied, then the three ints at 80, 84 and 88 are assigned directly
        // instead of through a copy function.
        CopyTrackEventBase((BroadcastTrackEvent_Base*)eventCopy, (BroadcastTrackEvent_Base*)ev);
        *(int*)((nint)eventCopy + 80) = *(int*)((nint)ev + 80);
        *(int*)((nint)eventCopy + 84) = *(int*)((nint)ev + 84);
        *(int*)((nint)eventCopy + 88) = *(int*)((nint)ev + 88);
        // The heap copy's address is posted with WM_TRACK_END; no counter update or free follows
        // here.
        PostThreadMessageW((uint)(*(int*)((nint)@this - 72 + 48)), WM_TRACK_END, 0u, (int)eventCopy);
	}
	
	/// Return Type: void
	///pSource: CAssoc*
	internal static unsafe void FreeAssoc(lu* @this, lu.CAssoc* pSource) {
		// Same free-list push as the other FreeAssoc overloads. When the count reaches zero, the
		// map is passed to RemoveAll.
		DestroyCString((ATL.af*)pSource);
        *(uint*)((nint)pSource + 8) = *(uint*)((nint)@this + 16);
        *(uint*)((nint)@this + 16) = (uint)pSource;
        *(int*)((nint)@this + 12) = *(int*)((nint)@this + 12) - 1;
        if (*(int*)((nint)@this + 12) == 0) {
            RemoveAll(@this);
        }
	}
	
	/// Return Type: void
	///pSource: CAssoc*
	internal static unsafe void FreeAssoc(lv* @this, lv.CAssoc* pSource) {
        // Same free-list push. When the count reaches zero, the map is passed to RemoveAll.
        DestroyCString((ATL.af*)pSource);
        *(uint*)((nint)pSource + 8) = *(uint*)((nint)@this + 16);
        *(uint*)((nint)@this + 16) = (uint)pSource;
        *(int*)((nint)@this + 12) = *(int*)((nint)@this + 12) - 1;
        if (*(int*)((nint)@this + 12) == 0) {
            RemoveAll(@this);
        }
	}
	
	/// Return Type: void
	///nCount: int
	internal static unsafe void SerializeLocalTrackEndEvents(CArchive* ar, Local_BroadcastTrackEndEvent** pElements, int nCount) {
        int argsValid;
        if (nCount != 0 
                    && pElements == null) {
            argsValid = 0;
        }
        else {
            argsValid = 1;
        }
        if (argsValid == 0) {
            AfxThrowInvalidArgException();
        }
        bool isStoring = (*(int*)((nint)ar + 24) & 1) == 0;
        if (isStoring) {
            uint nElements = (uint)nCount;
            Local_BroadcastTrackEndEvent** pElementStart = pElements;
            while (nElements > 0u) {
                uint nElementBatch;
                if (nElements < 536870911u) {
                    nElementBatch = nElements;
                }
                else {
                    nElementBatch = 536870911u;
                }
                WriteArchive(ar, (void*)pElementStart, nElementBatch * 4u);
                nElements = nElements - nElementBatch;
                pElementStart = (Local_BroadcastTrackEndEvent**)((nint)pElementStart + (int)(nElementBatch * 4u));
            }
        }
        else {
            uint nElements = (uint)nCount;
            Local_BroadcastTrackEndEvent** pElementStart = pElements;
            while (nElements > 0u) {
                uint nElementBatch;
                if (nElements < 536870911u) {
                    nElementBatch = nElements;
                }
                else {
                    nElementBatch = 536870911u;
                }
                uint nBytes = nElementBatch * 4u;
                uint nElementsBytesRead = ReadArchive(ar, (void*)pElementStart, nBytes);
                if (nElementsBytesRead != nBytes) {
                    AfxThrowArchiveException(3, 0);
                }
                nElements = nElements - nElementBatch;
                pElementStart = (Local_BroadcastTrackEndEvent**)((nint)pElementStart + (int)(nElementBatch * 4u));
            }
        }
	}
	
	/// Return Type: void
	///nCount: int
	internal static unsafe void SerializeLocalTrackBeginEvents(CArchive* ar, Local_BroadcastTrackBeginEvent** pElements, int nCount) {
        int argsValid;
        if (nCount != 0 
                    && pElements == null) {
            argsValid = 0;
        }
        else {
            argsValid = 1;
        }
        if (argsValid == 0) {
            AfxThrowInvalidArgException();
        }
        bool isStoring = (*(int*)((nint)ar + 24) & 1) == 0;
        if (isStoring) {
            uint nElements = (uint)nCount;
            Local_BroadcastTrackBeginEvent** pElementStart = pElements;
            while (nElements > 0u) {
                uint nElementBatch;
                if (nElements < 536870911u) {
                    nElementBatch = nElements;
                }
                else {
                    nElementBatch = 536870911u;
                }
                WriteArchive(ar, (void*)pElementStart, nElementBatch * 4u);
                nElements = nElements - nElementBatch;
                pElementStart = (Local_BroadcastTrackBeginEvent**)((nint)pElementStart + (int)(nElementBatch * 4u));
            }
        }
        else {
            uint nElements = (uint)nCount;
            Local_BroadcastTrackBeginEvent** pElementStart = pElements;
            while (nElements > 0u) {
                uint nElementBatch;
                if (nElements < 536870911u) {
                    nElementBatch = nElements;
                }
                else {
                    nElementBatch = 536870911u;
                }
                uint nBytes = nElementBatch * 4u;
                uint nElementsBytesRead = ReadArchive(ar, (void*)pElementStart, nBytes);
                if (nElementsBytesRead != nBytes) {
                    AfxThrowArchiveException(3, 0);
                }
                nElements = nElements - nElementBatch;
                pElementStart = (Local_BroadcastTrackBeginEvent**)((nint)pElementStart + (int)(nElementBatch * 4u));
            }
        }
	}
	
	/// Return Type: void
	internal static unsafe void AsfNotifierNoOp(IASFNotifier* @this) {
	}
	
	/// Return Type: BOOL
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RippingThread2DefaultTrue(CRippingThread2* @this) {
        // These CRippingThread2 defaults return fixed values, true and 1, whatever the object
        // holds.
        bool ret = true;
        return ret;
	}
	
	/// Return Type: void
	internal static unsafe void RippingThread2NoOp(CRippingThread2* @this) {
	}
	
	/// Return Type: CRuntimeClass*
	internal static unsafe CRuntimeClass* GetRippingThread2RuntimeClass() {
        CRuntimeClass* ret = etw();
        return ret;
	}
	
	/// Return Type: int
	internal static unsafe int RippingThread2DefaultOne(CRippingThread2* @this) {
        int ret = 1;
        return ret;
	}
	
	/// Return Type: int
	internal static unsafe int RippingThread2InvokeBase(CRippingThread2* @this) {
        int ret = etq((CWinThread*)@this);
        return ret;
	}
	
	/// Return Type: const AFX_MSGMAP*
	internal static unsafe AFX_MSGMAP* GetRippingThread2MessageMap(CRippingThread2* @this) {
		AFX_MSGMAP* ret = dsq();
        return ret;
	}
	
	/// Return Type: void
	internal static unsafe void RippingThread2InvokeBaseVoid(CRippingThread2* @this) {
        etl((CWinThread*)@this);
	}
	
	/// Return Type: void
	///newRipMode: uint
	internal static unsafe void PostRipModeSwitch(CRippingThread2* @this, uint newRipMode) {
        // This variant posts WM_RIP_MODE_SWITCH2 to the same net thread-id slot at -24.
        PostThreadMessageW((uint)(*(int*)((nint)@this - 72 + 48)), WM_RIP_MODE_SWITCH2, newRipMode, 0);
	}

	/// Return Type: PWAVEFORMATEX
	internal static unsafe tWAVEFORMATEX* GetRecordingWaveFormat(CRippingThread2* @this) {
        // The wave format is looked up from the int at net offset 692 (-72 + 764).
        tWAVEFORMATEX* ret = GetWaveFormat(*(int*)((nint)@this - 72 + 764));
        return ret;
	}
	
	/// Return Type: DWORD
	internal static unsafe uint GetRippingThreadId(CRippingThread2* @this) {
        uint ret = (uint)(*(int*)((nint)@this - 72 + 48));
        return ret;
	}
	
	/// Return Type: int
	///strTrackName: ATL::CString*
	internal static unsafe int UpdateTrackName(CRippingThread2* @this, ATL.af* strTrackName) {
        // Always 1, so this thread type reports every name as changed without storing it.
        int ret = 1;
        return ret;
	}
	
	/// Return Type: int
	///endEvent: BroadcastTrackEnd_Fingerprint_Event*
	internal static unsafe int PostFingerprintTrackEnd(CRippingThread2* @this, BroadcastTrackEnd_Fingerprint_Event* endEvent) {
        // Same allocate, construct, copy and post sequence as the CRippingThread version, but the
        // posted message is WM_PROCESS_TRACK_END.
        BroadcastTrackEnd_Fingerprint_Event* pEvent = (BroadcastTrackEnd_Fingerprint_Event*)@new(104u);
        BroadcastTrackEnd_Fingerprint_Event* eventCopy = null;
        bool constructed = false;
        try {
            if (pEvent != null) {
                ConstructTrackEventBase((BroadcastTrackEvent_Base*)pEvent);
                eventCopy = pEvent;
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                delete((void*)pEvent, 104u);
            }
        }
        CopyFingerprintEndEvent(eventCopy, endEvent);
        PostThreadMessageW((uint)(*(int*)((nint)@this - 72 + 48)), WM_PROCESS_TRACK_END, 0u, (int)eventCopy);
        int ret = 0;
        return ret;
	}

    /// Return Type: void
	internal static unsafe void RegisterStaticCleanup() {
        // ReleaseConfig is registered to run at process exit through _atexit_m.
        _atexit_m(&ReleaseConfig);
	}

    /// Return Type: WishLogicRoot*
	[SecurityCritical]
	[DebuggerStepThrough]
    internal static unsafe WishLogicRoot* SetBusinessLogic(WishLogicRoot* that, Wishlist.IWishFulfillingBusinessLogic logic) {
        // Only the Target of the existing handle is replaced, so the handle value stored in native
        // memory stays the same and GetBusinessLogic finds the new object.
        IntPtr nativeAddr = new IntPtr(*(void**)that);
        GCHandle managedAddr = (GCHandle)nativeAddr;
        managedAddr.Target = logic;
        return that;
	}

	/// Return Type: WishLogicRoot*
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe WishLogicRoot* AllocBusinessLogicHandle(WishLogicRoot* that) {
        // A normal GCHandle is allocated with no target. Its value is stored in the first pointer
        // slot and keeps whatever target is set alive until FreeBusinessLogicHandle.
        IntPtr nativeAddr = (IntPtr)GCHandle.Alloc(null);
        *(void**)that = nativeAddr.ToPointer();
        return that;
	}
	
	/// Return Type: int
	///key: ATL::CString*
	internal static unsafe int GetConfigInt(ATL.af* key) {
        // The CString key is copied into a managed string and looked up in the shared Config
        // instance; no default is supplied here.
        int fromCfgFileDefault = BelsaTra.BaseServicesNet.Config.Instance.GetInt(new string(GetString((ATL.ah*)key)));
        return fromCfgFileDefault;
	}
	
	/// Return Type: BOOL
	///key: ATL::CString*
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GetConfigFlag(ATL.af* key) {
        // Same key conversion as GetConfigInt, returning the instance's Is result for that key.
        bool fromCfgFileDefault = BelsaTra.BaseServicesNet.Config.Instance.Is(new string(GetString((ATL.ah*)key)));
        return fromCfgFileDefault;
	}
}
