/*
 * Draws a radio button as a flat push button with BlackButton's black styling and press images,
 * and turns its base colour to an alarm or warning colour on demand. The three colour fields are
 * derived from one base colour and pushed into FlatAppearance and the back colour. Alarm takes
 * priority over warning. The background image follows Checked, so a selected button keeps its
 * pressed image, and Enslave pairs a BlackButton companion as BlackButton does.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo
{
    public class BlackRadioButton : RadioButton
    {

        /// <summary>
        /// This is the base colour. CHECKED_BACK_COLOR and MOUSE_OVER_BACK_COLOR are one and two
        /// Brighter steps above it, and SetBackColor(Color) sets all three together.
        /// </summary>
        Color BACK_COLOR;

        Color CHECKED_BACK_COLOR;

        Color MOUSE_OVER_BACK_COLOR;

        bool alarmIsSet = false;

        bool warningIsSet = false;

        readonly Color alarmColor = Color.DarkRed;

        readonly Color warningColor = Color.DarkRed;

        BlackButton slaveButton = null;

        public BlackRadioButton()
        {
            // Must run before InitComponent, which passes these fields to ApplyStyling; otherwise
            // they would still hold the default empty Color.
            SetBackColor(Color.Black);
            InitComponent();
        }

        public bool DoubleClickEnabled
        {
            // Reads only StandardDoubleClick, but the setter turns StandardClick and
            // StandardDoubleClick on or off together.
            get
            { return this.GetStyle(ControlStyles.StandardDoubleClick); }
            set
            { this.SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, value); }
        }
        void SetBackColor(Color c)
        {
            // Only stores the colours and repaints. Nothing reaches FlatAppearance or the back
            // colour until the parameterless overload copies them there.
            BACK_COLOR = c;
            CHECKED_BACK_COLOR = BlackButton.Brighter(c);
            MOUSE_OVER_BACK_COLOR =
            BlackButton.Brighter(BlackButton.Brighter(c));
            this.Invalidate();
        }

        public new Appearance Appearance
        {
            get { return base.Appearance; }
            set { }
        }

        public new bool AutoSize
        {
            get { return base.AutoSize; }
            set { }
        }

        public new FlatStyle FlatStyle
        {
            get { return base.FlatStyle; }
            set { }
        }

        public new bool UseVisualStyleBackColor
        {
            get { return base.UseVisualStyleBackColor; }
            set { }
        }

        public new Color BackColor
        {
            get { return base.BackColor; }
            set { }
        }

        public bool AlarmState
        {
            get { return alarmIsSet; }
            set
            {
                // Writing the current value does nothing, and a change recomputes the colours from
                // both flags.
                if (alarmIsSet != value)
                {
                    alarmIsSet = value; SetBackColor();
                }
            }
        }

        public bool WarningState
        {
            get { return warningIsSet; }
            set
            {
                if (warningIsSet != value)
                {
                    warningIsSet = value;
                    SetBackColor();
                }
            }
        }

        void SetBackColor()
        {
            Color bc = Color.Black;
            // Alarm is checked first, so with both flags set the alarm colour wins. With neither
            // set, the colour returns to black.
            if (alarmIsSet)
            {
                bc = alarmColor;
            }
            else if (warningIsSet)
            {
                bc = warningColor;
            }
            SetBackColor(bc);

            FlatAppearance.MouseOverBackColor = MOUSE_OVER_BACK_COLOR;
            FlatAppearance.MouseDownBackColor = MOUSE_OVER_BACK_COLOR;
            FlatAppearance.CheckedBackColor = CHECKED_BACK_COLOR;

            // Goes through base because the hiding BackColor property ignores writes.
            base.BackColor = BACK_COLOR;
        }

        public new Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { }
        }

        public new ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { }
        }

        void InitComponent()
        {
            // Appearance.Button makes the radio button render as a push button, and AutoSize is
            // off so layout or code sets its size.
            base.Appearance = Appearance.Button;
            base.AutoSize = false;

            BlackButton.ApplyStyling(this, BACK_COLOR, MOUSE_OVER_BACK_COLOR, CHECKED_BACK_COLOR);

            this.MouseDown += new MouseEventHandler(BlackRadioButton_MouseDown);
            this.MouseUp += new MouseEventHandler(BlackRadioButton_MouseUp);

            CheckedChanged += new EventHandler(BlackRadioButton_CheckedChanged);

        }

        void BlackRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Checked shows the pressed image and unchecked the raised one, so the selected button
            // of a group looks held down.
            if (Checked)
            {
                base.BackgroundImage = ToolkitResources.BlackButton;
            }
            else
            {
                base.BackgroundImage = ToolkitResources.BlackButtonUpsideDown;
            }
        }

        void BlackRadioButton_MouseUp(object sender, MouseEventArgs e)
        {
            // Release restores the image for the current Checked state rather than always the
            // raised one, unlike BlackButton.
            if (Checked)
                base.BackgroundImage = ToolkitResources.BlackButton;
            else
                base.BackgroundImage = ToolkitResources.BlackButtonUpsideDown;
        }

        void BlackRadioButton_MouseDown(object sender, MouseEventArgs e)
        {
            base.BackgroundImage = ToolkitResources.BlackButton;
        }

        /// <summary>
        /// Same companion pairing as BlackButton.Enslave: margins are joined, hover is forwarded,
        /// and a second call throws. The companion keeps its width: where a button's preferred
        /// size is its set size (Mono), the ribbon would lay a zero-width companion out unseen.
        /// </summary>
        public void Enslave(BlackButton bb)
        {
            if (slaveButton != null)
                throw new Exception();
            slaveButton = bb;

            Margin = new Padding(Margin.Left, Margin.Top, 0, Margin.Bottom);
            slaveButton.Margin = new Padding(0, slaveButton.Margin.Top,
                                             slaveButton.Margin.Right,
                                             slaveButton.Margin.Bottom);

            VisibleChanged += new EventHandler(BlackRadioButton_VisibleChanged);
            MouseEnter += new EventHandler(BlackRadioButton_MouseEnter);
            MouseLeave += new EventHandler(BlackRadioButton_MouseLeave);

            BlackRadioButton_VisibleChanged(null, EventArgs.Empty);
        }

        void BlackRadioButton_MouseLeave(object sender, EventArgs e)
        {
            if (slaveButton != null) slaveButton.OnMouseLeave();
        }

        void BlackRadioButton_MouseEnter(object sender, EventArgs e)
        {
            if (slaveButton != null) slaveButton.OnMouseEnter();
        }

        void BlackRadioButton_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                slaveButton.Visible = true;
                // As in BlackButton, each Ribbon ancestor is asked to move the companion after
                // this control.
                for (Control c = this.Parent; c != null; c = c.Parent)
                {
                    if (c is Ribbon)
                    {
                        Ribbon r = (Ribbon)c;
                        r.MoveAfter(this, slaveButton);
                    }
                }
            }
            else
            {
                slaveButton.Visible = false;
            }
        }
    }
}
