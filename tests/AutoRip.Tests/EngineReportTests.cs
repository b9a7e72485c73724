/*
 * Calls Module1's report functions on the CRippingThreadContextImpl held in a bridge's private
 * pRipContext field, with native arguments laid out by hand at fixed offsets, and checks the line
 * each call makes the host log. Context returns a fresh bridge with an empty log, so only that
 * test's lines are compared. Position fills a BroadcastTrackPosition whose values reappear in a
 * tag-change report and in the managed copy from ToManagedTrackPosition. Other tests cover a
 * context whose logic is removed, config values read from the host, the record type taken from a
 * rip mode and the wish text in connection reports.
 */
using AutoRip;
using Host;
using Xunit;

public unsafe class EngineReportTests
{
    /// <summary>
    /// Built once and shared by all tests; every report below names station s1 through it.
    /// </summary>
    private static readonly ATL.af* uid = Native.CString("s1");

    private static CRippingThreadContextImpl* Context(out RadioBussinessLogic bridge)
    {
        bridge = Native.Bridge(out HostInterfaces host);
        return Native.Field<CRippingThreadContextImpl>(bridge, "pRipContext");
    }

    private static BroadcastTrackPosition* Position()
    {
        BroadcastTrackPosition* pos = Native.New<BroadcastTrackPosition>();
        // Layout: seq at the start, four longs 10 to 13 at offsets 8 to 32, and ints 20 and 21 at
        // 40 and 44.
        Module1.SetCString((ATL.af*)pos, "seq");
        for (int i = 0; i < 4; i++)
            *(long*)((byte*)pos + 8 + 8 * i) = 10 + i;
        Native.SetInt(pos, 40, 20);
        Native.SetInt(pos, 44, 21);
        return pos;
    }

    [Fact]
    public void TheContextHandsWhatTheEngineSaysToTheHost()
    {
        CRippingThreadContextImpl* e = Context(out RadioBussinessLogic bridge);
        AudioCutterCore.ACStreamParams* streamParams = Native.New<AudioCutterCore.ACStreamParams>();
        // The stream name sits at offset 8 of the stream params, and the artist and title sit at
        // 136 and 140 of the cut track, which the log joins as Artist - Title.
        Module1.SetCString((ATL.af*)((byte*)streamParams + 8), "Radio One");
        CCutTrack* cut = Native.New<CCutTrack>();
        Module1.SetCString((ATL.af*)((byte*)cut + 136), "Artist");
        Module1.SetCString((ATL.af*)((byte*)cut + 140), "Title");
        ATL.af* text = Native.CString("text");

        Module1.OnRipperStopped(e, uid, (eServerStopCode)3);
        Module1.OnRipperStarted(e, uid);
        Module1.AddFailedServer(e, uid);
        Module1.OnContinousRippingEnd(e, streamParams, uid, Native.CString("/rec/a.mp3"), 1, 2);
        Module1.UpdateRipModeChanged(e, uid, true, false, true);
        Module1.UpdateTrackName(e, uid, cut, true, false);
        Module1.UpdateServerStatus(e, uid, 5);
        Module1.UpdateJustStartedState(e, uid, true);
        Module1.UpdateDownloadedBytes(e, uid, 4096);
        // 3000 reaches the host as 2, as whole 1024-byte units would (3000 / 1024 = 2.93, cut to
        // 2).
        Module1.IncrementDownloadKBForWishlimitJob(e, 3000);
        Module1.ReportRecordState(e, uid, 1u << 16, true);
        Module1.ReportPlayState(e, uid, false);
        Module1.ReportBroadcastStreamConnectionEnded(e, uid, text, text, 7);
        Module1.ReportBroadcastStreamConnectionFailed(e, uid, text, Native.CString("404"), 7);
        // The tag report logs the position's second long, 11, and not the trailing 7.
        Module1.ReportBroadcastTagChanged(e, uid, text, Position(), 7);
        // Cut reports log only the name and the quality text; neither 15 nor 7 appears.
        Module1.ReportBroadcastTrackCutBegin(e, uid, Native.CString("song"), Position(), Native.CString("good"), 15, 7);
        Module1.ReportBroadcastTrackCutEnd(e, uid, Native.CString("song"), Position(), Native.CString("bad"), 15, 7);
        Assert.Equal(new[] {
            "OnRipperStopped s1 3", "OnRipperStarted s1", "AddFailedServer s1",
            "OnContinousRippingEnd s1 Radio One /rec/a.mp3", "UpdateRipModeChanged s1 True False True",
            "UpdateTrackName s1 Artist - Title", "UpdateServerStatus s1 5", "UpdateJustStartedState s1 True",
            "UpdateDownloadedBytes s1 4096", "downloadedKB 0 2", "ReportRecordState s1 RT_ContinousRecording True",
            "ReportPlayState s1 False", "ReportBroadcastStreamConnectionEnded s1 text 7",
            "ReportBroadcastStreamConnectionFailed s1 404 7", "ReportBroadcastTagChanged s1 text 11",
            "ReportBroadcastTrackCutBegin s1 song good", "ReportBroadcastTrackCutEnd s1 song bad" }, HostLog.Lines);

        MP3_BUFFER* buffer = Native.New<MP3_BUFFER>();
        // With a known window handle on the rip page, the posted message can be read back from
        // that window's queue as message, buffer address and 0.
        bridge.GetRipPage()->m_hWnd = 0x51;
        Module1.PlayMp3Buffer(e, buffer);
        Assert.Equal(new uint[] { Module1.WM_PLAY_MP3_BUFFER, (uint)buffer, 0 }, Module1.GetWindow(0x51).Messages.Dequeue());
    }

