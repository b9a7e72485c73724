/*
 * Tests the ripper base, the cut-track data, the ripping threads and the stream quality check on
 * zeroed native objects whose fields are set and read at fixed offsets. The ripper part sits 72
 * bytes into a ripping thread object, so both views share fields such as the counters at 644 and
 * 648. Module1's timer list and thread message queues are shared, so timer counts are taken
 * relative to their value at the start.
 */
using System.IO;
using Xunit;

public unsafe class RipperTests
{
    [Fact]
    public void TheRipperKeepsItsStateTimerAndTrackCounters()
    {
        CRipperBase* ripper = Native.New<CRipperBase>();
        CServerInfo* info = Native.New<CServerInfo>();
        Native.SetInt(info, 8, 0x0100007F);
        Native.SetInt(ripper, 256, (int)info);
        Native.SetInt(ripper, 260, 8000);
        Assert.True(Module1.GetServerInfo(ripper) == info);
        // The server info pointer sits at ripper offset 256, and its word 8 is returned as the IP.
        Assert.Equal(0x0100007Fu, Module1.GetServerIp(ripper));

        int timers = Module1.timers.Count;
        Module1.StartNoConnectionTimer(ripper);
        Module1.StartNoConnectionTimer(ripper);
        // A second start with a timer already running adds nothing, so the list grows by one.
        Assert.Equal(timers + 1, Module1.timers.Count);
        Module1.StopNoConnectionTimer(ripper);
        Module1.StopNoConnectionTimer(ripper);
        Assert.Equal(0, Native.Int(ripper, 248));
        // Stopping twice clears the id at 248 and removes the timer only once.
        Assert.Equal(timers, Module1.timers.Count);

        string file = Path.GetTempFileName();
        Module1.DeleteFileWithRetry(ripper, Native.CString(file));
        Assert.False(File.Exists(file));
        // Deleting a file that is already gone must not throw.
        Module1.DeleteFileWithRetry(ripper, Native.CString(file));

        Module1.OnShoutcastTrackBegin(ripper, null);
        // A track begin bumps the counter at 644 and sets byte 640; a track end bumps 648 and
        // clears it.
        Assert.Equal(new[] { 1, 1 }, new[] { Native.Int(ripper, 644), (int)*((byte*)ripper + 640) });
        Module1.OnTrackEnd(ripper, null);
        Assert.Equal(new[] { 1, 0 }, new[] { Native.Int(ripper, 648), (int)*((byte*)ripper + 640) });
        // The thread view starts 72 bytes before the ripper part.
        CRippingThread* thread = (CRippingThread*)((byte*)ripper - 72);
        Module1.ForwardFingerprintTrackBegin(thread, null);
        Module1.ForwardFingerprintTrackEnd(thread, null);
        // Fingerprint events forwarded from the thread object reach the same two counters.
        Assert.Equal(new[] { 2, 2 }, new[] { Native.Int(ripper, 644), Native.Int(ripper, 648) });
    }

    [Fact]
    public void TheCutDataWrapsItsCursorAndKnowsItsMode()
    {
        CCutTrackDataInfo* cuts = Native.New<CCutTrackDataInfo>();
        int* first = (int*)Native.New<CStringList.CNode>(), second = (int*)Native.New<CStringList.CNode>();
        // Word 0 of each node is the next link and word 1 the previous, so the two nodes form a
        // list from first to second.
        first[0] = (int)second;
        second[1] = (int)first;
        Module1.SetCString((ATL.af*)(first + 2), "a");
        Module1.SetCString((ATL.af*)(second + 2), "b");
        Native.SetInt(cuts, 4, (int)first);
        ATL.af* name = Native.CString("");
        var names = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 4; i++)
            names.Add(Module1.GetNextCutName(cuts, name) ? Native.Text(name) : "-");
        // The cursor at offset 4 yields a and then b, returns false once at the end and then wraps
        // back to a. An empty cut list returns false straight away.
        Assert.Equal(new[] { "a", "b", "-", "a" }, names);
        Assert.False(Module1.GetNextCutName(Native.New<CCutTrackDataInfo>(), name));

