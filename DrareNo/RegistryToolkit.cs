using Microsoft.Win32;
//------------------------------------------------------------------------------

namespace DrareNo
{
    /// <summary>
    /// Utility class to read and write values in the registry.
    /// </summary>
    public static class RegistryToolkit
    {
        // The key where we store our values by default
        private static string registryBase = @"Software\PELTEFEN Concept\SETLINE2";
        
        // The key where we read and save 
        /// <summary>
        /// Return the key where we read and save our registry values
        /// </summary>
        public static string BaseKey
        {
            // All read, write and remove calls resolve against this path under HKEY_CURRENT_USER,
            // so changing it at runtime redirects every later access.
            get { return registryBase;  }
            set { registryBase = value; }
        }

        // The keys where we read and save 
        public static readonly string KEY_SAVE_SCREENSHOT_PATH = "last_save_screenshot_path";
        /// <summary>
        /// Key name spelled "cahrts" as it stands; changing it would orphan the value already
        /// stored under the old spelling.
        /// </summary>
        public static readonly string KEY_SAVE_CHARTS_PATH = "last_save_cahrts_path";


        public static readonly string KEY_SAVE_APP_VERSION = "installed_app_version";
        public static readonly string KEY_NOTIFIER_SOUND = "notifier_sound";
        public static readonly string KEY_NOTIFIER_DELAY = "notifier_delay";

        public static string KeyForScanDir( int index )
        {
            // Index is appended without padding, e.g. index 3 gives "scan_dir_3" and index 12
            // gives "scan_dir_12".
            return "scan_dir_" + index;
        }

        public static string KeyForMostRecentlyUsedWorkspace( int index )
        {
            return "recent_workspace_" + index;
        }

        /// <summary>
        /// Delete a value in the reqistry.
        /// </summary>
        /// <param name="key">Key whose value has to be deleted</param>
        public static void RemoveValue(string key)
        {
            // Any failure, including deleting a value that does not exist, is swallowed, so
            // removal is best effort and never throws.
            try
            {
                // OpenSubKey with writable=true
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(BaseKey, true);
                // A missing base key is created even for a delete, so this call can leave an empty
                // key behind.
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(BaseKey);
                using (rk)
                {
                    rk.DeleteValue(key);
                    rk.Close();
                }
            }
            catch { }
            finally
            {
            }
        }

        /// <summary>
        /// Write a string into the registry.
        /// </summary>
        /// <param name="key">Key whose value has to be written.</param>
        /// <param name="value">Value to be written/</param>
        public static void WriteValue(string key, string value)
        {
            // Null key or value is silently ignored rather than written or rejected.
            if (key==null || value==null) 
                return;

            // Unlike RemoveValue there is no catch, so registry access errors propagate to the
            // caller.
            try
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(BaseKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(BaseKey);
                using (rk)
                {
                    rk.SetValue(key, value);
                    rk.Close();
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Write an object into the registry.
        /// </summary>
        /// <param name="key">Key whose value has to be written.</param>
        /// <param name="value">Value to be written/</param>
        public static void WriteValue(string key, object value)
        {
            if (key == null || value == null)
                return;

            try
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(BaseKey, true);
                if (rk == null)
                    rk = Registry.CurrentUser.CreateSubKey(BaseKey);
                using (rk)
                {
                    // The registry value kind is inferred from the runtime type of the object,
                    // e.g. an int is stored as a DWORD.
                    rk.SetValue(key, value);
                    rk.Close();
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Read a value from the registry.
        /// </summary>
        /// <param name="key">The key whose value is to be read.</param>
        /// <returns>The value for the given key, or null if no such key exists</returns>
        public static object ReadValue(string key)
        {
            object ret = null;
            try
            {
                // Opened writable although only read; a missing key returns null instead of
                // creating it, so reading never changes the registry.
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(BaseKey, true);
                
                if (rk == null)
                {
                    return null;
                }

                using (rk)
                {
                    // Returns null when the named value is absent.
                    ret = rk.GetValue(key);
                    rk.Close();
                }
            }
            finally
            {
            }

            return ret;
        }

    }
}
