/*
 * Restyles a button as a flat black control whose stretched background image swaps on press and
 * release, and lets it be paired with a companion button. ApplyStyling holds the shared look and
 * is also used by BlackRadioButton. The hiding properties below swallow assignments so that look
 * stays fixed. Enslave joins a companion edge to edge, forwards hover to it, and ties its
 * visibility and ribbon position to this button.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;

namespace DrareNo
{
    public class BlackButton : Button
    {
        /// <summary>
        /// Adds 40 to each colour channel, capped at 255, and keeps alpha: black (0,0,0) becomes
        /// (40,40,40), twice gives (80,80,80), and (250,10,0) becomes (255,50,40).
        /// </summary>
        public static Color Brighter(Color src)
        {
            byte a = src.A;
            int ir = src.R + 40; int ig = src.G + 40; int ib = src.B + 40;
            Color ret = Color.FromArgb(a, (byte)Math.Min(255, ir), (byte)Math.Min(255, ig), (byte)Math.Min(255, ib));

            return ret;
        }

        readonly Color BACK_COLOR = Color.Black;

        readonly Color CHECKED_BACK_COLOR = Brighter(Color.Black);

        readonly Color MOUSE_OVER_BACK_COLOR =
            Brighter(Brighter(Color.Black));

        BlackButton slaveButton = null;

        public BlackButton()
        {
            InitComponent();
        }

        /// <summary>
        /// These hiding properties ignore writes made through a BlackButton reference. Code that
        /// must change them goes through base or a ButtonBase reference, as ApplyStyling does.
        /// </summary>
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

        public new FlatStyle FlatStyle
        {
            get { return base.FlatStyle; }
            set { }
        }

        public new Color ForeColor
        {
            get { return base.ForeColor; }
            set { }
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

        internal static void ApplyStyling(ButtonBase bb, Color normal, Color mouseOver, Color check)
        {
            bb.FlatStyle = FlatStyle.Flat;

            // The border takes the normal back colour, and pressing shows the hover colour.
            bb.FlatAppearance.BorderColor = normal;
            bb.FlatAppearance.BorderSize = 2;

            bb.FlatAppearance.MouseOverBackColor = mouseOver;
            bb.FlatAppearance.MouseDownBackColor = mouseOver;
            bb.FlatAppearance.CheckedBackColor = check;

            bb.UseVisualStyleBackColor = false;
            bb.BackColor = normal;

            bb.BackgroundImage = ToolkitResources.BlackButtonUpsideDown;
            bb.BackgroundImageLayout = ImageLayout.Stretch;

            bb.ForeColor = Color.White;
        }

        void InitComponent()
        {
            ApplyStyling(this, BACK_COLOR, MOUSE_OVER_BACK_COLOR, CHECKED_BACK_COLOR);

            this.MouseDown += new MouseEventHandler(BlackButton_MouseDown);
            this.MouseUp += new MouseEventHandler(BlackButton_MouseUp);
        }

        void BlackButton_MouseUp(object sender, MouseEventArgs e)
        {
            base.BackgroundImage = ToolkitResources.BlackButtonUpsideDown;
        }

        void BlackButton_MouseDown(object sender, MouseEventArgs e)
        {
            base.BackgroundImage = ToolkitResources.BlackButton;
        }

        /// <summary>
        /// These public wrappers let a paired button raise this button's protected MouseEnter and
        /// MouseLeave.
        /// </summary>
        public void OnMouseEnter()
        {
            this.OnMouseEnter(EventArgs.Empty);
        }

        public void OnMouseLeave()
        {
            this.OnMouseLeave(EventArgs.Empty);
        }

        public void Enslave(BlackButton bb)
        {
            // Only one companion is allowed per button, so a second call throws.
            if (slaveButton != null)
                throw new Exception();
            slaveButton = bb;

            // Zeroing this button's right margin and the companion's left margin puts the two side
            // by side with no gap.
            Margin = new Padding(Margin.Left, Margin.Top, 0, Margin.Bottom);
            slaveButton.Margin = new Padding(0, slaveButton.Margin.Top,
                                             slaveButton.Margin.Right,
                                             slaveButton.Margin.Bottom);

            slaveButton.Width = 0;

            VisibleChanged += new EventHandler(BlackButton_VisibleChanged);
            MouseEnter += new EventHandler(BlackButton_MouseEnter);
            MouseLeave += new EventHandler(BlackButton_MouseLeave);

            // Called once directly so the companion's visibility and position match this button's
            // state at pairing time.
            BlackButton_VisibleChanged(null, EventArgs.Empty);
        }

        void BlackButton_MouseLeave(object sender, EventArgs e)
        {
            if (slaveButton != null) slaveButton.OnMouseLeave();
        }

        void BlackButton_MouseEnter(object sender, EventArgs e)
        {
            if (slaveButton != null) slaveButton.OnMouseEnter();
        }

        void BlackButton_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                slaveButton.Visible = true;
                // Every Ribbon ancestor, not only the nearest, is asked to place the companion
                // after this button.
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
