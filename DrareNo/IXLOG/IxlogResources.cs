/*
 * Gives typed access to the ribbon images embedded in the assembly. Each property looks up its
 * image by a fixed resource name through one shared ResourceManager, which is created on first use
 * and then kept. The lookup uses the current UI culture.
 */
namespace DrareNo.IXLOG
{
    /// <summary>
    /// The IXLOG ribbon's embedded images (IxlogResources.resx).
    /// </summary>
    internal class IxlogResources
    {
        /// <summary>
        /// Null until ResourceManager is first read; after that, the same manager serves every
        /// lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded resource's full name, or lookups fail
                    // with MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("DrareNo.IXLOG.IxlogResources", typeof(IxlogResources).Assembly);
                }
                return resourceMan;
            }
        }

        static System.Drawing.Bitmap Get(string name)
        {
            // A missing name yields null, which the cast passes through. An entry that is not a
            // Bitmap makes the cast throw InvalidCastException.
            return (System.Drawing.Bitmap)ResourceManager.GetObject(name);
        }

        /// <summary>
        /// Each read does a new lookup, and names must match the entries exactly, including
        /// lower-case ones such as "down" and "www".
        /// </summary>
        internal static System.Drawing.Bitmap Home { get { return Get("Home"); } }
        internal static System.Drawing.Bitmap Load { get { return Get("Load"); } }
        internal static System.Drawing.Bitmap Online { get { return Get("Online"); } }
        internal static System.Drawing.Bitmap Offline { get { return Get("Offline"); } }
        internal static System.Drawing.Bitmap down { get { return Get("down"); } }
        internal static System.Drawing.Bitmap Save { get { return Get("Save"); } }
        internal static System.Drawing.Bitmap Print { get { return Get("Print"); } }
        internal static System.Drawing.Bitmap Upload { get { return Get("Upload"); } }
        internal static System.Drawing.Bitmap www { get { return Get("www"); } }
        internal static System.Drawing.Bitmap Help { get { return Get("Help"); } }
        internal static System.Drawing.Bitmap AnalogInput { get { return Get("AnalogInput"); } }
        internal static System.Drawing.Bitmap AnalogOutput { get { return Get("AnalogOutput"); } }
        internal static System.Drawing.Bitmap Alarm { get { return Get("Alarm"); } }
        internal static System.Drawing.Bitmap Misc { get { return Get("Misc"); } }
        internal static System.Drawing.Bitmap Simulation { get { return Get("Simulation"); } }
        internal static System.Drawing.Bitmap Supervision { get { return Get("Supervision"); } }
        internal static System.Drawing.Bitmap Grip { get { return Get("Grip"); } }
        internal static System.Drawing.Bitmap Changelog { get { return Get("Changelog"); } }
    }
}
