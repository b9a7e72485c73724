/*
 * Checks RadioBussinessLogic, built over a HostInterfaces, by calling it and then reading two
 * kinds of evidence: the lines the host appends to HostLog.Lines and ints at fixed offsets inside
 * native objects. Most tests start from Native.Bridge, which builds a fresh host and clears the
 * shared log, so exact log comparisons cover only that test's calls. The lifecycle test goes
 * through AutoRipTormeraComponent.initialize instead. Private pointer fields are read with
 * Native.Field and private managed fields through reflection. The log and the static state are
 * process-wide, which is why the assembly turns test parallelization off.
 */
using System.Reflection;
using AutoRip;
using Host;
using ManagedInterfaces;
using SelenaBlock;
using Xunit;

public unsafe class BridgeTests
{
    [Fact]
    public void HostSetsTheComponentUpAndRunsItsLifecycle()
    {
        var host = new HostInterfaces();
        AutoRipTormeraComponent component = AutoRipTormeraComponent.Instance();
        // initialize is expected to give host.RadioLogic a RadioBussinessLogic and a rip manager
        // wrapper, and GetBussinessLogic is expected to hand back host.RadioLogic itself.
        component.initialize(host);
        var bridge = Assert.IsType<RadioBussinessLogic>(host.RadioLogic.ManagedRadioBussinessLogic);
        Assert.Same(host.RadioLogic, component.GetBussinessLogic());
        Assert.NotNull(host.RadioLogic.RipManagerWrapper);

        component.tormeraIsOperational();
        Assert.True(Module1.IsReporterRunning(bridge.getWishReporter()));

        // Nothing cleared the log in this test, so it is cleared here, and the StopAllRipping line
        // must then come from tormeraIsClosing.
        HostLog.Lines.Clear();
        component.tormeraIsClosing();
        Assert.False(Module1.IsReporterRunning(bridge.getWishReporter()));
        Assert.Contains("StopAllRipping", HostLog.Lines);
    }

