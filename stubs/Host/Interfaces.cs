// Stand-in of the host program's assemblies: the interfaces and types the component is built
// against, with only the members that the component and the host's side call.
using System;
using System.Collections.Generic;

namespace ManagedInterfaces
{
    public interface ITormeraComponent
    {
        void getInterfaces(InterfacesCollector collector);
        IComponentThreadSafeOperations getComponentThreadSafeOperations();
        void initialize(ITormeraInterfaces interfaces);
        void tormeraIsOperational();
        void tormeraIsClosing();
    }
    public interface ITormeraInterfaces
    {
        AutoRip.IRadioBussinessLogic getRadioBussinessLogic();
        IFeaturesValidator getFeaturesValidator();
    }
    public class InterfacesCollector
    {
        public IAutoRipper4MusicFinder MusicFinder;
        public IAutoRipper4TrackCutRealignmentManager TrackCutRealignmentManager;
        public void setAutoRipper4MusicFinder(IAutoRipper4MusicFinder i) { MusicFinder = i; }
        public void setAutoRipper4TrackCutRealignmentManager(IAutoRipper4TrackCutRealignmentManager i) { TrackCutRealignmentManager = i; }
    }
    public interface IAutoRipper4MusicFinder { }
    public interface IAutoRipper4TrackCutRealignmentManager { }
    public interface IComponentThreadSafeOperations { }
    public enum EnumTormeraFeatures { eEnumTormeraFeatureWS, eEnumTormeraFeatureRadioBrowser }
    public interface IFeaturesValidator
    {
        bool isFeatureAllowed(EnumTormeraFeatures feature, bool showMessage);
        bool isFeatureVisible(EnumTormeraFeatures feature);
    }
    public interface ILicenseManager { }
    public interface ITormeraAction { void setActionStatus(bool enabled); }
    public enum ETabButtonsSelection { ETabButtonsSelection_CustomPlayer }
    public class TabPlayingIconState
    {
        private static readonly Dictionary<ETabButtonsSelection, TabPlayingIconState> states = new Dictionary<ETabButtonsSelection, TabPlayingIconState>();
        public bool IsVisible;
        public static TabPlayingIconState getIconState(ETabButtonsSelection tab)
        {
            if (!states.ContainsKey(tab)) states[tab] = new TabPlayingIconState();
            return states[tab];
        }
    }
    public interface IUnmanagedDialogWrapper { }
    public interface ICommandLineExecutor { }
    public enum ECommandType { eUndefined }
}

namespace TormeraComponents
{
    using ManagedInterfaces;

    public class TormeraActionsMaster
    {
        public static readonly TormeraActionsMaster Instance = new TormeraActionsMaster();
        public readonly Dictionary<string, ITormeraAction> Actions = new Dictionary<string, ITormeraAction>();
        public ITormeraAction registerActiveAction(ETabButtonsSelection tab, string name) { return Register("active " + name); }
        public ITormeraAction registerPassiveAction(ETabButtonsSelection tab, string name) { return Register("passive " + name); }
        private ITormeraAction Register(string name) { return Actions[name] = new Host.HostAction(name); }
    }
    public class CurrentWishlistChangesNotifier
    {
        public static readonly CurrentWishlistChangesNotifier Instance = new CurrentWishlistChangesNotifier();
        public void removeWishlistChangesListener(AutoRip.IWishlistChangedListener listener) { Host.HostLog.Write("removeWishlistChangesListener"); }
    }
    public static class CurrentWishingSessionNotifier
    {
        public static void downloadedKB(int sessionId, int kb) { Host.HostLog.Write("downloadedKB " + sessionId + " " + kb); }
        public static void wishHuntingStopped(int sessionId) { Host.HostLog.Write("wishHuntingStopped " + sessionId); }
    }
}

namespace Wishlist
{
    public interface IWishFulfillingBusinessLogic
    {
        void track_DownloadStarted(string artist, string title, string text);
        void track_DownloadEnded(string artist, string title, string text);
    }
    public abstract class WishesTabBusinessLogicBase { }
}

namespace JobLimit { public interface IJobManagerWrapper { } }

namespace PostProcessing { public interface IPostProcessing { } }

namespace SelenaBlock
{
    public interface IRTStreamItem { string SID { get; } }
    public interface IRTRippingItem { IRTStreamItem StreamItem { get; } }
    public interface IRippingWrapper : IDisposable
    {
        void StartManual(bool countinous);
        void StartAutomatic();
        void StartPlayOnly();
        string StreamUID { get; }
        void ResetRequestNumber();
    }
    public interface IRipManagerWrapper { IRippingWrapper CreateRippingWrapper(IRTRippingItem itm); }
}

namespace BelsaTra.BaseServicesNet
{
    /// <summary>
    /// The host's settings: "key=value" lines of host.settings beside the program.
    /// </summary>
    public class Config
    {
        public static readonly Config Instance = new Config(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "host.settings"));
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private Config(string path)
        {
            if (!System.IO.File.Exists(path)) return;
            foreach (string line in System.IO.File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }
        public int GetInt(string key) { string v; return values.TryGetValue(key, out v) ? int.Parse(v) : 0; }
        public bool Is(string key) { string v; return values.TryGetValue(key, out v) && (v == "1" || v.ToLowerInvariant() == "true"); }
    }
}

