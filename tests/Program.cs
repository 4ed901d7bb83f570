using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cyclone;

// Runs Cyclone as its users start it: Main, through AppDomain.ExecuteAssembly, which also makes
// Cyclone.exe the entry assembly that CSettings and the ResourceManagers read. Forms that are
// opened without Main go through Open.
static class Program
{
    public static readonly string Dir = Path.GetDirectoryName(typeof(frmMain).Assembly.Location);
    public static readonly string Pictures = Path.Combine(Path.GetTempPath(), "cyclone-tests");
    static Exception failure;

    static Program()
    {
        // An exception inside a message loop would open Mono's exception dialog and stop the run.
        Application.ThreadException += (s, e) => failure = e.Exception;
    }

    public static string File(string name) => Path.Combine(Dir, name);

    // Deletes the files that the program keeps beside Cyclone.exe and the pictures of the last
    // test; the first call starts Main once.
    public static void Reset()
    {
        if (Assembly.GetEntryAssembly() == null)
            Run(null);
        foreach (string name in new[] { "settings.dat", "collection.dat", "wallpaper.bmp" })
            System.IO.File.Delete(File(name));
        if (Directory.Exists(Pictures))
            Directory.Delete(Pictures, true);
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
        failure = null;
    }

    static void Check()
    {
        Exception e = failure;
        failure = null;
        if (e != null)
            throw new Exception("Inside the message loop", e);
    }

    // Starts Main; while its window is open, calls whileOpen and then closes the window.
    public static void Run(Action<frmMain> whileOpen, params string[] args)
    {
        // Forms of earlier tests can still be listed until their handles are gone.
        frmMain[] earlier = Application.OpenForms.OfType<frmMain>().ToArray();
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            timer.Stop();
            frmMain form = Application.OpenForms.OfType<frmMain>().Except(earlier).FirstOrDefault();
            try
            {
                whileOpen?.Invoke(form);
            }
            catch (Exception ex)
            {
                failure = ex;
            }
            form?.Close();
        };
        timer.Start();
        AppDomain.CurrentDomain.ExecuteAssembly(File("Cyclone.exe"), args);
        timer.Dispose();
        Check();
    }

    // Runs open, which shows a modal dialog or message box; from a timer tick types fileNames
    // into its file name box, if given, and clicks the button; returns the dialog's caption.
    public static string Answer(string button, Action open, string fileNames = null)
    {
        string caption = null;
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
            if (modal == null)
                return;
            timer.Stop();
            caption = modal.Text;
            if (fileNames != null)
                Controls(modal).OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = fileNames;
            Controls(modal).OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
        };
        timer.Start();
        open();
        timer.Dispose();
        Check();
        return caption;
    }

    static IEnumerable<Control> Controls(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

    // A frmMain as the program opens it (Load has run), on the settings and collection beside it.
    public static frmMain Open()
    {
        var form = new frmMain();
        form.Show();
        return form;
    }

    public static object Get(object o, string field) =>
        typeof(frmMain).GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);

    public static void Set(object o, string field, object value) =>
        typeof(frmMain).GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(o, value);

    public static T Control<T>(frmMain form, string field) => (T)Get(form, field);

    public static ListView List(frmMain form) => Control<ListView>(form, "lstImages");

    // Selects the rows as a user does, on the Collections tab.
    public static void Select(frmMain form, params int[] rows)
    {
        Control<TabControl>(form, "tabControl1").SelectedIndex = 1;
        foreach (int row in rows)
            List(form).Items[row].Selected = true;
    }

    public static string[] Row(frmMain form, int index) =>
        List(form).Items[index].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();

    public static void Call(frmMain form, string handler, EventArgs args = null) =>
        typeof(frmMain).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, args ?? EventArgs.Empty });

    public static CSettings Saved()
    {
        var settings = new CSettings();
        settings.ReadSettings();
        return settings;
    }

    // Writes a picture of the given size under Pictures (jpg unless the name says png).
    public static string Picture(string name, int width = 80, int height = 60)
    {
        string path = Path.Combine(Pictures, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (var bitmap = new Bitmap(width, height))
            bitmap.Save(path, name.EndsWith(".png") ? ImageFormat.Png : ImageFormat.Jpeg);
        return path;
    }

    // Writes the pictures and saves them as collection.dat, as they were added (stretched, not
    // used); returns them for a test to change and save again.
    public static CPPicture[] Collection(params string[] names)
    {
        CPPicture[] pictures = names.Select(name =>
        {
            var picture = new CPPicture();
            picture.LoadPicture(Picture(name));
            return picture;
        }).ToArray();
        CSettings.SaveCollection(pictures);
        return pictures;
    }
}
