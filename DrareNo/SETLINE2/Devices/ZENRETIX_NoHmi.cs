using System;
using System.Windows.Forms;
using DrareNo.SETLINE2;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Adapter to enable a non-concept hmi for use with the concept device
    /// representation. Handles differently named "Print Configuration Report"
    /// actions by returning the appropriate category name.
    /// </summary>
    public class ZENRETIX_NoHmi : ZENRETIX_Hmi
    {

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="parent">Parent device.</param>
        /// <param name="cat">Name of category referenced in print report action.</param>
        public ZENRETIX_NoHmi(ZENRETIX_ModbusBasedDevice parent, string cat) : this(parent)
        {
            // Chained constructor runs first, so the display features are already disabled when
            // the category is assigned.
            this.printConfigCategory = cat;
        }

        /// <summary>
        /// Contains the name to be used instead of
        /// the default name when displaying a Print
        /// Configuration Report menu entry
        /// </summary>
        readonly private string printConfigCategory = null;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="parent">Parent device.</param>
        public ZENRETIX_NoHmi(ZENRETIX_ModbusBasedDevice parent) : base(parent)
        {
            // This device has no operator display of its own, so these display-related settings
            // are marked unsupported rather than offered to the user.
            this.AutoQuitMenusProperty.IsSupported = false;
            this.DisplayContrastProperty.IsSupported = false;
            this.MaintainDisplayProperty.IsSupported = false;
        }

        #region Action creation hooks

        /// <summary>
        /// Hook this to make specialized hmi behave differently.
        /// </summary>
        protected override string PrintConfigCategory
        {
            get
            {
                // Both null and empty fall back to the base name, so passing an empty category
                // behaves the same as using the single-argument constructor.
                if (!string.IsNullOrEmpty(printConfigCategory))
                {
                    return printConfigCategory;
                } else
                    return base.PrintConfigCategory;
            }
                
        }

        #endregion
    }
}
