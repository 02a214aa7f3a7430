using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Management;
using System.Diagnostics;
using System.Security.Principal;
using IWshRuntimeLibrary;
using Microsoft.Win32;
using TRANSLATIONS;
using System.Windows.Forms;

namespace DrareNo
{
    public static class SystemToolkit
    {
        [StructLayout(LayoutKind.Explicit)]
        public struct IMAGE_DOS_HEADER      // DOS .EXE header
        {
            /// <summary>
            /// Offset 60 (0x3C) in the DOS header holds the file offset of the PE header.
            /// </summary>
            [FieldOffset(60)]
            public Int32 e_lfanew;
        }

        public struct IMAGE_DATA_DIRECTORY
        {
            public UInt32 VirtualAddress;
            public UInt32 Size;
        }

        public enum MachineType : int
        {
            Native = 0,
            /// <summary>
            /// These are the PE machine codes for x86, Itanium and x64.
            /// </summary>
            I386 = 0x014c,
            Itanium = 0x0200,
            x64 = 0x8664
        }

        #region PInvoke declarations

        // Used to mask exceptions during Process.GetModuleFileName for a 32 bit process
        // on 64 bit windows
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr LoadLibrary(string libraryName);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr GetProcAddress(IntPtr hwnd, string procedureName);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Called through a function pointer so a missing export on older systems yields null
        /// instead of an entry-point exception.
        /// </summary>
        private delegate bool IsWow64ProcessDelegate([In] IntPtr handle, [Out] out bool isWow64Process);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint GetModuleFileName(IntPtr hModule, StringBuilder lpFilename, int nSize);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd,   // handle to destination window 
               int wMsg,            // message 
               bool wParam,         // first message parameter 
               int lParam           // second message parameter 
               ); 
        #endregion

        #region other declarations
        /// <summary>
        /// WM_SETREDRAW turns a window's repainting off and on.
        /// </summary>
        private const int WM_SETREDRAW = 11; 

        [StructLayout(LayoutKind.Explicit)]
        public struct IMAGE_OPTIONAL_HEADER32
        {
            [FieldOffset(0)]
            public UInt16 Magic;
            /// <summary>
            /// The data directory offset differs between 32-bit (208) and 64-bit (224) optional
            /// headers because the 64-bit one has wider fields.
            /// </summary>
            [FieldOffset(208)]
            public IMAGE_DATA_DIRECTORY DataDirectory;
        }

        [StructLayout(LayoutKind.Explicit)]
        public struct IMAGE_OPTIONAL_HEADER64
        {
            [FieldOffset(0)]
            public UInt16 Magic;
            [FieldOffset(224)]
            public IMAGE_DATA_DIRECTORY DataDirectory;
        }

        [StructLayout(LayoutKind.Explicit)]
        public struct IMAGE_NT_HEADERS32
        {
            [FieldOffset(0)]
            public UInt32 Signature;
            [FieldOffset(4)]
            public IMAGE_FILE_HEADER FileHeader;
            /// <summary>
            /// The optional header follows the 4-byte signature and the 20-byte file header, at
            /// offset 24.
            /// </summary>
            [FieldOffset(24)]
            public IMAGE_OPTIONAL_HEADER32 OptionalHeader;
        }

        public struct IMAGE_NT_HEADERS64
        {
            public UInt32 Signature;
            public IMAGE_FILE_HEADER FileHeader;
            public IMAGE_OPTIONAL_HEADER64 OptionalHeader;
        }

        public struct IMAGE_FILE_HEADER
        {
            public UInt16 Machine;
            public UInt16 NumberOfSections;
            public UInt32 TimeDateStamp;
            public UInt32 PointerToSymbolTable;
            public UInt32 NumberOfSymbols;
            public UInt16 SizeOfOptionalHeader;
            public UInt16 Characteristics;
        }

        /// <summary>
        /// Current time as a binary-serialized value.
        /// </summary>
        public static Int64 Timestamp
        {
            get
            {
                // ToBinary keeps the DateTimeKind, so the value round-trips with
                // DateTime.FromBinary.
                return DateTime.Now.ToBinary();
            }
        }

