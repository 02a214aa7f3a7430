/*
 * Gives typed access to the device pictures embedded in the assembly through one ResourceManager
 * created on first use.
 */
namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// The pictures of the devices of this part.
	/// </summary>
	internal static class DevicesResources
	{
		private static System.Resources.ResourceManager resourceMan;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new System.Resources.ResourceManager("DrareNo.SETLINE2.Devices.DevicesResources", typeof(DevicesResources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static System.Drawing.Bitmap TcpClient
		{
			// Null when the resources hold no TcpClient entry.
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("TcpClient"); }
		}
	}
}
