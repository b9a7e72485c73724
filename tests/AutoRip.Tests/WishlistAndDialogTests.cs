/*
 * Checks the wishlist download notifications, the station dialog and the config readers against
 * the host fakes. The wishlist test attaches a WishLogic through a handle made for the object at
 * offset 4 of the wishlist and reads back the lines it logs. The dialog test drives fake windows
 * by their handles.
 */
using System.Runtime.InteropServices;
using Host;
using Xunit;

public unsafe class WishlistAndDialogTests
{
    [Fact]
    public void DownloadsOfAWishReachTheWishLogic()
    {
        CWishlist4Ripper* wishlist = Native.New<CWishlist4Ripper>();
        Module1.SetBusinessLogic(Module1.AllocBusinessLogicHandle((WishLogicRoot*)((byte*)wishlist + 4)), new WishLogic());
        TrackChange* track = Native.New<TrackChange>();
        Module1.SetCString((ATL.af*)track, "Artist");
        Module1.SetCString((ATL.af*)((byte*)track + 4), "Title");
        std.cj* text = (std.cj*)((byte*)track + 40);
        HostLog.Lines.Clear();

        // A short path and one of more than 15 characters both reach the log whole, covering the
        // string at offset 40 in inline and heap form.
        Module1.AssignString(text, (sbyte*)Marshal.StringToHGlobalAnsi("short"));
        Module1.NotifyTrackDownloadStarted(wishlist, track);
        Module1.NotifyTrackDownloadEnded(wishlist, track);
        Module1.AssignString(text, (sbyte*)Marshal.StringToHGlobalAnsi("/music/a text of more than fifteen.mp3"));
        Module1.NotifyTrackDownloadStarted(wishlist, track);
        Module1.NotifyTrackDownloadEnded(wishlist, track);
        Assert.Equal(new[] {
            "track_DownloadStarted Artist Title short", "track_DownloadEnded Artist Title short",
            "track_DownloadStarted Artist Title /music/a text of more than fifteen.mp3",
            "track_DownloadEnded Artist Title /music/a text of more than fifteen.mp3" }, HostLog.Lines);
    }

    [Fact]
    public void TheStationDialogTakesAStationAndEnablesItsButtonByTheFlag()
    {
        CDlgStation* dialog = Native.New<CDlgStation>();
        CShoutcastItem* station = Native.New<CShoutcastItem>();
        Module1.SetCString((ATL.af*)station, "Radio One");
        Native.SetInt(station, 4, 42);
        Module1.SetStation(dialog, station);
        // A null station is ignored, so the name at 464 and the id at 472 keep the first station's
        // values.
        Module1.SetStation(dialog, null);
        Assert.Equal("Radio One", Native.Text((byte*)dialog + 464));
        Assert.Equal(42, Native.Int(dialog, 472));

        // Word 32 of the control with id 1 is its window handle, used below to read whether the
        // button is enabled.
        int button = Native.Int(Module1.GetDlgItem((CWnd*)dialog, 1), 32);
        Module1.SetCString((ATL.af*)((byte*)dialog + 468), "stale");
        // Validation clears the stale text at 468 and leaves the button disabled.
        Module1.ValidateStation(dialog);
        Assert.Equal("", Native.Text((byte*)dialog + 468));
        Assert.False(Module1.GetWindow(button).Enabled);

        // The control at dialog offset 168 gets window 0x61 with selection 0. With word 480 at 2,
        // cno enables the button, and with 0, cnp disables it.
        Native.SetInt(dialog, 168 + 32, 0x61);
        Module1.GetWindow(0x61).Selection = 0;
        Native.SetInt(dialog, 480, 2);
        Module1.cno(dialog);
        Assert.True(Module1.GetWindow(button).Enabled);
        Native.SetInt(dialog, 480, 0);
        Module1.cnp(dialog);
        Assert.False(Module1.GetWindow(button).Enabled);
    }

    [Fact]
    public void TheConfigIsReadFromTheHostSettings()
    {
        // Keys present in the host settings return their values, an unknown key reads 0 or false,
        // and RippingContextConfig picks up the same values.
        Assert.Equal(600, Module1.GetConfigInt(Native.CString("StopIfTrackIsLongerThan")));
        Assert.Equal(0, Module1.GetConfigInt(Native.CString("NotSet")));
        Assert.True(Module1.GetConfigFlag(Native.CString("StopIfTrackIsTooLong")));
        Assert.False(Module1.GetConfigFlag(Native.CString("StopIfStationIsFarEast")));
        var config = new AutoRip.RippingContextConfig();
        Assert.Equal(new object[] { true, 600, false }, new object[] { config.StopIfTrackIsTooLong, config.StopIfTrackIsLongerThan, config.StopIfStationIsFarEast });
    }
}
