using System;
using System.Windows.Forms;
using System.Threading;

using DrareNo;

namespace DrareNo.SETLINE2
{
  /// <summary>
  /// A TextControl enabled with String only.
  /// </summary>
  public class StringControl : TextControl
  {
    private InteractiveString interactiveString;

    public StringControl() : this( (string)null) {}

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Only labels created through this constructor keep one text per language. A control built
    /// around an existing InteractiveString keeps translations off.
    /// </summary>
    public StringControl(string text) : base( new InteractiveString(null, "Label", false, null))
    {
      this.translationsEnabled = true;
      this.interactiveString = (InteractiveString)this.interactiveProperty;
      this.interactiveString.Update(text);
    } // StringControl

    public StringControl( InteractiveString s) : base( s)
    {
      this.interactiveString = s;
    }

        /// <summary>
        /// The InteractiveString assigned.
        /// </summary>
        public override InteractiveProperty Property
    {
      internal set
      {
        // The value must be an InteractiveString, because this cast throws otherwise.
        this.interactiveString = (InteractiveString)value;
        base.Property = value;
      }
    }

    /// <summary>
    /// The text displayed.
    /// </summary>
    /// <value></value>
    public override string Text
    {
      get
      {
        // Never null: Mono cannot create the window of a control whose text is null.
        return this.interactiveString.Value ?? string.Empty;
      }
      set
      {
        // The write runs on the calling thread, so quick assignments complete in order.
        this.ChangeValue( value);
      }
    }

    private void ChangeValue( object value)
    {
      try
      {
        this.interactiveString.Write( (string)value);
      }
      catch (Exception ex)
      {
        // Failures are shown to the user here.
        MessageBox.Show( ex.Message, this.interactiveString.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error); 
      }
    }

    /// <summary>
    /// Show the String specific editor which allows to update translations.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected override void ShowFacadeEditor(object sender, EventArgs e)
    {
      using ( StringDialog dlg = new StringDialog( this))
      {
        dlg.ShowDialog();
      }
    }

    /// <summary>
    /// Changing the value opens the same dialog as the editor, so translations can be edited from
    /// either entry point.
    /// </summary>
    protected override void ChangeFacadeValue(object sender, EventArgs e)
    {
      using (StringDialog dlg = new StringDialog( this))
      {
        dlg.ShowDialog();
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Dummy, only for Windows Form Designer.
    /// </summary>
    private void InitializeComponent()
    {
    }

  } // StringControl
}
