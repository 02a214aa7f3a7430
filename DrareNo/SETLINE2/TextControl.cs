using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using Maf.Drawing.Drawing2D;
using DrareNo;
using System.Xml;
using System.IO;

namespace DrareNo.SETLINE2
{
  /// <summary>
  /// Text control is used as the display option for String & Digital Variables.
  /// </summary>
  public class TextControl : FacadeControl
  {
    protected Pen borderPen;
    protected Brush backgroundBrush;
    protected Brush foregroundBrush;

        /// <summary>
        /// Label text per user-interface language, keyed by the two-letter ISO name of the culture
        /// (e.g. "en"), with the text as the value.
        /// </summary>
        private readonly Hashtable translations = new Hashtable();
    protected bool translationsEnabled = false;

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Internal constructor of the class to be used from DeserializationConstructor.
    /// </summary>
    internal TextControl() : base()
    {
      this.Init();
    }

    /// <summary>
    /// Initializes the default canvas size.
    /// </summary>
    /// <param name="pw"></param>
    /// <param name="ph"></param>
    internal TextControl(int pw, int ph) : base(pw, ph)
    {
      this.Init();
    }

    /// <summary>
    /// Initializes the default canvas size then call FacadeControl to build the rest. 
    /// </summary>
    /// <param name="ip"></param>
    public TextControl(InteractiveProperty ip) : base(ip, 5 * FacadeControl.MINIMUM_SIZE, FacadeControl.MINIMUM_SIZE)
    {
      this.Init();
    }

    /// <summary>
    /// Default initialization. Creates the painting objects.
    /// </summary>
    private void Init()
    {
      InitializeComponent();      // WinForm stuff
      this.borderPen = new System.Drawing.Pen( System.Drawing.Color.Black);
      this.foregroundBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
      this.backgroundBrush = new System.Drawing.SolidBrush(System.Drawing.Color.White);                                                      
    }

    /// <summary>
    /// Because the control can be rotated, the font and font size must take that into account.
    /// </summary>
    /// <param name="g"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    protected virtual void OnPaint_DrawText(Graphics g, int width, int height)
    {
      int w = width - 1;
      int h = height - 1;
      string s = this.Text;
      using (Font fnt = FontToolkit.AppropriateFont(g, 5, 100, new Size(width, height), s, this.Font, out SizeF size))
      {
        // Centres the fitted text, e.g. width 100 and measured width 60 give x = 20.
        PointF pt = new PointF((width - size.Width) / 2, (height - size.Height) / 2);
        g.DrawString(s, fnt, this.foregroundBrush, pt);
      }
    }

