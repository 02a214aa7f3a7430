using System;
using System.Windows.Forms;

namespace DrareNo
{
    /// <summary>
    /// A separator is a check box which shows [+] or [-] fpr "unfolded"/"folded" separators.
    /// Separators should have constant width and height so that text can be replaced and moved in the graphic interface properly.
    /// </summary>
    public class Separator : CheckBox
    {
        #region "Accessors/Mutators"
        /// <summary>
        /// Change the caption of the checkbox. The check state will overwrite first four characters with [+] or [-].
        /// </summary>
        public override string Text
        {
            get
            {
                // The returned text includes the "[+] " or "[-] " prefix.
                return base.Text;
            }

            set
            {
                SetText(value);
            }
        }

        #endregion

        #region "Construction"

        // Constructor
        public Separator()
        {
            // Button appearance makes the check box look like a flat header bar rather than a tick
            // box.
            this.Appearance = Appearance.Button;
            this.FlatStyle = FlatStyle.Flat;
            this.CheckedChanged += new EventHandler(Separator_CheckedChanged);

            // set the initial check state to generate the +/- label
            this.Checked = true;
        }

        // Update the label and the border size of the check box
        private void Separator_CheckedChanged(object sender, EventArgs e)
        {
            // Reapplies the prefix because it depends on the new check state.
            SetText(base.Text);
            
            if (this.Checked)
            {
                // Checked (unfolded) shows no border; unchecked (folded) shows a one-pixel border.
                this.FlatAppearance.BorderSize = 0;
            }
            else
            {
                this.FlatAppearance.BorderSize = 1;
            }
        }
        #endregion

        #region "Private utilities"

        // Prefix the caption with [-] when checked, [+] otherwise,
        // replacing any prefix already present.
        private void SetText(string s)
        {
            // A null caption throws here.
            if (s.StartsWith("[+] ") || s.StartsWith("[-] "))
            {
                // cut off the first four characters
                s = s.Substring(4);
            }

            if (this.Checked)
            {
                base.Text = "[-] " + s;
            }
            else
            {
                base.Text = "[+] " + s;
            }
        }
        #endregion
    }

}
