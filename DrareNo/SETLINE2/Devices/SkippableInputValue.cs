using System;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Aims to improve ScalableInput.InputValue behavior.
    /// </summary>
    public class SkippableInputValue : ScalableInputValue
    {
        #region Private Variables
        /// <summary>
        /// The value held before the last write whose value differed. An update that brings this
        /// value back is taken as the device echoing the old state, and is dropped once.
        /// </summary>
        private decimal memorizedWrittenValue;
        private bool skipNextUpdate;
        #endregion 
        public SkippableInputValue(ZENRETIX_Input ai, string name, bool readOnly, decimal defaultValue, decimal defaultMin, decimal defaultMax)
            : base(ai, name,readOnly,defaultValue,defaultMin,defaultMax)
        {
            memorizedWrittenValue = base.RawValue;
            skipNextUpdate = false;
        }

        /// <summary>
        /// Short-Writting a property might blend Write/Update, because sometime Write would not be in effect, 
        /// and triggers OnPropertyUpdated. if a website is consulted at this time, it must not obtains the origional value,
        /// but the value that is about to be updated, the skipping Update should occur.
        /// e.g. Analog Input set of Masked Range
        /// </summary>
        public override void  RawWrite(decimal value)
        {
            // The lock makes the write and the setting of the skip flag one step, so an update
            // cannot run in between.
            lock (this)
            {
                memorizedWrittenValue = base.RawValue;
                base.RawWrite(value);
                // Writing the same value again sets no skip, so the next update goes through.
                if (value != memorizedWrittenValue)
                {
                    skipNextUpdate = true;
                }
            }
            
        }

        public override void RawUpdate(decimal value)
        {
            lock (this)
            {
                // Only one update is ever skipped, and only when it carries the pre-write value.
                // The flag is cleared after any update, skipped or not.
                if ((value == memorizedWrittenValue) && skipNextUpdate)
                {
                    // self update, must skip this update
                }
                else
                {
                    base.RawUpdate(value);
                }
                skipNextUpdate = false;
            }
        }

    }
}