    [Fact]
    public void RecordingAStationStartsARipperForItsServer()
    {
        Native.Bridge(out HostInterfaces host);
        IRippingWrapper wrapper = host.RadioLogic.RipManagerWrapper.CreateRippingWrapper(new Station("s1"));

        wrapper.StartManual(true);
        Assert.Equal((uint)eEnumRipMode.eEnumRipModeManual, CLocalRipMode.GetInstance().RipMode);
        CRipperBase* ripper = Native.Field<CRipperBase>(wrapper, "m_pRipper");
        Assert.Equal("s1", Native.Text(Module1.GetServerInfo(ripper)));
        wrapper.StartAutomatic();
        Assert.Equal((uint)eEnumRipMode.eEnumRipModeAuto, CLocalRipMode.GetInstance().RipMode);
        wrapper.StartManual(false);
        wrapper.StartPlayOnly();
        // Every start logs OnRipperStarted and then a record state; only StartManual(true) reports
        // continuous recording, and the three later starts report new-tracks-only.
        Assert.Equal(new[] {
            "OnRipperStarted s1", "ReportRecordState s1 RT_ContinousRecording True",
            "OnRipperStarted s1", "ReportRecordState s1 RT_NewTracksOnlyRecording True",
            "OnRipperStarted s1", "ReportRecordState s1 RT_NewTracksOnlyRecording True",
            "OnRipperStarted s1", "ReportRecordState s1 RT_NewTracksOnlyRecording True" }, HostLog.Lines);

        // The ripper is read again after the later starts, and ResetRequestNumber must turn the 9
        // written at offset 288 back to 0.
        ripper = Native.Field<CRipperBase>(wrapper, "m_pRipper");
        Native.SetInt(ripper, 288, 9);
        wrapper.ResetRequestNumber();
        Assert.Equal(0, Native.Int(ripper, 288));
        Assert.Equal("s1", wrapper.StreamUID);
        wrapper.Dispose();
        Assert.Null(typeof(RippingWrapper).GetField("m_bsLogic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wrapper));
    }

    [Fact]
    public void StoppingEndsRippingAndWishHunting()
    {
        RadioBussinessLogic bridge = Native.Bridge(out HostInterfaces host);
        CRadioRipManager* manager = Native.Field<CRadioRipManager>(bridge, "m_pSocialRadioRipManager");
        Native.AddDownload(manager, 7);
        Module1.RestartObserver(bridge.getWishObserver());
        // Setting the id directly makes the stop show up in the log as wishHuntingStopped 5.
        typeof(RadioBussinessLogic).GetField("wishHuntingSessionID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bridge, 5);
        bridge.OnPlayPause(false);
        // Play state is set up first, so that the 0 read at offset 616 + 8 of the rip page is
        // checked after a page that has been playing.
        Module1.RipPageOnPlayMp3Buffer(bridge.GetRipPage(), (uint)Module1.@new(40), 0);

        bridge.StopAllRipping();
        Assert.Equal(0, Module1.GetDownloadCount(manager));
        Assert.False(Module1.IsObserverRunning(bridge.getWishObserver()));
        Assert.Equal(0, Native.Int(bridge.GetRipPage(), 616 + 8));
        Assert.Equal(new[] { "setActionStatus active autorip-radiorip False", "setActionStatus passive autorip-radiorip False",
            "StopAllRipping", "removeWishlistChangesListener", "stopWishHunting", "wishHuntingStopped 5" }, HostLog.Lines);

        HostLog.Lines.Clear();
        // This stop logs session 0, so the earlier stop left the id at 0; StopCurrentJob must log
        // StopAutomatic before StopManual.
        bridge.StopWishHunting();
        bridge.StopCurrentJob();
        bridge.StopStreamWishHunting("s1");
        Assert.Equal(new[] { "removeWishlistChangesListener", "stopWishHunting", "wishHuntingStopped 0",
            "StopAutomatic", "StopManual", "StopStreamWishHunting s1" }, HostLog.Lines);
    }

    [Fact]
    public void ALicenceChangeStopsRippingOnlyWhenTheFeatureIsRefused()
    {
        RadioBussinessLogic bridge = Native.Bridge(out HostInterfaces host);
        bridge.StartReporter();
        // No feature has been allowed on this new host, so the change is refused: the reporter and
        // ripping stop, social radios are hidden and UpdateRippingLimits comes last.
        bridge.OnLicenseChanged();
        Assert.False(Module1.IsReporterRunning(bridge.getWishReporter()));
        Assert.Contains("StopAllRipping", HostLog.Lines);
        Assert.Equal("UpdateRippingLimits", HostLog.Lines[HostLog.Lines.Count - 1]);
        Assert.False(host.RadioLogic.DataModel.IsSocialRadiosVisible);

        HostLog.Lines.Clear();
        // The refused change stopped the reporter, so it is started again; once both features are
        // allowed, only the WS check and the limits update are logged.
        bridge.StartReporter();
        host.FeaturesValidator.Allow(EnumTormeraFeatures.eEnumTormeraFeatureWS);
        host.FeaturesValidator.Allow(EnumTormeraFeatures.eEnumTormeraFeatureRadioBrowser);
        bridge.OnLicenseChanged();
        Assert.True(Module1.IsReporterRunning(bridge.getWishReporter()));
        Assert.Equal(new[] { "isFeatureAllowed eEnumTormeraFeatureWS True", "UpdateRippingLimits" }, HostLog.Lines);
        Assert.True(host.RadioLogic.DataModel.IsSocialRadiosVisible);
    }

    [Fact]
    public void TheWishObserverTakesItsBoundsAndRestartsOnlyWhileRunning()
    {
        RadioBussinessLogic bridge = Native.Bridge(out HostInterfaces host);
        CObserver* observer = bridge.getWishObserver();
        // The four bounds land at 248, 252, 256 and 260 in argument order, -1 included, and the
        // last argument switches AAC.
        bridge.UpdateWishObserverBitrates(64, 320, -1, 256, true);
        Assert.Equal(new[] { 64, 320, -1, 256 }, new[] { Native.Int(observer, 248), Native.Int(observer, 252), Native.Int(observer, 256), Native.Int(observer, 260) });
        Assert.True(Module1.IsAacEnabled(observer));
        Assert.Equal(0, Native.Int(observer, 232));

        // The int at 232 reads 0 before the observer is started and 2 after this restart and a
        // second update.
        Module1.RestartObserver(observer);
        bridge.UpdateWishObserverBitrates(64, 320, 48, 256, false);
        Assert.False(Module1.IsAacEnabled(observer));
        Assert.Equal(2, Native.Int(observer, 232));
    }

    [Fact]
    public void TheReporterAndWishLimitsReachTheHost()
    {
        RadioBussinessLogic bridge = Native.Bridge(out HostInterfaces host);
        bridge.StartReporter();
        Assert.True(Module1.IsReporterRunning(bridge.getWishReporter()));
        bridge.StopReporter();
        Assert.False(Module1.IsReporterRunning(bridge.getWishReporter()));
        bridge.IncrementDownloadKBForWishlimitJob(12);
        Assert.Equal(new[] { "downloadedKB 0 12" }, HostLog.Lines);

        // The count is static and shared by all tests, so the one upload is checked against the
        // value read just before it.
        int uploaded = Module1.uploadedCutStatistics;
        bridge.UploadCutStatistics();
        Assert.Equal(uploaded + 1, Module1.uploadedCutStatistics);

        // cti must read back the 30 written at offset 44, ctk must leave its text at offset 48,
        // and cth must equal els on the same config.
        Native.SetInt(Module1.GetCurrentConfig(), 44, 30);
        Module1.ctk(null, Native.CString("http://localhost/report"));
        Assert.Equal(30, Module1.cti(null));
        Assert.Equal("http://localhost/report", Native.Text((byte*)Module1.GetCurrentConfig() + 48));
        Assert.True(Module1.cth(null) == Module1.els(Module1.GetCurrentConfig()));
    }

    [Fact]
    public void CriticalOperationsCountSocialRadioDownloads()
    {
        RadioBussinessLogic bridge = Native.Bridge(out HostInterfaces host);
        bridge.InitCO();
        Assert.True(bridge.IsCOInit());
        bridge.EndCO();
        Assert.False(bridge.IsCOInit());

        Assert.False(bridge.IsCriticalOperationActive());
        // Either the host flag or one download in the social radio rip manager's list makes a
        // critical operation active.
        host.RadioLogic.CriticalOperationActive = true;
        Assert.True(bridge.IsCriticalOperationActive());
        host.RadioLogic.CriticalOperationActive = false;
        Native.AddDownload(Native.Field<CRadioRipManager>(bridge, "m_pSocialRadioRipManager"), 1);
        Assert.True(bridge.IsCriticalOperationActive());
    }

    [Fact]
    public void AManualStationAndTheDialogWrapperReachTheirTargets()
    {
        RadioBussinessLogic bridge = Native.Bridge(out HostInterfaces host);
        bridge.AddManualStationLocaly(new ManualAddedStation());
        Assert.Equal(new[] { "AddManualFavoriteStation" }, HostLog.Lines);

        IUnmanagedDialogWrapper wrapper = bridge.getRipperDlgWrapper();
        Assert.True(Native.Field<CRipPage>(wrapper, "m_pRipperDlg") == bridge.GetRipPage());
    }
}
