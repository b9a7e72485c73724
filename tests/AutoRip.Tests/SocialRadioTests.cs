/*
 * Drives the social radio rip manager, reached through the bridge's private
 * m_pSocialRadioRipManager field, and checks what reaches the host: the data model's checked flag,
 * the enabled state of the two autorip-radiorip actions and the lines in HostLog. Config word 52
 * and manager word 80 are the two auto-download switches, and tests that set word 52 clear it at
 * the end.
 */
using AutoRip;
using Host;
using Xunit;

public unsafe class SocialRadioTests
{
    private static CRadioRipManager* Manager(out RadioBussinessLogic bridge, out HostInterfaces host)
    {
        bridge = Native.Bridge(out host);
        return Native.Field<CRadioRipManager>(bridge, "m_pSocialRadioRipManager");
    }

    [Fact]
    public void SocialRadiosRunThroughTheManagerAndReachTheHost()
    {
        CRadioRipManager* manager = Manager(out RadioBussinessLogic bridge, out HostInterfaces host);
        Native.SetInt(Module1.GetCurrentConfig(), 52, 1);
        Assert.True(bridge.StartSocialRadios());
        // Three downloads with ids 1 to 3 are registered; stopping id 2 leaves two.
        Native.AddDownload(manager, 1);
        Native.AddDownload(manager, 2);
        Native.AddDownload(manager, 3);
        Assert.Equal(3, bridge.GetRadioRipCount());
        bridge.StopSocialRadioTrack(2);
        Assert.Equal(2, bridge.GetRadioRipCount());

        // A media start shows social radios checked and enables the active action, and a stop
        // clears the checked flag. An auto-download change with manager word 80 set checks it
        // again.
        Module1.OnInternetMediaStarted(manager, false);
        Assert.True(host.RadioLogic.DataModel.IsSocialRadiosChecked);
        Assert.True(((HostAction)TormeraComponents.TormeraActionsMaster.Instance.Actions["active autorip-radiorip"]).Enabled);
        Module1.OnInternetMediaStopped(manager, false);
        Assert.False(host.RadioLogic.DataModel.IsSocialRadiosChecked);
        Native.SetInt(manager, 80, 1);
        bridge.OnSocialRadiosAutoDownloadChanged();
        Assert.True(host.RadioLogic.DataModel.IsSocialRadiosChecked);

        HostLog.Lines.Clear();
        var track = new ManagedSocialRadioTrack();
        bridge.OnSocialRadioTrackStarted(track);
        bridge.OnSocialRadioTrackDownloadedSizeChanged(track);
        bridge.OnSocialRadioTrackEnded(track);
        Module1.OnSocialRadioUpdateFinished(manager);
        Module1.OnSocialRadioDownloadedBytes(manager, 30000);
        bridge.StopSocialRadios();
        Assert.Equal(0, bridge.GetRadioRipCount());
        // Each track and manager callback logs its own line in call order. Stopping the radios
        // then logs the action status updates, the active action turning from enabled to disabled
        // while the passive one stays enabled.
        Assert.Equal(new[] { "OnSocialRadioTrackStarted", "OnSocialRadioTrackDownloadedSizeChanged", "OnSocialRadioTrackEnded",
            "OnSocialRadioUpdateFinished", "OnSocialRadioDownloadedBytes 30000",
            "setActionStatus active autorip-radiorip True", "setActionStatus passive autorip-radiorip True",
            "setActionStatus active autorip-radiorip False", "setActionStatus passive autorip-radiorip True" }, HostLog.Lines);
        Native.SetInt(Module1.GetCurrentConfig(), 52, 0);
    }

    [Fact]
    public void DownloadedBytesAreReportedFrom24576Pending()
    {
        CRadioRipManager* manager = Manager(out RadioBussinessLogic bridge, out HostInterfaces host);
        // Bytes build up until 24576 are pending: 10000 + 14575 = 24575 stays silent, and one more
        // byte reaches 24576 and is reported. The next 24575 stays below the mark again.
        Module1.OnSocialRadioDownloadedBytes(manager, 10000);
        Module1.OnSocialRadioDownloadedBytes(manager, 14575);
        Assert.Empty(HostLog.Lines);
        Module1.OnSocialRadioDownloadedBytes(manager, 1);
        Module1.OnSocialRadioDownloadedBytes(manager, 24575);
        Assert.Equal(new[] { "OnSocialRadioDownloadedBytes 24576" }, HostLog.Lines);
    }

    [Fact]
    public void TheActiveActionNeedsADownloadAndOnlyRadioRecords()
    {
        CRadioRipManager* manager = Manager(out RadioBussinessLogic bridge, out HostInterfaces host);
        var actions = TormeraComponents.TormeraActionsMaster.Instance.Actions;
        Native.SetInt(Module1.GetCurrentConfig(), 52, 1);
        Native.SetInt(manager, 80, 1);
        // With no download the active action stays disabled while the passive one is enabled; one
        // download enables the active action.
        Module1.UpdateActionStatuses(manager);
        Assert.False(((HostAction)actions["active autorip-radiorip"]).Enabled);
        Assert.True(((HostAction)actions["passive autorip-radiorip"]).Enabled);
        Native.AddDownload(manager, 1);
        Module1.UpdateActionStatuses(manager);
        Assert.True(((HostAction)actions["active autorip-radiorip"]).Enabled);

        // Only the radio category counts as capturing, and only while config word 52 is set.
        Assert.True(Module1.IsCaptureActive(manager, CaptureCoreCategory.CaptureCoreCategory_Radio));
        Assert.False(Module1.IsCaptureActive(manager, (CaptureCoreCategory)1));
        Native.SetInt(Module1.GetCurrentConfig(), 52, 0);
        Assert.False(Module1.IsCaptureActive(manager, CaptureCoreCategory.CaptureCoreCategory_Radio));
    }
}