        /// <summary>
        /// Checks whether the current user is in the Administrators role.
        /// </summary>
        /// <returns></returns>
        public static bool IsUserAdministrator()
        {
            bool isAdmin;
            try
            {
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(user);
                // Under UAC a non-elevated process of an admin user usually reports false here.
                isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (UnauthorizedAccessException)
            {
                isAdmin = false;
            }
            return isAdmin;
        }

        #endregion

        #region "Run --> execute an external program"
        /// <summary>
        /// Executes the specified program.
        /// </summary>
        /// <param name="executable">Name of the executable</param>
        /// <param name="arguments">Command line arguments</param>
        /// <returns> Error code from the executable (exit code)</returns>
        public static int Run(string executable, string arguments)
        {
            Process p = new Process();

            p.StartInfo.FileName = executable;
            
            if (arguments != null) 
                p.StartInfo.Arguments = arguments;

            p.Start();

            // Blocks the calling thread until the program exits; on a UI thread the window stops
            // responding meanwhile.
            p.WaitForExit();

            return p.ExitCode;
        }

        /// <summary>
        /// Executes the specified program with no arguments and administrator privileges.
        /// </summary>
        /// <param name="executable">Name of the executable</param>
        /// <returns> Error code from the executable (exit code)</returns>
        public static int RunElevated(string executable)
        {
            return RunElevated(executable, null);
        }

        /// <summary>
        /// Executes the specified program with administrator privileges.
        /// </summary>
        /// <param name="executable">Name of the executable</param>
        /// <param name="arguments">Command line arguments</param>
        /// <returns> Error code from the executable (exit code)</returns>
        public static int RunElevated(string executable, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo();

            // The "runas" verb asks the shell to start the program elevated and needs
            // UseShellExecute, which is the .NET Framework default.
            info.Verb = "runas";
            info.FileName = executable;

            if (arguments != null)
                info.Arguments = arguments;

            Process p = new Process();
            p.StartInfo = info;
            // A declined elevation prompt makes Start throw.
            p.Start();
            p.WaitForExit();

            return p.ExitCode;
        }
        #endregion


        /// <summary>
        /// Callback parameter for redirections
        /// </summary>
        private static void p_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            Console.Error.WriteLine(e.Data);
        }

