/*
 * Module1 and RippingWrapper cast raw pointers to these structs and add byte offsets to reach
 * fields. The declared Size is therefore what sizeof reports, and it is what the allocations
 * depend on: Module1 calls @new(sizeof(T)) for AFX_MSGMAP, CServerInfo and CAutoRipConfig.
 * ConstructTrackEventBase clears a whole BroadcastTrackEvent_Base by assigning default, which
 * zeroes exactly Size bytes. Only BroadcastTrackEndEvent and CRipPage name fields through explicit
 * offsets, so no compiler check ties the offsets used elsewhere to these sizes.
 */
using System.Runtime.InteropServices;

// Native types of the component and of the libraries it links, as shells of their size: the code
// reaches their fields through raw offsets. Pointers and gcroot handles take 4-byte slots.
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct AFX_MSGMAP { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct AutoRipJobLimitListener { }
/// <summary>
/// The layout follows ManagedBaseEvent_to_UnmanagedBaseEvent: seven 4-byte strings at 0 to 24, then
/// the 48-byte position at 32, and 32 + 48 = 80. Its last write, the int at 76, ends exactly at 80.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 80)] public struct BroadcastTrackEvent_Base { }
[StructLayout(LayoutKind.Sequential, Size = 92)] public struct BroadcastTrackBeginEvent { }
[StructLayout(LayoutKind.Sequential, Size = 108)] public struct BroadcastTrackBegin_Fingerprint_Event { }
[StructLayout(LayoutKind.Sequential, Size = 92)] public struct BroadcastTrackBegin_Shoutcast_Event { }
[StructLayout(LayoutKind.Sequential, Size = 96)] public struct BroadcastTrackEnd_Shoutcast_Event { }
[StructLayout(LayoutKind.Sequential, Size = 104)] public struct BroadcastTrackEnd_Fingerprint_Event { }
[StructLayout(LayoutKind.Explicit, Size = 96)]
public struct BroadcastTrackEndEvent
{
    /// <summary>
    /// These ints start at 80, the size of BroadcastTrackEvent_Base, so they sit just past an
    /// 80-byte area at the start; 88 + 4 = 92 leaves 4 of the 96 bytes unnamed.
    /// </summary>
    [FieldOffset(80)] public int silenceDetection;
    [FieldOffset(84)] public int fingerprintCutting;
    [FieldOffset(88)] public int status;
}
/// <summary>
/// Inside the base event at 32: a string at 0, longs at 8, 16, 24 and 32, and ints at 40 and 44.
/// These match the base's writes at 32 and 40 to 76, and 44 + 4 = 48.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)] public struct BroadcastTrackPosition { }
/// <summary>
/// Two 4-byte strings, which fits the artist at 20 and the title at 24 of the base event.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct BroadcastTrackTags { }
[StructLayout(LayoutKind.Sequential, Size = 28)] public struct CArchive { }
/// <summary>
/// The wave format at 88 is 18 bytes long and ends at 106, so 108 covers it with two bytes to
/// spare. GetCurrentConfig allocates this size and ReleaseConfig frees the same size.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 108)] public struct CAutoRipConfig { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CBasePage { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CCommProtocolXMLObj { }
[StructLayout(LayoutKind.Sequential, Size = 32)] public struct CCriticalSection { }
[StructLayout(LayoutKind.Sequential, Size = 152)] public struct CCutTrack { }
[StructLayout(LayoutKind.Sequential, Size = 64)] public struct CCutTrackDataInfo { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CDC { }
/// <summary>
/// Sits at 616 in CRipPage, and 616 + 12 = 628, the end of the page.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct CDecoderManager { }
[StructLayout(LayoutKind.Sequential, Size = 484)] public struct CDlgStation { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CException { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CMusicFinderTab { }
[StructLayout(LayoutKind.Sequential, Size = 268)] public struct CObserver { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CRTClientReporterObserverConfigurator { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct CRTMP3Stream { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CRTSocket { }
/// <summary>
/// GetDownloadCount reads the int at 60 of this 84-byte block.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 84)] public struct CRadioRipManager { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CRadioRipTrack { }
/// <summary>
/// A 4-byte vtable slot is followed by five strings. DestroyReportServerChanges visits offsets 4,
/// 8, 12, 16 and 20 and stops before 24.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)] public struct CReportServerChanges { }
[StructLayout(LayoutKind.Sequential, Size = 88)] public struct CReporter { }
[StructLayout(LayoutKind.Sequential, Size = 48)] public struct CReporterQueue { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CResizableDialog { }
/// <summary>
/// Module1 also reaches the two gcroot slots at 592 and 596 and the decoder at 616 by offset, all
/// within these 628 bytes.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 628)]
public struct CRipPage
{
    [FieldOffset(32)] public int m_hWnd;
    /// <summary>
    /// Reinterprets the stored int as a pointer, so a zero handle comes back as null.
    /// </summary>
    public unsafe HWND__* GetSafeHwnd() { return (HWND__*)m_hWnd; }
}
[StructLayout(LayoutKind.Sequential, Size = 652)]
public struct CRipperBase
{
    /// <summary>
    /// An enum with no members still accepts a cast from any integer, and ToString then gives the
    /// number.
    /// </summary>
    public enum RipperType { }
}
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CRipperDllApp { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CRipperFolders { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CRippingMP3Stream { }
[StructLayout(LayoutKind.Sequential, Size = 804)] public struct CRippingThread { }
[StructLayout(LayoutKind.Sequential, Size = 768)] public struct CRippingThread2 { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct CRippingThreadContextImpl { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CRuntimeClass { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct CSHServerInfo
{
    public enum StreamType { }
}
/// <summary>
/// RTStreamItemToServerInfo allocates these 12 bytes and writes the SID as the string at 0;
/// PreserveRecordingJobComment assigns the string at 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct CServerInfo { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CShoutcastItem { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct CSingleLock { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct CStringList
{
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct CNode { }
}
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CTrackNameParser { }
/// <summary>
/// Sits at 24 in CAutoRipConfig and ends at 44, where elr reads the next int.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)] public struct CUIntArray { }
[StructLayout(LayoutKind.Sequential, Size = 176)] public struct CWinApp { }
[StructLayout(LayoutKind.Sequential, Size = 56)] public struct CWinThread { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CWish { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct CWishlist4Ripper { }
[StructLayout(LayoutKind.Sequential, Size = 36)] public struct CWnd { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct CXMLObjLogin { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IASFNotifier { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct IEncoder
{
    /// <summary>
    /// With no explicit values, MP3_96 is 0, MP3_128 is 1 and MP3_192 is 2.
    /// </summary>
    public enum ECustomFormat { MP3_96, MP3_128, MP3_192 }
}
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IJobSectionManager { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IMusicOrganizerNative { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IObserverListener { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IRSConfigListener { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IRippingThreadContext { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct ITormeraManager { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct Local_BroadcastTrackBeginEvent { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct Local_BroadcastTrackEndEvent { }
/// <summary>
/// DestroyMp3Buffer reads only the data pointer at 0 and its size at 4. It frees that many bytes
/// and zeroes the pointer, leaving the rest of the 40 bytes untouched.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40)] public struct MP3_BUFFER { }
/// <summary>
/// Exactly three 4-byte strings at 0, 4 and 8, which is why DestroyRtTrack frees 12 bytes when flag
/// 1 is set.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct RT_Track { }
[StructLayout(LayoutKind.Sequential, Size = 64)] public struct TrackChange { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct __POSITION { }
[StructLayout(LayoutKind.Sequential, Size = 24)] public struct _RTL_CRITICAL_SECTION { }
[StructLayout(LayoutKind.Sequential, Size = 24)] public struct sAUDIO_DEVICE { }
/// <summary>
/// GetWaveFormat overwrites the first two bytes, the format tag, on every call before it returns
/// the pointer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 18)] public struct tWAVEFORMATEX { }
[StructLayout(LayoutKind.Sequential, Size = 28)] public struct tagMSG { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct tagRECT { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
public struct AutoRipFileProperties
{
    /// <summary>
    /// The values start at 1, so default(EncodeType), which is 0, is not a named value.
    /// </summary>
    public enum EncodeType { ET_1 = 1, ET_2 }
}
public enum eServerStopCode { }
public enum CaptureCoreCategory { CaptureCoreCategory_Radio }

// gcroot slots: each holds a GCHandle in 4 bytes.
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct ActionRoot { }
/// <summary>
/// AllocBridgeHandle stores a new handle with a null target; SetBridge and GetBridge change and
/// read that target, and FreeBridgeHandle frees it and writes 0. The slot must be allocated before
/// SetBridge or GetBridge runs, since both turn its 4 bytes straight back into a GCHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct BridgeRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct ContextConfigRoot { }
/// <summary>
/// AllocDataModelHandle gives this slot a null target and SetDataModel fills it. In the rip page
/// this slot is at 596, and DestroyRipPageMembers frees it there.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct DataModelRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct LicenseManagerRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct RadioLogicRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct WishLogicRoot { }

// CMap instances: free list head at 16, count at 12; each association's link at 8.
[StructLayout(LayoutKind.Sequential, Size = 20)]
public struct hc { [StructLayout(LayoutKind.Sequential, Size = 12)] public struct CAssoc { } }
[StructLayout(LayoutKind.Sequential, Size = 20)]
public struct ll { [StructLayout(LayoutKind.Sequential, Size = 12)] public struct CAssoc { } }
[StructLayout(LayoutKind.Sequential, Size = 20)]
public struct lu { [StructLayout(LayoutKind.Sequential, Size = 12)] public struct CAssoc { } }
[StructLayout(LayoutKind.Sequential, Size = 20)]
public struct lv { [StructLayout(LayoutKind.Sequential, Size = 12)] public struct CAssoc { } }

namespace ATL
{
    /// <summary>
    /// Each string takes one 4-byte slot, which is why string fields step by 4 in the layouts
    /// above. Module1's SetCString, AssignCString and DestroyCString all take a pointer to such a
    /// slot.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct af { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ah { }
}
namespace AudioCutterCore
{
    [StructLayout(LayoutKind.Sequential, Size = 48)] public struct ACStreamParams { }
}
namespace ConverterDefs
{
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ConverterFileProperties { }
}
namespace Fingerprint
{
    [StructLayout(LayoutKind.Sequential, Size = 40)] public struct FingerprintCutInformation { }
}
namespace boost
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ck { }
    namespace detail
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)] public struct shared_count { }
    }
}
namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 1)] public struct random_access_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] public struct _Nonscalar_ptr_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct _Container_base12 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Container_proxy { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct _Iterator_base12 { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct cj { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct cs { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct cu { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct cz { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct gw { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct gx
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)] public struct _Sentry_base { }
        [StructLayout(LayoutKind.Sequential, Size = 8)] public struct sentry { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 84)] public struct hs { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ie { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct io { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct ip { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct iq { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] public struct ir { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] public struct it { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct iv { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct iw { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ix { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct jj { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct jk { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct jm { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct jn { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct jo { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] public struct jp { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct kc { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ki { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct kj { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct kk { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct kl { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct km { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] public struct kn { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct kq { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct kt { }
}
