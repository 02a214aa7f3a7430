namespace SETLINE2.Activities.Workspace
{
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[System.Diagnostics.DebuggerNonUserCode]
	internal class WorkspaceImages
	{
		private static System.Resources.ResourceManager resourceMan;
		private static System.Globalization.CultureInfo resourceCulture;

		internal WorkspaceImages()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new System.Resources.ResourceManager("SETLINE2.Activities.Workspace.WorkspaceImages", typeof(WorkspaceImages).Assembly);
				}
				return resourceMan;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static System.Drawing.Bitmap devicesRoot
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("devicesRoot", resourceCulture); }
		}

		internal static System.Drawing.Bitmap docNode
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("docNode", resourceCulture); }
		}

		internal static System.Drawing.Bitmap facadeNode
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("facadeNode", resourceCulture); }
		}

		internal static System.Drawing.Bitmap fileNode
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("fileNode", resourceCulture); }
		}

		internal static System.Drawing.Bitmap filesRoot
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("filesRoot", resourceCulture); }
		}

		internal static System.Drawing.Bitmap folderNode
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("folderNode", resourceCulture); }
		}

		internal static System.Drawing.Bitmap helpNode
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("helpNode", resourceCulture); }
		}

		internal static System.Drawing.Bitmap scriptNode
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("scriptNode", resourceCulture); }
		}
	}
}
