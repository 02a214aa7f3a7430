/*
 * Supplies the ULCOS-specific settings to its Welcome base: the connection and device types that
 * apply, the auto-detect helper, the names shown, the ribbon colours, the extra configuration
 * panels and the ulc file extension. The type and helper lists are static arrays shared by every
 * instance and returned as they are, without copying. Text resources and the FAQ are chosen from
 * the current thread's UI culture on each call, so a change of culture changes what the next call
 * returns.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Forms;

using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;
using DrareNo;


namespace DrareNo.IXLOG.ULCOS
{
	public class UlcosWelcome : Welcome
	{	
		public UlcosWelcome(MainWindow mainWindow, Ribbon ribbon, object initializer)
		: base (mainWindow, ribbon, Properties.Resources.banner_IXLOG, initializer)
		{
		}

		protected override Type[] SupportedConnectionTypes
		{
			get
			{
				return ConnectionTypes;
			}
		}

		protected override Type[] SupportedDeviceTypes
		{
			get
			{
				return DeviceTypes;
			}
		}

		protected override AutoDetectHelper[] AutoDetectHelpers
		{
			get
			{
				return Helpers;
			}
		}

		protected override String DeviceName
		{
			get { return "ULCOS"; }
		}

		protected override String CableName
		{
			get { return "ULCOS 100"; }
		}

		protected override ModelChooser CreateModelChooser() { return new UlcosModelChooser(); }

		

		/// <summary>
		/// Offline colours come from the manager's common defaults; only the online state carries
		/// the ULCOS primary and secondary colours.
		/// </summary>
		public override Color MainRibbonOfflineColor
		{
			get { return AbstractWindowManager.MainRibbonOfflineColor; }
		}

		public override Color SubRibbonOfflineColor
		{
			get { return AbstractWindowManager.SubRibbonOfflineColor; }
		}

		public override Color MainRibbonOnlineColor
		{
			get { return ZENRETIX_ULCOS_Const.PrimaryColor; }
		}

		public override Color SubRibbonOnlineColor
		{
			get { return ZENRETIX_ULCOS_Const.SecondaryColor; }
		}

		/// <summary>
		/// Builds a new list on each call: the misc panel first and the HMI panel second, each
		/// looked up by its title on the current Device.
		/// </summary>
		protected override List<ConfigurationPanel> GetMiscPanels()
		{
			List<ConfigurationPanel> list = new List<ConfigurationPanel>();
			list.Add(Device.GetConfigurationPanel(ZENRETIX_MiscPanel.TITLE));
			list.Add(Device.GetConfigurationPanel(UlcosHmiPanel.TITLE));
			return list;
		}

		
		public override string LoadSaveFileExtension { get { return "ulc"; } }

		/// <summary>
		/// Resolves the name against the Documentation folder beside the executable, e.g.
		/// IXLOG-FAQ-fr.pdf becomes &lt;exe dir&gt;/Documentation/IXLOG-FAQ-fr.pdf.
		/// </summary>
		private void OpenPdf(string filename)
		{
			string root = Application.ExecutablePath;
			string startup = Path.GetDirectoryName(root);
			string doc = Path.Combine(startup, "Documentation");
			string file = Path.Combine(doc, filename);
			SystemToolkit.OpenPdf(file);
		}

		/// <summary>
		/// A culture without its own case, such as de, gets the English text.
		/// </summary>
		public override byte[] APropos
		{
			get
			{
				switch (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "en": return Properties.Resources.welcome_en;
					case "es": return Properties.Resources.welcome_es;
					case "fr": return Properties.Resources.welcome_fr;
					default: return Properties.Resources.welcome_en;
				}
			}
		}

		/// <summary>
		/// Only English and French change logs exist here, so es falls back to the English one.
		/// </summary>
		public override byte[] ChangeLog
		{
			get
			{
				switch (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "en": return Properties.Resources.changelog;
					case "fr": return Properties.Resources.changelog_fr;
					default: return Properties.Resources.changelog;
				}
			}
		}

		/// <summary>
		/// Every culture, French or not, opens the French FAQ.
		/// </summary>
		protected override void OpenFAQ()
		{
			switch (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
			{
				case "fr":
				default:
					OpenPdf("IXLOG-FAQ-fr.pdf");
					break;
			}
		}

		static readonly Type[] ConnectionTypes =
		{
			typeof(ZENRETIX_ULCOS_100),
		};

		static readonly Type[] DeviceTypes =
		{
			typeof(ZENRETIX_ULCOS_900),
			typeof(ZENRETIX_ULCOS_600I),
			typeof(ZENRETIX_ULCOS_600V),
			typeof(ZENRETIX_ULCOS_800),
		};

		static readonly AutoDetectHelper[] Helpers =
		{
			new ZENRETIX_ULCOS_AutoDetect()
		};
	}
}
