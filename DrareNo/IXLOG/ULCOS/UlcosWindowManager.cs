/*
 * Gives the main window its ULCOS identity: the title, the registry key for settings, the icon,
 * banner and background. It also creates the UlcosWelcome activity bound to the manager's
 * MainWindow.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;
using DrareNo;

namespace DrareNo.IXLOG.ULCOS
{
	public class UlcosWindowManager : AbstractWindowManager
	{
		public override String WindowTitle
		{
			get
			{
				return "IXLOG for ULCOS";
			}
		}

		public override string RegistryKey { get { return "IXLOGforULCOSconfig"; } }

		public override Icon WindowIcon
		{
			get { return Properties.Resources.app; }
		}

		public override string PathToFileIcon
		{
			get
			{
				string root = Application.ExecutablePath;
				string startup = Path.GetDirectoryName(root);
				string file = @"Resources\file.ico";
				return Path.Combine(startup, file);
			}
		}

		public override Image ApplicationBanner
		{
			get { return Properties.Resources.banner_IXLOG; }
		}

		/// <summary>
		/// Each call creates a new welcome, passing the manager's current MainWindow.
		/// </summary>
		public override Welcome CreateWelcomeActivity(Ribbon ribbon, object initializer)
		{
			return new UlcosWelcome(MainWindow, ribbon, initializer);
		}

		public override Image WindowBackground
		{
			get
			{
				return Properties.Resources.interface_IXLOG;
			}
		}
	}
}
