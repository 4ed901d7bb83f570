namespace Cyclone
{
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    internal static class Module1
    {
        // The cultures of cmbLanguage's items, in their order: English (the neutral resources),
        // Deutsch, Français.
        private static readonly string[] m_Cultures = { "en", "de", "fr" };

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SystemParametersInfo(uint uAction, uint uParam, string lpvParam, uint fuWinIni);

        /// <summary>
        /// The Run key starts the program with /startup: the window then starts hidden, and in
        /// change-at-logon mode frmMain_Load changes the wallpaper once and closes.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            CSettings settings = new CSettings();
            settings.ReadSettings();
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(m_Cultures[settings.m_dwLanguage]);
            frmMain form = new frmMain();
            if (Array.IndexOf(args, "/startup") >= 0)
            {
                form.m_bStartup = true;
                form.m_bAtStartupCondition = settings.m_bAtStartup;
            }
            Application.Run(form);
        }
    }
}
