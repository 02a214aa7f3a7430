// Stand-in for the COM library "Windows Script Host Object Model" (IWshRuntimeLibrary), which
// does not exist outside Windows. Only the members SystemToolkit.CreateDesktopShortcut calls are
// here. A shortcut is saved as a freedesktop launcher text file at the path it was created for.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        void Save();
    }

    public interface WshShell
    {
        object CreateShortcut(string pathLink);
    }

    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new Shortcut(pathLink);
        }

        private class Shortcut : IWshShortcut
        {
            private readonly string path;

            public Shortcut(string path)
            {
                this.path = path;
            }

            public string TargetPath { get; set; }

            public void Save()
            {
                File.WriteAllText(path, "[Desktop Entry]\nType=Application\nName="
                    + Path.GetFileNameWithoutExtension(path) + "\nExec=mono \"" + TargetPath + "\"\n");
            }
        }
    }
}
