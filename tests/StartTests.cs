/*
 * Tests the program as users start it, through Main by Program.Run, which checks the window from a
 * timer and then closes it. Each run reads whatever settings and collection were written before
 * it. The tests cover defaults on an empty folder, reloading saved values, the /startup path in
 * change-at-logon mode, the saved language and the exit question. They also check that positions
 * and the countdown survive two starts in a row.
 */
using Cyclone;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The program's start, its language, exit and what comes back after it.
public class StartTests
{
    public StartTests() => Program.Reset();

    [Fact]
    public void StartOpensTheWindowFromTheSavedFilesOrFromTheDefaults()
    {
        // With no saved files the window takes the defaults: an empty list and an interval of 2 in
        // unit index 0.
        Program.Run(form =>
        {
            Assert.True(form.Visible);
            Assert.Equal(new[] { "Info", "Collections", "Timing", "Settings", "Help" },
                Program.Control<TabControl>(form, "tabControl1").TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.Empty(Program.List(form).Items);
            Assert.Equal("2", Program.Control<TextBox>(form, "txtTiming").Text);
            Assert.Equal(0, Program.Control<ComboBox>(form, "cmbTimingUnits").SelectedIndex);
        });

        CPPicture[] pictures = Program.Collection("start/a.jpg");
        pictures[0].SetStyle(CPPicture.WallpaperStyle.Tiled);
        pictures[0].SetUsed(true);
        CSettings.SaveCollection(pictures);
        // Only these fields are set; the others keep whatever a new CSettings holds.
        new CSettings { m_dwTime = 5, m_dwUnits = 1, m_bRandom = true }.WriteSettings();
        Program.Run(form =>
        {
            Assert.Equal(new[] { "a.jpg", "Tiled", "Used", pictures[0].GetFilePath() }, Program.Row(form, 0));
            Assert.Equal("5", Program.Control<TextBox>(form, "txtTiming").Text);
            Assert.Equal(1, Program.Control<ComboBox>(form, "cmbTimingUnits").SelectedIndex);
            Assert.True(Program.Control<RadioButton>(form, "optRandom").Checked);
        });
    }

    [Fact]
    public void StartupInChangeAtLogonModeChangesTheWallpaperOnceAndExits()
    {
        Program.Collection("logon/a.jpg", "logon/b.jpg");
        new CSettings { m_bAtStartup = true }.WriteSettings();
        bool opened = false;
        // Run passes /startup as Main's args. opened stays false whether the tick finds no frmMain
        // still open or never comes before Main returns.
        Program.Run(form => opened = form != null, "/startup");

        Assert.False(opened);
        Assert.True(System.IO.File.Exists(Program.File("wallpaper.bmp")));
        // Exactly one of the two pictures is marked used after the single change.
        Assert.Single(CSettings.LoadCollection(), p => p.GetUsed());
    }

    [Fact]
    public void TheSavedLanguageGivesTheWindowAndTheMessagesInThatLanguage()
    {
        // Language index 1 selects the de culture from Main's m_Cultures table.
        new CSettings { m_dwLanguage = 1 }.WriteSettings();
        Program.Run(form =>
        {
            Assert.Equal("Sammlung", Program.Control<TabPage>(form, "tabCollections").Text);
            Assert.Equal("0 Hintergrundbilder in der Sammlung", Program.Control<Label>(form, "lblCollectionInfo").Text);
        });
        // Index 0 selects the neutral English resources. This second run shows that the culture
        // follows each start's settings and not only the first.
        new CSettings { m_dwLanguage = 0 }.WriteSettings();
        Program.Run(form =>
        {
            Assert.Equal("Collections", Program.Control<TabPage>(form, "tabCollections").Text);
            Assert.Equal("0 wallpapers in the collection", Program.Control<Label>(form, "lblCollectionInfo").Text);
        });
    }

    [Fact]
    public void ExitAsksAndOnlyYesClosesAndSaves()
    {
        Program.Collection("exit/a.jpg");
        frmMain form = Program.Open();
        // The files are deleted after Load, so if they reappear, that shows they were written on
        // exit.
        System.IO.File.Delete(Program.File("settings.dat"));
        System.IO.File.Delete(Program.File("collection.dat"));

        // After No the window stays shown and settings.dat is not written.
        Program.Answer("No", () => Program.Call(form, "btnExit_Click"));
        Assert.True(form.Visible);
        Assert.False(System.IO.File.Exists(Program.File("settings.dat")));

        // Exit from the tray menu asks the same question. After Yes the window closes, both files
        // are written with the one picture, the tray icon is hidden and m_bTray is saved as true.
        Program.Answer("Yes", () => Program.Call(form, "MTray_Exit_Click"));
        Assert.False(form.Visible);
        Assert.True(System.IO.File.Exists(Program.File("settings.dat")));
        Assert.Single(CSettings.LoadCollection());
        Assert.False(Program.Control<NotifyIcon>(form, "NIcon").Visible);
        Assert.True(Program.Saved().m_bTray);
    }

    [Fact]
    public void EveryPictureStylePositionAndCountdownComeBackAfterTwoStarts()
    {
        CPPicture[] pictures = Program.Collection("keep/a.jpg", "keep/b.jpg", "keep/c.jpg");
        pictures[1].SetStyle(CPPicture.WallpaperStyle.Centered);
        pictures[2].SetUsed(true);
        CSettings.SaveCollection(pictures);
        new CSettings { m_dwTime = 0, m_dwCurrentWallpaper = 2, m_qwCurrentTime = 7 }.WriteSettings();

        // The first start closes at once with no checks. The second start reads back what the
        // first left, so position 2 and countdown 7 must survive the round trip.
        Program.Run(null);
        Program.Run(form =>
        {
            Assert.Equal(new[] { "a.jpg", "Stretched", "Not yet" }, Program.Row(form, 0).Take(3));
            Assert.Equal(new[] { "b.jpg", "Centered", "Not yet" }, Program.Row(form, 1).Take(3));
            Assert.Equal(new[] { "c.jpg", "Stretched", "Used" }, Program.Row(form, 2).Take(3));
            Assert.Equal(2u, Program.Get(form, "m_dwCurrentWallpaper"));
            Assert.Equal(7ul, Program.Get(form, "m_qwCurrentTimer"));
        });
    }
}
