// Stand-in of the host program's own classes that hand the component its interfaces: a radio
// logic that logs every call it gets, its data model, a feature validator that refuses, and a
// stream item. HostLog keeps what the host's side received, one line a call.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AutoRip;
using ManagedInterfaces;
using SelenaBlock;

namespace Host
{
    public static class HostLog
    {
        public static readonly List<string> Lines = new List<string>();
        public static Action<string> Echo;
        public static void Write(string line)
        {
            Lines.Add(line);
            Echo?.Invoke(line);
        }
    }

    public class HostAction : ITormeraAction
    {
        private readonly string name;
        public bool Enabled;
        public HostAction(string name) { this.name = name; }
        public void setActionStatus(bool enabled) { Enabled = enabled; HostLog.Write("setActionStatus " + name + " " + enabled); }
    }

    public class HostInterfaces : ITormeraInterfaces
    {
        public readonly RadioLogic RadioLogic = new RadioLogic();
        public readonly FeaturesValidator FeaturesValidator = new FeaturesValidator();
        public IRadioBussinessLogic getRadioBussinessLogic() { return RadioLogic; }
        public IFeaturesValidator getFeaturesValidator() { return FeaturesValidator; }
    }

    /// <summary>
    /// Refuses every feature unless a test's own call to Allow lets it through.
    /// </summary>
    public class FeaturesValidator : IFeaturesValidator, ILicenseManager
    {
        private readonly HashSet<EnumTormeraFeatures> allowed = new HashSet<EnumTormeraFeatures>();
        public void Allow(EnumTormeraFeatures feature) { allowed.Add(feature); }
        public bool isFeatureAllowed(EnumTormeraFeatures feature, bool showMessage)
        {
            bool ok = allowed.Contains(feature);
            HostLog.Write("isFeatureAllowed " + feature + " " + ok);
            return ok;
        }
        public bool isFeatureVisible(EnumTormeraFeatures feature) { return allowed.Contains(feature); }
    }

    public class RadioDataModel : IRadioDataModel
    {
        public bool IsSocialRadiosVisible { get; set; }
        public bool IsSocialRadiosChecked { get; set; }
        public EnumRippingButtonState RippingButtonState { get; set; }
    }

    public class Station : IRTRippingItem, IRTStreamItem
    {
        public Station(string sid) { SID = sid; }
        public string SID { get; private set; }
        public IRTStreamItem StreamItem { get { return this; } }
    }

    public class WishLogic : Wishlist.IWishFulfillingBusinessLogic
    {
        public void track_DownloadStarted(string artist, string title, string text) { HostLog.Write("track_DownloadStarted " + artist + " " + title + " " + text); }
        public void track_DownloadEnded(string artist, string title, string text) { HostLog.Write("track_DownloadEnded " + artist + " " + title + " " + text); }
    }

    public class RadioLogic : IRadioBussinessLogic
    {
        private readonly RadioDataModel dataModel = new RadioDataModel();
        private IManagedRadioBussinessLogic bridge;
        private bool criticalOperation;
        public bool CriticalOperationActive;

        private static void Log(string args = "", [CallerMemberName] string call = null)
        {
            HostLog.Write(args.Length == 0 ? call : call + " " + args);
        }
        public IManagedRadioBussinessLogic ManagedRadioBussinessLogic { get { return bridge; } set { bridge = value; Log(); } }
        private IRipManagerWrapper ripManager;
        public IRipManagerWrapper RipManagerWrapper { get { return ripManager; } set { ripManager = value; Log(); } }
        public IRadioDataModel DataModel { get { return dataModel; } }
        public bool CriticalOperationState { get { return criticalOperation; } set { criticalOperation = value; Log(value.ToString()); } }
        public bool IsCriticalOperationActive() { return CriticalOperationActive; }
        public void StopAllRipping() { Log(); }
        public void StopAutomatic() { Log(); }
        public void StopManual() { Log(); }
        public void StopStreamWishHunting(string streamUID) { Log(streamUID); }
        public void stopWishHunting() { Log(); }
        public void UpdateRippingLimits() { Log(); }
        public void AddManualFavoriteStation(ManualAddedStation st) { Log(); }
        public void OnSocialRadioTrackStarted(ISocialRadioTrack track) { Log(); }
        public void OnSocialRadioTrackEnded(ISocialRadioTrack track) { Log(); }
        public void OnSocialRadioTrackDownloadedSizeChanged(ISocialRadioTrack track) { Log(); }
        public void OnSocialRadioUpdateFinished() { Log(); }
        public void OnSocialRadioDownloadedBytes(long bytes) { Log(bytes.ToString()); }
        public void OnRipperStopped(string streamUID, int stopCode) { Log(streamUID + " " + stopCode); }
        public void OnRipperStarted(string streamUID) { Log(streamUID); }
        public void AddFailedServer(string streamUID) { Log(streamUID); }
        public void OnContinousRippingEnd(ContinuousTrackEndInfo info) { Log(info.streamuid + " " + info.stationName + " " + info.filePath); }
        public void UpdateRipModeChanged(string streamUID, bool isRecording, bool isContinous, bool isPlaying) { Log(streamUID + " " + isRecording + " " + isContinous + " " + isPlaying); }
        public void UpdateTrackName(string streamUID, TrackName trackName) { Log(streamUID + " " + trackName.artist + " - " + trackName.title); }
        public void UpdateServerStatus(string streamUID, int status) { Log(streamUID + " " + status); }
        public void UpdateJustStartedState(string streamUID, bool justStarted) { Log(streamUID + " " + justStarted); }
        public void UpdateDownloadedBytes(string streamUID, long bytes) { Log(streamUID + " " + bytes); }
        public void ReportRecordState(string streamUID, eRecordRipType type, bool start) { Log(streamUID + " " + type + " " + start); }
        public void ReportPlayState(string streamUID, bool start) { Log(streamUID + " " + start); }
        public void ReportBroadcastStreamConnectionSucceeded(string streamUID, string mirrorUrl, string icyHeader, long timeStamp, WishTrackChange change, int requestNumber, bool isWishHunting)
        {
            Log(streamUID + " " + mirrorUrl + " " + (change == null ? "-" : change.artist + " - " + change.title + " [" + change.tagschanged + "]") + " " + requestNumber);
        }
        public void ReportBroadcastStreamConnectionEnded(string streamUID, string reason, string mirrorUrl, int requestNumber) { Log(streamUID + " " + reason + " " + requestNumber); }
        public void ReportBroadcastStreamConnectionFailed(string streamUID, string mirrorUrl, string httpStatus, int requestNumber) { Log(streamUID + " " + httpStatus + " " + requestNumber); }
        public void ReportBroadcastTagChanged(string streamUID, string tags, Broadcast_TrackPosition pos, int requestNumber) { Log(streamUID + " " + tags + " " + pos.bytecount); }
        public void ReportBroadcastTrackCutBegin(string streamId, string songId, Broadcast_TrackPosition pos, string quality, int silenceQualityThresholdLevel, int requestNumber) { Log(streamId + " " + songId + " " + quality); }
        public void ReportBroadcastTrackCutEnd(string streamId, string songId, Broadcast_TrackPosition pos, string quality, int silenceQualityThresholdLevel, int requestNumber) { Log(streamId + " " + songId + " " + quality); }
    }
}
