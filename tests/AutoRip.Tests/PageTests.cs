/*
 * Drives the rip page through the business-logic bridge and checks the effects on the decoder
 * manager embedded in the page and on Module1's fake windows. Each test gets a fresh bridge and
 * host from Native.Bridge. Where a test sets config word 52, it clears it again at the end.
 */
using AutoRip;
using Host;
using Xunit;

public unsafe class PageTests
{
    /// <summary>
    /// The decoder manager is embedded at byte 616 of the page.
    /// </summary>
    private static CDecoderManager* Decoder(CRipPage* page) => (CDecoderManager*)((byte*)page + 616);

    [Fact]
    public void PlaybackGoesThroughThePageToTheDecoder()
    {
        RadioBussinessLogic bridge = Native.Bridge(out HostInterfaces host);
        CRipPage* page = bridge.GetRipPage();
        bridge.OnPlayPause(true);
        Assert.Equal(1, Native.Int(Decoder(page), 4));
        // A buffer with no data leaves the decoder's word 8 at 0.
        Module1.RipPageOnPlayMp3Buffer(page, (uint)Module1.@new(40), 0);
        Assert.Equal(0, Native.Int(Decoder(page), 8));
        bridge.OnPlayPause(false);
        Assert.Equal(0, Native.Int(Decoder(page), 4));

        MP3_BUFFER* played = (MP3_BUFFER*)Module1.@new(40);
        *(uint*)played = (uint)Module1.@new(100);
        Native.SetInt(played, 4, 100);
        // A 100-byte buffer reaches the decoder, and its 40-byte header is freed, so the next
        // 40-byte request returns it.
        Module1.RipPageOnPlayMp3Buffer(page, (uint)played, 0);
        Assert.Equal(1, Native.Int(Decoder(page), 8));
        Assert.True(Module1.@new(40) == played);
        Module1.RipPageStopPlayback(page);
        Assert.Equal(0, Native.Int(Decoder(page), 8));
    }

    [Fact]
    public void ABufferIsPostedToTheWindowOrFreedWithoutOne()
    {
        RadioBussinessLogic bridge = Native.Bridge(out HostInterfaces host);
        MP3_BUFFER* buffer = (MP3_BUFFER*)Module1.@new(40);
        // Without a window handle the buffer is freed at once; with one it is posted as
        // WM_PLAY_MP3_BUFFER with the buffer pointer as the first parameter.
        bridge.PlayMp3Buffer((System.IntPtr)buffer);
        Assert.True(Module1.@new(40) == buffer);

        bridge.GetRipPage()->m_hWnd = 0x52;
        bridge.PlayMp3Buffer((System.IntPtr)buffer);
        Assert.Equal(new uint[] { Module1.WM_PLAY_MP3_BUFFER, (uint)buffer, 0 }, Module1.GetWindow(0x52).Messages.Dequeue());
    }

    [Fact]
    public void TheDeviceIsTheDefaultOrTheChosenOne()
    {
        RadioBussinessLogic bridge = Native.Bridge(out HostInterfaces host);
        CRipPage* page = bridge.GetRipPage();
        Native.SetInt(Module1.GetCurrentConfig(), 60, 3);
        Native.SetInt(Module1.GetCurrentConfig(), 56, 1);
        // With config word 56 set the device is 0 whatever word 60 holds; once it is cleared, word
        // 60's value 3 goes to both the decoder and page word 612.
        Module1.RipPageOnAudioDeviceChanged(page, 0, 0);
        Assert.Equal(new[] { 0, 0 }, new[] { Native.Int(Decoder(page), 0), Native.Int(page, 612) });
        Native.SetInt(Module1.GetCurrentConfig(), 56, 0);
        Module1.RipPageOnAudioDeviceChanged(page, 0, 0);
        Assert.Equal(new[] { 3, 3 }, new[] { Native.Int(Decoder(page), 0), Native.Int(page, 612) });
    }

    [Fact]
    public void ThePageHandlesItsWindowAndTearsDown()
    {
        RadioBussinessLogic bridge = Native.Bridge(out HostInterfaces host);
        CRipPage* page = bridge.GetRipPage();
        page->m_hWnd = 0x53;
        Module1.RipPageOnSize(page, 10, 10);
        Assert.Equal(1, Module1.GetWindow(0x53).Paints);
        Module1.InvalidateRect(0x53, null, 0);
        Assert.Equal(1, Module1.RipPageOnEraseBkgnd(page, null));
        Assert.False(Module1.GetWindow(0x53).Invalid);
        Module1.dcw(page);
        Assert.Equal(1, *((byte*)page + 608));

        Native.SetInt(Module1.GetCurrentConfig(), 52, 1);
        Native.SetInt(Native.Field<CRadioRipManager>(bridge, "m_pSocialRadioRipManager"), 80, 1);
        // With auto-download on in config word 52 and in the manager's word 80, the handler
        // returns 0 and the host shows social radios checked.
        Assert.Equal(0, Module1.RipPageOnSocialRadiosAutoDownloadChanged(page, 0, 0));
        Assert.True(host.RadioLogic.DataModel.IsSocialRadiosChecked);
        Native.SetInt(Module1.GetCurrentConfig(), 52, 0);

        host.RadioLogic.DataModel.RippingButtonState = (EnumRippingButtonState)1;
        // Teardown restores the ripping button, drops the window handle, zeroes page words 592 and
        // 596, and leaves the module state depth back at 0.
        Module1.DestroyRipPage(page);
        Assert.Equal(EnumRippingButtonState.ShowRippingButton, host.RadioLogic.DataModel.RippingButtonState);
        Assert.Equal(0, page->m_hWnd);
        Assert.Equal(new[] { 0, 0 }, new[] { Native.Int(page, 592), Native.Int(page, 596) });
        Assert.Equal(0, Module1.moduleStateDepth);
    }
}
