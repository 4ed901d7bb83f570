/*
 * Keeps a list of pictures and sets one of them as the desktop wallpaper, either once at startup
 * or every few seconds, minutes or hours. The list view is the collection itself: each item's Tag
 * holds a CPPicture, and subitems 0 to 3 hold its title, style text, used text and folder.
 * frmMain_Load reads CSettings and the saved collection into the list, and the one-second
 * MainTimer counts up to the interval and then calls ChangeWallpaper. ChangeWallpaper picks the
 * next or a random unused picture, writes it as wallpaper.bmp beside the executable, sets the
 * style in the registry and tells Windows. Each option handler writes CSettings at once, and
 * closing the form saves the position, the elapsed count and the whole collection.
 */
namespace Cyclone
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using System.Reflection;
    using System.Resources;
    using System.Collections.Generic;

    /// <summary>
    /// Main window and wallpaper scheduler. The position, elapsed-seconds and loop fields below are
    /// the state that ChangeWallpaper, MainTimer_Tick and the collection-info box share.
    /// </summary>
    public class frmMain : Form
    {
        private TabControl tabControl1;
        private Button btnExit;
        private Button btnHide;
        private NotifyIcon NIcon;
        private LinkLabel lblLink;
        private ContextMenuStrip MTray;
        private ToolStripMenuItem MTray_Exit;
        private TabPage tabInfo;
        private TabPage tabCollections;
        private TabPage tabTiming;
        private TabPage tabHelp;
        /// <summary>
        /// Win32 action and flag values handed to SystemParametersInfo; the two flags are ORed
        /// together (1 | 2 = 3) on every wallpaper change.
        /// </summary>
        private static uint SPI_SETDESKWALLPAPER = 20;
        private static uint SPIF_UPDATEINIFILE = 1;
        private static uint SPIF_SENDWININICHANGE = 2;
        private PictureBox pbxIcon;
        private TabPage tabSettings;
        private CheckBox chkTray;
        private ComboBox cmbLanguage;
        private Label lblLanguage;
        private ListView lstImages;
        private ImageList ImageListSmall;
        private Button btnAddPictures;
        private OpenFileDialog dlgOpen;
        private ColumnHeader clmTitle;
        private ColumnHeader clmUsed;
        private ColumnHeader clmPath;
        private PictureBox pbxThumb;
        private Button btnRemove;
        private Button btnClear;
        private CheckBox chkStartup;
        private GroupBox gbxWS;
        private RadioButton optNext;
        private RadioButton optRandom;
        private GroupBox gbxWC;
        private RadioButton optWCStartup;
        private RadioButton optWCTime;
        private GroupBox gbxTiming;
        private Label lblTiming1;
        private TextBox txtTiming;
        private ComboBox cmbTimingUnits;
        /// <summary>
        /// Enabled in InitializeComponent with a 1000 ms interval, so each Tick stands for one
        /// elapsed second. Adding pictures stops it for the duration of the add and restarts it
        /// afterwards.
        /// </summary>
        private Timer MainTimer;
        private Button btnApply;
        /// <summary>
        /// Created in frmMain_Load and drawn from only in random mode.
        /// </summary>
        private Random m_pRandom;
        /// <summary>
        /// Change interval in seconds, derived from the stored time and unit index (0 = hours, 1 =
        /// minutes, 2 = seconds). While it is 0, MainTimer_Tick never counts or changes anything.
        /// </summary>
        private ulong m_qwEveryXSec;
        /// <summary>
        /// Seconds counted since the last change. It is restored from settings on load, saved on
        /// close, and set back to 0 after every timed or manual change.
        /// </summary>
        private ulong m_qwCurrentTimer;
        /// <summary>
        /// Index into lstImages of the picture applied last. In sequential mode the search for the
        /// next picture also starts from it.
        /// </summary>
        private uint m_dwCurrentWallpaper = 0;
        /// <summary>
        /// Mirrors the random/next radio buttons; ChangeWallpaper reads it to choose a branch.
        /// </summary>
        private bool m_bRandomWallpaper = false;
        private CheckBox chkResample;
        /// <summary>
        /// Counts how often every picture has been used and the flags were reset, within this
        /// session only. Unload does not write it to CSettings, and the collection-info box shows
        /// it.
        /// </summary>
        private uint m_dwLoops = 0;
        private GroupBox gbxWStyle;
        private ComboBox cmbWStyle;
        private Label lblWStyleInfo;
        private ColumnHeader clmStyle;
        private Button btnAddFolder;
        private FolderBrowserDialog dlgFolder;
        private Button btnAddSub;
        private GroupBox gbxCollectionInfo;
        private ComboBox cmbCollectionInfo;
        private Label lblCollectionInfo;
        private GroupBox gbxEHelp;
        private Label lblHelpTheme;
        private ComboBox cmbHelp;
        private RichTextBox rxtHelp;
        private Label label2;
        private Label label1;
        /// <summary>
        /// Read once in frmMain_Load. Every option handler writes its field and calls WriteSettings
        /// straight away, so the stored file follows each click.
        /// </summary>
        private readonly CSettings m_Settings;
        /// <summary>
        /// Set from outside the form before it loads. When true, frmMain_Load hides the window once
        /// it has been shown.
        /// </summary>
        public bool m_bStartup = false;
        /// <summary>
        /// Set from outside the form. When true and the collection is not empty, frmMain_Load
        /// changes the wallpaper once and closes the form.
        /// </summary>
        public bool m_bAtStartupCondition = false;
        private Label label3;
        private ContextMenuStrip MImages;
        private ToolStripMenuItem changeNowToolStripMenuItem;
        private ToolStripMenuItem markToolStripMenuItem;
        private ToolStripMenuItem asUsedToolStripMenuItem;
        private ToolStripMenuItem asNotUsedToolStripMenuItem;
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// m_Settings is readonly, so it must be assigned here. It is built before the controls so
        /// that it exists before any of the handlers wired in InitializeComponent can run and write
        /// to it.
        /// </summary>
        public frmMain()
        {
            this.m_Settings = new CSettings();            
            InitializeComponent();

        }

        /// <summary>
        /// Disposes the container that owns the tray icon, both context menus, the image list and
        /// the timer. All of these were created with this.components.
        /// </summary>
        private void DisposeComponents()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        /// <summary>
        /// Creates the controls, applies their text and layout from the form's resources and wires
        /// every handler. The column order Title, Style, Used, Path fixes the subitem indexes used
        /// throughout. cmbWStyle gets five entries; the handlers treat 2, 3 and 4 as Stretched,
        /// Tiled and Centered and leave 0 and 1 alone. cmbTimingUnits gets three entries that
        /// frmMain_Load and btnApply_Click read as hours, minutes and seconds. The form's Closing
        /// event goes to frmMain_Unload.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabInfo = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pbxIcon = new System.Windows.Forms.PictureBox();
            this.tabCollections = new System.Windows.Forms.TabPage();
            this.gbxCollectionInfo = new System.Windows.Forms.GroupBox();
            this.lblCollectionInfo = new System.Windows.Forms.Label();
            this.cmbCollectionInfo = new System.Windows.Forms.ComboBox();
            this.btnAddSub = new System.Windows.Forms.Button();
            this.btnAddFolder = new System.Windows.Forms.Button();
            this.gbxWStyle = new System.Windows.Forms.GroupBox();
            this.cmbWStyle = new System.Windows.Forms.ComboBox();
            this.lblWStyleInfo = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.pbxThumb = new System.Windows.Forms.PictureBox();
            this.btnAddPictures = new System.Windows.Forms.Button();
            this.lstImages = new System.Windows.Forms.ListView();
            this.clmTitle = new System.Windows.Forms.ColumnHeader();
            this.clmStyle = new System.Windows.Forms.ColumnHeader();
            this.clmUsed = new System.Windows.Forms.ColumnHeader();
            this.clmPath = new System.Windows.Forms.ColumnHeader();
            this.MImages = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.changeNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asUsedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asNotUsedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ImageListSmall = new System.Windows.Forms.ImageList(this.components);
            this.tabTiming = new System.Windows.Forms.TabPage();
            this.gbxTiming = new System.Windows.Forms.GroupBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.txtTiming = new System.Windows.Forms.TextBox();
            this.cmbTimingUnits = new System.Windows.Forms.ComboBox();
            this.lblTiming1 = new System.Windows.Forms.Label();
            this.gbxWC = new System.Windows.Forms.GroupBox();
            this.optWCTime = new System.Windows.Forms.RadioButton();
            this.optWCStartup = new System.Windows.Forms.RadioButton();
            this.gbxWS = new System.Windows.Forms.GroupBox();
            this.optNext = new System.Windows.Forms.RadioButton();
            this.optRandom = new System.Windows.Forms.RadioButton();
            this.tabSettings = new System.Windows.Forms.TabPage();
            this.chkResample = new System.Windows.Forms.CheckBox();
            this.chkStartup = new System.Windows.Forms.CheckBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.chkTray = new System.Windows.Forms.CheckBox();
            this.tabHelp = new System.Windows.Forms.TabPage();
            this.gbxEHelp = new System.Windows.Forms.GroupBox();
            this.rxtHelp = new System.Windows.Forms.RichTextBox();
            this.lblHelpTheme = new System.Windows.Forms.Label();
            this.cmbHelp = new System.Windows.Forms.ComboBox();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnHide = new System.Windows.Forms.Button();
            this.NIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.MTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MTray_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.lblLink = new System.Windows.Forms.LinkLabel();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.MainTimer = new System.Windows.Forms.Timer(this.components);
            this.dlgFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.tabControl1.SuspendLayout();
            this.tabInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxIcon)).BeginInit();
            this.tabCollections.SuspendLayout();
            this.gbxCollectionInfo.SuspendLayout();
            this.gbxWStyle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxThumb)).BeginInit();
            this.MImages.SuspendLayout();
            this.tabTiming.SuspendLayout();
            this.gbxTiming.SuspendLayout();
            this.gbxWC.SuspendLayout();
            this.gbxWS.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this.tabHelp.SuspendLayout();
            this.gbxEHelp.SuspendLayout();
            this.MTray.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabInfo);
            this.tabControl1.Controls.Add(this.tabCollections);
            this.tabControl1.Controls.Add(this.tabTiming);
            this.tabControl1.Controls.Add(this.tabSettings);
            this.tabControl1.Controls.Add(this.tabHelp);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabInfo
            // 
            resources.ApplyResources(this.tabInfo, "tabInfo");
            this.tabInfo.Controls.Add(this.label3);
            this.tabInfo.Controls.Add(this.label2);
            this.tabInfo.Controls.Add(this.label1);
            this.tabInfo.Controls.Add(this.pbxIcon);
            this.tabInfo.Name = "tabInfo";
            this.tabInfo.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pbxIcon
            // 
            resources.ApplyResources(this.pbxIcon, "pbxIcon");
            this.pbxIcon.Name = "pbxIcon";
            this.pbxIcon.TabStop = false;
            // 
            // tabCollections
            // 
            resources.ApplyResources(this.tabCollections, "tabCollections");
            this.tabCollections.Controls.Add(this.gbxCollectionInfo);
            this.tabCollections.Controls.Add(this.btnAddSub);
            this.tabCollections.Controls.Add(this.btnAddFolder);
            this.tabCollections.Controls.Add(this.gbxWStyle);
            this.tabCollections.Controls.Add(this.btnClear);
            this.tabCollections.Controls.Add(this.btnRemove);
            this.tabCollections.Controls.Add(this.pbxThumb);
            this.tabCollections.Controls.Add(this.btnAddPictures);
            this.tabCollections.Controls.Add(this.lstImages);
            this.tabCollections.Name = "tabCollections";
            this.tabCollections.UseVisualStyleBackColor = true;
            // 
            // gbxCollectionInfo
            // 
            resources.ApplyResources(this.gbxCollectionInfo, "gbxCollectionInfo");
            this.gbxCollectionInfo.Controls.Add(this.lblCollectionInfo);
            this.gbxCollectionInfo.Controls.Add(this.cmbCollectionInfo);
            this.gbxCollectionInfo.Name = "gbxCollectionInfo";
            this.gbxCollectionInfo.TabStop = false;
            // 
            // lblCollectionInfo
            // 
            resources.ApplyResources(this.lblCollectionInfo, "lblCollectionInfo");
            this.lblCollectionInfo.Name = "lblCollectionInfo";
            // 
            // cmbCollectionInfo
            // 
            resources.ApplyResources(this.cmbCollectionInfo, "cmbCollectionInfo");
            this.cmbCollectionInfo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCollectionInfo.FormattingEnabled = true;
            this.cmbCollectionInfo.Items.AddRange(new object[] {
            resources.GetString("cmbCollectionInfo.Items"),
            resources.GetString("cmbCollectionInfo.Items1"),
            resources.GetString("cmbCollectionInfo.Items2"),
            resources.GetString("cmbCollectionInfo.Items3"),
            resources.GetString("cmbCollectionInfo.Items4"),
            resources.GetString("cmbCollectionInfo.Items5"),
            resources.GetString("cmbCollectionInfo.Items6"),
            resources.GetString("cmbCollectionInfo.Items7"),
            resources.GetString("cmbCollectionInfo.Items8")});
            this.cmbCollectionInfo.Name = "cmbCollectionInfo";
            this.cmbCollectionInfo.SelectedIndexChanged += new System.EventHandler(this.cmbCollectionInfo_SelectedIndexChanged);
            // 
            // btnAddSub
            // 
            resources.ApplyResources(this.btnAddSub, "btnAddSub");
            this.btnAddSub.Name = "btnAddSub";
            this.btnAddSub.UseVisualStyleBackColor = true;
            this.btnAddSub.Click += new System.EventHandler(this.btnAddSub_Click);
            // 
            // btnAddFolder
            // 
            resources.ApplyResources(this.btnAddFolder, "btnAddFolder");
            this.btnAddFolder.Name = "btnAddFolder";
            this.btnAddFolder.UseVisualStyleBackColor = true;
            this.btnAddFolder.Click += new System.EventHandler(this.btnAddFolder_Click);
            // 
            // gbxWStyle
            // 
            resources.ApplyResources(this.gbxWStyle, "gbxWStyle");
            this.gbxWStyle.Controls.Add(this.cmbWStyle);
            this.gbxWStyle.Controls.Add(this.lblWStyleInfo);
            this.gbxWStyle.Name = "gbxWStyle";
            this.gbxWStyle.TabStop = false;
            // 
            // cmbWStyle
            // 
            resources.ApplyResources(this.cmbWStyle, "cmbWStyle");
            this.cmbWStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWStyle.FormattingEnabled = true;
            this.cmbWStyle.Items.AddRange(new object[] {
            resources.GetString("cmbWStyle.Items"),
            resources.GetString("cmbWStyle.Items1"),
            resources.GetString("cmbWStyle.Items2"),
            resources.GetString("cmbWStyle.Items3"),
            resources.GetString("cmbWStyle.Items4")});
            this.cmbWStyle.Name = "cmbWStyle";
            this.cmbWStyle.SelectedIndexChanged += new System.EventHandler(this.cmbWStyle_SelectedIndexChanged);
            // 
            // lblWStyleInfo
            // 
            resources.ApplyResources(this.lblWStyleInfo, "lblWStyleInfo");
            this.lblWStyleInfo.Name = "lblWStyleInfo";
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // pbxThumb
            // 
            resources.ApplyResources(this.pbxThumb, "pbxThumb");
            this.pbxThumb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbxThumb.Name = "pbxThumb";
            this.pbxThumb.TabStop = false;
            // 
            // btnAddPictures
            // 
            resources.ApplyResources(this.btnAddPictures, "btnAddPictures");
            this.btnAddPictures.Name = "btnAddPictures";
            this.btnAddPictures.UseVisualStyleBackColor = true;
            this.btnAddPictures.Click += new System.EventHandler(this.btnAddPictures_Click);
            // 
            // lstImages
            // 
            resources.ApplyResources(this.lstImages, "lstImages");
            this.lstImages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmTitle,
            this.clmStyle,
            this.clmUsed,
            this.clmPath});
            this.lstImages.ContextMenuStrip = this.MImages;
            this.lstImages.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstImages.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lstImages.Items1")))});
            this.lstImages.Name = "lstImages";
            this.lstImages.SmallImageList = this.ImageListSmall;
            this.lstImages.UseCompatibleStateImageBehavior = false;
            this.lstImages.View = System.Windows.Forms.View.Details;
            this.lstImages.SelectedIndexChanged += new System.EventHandler(this.lstImages_SelectedIndexChanged);
            // 
            // clmTitle
            // 
            resources.ApplyResources(this.clmTitle, "clmTitle");
            // 
            // clmStyle
            // 
            resources.ApplyResources(this.clmStyle, "clmStyle");
            // 
            // clmUsed
            // 
            resources.ApplyResources(this.clmUsed, "clmUsed");
            // 
            // clmPath
            // 
            resources.ApplyResources(this.clmPath, "clmPath");
            // 
            // MImages
            // 
            resources.ApplyResources(this.MImages, "MImages");
            this.MImages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeNowToolStripMenuItem,
            this.markToolStripMenuItem});
            this.MImages.Name = "MImages";
            // 
            // changeNowToolStripMenuItem
            // 
            this.changeNowToolStripMenuItem.Name = "changeNowToolStripMenuItem";
            resources.ApplyResources(this.changeNowToolStripMenuItem, "changeNowToolStripMenuItem");
            this.changeNowToolStripMenuItem.Click += new System.EventHandler(this.changeNowToolStripMenuItem_Click);
            // 
            // markToolStripMenuItem
            // 
            this.markToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.asUsedToolStripMenuItem,
            this.asNotUsedToolStripMenuItem});
            this.markToolStripMenuItem.Name = "markToolStripMenuItem";
            resources.ApplyResources(this.markToolStripMenuItem, "markToolStripMenuItem");
            // 
            // asUsedToolStripMenuItem
            // 
            this.asUsedToolStripMenuItem.Name = "asUsedToolStripMenuItem";
            resources.ApplyResources(this.asUsedToolStripMenuItem, "asUsedToolStripMenuItem");
            this.asUsedToolStripMenuItem.Click += new System.EventHandler(this.asUsedToolStripMenuItem_Click);
            // 
            // asNotUsedToolStripMenuItem
            // 
            this.asNotUsedToolStripMenuItem.Name = "asNotUsedToolStripMenuItem";
            resources.ApplyResources(this.asNotUsedToolStripMenuItem, "asNotUsedToolStripMenuItem");
            this.asNotUsedToolStripMenuItem.Click += new System.EventHandler(this.asNotUsedToolStripMenuItem_Click);
            // 
            // ImageListSmall
            // 
            this.ImageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageListSmall.ImageStream")));
            this.ImageListSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.ImageListSmall.Images.SetKeyName(0, "picture.ico");
            // 
            // tabTiming
            // 
            resources.ApplyResources(this.tabTiming, "tabTiming");
            this.tabTiming.Controls.Add(this.gbxTiming);
            this.tabTiming.Controls.Add(this.gbxWC);
            this.tabTiming.Controls.Add(this.gbxWS);
            this.tabTiming.Name = "tabTiming";
            this.tabTiming.UseVisualStyleBackColor = true;
            // 
            // gbxTiming
            // 
            resources.ApplyResources(this.gbxTiming, "gbxTiming");
            this.gbxTiming.Controls.Add(this.btnApply);
            this.gbxTiming.Controls.Add(this.txtTiming);
            this.gbxTiming.Controls.Add(this.cmbTimingUnits);
            this.gbxTiming.Controls.Add(this.lblTiming1);
            this.gbxTiming.Name = "gbxTiming";
            this.gbxTiming.TabStop = false;
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // txtTiming
            // 
            resources.ApplyResources(this.txtTiming, "txtTiming");
            this.txtTiming.Name = "txtTiming";
            // 
            // cmbTimingUnits
            // 
            resources.ApplyResources(this.cmbTimingUnits, "cmbTimingUnits");
            this.cmbTimingUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTimingUnits.FormattingEnabled = true;
            this.cmbTimingUnits.Items.AddRange(new object[] {
            resources.GetString("cmbTimingUnits.Items"),
            resources.GetString("cmbTimingUnits.Items1"),
            resources.GetString("cmbTimingUnits.Items2")});
            this.cmbTimingUnits.Name = "cmbTimingUnits";
            // 
            // lblTiming1
            // 
            resources.ApplyResources(this.lblTiming1, "lblTiming1");
            this.lblTiming1.Name = "lblTiming1";
            // 
            // gbxWC
            // 
            resources.ApplyResources(this.gbxWC, "gbxWC");
            this.gbxWC.Controls.Add(this.optWCTime);
            this.gbxWC.Controls.Add(this.optWCStartup);
            this.gbxWC.Name = "gbxWC";
            this.gbxWC.TabStop = false;
            // 
            // optWCTime
            // 
            resources.ApplyResources(this.optWCTime, "optWCTime");
            this.optWCTime.Checked = true;
            this.optWCTime.Name = "optWCTime";
            this.optWCTime.TabStop = true;
            this.optWCTime.UseVisualStyleBackColor = true;
            // 
            // optWCStartup
            // 
            resources.ApplyResources(this.optWCStartup, "optWCStartup");
            this.optWCStartup.Name = "optWCStartup";
            this.optWCStartup.UseVisualStyleBackColor = true;
            this.optWCStartup.CheckedChanged += new System.EventHandler(this.optWCStartup_CheckedChanged);
            // 
            // gbxWS
            // 
            resources.ApplyResources(this.gbxWS, "gbxWS");
            this.gbxWS.Controls.Add(this.optNext);
            this.gbxWS.Controls.Add(this.optRandom);
            this.gbxWS.Name = "gbxWS";
            this.gbxWS.TabStop = false;
            // 
            // optNext
            // 
            resources.ApplyResources(this.optNext, "optNext");
            this.optNext.Name = "optNext";
            this.optNext.UseVisualStyleBackColor = true;
            this.optNext.CheckedChanged += new System.EventHandler(this.optNext_CheckedChanged);
            // 
            // optRandom
            // 
            resources.ApplyResources(this.optRandom, "optRandom");
            this.optRandom.Checked = true;
            this.optRandom.Name = "optRandom";
            this.optRandom.TabStop = true;
            this.optRandom.UseVisualStyleBackColor = true;
            this.optRandom.CheckedChanged += new System.EventHandler(this.optRandom_CheckedChanged);
            // 
            // tabSettings
            // 
            resources.ApplyResources(this.tabSettings, "tabSettings");
            this.tabSettings.Controls.Add(this.chkResample);
            this.tabSettings.Controls.Add(this.chkStartup);
            this.tabSettings.Controls.Add(this.lblLanguage);
            this.tabSettings.Controls.Add(this.cmbLanguage);
            this.tabSettings.Controls.Add(this.chkTray);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.UseVisualStyleBackColor = true;
            // 
            // chkResample
            // 
            resources.ApplyResources(this.chkResample, "chkResample");
            this.chkResample.Name = "chkResample";
            this.chkResample.UseVisualStyleBackColor = true;
            this.chkResample.CheckedChanged += new System.EventHandler(this.chkResample_CheckedChanged);
            // 
            // chkStartup
            // 
            resources.ApplyResources(this.chkStartup, "chkStartup");
            this.chkStartup.Name = "chkStartup";
            this.chkStartup.UseVisualStyleBackColor = true;
            this.chkStartup.CheckedChanged += new System.EventHandler(this.chkStartup_CheckedChanged);
            // 
            // lblLanguage
            // 
            resources.ApplyResources(this.lblLanguage, "lblLanguage");
            this.lblLanguage.Name = "lblLanguage";
            // 
            // cmbLanguage
            // 
            resources.ApplyResources(this.cmbLanguage, "cmbLanguage");
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.FormattingEnabled = true;
            this.cmbLanguage.Items.AddRange(new object[] {
            resources.GetString("cmbLanguage.Items"),
            resources.GetString("cmbLanguage.Items1"),
            resources.GetString("cmbLanguage.Items2")});
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
            // 
            // chkTray
            // 
            resources.ApplyResources(this.chkTray, "chkTray");
            this.chkTray.Name = "chkTray";
            this.chkTray.UseVisualStyleBackColor = true;
            this.chkTray.CheckedChanged += new System.EventHandler(this.chkTray_CheckedChanged);
            // 
            // tabHelp
            // 
            resources.ApplyResources(this.tabHelp, "tabHelp");
            this.tabHelp.Controls.Add(this.gbxEHelp);
            this.tabHelp.Name = "tabHelp";
            this.tabHelp.UseVisualStyleBackColor = true;
            // 
            // gbxEHelp
            // 
            resources.ApplyResources(this.gbxEHelp, "gbxEHelp");
            this.gbxEHelp.Controls.Add(this.rxtHelp);
            this.gbxEHelp.Controls.Add(this.lblHelpTheme);
            this.gbxEHelp.Controls.Add(this.cmbHelp);
            this.gbxEHelp.Name = "gbxEHelp";
            this.gbxEHelp.TabStop = false;
            // 
            // rxtHelp
            // 
            resources.ApplyResources(this.rxtHelp, "rxtHelp");
            this.rxtHelp.Name = "rxtHelp";
            this.rxtHelp.ReadOnly = true;
            // 
            // lblHelpTheme
            // 
            resources.ApplyResources(this.lblHelpTheme, "lblHelpTheme");
            this.lblHelpTheme.Name = "lblHelpTheme";
            // 
            // cmbHelp
            // 
            resources.ApplyResources(this.cmbHelp, "cmbHelp");
            this.cmbHelp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHelp.FormattingEnabled = true;
            this.cmbHelp.Items.AddRange(new object[] {
            resources.GetString("cmbHelp.Items"),
            resources.GetString("cmbHelp.Items1"),
            resources.GetString("cmbHelp.Items2"),
            resources.GetString("cmbHelp.Items3"),
            resources.GetString("cmbHelp.Items4"),
            resources.GetString("cmbHelp.Items5"),
            resources.GetString("cmbHelp.Items6"),
            resources.GetString("cmbHelp.Items7"),
            resources.GetString("cmbHelp.Items8"),
            resources.GetString("cmbHelp.Items9")});
            this.cmbHelp.Name = "cmbHelp";
            this.cmbHelp.SelectedIndexChanged += new System.EventHandler(this.cmbHelp_SelectedIndexChanged);
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnHide
            // 
            resources.ApplyResources(this.btnHide, "btnHide");
            this.btnHide.Name = "btnHide";
            this.btnHide.UseVisualStyleBackColor = true;
            this.btnHide.Click += new System.EventHandler(this.btnHide_Click);
            // 
            // NIcon
            // 
            this.NIcon.ContextMenuStrip = this.MTray;
            resources.ApplyResources(this.NIcon, "NIcon");
            this.NIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.NIcon_MouseDoubleClick);
            // 
            // MTray
            // 
            resources.ApplyResources(this.MTray, "MTray");
            this.MTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MTray_Exit});
            this.MTray.Name = "MTray";
            // 
            // MTray_Exit
            // 
            this.MTray_Exit.Name = "MTray_Exit";
            resources.ApplyResources(this.MTray_Exit, "MTray_Exit");
            this.MTray_Exit.Click += new System.EventHandler(this.MTray_Exit_Click);
            // 
            // lblLink
            // 
            resources.ApplyResources(this.lblLink, "lblLink");
            this.lblLink.Name = "lblLink";
            this.lblLink.TabStop = true;
            this.lblLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
            // 
            // dlgOpen
            // 
            resources.ApplyResources(this.dlgOpen, "dlgOpen");
            this.dlgOpen.Multiselect = true;
            // 
            // MainTimer
            // 
            this.MainTimer.Enabled = true;
            this.MainTimer.Interval = 1000;
            this.MainTimer.Tick += new System.EventHandler(this.MainTimer_Tick);
            // 
            // dlgFolder
            // 
            resources.ApplyResources(this.dlgFolder, "dlgFolder");
            this.dlgFolder.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // frmMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblLink);
            this.Controls.Add(this.btnHide);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Unload);
            this.tabControl1.ResumeLayout(false);
            this.tabInfo.ResumeLayout(false);
            this.tabInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxIcon)).EndInit();
            this.tabCollections.ResumeLayout(false);
            this.gbxCollectionInfo.ResumeLayout(false);
            this.gbxWStyle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbxThumb)).EndInit();
            this.MImages.ResumeLayout(false);
            this.tabTiming.ResumeLayout(false);
            this.gbxTiming.ResumeLayout(false);
            this.gbxTiming.PerformLayout();
            this.gbxWC.ResumeLayout(false);
            this.gbxWS.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this.tabHelp.ResumeLayout(false);
            this.gbxEHelp.ResumeLayout(false);
            this.MTray.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Callers check that lstImages is not empty before calling. It chooses an index, marks
        /// that picture as used in both the CPPicture and the "Used" column, and then writes and
        /// applies the image.
        /// </summary>
        public void ChangeWallpaper()
        {
            int index;
            int k;
            bool allUsed = false;
            // The path is the folder of the running executable plus wallpaper.bmp. For
            // dir\app.exe, slash lands on the last separator, and Substring(0, slash + 1) keeps
            // "dir\".
            int slash = Assembly.GetEntryAssembly().Location.LastIndexOf(Path.DirectorySeparatorChar);
            string wallpaperPath = Assembly.GetEntryAssembly().Location.Substring(0, slash + 1) + "wallpaper.bmp";
            // Supplies the localized "Used" and "Not yet" texts written into subitem 2.
            ResourceManager manager = new ResourceManager("Cyclone.Adds", Assembly.GetEntryAssembly());
            if (this.m_bRandomWallpaper)
            {
                // allUsed starts as true and is ANDed with each picture's flag, so it stays true
                // only if every picture has been used.
                allUsed = true;
                for (int i = 0; i < this.lstImages.Items.Count; i++)
                {
                    allUsed &= ((CPPicture)this.lstImages.Items[i].Tag).GetUsed();
                }
                // When every picture has been used, all flags are cleared so that a new round
                // starts, and the round is counted in m_dwLoops.
                if (allUsed)
                {
                    for (int j = 0; j < this.lstImages.Items.Count; j++)
                    {
                        ((CPPicture)this.lstImages.Items[j].Tag).SetUsed(false);
                        this.lstImages.Items[j].SubItems[2].Text = manager.GetString("Not yet");
                    }
                    this.m_dwLoops++;
                }
                // Next(Count) returns a value from 0 to Count - 1, so the index is always valid.
                index = this.m_pRandom.Next(this.lstImages.Items.Count);
                int attempts = 0;
                // Caps the number of random draws. With 4 pictures it is 1200 draws before the
                // code falls back to a linear scan.
                int maxAttempts = this.lstImages.Items.Count * 300;
                if (((CPPicture)this.lstImages.Items[index].Tag).GetUsed())
                {
                    while (true)
                    {
                        index = this.m_pRandom.Next(this.lstImages.Items.Count);
                        attempts++;
                        // Once the draws run out, the scan takes the lowest unused index. There is
                        // always one to find: either not every picture was used, or the reset
                        // above just cleared all the flags.
                        if (attempts >= maxAttempts)
                        {
                            for (k = 0; k < this.lstImages.Items.Count; k++)
                            {
                                if (!((CPPicture)this.lstImages.Items[k].Tag).GetUsed())
                                {
                                    index = k;
                                    break;
                                }
                            }
                            break;
                        }
                        if (!((CPPicture)this.lstImages.Items[index].Tag).GetUsed())
                        {
                            break;
                        }
                    }
                }
                // Stored so that the bitmap step below, the next sequential search and the
                // collection-info box all read the chosen picture.
                this.m_dwCurrentWallpaper = (uint)index;
                ((CPPicture)this.lstImages.Items[index].Tag).SetUsed(true);
                this.lstImages.Items[index].SubItems[2].Text = manager.GetString("Used");
            }
            else
            {
                // A stored position past the end (after pictures were removed) starts again at 0.
                if (this.m_dwCurrentWallpaper >= this.lstImages.Items.Count)
                {
                    this.m_dwCurrentWallpaper = 0;
                    this.m_dwLoops++;
                }
                // Walks forward past used pictures and wraps to 0 at the end, so the picture
                // applied last (already marked used) is skipped. With 3 pictures, position 1 and
                // flags [F, T, F], it stops at 2. With all flags true and position 2, it moves to
                // 0, resets every flag, counts a loop and stops at 0.
                while (((CPPicture)this.lstImages.Items[(int)this.m_dwCurrentWallpaper].Tag).GetUsed())
                {
                    this.m_dwCurrentWallpaper++;
                    if (this.m_dwCurrentWallpaper >= this.lstImages.Items.Count)
                    {
                        this.m_dwCurrentWallpaper = 0;
                    }
                    allUsed = true;
                    for (k = 0; k < this.lstImages.Items.Count; k++)
                    {
                        allUsed &= ((CPPicture)this.lstImages.Items[k].Tag).GetUsed();
                    }
                    if (allUsed)
                    {
                        int n;
                        for (n = 0; n < this.lstImages.Items.Count; n++)
                        {
                            ((CPPicture)this.lstImages.Items[n].Tag).SetUsed(false);
                            this.lstImages.Items[n].SubItems[2].Text = manager.GetString("Not yet");
                        }
                        this.m_dwLoops++;
                    }
                }
                ((CPPicture)this.lstImages.Items[(int)this.m_dwCurrentWallpaper].Tag).SetUsed(true);
                this.lstImages.Items[(int)this.m_dwCurrentWallpaper].SubItems[2].Text = manager.GetString("Used");
            }
            // A picture whose file was moved or deleted is not applied; it stays marked as used,
            // so the next change passes it by.
            Bitmap data;
            try
            {
                data = new Bitmap(((CPPicture)this.lstImages.Items[(int)this.m_dwCurrentWallpaper].Tag).GetFileName());
            }
            catch (ArgumentException)
            {
                return;
            }
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            // Resampling happens only when the option is on and the picture is wider than the
            // primary screen. The width becomes the screen width and the height keeps the aspect
            // ratio: a 3840x2160 picture on a 1920-wide screen gives a ratio of 1.777… and a
            // height of 1080.
            if ((bounds.Width < data.Width) && this.chkResample.Checked)
            {
                float width = data.Width;
                float ratio = width / data.Height;
                int height = (int)(bounds.Width / ratio);
                Size newSize = new Size();
                newSize.Width = bounds.Width;
                newSize.Height = height;
                Bitmap resized = new Bitmap(data, newSize);
                // Whatever the source format, the file written is a BMP at wallpaperPath, and that
                // file is what Windows is pointed at.
                resized.Save(wallpaperPath, ImageFormat.Bmp);
                if (resized != null)
                {
                    resized.Dispose();
                }
            }
            else
            {
                data.Save(wallpaperPath, ImageFormat.Bmp);
            }
            // A Bitmap built from a file holds that source file until it is disposed, so it is
            // released once the BMP has been written.
            if (data != null)
            {
                data.Dispose();
            }
            // Each style maps to a WallpaperStyle/TileWallpaper pair: Tiled "1"/"1", Centered
            // "1"/"0", Stretched "2"/"0". Any other style leaves both values as they were.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop", true);
            switch (((CPPicture)this.lstImages.Items[(int)this.m_dwCurrentWallpaper].Tag).GetStyle())
            {
                case CPPicture.WallpaperStyle.Tiled:
                    key.SetValue("WallpaperStyle", "1");
                    key.SetValue("TileWallpaper", "1");
                    break;

                case CPPicture.WallpaperStyle.Centered:
                    key.SetValue("WallpaperStyle", "1");
                    key.SetValue("TileWallpaper", "0");
                    break;

                case CPPicture.WallpaperStyle.Streched:
                    key.SetValue("WallpaperStyle", "2");
                    key.SetValue("TileWallpaper", "0");
                    break;
            }
            key.Close();
            // The change is stored in the profile and broadcast to running programs.
            Module1.SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, wallpaperPath, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
        }
        
        /// <summary>
        /// Any answer other than No closes the form, and closing runs frmMain_Unload, which saves
        /// everything. The tray menu's Exit item goes through this same method.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("Cyclone.Adds", Assembly.GetEntryAssembly());
            if (MessageBox.Show(manager.GetString("ExitPrompt"), "Exit", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
            {
                base.Close();
            }
        }

        /// <summary>
        /// Brings the window back after btnHide or a startup hide. Showing again while it is
        /// already visible is skipped.
        /// </summary>
        private void NIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!this.Visible)
            {
                base.Show();
            }
        }
        
        /// <summary>
        /// Only the window is hidden. MainTimer keeps ticking, so timed changes go on in the
        /// background.
        /// </summary>
        private void btnHide_Click(object sender, EventArgs e)
        {
            base.Hide();
        }

        /// <summary>
        /// Opens the project web page in the default browser. The Win32Exception raised when
        /// nothing can open it is shown as a localized error instead of being thrown.
        /// </summary>
        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ResourceManager manager = new ResourceManager("Cyclone.Adds", Assembly.GetEntryAssembly());
            try
            {
                Process.Start("http://www.wallpaper-maker.example");
            }
            catch (Win32Exception)
            {
                MessageBox.Show(manager.GetString("WWWError"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void MTray_Exit_Click(object sender, EventArgs e)
        {
            this.btnExit_Click(sender, e);
        }
        
        /// <summary>
        /// Shows or hides the tray icon to match the box and saves the choice.
        /// </summary>
        private void chkTray_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkTray.Checked)
            {
                this.NIcon.Visible = true;
            }
            else
            {
                this.NIcon.Visible = false;
            }
            this.m_Settings.m_bTray = this.chkTray.Checked;
            this.m_Settings.WriteSettings();
        }

        /// <summary>
        /// The order matters: settings are read before any control is assigned, because assigning
        /// Checked or SelectedIndex can raise handlers that copy the control's value back into
        /// m_Settings and call WriteSettings. Since ReadSettings ran first, the values written back
        /// are the ones just read.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            m_Settings.ReadSettings();

            ResourceManager manager;
            if (this.m_bStartup)
            {
                // Queued with BeginInvoke so that it runs after the form has finished showing; a
                // direct Hide inside Load would be followed by the form being shown anyway.
                this.BeginInvoke(new MethodInvoker(this.Hide));
            }
            this.chkTray.Checked = this.m_Settings.m_bTray;
            this.chkStartup.Checked = this.m_Settings.m_bAutoStartup;
            this.chkResample.Checked = this.m_Settings.m_bResample;
            this.cmbLanguage.SelectedIndex = this.m_Settings.m_dwLanguage;
            this.cmbHelp.SelectedIndex = 0;
            ListViewItem item = null;
            CPPicture itmp;
            this.m_qwCurrentTimer = this.m_Settings.m_qwCurrentTime;
            this.m_dwCurrentWallpaper = (uint) this.m_Settings.m_dwCurrentWallpaper;
            this.m_bRandomWallpaper = this.m_Settings.m_bRandom;
            this.cmbWStyle.SelectedIndex = 0;
            // Seeded from hour × minute × second of the current time, so 14:30:15 gives a seed of
            // 6300.
            this.m_pRandom = new Random((DateTime.Now.Hour * DateTime.Now.Minute) * DateTime.Now.Second);
            this.lstImages.Items.Clear();
            // LoadCollection may return null, in which case the list stays empty.
            CPPicture[] picv = CSettings.LoadCollection();
             if (picv != null)
                for (int i = 0; i < picv.Length; i++)
                {
                    itmp = picv[i];
                    // Each item gets the same subitem order that InitializeComponent's columns set
                    // up: title, style text, used text, then folder path.
                    item = this.lstImages.Items.Add(itmp.GetFileTitle());
                    item.Tag = itmp;
                    item.ImageIndex=0;
                    item.SubItems[0].Text = itmp.GetFileTitle();
                    manager = new ResourceManager("Cyclone.Adds", Assembly.GetEntryAssembly());
                    switch (itmp.GetStyle())
                    {
                        case CPPicture.WallpaperStyle.Tiled:
                            item.SubItems.Add(manager.GetString("Tiled"));
                            break;

                        case CPPicture.WallpaperStyle.Centered:
                            item.SubItems.Add(manager.GetString("Centered"));
                            break;

                        case CPPicture.WallpaperStyle.Streched:
                            item.SubItems.Add(manager.GetString("Stretched"));
                            break;
                    }
                    if (itmp.GetUsed())
                    {
                        item.SubItems.Add(manager.GetString("Used"));
                    }
                    else
                    {
                        item.SubItems.Add(manager.GetString("Not yet"));
                    }
                    item.SubItems.Add(itmp.GetFilePath());
                }
            if (this.m_Settings.m_bRandom)
            {
                this.optRandom.Checked = true;
            }
            else
            {
                this.optNext.Checked = true;
            }
            if (this.m_Settings.m_bAtStartup)
            {
                this.optWCStartup.Checked = true;
            }
            else
            {
                this.optWCTime.Checked = true;
            }
            this.txtTiming.Text = Convert.ToString(this.m_Settings.m_dwTime, 10);
            this.cmbTimingUnits.SelectedIndex = this.m_Settings.m_dwUnits;
            // Converts the stored time to seconds. For example, 15 with unit 1 (minutes) gives
            // 900, and 2 with unit 0 (hours) gives 7200.
            switch (this.m_Settings.m_dwUnits)
            {
                case 0:
                    this.m_qwEveryXSec = (ulong)(this.m_Settings.m_dwTime * 3600);
                    break;

                case 1:
                    this.m_qwEveryXSec = (ulong)(this.m_Settings.m_dwTime * 60);
                    break;

                case 2:
                    this.m_qwEveryXSec = (ulong)this.m_Settings.m_dwTime;
                    break;
            }
            // Startup-condition run: one change, then Close, which passes through frmMain_Unload
            // and saves the new position and the used flags.
            if (this.m_bAtStartupCondition && (this.lstImages.Items.Count != 0))
            {
                this.ChangeWallpaper();
                base.Close();
            }
            // Set last so that the count shown by the info handler (index 0) includes the pictures
            // just loaded.
            this.cmbCollectionInfo.SelectedIndex = 0;
        }

        /// <summary>
        /// Runs on every close, including the one at the end of a startup-condition run. The
        /// collection is saved in list order, so the saved position still points at the same
        /// picture next time.
        /// </summary>
        private void frmMain_Unload(object sender, CancelEventArgs e)
        {
            m_Settings.m_dwCurrentWallpaper = (int)this.m_dwCurrentWallpaper;
            m_Settings.m_qwCurrentTime = this.m_qwCurrentTimer;
                        
            m_Settings.WriteSettings();            

            CPPicture[] collectpic = new CPPicture[lstImages.Items.Count];
            for (int i = 0; i < lstImages.Items.Count;i++)
            {
                collectpic[i] = (CPPicture)lstImages.Items[i].Tag;
            }
            CSettings.SaveCollection(collectpic);
            // The icon leaves the tray here, while the display is still there; m_bTray is kept.
            this.NIcon.Visible = false;
        }

        /// <summary>
        /// Files for which LoadPicture returns false are skipped. Each new item starts as Stretched
        /// and not yet used, and the timer is off while items are added.
        /// </summary>
        private void btnAddPictures_Click(object sender, EventArgs e)
        {
            if (this.dlgOpen.ShowDialog(this) != DialogResult.Cancel)
            {
                this.MainTimer.Enabled = false;
                ResourceManager manager = new ResourceManager("Cyclone.Adds", Assembly.GetEntryAssembly());
                for (int i = 0; i < this.dlgOpen.FileNames.Length; i++)
                {
                    CPPicture tag = new CPPicture();
                    if (tag.LoadPicture(this.dlgOpen.FileNames[i]))
                    {
                        ListViewItem item = this.lstImages.Items.Add(tag.GetFileTitle());
                        item.Tag = tag;
                        item.ImageIndex = 0;
                        item.SubItems[0].Text = tag.GetFileTitle();
                        item.SubItems.Add(manager.GetString("Stretched"));
                        item.SubItems.Add(manager.GetString("Not yet"));
                        item.SubItems.Add(tag.GetFilePath());
                    }
                }
                this.MainTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Syncs the style combo and the thumbnail with the selection. Mixed styles among the
        /// selected items show index 1; a single shared style shows 2, 3 or 4. Setting
        /// SelectedIndex raises cmbWStyle_SelectedIndexChanged, which writes that same style back
        /// to the selection.
        /// </summary>
        private void lstImages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lstImages.SelectedItems.Count != 0)
            {
                CPPicture picture = (CPPicture)this.lstImages.SelectedItems[0].Tag;
                CPPicture.WallpaperStyle style = picture.GetStyle();
                bool mixedStyles = false;
                for (int i = 1; i < this.lstImages.SelectedItems.Count; i++)
                {
                    picture = (CPPicture)this.lstImages.SelectedItems[i].Tag;
                    if (style != picture.GetStyle())
                    {
                        mixedStyles = true;
                        break;
                    }
                }
                if (mixedStyles)
                {
                    this.cmbWStyle.SelectedIndex = 1;
                }
                else
                {
                    switch (style)
                    {
                        case CPPicture.WallpaperStyle.Tiled:
                            this.cmbWStyle.SelectedIndex = 3;
                            break;

                        case CPPicture.WallpaperStyle.Centered:
                            this.cmbWStyle.SelectedIndex = 4;
                            break;

                        case CPPicture.WallpaperStyle.Streched:
                            this.cmbWStyle.SelectedIndex = 2;
                            break;
                    }
                }
                // The previous thumbnail is disposed before it is replaced, so only one thumbnail
                // bitmap is held at a time.
                if (this.pbxThumb.Image != null)
                {
                    this.pbxThumb.Image.Dispose();
                }
                // A picture whose file was moved or deleted shows no thumbnail.
                Bitmap original;
                try
                {
                    original = new Bitmap(((CPPicture)this.lstImages.SelectedItems[0].Tag).GetFileName());
                }
                catch (ArgumentException)
                {
                    this.pbxThumb.Image = null;
                    return;
                }
                // The thumbnail is 128 pixels wide and keeps the aspect ratio: 1600x1200 gives a
                // ratio of 1.333 and a height of 96.
                float width = Convert.ToSingle(original.Width);
                float ratio = width / Convert.ToSingle(original.Height);
                Bitmap thumbnail = new Bitmap(original, 128, (int)(128f / ratio));
                if (original != null)
                {
                    original.Dispose();
                }
                this.pbxThumb.Image = thumbnail;
            }
        }

        /// <summary>
        /// Each pass removes the first selected item, which shrinks SelectedIndices, so the loop
        /// ends once every selected item has been removed.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if ((this.lstImages.SelectedItems.Count != 0) && (this.lstImages.SelectedIndices.Count != 0))
            {
                do
                {
                    this.lstImages.Items[this.lstImages.SelectedIndices[0]].Remove();
                }
                while (this.lstImages.SelectedIndices.Count != 0);
            }
        }

        /// <summary>
        /// Each CPPicture is disposed before the items are cleared, and the thumbnail box is
        /// emptied.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.lstImages.Items.Count; i++)
            {
                IDisposable tag = (CPPicture)this.lstImages.Items[i].Tag;
                if (tag != null)
                {
                    tag.Dispose();
                }
            }
            this.pbxThumb.Image = null;
            this.lstImages.Items.Clear();
        }

        /// <summary>
        /// Writes or deletes the "Cyclone" value under the user's Run key. The value is the
        /// executable path followed by " /startup". Passing false to DeleteValue means a missing
        /// value does not throw.
        /// </summary>
        private void chkStartup_CheckedChanged(object sender, EventArgs e)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
            string location = Assembly.GetEntryAssembly().Location + " /startup";
            if (this.chkStartup.Checked)
            {
                key.SetValue("Cyclone", location);
            }
            else
            {
                key.DeleteValue("Cyclone", false);
            }
            key.Close();
            m_Settings.m_bAutoStartup = this.chkStartup.Checked;

            m_Settings.WriteSettings();
        }

        /// <summary>
        /// In startup mode the timing group is disabled, and MainTimer_Tick also stops counting
        /// while this option is checked.
        /// </summary>
        private void optWCStartup_CheckedChanged(object sender, EventArgs e)
        {
            if (this.optWCStartup.Checked)
            {
                this.gbxTiming.Enabled = false;
            }
            else
            {
                this.gbxTiming.Enabled = true;
            }
            m_Settings.m_bAtStartup = this.optWCStartup.Checked;
            m_Settings.WriteSettings();
        }

        /// <summary>
        /// Adds one per one-second tick and changes the wallpaper when the count reaches the
        /// interval. With an interval of 900, a change happens every 900 ticks. If the count is
        /// already at or past a shortened interval, the very next tick changes the wallpaper.
        /// </summary>
        private void MainTimer_Tick(object sender, EventArgs e)
        {
            if (((this.m_qwEveryXSec != 0L) && (this.lstImages.Items.Count != 0)) && !this.optWCStartup.Checked)
            {
                this.m_qwCurrentTimer += 1L;
                if (this.m_qwCurrentTimer >= this.m_qwEveryXSec)
                {
                    this.ChangeWallpaper();
                    this.m_qwCurrentTimer = 0L;
                }
            }
        }

        /// <summary>
        /// Converts the entered number with the chosen unit, so 2 in hours gives 7200 seconds. The
        /// elapsed count is left unchanged, so a new interval smaller than the count fires on the
        /// next tick.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            int dwTime;
            // Text that is not a whole number is not applied: the box shows the interval in force
            // again.
            if (!int.TryParse(this.txtTiming.Text, out dwTime))
            {
                this.txtTiming.Text = Convert.ToString(this.m_Settings.m_dwTime, 10);
                this.cmbTimingUnits.SelectedIndex = this.m_Settings.m_dwUnits;
                return;
            }
            if (this.cmbTimingUnits.SelectedIndex == 0)
            {
                this.m_qwEveryXSec = (ulong)(dwTime * 3600L);
            }
            else if (this.cmbTimingUnits.SelectedIndex == 1)
            {
                this.m_qwEveryXSec = (ulong)(dwTime * 60L);
            }
            else
            {
                this.m_qwEveryXSec = (ulong)dwTime;
            }
            m_Settings.m_dwTime = dwTime;
            m_Settings.m_dwUnits = this.cmbTimingUnits.SelectedIndex;

            m_Settings.WriteSettings();
        }

        /// <summary>
        /// Checking one radio button unchecks the other, so both handlers run on each switch. Each
        /// of them sets the flag to the same final value and saves it.
        /// </summary>
        private void optRandom_CheckedChanged(object sender, EventArgs e)
        {
            if (this.optRandom.Checked)
            {
                this.m_bRandomWallpaper = true;
            }
            else
            {
                this.m_bRandomWallpaper = false;
            }
            m_Settings.m_bRandom = this.m_bRandomWallpaper;
            m_Settings.WriteSettings();
        }

        /// <summary>
        /// Counterpart of optRandom_CheckedChanged; it sets the same flag from the other button's
        /// side.
        /// </summary>
        private void optNext_CheckedChanged(object sender, EventArgs e)
        {
            if (this.optNext.Checked)
            {
                this.m_bRandomWallpaper = false;
            }
            else
            {
                this.m_bRandomWallpaper = true;
            }
            m_Settings.m_bRandom = this.m_bRandomWallpaper;
            m_Settings.WriteSettings();
        }

        /// <summary>
        /// Only saved here; ChangeWallpaper and the "change now" item read chkResample.Checked at
        /// the moment they write the image.
        /// </summary>
        private void chkResample_CheckedChanged(object sender, EventArgs e)
        {
            m_Settings.m_bResample = this.chkResample.Checked;
            m_Settings.WriteSettings();
        }

        /// <summary>
        /// Indices 0 and 1 apply nothing, which includes the mixed-style index set by
        /// lstImages_SelectedIndexChanged. For 2 to 4, the style is set on every selected picture
        /// and in its Style column. The new style is stored when the collection is saved on close.
        /// </summary>
        private void cmbWStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            CPPicture.WallpaperStyle style = default(CPPicture.WallpaperStyle);
            if ((this.lstImages.SelectedItems.Count != 0) && ((this.cmbWStyle.SelectedIndex != 0) && (this.cmbWStyle.SelectedIndex != 1)))
            {
                string text = "";
                ResourceManager manager = new ResourceManager("Cyclone.Adds", Assembly.GetEntryAssembly());
                switch (this.cmbWStyle.SelectedIndex)
                {
                    case 2:
                        style = CPPicture.WallpaperStyle.Streched;
                        text = manager.GetString("Stretched");
                        break;

                    case 3:
                        style = CPPicture.WallpaperStyle.Tiled;
                        text = manager.GetString("Tiled");
                        break;

                    case 4:
                        style = CPPicture.WallpaperStyle.Centered;
                        text = manager.GetString("Centered");
                        break;
                }
                for (int i = 0; i < this.lstImages.SelectedItems.Count; i++)
                {
                    ((CPPicture)this.lstImages.SelectedItems[i].Tag).SetStyle(style);
                    this.lstImages.SelectedItems[i].SubItems[1].Text = text;
                }
            }
        }

        /// <summary>
        /// Takes files from the chosen folder only, not its subfolders. The extension is the
        /// lowercased text after the last dot, so "Photo.JPG" gives "jpg". A name without a dot is
        /// compared as a whole lowercased path.
        /// </summary>
        private void btnAddFolder_Click(object sender, EventArgs e)
        {
            if (this.dlgFolder.ShowDialog(this) != DialogResult.Cancel)
            {
                string[] files = Directory.GetFiles(this.dlgFolder.SelectedPath, "*", SearchOption.TopDirectoryOnly);
                List<string> list = new List<string>();
                for (int j = 0; j < files.Length; j++)
                {
                    string path = files[j];
                    int index = path.LastIndexOf(".");
                    string extension = path.Substring(index + 1).ToLowerInvariant();
                    if (((extension == "jpg") || (extension == "emf")) || ((extension == "gif") || (extension == "jpeg") || (extension == "bmp")) || ((extension == "png") || (extension == "tif")))
                    {
                        list.Add(path);
                    }
                }
                this.MainTimer.Enabled = false;
                ResourceManager manager = new ResourceManager("Cyclone.Adds", Assembly.GetEntryAssembly());
                for (int i = 0; i < list.Count; i++)
                {
                    CPPicture tag = new CPPicture();
                    if (tag.LoadPicture(list[i]))
                    {
                        ListViewItem item = this.lstImages.Items.Add(tag.GetFileTitle());
                        item.Tag = tag;
                        item.SubItems[0].Text = tag.GetFileTitle();
                        item.ImageIndex = 0;
                        item.SubItems.Add(manager.GetString("Stretched"));
                        item.SubItems.Add(manager.GetString("Not yet"));
                        item.SubItems.Add(tag.GetFilePath());
                    }
                }
                this.MainTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Builds the info line for the chosen topic when the selection changes; the text is not
        /// refreshed on later ticks.
        /// </summary>
        private void cmbCollectionInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            string text = "";
            ResourceManager manager = new ResourceManager("Cyclone.Adds", Assembly.GetEntryAssembly());
            switch (this.cmbCollectionInfo.SelectedIndex)
            {
                case 0:
                    text = string.Format(manager.GetString("NFOWallpaperCount"), this.lstImages.Items.Count);
                    break;

                case 1:
                {
                    int count = 0;
                    for (int i = 0; i < this.lstImages.Items.Count; i++)
                    {
                        if (((CPPicture)this.lstImages.Items[i].Tag).GetStyle() == CPPicture.WallpaperStyle.Centered)
                        {
                            count++;
                        }
                    }
                    text = string.Format(manager.GetString("NFOCenteredCount"), count);
                    break;
                }
                case 2:
                {
                    int count = 0;
                    for (int j = 0; j < this.lstImages.Items.Count; j++)
                    {
                        if (((CPPicture)this.lstImages.Items[j].Tag).GetStyle() == CPPicture.WallpaperStyle.Streched)
                        {
                            count++;
                        }
                    }
                    text = string.Format(manager.GetString("NFOStretchedCount"), count);
                    break;
                }
                case 3:
                {
                    int count = 0;
                    for (int k = 0; k < this.lstImages.Items.Count; k++)
                    {
                        if (((CPPicture)this.lstImages.Items[k].Tag).GetStyle() == CPPicture.WallpaperStyle.Tiled)
                        {
                            count++;
                        }
                    }
                    text = string.Format(manager.GetString("NFOTiledCount"), count);
                    break;
                }
                case 4:
                {
                    int count = 0;
                    for (int m = 0; m < this.lstImages.Items.Count; m++)
                    {
                        if (((CPPicture)this.lstImages.Items[m].Tag).GetUsed())
                        {
                            count++;
                        }
                    }
                    text = string.Format(manager.GetString("NFOUsedCount"), count);
                    break;
                }
                case 5:
                {
                    int count = 0;
                    for (int n = 0; n < this.lstImages.Items.Count; n++)
                    {
                        if (!((CPPicture)this.lstImages.Items[n].Tag).GetUsed())
                        {
                            count++;
                        }
                    }
                    text = string.Format(manager.GetString("NFONotUsedCount"), count);
                    break;
                }
                case 6:
                {
                    // Time left until the next change, split into hours, minutes and seconds. An
                    // interval of 5400 with 1200 already counted leaves 4200 s, which is 1 h 10
                    // min 0 s and uses the hours format.
                    ulong remaining = (this.m_qwEveryXSec - this.m_qwCurrentTimer);
                    int hours = (int)(remaining / 3600UL);
                    remaining %= 3600UL;
                    int minutes = (int)(remaining / 60UL);
                    int seconds = (int)(remaining % 60UL);
                    if (hours != 0)
                    {
                        text = string.Format(manager.GetString("NFOTTNC1"), hours, minutes, seconds);
                    }
                    else if (minutes != 0)
                    {
                        text = string.Format(manager.GetString("NFOTTNC2"), minutes, seconds);
                    }
                    else
                    {
                        text = string.Format(manager.GetString("NFOTTNC3"), seconds);
                    }
                    break;
                }
                case 7:
                    text = string.Format(manager.GetString("NFOLoops"), this.m_dwLoops);
                    break;

                case 8:
                    // The current picture is shown only while the stored position is inside the
                    // list; otherwise the label is left empty.
                    if (this.m_dwCurrentWallpaper < this.lstImages.Items.Count)
                    {
                        text = string.Format(manager.GetString("NFOCurrentWallpaper"), ((CPPicture)this.lstImages.Items[(int) this.m_dwCurrentWallpaper].Tag).GetFileTitle());
                    }
                    break;
            }
            this.lblCollectionInfo.Text = text;
        }

        /// <summary>
        /// Same as btnAddFolder_Click, but it searches every subfolder and also accepts the "exif"
        /// extension.
        /// </summary>
        private void btnAddSub_Click(object sender, EventArgs e)
        {
            if (this.dlgFolder.ShowDialog(this) != DialogResult.Cancel)
            {
                string[] files = Directory.GetFiles(this.dlgFolder.SelectedPath, "*", SearchOption.AllDirectories);
                List<string> list = new List<string>();
                for (int j = 0; j < files.Length; j++)
                {
                    string path = files[j];
                    int index = path.LastIndexOf(".");
                    string extension = path.Substring(index + 1).ToLowerInvariant();
                    if (((extension == "jpg") || (extension == "emf")) || (((extension == "exif") || (extension == "gif")) || ((extension == "jpeg") || (extension == "bmp")) || ((extension == "png") || (extension == "tif"))))
                    {
                        list.Add(path);
                    }
                }
                this.MainTimer.Enabled = false;
                ResourceManager manager = new ResourceManager("Cyclone.Adds", Assembly.GetEntryAssembly());
                for (int i = 0; i < list.Count; i++)
                {
                    CPPicture tag = new CPPicture();
                    if (tag.LoadPicture(list[i]))
                    {
                        ListViewItem item = this.lstImages.Items.Add(tag.GetFileTitle());
                        item.Tag = tag;
                        item.SubItems[0].Text = tag.GetFileTitle();
                        item.ImageIndex = 0;
                        item.SubItems.Add(manager.GetString("Stretched"));
                        item.SubItems.Add(manager.GetString("Not yet"));
                        item.SubItems.Add(tag.GetFilePath());
                    }
                }
                this.MainTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Loads the help text for the chosen topic from the "Cyclone.Adds" resources.
        /// </summary>
        private void cmbHelp_SelectedIndexChanged(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("Cyclone.Adds", Assembly.GetEntryAssembly());
            switch (this.cmbHelp.SelectedIndex)
            {
                case 0:
                    this.rxtHelp.Text = string.Format((string)manager.GetObject("FAQ_Collection"));
                    break;

                case 1:
                    this.rxtHelp.Text = string.Format((string)manager.GetObject("FAQ_AddWallpaper"));
                    break;

                case 2:
                    this.rxtHelp.Text = string.Format((string)manager.GetObject("FAQ_AddFolder"));
                    break;

                case 3:
                    this.rxtHelp.Text = string.Format((string)manager.GetObject("FAQ_AddSubFolder"));
                    break;

                case 4:
                    this.rxtHelp.Text = string.Format((string)manager.GetObject("FAQ_RemoveSelected"));
                    break;

                case 5:
                    this.rxtHelp.Text = string.Format((string)manager.GetObject("FAQ_WCI"));
                    break;

                case 6:
                    this.rxtHelp.Text = string.Format((string)manager.GetObject("FAQ_Style"));
                    break;

                case 7:
                    this.rxtHelp.Text = string.Format((string)manager.GetObject("FAQ_Used"));
                    break;

                case 8:
                    this.rxtHelp.Text = string.Format((string)manager.GetObject("FAQ_Timing"));
                    break;

                case 9:
                    this.rxtHelp.Text = string.Format((string)manager.GetObject("FAQ_Settings"));
                    break;
            }
        }

        /// <summary>
        /// Only stores the chosen language index; nothing on the form is relabeled here.
        /// </summary>
        private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_Settings.m_dwLanguage = this.cmbLanguage.SelectedIndex;
            m_Settings.WriteSettings();
        }

        /// <summary>
        /// Applies the first selected picture at once and marks it used. It also moves
        /// m_dwCurrentWallpaper to that picture, so sequential mode continues from there. The
        /// elapsed count is reset only when the image loads, because a load failure returns first.
        /// </summary>
        private void changeNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.lstImages.SelectedIndices.Count == 0)
            {
                return;
            }
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            int slash = entryAssembly.Location.LastIndexOf(Path.DirectorySeparatorChar);
            string wallpaperPath = entryAssembly.Location.Substring(0, slash + 1) + "wallpaper.bmp";
            // The picture is resolved from the first selected index; later steps read it again
            // through m_dwCurrentWallpaper, which holds the same index.
            CPPicture tag = (CPPicture)this.lstImages.Items[this.lstImages.SelectedIndices[0]].Tag;
            this.m_dwCurrentWallpaper = (uint)this.lstImages.SelectedIndices[0];
            ResourceManager manager = new ResourceManager("Cyclone.Adds", Assembly.GetEntryAssembly());
            tag.SetUsed(true);
            this.lstImages.Items[this.lstImages.SelectedIndices[0]].SubItems[2].Text = manager.GetString("Used");
            Bitmap data;
            try
            {
                data = new Bitmap(((CPPicture)this.lstImages.Items[(int)this.m_dwCurrentWallpaper].Tag).GetFileName());
            }
            catch (ArgumentException)
            {
                return;
            }
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            if ((bounds.Width < data.Width) && this.chkResample.Checked)
            {
                float width = data.Width;
                float ratio = width / data.Height;
                int height = (int)(bounds.Width / ratio);
                Size newSize = new Size();
                newSize.Width = bounds.Width;
                newSize.Height = height;
                Bitmap resized = new Bitmap(data, newSize);
                resized.Save(wallpaperPath, ImageFormat.Bmp);
                if (resized != null)
                {
                    resized.Dispose();
                }
            }
            else
            {
                data.Save(wallpaperPath, ImageFormat.Bmp);
            }
            if (data != null)
            {
                data.Dispose();
            }
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop", true);
            switch (tag.GetStyle())
            {
                case CPPicture.WallpaperStyle.Tiled:
                    key.SetValue("WallpaperStyle", "1");
                    key.SetValue("TileWallpaper", "1");
                    break;

                case CPPicture.WallpaperStyle.Centered:
                    key.SetValue("WallpaperStyle", "1");
                    key.SetValue("TileWallpaper", "0");
                    break;

                case CPPicture.WallpaperStyle.Streched:
                    key.SetValue("WallpaperStyle", "2");
                    key.SetValue("TileWallpaper", "0");
                    break;
            }
            key.Close();
            Module1.SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, wallpaperPath, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
            m_qwCurrentTimer = 0;
        }

        /// <summary>
        /// Marks every selected picture as used, so both modes pass it by until the next full
        /// reset.
        /// </summary>
        private void asUsedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("Cyclone.Adds", Assembly.GetEntryAssembly());
            for (int i = 0; i < lstImages.SelectedItems.Count; i++)
            {
                ((CPPicture)this.lstImages.SelectedItems[i].Tag).SetUsed(true);
                lstImages.SelectedItems[i].SubItems[2].Text = manager.GetString("Used");
            }
        }

        /// <summary>
        /// Marks every selected picture as not used, making it eligible again in both modes.
        /// </summary>
        private void asNotUsedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResourceManager manager = new ResourceManager("Cyclone.Adds", Assembly.GetEntryAssembly());
            for (int i = 0; i < lstImages.SelectedItems.Count; i++)
            {
                ((CPPicture)this.lstImages.SelectedItems[i].Tag).SetUsed(false);
                lstImages.SelectedItems[i].SubItems[2].Text = manager.GetString("Not yet");
            }
        }

        /// <summary>
        /// With disposing set, the component container is released first, and the base form is
        /// disposed even if that throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
