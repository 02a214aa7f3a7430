using System;

using DrareNo.SETLINE2;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Scalable value associated with an analog input, whose scaling can
    /// follow the decimals or the resolution of that input, or a
    /// type/caliber grid.
    /// </summary>
    public class ScalableInputValue : ScalableValue
    {

        /// <summary>   The analog input associated with this object. </summary>
        private ZENRETIX_Input analogInput;
        /// <summary>   The scalable input changes as a function of
        /// the decimals of the managed object. </summary>
        private bool decimalsSensitive;
        /// <summary>   The type/caliber grid. </summary>
        private decimal[,] scalesGrid;
        /// <summary>   The scalable input changes as a function of
        /// the resolution of the managed object. </summary>
        private bool resolutionSensitive;

        /// <summary>
        /// Creates an instance of <see cref="ScalableInputValue"/>.
        /// </summary>
        /// <param name="ar">   The alarm relay the built
        ///                     <see cref="ScalableInputValue"/> will belong
        ///                     to. </param>
        /// <param name="name">     The name. </param>
        /// <param name="readOnly"> True if read only. </param>
        public ScalableInputValue(ZENRETIX_AlarmRelay ar, string name, bool readOnly, 
            decimal defaultValue, decimal defaultMin, decimal defaultMax
            ) : base((InteractiveObject)ar.Parent, name, readOnly, defaultValue, defaultMin, defaultMax)
        {
            analogInput = ar.AnalogInput;
            decimalsSensitive = false;
            resolutionSensitive = false;
            scalesGrid = null;
        }

        /// <summary>
        /// Creates an instance of <see cref="ScalableInputValue"/>.
        /// </summary>
        /// <param name="ai">   The analog input the built
        ///                     <see cref="ScalableInputValue"/> will be
        ///                     associated with. </param>
        /// <param name="name">     The name. </param>
        /// <param name="readOnly"> True if read only. </param>
        public ScalableInputValue(ZENRETIX_Input ai, string name, bool readOnly
            , decimal defaultValue, decimal defaultMin, decimal defaultMax
            ) : base((InteractiveObject)ai.Parent, name, readOnly, defaultValue, defaultMin, defaultMax)
        {
            analogInput = ai;
            decimalsSensitive = false;
            resolutionSensitive = false;
            scalesGrid = null;
        }

        /// <summary>   The analog input associated with this object. </summary>
        /// <value> An analog input. </value>
        public ZENRETIX_Input AnalogInput {
            get {
                return analogInput;
            }
            set {
                // Handlers are moved from the old input to the new one only for the sensitivities
                // currently enabled, so each input carries at most one subscription per
                // sensitivity.
                if (analogInput != value) {
                    if (analogInput is ZENRETIX_ScalableInput && decimalsSensitive)
                        ((ZENRETIX_ScalableInput)analogInput).FormattedValueDecimalsProperty.PropertyUpdated -= this.FormattedValueDecimalsProperty_PropertyUpdated;
                    if (analogInput is ZENRETIX_ScalableInput && resolutionSensitive)
                        ((ZENRETIX_ScalableInput)analogInput).FormattedValueResolutionProperty.PropertyUpdated -= this.FormattedValueResolutionProperty_PropertyUpdated;
                    analogInput = value;
                    if (analogInput is ZENRETIX_ScalableInput && decimalsSensitive)
                        ((ZENRETIX_ScalableInput)analogInput).FormattedValueDecimalsProperty.PropertyUpdated += this.FormattedValueDecimalsProperty_PropertyUpdated;
                    if (analogInput is ZENRETIX_ScalableInput && resolutionSensitive)
                        ((ZENRETIX_ScalableInput)analogInput).FormattedValueResolutionProperty.PropertyUpdated += this.FormattedValueResolutionProperty_PropertyUpdated;
                    OnPropertyUpdated();
                }
            }
        }


        public decimal[,] ScalesGrid {
            get {
                return scalesGrid;
            }
            set {
                // The grid is swapped under the value lock so a scaling in progress does not see
                // it change midway.
                lock (valueLock) {
                    scalesGrid = value;
                    OnPropertyUpdated();
                }
            }
        }

        /// <summary>   The scalable input changes as a function of
        /// the decimals of the managed object. </summary>
        /// <value> True to change as a function of the decimals of the
        /// managed object. </value>
        public bool DecimalsSensitive {
            get {
                return decimalsSensitive;
            }
            set {
                lock (valueLock) {
                    // Only a real false-to-true or true-to-false transition touches the
                    // subscription, so setting the same value twice never adds a duplicate handler
                    // or removes one that was never added.
                    if (!decimalsSensitive && value) {
                        if (analogInput is ZENRETIX_ScalableInput)
                        ((ZENRETIX_ScalableInput)analogInput).FormattedValueDecimalsProperty.PropertyUpdated += this.FormattedValueDecimalsProperty_PropertyUpdated;
                        decimalsSensitive = true;
                        OnPropertyUpdated();
                    }
                    else if (decimalsSensitive && !value) {
                        if (analogInput is ZENRETIX_ScalableInput)
                        ((ZENRETIX_ScalableInput)analogInput).FormattedValueDecimalsProperty.PropertyUpdated -= this.FormattedValueDecimalsProperty_PropertyUpdated;
                        decimalsSensitive = false;
                        OnPropertyUpdated();
                    }
                }
            }
        }

        /// <summary>   The scalable input changes as a function of
        /// the resolution of the managed object. </summary>
        /// <value> True to change as a function of the resolution of the
        /// managed object. </value>
        public bool ResolutionSensitive {
            get {
                return resolutionSensitive;
            }
            set {
                lock (valueLock) {
                    // Same transition rule as DecimalsSensitive, applied to the resolution
                    // notification.
                    if (!resolutionSensitive && value) {
                        if (analogInput is ZENRETIX_ScalableInput)
                        ((ZENRETIX_ScalableInput)analogInput).FormattedValueResolutionProperty.PropertyUpdated += this.FormattedValueResolutionProperty_PropertyUpdated;
                        resolutionSensitive = true;
                        OnPropertyUpdated();
                    }
                    else if (resolutionSensitive && !value) {
                        if (analogInput is ZENRETIX_ScalableInput)
                        ((ZENRETIX_ScalableInput)analogInput).FormattedValueResolutionProperty.PropertyUpdated -= this.FormattedValueResolutionProperty_PropertyUpdated;
                        resolutionSensitive = false;
                        OnPropertyUpdated();
                    }
                }
            }
        }

        /// <summary>
        /// event handler that proxies formatted value decimals update notification
        /// any change of them will cause the scalable input to evaluate to a new
        /// value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormattedValueDecimalsProperty_PropertyUpdated(object sender, EventArgs e)
        {
            OnPropertyUpdated();
        }

        /// <summary>
        /// event handler that proxies formatted value resolution update notification
        /// any change of them will cause the scalable input to evaluate to a new
        /// value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormattedValueResolutionProperty_PropertyUpdated(object sender, EventArgs e)
        {
            OnPropertyUpdated();
        }

        /// <summary>
        /// Converts a displayed value to the raw stored value. Decimals sensitivity takes
        /// precedence over the grid; the grid is used only when decimals sensitivity is off.
        /// Example: divider 2, no resolution sensitivity, FixedScale 1: 12.34 becomes 1234.
        /// </summary>
        protected override decimal ScaledSetter(decimal d)
        {
            decimal r = d;

            if (decimalsSensitive)
                r *= (decimal)Math.Pow(10.0, (double)analogInput.FormattedValueDivider);
            else if (scalesGrid != null)
            {
                // The grid is indexed by the input's current type and caliber, so it must cover
                // every index pair those can take.
                decimal scale = scalesGrid[analogInput.TypeIndex, analogInput.CaliberIndex];
                r *= scale;
            }
            if (resolutionSensitive)
                r *= Resolution;
            r *= FixedScale;

            return r;
        }

        /// <summary>
        /// Exact inverse of ScaledSetter: the same factors are divided out in reverse order, so a
        /// value round-trips, e.g. 1234 with divider 2 gives back 12.34.
        /// </summary>
        protected override decimal ScaledGetter(decimal d)
        {
            decimal r = d;

            r /= FixedScale;
            if (resolutionSensitive)
                r /= Resolution;
            if (decimalsSensitive)
                r /= (decimal)Math.Pow(10.0, (double)analogInput.FormattedValueDivider);
            else if (scalesGrid != null)
            {
                decimal scale = scalesGrid[analogInput.TypeIndex, analogInput.CaliberIndex];
                r /= scale;
            }

            return r;
        }

        /// <summary>
        /// Factor applied for resolution sensitivity: the reciprocal of the fine or gross
        /// resolution depending on the input's Resolution flag, or 1 when the input is not
        /// scalable.
        /// </summary>
        protected virtual decimal Resolution
        {
            get
            {
                ZENRETIX_ScalableInput si = analogInput as ZENRETIX_ScalableInput;
                if (si == null)
                    return decimal.One;
                else if (!si.Resolution)
                    return decimal.One / si.FineResolution;
                else
                    return decimal.One / si.GrossResolution;
            }
        }

        /// <summary>   Gets the default raw value. </summary>
        /// <value> A decimal. </value>
        public override decimal Default {
            get {
                decimal r = base.Default;

                // The base default is multiplied by the active resolution, mirroring how
                // Resolution divides by it, e.g. base 5 with fine resolution 0.1 gives 0.5.
                if (analogInput is ZENRETIX_ScalableInput && resolutionSensitive)
                {
                    if (!((ZENRETIX_ScalableInput)analogInput).Resolution)
                        r *= ((ZENRETIX_ScalableInput)analogInput).FineResolution;
                    else
                        r *= ((ZENRETIX_ScalableInput)analogInput).GrossResolution;
                }

                return r;
            }
        }

    }
}