    [Fact]
    public void AContextWithoutLogicDropsTheGuardedReports()
    {
        CRippingThreadContextImpl* e = Context(out RadioBussinessLogic bridge);
        // With the logic at offset 8 of the context cleared, none of these reports may log
        // anything.
        Module1.SetBusinessLogic((RadioLogicRoot*)((byte*)e + 8), null);
        Module1.OnRipperStopped(e, uid, 0);
        Module1.OnRipperStarted(e, uid);
        Module1.OnContinousRippingEnd(e, Native.New<AudioCutterCore.ACStreamParams>(), uid, uid, 0, 0);
        Module1.PlayMp3Buffer(e, null);
        Assert.Empty(HostLog.Lines);
    }

    [Fact]
    public void TheContextReadsItsConfigFromTheHost()
    {
        CRippingThreadContextImpl* e = Context(out RadioBussinessLogic bridge);
        Assert.Equal(600, Module1.GetStopIfTrackIsLongerThan(e));
        Assert.True(Module1.GetStopIfTrackIsTooLong(e));
        Assert.False(Module1.GetStopIfStationIsFarEast(e));
    }

    [Theory]
    [InlineData(1u, eRecordRipType.RT_ContinousRecording)]
    [InlineData(2u, eRecordRipType.RT_NewTracksOnlyRecording)]
    [InlineData(4u, eRecordRipType.RT_ManualRecording)]
    [InlineData(8u, eRecordRipType.RT_ManualRecording)]
    [InlineData(0u, eRecordRipType.RT_OverallRecording)]
    [InlineData(3u, eRecordRipType.RT_OverallRecording)]
    public void TheRecordStateFollowsTheHighWordOfTheRipMode(uint hiRipMode, eRecordRipType expected)
    {
        CRippingThreadContextImpl* e = Context(out RadioBussinessLogic bridge);
        // The low word is always 1, so the high word alone picks the type: 1 gives continuous, 2
        // new tracks only, 4 and 8 manual, and 0 and 3 overall.
        Module1.ReportRecordState(e, uid, (hiRipMode << 16) | 1u, false);
        Assert.Equal("ReportRecordState s1 " + expected + " False", HostLog.Lines[0]);
    }

    [Fact]
    public void APositionIsCopiedFieldByField()
    {
        Broadcast_TrackPosition pos = Module1.ToManagedTrackPosition(Position());
        Assert.Equal("seq", pos.characteristicSequence);
        Assert.Equal(new long[] { 10, 11, 12, 13, 20, 21 }, new long[] { pos.sequenceOffset, pos.bytecount, pos.bytecountLocal, pos.time, pos.pollutedPart, pos.pollutedPartMs });
    }

    [Fact]
    public void AConnectionReportCarriesTheWishOnlyWhileHunting()
    {
        CRippingThreadContextImpl* e = Context(out RadioBussinessLogic bridge);
        TrackChange* change = Native.New<TrackChange>();
        Module1.SetCString((ATL.af*)change, "A");
        Module1.SetCString((ATL.af*)((byte*)change + 4), "T");
        ATL.af* url = Native.CString("http://localhost/s1");
        foreach (string tags in new[] { "rock", "a tag text longer than fifteen" })
        {
            // A short and a long tag text are both tried; while hunting, each one is logged in
            // brackets after A - T.
            Module1.AssignString((std.cj*)((byte*)change + 16), (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(tags));
            Module1.ReportBroadcastStreamConnectionSucceeded(e, uid, url, url, 1, change, true, 3);
            Assert.Equal("ReportBroadcastStreamConnectionSucceeded s1 http://localhost/s1 A - T [" + tags + "] 3", HostLog.Lines[HostLog.Lines.Count - 1]);
        }
        // With hunting off, a single dash stands where the track and the wish would be.
        Module1.ReportBroadcastStreamConnectionSucceeded(e, uid, url, url, 1, change, false, 3);
        Assert.Equal("ReportBroadcastStreamConnectionSucceeded s1 http://localhost/s1 - 3", HostLog.Lines[HostLog.Lines.Count - 1]);
    }
}
