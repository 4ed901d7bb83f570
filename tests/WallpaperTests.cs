/*
 * Tests the wallpaper change: by MainTimer_Tick as the countdown passes the interval, by
 * ChangeWallpaper called directly, and by the Change now menu item. Each change is checked by the
 * wallpaper.bmp written beside Cyclone.exe, by the style values under Control Panel\Desktop in the
 * current user's registry, and by the Used column of the list. A seeded Random put into m_pRandom
 * makes the random draw repeatable.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyclone;
using Microsoft.Win32;
using Xunit;

// The wallpaper change, on the timer and at once.
public class WallpaperTests
{
    public WallpaperTests() => Program.Reset();

    static object Desktop(string name) =>
        Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop").GetValue(name);

    /// <summary>
    /// The wallpaper is opened only to read its size, and disposed so that the file is not left
    /// open for the next change or delete.
    /// </summary>
    static Size Wallpaper()
    {
        using (var bitmap = new Bitmap(Program.File("wallpaper.bmp")))
            return bitmap.Size;
    }

    static string[] Used(frmMain form) =>
        Program.List(form).Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).ToArray();

    [Fact]
    public void ATickPastTheIntervalChangesToTheNextPictureAndAFullLoopStartsAgain()
    {
        CPPicture[] pictures = Program.Collection("timer/a.jpg", "timer/b.jpg");
        pictures[0].SetStyle(CPPicture.WallpaperStyle.Tiled);
        CSettings.SaveCollection(pictures);
        // An interval of 2 in unit index 2 is 2 seconds, so the second tick is the first one that
        // changes the wallpaper.
        new CSettings { m_dwTime = 2, m_dwUnits = 2 }.WriteSettings();
        frmMain form = Program.Open();

        Program.Call(form, "MainTimer_Tick");
        Assert.False(System.IO.File.Exists(Program.File("wallpaper.bmp")));
        Program.Call(form, "MainTimer_Tick");
        Assert.Equal(new Size(80, 60), Wallpaper());
        // The tiled picture gives WallpaperStyle 1 and TileWallpaper 1; the stretched second
        // picture later gives 2 and 0.
        Assert.Equal("1", Desktop("WallpaperStyle"));
        Assert.Equal("1", Desktop("TileWallpaper"));
        Assert.Equal(new[] { "Used", "Not yet" }, Used(form));
        // Each change starts the countdown again from 0.
        Assert.Equal(0ul, Program.Get(form, "m_qwCurrentTimer"));

        Program.Call(form, "MainTimer_Tick");
        Program.Call(form, "MainTimer_Tick");
        Assert.Equal(new[] { "Used", "Used" }, Used(form));
        Assert.Equal("2", Desktop("WallpaperStyle"));
        Assert.Equal("0", Desktop("TileWallpaper"));

        // With both pictures used, the next change starts a new loop. The flags reset, the first
        // picture is used again and m_dwLoops counts 1.
        Program.Call(form, "MainTimer_Tick");
        Program.Call(form, "MainTimer_Tick");
        Assert.Equal(new[] { "Used", "Not yet" }, Used(form));
        Assert.Equal(1u, Program.Get(form, "m_dwLoops"));
        form.Dispose();
    }

    [Fact]
    public void RandomModeCanDrawTheLastPicture()
    {
        Program.Collection("random/a.jpg", "random/b.jpg", "random/c.jpg");
        new CSettings { m_bRandom = true }.WriteSettings();
        frmMain form = Program.Open();
        // This finds a seed whose first Next(3) returns 2. With that generator in m_pRandom the
        // test expects the last picture, index 2, to be drawn.
        int seed = Enumerable.Range(0, 100).First(s => new Random(s).Next(3) == 2);
        Program.Set(form, "m_pRandom", new Random(seed));

        form.ChangeWallpaper();

        Assert.Equal(new[] { "Not yet", "Not yet", "Used" }, Used(form));
        form.Dispose();
    }

    [Fact]
    public void ATimedChangeAfterRemovingPicturesPastThePositionStartsAgainAtTheFirst()
    {
        Program.Collection("past/a.jpg", "past/b.jpg", "past/c.jpg");
        // Position 2 names c.jpg, which is then removed. The change then finds the position past
        // the end of the two pictures left and uses the first one.
        new CSettings { m_dwCurrentWallpaper = 2 }.WriteSettings();
        frmMain form = Program.Open();
        Program.Select(form, 2);
        Program.Call(form, "btnRemove_Click");

        form.ChangeWallpaper();

        Assert.Equal(new[] { "Used", "Not yet" }, Used(form));
        form.Dispose();
    }

    [Fact]
    public void ChangeNowPutsTheFirstSelectedPictureOnTheDesktopAndRestartsTheCountdown()
    {
        CPPicture[] pictures = Program.Collection("now/a.jpg", "now/b.png");
        pictures[1].SetStyle(CPPicture.WallpaperStyle.Centered);
        CSettings.SaveCollection(pictures);
        new CSettings { m_qwCurrentTime = 5 }.WriteSettings();
        frmMain form = Program.Open();
        Program.Select(form, 1);

        Program.Call(form, "changeNowToolStripMenuItem_Click");

        Assert.True(System.IO.File.Exists(Program.File("wallpaper.bmp")));
        // Centered shares WallpaperStyle 1 with Tiled and differs only by TileWallpaper 0. The
        // position moves to the chosen row 1, and the saved countdown of 5 goes back to 0.
        Assert.Equal("1", Desktop("WallpaperStyle"));
        Assert.Equal("0", Desktop("TileWallpaper"));
        Assert.Equal(new[] { "Not yet", "Used" }, Used(form));
        Assert.Equal(1u, Program.Get(form, "m_dwCurrentWallpaper"));
        Assert.Equal(0ul, Program.Get(form, "m_qwCurrentTimer"));
        form.Dispose();
    }

    [Fact]
    public void APictureWhoseFileIsGoneIsPassedByOnTheTimerAndShowsNoThumbnailNorChangesNow()
    {
        CPPicture[] pictures = Program.Collection("gone/a.jpg", "gone/b.jpg");
        // Only the file is deleted; its row stays in the collection.
        System.IO.File.Delete(pictures[0].GetFileName());
        frmMain form = Program.Open();

        // The first change reaches the missing file and writes nothing; the second writes b.jpg.
        // Both rows end Used, so the missing picture still counts as passed.
        form.ChangeWallpaper();
        Assert.False(System.IO.File.Exists(Program.File("wallpaper.bmp")));
        form.ChangeWallpaper();
        Assert.True(System.IO.File.Exists(Program.File("wallpaper.bmp")));
        Assert.Equal(new[] { "Used", "Used" }, Used(form));

        System.IO.File.Delete(Program.File("wallpaper.bmp"));
        // Both rows stay selected. Row 0 is the last one selected and the first in the selection,
        // so the thumbnail and Change now both refer to the missing file.
        Program.Select(form, 1);
        Program.Select(form, 0);
        Assert.Null(Program.Control<PictureBox>(form, "pbxThumb").Image);
        Program.Call(form, "changeNowToolStripMenuItem_Click");
        Assert.False(System.IO.File.Exists(Program.File("wallpaper.bmp")));
        form.Dispose();
    }

    [Fact]
    public void APictureWiderThanTheScreenIsResampledOnlyWhenResampleIsOn()
    {
        // The picture is twice the primary screen's width and 100 high. Resampling scales it to
        // the screen's width with the same shape, 100 / 2 = 50 high.
        int screen = Screen.PrimaryScreen.Bounds.Width;
        var picture = new CPPicture();
        picture.LoadPicture(Program.Picture("wide/a.jpg", screen * 2, 100));
        CSettings.SaveCollection(new[] { picture });
        frmMain form = Program.Open();

        form.ChangeWallpaper();
        Assert.Equal(new Size(screen, 50), Wallpaper());

        // Unticking is saved at once, and the next change keeps the full size.
        Program.Control<CheckBox>(form, "chkResample").Checked = false;
        Assert.False(Program.Saved().m_bResample);
        form.ChangeWallpaper();
        Assert.Equal(new Size(screen * 2, 100), Wallpaper());
        form.Dispose();
    }
}
