/*
 * Connects native C++ objects to Win32, Winsock, MFC and managed .NET code by reading and writing
 * their fields at fixed byte offsets. The allocation helpers (cyu, cyv, daw, ddw) share one sized
 * and over-aligned allocation scheme, and dar is the teardown that pairs with daw-sized blocks.
 * The CRipPage handlers drive a decoder held at +616, and its paused flag at +588 decides whether
 * incoming MP3 buffers are played. Each managed object (data model, business logic, context
 * config) is reached through a GCHandle whose 32-bit value sits in the first word of a root field.
 * That handle must be allocated, then given a target, before the getters return anything but null.
 * The CRippingThreadContextImpl callbacks turn native strings and structs into managed values and
 * forward them to the business logic reached through e+8.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
  /// <summary>
  /// Sets up the critical section embedded at e+8 with a spin count of 0. Returns 0 on success,
  /// otherwise an HRESULT built from GetLastError.
  /// </summary>
  internal static unsafe int InitCriticalSection(CCriticalSection* e)
  {
    uint result = Module1.InitializeCriticalSectionAndSpinCount((_RTL_CRITICAL_SECTION*) ((IntPtr) e + 8), 0U);
    if (result == 0U)
    {
      uint lastError = Module1.GetLastError();
      // A positive Win32 code keeps its low 16 bits, is tagged with facility 7 (0x70000) and gets
      // the severity bit. For example, error 5 becomes 0x80070005. A code of 0, or one that
      // already has its top bit set, is returned unchanged.
      uint hresult = !((int) lastError > 0) ? lastError : (uint) ((int) lastError & (int) ushort.MaxValue | 458752 | int.MinValue);
      return (int) hresult;
    }
    return 0;
  }

  internal static unsafe void ResetQueueEvent(CReporterQueue* e)
  {
    // The int at +8 is an index into an array of event handles that starts at +40, with 4 bytes
    // per entry. Index 2, for example, resets the handle stored at +48.
    Module1.ResetEvent(*(int*) ((IntPtr) e + 40 + *(int*) ((IntPtr) e + 8) * 4));
  }

  /// <summary>
  /// The body is empty, so both arguments are ignored and calling it has no effect.
  /// </summary>
  internal static unsafe void cxc(CReporter* e, CXMLObjLogin* objLogin)
  {
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsReporterRunning(CReporter* e)
  {
    // The reporter counts as running exactly when the 32-bit field at +84 is non-zero.
    return *(int*) ((IntPtr) e + 84) != 0;
  }

  /// <summary>
  /// Copies only the first 32-bit word of e into f and returns f, so calls can be chained on the
  /// destination.
  /// </summary>
  internal static unsafe std.ki* cxw(std.kj* e, std.ki* f)
  {
    *(int*) f = *(int*) e;
    return f;
  }

  /// <summary>
  /// Same one-word copy as cxw, from a std.kk into a std.kc, returning the destination.
  /// </summary>
  internal static unsafe std.kc* cyb(std.kk* e, std.kc* f)
  {
    *(int*) f = *(int*) e;
    return f;
  }

  internal static unsafe void cye(std.kl* e)
  {
    // The first word of e holds a pointer. It is handed to cys together with the value 1.
    std.kn* kn = (std.kn*) *(int*) e;
    Module1.cys(kn, 1U);
  }

  internal static unsafe void cyf(std.km* e)
  {
    // Same pattern as cye: the pointer in the first word of e goes to cyt with 1.
    std.kq* kq = (std.kq*) *(int*) e;
    Module1.cyt(kq, 1U);
  }

  internal static unsafe std.kn* cyu(uint _Count, std.kn* __unnamed001, [MarshalAs(UnmanagedType.U1)] bool _Try_aligned_allocation)
  {
    uint block = 0;
    if (_Count != 0U)
    {
      // 59652323 is the largest count whose byte size still fits in 32 bits: 59652323 * 72 =
      // 4294967256. One more element would wrap the multiplication, so larger counts go to eev
      // first.
      if (59652323U < _Count)
        Module1.eev();
      uint size = _Count * 72U;
      if (_Try_aligned_allocation && 4096U <= size)
      {
        // The 35 extra bytes are 31 for rounding up to a 32-byte boundary plus 4 for the word that
        // stores the raw pointer.
        uint paddedSize = size + 35U;
        // If adding 35 wrapped past 2^32, the sum is no larger than size. Such a request is sent
        // to eev rather than allocating a short block.
        if (paddedSize <= size)
          Module1.eev();
        uint raw = (uint) Module1.@new(paddedSize);
        if (raw == 0U)
          Module1._invalid_parameter_noinfo_noreturn();
        // Rounds raw+35 down to a multiple of 32. For example, raw 0x1000 gives 0x1023 & ~0x1F =
        // 0x1020, which leaves at least 4 bytes below the aligned address.
        uint aligned = (raw + 35U) & 4294967264U;
        *((int*) aligned - 1) = (int) raw;
        block = aligned;
      }
      else
      {
        block = (uint) Module1.@new(size);
        if (block == 0U)
          Module1._invalid_parameter_noinfo_noreturn();
      }
    }
    // block stays 0 when _Count is 0, so an empty request returns a null pointer without calling
    // @new.
    return (std.kn*) block;
  }

  /// <summary>
  /// Same allocation scheme as cyu, but for 12-byte elements.
  /// </summary>
  internal static unsafe std.kq* cyv(uint _Count, std.kq* __unnamed001, [MarshalAs(UnmanagedType.U1)] bool _Try_aligned_allocation)
  {
    uint block = 0;
    if (_Count != 0U)
    {
      // 357913941 * 12 = 4294967292 is the last product that fits in 32 bits, so this is the
      // overflow bound for 12-byte elements.
      if (357913941U < _Count)
        Module1.eev();
      uint size = _Count * 12U;
      if (_Try_aligned_allocation && 4096U <= size)
      {
        uint paddedSize = size + 35U;
        if (paddedSize <= size)
          Module1.eev();
        uint raw = (uint) Module1.@new(paddedSize);
        if (raw == 0U)
          Module1._invalid_parameter_noinfo_noreturn();
        uint aligned = (raw + 35U) & 4294967264U;
        *((int*) aligned - 1) = (int) raw;
        block = aligned;
      }
      else
      {
        block = (uint) Module1.@new(size);
        if (block == 0U)
          Module1._invalid_parameter_noinfo_noreturn();
      }
    }
    return (std.kq*) block;
  }

  internal static unsafe void cyz(std.gx.sentry* e)
  {
    // The sentry is passed to cza as its _Sentry_base.
    Module1.cza((std.gx._Sentry_base*) e);
  }

  /// <summary>
  /// Shuts down both directions (how = 2) before closing. The socket is closed even if shutdown
  /// fails. On failure *dwErr gets the Winsock error and -1 is returned.
  /// On success *dwErr is left untouched.
  /// </summary>
  internal static unsafe int close_socket(int s, uint* dwErr)
  {
    int result = Module1.shutdown((uint) s, 2);
    if (result == -1)
      *(int*) dwErr = Module1.WSAGetLastError();
    // If shutdown and closesocket both fail, *dwErr ends up holding the closesocket error, which
    // overwrites the one from shutdown.
    if (Module1.closesocket((uint) s) == -1)
    {
      result = -1;
      *(int*) dwErr = Module1.WSAGetLastError();
    }
    return result;
  }

  internal static unsafe int SendString(CRTSocket* e, std.cj* buff, uint nLength)
  {
    // The narrow string at buff keeps its characters inline unless the word at +20 is 16 or more,
    // in which case the first word points to them. nLength is sent as given and is not compared
    // with the string, and the socket handle is read from e+4.
    sbyte* data = 16U <= (uint) *(int*) ((IntPtr) buff + 20) ? (sbyte*) *(int*) buff : (sbyte*) buff;
    return Module1.send((uint) *(int*) ((IntPtr) e + 4), data, (int) nLength, 0);
  }

  internal static unsafe void dap(std.kt* e)
  {
    // Hands e straight to dar, which releases the elements and the storage.
    Module1.dar(e);
  }

  /// <summary>
  /// Moves the three-word buffer from _Right into e and then zeroes _Right. Afterwards, e owns the
  /// storage and _Right is empty, so dar on _Right does nothing. The return value is e.
  /// </summary>
  internal static unsafe std.kt* daq(std.kt* e, std.kt* _Right)
  {
    *(int*) e = 0;
    *(int*) ((IntPtr) e + 4) = 0;
    *(int*) ((IntPtr) e + 8) = 0;
    *(int*) e = *(int*) _Right;
    *(int*) ((IntPtr) e + 4) = *(int*) ((IntPtr) _Right + 4);
    *(int*) ((IntPtr) e + 8) = *(int*) ((IntPtr) _Right + 8);
    *(int*) _Right = 0;
    *(int*) ((IntPtr) _Right + 4) = 0;
    *(int*) ((IntPtr) _Right + 8) = 0;
    return e;
  }

  internal static unsafe void dar(std.kt* e)
  {
    // A null first pointer means nothing was ever allocated, so there is nothing to tidy or
    // release.
    if (*(int*) e == 0)
      return;
    std.cj* last = (std.cj*) *(int*) ((IntPtr) e + 4);
    std.cj* first = (std.cj*) *(int*) e;
    std.cj* current = first;
    // Walks the 24-byte string elements from the first word up to the second word and tidies each
    // one before the storage itself is released.
    while (current != last)
    {
      Module1.TidyString(current, true, 0U);
      current = (std.cj*) ((IntPtr) current + 24);
    }
    // The count covers capacity, not size. It comes from the third word (end of storage) minus the
    // first word. For example, 0x1000 to 0x1048 gives 72 / 24 = 3 elements, which matches what daw
    // allocated.
    uint count = (uint) ((*(int*) ((IntPtr) e + 8) - *(int*) e) / 24);
    // After the block is handed to dav, all three words are zeroed. A second call then stops at
    // the null check.
    Module1.dav((std.cj*) *(int*) e, count);
    *(int*) e = 0;
    *(int*) ((IntPtr) e + 4) = 0;
    *(int*) ((IntPtr) e + 8) = 0;
  }

  /// <summary>
  /// Same allocation scheme as cyu, for 24-byte elements, which is the size dar walks and releases.
  /// </summary>
  internal static unsafe std.cj* daw(uint _Count, std.cj* __unnamed001, [MarshalAs(UnmanagedType.U1)] bool _Try_aligned_allocation)
  {
    uint block = 0;
    if (_Count != 0U)
    {
      // 178956970 * 24 = 4294967280 still fits in 32 bits, so it is the highest count accepted for
      // 24-byte elements.
      if (178956970U < _Count)
        Module1.eev();
      uint size = _Count * 24U;
      if (_Try_aligned_allocation && 4096U <= size)
      {
        uint paddedSize = size + 35U;
        if (paddedSize <= size)
          Module1.eev();
        uint raw = (uint) Module1.@new(paddedSize);
        if (raw == 0U)
          Module1._invalid_parameter_noinfo_noreturn();
        uint aligned = (raw + 35U) & 4294967264U;
        *((int*) aligned - 1) = (int) raw;
        block = aligned;
      }
      else
      {
        block = (uint) Module1.@new(size);
        if (block == 0U)
          Module1._invalid_parameter_noinfo_noreturn();
      }
    }
    return (std.cj*) block;
  }

  internal static unsafe void RipPageOnSize(CRipPage* e, int cx, int cy)
  {
    // After epp runs on the window, the handle at +32 has its whole client area invalidated (null
    // rectangle, no erase). UpdateWindow then repaints it at once instead of waiting for the next
    // paint message.
    Module1.epp((CWnd*) e);
    Module1.InvalidateRect(*(int*) ((IntPtr) e + 32), (tagRECT*) null, 0);
    Module1.UpdateWindow(*(int*) ((IntPtr) e + 32));
  }

  internal static unsafe CRuntimeClass* GetRipPageRuntimeClass() => Module1.epo();

  internal static unsafe void DestroyAudioDevice(sAUDIO_DEVICE* e) => Module1.TidyWideString((std.cs*) e, true, 0U);

  internal static unsafe AFX_MSGMAP* GetRipPageMessageMap(CRipPage* e) => Module1.dcl();

  internal static unsafe int dco(CRipPage* e, uint wParam, int lParam)
  {
    // The message is accepted and ignored: 0 is returned whatever wParam and lParam are.
    return 0;
  }

  internal static unsafe void DestroyRipPage(CRipPage* e)
  {
    // The order matters. The dialog base is torn down first, then the data model's button state is
    // reset, the three listener calls run and cup gets the word at +584. Member destruction
    // follows, and eou is called last.
    Module1.eoz();
    Module1.DestroyResizableDialog((CResizableDialog*) e);
    // The data model is reached through the GCHandle stored at +596, and the button is put back to
    // show ripping.
    Module1.GetDataModel((DataModelRoot*) ((IntPtr) e + 596)).RippingButtonState = AutoRip.EnumRippingButtonState.ShowRippingButton;
    // The listener pointer is e+576, or null when e itself is null. The same pointer is computed
    // again for eox, eow and eov.
    IRSConfigListener* listener = (IRSConfigListener*) null;
    if (e != null)
      listener = (IRSConfigListener*) ((IntPtr) e + 576);
    Module1.eox(listener);
    IRSConfigListener* listener1 = (IRSConfigListener*) null;
    if (e != null)
      listener1 = (IRSConfigListener*) ((IntPtr) e + 576);
    Module1.eow(listener1);
    IRSConfigListener* listener2 = (IRSConfigListener*) null;
    if (e != null)
      listener2 = (IRSConfigListener*) ((IntPtr) e + 576);
    Module1.eov(listener2);
    Module1.cup(*(int*) ((IntPtr) e + 584));
    Module1.DestroyRipPageMembers(e);
    Module1.eou();
  }

  /// <summary>
  /// When IsDefaultAudioDeviceUsed() returns true the decoder gets device 0. Otherwise the id from
  /// GetChosenAudioDevice() is stored at +612 and then passed on, so +612 keeps the last explicit
  /// choice.
  /// </summary>
  internal static unsafe int RipPageOnAudioDeviceChanged(CRipPage* e, uint wParam, int lParam)
  {
    bool flag = true;
    int deviceId = Module1.GetChosenAudioDevice();
    // With the default device in use, the decoder is told 0, and the id just read is not stored.
    if (Module1.IsDefaultAudioDeviceUsed() == flag)
    {
      Module1.SetDecoderDevice((CDecoderManager*) ((IntPtr) e + 616), 0);
    }
    else
    {
      *(int*) ((IntPtr) e + 612) = deviceId;
      Module1.SetDecoderDevice((CDecoderManager*) ((IntPtr) e + 616), *(int*) ((IntPtr) e + 612));
    }
    return 0;
  }

  internal static unsafe int RipPageOnSocialRadiosAutoDownloadChanged(CRipPage* e, uint wParam, int lParam)
  {
    Module1.GetBridge((BridgeRoot*) ((IntPtr) e + 592)).OnSocialRadiosAutoDownloadChanged();
    return 0;
  }

  /// <summary>
  /// Sets the byte flag at +608 to 1 and nothing else.
  /// </summary>
  internal static unsafe void dcw(CRipPage* e) => *(sbyte*) ((IntPtr) e + 608) = (sbyte) 1;

  internal static unsafe int RipPageOnEraseBkgnd(CRipPage* e, CDC* pDC)
  {
    // Background erasing is passed to the base page's handler, and its result is returned.
    int result = Module1.eon((CBasePage*) e, pDC);
    return result;
  }

  internal static unsafe int RipPageOnPlayMp3Buffer(CRipPage* e, uint wParam, int lParam)
  {
    // The MP3 buffer pointer arrives in wParam.
    MP3_BUFFER* pBuffer = (MP3_BUFFER*) wParam;
    // The buffer is played only when the paused byte at +588 is 0. RipPageSetPaused writes that
    // byte.
    if (0 == *(byte*) ((IntPtr) e + 588))
      Module1.PlayDecoderBuffer((CDecoderManager*) ((IntPtr) e + 616), pBuffer);
    // The buffer is destroyed and its 40 bytes freed whether or not it was played, so this handler
    // takes ownership of every non-null buffer it receives.
    if (pBuffer != (MP3_BUFFER*) null)
    {
      Module1.DestroyMp3Buffer(pBuffer);
      Module1.delete((void*) pBuffer, 40U);
    }
    return 0;
  }

  internal static unsafe void RipPageSetPaused(CRipPage* e, [MarshalAs(UnmanagedType.U1)] bool pause)
  {
    *(bool*) ((IntPtr) e + 588) = pause;
    // Passes the stored byte rather than the argument, so the decoder state and the +588 flag read
    // by RipPageOnPlayMp3Buffer always agree.
    Module1.PauseDecoder((CDecoderManager*) ((IntPtr) e + 616), *(byte*) ((IntPtr) e + 588) != (byte) 0);
  }

  /// <summary>
  /// Stops the decoder held at +616.
  /// </summary>
  internal static unsafe void RipPageStopPlayback(CRipPage* e) => Module1.StopDecoder((CDecoderManager*) ((IntPtr) e + 616));

  [SecuritySafeCritical]
  internal static unsafe AutoRip.IRadioDataModel GetDataModel(DataModelRoot* e)
  {
    // The first word holds a GCHandle value. The data model is that handle's target, which is null
    // if no target was assigned, and the cast requires an IRadioDataModel.
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) e);
    return (AutoRip.IRadioDataModel) gcHandle.Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeDataModelHandle(DataModelRoot* e)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) e);
    // After freeing, the field is zeroed so the released handle value is no longer kept.
    gcHandle.Free();
    *(int*) e = 0;
  }

  internal static unsafe std.cs* AssignWideString(std.cs* e, std.cs* _Right)
  {
    // Self-assignment returns at once. Otherwise the whole of _Right, from position 0 to npos, is
    // copied into e.
    if ((IntPtr) e != (IntPtr) _Right)
      Module1.AssignWideString(e, _Right, 0U, Module1.npos);
    return e;
  }

  internal static unsafe void DestroyConverterFileProperties(ConverterDefs.ConverterFileProperties* e) => Module1.DestroyCString((ATL.af*) e);

  internal static unsafe void DestroySharedPtr(boost.ck* e)
  {
    boost.detail.shared_count* sharedCount = (boost.detail.shared_count*) ((IntPtr) e + 4);
    // A zero count word at +4 means the shared pointer is empty, so there is no count to release.
    if (*(int*) sharedCount == 0)
      return;
    Module1.ReleaseSharedCount(*(int*) sharedCount);
  }

  internal static IEncoder.ECustomFormat EncodeType_to_ECustomFormat(AutoRipFileProperties.EncodeType et)
  {
    // ET_1 maps to 128 and ET_2 to 192. Every other value, including unnamed ones, falls to
    // MP3_96.
    switch (et)
    {
      case AutoRipFileProperties.EncodeType.ET_1:
        return IEncoder.ECustomFormat.MP3_128;
      case AutoRipFileProperties.EncodeType.ET_2:
        return IEncoder.ECustomFormat.MP3_192;
      default:
        return IEncoder.ECustomFormat.MP3_96;
    }
  }

  internal static unsafe void dds(std.cu* e)
  {
    std.cz* cz = (std.cz*) *(int*) e;
    Module1.ddv(cz, 1U);
  }

  internal static unsafe std.cz* ddw(uint _Count, std.cz* __unnamed001, [MarshalAs(UnmanagedType.U1)] bool _Try_aligned_allocation)
  {
    uint block = 0;
    if (_Count != 0U)
    {
      if (357913941U < _Count)
        Module1.eev();
      uint size = _Count * 12U;
      if (_Try_aligned_allocation && 4096U <= size)
      {
        uint paddedSize = size + 35U;
        if (paddedSize <= size)
          Module1.eev();
        uint raw = (uint) Module1.@new(paddedSize);
        if (raw == 0U)
          Module1._invalid_parameter_noinfo_noreturn();
        uint aligned = (raw + 35U) & 4294967264U;
        *((int*) aligned - 1) = (int) raw;
        block = aligned;
      }
      else
      {
        block = (uint) Module1.@new(size);
        if (block == 0U)
          Module1._invalid_parameter_noinfo_noreturn();
      }
    }
    return (std.cz*) block;
  }

  internal static unsafe void DestroyRipperDllApp(CRipperDllApp* e) => Module1.DestroyWinApp((CWinApp*) e);

  internal static unsafe int RipperDllAppProcessWndProcException(CRipperDllApp* f, CException* e, tagMSG* pMsg)
  {
    int result = Module1.WinAppProcessWndProcException(e, pMsg);
    return result;
  }

  /// <summary>
  /// Always returns the constant 5000, whatever the app object holds.
  /// </summary>
  internal static unsafe uint ded(CWinApp* e) => 5000;

  /// <summary>
  /// Always returns a null pointer.
  /// </summary>
  internal static unsafe void* dee(CWinApp* e) => (void*) null;

  internal static unsafe uint def(CWinApp* e) => 0;

  /// <summary>
  /// deg through del each test a single bit of the flag word at +172 and return the masked value,
  /// not 0 or 1. For example, deg returns 32 when bit 5 is set and 0 otherwise.
  /// </summary>
  internal static unsafe int deg(CWinApp* e)
  {
    return *(int*) ((IntPtr) e + 172) & 32;
  }

  internal static unsafe int deh(CWinApp* e)
  {
    return *(int*) ((IntPtr) e + 172) & 16;
  }

  internal static unsafe int dei(CWinApp* e)
  {
    return *(int*) ((IntPtr) e + 172) & 8;
  }

  internal static unsafe int dej(CWinApp* e)
  {
    return *(int*) ((IntPtr) e + 172) & 4;
  }

  internal static unsafe int dek(CWinApp* e)
  {
    return *(int*) ((IntPtr) e + 172) & 2;
  }

  internal static unsafe int del(CWinApp* e)
  {
    // The lowest bit of the +172 flag word, returned as 1 or 0.
    return *(int*) ((IntPtr) e + 172) & 1;
  }

  /// <summary>
  /// Returns its argument unchanged.
  /// </summary>
  internal static unsafe CRipperFolders* den(CRipperFolders* e) => e;

  /// <summary>
  /// Always true, whatever the context.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool dev(CRippingThreadContextImpl* e) => true;

  /// <summary>
  /// Always false, whatever the context.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool dew(CRippingThreadContextImpl* e) => false;

  /// <summary>
  /// The three GetStopIf getters read the managed config through the handle at e+4. They need
  /// SetContextConfig to have assigned a config first, or the property access has no object.
  /// </summary>
  internal static unsafe int GetStopIfTrackIsLongerThan(CRippingThreadContextImpl* e) => Module1.GetContextConfig((ContextConfigRoot*) ((IntPtr) e + 4)).StopIfTrackIsLongerThan;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool GetStopIfTrackIsTooLong(CRippingThreadContextImpl* e) => Module1.GetContextConfig((ContextConfigRoot*) ((IntPtr) e + 4)).StopIfTrackIsTooLong;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool GetStopIfStationIsFarEast(CRippingThreadContextImpl* e) => Module1.GetContextConfig((ContextConfigRoot*) ((IntPtr) e + 4)).StopIfStationIsFarEast;

  internal static unsafe void OnRipperStopped(
    CRippingThreadContextImpl* e,
    ATL.af* streamUid,
    eServerStopCode stopCode)
  {
    // The managed logic may be unset, and in that case the event is dropped. Some handlers below
    // call GetBusinessLogic without this check.
    if (Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)) == null)
      return;
    // The stream uid is copied into a new managed string, and the native stop code is passed on as
    // its integer value.
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).OnRipperStopped(new string(Module1.GetString((ATL.ah*) streamUid)), (int) stopCode);
  }

  internal static unsafe void OnRipperStarted(CRippingThreadContextImpl* e, ATL.af* streamUid)
  {
    if (Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)) == null)
      return;
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).OnRipperStarted(new string(Module1.GetString((ATL.ah*) streamUid)));
  }

  /// <summary>
  /// Does not test the business logic for null first, so it needs it to be already assigned.
  /// </summary>
  internal static unsafe void AddFailedServer(CRippingThreadContextImpl* e, ATL.af* streamUid) => Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).AddFailedServer(new string(Module1.GetString((ATL.ah*) streamUid)));

  internal static unsafe void OnContinousRippingEnd(
    CRippingThreadContextImpl* e,
    AudioCutterCore.ACStreamParams* @params,
    ATL.af* streamUID,
    ATL.af* filePath,
    long startTime,
    long endTime)
  {
    if (Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)) == null)
      return;
    // Each string is copied out of the native stream parameters at a fixed offset: 8, 24, 28, 32,
    // 36, 40 and 44. The ints come from 0, 4 and 16, while the start and end times are passed on
    // unchanged.
    AutoRip.ContinuousTrackEndInfo continuousTrackEndInfo = new AutoRip.ContinuousTrackEndInfo();
    continuousTrackEndInfo.tormeraID = new string(Module1.GetString((ATL.ah*) ((IntPtr) @params + 24)));
    continuousTrackEndInfo.bitrate = *(int*) ((IntPtr) @params + 16);
    continuousTrackEndInfo.category = new string(Module1.GetString((ATL.ah*) ((IntPtr) @params + 32)));
    continuousTrackEndInfo.cover = new string(Module1.GetString((ATL.ah*) ((IntPtr) @params + 36)));
    continuousTrackEndInfo.endTime = endTime;
    continuousTrackEndInfo.startTime = startTime;
    continuousTrackEndInfo.filePath = new string(Module1.GetString((ATL.ah*) filePath));
    continuousTrackEndInfo.name = new string(Module1.GetString((ATL.ah*) ((IntPtr) @params + 28)));
    continuousTrackEndInfo.serverId = *(int*) ((IntPtr) @params + 4);
    continuousTrackEndInfo.source = new string(Module1.GetString((ATL.ah*) ((IntPtr) @params + 44)));
    continuousTrackEndInfo.stationName = new string(Module1.GetString((ATL.ah*) ((IntPtr) @params + 8)));
    // The first int of the parameters becomes the stream type by a plain cast, so any value is
    // accepted.
    continuousTrackEndInfo.streamType = (AutoRip.ContinuousTrackEndInfo.StreamType) (*(int*) @params);
    continuousTrackEndInfo.streamuid = new string(Module1.GetString((ATL.ah*) streamUID));
    continuousTrackEndInfo.year = new string(Module1.GetString((ATL.ah*) ((IntPtr) @params + 40)));
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).OnContinousRippingEnd(continuousTrackEndInfo);
  }

  internal static unsafe void PlayMp3Buffer(CRippingThreadContextImpl* e, MP3_BUFFER* pMp3Buff)
  {
    if (Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)) == null)
      return;
    // Only the buffer's address is wrapped in an IntPtr and handed on. The buffer is not read or
    // freed here.
    IntPtr ptr = new IntPtr((void*) pMp3Buff);
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).ManagedRadioBussinessLogic.PlayMp3Buffer(ptr);
  }

  internal static unsafe void UpdateRipModeChanged(
    CRippingThreadContextImpl* e,
    ATL.af* streamUID,
    [MarshalAs(UnmanagedType.U1)] bool isRecording,
    [MarshalAs(UnmanagedType.U1)] bool isContinous,
    [MarshalAs(UnmanagedType.U1)] bool isPlaying)
  {
    // This and the other Update and Report callbacks below skip the null test, so the business
    // logic must already be set.
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).UpdateRipModeChanged(new string(Module1.GetString((ATL.ah*) streamUID)), isRecording, isContinous, isPlaying);
  }

  internal static unsafe void UpdateTrackName(
    CRippingThreadContextImpl* e,
    ATL.af* streamUid,
    CCutTrack* cutTrack,
    [MarshalAs(UnmanagedType.U1)] bool startTrack,
    [MarshalAs(UnmanagedType.U1)] bool isContinous)
  {
    // Artist, title and song id are read from the cut track at +136, +140 and +104.
    AutoRip.TrackName trackName = new AutoRip.TrackName();
    trackName.isStarting = startTrack;
    trackName.artist = new string(Module1.GetString((ATL.ah*) ((IntPtr) cutTrack + 136)));
    trackName.title = new string(Module1.GetString((ATL.ah*) ((IntPtr) cutTrack + 140)));
    trackName.songId = new string(Module1.GetString((ATL.ah*) ((IntPtr) cutTrack + 104)));
    trackName.isContinous = isContinous;
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).UpdateTrackName(new string(Module1.GetString((ATL.ah*) streamUid)), trackName);
  }

  internal static unsafe void UpdateServerStatus(CRippingThreadContextImpl* e, ATL.af* streamUID, int status) => Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).UpdateServerStatus(new string(Module1.GetString((ATL.ah*) streamUID)), status);

  internal static unsafe void UpdateJustStartedState(
    CRippingThreadContextImpl* e,
    ATL.af* streamUID,
    [MarshalAs(UnmanagedType.U1)] bool justStatrted)
  {
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).UpdateJustStartedState(new string(Module1.GetString((ATL.ah*) streamUID)), justStatrted);
  }

  /// <summary>
  /// The uint byte count is widened to long, so counts above int.MaxValue stay positive.
  /// </summary>
  internal static unsafe void UpdateDownloadedBytes(CRippingThreadContextImpl* e, ATL.af* streamUID, uint dwnDytes) => Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).UpdateDownloadedBytes(new string(Module1.GetString((ATL.ah*) streamUID)), (long) dwnDytes);

  internal static unsafe void IncrementDownloadKBForWishlimitJob(CRippingThreadContextImpl* e, int bytes)
  {
    // Integer division truncates. 1500 bytes adds 1 KB and 1023 bytes adds 0, and the remainder is
    // not carried over to the next call.
    int kiloBytes = bytes / 1024;
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).ManagedRadioBussinessLogic.IncrementDownloadKBForWishlimitJob(kiloBytes);
  }

  internal static unsafe void ReportRecordState(
    CRippingThreadContextImpl* e,
    ATL.af* streamUid,
    uint ripMode,
    [MarshalAs(UnmanagedType.U1)] bool start)
  {
    AutoRip.eRecordRipType eRecordRipType = AutoRip.eRecordRipType.RT_OverallRecording;
    // GetHiRipMode 1 maps to continuous, 2 to new tracks only, and 4 or 8 to manual. Any other
    // value keeps the overall-recording default.
    if (Module1.GetHiRipMode(ripMode) == 1)
      eRecordRipType = AutoRip.eRecordRipType.RT_ContinousRecording;
    else if (Module1.GetHiRipMode(ripMode) == 2)
      eRecordRipType = AutoRip.eRecordRipType.RT_NewTracksOnlyRecording;
    else if (Module1.GetHiRipMode(ripMode) == 4 || Module1.GetHiRipMode(ripMode) == 8)
      eRecordRipType = AutoRip.eRecordRipType.RT_ManualRecording;
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).ReportRecordState(new string(Module1.GetString((ATL.ah*) streamUid)), eRecordRipType, start);
  }

  internal static unsafe void ReportPlayState(
    CRippingThreadContextImpl* e,
    ATL.af* streamUid,
    [MarshalAs(UnmanagedType.U1)] bool start)
  {
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).ReportPlayState(new string(Module1.GetString((ATL.ah*) streamUid)), start);
  }

  internal static unsafe void ReportServerChanges(CRippingThreadContextImpl* e, CReportServerChanges* pChange)
  {
    // Nothing is forwarded. A non-null change object is destroyed and its 24 bytes freed, so this
    // callback owns what it is given.
    if (pChange != (CReportServerChanges*) null)
    {
      Module1.DestroyReportServerChanges(pChange);
      Module1.delete((void*) pChange, 24U);
    }
  }

  /// <summary>
  /// Copies a position record into a managed value: the string at 0, 64-bit fields at 8, 16, 24 and
  /// 32, and 32-bit fields at 40 and 44.
  /// </summary>
  internal static unsafe AutoRip.Broadcast_TrackPosition ToManagedTrackPosition(BroadcastTrackPosition* pos)
  {
    AutoRip.Broadcast_TrackPosition trackPosition = new AutoRip.Broadcast_TrackPosition();
    trackPosition.characteristicSequence = new string(Module1.GetString((ATL.ah*) pos));
    trackPosition.sequenceOffset = *(long*) ((IntPtr) pos + 8);
    trackPosition.bytecount = *(long*) ((IntPtr) pos + 16);
    trackPosition.bytecountLocal = *(long*) ((IntPtr) pos + 24);
    trackPosition.time = *(long*) ((IntPtr) pos + 32);
    trackPosition.pollutedPart = *(int*) ((IntPtr) pos + 40);
    trackPosition.pollutedPartMs = *(int*) ((IntPtr) pos + 44);
    return trackPosition;
  }

  internal static unsafe void ReportBroadcastStreamConnectionSucceeded(
    CRippingThreadContextImpl* e,
    ATL.af* streamUID,
    ATL.af* mirrorUrl,
    ATL.af* icyHeader,
    ulong timeStamp,
    TrackChange* trackChange,
    [MarshalAs(UnmanagedType.U1)] bool isWishHunting,
    int requestNumber)
  {
    // trackChange is read only when isWishHunting is true. Otherwise null is forwarded and
    // trackChange is not touched.
    AutoRip.WishTrackChange wishTrackChange = (AutoRip.WishTrackChange) null;
    if (isWishHunting)
    {
      wishTrackChange = new AutoRip.WishTrackChange();
      wishTrackChange.artist = new string(Module1.GetString((ATL.ah*) trackChange));
      wishTrackChange.title = new string(Module1.GetString((ATL.ah*) ((IntPtr) trackChange + 4)));
      std.cj* tags = (std.cj*) ((IntPtr) trackChange + 16);
      // The tags field is a narrow std::string at +16, read with the same inline or heap rule as
      // in SendString.
      sbyte* pstr = 16U <= (uint) *(int*) ((IntPtr) tags + 20) ? (sbyte*) *(int*) tags : (sbyte*) tags;
      wishTrackChange.tagschanged = new string(pstr);
    }
    // The unsigned timestamp is cast to long before it is handed to the business logic.
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).ReportBroadcastStreamConnectionSucceeded(new string(Module1.GetString((ATL.ah*) streamUID)), new string(Module1.GetString((ATL.ah*) mirrorUrl)), new string(Module1.GetString((ATL.ah*) icyHeader)), (long) timeStamp, wishTrackChange, requestNumber, isWishHunting);
  }

  internal static unsafe void ReportBroadcastStreamConnectionEnded(
    CRippingThreadContextImpl* e,
    ATL.af* streamUID,
    ATL.af* reason,
    ATL.af* mirrorUrl,
    int requestNumber)
  {
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).ReportBroadcastStreamConnectionEnded(new string(Module1.GetString((ATL.ah*) streamUID)), new string(Module1.GetString((ATL.ah*) reason)), new string(Module1.GetString((ATL.ah*) mirrorUrl)), requestNumber);
  }

  internal static unsafe void ReportBroadcastStreamConnectionFailed(
    CRippingThreadContextImpl* e,
    ATL.af* streamUID,
    ATL.af* mirrorUrl,
    ATL.af* httpStatus,
    int requestNumber)
  {
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).ReportBroadcastStreamConnectionFailed(new string(Module1.GetString((ATL.ah*) streamUID)), new string(Module1.GetString((ATL.ah*) mirrorUrl)), new string(Module1.GetString((ATL.ah*) httpStatus)), requestNumber);
  }

  internal static unsafe void ReportBroadcastTagChanged(
    CRippingThreadContextImpl* e,
    ATL.af* streamUID,
    ATL.af* tagstring,
    BroadcastTrackPosition* pos,
    int requestNumber)
  {
    // The tag-changed, cut-begin and cut-end reports each build a fresh managed position from pos
    // on every call.
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).ReportBroadcastTagChanged(new string(Module1.GetString((ATL.ah*) streamUID)), new string(Module1.GetString((ATL.ah*) tagstring)), Module1.ToManagedTrackPosition(pos), requestNumber);
  }

  internal static unsafe void ReportBroadcastTrackCutBegin(
    CRippingThreadContextImpl* e,
    ATL.af* streamId,
    ATL.af* songId,
    BroadcastTrackPosition* pos,
    ATL.af* quality,
    int silenceQualityThresholdLevel,
    int requestNumber)
  {
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).ReportBroadcastTrackCutBegin(new string(Module1.GetString((ATL.ah*) streamId)), new string(Module1.GetString((ATL.ah*) songId)), Module1.ToManagedTrackPosition(pos), new string(Module1.GetString((ATL.ah*) quality)), silenceQualityThresholdLevel, requestNumber);
  }

  internal static unsafe void ReportBroadcastTrackCutEnd(
    CRippingThreadContextImpl* e,
    ATL.af* streamId,
    ATL.af* songId,
    BroadcastTrackPosition* pos,
    ATL.af* quality,
    int silenceQualityThresholdLevel,
    int requestNumber)
  {
    Module1.GetBusinessLogic((RadioLogicRoot*) ((IntPtr) e + 8)).ReportBroadcastTrackCutEnd(new string(Module1.GetString((ATL.ah*) streamId)), new string(Module1.GetString((ATL.ah*) songId)), Module1.ToManagedTrackPosition(pos), new string(Module1.GetString((ATL.ah*) quality)), silenceQualityThresholdLevel, requestNumber);
  }

  [SecuritySafeCritical]
  internal static unsafe AutoRip.IRadioBussinessLogic GetBusinessLogic(RadioLogicRoot* e)
  {
    // The first word of the root is a GCHandle value. The target it holds is cast to the
    // business-logic interface, and is null until SetBusinessLogic assigns one.
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) e);
    return (AutoRip.IRadioBussinessLogic) gcHandle.Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe RadioLogicRoot* SetBusinessLogic(RadioLogicRoot* e, AutoRip.IRadioBussinessLogic t)
  {
    // Replaces the target of the existing handle instead of allocating a new one, so
    // AllocBusinessLogicHandle must have run first. Returns e so calls can be chained.
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) e);
    gcHandle.Target = ((object) t);
    return e;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeBusinessLogicHandle(RadioLogicRoot* e)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) e);
    // After Free, the field is zeroed so the released handle value is not kept.
    gcHandle.Free();
    *(int*) e = 0;
  }

  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe RadioLogicRoot* AllocBusinessLogicHandle(RadioLogicRoot* e)
  {
    // Allocates a handle with a null target, so GetBusinessLogic or GetContextConfig return null
    // until SetBusinessLogic or SetContextConfig assign one. Only the low 32 bits of the handle are
    // kept in the field.
    IntPtr handle = (IntPtr) GCHandle.Alloc((object) null);
    *(int*) e = (int) handle.ToPointer();
    return e;
  }

  [SecuritySafeCritical]
  internal static unsafe AutoRip.RippingContextConfig GetContextConfig(ContextConfigRoot* e)
  {
    // Same handle lookup as GetBusinessLogic, cast to RippingContextConfig.
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) e);
    return (AutoRip.RippingContextConfig) gcHandle.Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe ContextConfigRoot* SetContextConfig(ContextConfigRoot* e, AutoRip.RippingContextConfig t)
  {
    // Changes the target of the handle already stored at e, so AllocContextConfigHandle has to
    // precede it.
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) e);
    gcHandle.Target = ((object) t);
    return e;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeContextConfigHandle(ContextConfigRoot* e)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) e);
    gcHandle.Free();
    *(int*) e = 0;
  }

  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe ContextConfigRoot* AllocContextConfigHandle(ContextConfigRoot* e)
  {
    // Same null-target allocation as AllocBusinessLogicHandle, stored in the config root.
    IntPtr handle = (IntPtr) GCHandle.Alloc((object) null);
    *(int*) e = (int) handle.ToPointer();
    return e;
  }

  /// <summary>
  /// Only the string at the start of the position is destroyed. The numeric fields after it are
  /// left as they are.
  /// </summary>
  internal static unsafe void DestroyTrackPosition(BroadcastTrackPosition* e) => Module1.DestroyCString((ATL.af*) e);

  internal static unsafe void NotifyTrackDownloadStarted(CWishlist4Ripper* e, TrackChange* track)
  {
    // The third string is a narrow string at +40 of the track change, read with the same inline or
    // heap rule as in SendString. Artist and title come from +0 and +4.
    std.cj* text = (std.cj*) ((IntPtr) track + 40);
    sbyte* pstr = 16U <= (uint) *(int*) ((IntPtr) text + 20) ? (sbyte*) *(int*) text : (sbyte*) text;
    // The business logic comes from the WishLogicRoot at e+4, with no null test before
    // track_DownloadStarted is called.
    Module1.GetBusinessLogic((WishLogicRoot*) ((IntPtr) e + 4)).track_DownloadStarted(new string(Module1.GetString((ATL.ah*) track)), new string(Module1.GetString((ATL.ah*) ((IntPtr) track + 4))), new string(pstr));
  }
}