    protected virtual void Draw_Style0(Graphics g, int width, int height)
    {
      int w = width - 1;
      int h = height - 1;
      // Editable controls get a white-to-blue gradient and read-only ones plain white, so the look
      // shows whether the value can be changed.
      if (!this.IsReadOnly)
      {
        this.backgroundBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0, 0), new Point(w, h), Color.White, Color.FromArgb(173, 207, 228));
      }
      else
      {
        this.backgroundBrush = new SolidBrush(Color.White);
      }
      // Only the left corners are rounded, with a radius of a third of the shorter side using
      // integer division, e.g. w = 149 and h = 29 give 9.
      RoundedRectangle frame = new RoundedRectangle(0, 0, w, h,
          Maf.Drawing.Drawing2D.RoundedCorner.BottomLeft | Maf.Drawing.Drawing2D.RoundedCorner.TopLeft,
           Math.Min(w, h) / 3);
      System.Drawing.Drawing2D.GraphicsPath path = frame.ToGraphicsPath();
      g.FillPath(this.backgroundBrush, path);
      g.DrawPath(this.borderPen, path);
      OnPaint_DrawText(g, width, height);
    }

    protected override Orientations OrientationForVerticalPainting { get => Orientations.FIXED_90; }

    protected override void Draw(Graphics g, int width, int height)
    {
      // Style 0 and any style index outside the available range both draw as a tag. Other valid
      // styles draw nothing here.
      if (this.Style == 0 || !(this.Style < this.StylesCount))
      {
        this.Draw_Style0(g, width, height);
      }
    }


    /// <summary>
    /// Show a user friendly name for the different style available. Style 0 is default.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public override string GetStyleName(int index)
    {
      switch (index)
      {
        case 0:
          return "Tag";
        default:
          return base.GetStyleName(index);
      }
    }

    /// <summary>
    /// Simply ask to repaint itself when value changes.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    protected override void PropertyValueUpdated(object sender, EventArgs args)
    {
      base.PropertyValueUpdated(sender, args);
      this.Invalidate();
    }


    /// <summary>
    /// Make sure to save the text.
    /// </summary>
    /// <param name="dstFile"></param>
    /// <param name="output"></param>
    /// <param name="stripDeviceInfo"></param>
    protected override void XMLTags(string dstFile, StreamWriter output, bool stripDeviceInfo)
    {
      base.XMLTags(dstFile, output, stripDeviceInfo);
      // Text is stored only for unbound labels, because a control bound to a device gets its value
      // from that device.
      if((this.interactiveProperty == null) || (this.interactiveProperty.Device == null))
      {
        this.WriteText(output);
      }
    }

    protected virtual void WriteText(StreamWriter output)
    {
      if (!this.translationsEnabled)
      {
        var s = string.Format("<value>{0}</value>", System.Security.SecurityElement.Escape(this.Text));
        output.WriteLine(s);
      }
      else
      {
        // The current language entry is overwritten with the displayed text first, so an edit made
        // in this language is saved while the other languages keep their stored text.
        this.translations[Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName] = this.Text;
        foreach (string key in this.translations.Keys)
        {
          string t = (string)this.translations[key];
          if (key == Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
          {
            t = Text;
          }
          // Both the text and the language key are escaped, so markup characters cannot break the
          // layout file.
          var s = string.Format("<value lang=\"{1}\">{0}</value>", System.Security.SecurityElement.Escape(t), System.Security.SecurityElement.Escape(key));
          output.WriteLine(s);
        }
      }
    }

        /// <summary>
        /// Holds the text read from the file until FinalizeXML applies it after the whole element
        /// has been read.
        /// </summary>
        private string _jit_control_value_;

        /// <summary>
        /// Retrieve the text control specific data.
        /// </summary>
        /// <param name="srcFile"></param>
        /// <param name="input"></param>
        protected override void XMLTag(string srcFile, XmlReader input)
    {
      if (input.Name == "value")
      {
        if (!this.translationsEnabled)
        {
          this._jit_control_value_ = input.ReadString();
        }
        else
        {
          
          var lang = input.GetAttribute("lang");
          var txt = input.ReadString();
          CultureInfo ci;
          // A value without a lang attribute is treated as text in the default culture.
          if (string.IsNullOrEmpty(lang))
          {
            ci = MainWindow.DefaultCulture;
          }
          else
          {
            // An unknown culture name makes the CultureInfo constructor throw. "en-US" and "en"
            // share the key "en", so the later entry wins.
            ci = new CultureInfo(lang);
          }
          this.translations[ci.TwoLetterISOLanguageName] = txt;
        }
      }
      else
      {
        base.XMLTag(srcFile, input);
      }
    }

    /// <summary>
    /// Once done reading, make sure to update the display.
    /// </summary>
    public override  void FinalizeXML()
    {
      base.FinalizeXML();
      if (this.translationsEnabled)
      {
        // Fallback order is the current UI language, then the default culture, then the first
        // entry the Hashtable enumerates, whose order is not defined.
        if (this.translations[Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName] != null)
        {
          this._jit_control_value_ = (string)this.translations[Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName];
        }
        else if (this.translations[MainWindow.DefaultCulture.TwoLetterISOLanguageName] != null)
        {
          this._jit_control_value_ = (string)this.translations[MainWindow.DefaultCulture.TwoLetterISOLanguageName];
        }
        else
        {
          if (this.translations.Count > 0)
          {
            foreach (string s in this.translations.Values)
            {
              this._jit_control_value_ = s;
              break;
            }
          }
        }
      }
      // If nothing was read, the value is still null when it is assigned here.
      if ((this.interactiveProperty == null) || (this.interactiveProperty.Device == null))
      {
        this.Text = this._jit_control_value_;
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
  }
}
