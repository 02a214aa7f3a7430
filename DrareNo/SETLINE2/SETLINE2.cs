/*
 * Tree nodes wrap an activity, a property stub or a folder of a given content type for a tree
 * view, and a parser turns command-line arguments into a workspace path and an optional brand. The
 * image keys name entries that the tree's image list has to supply. The parser walks the array
 * once, and each step consumes one or two entries.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	public class ActivityNode : TreeNode
	{
		readonly Activity activity;
		
		public ActivityNode(Activity a)
		{
			this.activity = a;
			
			this.Text = a.InstanceTitle;
			this.ImageKey = "testDeviceNode";
			this.SelectedImageKey = "testDeviceNode";
		}
		
		/// <summary>
		/// Handler for a title-change event. It ignores any sender other than its own activity, so
		/// title changes raised by other activities leave this label untouched.
		/// </summary>
		public void OnActivityTitleChanged(object sender, EventArgs args)
		{
			if(sender == activity)
				this.Text = activity.InstanceTitle;
		}
		
		#region Object properties (public)
		
		public Activity Activity
		{
			get { return activity; }
		}

		#endregion
	}
	
	public class PropertyNode : TreeNode
	{
		readonly PropertyStub propertyStub;
		
		public PropertyNode(PropertyStub ps)
		{
			this.propertyStub = ps;
			
			this.Text = ps.DisplayName;
		}
		
		#region Object properties (public)
		public PropertyStub Properties
		{
			get { return propertyStub; }
		}
		#endregion
	}
	
	public class FolderNode : TreeNode
	{
		readonly Type contentType;
		
		public FolderNode(Type t)
		{
			contentType = t;
			
			this.ImageKey = "folderNode";
			this.SelectedImageKey = "folderNode";
		}
		
		public Type ContentType
		{
			get { return contentType; }
		}
	}

	/// <summary>
	/// Arguments given by the command line of the OS.
	/// </summary>
	public class CommandLineArguments
	{
		public CommandLineArguments()
			: this(null)
		{
		}

		string workspaceFilePath = null;
		string brand = null;
		bool hasWorkspaceActivity = true;
		string culture = null;

		/// <summary>
		/// Analyzes the content of the given string array. 
		/// </summary>
		/// <param name="args"></param>
		public CommandLineArguments(string[] args)
		{
			if(args == null)
				return;

			// There is no increment here because AnalyzeArguments returns the next unread index,
			// which is always past the one passed in. For {"-brand", "x", "ws.xml"} the index goes
			// 0, 2, 3.
			for (int i = 0; i < args.Length; )
			{
				i = AnalyzeArguments(i, args);
			}
		}

		/// <summary>
		/// The value is kept only when it matches the single accepted brand name, ignoring case.
		/// Any other value clears a brand set earlier.
		/// </summary>
		void AnalyzeBrand(string arg)
		{
			if(string.Compare(arg, "thermoest", true) == 0)
			{
				this.brand = arg;
			}
			else
				this.brand = null;
		}

		/// <summary>
		/// Any entry other than "-brand" is taken as the workspace path, so when there are several,
		/// the last one wins. A trailing "-brand" with no value only consumes itself.
		/// </summary>
		int AnalyzeArguments(int index, string[] args)
		{
			if(index < 0 || index >= args.Length)
				return args.Length;

			if(string.Compare(args[index], "-brand", true) == 0
				)
			{
				index++;
				if(index < args.Length)
				{
					AnalyzeBrand(args[index]);
					index++;
				}

				return index;
			}

			this.workspaceFilePath = args[index];

			Console.Out.WriteLine("Workspace: \"" + this.workspaceFilePath + "\"");

			index++;

			return index;
		}

		public string Workspace
		{
			get { return this.workspaceFilePath; }
		}

		public string Brand
		{
			get { return this.brand; }
		}

		public bool HasWorkspace
		{
			get { return this.hasWorkspaceActivity; }
			set { this.hasWorkspaceActivity = value; }
		}

		public string Culture
		{
			get { return culture; }
			set { culture = value; }
		}
	}
}
