/*
 * Builds a resizable tool window that lists each given exception as one line, in list order, above
 * a single OK button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.IXLOG
{
    /// <summary>
    /// Lists, one line each, the errors met while looking for a connection or a device.
    /// </summary>
    public class ExceptionsBriefDialog : Form
    {
        public ExceptionsBriefDialog(List<Exception> exceptions)
        {
            ListBox list = new ListBox();
            list.Dock = DockStyle.Fill;
            list.HorizontalScrollbar = true;
            foreach (Exception e in exceptions)
            {
                // Only the short type name and message are shown, e.g. "IOException: Access
                // denied", with no inner exceptions or stack traces. An empty list gives an empty
                // box.
                list.Items.Add(e.GetType().Name + ": " + e.Message);
            }

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Dock = DockStyle.Bottom;

            Controls.Add(list);
            // The button is added after the list, so it is docked first and the filling list takes
            // only the space left above it.
            Controls.Add(ok);
            // OK is both the accept and the cancel button, so Enter and Escape each close the
            // dialog with OK.
            AcceptButton = ok;
            CancelButton = ok;
            Text = Application.ProductName;
            ClientSize = new Size(500, 200);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }
    }
}
