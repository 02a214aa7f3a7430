using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace DrareNo
{
    /// <summary>
    /// Numeric box that accepts out-of-range values instead of clamping them. It widens the base
    /// range to hold the value and reports the state through Valid, a red background and
    /// ValidityChanged.
    /// </summary>
    public class TolerantUpDown : NumericUpDown
    {
        public event EventHandler ValidityChanged;

        private bool minimumHasBeenRelaxed = false;
        private bool maximumHasBeenRelaxed = false;

        /// <summary>
        /// The real bounds the user sees. base.Minimum and base.Maximum may be widened past them to
        /// hold an out-of-range value.
        /// </summary>
        private decimal strictMinimum = 0;
        private decimal strictMaximum = 0;

        private bool isValid = true;
        private ToolTip tooltipManager = null;

        private bool enteredWithMouse = false;

        public TolerantUpDown()
            : base()
        {
            this.strictMinimum = base.Minimum;
            this.strictMaximum = base.Maximum;

            this.ValueChanged += TolerantUpDown_ValueChanged;
            this.Enter += TolerantUpDown_Enter;
            this.MouseClick += TolerantUpDown_MouseClick;
            this.Leave += TolerantUpDown_Leave;
            this.Disposed += TolerantUpDown_Disposed;
        }

        void TolerantUpDown_Disposed(object sender, EventArgs e)
        {
            this.ValueChanged -= TolerantUpDown_ValueChanged;
            this.Enter -= TolerantUpDown_Enter;
            this.MouseClick -= TolerantUpDown_MouseClick;
            this.Leave -= TolerantUpDown_Leave;
        }

        protected override void UpdateEditText()
        {
            base.UpdateEditText();
            // Mono leaves ChangingText set when the box already showed this text (no TextChanged
            // clears it), so the next typed text would pass for the program's own and never be
            // read into Value. The .NET Text setter clears it the same way.
            this.ChangingText = false;
        }

        protected override void OnTextBoxKeyPress(object source, KeyPressEventArgs e)
        {
            // Typing the invariant separator '.' is turned into the current UI culture's
            // separator, so either key enters a decimal point. This only happens when both
            // separators are a single character.
            string strict = System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator.Trim();
            string local = System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator.Trim();
            if (strict.Length == 1 && local.Length == 1)
            {
                if (e.KeyChar == strict[0])
                {
                    e.KeyChar = local[0];
                }
            }

            base.OnTextBoxKeyPress(source, e);
        }

        /// <summary>
        /// Gets a value indicating whether the control's contents are valid.
        /// </summary>
        public bool Valid
        {
            get
            {
                return this.isValid;
            }
            private set
            {
                if (this.isValid != value)
                {
                    this.isValid = value;
                    this.OnValidityChanged();
                }
            }
        }

        private void UpdateToolTip()
        {
            if (this.tooltipManager != null)
            {
                if (!this.DesignMode)
                {
                    string s = string.Format("[ {0} ; {1} ]", this.strictMinimum, this.strictMaximum);
                    this.tooltipManager.SetToolTip(this, s);
                }
            }
        }

        public override void UpButton()
        {
            // Stepping up from a value below the strict minimum jumps to the strict minimum first,
            // then steps, and the strict lower bound is restored.
            if (this.minimumHasBeenRelaxed)
            {
                base.Value = strictMinimum;
                base.Minimum = strictMinimum;
                this.minimumHasBeenRelaxed = false;
            }

            base.UpButton();
        }

        public override void DownButton()
        {
            // Stepping down from a value above the strict maximum jumps to the strict maximum
            // first, then steps, and the strict upper bound is restored.
            if (this.maximumHasBeenRelaxed)
            {
                base.Value = strictMaximum;
                base.Maximum = strictMaximum;
                this.maximumHasBeenRelaxed = false;
            }

            base.DownButton();
        }

        protected void UpdateValue(decimal value)
        {
            // Widen the base range to include the value before assigning it, otherwise the base
            // control would clamp it. Example: strict [0;100] and value 150 give base.Maximum 150
            // with the maximum flagged as relaxed.
            base.Minimum = Toolkit.Min(value, this.strictMinimum, this.strictMaximum);
            this.minimumHasBeenRelaxed = (base.Minimum != this.strictMinimum);

            base.Maximum = Toolkit.Max(value, this.strictMinimum, this.strictMaximum);
            this.maximumHasBeenRelaxed = (base.Maximum != this.strictMaximum);

            base.Value = value;

            this.UpdateValidity();
        }

        public new decimal Maximum
        {
            get
            {
                return this.strictMaximum;
            }
            set
            {
                if (this.strictMaximum != value)
                {
                    this.strictMaximum = value;
                    // Keeps the base maximum wide enough for the current value and strict minimum, so a
                    // minimum larger than the new maximum still gives a usable range.
                    base.Maximum = Toolkit.Max(base.Value, this.strictMinimum, this.strictMaximum);
                    this.maximumHasBeenRelaxed = (base.Maximum != this.strictMaximum);
                    this.UpdateValidity();
                    this.UpdateToolTip();
                }
            }
        }

        public new decimal Minimum
        {
            get
            {
                return this.strictMinimum;
            }
            set
            {
                if (this.strictMinimum != value)
                {
                    this.strictMinimum = value;
                    // Keeps the base minimum low enough for the current value and strict maximum, so a
                    // maximum smaller than the new minimum still gives a usable range.
                    base.Minimum = Toolkit.Min(base.Value, this.strictMinimum, this.strictMaximum);
                    this.minimumHasBeenRelaxed = (base.Minimum != this.strictMinimum);
                    this.UpdateValidity();
                    this.UpdateToolTip();
                }
            }
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Gets the color used for alerting of an out-of-range value.
        /// </summary>
        /// <value>The color used for alerting of an out-of-range value.</value>
        public Color ErrorBackColor
        {
            get
            {
                return Color.Red;
            }
        }

        /// <summary>
        /// Gets the value stored in the up-down control, formatted to display the number of decimal places stored in the <see cref="DecimalPlaces"/> property.
        /// </summary>
        public new decimal Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                this.UpdateValue(value);
            }
        }

        /// <summary>
        /// Recomputes the relaxed flags after edits or spins, because these change base.Value
        /// without going through the Value setter.
        /// </summary>
        private void TolerantUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.UpdateValue(this.Value);
        }

        private void UpdateValidity()
        {
            if (this.minimumHasBeenRelaxed || this.maximumHasBeenRelaxed)
            {
                this.Valid = false;
                this.BackColor = ErrorBackColor;
            }
            else
            {
                this.Valid = true;
                this.BackColor = System.Drawing.Color.White;
            }
        }

        void TolerantUpDown_Leave(object sender, EventArgs e)
        {
            // An emptied text box is refilled with the current value when focus leaves, so the box
            // never stays blank.
            if (string.IsNullOrEmpty(this.Text))
            {
                this.Text = this.Value.ToString();
            }
        }
        private void OnValidityChanged()
        {
            if (this.ValidityChanged != null)
            {
                this.ValidityChanged(this, EventArgs.Empty);
            }
        }


        void TolerantUpDown_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.enteredWithMouse)
            {
                this.Select(0, this.Text.Length);
                this.enteredWithMouse = false;
            }
        }

        /// <summary>
        /// On keyboard focus the text is selected at once. On mouse focus the selection waits for
        /// the click, because the click would otherwise reset the caret.
        /// </summary>
        void TolerantUpDown_Enter(object sender, EventArgs e)
        {
            if (Control.MouseButtons != MouseButtons.None)
            {
                this.enteredWithMouse = true;
            }
            else
            {
                this.enteredWithMouse = false;
                this.Select(0, this.Text.Length);
            }
        }

        /// <summary>
        /// Gets or sets the number of decimal places to display in the up-down control.
        /// </summary>
        public new int DecimalPlaces
        {
            get
            {
                return base.DecimalPlaces;
            }
            set
            {
                base.DecimalPlaces = value;
                // One step changes the last shown digit. Example: 2 decimal places give an
                // increment of 0.01.
                this.Increment = (decimal)(Math.Pow(10, -value));
            }
        }

        /// <summary>
        /// Gets or sets the value to increment or decrement the up-down control when
        /// the up or down buttons are clicked.
        /// </summary>
        public new decimal Increment
        {
            get
            {
                return base.Increment;
            }
            set
            {
                base.Increment = value;
                this.UpdateAccelerations();
            }
        }

        /// <summary>
        /// When a spin button is held, each power of ten strictly between the increment and the
        /// largest bound takes over after 2 seconds. Example: increment 1 and max 10000 add steps
        /// 10, 100 and 1000. A zero range adds none.
        /// </summary>
        private void UpdateAccelerations()
        {
            this.Accelerations.Clear();

            decimal max = Math.Max(Math.Abs(this.Minimum), Math.Abs(this.Maximum));
            if (max <= 0)
            {
                return;
            }

            double increment = Math.Ceiling(Math.Log10((double)this.Increment));
            double limit = Math.Floor(Math.Log10((double)max));

            for (int i = (int)increment + 1; i < (int)limit; i++)
            {
                decimal value = 1 * (decimal)(Math.Pow(10, i));
                NumericUpDownAcceleration acceleration = new NumericUpDownAcceleration(2, value);
                this.Accelerations.Add(acceleration);
            }
        }

        public ToolTip ToolTipManager
        {
            get
            {
                return this.tooltipManager;
            }
            set
            {
                this.tooltipManager = value;
                this.UpdateToolTip();
            }
        }
    }
}
