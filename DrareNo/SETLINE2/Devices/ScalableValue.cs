using System;
using System.Windows.Forms;
using DrareNo.SETLINE2;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Adds serverside scaling to a decimal value.
    /// </summary>
    public class ScalableValue: InteractiveDecimal
    {
        /// <summary>Fixed scaling Factor.</summary>
        private decimal fixedScale = decimal.One;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="io">Device this value belongs to.</param>
        /// <param name="name">Decimal value's name.</param>
        /// <param name="readOnly">Access control.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <param name="defaultMin">Minumum value.</param>
        /// <param name="defaultMax">Maximum value.</param>
        public ScalableValue(InteractiveObject io, string name, bool readOnly, decimal defaultValue, decimal defaultMin, decimal defaultMax) :
            base(io, name, readOnly, defaultValue, defaultMin, defaultMax)
        { }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="io">Device this value belongs to.</param>
        /// <param name="name">Decimal value's name.</param>
        /// <param name="readOnly">Access control.</param>
        /// <param name="defaultValue">Default value.</param>
        public ScalableValue(InteractiveObject io, string name, bool readOnly, decimal defaultValue) :
            base(io, name, readOnly, defaultValue)
        { }

        /// <summary>
        /// Get or set the Fixed Scaling Factor.
        /// </summary>
        public decimal FixedScale
        {
            get { return fixedScale; }
            set
            {
                lock (this.valueLock)
                {
                    // Only the factor changes here. The stored raw value and limits stay as they
                    // are, so Value, Minimum, Maximum and Default all read differently from now
                    // on.
                    fixedScale = value;
                    // Raised inside the lock so observers are notified before another writer can
                    // replace the factor.
                    OnPropertyUpdated();
                }
            }
        }

        /// <summary>
        /// Scales raw values to scaled (external) values.
        /// </summary>
        /// <param name="d">Raw value.</param>
        /// <returns>Scaled value.</returns>
        protected virtual decimal ScaledSetter(decimal d)
        {
            // Converts an external value to the stored raw value: raw = external * FixedScale. For
            // example, with a FixedScale of 10, an external 2.5 is stored as raw 25.
            decimal ret = d;
            ret *= this.FixedScale;
            return ret;
        }

        /// <summary>
        /// Scales scaled (external) values to raw values.
        /// </summary>
        /// <param name="d">Scaled value.</param>
        /// <returns>Raw value.</returns>
        protected virtual decimal ScaledGetter(decimal d)
        {
            // Converts a stored raw value to an external value: external = raw / FixedScale. For
            // example, with a FixedScale of 10, a raw 25 reads as 2.5. A FixedScale of zero makes
            // every scaled read throw DivideByZeroException.
            decimal ret = d;
            ret /= this.FixedScale;
            return ret;
        }

        /// <summary>
        /// Value's smallest legal value.
        /// </summary>
        public override decimal Minimum
        {
            get
            {
                return this.ScaledGetter(base.Minimum);
            }
            set
            {
                // The limit is stored raw so it can be compared directly with the raw value held
                // by the base class.
                base.Minimum = this.ScaledSetter(value);
            }
        }

        /// <summary>
        /// Value's highest legal value.
        /// </summary>
        public override decimal Maximum
        {
            get
            {
                return this.ScaledGetter(base.Maximum);
            }
            set
            {
                base.Maximum = this.ScaledSetter(value);
            }
        }

        /// <summary>
        /// Value's actual value.
        /// </summary>
        public override decimal Value
        {
            get
            {
                // The base class holds the raw value. Only this view is divided by FixedScale.
                decimal ret = base.Value;
                return this.ScaledGetter(ret);
            }
        }

        /// <summary>
        /// Get the unscaled (raw) value.
        /// </summary>
        public decimal RawValue
        {
            get
            {
                // Unscaled, so it matches what the device reports.
                return base.Value;
            }
        }

        /// <summary>
        /// Value's default value.
        /// </summary>
        public override decimal Default
        {
            get
            {
                decimal ret = base.Default;
                return this.ScaledGetter(ret);
            }
        }

        /// <summary>
        /// Update raw bound property value and confirm acceptance. 
        /// Previously written but not yet accepted values will be replaced 
        /// by the value given and accepted by this method.
        /// </summary>
        /// <param name="value">Raw value to be accepted.</param>
        public virtual void RawUpdate(decimal value)
        {
            // Calls the base method directly, because Update is overridden here and calling it
            // would scale the value a second time.
            base.Update(value); // bypass scaling
        }

        /// <summary>
        /// This method is used to set the internal value from
        /// devices that do not support decimal representation.
        /// A float value will be cast to a decimal value with checked
        /// semantics.
        /// </summary>
        /// <param name="value">New value.</param>
        public void RawUpdate(float value)
        {
            try
            {
                // The explicit float-to-decimal cast throws OverflowException for NaN, infinity,
                // or magnitudes beyond the decimal range.
                this.RawUpdate((decimal)value);
                // Reached only after a successful cast and update, so the flag is cleared by the
                // next good reading.
                this.CastErrorCondition = false;
            }
            catch (OverflowException)
            {
                // The previous raw value is kept. Only the flag records that this reading could
                // not be converted.
                this.CastErrorCondition = true;
            }
        }

        /// <summary>
        /// Update raw bound property value and remember updated value 
        /// to be written to device. The ObjectServer will replace any 
        /// previously set value by the one given here.
        /// </summary>
        /// <param name="value">Raw value to be written.</param>
        public virtual void RawWrite(decimal value)
        {
            // Calls the base method directly for the same reason as RawUpdate: Write is overridden
            // here and would scale the value again.
            base.Write(value);  // bypass scaling
        }

        /// <summary>
        /// This method is used to set the writable internal value from
        /// devices that do not support decimal representation.
        /// A float value will be cast to a decimal value with checked
        /// semantics.
        /// </summary>
        /// <param name="value">New value.</param>
        public void RawWrite(float value)
        {
            try
            {
                // Same checked conversion and flag handling as RawUpdate(float).
                this.RawWrite((decimal)value);
                this.CastErrorCondition = false;
            }
            catch (OverflowException)
            {
                this.CastErrorCondition = true;
            }
        }

        /// <summary>
        /// Update bound property value and confirm acceptance. 
        /// Previously written but not yet accepted values will be replaced 
        /// by the value given and accepted by this method.
        /// </summary>
        /// <param name="value">Value to be accepted.</param>
        public override void Update(decimal value)
        {
            // Converts from the external unit to the raw unit before storing, which is the inverse
            // of the Value getter.
            value = this.ScaledSetter(value);
            this.RawUpdate(value);
        }

        /// <summary>
        /// Update bound property value and remember updated value 
        /// to be written to device. The ObjectServer will replace any 
        /// previously set value by the one given here.
        /// </summary>
        /// <param name="value">Value to be written.</param>
        public override void Write(decimal value)
        {
            // Scaled once here. RawWrite then passes the value on unchanged.
            value = this.ScaledSetter(value);
            this.RawWrite(value);
        }
    }
}
