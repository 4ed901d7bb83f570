/*
 * Tests the Timing, Settings and Help tabs and the tray and link handlers, each on a form opened
 * by Program.Open over freshly reset files. Most tests change a control as a user would and then
 * read settings.dat back through Program.Saved, which shows that the change is written at once and
 * not only on exit. The timer's private fields m_qwEveryXSec and m_qwCurrentTimer are read by
 * reflection.
 */
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Cyclone;
using Microsoft.Win32;
using Xunit;

// The Timing, Settings and Help tabs, hiding and the link.
public class SettingsTests
{
    /// <summary>
    /// This runs before each test, so settings.dat is absent and the form starts from its defaults.
    /// </summary>
    public SettingsTests() => Program.Reset();

    [Fact]
    public void SelectionModeIsSavedAtOnce()
    {
        frmMain form = Program.Open();
        Program.Control<RadioButton>(form, "optRandom").Checked = true;
        Assert.True(Program.Saved().m_bRandom);
        Program.Control<RadioButton>(form, "optNext").Checked = true;
        Assert.False(Program.Saved().m_bRandom);
        form.Dispose();
    }

    [Fact]
    public void ChangeAtLogonDisablesTheIntervalAndStopsTheCountdown()
    {
        Program.Collection("logon-mode/a.jpg");
        frmMain form = Program.Open();

        // In change-at-logon mode a tick leaves the countdown at 0. After switching back to timed
        // mode one tick counts it to 1, so the tick only counts in timed mode.
        Program.Control<RadioButton>(form, "optWCStartup").Checked = true;
        Assert.True(Program.Saved().m_bAtStartup);
        Assert.False(Program.Control<GroupBox>(form, "gbxTiming").Enabled);
        Program.Call(form, "MainTimer_Tick");
        Assert.Equal(0ul, Program.Get(form, "m_qwCurrentTimer"));

        Program.Control<RadioButton>(form, "optWCTime").Checked = true;
        Assert.False(Program.Saved().m_bAtStartup);
        Assert.True(Program.Control<GroupBox>(form, "gbxTiming").Enabled);
        Program.Call(form, "MainTimer_Tick");
        Assert.Equal(1ul, Program.Get(form, "m_qwCurrentTimer"));
        form.Dispose();
    }

    /// <summary>
    /// With 3 typed, hours give 3 * 3600 = 10800 s, minutes 3 * 60 = 180 s and seconds 3 s. The
    /// saved settings keep the typed number and the unit index, not the seconds.
    /// </summary>
    [Theory]
    [InlineData(0, 10800ul)]
    [InlineData(1, 180ul)]
    [InlineData(2, 3ul)]
    public void ApplySetsTheIntervalInSecondsAndSavesIt(int units, ulong seconds)
    {
        frmMain form = Program.Open();
        Program.Control<TextBox>(form, "txtTiming").Text = "3";
        Program.Control<ComboBox>(form, "cmbTimingUnits").SelectedIndex = units;

        Program.Call(form, "btnApply_Click");

        Assert.Equal(seconds, Program.Get(form, "m_qwEveryXSec"));
        Assert.Equal(3, Program.Saved().m_dwTime);
        Assert.Equal(units, Program.Saved().m_dwUnits);
        form.Dispose();
    }

    [Fact]
    public void ApplyKeepsTheIntervalInForceWhenTheTextIsNotANumber()
    {
        frmMain form = Program.Open();
        // An empty text is not a number. The interval stays at the default 7200 s, and both
        // controls go back to the values in force: 2 in unit index 0, that is hours.
        Program.Control<TextBox>(form, "txtTiming").Text = "";
        Program.Control<ComboBox>(form, "cmbTimingUnits").SelectedIndex = 2;

        Program.Call(form, "btnApply_Click");

        Assert.Equal(7200ul, Program.Get(form, "m_qwEveryXSec"));
        Assert.Equal("2", Program.Control<TextBox>(form, "txtTiming").Text);
        Assert.Equal(0, Program.Control<ComboBox>(form, "cmbTimingUnits").SelectedIndex);
        form.Dispose();
    }

    [Fact]
    public void TheTrayIconFollowsItsBoxAndIsSaved()
    {
        frmMain form = Program.Open();
        var icon = Program.Control<NotifyIcon>(form, "NIcon");
        // The icon is shown by default. Clearing the box hides it, and the saved setting follows
        // at once.
        Assert.True(icon.Visible);
        Program.Control<CheckBox>(form, "chkTray").Checked = false;
        Assert.False(icon.Visible);
        Assert.False(Program.Saved().m_bTray);
        form.Dispose();
    }

    [Fact]
    public void StartWithTheSystemSetsAndDeletesTheRunValue()
    {
        frmMain form = Program.Open();
        // Opening the form with the default settings writes the Run value: the exe path followed
        // by /startup, the argument Main looks for.
        RegistryKey run = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");
        Assert.Equal(Program.File("Cyclone.exe") + " /startup", run.GetValue("Cyclone"));

        // Unticking deletes the value itself, so GetValue then returns null rather than an empty
        // string.
        Program.Control<CheckBox>(form, "chkStartup").Checked = false;

        Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run").GetValue("Cyclone"));
        Assert.False(Program.Saved().m_bAutoStartup);
        form.Dispose();
    }

    [Fact]
    public void EachHelpTopicShowsItsOwnText()
    {
        frmMain form = Program.Open();
        var help = Program.Control<ComboBox>(form, "cmbHelp");
        // The expected texts come from the Cyclone.Adds resources of the program's assembly, read
        // in the en culture that Reset sets.
        var manager = new ResourceManager("Cyclone.Adds", typeof(frmMain).Assembly);
        string[] topics = { "FAQ_Collection", "FAQ_AddWallpaper", "FAQ_AddFolder", "FAQ_AddSubFolder", "FAQ_RemoveSelected",
            "FAQ_WCI", "FAQ_Style", "FAQ_Used", "FAQ_Timing", "FAQ_Settings" };
        Assert.Equal(topics.Length, help.Items.Count);
        // The topics are visited from last to first, so each assignment changes the selection and
        // raises its event, even if the form opens on the first topic.
        for (int i = topics.Length - 1; i >= 0; i--)
        {
            help.SelectedIndex = i;
            Assert.Equal(manager.GetString(topics[i]), Program.Control<RichTextBox>(form, "rxtHelp").Text);
        }
        // All ten texts differ, so each match shows the right topic and not just some help text.
        Assert.Equal(topics.Length, topics.Select(manager.GetString).Distinct().Count());
        form.Dispose();
    }

    [Fact]
    public void HideHidesTheWindowAndADoubleClickOnTheTrayIconShowsIt()
    {
        frmMain form = Program.Open();
        Program.Call(form, "btnHide_Click");
        Assert.False(form.Visible);
        Program.Call(form, "NIcon_MouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
        Assert.True(form.Visible);
        form.Dispose();
    }

    [Fact]
    public void TheLinkShowsTheErrorMessageWhenThePageCannotOpen()
    {
        frmMain form = Program.Open();
        // The event data carries no link and the page cannot be opened here, so the handler shows
        // a message box. Answer clicks OK on it and returns its caption.
        Assert.Equal("Error", Program.Answer("OK", () => Program.Call(form, "lblLink_LinkClicked", new LinkLabelLinkClickedEventArgs(null))));
        form.Dispose();
    }
}
