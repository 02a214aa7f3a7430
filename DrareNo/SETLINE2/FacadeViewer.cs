using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Activity that displays a facade read from a file or from a device.
	/// </summary>
	public class FacadeViewer : Activity
	{
		public const string ACTIVITY_NAME = "facade_viewer";
        private readonly FacadeViewerUI facadeViewerUI;

		private string facadeFile = null;			// File specified at startup for direct file reading
		private InteractiveObject facadeDevice = null;// Device specified at startup for direct reading from device
		private string facadeName = null;

		/// <summary>
		/// Create an empty facade viewer activity - either you use FinalizeXML to read state from an XML file, or you call Renderer.Import() to stuff in a facade file
		/// </summary>
		public FacadeViewer()
		{
            this.facadeViewerUI = new FacadeViewerUI(this);
            this.facadeViewerUI.Renderer.Title = InstanceTitle;
            // This keeps the renderer's title in step with later renames. The line above only sets
            // the initial title.
            this.TitleChanged += this.ActivityTitleChanged;
		}

		/// <summary>
		/// Creates a new facade viewer activity from a facade file on disk
		/// </summary>
		/// <param name="path">File from which to load facade</param>
		public FacadeViewer(string path) : this()
		{
			// The source is kept so that WriteXML can save it and FinalizeXML can reload it.
			this.facadeFile = path;
			Renderer.Import(facadeFile);
		}

		/// <summary>
		/// Creates a new facade viewer activity from a selected facade on a device
		/// </summary>
		/// <param name="io">Device with facades</param>
		/// <param name="facadeName">Facade for this activity</param>
		public FacadeViewer(InteractiveObject io, string facadeName) : this()
		{
			// Both the device and facade name are kept so that the session can save them and
			// reload them later.
			this.facadeDevice = io;
			this.facadeName = facadeName;
			Renderer.Import(io, facadeName);
		}

		/// <summary>
		/// Listen for changes to the activity's title.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void ActivityTitleChanged(object sender, EventArgs args)
		{
			// Only subscribed on this activity's own TitleChanged, so the sender is always an
			// Activity.
			Activity a = (Activity)sender;
			this.facadeViewerUI.Renderer.Title = a.InstanceTitle;
		}
  

        /// <summary>
		/// Allows for rereading editor data from disk or device after initial instantiate
		/// </summary>
		public override void FinalizeXML()
		{
			// The file source wins over the device source. If ReadXML found neither, nothing is
			// imported, but the UI is still finalized below.
			if (facadeFile != null)
			{
				Renderer.Import(facadeFile);
			}
			else if (facadeDevice != null)
			{
				Renderer.Import(facadeDevice, facadeName);
			}
            this.facadeViewerUI.FinalizeXML();
		}

		/// <summary>
		/// Write this facade's State to XML
		/// </summary>
		/// <param name="dstFile"></param>
		/// <param name="output"></param>
		protected override void WriteXML(string dstFile, StreamWriter output)
		{
			if (facadeFile != null)
			{
				// The facade path is written relative to the session file's directory, so the
				// session and facade can move together.
				string XML = XMLToolkit.FileToXML(Path.GetDirectoryName(dstFile), facadeFile, "file");
				output.WriteLine(XML);
			}
			else if (facadeDevice != null)
			{
				// Only the device's display name is saved, because that is the key ReadXML looks
				// it up by on restore.
				string sXML = string.Format("<device name=\"{0}\" facade=\"{1}\" />", System.Security.SecurityElement.Escape(((PropertyStub)facadeDevice).DisplayName), System.Security.SecurityElement.Escape(facadeName));
				output.WriteLine(sXML);
			}
		}

		/// <summary>
		/// Read XML
		/// </summary>
		/// <param name="srcFile"></param>
		/// <param name="input"></param>
		protected override void ReadXML(string srcFile, XmlReader input)
		{
			// This only records the source. The import itself is deferred to FinalizeXML. Tags
			// other than "file" and "device" are ignored.
			switch (input.Name)
			{
				case "file":
					// The stored path is resolved against the session file's directory, mirroring
					// how WriteXML stored it.
					facadeFile = XMLToolkit.XMLToFile(Path.GetDirectoryName(srcFile), input);
					break;
				case "device":
					string devName = input.GetAttribute("name");
					// The device is matched by display name only, so a renamed or absent device
					// can leave this null, and FinalizeXML then loads nothing.
					facadeDevice = DeviceRegistry.FindDeviceByDisplayName(devName);
					facadeName = input.GetAttribute("facade");
					break;
			}
		}

		/// <summary>
		/// This tag name identifies this activity's element in the saved session.
		/// </summary>
		protected override string XmlTagName => ACTIVITY_NAME;

		/// <summary>
		/// R: FacadeViewerUI
		/// P/
		/// </summary>
		public override Control ActivityUI { get { return facadeViewerUI; } }

		/// <summary>
		/// R: "Facade"
		/// P/
		/// </summary>
		public override string BaseTitle { get { return "Facade"; } }

		/// <summary>
		/// R: true
		/// P/
		/// </summary>
		public override bool MultipleInstancesAllowed => true;

		/// <summary>
		/// R: null
		/// P/
		/// </summary>
		public override string ActivityContext { get { return null; } }

		/// <summary>
		/// R: true
		/// P/
		/// </summary>
		public override bool IsActivitySafeToClose { get { return true; } }

		/// <summary>
		/// R: true
		/// P/
		/// </summary>
		public override bool IsActivitySafeToSwitch { get { return true; } }

		/// <summary>
		///  Cause this activity to dispose itself. Does nothing.
		/// </summary>
		public override void Dispose()
		{
		}


		/// <summary>
		///  Remove objects from this activity.
		/// </summary>
		/// <param name="objects">The list of objects to potentially remove from the activity.</param>
		/// <param name="vetoable">If true, only asks whether the removal is permitted.</param>
		/// <returns>Always true.</returns>
		public override bool RemoveFromActivity(object[] objects, bool vetoable)
		{
			// This never vetoes or blocks removal, whether it is only asked or actually performed.
			if (vetoable)
            {
				// Always do that which is permitted
				return true;
            }
			else
            {
				// Always do that which is permitted
				return true;
            }
		}

		/// <summary>
		/// R: false
		/// P/
		/// </summary>
		public override bool TiedToAnObject { get { return false; } }

		/// <summary>
		/// Get the renderer for this activity
		/// </summary>
		public FacadeRenderer Renderer { get { return facadeViewerUI.Renderer; } }
	}
}