        Assert.False(Module1.HasCurrentCut(cuts));
        // A word 12 of -1 counts as having a current cut; word 32 equal to 1 is cutting mode and 2
        // is not.
        Native.SetInt(cuts, 12, -1);
        Assert.True(Module1.HasCurrentCut(cuts));
        Native.SetInt(cuts, 32, 2);
        Assert.False(Module1.IsCuttingRipMode(cuts));
        Native.SetInt(cuts, 32, 1);
        Assert.True(Module1.IsCuttingRipMode(cuts));
    }

    [Fact]
    public void RippingThreadsPostTheirEventsToTheirThread()
    {
        byte* thread = (byte*)Native.New<CRippingThread>();
        // Word 48 of the thread object holds its thread id, 77, which is the key the fake message
        // queue is registered under.
        Native.SetInt(thread, 48, 77);
        CRippingThread* inner = (CRippingThread*)(thread + 72);
        BroadcastTrackEndEvent* end = (BroadcastTrackEndEvent*)Native.New<BroadcastTrackEnd_Fingerprint_Event>();
        Module1.SetCString((ATL.af*)end, "s1");
        end->silenceDetection = 1;
        end->status = 2;
        Native.SetInt(end, 100, 3);
        var queue = Module1.threadMessages[77] = new System.Collections.Generic.Queue<uint[]>();

        // Each post queues a copy of the event. PostTrackEnd's copy has 0 at offset 100, while the
        // two fingerprint posts carry the 3.
        Module1.PostTrackEnd(inner, end);
        Module1.PostFingerprintTrackEnd(inner, (BroadcastTrackEnd_Fingerprint_Event*)end);
        Module1.PostFingerprintTrackEnd((CRippingThread2*)inner, (BroadcastTrackEnd_Fingerprint_Event*)end);
        Module1.PostRipModeSwitch(inner, 5);
        Module1.PostRipModeSwitch((CRippingThread2*)inner, 6);
        // Of these posts, only PostTrackEnd also bumps the end counter at 648.
        Assert.Equal(1, Native.Int(inner, 648));
        Assert.Equal(new uint[] { Module1.WM_TRACK_END, Module1.WM_FINGERPRINT_TRACK_END, Module1.WM_PROCESS_TRACK_END, Module1.WM_RIP_MODE_SWITCH, Module1.WM_RIP_MODE_SWITCH2 }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(queue, m => m[0])));
        for (int i = 0; i < 3; i++)
        {
            byte* copy = (byte*)queue.Dequeue()[2];
            Assert.Equal("s1", Native.Text(copy));
            Assert.Equal(new[] { 1, 2, i == 0 ? 0 : 3 }, new[] { Native.Int(copy, 80), Native.Int(copy, 88), Native.Int(copy, 100) });
        }
        // A mode switch carries its mode as the first message parameter.
        Assert.Equal(new uint[] { 5, 6 }, new[] { queue.Dequeue()[1], queue.Dequeue()[1] });
        Assert.Equal(new uint[] { 77, 77 }, new[] { Module1.GetRippingThreadId(inner), Module1.GetRippingThreadId((CRippingThread2*)inner) });
        Assert.True(Module1.GetRippingThreadRuntimeClass() == Module1.GetRippingThread2RuntimeClass());
        // Both thread classes share one runtime class but keep separate message maps.
        Assert.True(Module1.GetRippingThreadMessageMap(inner) != Module1.GetRippingThread2MessageMap(null));

        for (int i = 0; i < 6; i++)
            Native.SetInt(Module1.GetCurrentConfig(), 4 * i, 100 + i);
        Module1.LoadRecordingConfig((CRippingThread*)thread);
        Assert.Equal(new[] { 104, 103, 102, 105, 101, 100 }, new[] { Native.Int(thread, 764), Native.Int(thread, 768), Native.Int(thread, 772), Native.Int(thread, 776), Native.Int(thread, 780), Native.Int(thread, 784) });
        Assert.Equal(104, *(ushort*)Module1.GetRecordingWaveFormat((CRippingThread2*)inner));
    }

    [Fact]
    public void ATrackNameIsKeptOnlyWhenItIsANewTrack()
    {
        CRippingThread* inner = (CRippingThread*)((byte*)Native.New<CRippingThread>() + 72);
        ATL.af* current = (ATL.af*)((byte*)inner - 72 + 800);
        // An empty name returns 0, while a new name returns 1 and is stored at thread offset 800.
        // Repeating it, even in a different case, returns 0.
        Assert.Equal(0, Module1.UpdateTrackName(inner, Native.CString("")));
        Assert.Equal(1, Module1.UpdateTrackName(inner, Native.CString("Artist - Title")));
        Assert.Equal(0, Module1.UpdateTrackName(inner, Native.CString("Artist - Title")));
        Assert.Equal(0, Module1.UpdateTrackName(inner, Native.CString("ARTIST - TITLE")));
        Assert.Equal(1, Module1.UpdateTrackName(inner, Native.CString("Other - Song")));
        Assert.Equal("Other - Song", Native.Text(current));
    }

    [Fact]
    public void StreamQualityUsesTheStreamTypesThreshold()
    {
        CRTMP3Stream* stream = Native.New<CRTMP3Stream>();
        Native.SetInt(stream, 0, 7);
        Native.SetInt(stream, 4, 128);
        uint bitrate, sampleRate;
        ushort quality;
        int threshold;
        var type = (CSHServerInfo.StreamType)2;
        Module1.EvaluateStreamQuality(null, (CRippingMP3Stream*)stream, &type, &bitrate, &sampleRate, &quality, &threshold);
        // Stream word 0, 7, becomes the quality and word 4, 128, the bitrate; stream type 2 uses
        // threshold 15 and type 1 uses 30.
        Assert.Equal(new object[] { 15, (ushort)7, 128u }, new object[] { threshold, quality, bitrate });
        type = (CSHServerInfo.StreamType)1;
        Module1.EvaluateStreamQuality(null, (CRippingMP3Stream*)stream, &type, &bitrate, &sampleRate, &quality, &threshold);
        Assert.Equal(30, threshold);
    }
}