namespace AutoRip
{
    public interface IRadioBussinessLogic
    {
        IManagedRadioBussinessLogic ManagedRadioBussinessLogic { get; set; }
        SelenaBlock.IRipManagerWrapper RipManagerWrapper { get; set; }
        IRadioDataModel DataModel { get; }
        bool CriticalOperationState { get; set; }
        bool IsCriticalOperationActive();
        void StopAllRipping();
        void StopAutomatic();
        void StopManual();
        void StopStreamWishHunting(string streamUID);
        void stopWishHunting();
        void UpdateRippingLimits();
        void AddManualFavoriteStation(ManualAddedStation st);
        void OnSocialRadioTrackStarted(ISocialRadioTrack track);
        void OnSocialRadioTrackEnded(ISocialRadioTrack track);
        void OnSocialRadioTrackDownloadedSizeChanged(ISocialRadioTrack track);
        void OnSocialRadioUpdateFinished();
        void OnSocialRadioDownloadedBytes(long bytes);
        void OnRipperStopped(string streamUID, int stopCode);
        void OnRipperStarted(string streamUID);
        void AddFailedServer(string streamUID);
        void OnContinousRippingEnd(ContinuousTrackEndInfo info);
        void UpdateRipModeChanged(string streamUID, bool isRecording, bool isContinous, bool isPlaying);
        void UpdateTrackName(string streamUID, TrackName trackName);
        void UpdateServerStatus(string streamUID, int status);
        void UpdateJustStartedState(string streamUID, bool justStarted);
        void UpdateDownloadedBytes(string streamUID, long bytes);
        void ReportRecordState(string streamUID, eRecordRipType type, bool start);
        void ReportPlayState(string streamUID, bool start);
        void ReportBroadcastStreamConnectionSucceeded(string streamUID, string mirrorUrl, string icyHeader, long timeStamp, WishTrackChange change, int requestNumber, bool isWishHunting);
        void ReportBroadcastStreamConnectionEnded(string streamUID, string reason, string mirrorUrl, int requestNumber);
        void ReportBroadcastStreamConnectionFailed(string streamUID, string mirrorUrl, string httpStatus, int requestNumber);
        void ReportBroadcastTagChanged(string streamUID, string tags, Broadcast_TrackPosition pos, int requestNumber);
        void ReportBroadcastTrackCutBegin(string streamId, string songId, Broadcast_TrackPosition pos, string quality, int silenceQualityThresholdLevel, int requestNumber);
        void ReportBroadcastTrackCutEnd(string streamId, string songId, Broadcast_TrackPosition pos, string quality, int silenceQualityThresholdLevel, int requestNumber);
    }
    public interface IRadioDataModel
    {
        bool IsSocialRadiosVisible { get; set; }
        bool IsSocialRadiosChecked { get; set; }
        EnumRippingButtonState RippingButtonState { get; set; }
    }
    public interface IManagedRadioBussinessLogic
    {
        void OnTormeraIsOperational();
        void OnTormeraIsClosing();
        void StopAllRipping();
        void StopCurrentJob();
        void OnLicenseChanged();
        ManagedInterfaces.IUnmanagedDialogWrapper getRipperDlgWrapper();
        bool StartSocialRadios();
        void StopSocialRadios();
        void StopStreamWishHunting(string streamUID);
        void OnPlayPause(bool bPause);
        int GetRadioRipCount();
        void PlayMp3Buffer(IntPtr mp3Buffer);
        void IncrementDownloadKBForWishlimitJob(int kb);
        void StartReporter();
        void StopReporter();
        void UploadCutStatistics();
        void UpdateWishObserverBitrates(int mp3MinBitrate, int mp3MaxBitrate, int aacMinBitrate, int aacMaxBitrate, bool enableAac);
        void InitCO();
        void EndCO();
        bool IsCOInit();
        bool IsCriticalOperationActive();
        void OnSocialRadionInternetMediaChangeState(bool bStarted);
        void OnSocialRadioTrackEnded(ISocialRadioTrack track);
        void OnSocialRadioTrackStarted(ISocialRadioTrack track);
        void OnSocialRadioTrackDownloadedSizeChanged(ISocialRadioTrack track);
        void OnSocialRadiosAutoDownloadChanged();
        void OnSocialRadioUpdateFinished();
        void OnSocialRadioDownloadedBytes(long bytes);
        void StopSocialRadioTrack(int downalodID);
        void AddManualStationLocaly(ManualAddedStation st);
    }
    public interface IWishlistChangedListener { }
    public interface ISocialRadioTrack { }
    public interface ISocialRadioLink { }
    public class ManualAddedStation { }
    public enum eRecordRipType { RT_OverallRecording, RT_ContinousRecording, RT_NewTracksOnlyRecording, RT_ManualRecording }
    public enum EnumRippingButtonState { ShowRippingButton }
    public struct Broadcast_TrackPosition
    {
        public string characteristicSequence;
        public long sequenceOffset, bytecount, bytecountLocal, time;
        public int pollutedPart, pollutedPartMs;
    }
    public class ManagedTrackEndBase_Event
    {
        public string streamUID, songId, quality, mirrorUrl, tagstring, artist, title;
        public Broadcast_TrackPosition position;
        public int silenceDetection, fingerprintCutting;
        public string status;
    }
    public class TrackName
    {
        public bool isStarting, isContinous;
        public string artist, title, songId;
    }
    public class WishTrackChange { public string artist, title, tagschanged; }
    public class ContinuousTrackEndInfo
    {
        public enum StreamType { }
        public StreamType streamType;
        public string tormeraID, category, cover, filePath, name, source, stationName, streamuid, year;
        public int bitrate, serverId;
        public long startTime, endTime;
    }
}
