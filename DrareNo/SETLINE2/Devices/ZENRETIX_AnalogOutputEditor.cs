/*
 * Edits one analog output through a Windows Forms UI that is built on the first ActivityUI read
 * and reused afterwards. Closing or switching away is allowed when no UI exists yet, and otherwise
 * follows whether the UI reports itself synchronized. Dispose releases the UI so a later read
 * builds a new one.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace DrareNo.SETLINE2.Devices
{
	public class ZENRETIX_AnalogOutputEditor : Activity
	{
		private readonly ZENRETIX_AnalogOutput analogOutput;
		private ZENRETIX_AnalogOutputEditorUI aoEditUI = null;

		public static readonly String ACTIVITY_NAME = "zenretix_ao_edit";

		/// <summary>
		/// BaseTitle fills {0} with the output's ID, e.g. ID 3 gives "Analog output 3 editor".
		/// </summary>
		public static readonly String BASE_TITLE = "Analog output {0} editor";

		public ZENRETIX_AnalogOutputEditor(ZENRETIX_AnalogOutput ao)
		{
			this.analogOutput = ao;
		}

		protected override void WriteXML(string dstFile, StreamWriter output)
		{
		}

		protected override void ReadXML(string srcFile, XmlReader input)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override Control ActivityUI
		{
			get
			{
				// Locking on this makes concurrent first readers share one UI instance instead of
				// each creating their own.
				lock (this)
				{
					if (aoEditUI == null)
					{
						aoEditUI = new ZENRETIX_AnalogOutputEditorUI(this, analogOutput);
					}
					return aoEditUI;
				}
			}
		}

		internal ZENRETIX_AnalogOutput AnalogOutput
		{
			get
			{
				return analogOutput;
			}
		}

		public override string BaseTitle
		{
			get
			{
				return String.Format(BASE_TITLE, analogOutput.ID);
			}
		}

		/// <summary>
		/// Returning false marks this activity as not persisted to XML.
		/// </summary>
		public override Boolean XMLSupported
		{
			get
			{
				return false;
			}
		}

		protected override string XmlTagName
		{
			get
			{
				return ACTIVITY_NAME;
			}
		}

		public override string ActivityContext
		{
			get { return analogOutput.DisplayName; }
		}

		public override bool IsActivitySafeToClose
		{
			get
			{
				if (aoEditUI == null)
				{
					return true;
				}
				// Once a UI exists, the answer follows its Synchronized flag.
				return aoEditUI.Synchronized;
			}
		}

		public override bool IsActivitySafeToSwitch
		{
			get
			{
				if (aoEditUI == null)
				{
					return true;
				}
				return aoEditUI.Synchronized;
			}
		}

		public override bool MultipleInstancesAllowed
		{
			get { return false; }
		}

		public override bool TiedToAnObject
		{
			get { return true; }
		}

		public override void Dispose()
		{
			System.Console.Out.WriteLine("Dispose of " + this.InstanceTitle);
			// Clearing the field makes the safe-to-close and safe-to-switch checks return true
			// again, and a later ActivityUI read creates a fresh UI.
			if (aoEditUI != null)
			{
				aoEditUI.Dispose();
				aoEditUI = null;
			}
		}

		public override bool RemoveFromActivity(object[] objects, Boolean vetoable)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
