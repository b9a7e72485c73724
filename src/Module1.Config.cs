using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
	/// The module's static cleanup is registered once, as the module initialiser does.
	static Module1() {
        RegisterStaticCleanup();
	}

	// Window and thread messages of the component, in the WM_APP range.
	internal const uint WM_PLAY_MP3_BUFFER = 0x8001;
	internal const uint WM_FINGERPRINT_TRACK_END = 0x8002; // CRippingThread
	internal const uint WM_TRACK_END = 0x8003;
	internal const uint WM_RIP_MODE_SWITCH = 0x8004; // CRippingThread
	internal const uint WM_PROCESS_TRACK_END = 0x8005; // fingerprint track end, CRippingThread2
	internal const uint WM_RIP_MODE_SWITCH2 = 0x8006; // CRippingThread2

	/// Return Type: RadioBussinessLogic^ (gcroot)
	[SecuritySafeCritical]
	internal static unsafe AutoRip.RadioBussinessLogic GetBridge(BridgeRoot* that) {
        GCHandle managedAddr = (GCHandle)new IntPtr(*(int*)that);
        return (AutoRip.RadioBussinessLogic)managedAddr.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe BridgeRoot* SetBridge(BridgeRoot* that, AutoRip.RadioBussinessLogic logic) {
        GCHandle managedAddr = (GCHandle)new IntPtr(*(int*)that);
        managedAddr.Target = logic;
        return that;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe BridgeRoot* AllocBridgeHandle(BridgeRoot* that) {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(int*)that = (int)handle.ToPointer();
        return that;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeBridgeHandle(BridgeRoot* that) {
        GCHandle managedAddr = (GCHandle)new IntPtr(*(int*)that);
        managedAddr.Free();
        *(int*)that = 0;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe DataModelRoot* SetDataModel(DataModelRoot* that, AutoRip.IRadioDataModel model) {
        GCHandle managedAddr = (GCHandle)new IntPtr(*(int*)that);
        managedAddr.Target = model;
        return that;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe DataModelRoot* AllocDataModelHandle(DataModelRoot* that) {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(int*)that = (int)handle.ToPointer();
        return that;
	}

	/// Return Type: int, the number of social radio downloads.
	internal static unsafe int GetDownloadCount(CRadioRipManager* manager) {
        return *(int*)((nint)manager + 60);
	}

	/// The strings of the base event (0 to 28) and of its position (32) start empty, the
	/// position's counters at zero.
	internal static unsafe BroadcastTrackEvent_Base* ConstructTrackEventBase(BroadcastTrackEvent_Base* @this) {
        *@this = default(BroadcastTrackEvent_Base);
        return @this;
	}

	internal static unsafe void DestroyTrackEventBase(BroadcastTrackEvent_Base* @this) {
        for (int offset = 0; offset <= 24; offset += 4) {
            DestroyCString((ATL.af*)((nint)@this + offset));
        }
        DestroyTrackPosition((BroadcastTrackPosition*)((nint)@this + 32));
	}

	/// MP3_BUFFER: its data at 0, the data's size at 4.
	internal static unsafe void DestroyMp3Buffer(MP3_BUFFER* @this) {
        delete((void*)*(uint*)@this, *(uint*)((nint)@this + 4));
        *(uint*)@this = 0;
	}

	/// CReportServerChanges: five strings after its vtable.
	internal static unsafe void DestroyReportServerChanges(CReportServerChanges* @this) {
        for (int offset = 4; offset < 24; offset += 4) {
            DestroyCString((ATL.af*)((nint)@this + offset));
        }
	}

	/// Destroys the three strings crn copies; flag 1 also frees the track.
	internal static unsafe void DestroyRtTrack(RT_Track* @this, uint flags) {
        DestroyCString((ATL.af*)@this);
        DestroyCString((ATL.af*)((nint)@this + 4));
        DestroyCString((ATL.af*)((nint)@this + 8));
        if ((flags & 1u) != 0) {
            delete(@this, 12u);
        }
	}

	private static IntPtr ripPageMap, rippingThreadMap, rippingThread2Map;

	private static AFX_MSGMAP* StaticMessageMap(ref IntPtr map) {
        if (map == IntPtr.Zero) {
            map = (IntPtr)@new((uint)sizeof(AFX_MSGMAP));
        }
        return (AFX_MSGMAP*)map;
	}

	internal static AFX_MSGMAP* dcl() => StaticMessageMap(ref ripPageMap);
	internal static AFX_MSGMAP* dop() => StaticMessageMap(ref rippingThreadMap);
	internal static AFX_MSGMAP* dsq() => StaticMessageMap(ref rippingThread2Map);

	// CAutoRipConfig: recording values at 0 to 20, the reporter's CUIntArray at 24, an int at 44,
	// the reporter URL at 48, social radios available at 52, default audio device in use at 56,
	// the chosen device at 60, the host config keys at 64 to 72, three listeners at 76 to 84 and
	// the recording wave format at 88.
	private static CAutoRipConfig* config;

	internal static CAutoRipConfig* GetCurrentConfig() {
        if (config == null) {
            config = (CAutoRipConfig*)@new((uint)sizeof(CAutoRipConfig));
            SetCString((ATL.af*)((nint)config + 64), "StopIfTrackIsTooLong");
            SetCString((ATL.af*)((nint)config + 68), "StopIfTrackIsLongerThan");
            SetCString((ATL.af*)((nint)config + 72), "StopIfStationIsFarEast");
        }
        return config;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetStopIfLongTrackState(CAutoRipConfig* cfg) => GetConfigFlag((ATL.af*)((nint)cfg + 64));

	internal static uint GetMaxLongTrackValue(CAutoRipConfig* cfg) => (uint)GetConfigInt((ATL.af*)((nint)cfg + 68));

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool DetectFarEastStations(CAutoRipConfig* cfg) => GetConfigFlag((ATL.af*)((nint)cfg + 72));

	internal static int esy(CAutoRipConfig* cfg) => *(int*)cfg;
	internal static int esz(CAutoRipConfig* cfg) => *(int*)((nint)cfg + 4);
	internal static int eta(CAutoRipConfig* cfg) => *(int*)((nint)cfg + 8);
	internal static int etb(CAutoRipConfig* cfg) => *(int*)((nint)cfg + 12);
	internal static int etc(CAutoRipConfig* cfg) => *(int*)((nint)cfg + 16);
	internal static int etd(CAutoRipConfig* cfg) => *(int*)((nint)cfg + 20);
	internal static CUIntArray* els(CAutoRipConfig* cfg) => (CUIntArray*)((nint)cfg + 24);
	internal static int elr(CAutoRipConfig* cfg) => *(int*)((nint)cfg + 44);
	internal static void elq(CAutoRipConfig* cfg, ATL.af* strUrl) => AssignCString((ATL.af*)((nint)cfg + 48), strUrl);

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AreSocialRadiosAvailable() => *(int*)((nint)GetCurrentConfig() + 52) != 0;

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDefaultAudioDeviceUsed() => *(int*)((nint)GetCurrentConfig() + 56) != 0;

	internal static int GetChosenAudioDevice() => *(int*)((nint)GetCurrentConfig() + 60);

	/// The recording wave format, tagged with the chosen format.
	internal static tWAVEFORMATEX* GetWaveFormat(int format) {
        tWAVEFORMATEX* waveFormat = (tWAVEFORMATEX*)((nint)GetCurrentConfig() + 88);
        *(ushort*)waveFormat = (ushort)format;
        return waveFormat;
	}

	/// The static cleanup: releases the config singleton.
	internal static void ReleaseConfig() {
        if (config == null) {
            return;
        }
        for (int offset = 64; offset <= 72; offset += 4) {
            DestroyCString((ATL.af*)((nint)config + offset));
        }
        DestroyCString((ATL.af*)((nint)config + 48));
        delete(config, (uint)sizeof(CAutoRipConfig));
        config = null;
	}

	/// The rip page's members: its two gcroot handles and its decoder.
	internal static unsafe void DestroyRipPageMembers(CRipPage* page) {
        FreeBridgeHandle((BridgeRoot*)((nint)page + 592));
        FreeDataModelHandle((DataModelRoot*)((nint)page + 596));
        StopDecoder((CDecoderManager*)((nint)page + 616));
	}

	internal static void cup(int handle) => CloseHandle(handle);

	// The rip page leaves each of the three config listener lists.
	internal static unsafe void eov(IRSConfigListener* listener) => RemoveConfigListener(76, listener);
	internal static unsafe void eow(IRSConfigListener* listener) => RemoveConfigListener(80, listener);
	internal static unsafe void eox(IRSConfigListener* listener) => RemoveConfigListener(84, listener);

	private static void RemoveConfigListener(int offset, IRSConfigListener* listener) {
        uint* slot = (uint*)((nint)GetCurrentConfig() + offset);
        if (*slot == (uint)listener) {
            *slot = 0;
        }
	}

	internal static unsafe void PreserveRecordingJobComment(CServerInfo* info, ATL.af* comment) {
        AssignCString((ATL.af*)((nint)info + 4), comment);
	}

	/// The rip type is the low word, the flags the high word.
	internal static uint MakeRipMode(byte type, AutoRip.eEnumRipFlags flags) => ((uint)flags << 16) | type;

	internal static uint GetHiRipMode(uint ripMode) => ripMode >> 16;
}
