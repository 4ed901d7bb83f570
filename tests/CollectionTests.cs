/*
 * Tests the Collections tab of frmMain through the helpers in Program. Each test writes its
 * pictures, and often collection.dat, under the temporary folder, and opens a form whose Load has
 * run. It then calls the private click and change handlers by reflection and checks the list rows,
 * their CPPicture tags and the thumbnail. Modal dialogs are answered from a timer by
 * Program.Answer, which has to be armed before the handler that opens them runs.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyclone;
using Xunit;

// The collection on the Collections tab.
public class CollectionTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every one and no test
    /// sees another's saved files.
    /// </summary>
    public CollectionTests() => Program.Reset();

    /// <summary>
    /// The titles are sorted so that the assertions do not depend on the order in which the folders
    /// were listed.
    /// </summary>
    static string[] Titles(frmMain form) =>
        Program.List(form).Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t).ToArray();

    [Fact]
    public void AddPicturesAddsEachPictureAndSkipsAFileThatIsNotOne()
    {
        string picture = Program.Picture("add/a.jpg");
        string text = Path.Combine(Program.Pictures, "add/text.jpg");
        // This file has a .jpg name but holds text. The single expected row shows that the handler
        // passes over a file that cannot be loaded as a picture.
        File.WriteAllText(text, "not a picture");
        frmMain form = Program.Open();

        // Both paths go into the dialog's file name box as one quoted, space-separated string,
        // with the text file first. This shows that skipping it does not stop the file after it.
        Program.Answer("Open", () => Program.Call(form, "btnAddPictures_Click"), "\"" + text + "\" \"" + picture + "\"");

        Assert.Single(Program.List(form).Items);
        // A row has four columns: title, style, used state and folder. A new picture is Stretched
        // and Not yet used, and its folder ends in a slash.
        Assert.Equal(new[] { "a.jpg", "Stretched", "Not yet", Path.GetDirectoryName(picture) + "/" }, Program.Row(form, 0));
        form.Dispose();
    }

    [Fact]
    public void AddFolderTakesTheTopLevelAndAddSubEveryLevelWithExif()
    {
        Program.Picture("folder/a.jpg");
        Program.Picture("folder/b.png");
        // No button takes f.dat. g.exif and e.exif appear only after Add sub, so the tests expect
        // .exif to be accepted there alone.
        Program.Picture("folder/f.dat");
        Program.Picture("folder/g.exif");
        Program.Picture("folder/sub/c.jpg");
        Program.Picture("folder/sub/e.exif");
        frmMain form = Program.Open();
        Program.Control<FolderBrowserDialog>(form, "dlgFolder").SelectedPath = Path.Combine(Program.Pictures, "folder");

        Program.Answer("OK", () => Program.Call(form, "btnAddFolder_Click"));
        Assert.Equal(new[] { "a.jpg", "b.png" }, Titles(form));

        // The list is cleared between the two adds; otherwise the second list would also hold the
        // rows of the first.
        Program.Call(form, "btnClear_Click");
        Program.Answer("OK", () => Program.Call(form, "btnAddSub_Click"));
        Assert.Equal(new[] { "a.jpg", "b.png", "c.jpg", "e.exif", "g.exif" }, Titles(form));
        form.Dispose();
    }

    [Fact]
    public void RemoveTakesTheSelectedRowsAway()
    {
        Program.Collection("remove/a.jpg", "remove/b.jpg", "remove/c.jpg");
        frmMain form = Program.Open();
        // Rows 0 and 2 are selected together, so one click removes a selection with a gap and
        // leaves b.jpg.
        Program.Select(form, 0, 2);

        Program.Call(form, "btnRemove_Click");

        Assert.Equal(new[] { "b.jpg" }, Titles(form));
        form.Dispose();
    }

    [Fact]
    public void ClearEmptiesTheListAndTheThumbnailAndStaysClearedAfterARestart()
    {
        Program.Collection("clear/a.jpg", "clear/b.jpg");
        // Run goes through Main, so the second Run reads the saved files back. An empty list there
        // shows that the clear was kept.
        Program.Run(form =>
        {
            // Selecting a row first gives the thumbnail box an image, so the later null check
            // shows that Clear removed it.
            Program.Select(form, 0);
            Assert.NotNull(Program.Control<PictureBox>(form, "pbxThumb").Image);
            Program.Call(form, "btnClear_Click");
            Assert.Empty(Program.List(form).Items);
            Assert.Null(Program.Control<PictureBox>(form, "pbxThumb").Image);
        });
        Program.Run(form => Assert.Empty(Program.List(form).Items));
    }

    [Fact]
    public void ASelectionShowsItsThumbnailAndStyleAndTakesANewStyle()
    {
        CPPicture[] pictures = Program.Collection("style/a.jpg", "style/b.jpg");
        // Only the second picture becomes centered. The collection is saved again so that the form
        // loads that style.
        pictures[1].SetStyle(CPPicture.WallpaperStyle.Centered);
        CSettings.SaveCollection(pictures);
        frmMain form = Program.Open();
        var style = Program.Control<ComboBox>(form, "cmbWStyle");

        Program.Select(form, 1);
        // The test expects index 4 for the centered picture and index 1 for the stretched one.
        Assert.Equal(4, style.SelectedIndex);
        // The 80x60 picture is shown at 128x96, both sides scaled by 1.6.
        Assert.Equal(new System.Drawing.Size(128, 96), Program.Control<PictureBox>(form, "pbxThumb").Image.Size);
        Program.Select(form, 0);
        Assert.Equal(1, style.SelectedIndex);

        // Select only adds to the selection, so both rows are selected here. Index 3 is expected
        // to restyle every selected row to Tiled, in the list text and in the tag.
        style.SelectedIndex = 3;
        Assert.All(Program.List(form).Items.Cast<ListViewItem>(), i =>
        {
            Assert.Equal("Tiled", i.SubItems[1].Text);
            Assert.Equal(CPPicture.WallpaperStyle.Tiled, ((CPPicture)i.Tag).GetStyle());
        });
        form.Dispose();
    }

    [Fact]
    public void CollectionInfoShowsEachOfItsNineFigures()
    {
        CPPicture[] pictures = Program.Collection("info/a.jpg", "info/b.jpg", "info/c.jpg");
        pictures[0].SetStyle(CPPicture.WallpaperStyle.Centered);
        pictures[1].SetStyle(CPPicture.WallpaperStyle.Tiled);
        pictures[2].SetUsed(true);
        CSettings.SaveCollection(pictures);
        // Position 1 names b.jpg as the current wallpaper. The countdown starts at zero, so the
        // next-change figure shows the whole default interval of 2 h.
        new CSettings { m_dwCurrentWallpaper = 1 }.WriteSettings();
        frmMain form = Program.Open();
        var info = Program.Control<ComboBox>(form, "cmbCollectionInfo");
        var label = Program.Control<Label>(form, "lblCollectionInfo");
        string[] expected =
        {
            "3 wallpapers in the collection", "1 centered", "1 stretched", "1 tiled", "1 used", "2 not used yet",
            "Next change in 2 h 0 min 0 s", "0 loops through the collection", "Current wallpaper: b.jpg",
        };
        for (int i = 0; i < expected.Length; i++)
        {
            info.SelectedIndex = i;
            Assert.Equal(expected[i], label.Text);
        }

        // Index 0 is chosen before the countdown is moved. Choosing 6 again is then a real change
        // of selection, which rewrites the label.
        info.SelectedIndex = 0;
        // With 7200 - 65 seconds gone, 65 s are left, shown as 1 min 5 s with no hours. With 7200
        // - 5 gone, only 5 s are left and the minutes are dropped too.
        Program.Set(form, "m_qwCurrentTimer", 7200ul - 65);
        info.SelectedIndex = 6;
        Assert.Equal("Next change in 1 min 5 s", label.Text);
        info.SelectedIndex = 0;
        Program.Set(form, "m_qwCurrentTimer", 7200ul - 5);
        info.SelectedIndex = 6;
        Assert.Equal("Next change in 5 s", label.Text);
        form.Dispose();
    }

    [Fact]
    public void MarkSetsAndClearsTheUsedFlagOfTheSelection()
    {
        Program.Collection("mark/a.jpg", "mark/b.jpg");
        frmMain form = Program.Open();
        Program.Select(form, 1);

        Program.Call(form, "asUsedToolStripMenuItem_Click");
        Assert.Equal(new[] { "Not yet", "Used" }, Program.List(form).Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
        Assert.True(((CPPicture)Program.List(form).Items[1].Tag).GetUsed());

        // Row 1 is still selected, so this call turns the same row back to Not yet.
        Program.Call(form, "asNotUsedToolStripMenuItem_Click");
        Assert.Equal("Not yet", Program.Row(form, 1)[2]);
        Assert.False(((CPPicture)Program.List(form).Items[1].Tag).GetUsed());
        form.Dispose();
    }
}