        /// <summary>
        /// Callback parameter for redirections
        /// </summary>
        private static void p_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            Console.Out.WriteLine(e.Data);
        }

        #region Drivers retrieving



        /// <summary>
        /// Path from a library
        /// </summary>
        /// <param name="dll"></param>
        /// <returns></returns>
        public static string DllImportPath(string dll)
        {
            IntPtr handle = LoadLibrary(dll);
            if (handle != IntPtr.Zero) 
            {
                // The path is cut at 255 characters; longer module paths are truncated.
                StringBuilder sb = new StringBuilder(255);
                uint result = GetModuleFileName(handle, sb, sb.Capacity);
                // Clean up the unmanaged code 
                FreeLibrary(handle);

                // LoadLibrary may load the DLL just for this lookup; FreeLibrary before reading
                // the buffer is fine because the text is already copied.
                return sb.ToString();
            }else
                return null;

        }

        /// <summary>
        /// Activate email client
        /// </summary>
        /// <param name="email"></param>
        /// <param name="subject"></param>
        public static void Mailto(string email, string subject)
        {
            // The address is escaped as a URI but the subject as a data component, so characters
            // like & and ? in the subject cannot start new parameters.
            Open(
                String.Format("mailto:{0}?subject={1}", 
                Uri.EscapeUriString(email), 
                Uri.EscapeDataString(subject)));
        }

        /// <summary>
        /// Try to activate email client
        /// </summary>
        /// <param name="email"></param>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        public static void Mailto(string email, string subject, string body)
        {
            try
            {
                // Any failure, such as no registered mail client, is ignored.
                Open(String.Format("mailto:{0}?subject={1}&body={2}", Uri.EscapeUriString(email), Uri.EscapeDataString(subject), Uri.EscapeDataString(body)));
            }
            catch { }
        }
        #endregion


        #region File Associations
        /// <summary>
        /// Checks whether a given extension is associated to a given class.
        /// </summary>
        /// <param name="fileExtension">Extension with the leading dot.</param>
        /// <param name="extensionClass">Class to check, which should be a subkey name of HKCU~/Software/Classes.</param>
        /// <param name="command">Command to perform on this association.</param>
        /// <returns>True if both extension and class exist and their values match respectively extensionClass and command.</returns>
        public static bool CheckAssociation(
            string fileExtension,
            string extensionClass,
            string command)
        {
            try
            {
                // Only per-user classes are inspected, so machine-wide associations are not
                // detected.
                using (RegistryKey classesRoot = Registry.CurrentUser.OpenSubKey(@"Software\Classes"))
                {
                    using (RegistryKey extension = classesRoot.OpenSubKey(fileExtension))
                    {
                        // Only the extension key's existence is checked, not that its default
                        // value names extensionClass.
                        if (extension == null)
                            return false;
                    }
                    using (RegistryKey extensionClassKey = classesRoot.OpenSubKey(extensionClass))
                    {
                        if (extensionClassKey == null)
                            return false;
                        using (RegistryKey shell = extensionClassKey.OpenSubKey("shell"))
                        {
                            if (shell == null)
                                return false;
                            using (RegistryKey Open = shell.OpenSubKey("open"))
                            {
                                if (Open == null)
                                    return false;
                                using (RegistryKey Command = Open.OpenSubKey("command"))
                                {
                                    if (Command == null)
                                        return false;
                                    string sDefaultValue = Command.GetValue(null) as string;
                                    // Case-insensitive comparison of the open command; a missing
                                    // default value compares unequal to a non-null command.
                                    if (String.Compare(sDefaultValue, command, true) == 0)
                                        return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// Associates an extension with a class.
        /// This is made in HKCU/Software/Classes ; all properties are set for the current user only.
        /// </summary>
        /// <param name="fileExtension">File extension to associate. The leading dot should be provided, e.g. ".rtf"</param>
        /// <param name="extensionClass">Corresponding class, typically the file extension without the dot, e.g. "rtffile"</param>
        /// <param name="extensionDescription">Description of the extension in the registry</param>
        /// <param name="command">Command associated to this extension. Do not include list of files, but a provision for them, e.g. mspaint.exe "%1"</param>
        /// <param name="icon">Path to the icon to register for this association.</param>
        /// <returns>True if no error occurred while writing to the registry.</returns>
        public static bool Associate(
            string fileExtension,
            string extensionClass,
            string extensionDescription,
            string command,
            string icon)
        {
            try
            {
                using (RegistryKey classesRoot = Registry.CurrentUser.OpenSubKey(@"Software\Classes", true))
                {
                    // CreateSubKey opens the key if it exists, so existing associations are
                    // overwritten.
                    using (RegistryKey extension = classesRoot.CreateSubKey(fileExtension))
                    {
                        extension.SetValue(null, extensionClass, RegistryValueKind.String);
                    }
                    using (RegistryKey extensionClassKey = classesRoot.CreateSubKey(extensionClass))
                    {
                        extensionClassKey.SetValue(null, extensionDescription, RegistryValueKind.String);
                        using (RegistryKey iconKey = extensionClassKey.CreateSubKey("DefaultIcon"))
                        {
                            iconKey.SetValue(null, icon, RegistryValueKind.String);
                        }
                        using (RegistryKey shell = extensionClassKey.CreateSubKey("shell"))
                        {
                            using (RegistryKey open = shell.CreateSubKey("open"))
                            {
                                using (RegistryKey commandKey = open.CreateSubKey("command"))
                                {
                                    commandKey.SetValue(null, command, RegistryValueKind.String);
                                }
                            }
                            // Makes "open" the default verb for double-click.
                            shell.SetValue(null, "open", RegistryValueKind.String);
                        }
                    }
                }
                return true;
            }
            catch { return false; }
        }
        #endregion


        #region Desktop shortcut

        /// <summary>
        /// Creates a desktop shortcut for this application.
        /// </summary>
        /// <returns>True on success, false otherwise.</returns>
        public static bool CreateDesktopShortcut()
        {
            try
            {
                // Version is part of the name, so each version creates its own shortcut and older
                // ones remain.
                String shortcutName = String.Format("{0} {1}", Application.ProductName, Application.ProductVersion);
                // Creating the WshShellClass coclass directly requires the interop types not to be
                // embedded.
                WshShell shell = new WshShellClass();
                String desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                String shortcutPath = Path.Combine(desktopPath, shortcutName + ".lnk");
                IWshShortcut shortcut =
                    (IWshShortcut)shell.CreateShortcut(shortcutPath);
                shortcut.TargetPath = Application.ExecutablePath;
                shortcut.Save();
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return false;
            }
        }
        #endregion

        #region Drawing methods

        // usage SystemToolkit.SuspendDrawing(tableau);  

        public static void SuspendDrawing(Control parent)
        {
            // Drawing stays off until ResumeDrawing; every SuspendDrawing should be paired with
            // it.
            SendMessage(parent.Handle, WM_SETREDRAW, false, 0);
        }

        public static void ResumeDrawing(Control parent)
        {
            SendMessage(parent.Handle, WM_SETREDRAW, true, 0);
            // Refresh is needed because changes made while drawing was off were never painted.
            parent.Refresh();
        }

        #endregion

        public static bool OpenPdf(string path)
        {
            return Open(path);
        }

        /// <summary>
        /// Hands a file, URL or mailto to the desktop, which opens it with the default handler for
        /// its type: through shell execution, or xdg-open under Mono, whose shell execution does
        /// not hand it to the desktop.
        /// </summary>
        public static bool Open(string target)
        {
            Process process = new Process();
            process.StartInfo.FileName = target;
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                process.StartInfo.FileName = "xdg-open";
                process.StartInfo.Arguments = "\"" + target + "\"";
            }
            return process.Start();
        }

        public static void GetDrivers()
        {
            ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_SystemDriver");
            
            foreach (var queryObj in query.Get())
            {
                // PathName and Description may be null, for example a driver without
                // PathName; Convert.ToString turns null into an empty string.
                var usbdriver_name = queryObj["Name"].ToString();
                var usbdriver_pathName = Convert.ToString(queryObj["PathName"]);
                var usbdriver_description = Convert.ToString(queryObj["Description"]);
                var usbdriver_state = queryObj["State"].ToString();
                var usbdriver_startMode = queryObj["StartMode"].ToString();
            }
        }

        public static bool IsOS64Bit()
        {
            // A 64-bit process proves a 64-bit OS; a 32-bit process must ask whether it runs under
            // WOW64.
            if (IntPtr.Size == 8 || (IntPtr.Size == 4 && Is32BitProcessOn64BitProcessor()))
                return true;
            else 
                return false;
        }

        private static IsWow64ProcessDelegate GetIsWow64ProcessDelegate()
        {
            IntPtr handle = LoadLibrary("kernel32");

            if (handle != IntPtr.Zero)
            {
                IntPtr fnPtr = GetProcAddress(handle, "IsWow64Process");

                if (fnPtr != IntPtr.Zero)
                {
                    // Freeing kernel32 is harmless here because it is always loaded in the
                    // process, so the pointer stays valid.
                    FreeLibrary(handle);
                    return (IsWow64ProcessDelegate)Marshal.GetDelegateForFunctionPointer(fnPtr, typeof(IsWow64ProcessDelegate));
                }

                FreeLibrary(handle);
            }

            return null;
        }
        private static bool Is32BitProcessOn64BitProcessor()
        {
            IsWow64ProcessDelegate fnDelegate = GetIsWow64ProcessDelegate();

            // No IsWow64Process export means the system cannot be 64-bit.
            if (fnDelegate == null)
                return false;

            Boolean isWow64;
            bool retVal = fnDelegate.Invoke(Process.GetCurrentProcess().Handle, out  isWow64);

            // A failed call is treated as not 64-bit.
            if (retVal == false)
                return false;

            return isWow64;
        }

    }
}
