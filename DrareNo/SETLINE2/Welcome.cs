/*
 * A single-instance start-page activity loads the list of recently used workspaces once and hands
 * it to its UI. It saves and restores nothing, never blocks closing, switching or removal, and
 * releases nothing on Dispose.
 */
using System.Drawing.Drawing2D;
using System.Runtime.Remoting;
using System.Windows.Forms;
using DrareNo;
using System.Xml;
using System.Xml.Serialization;
using System.IO;


namespace DrareNo.SETLINE2
{
	public class Welcome : Activity
	{
		public const string ACTIVITY_NAME = "welcome";

		private readonly WelcomeUI welcomeUI;
		
		readonly string[] mruw;
		
		public Welcome()
		{
			// Read only once here. Workspaces used later in the session appear only in a new
			// Welcome instance.
			mruw = MainWindow.ReadMostRecentlyUsedWorkspaces();
			
			welcomeUI = new WelcomeUI(this);
		}
		
		public string[] MostRecentlyUsedWorkspaces
		{
			get { return mruw; }
		}

		protected override void WriteXML(string dstFile, StreamWriter output)
		{
			
		}

		protected override void ReadXML(string srcFile, XmlReader input)
		{
			
		}
		
		public override Control ActivityUI
		{
			get { return welcomeUI; }
		}

		public override string BaseTitle
		{
			get { return "Welcome"; }
		}
		
		protected override string XmlTagName
		{
			get { return Welcome.ACTIVITY_NAME; }
		}

		public override string ActivityContext
		{
			get { return null; }
		}
		
		public override bool IsActivitySafeToClose
		{
			get { return true; }
		}
		
		public override bool IsActivitySafeToSwitch
		{
			get { return true; }
		}

		/// <summary>
		/// Only one welcome page may be open at a time.
		/// </summary>
		public override bool MultipleInstancesAllowed
		{
			get { return false; }
		}
		
		public override void Dispose()
		{
			
		}
		
		public override bool RemoveFromActivity(object[] objects, bool vetoable)
		{
			return true;
		}
		
		public override bool TiedToAnObject
		{
			get { return false; }
		}
	}
}
