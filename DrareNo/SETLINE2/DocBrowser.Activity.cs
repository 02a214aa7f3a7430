/*
 * Hosts an activity's UI in a tab page and keeps the tab title in step with the activity's
 * instance title. It also defines a single-instance document-browser activity. That activity
 * remembers one document path, shows it in its UI, names itself after the file, and saves and
 * restores the path as a "document" XML element resolved against the workspace file's directory.
 */
using System;
using System.Windows.Forms;


using System.Web;
using System.Diagnostics;

using System.IO;
using System.Xml;


namespace DrareNo.SETLINE2 
{
	public class ActivityTab : System.Windows.Forms.TabPage 
	{
		private readonly Activity activity;
		
		public ActivityTab(Activity a)
		{
			activity = a;
			
			// The activity's control fills the whole tab.
			this.Controls.Add(a.ActivityUI);
			a.ActivityUI.Dock = System.Windows.Forms.DockStyle.Fill;
		}
		
		public Activity Activity 
		{
			get { return activity; }
		}
		
		public override string Text 
		{
			get 
			{
				// While an activity is attached, the title is read from and written to the
				// activity's InstanceTitle. The base text is kept as well.
				if (activity != null) return activity.InstanceTitle;
				return base.Text;
			}
			set 
			{
				if (activity != null) activity.InstanceTitle = value;
				base.Text = value;
			}
		}
	}
	
			
	#region DocBrowser
	
	public class DocBrowser : Activity
	{
		public const string ACTIVITY_NAME = "doc_browser";
		private readonly DocBrowserUI docBrowserUI;
		private string docPath = null;
		
		public DocBrowser()
		{
			docBrowserUI = new DocBrowserUI(this);
		}
		
		public DocBrowser(string path)
			: this()
		{
			File = path;
		}
		
		/// <summary>
		/// Returns the part after the last slash or backslash, so "C:\docs\guide.pdf" gives
		/// "guide.pdf". A string with no separator is returned whole.
		/// </summary>
		private string DocName(string url)
		{
            int lastPart = url.LastIndexOfAny(new char[] {'\\', '/'});
            if (lastPart == -1) return url;
            return url.Substring(lastPart + 1);
		}
		
		/// <summary>
		/// Write-only. Setting it updates the stored path, the UI and the tab title together.
		/// </summary>
		public string File 
		{
			set 
			{
				docPath = value;
                docBrowserUI.File = value;
                InstanceTitle = DocName(value);
			}
		}
		
		#region Legacy device handling
		
        protected override void WriteXML(string dstFile, StreamWriter output)
        {
            string dir = Path.GetDirectoryName(dstFile);
            // The directory of the saved file is passed in so the path can be written against it.
            string xmlELEMENT = XMLToolkit.FileToXML(dir, docPath, "document");
			output.WriteLine(xmlELEMENT);
        }

        protected override void ReadXML(string srcFile, XmlReader input)
        {
            // Only "document" elements are read. Any other element is ignored.
            switch (input.Name) {
                case "document":
                    {
                        string dir = Path.GetDirectoryName(srcFile);
                        string path = XMLToolkit.XMLToFile(dir, input);
                        File = path;
                        break;
                    }
            }
        }
		#endregion
		
        public override System.Windows.Forms.Control ActivityUI
        {
            get { return docBrowserUI; }
        }

        public override string BaseTitle
        {
            get { return "Browser"; }
        }

        protected override string XmlTagName
        {
            get { return ACTIVITY_NAME; }
        }

        public override string ActivityContext
        {
            // The context is the document path, which stays null until File is set.
            get { return docPath; }
        }

        public override bool IsActivitySafeToClose
        {
            get { return true; }
        }

        public override bool IsActivitySafeToSwitch
        {
            get { return true; }
        }

        public override bool MultipleInstancesAllowed
        {
            get { return false; }
        }

        public override bool TiedToAnObject
        {
            get { return false; }
        }

        public override void Dispose()
        {
        }

        public override bool RemoveFromActivity(object[] objects, bool vetoable)
        {
			// Never vetoes removal, because this activity holds no device.
			return true;
        }
	}
	#endregion
}
