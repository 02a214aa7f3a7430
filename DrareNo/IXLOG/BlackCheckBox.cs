/*
 * Makes a check box look like a dark push button by swapping its background image. It shows the
 * pressed image while the mouse is down, then the image matching Checked after every mouse release
 * and every change of Checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.IXLOG
{
    /// <summary>
    /// Check box drawn as a flat dark push button, like BlackRadioButton: while checked it keeps
    /// the pressed image.
    /// </summary>
    public class BlackCheckBox : CheckBox
    {
        public BlackCheckBox()
        {
            Appearance = Appearance.Button;
            AutoSize = false;
            BlackButton.ApplyStyling(this, Color.Black,
                BlackButton.Brighter(BlackButton.Brighter(Color.Black)), BlackButton.Brighter(Color.Black));

            // Mouse down shows the pressed image at once. Mouse up and each Checked change settle
            // it to the image for the current state.
            MouseDown += new MouseEventHandler(BlackCheckBox_MouseDown);
            MouseUp += new MouseEventHandler(BlackCheckBox_CheckedChanged);
            CheckedChanged += new EventHandler(BlackCheckBox_CheckedChanged);
        }

        void BlackCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            BackgroundImage = Checked ? ToolkitResources.BlackButton : ToolkitResources.BlackButtonUpsideDown;
        }

        void BlackCheckBox_MouseDown(object sender, MouseEventArgs e)
        {
            BackgroundImage = ToolkitResources.BlackButton;
        }
    }
}
