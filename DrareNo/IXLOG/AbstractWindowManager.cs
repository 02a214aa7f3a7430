using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DrareNo.SETLINE2;

namespace DrareNo.IXLOG
{
    /// <summary>
    /// Builds an IXLOG program's main window: the SETLINE2 window without its workspace, menus,
    /// tab headers and online label, a ribbon on top through which the welcome activity navigates,
    /// and the welcome activity itself. A subclass gives the program's title, art and welcome.
    /// </summary>
    public abstract class AbstractWindowManager
    {
        private MainWindow mainWindow;

        public abstract string WindowTitle { get; }

        /// <summary>ProgID under which the configuration files are associated with the program.</summary>
        public abstract string RegistryKey { get; }

        public abstract Icon WindowIcon { get; }

        public abstract string PathToFileIcon { get; }

        public abstract Image ApplicationBanner { get; }

        public abstract Image WindowBackground { get; }

        public abstract Welcome CreateWelcomeActivity(Ribbon ribbon, object initializer);

        public static Color MainRibbonOfflineColor
        {
            get { return Color.DimGray; }
        }

        public static Color SubRibbonOfflineColor
        {
            get { return Color.Silver; }
        }

        public MainWindow MainWindow
        {
            get { return mainWindow; }
        }

        /// <summary>
        /// The welcome starts once the window and ribbon handles exist (starting fills the ribbon
        /// and the status bar through Invoke) and before the window shows. A file path given here
        /// is loaded by the welcome page when it loads; the default configurations are written
        /// once the window is shown.
        /// </summary>
        public MainWindow CreateWindow(string defaultFilePath)
        {
            // Exceptions thrown in the message loop's event handlers reach the crash report too.
            Application.ThreadException -= Application_ThreadException;
            Application.ThreadException += Application_ThreadException;

            CommandLineArguments cla = new CommandLineArguments();
            cla.HasWorkspace = false;
            mainWindow = Setline2.Create(WindowTitle, cla);
            mainWindow.Icon = WindowIcon;
            mainWindow.BackgroundImage = WindowBackground;
            mainWindow.SystemMenuVisible = false;
            mainWindow.ActivityTabsVisible = false;
            mainWindow.OnlineStatusVisible = false;
            ConfigureDeviceDialog.Banner = ApplicationBanner;

            Ribbon ribbon = new Ribbon();
            ribbon.Dock = DockStyle.Top;
            mainWindow.Controls.Add(ribbon);

            Welcome welcome = CreateWelcomeActivity(ribbon, defaultFilePath);
            mainWindow.AddActivity(welcome);
            // The welcome starts before the window shows, so that the file its page loads as the
            // page is created is not dropped by the start; both reach the window and the ribbon
            // through Invoke, which needs their handles.
            IntPtr windowHandle = mainWindow.Handle;
            ribbon.CreateControl();
            welcome.Start();
            mainWindow.Shown += delegate
            {
                welcome.CreateDefaultConfigs(WindowTitle);
            };

            Associate("." + welcome.LoadSaveFileExtension);
            return mainWindow;
        }

        /// <summary>
        /// Opening a configuration file from the desktop starts this program with the file.
        /// </summary>
        private void Associate(string extension)
        {
            string command = "\"" + Application.ExecutablePath + "\" \"%1\"";
            if (!SystemToolkit.CheckAssociation(extension, RegistryKey, command))
            {
                SystemToolkit.Associate(extension, RegistryKey, WindowTitle, command, PathToFileIcon);
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            using (CrashReport crash = new CrashReport(e.Exception))
            {
                crash.ShowDialog();
            }
        }
    }
}
