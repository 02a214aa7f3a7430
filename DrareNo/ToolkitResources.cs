/*
 * Gives access to the two button background bitmaps embedded as the DrareNo.ToolkitResources
 * resources. The ResourceManager is created on first use and reused afterwards. Each property
 * fetches its bitmap by name through that manager.
 */
namespace DrareNo
{
    /// <summary>
    /// The toolkit's embedded images (ToolkitResources.resx): the backgrounds of the black
    /// buttons.
    /// </summary>
    internal class ToolkitResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded resource's namespace-qualified name,
                    // or every lookup fails.
                    resourceMan = new global::System.Resources.ResourceManager("DrareNo.ToolkitResources", typeof(ToolkitResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap BlackButton
        {
            // GetObject returns null when no resource has this name, and the cast then passes that
            // null through.
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("BlackButton"); }
        }

        internal static System.Drawing.Bitmap BlackButtonUpsideDown
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("BlackButtonUpsideDown"); }
        }
    }
}
