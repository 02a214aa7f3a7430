namespace ULCOS {
    /// <summary>
    ///   A strongly-typed resource class: the ULCOS images (the min/max markers of the supervision
    ///   charts).
    /// </summary>
    internal class UlcosResources {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal UlcosResources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ULCOS.UlcosResources", typeof(UlcosResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Marker of the minimum slider.
        /// </summary>
        internal static System.Drawing.Bitmap MinIcon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MinIcon", resourceCulture)));
            }
        }

        /// <summary>
        ///   Marker of the maximum slider.
        /// </summary>
        internal static System.Drawing.Bitmap MaxIcon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MaxIcon", resourceCulture)));
            }
        }
    }
}
