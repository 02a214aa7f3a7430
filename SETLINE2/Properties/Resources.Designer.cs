namespace SETLINE2.Properties
{
	/// <summary>
	/// The SETLINE2 window's own pictures.
	/// </summary>
	internal class Resources
	{
		private static System.Resources.ResourceManager resourceMan;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new System.Resources.ResourceManager("SETLINE2.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static System.Drawing.Bitmap hzBanner
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("hzBanner"); }
		}
	}
}
