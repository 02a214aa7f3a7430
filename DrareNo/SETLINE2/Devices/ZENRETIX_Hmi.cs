using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Text;

using DrareNo.SETLINE2;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Classe permettant de gérer les caractéristiques d'une interface hmi : acquisition
	/// e  programmation des paramètres.
	/// </summary>
	public abstract class ZENRETIX_Hmi : PropertyStub
	{
		#region Public static vars (in DrareNo.SETLINE2.Devices)

		public static readonly string PRINT_CONFIG_TABLE_NAME = "config";

		#endregion

		#region Colors iteractive list(in DrareNo.SETLINE2.Devices)
		
		/// <summary>
		/// Visual display state of Leds
		/// </summary>
		[TypeConverter(typeof(ZENRETIX_EnumConverter))]
		public enum Colors
		{
			/// <summary>Led visually displayed in RED</summary>
			RED = 0,

			/// <summary>Led visually displayed in GREEN </summary>
			GREEN = 1,

			/// <summary>Color shall not be modified</summary>
			NO_CHANGE = 2
		}
		#endregion

		#region Properties

		/// <summary>
		/// Parent device of the HMI.
		/// </summary>
		public ZENRETIX_ModbusBasedDevice Parent
		{
			get
			{
				return parentDevice;
			}
		}

		/// <summary>
		/// Traduction of the hmi. 
		/// </summary>
		protected readonly TRANSLATIONS.Trad m_traduction;

		/// <summary>
		/// Parent device of the HMI (typically an RW1 or RW2).
		/// </summary>
		protected readonly ZENRETIX_ModbusBasedDevice parentDevice;
		/// <summary>
		/// Wether to clear the display or maintain the LCD display when the define is remove from the listbox
		/// </summary>
		public readonly InteractiveBoolean MaintainDisplayProperty;

		/// <summary>
		/// Wether the module must automatically quit the menus after some delay expires.
		/// </summary>
		public readonly InteractiveBoolean AutoQuitMenusProperty;

		/// <summary>
		/// Display contrast.
		/// </summary>
		public readonly InteractiveDecimal DisplayContrastProperty;

		/// <summary>
		/// Device's tag.
		/// </summary>
		public readonly InteractiveString TagProperty;
		#endregion

		#region Constructor - destructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parent">Typically an RW2 module.</param>
		public ZENRETIX_Hmi(ZENRETIX_ModbusBasedDevice parent)
			: base("Hmi")
		{
			this.parentDevice = parent;

			this.m_traduction = new Trad(System.Threading.Thread.CurrentThread.CurrentUICulture);

			// maintain display
			MaintainDisplayProperty = new InteractiveBoolean(parentDevice,
				m_traduction.HMIResources(Trad.HMI.MAINTAINDISPLAY),
				false,
				true
			);
			MaintainDisplayProperty.Description = m_traduction.HMIResources(Trad.HMI.MAINTAINDISPLAY_DESC);

			// auto quit menus
			AutoQuitMenusProperty = new InteractiveBoolean(parentDevice,
				m_traduction.HMIResources(Trad.HMI.AUTOQUITMENUS),
				false,
				false
			);
			AutoQuitMenusProperty.Description = m_traduction.HMIResources(Trad.HMI.AUTOQUITMENUS_DESC);

			// contrast.
			DisplayContrastProperty = new InteractiveDecimal(parentDevice,
				m_traduction.HMIResources(Trad.HMI.CONTRAST),
				false,
				DefaultContrast, MinContrast, MaxContrast
			);
			DisplayContrastProperty.Description = m_traduction.HMIResources(Trad.HMI.CONTRAST_DESC);

			// Tag.
			TagProperty = new InteractiveString(parent,
				m_traduction.HMIResources(Trad.HMI.TAG),
				false,
				DefaultTag
			);
			TagProperty.Description = m_traduction.HMIResources(Trad.HMI.TAG_DESC);
		}

		#endregion

		#region Traitement de fichier

		/// <summary>
		/// Lecture de fichier.
		/// </summary>
		/// <param name="input"></param>
		internal void XMLParse(XmlReader input)
		{
			// Visits every element node in the stream, nested ones included. Names that XMLTag
			// does not recognise are ignored, so unknown or extra elements in a file never stop
			// the load.
			while (input.Read())
			{
				if (input.NodeType == XmlNodeType.Element)
				{
					// traitement des tags
					XMLTag(input);
				}
			}
		}

		/// <summary>
		/// Return 'xml' formated tags that defines the module. 
		/// Generartes a string 'tag1' = 'value1' ... etc..
		/// </summary>
		/// <returns></returns>
		internal string DisplayTags()
		{
			// The attribute names written here ("contrast", "tag", "maintain") must match the
			// names read in XMLTag. Renaming one side alone loses that setting on the next load.
			StringBuilder b = new StringBuilder();

			if (DisplayContrastProperty.IsSupported)
				b.Append(string.Format("contrast=\"{0}\" ", DisplayContrastProperty.Value));

			if (TagProperty.IsSupported)
				b.Append(string.Format("tag=\"{0}\" ", System.Security.SecurityElement.Escape(TagProperty.Value)));

			if (MaintainDisplayProperty.IsSupported)
				b.Append(string.Format("maintain=\"{0}\" ", MaintainDisplayProperty.Value));

			return b.ToString();
		}

		/// <summary>
		/// Ecriture de tags Xml decrivant la configuration actuelle du module.
		/// </summary>
		/// <param name="output"></param>
		protected internal virtual void XMLTags(StreamWriter output)
		{
			string str;

			if (AutoQuitMenusProperty.IsSupported)
			{
				// The menus element is written before the display element. XMLTag does not depend
				// on this order, because it dispatches on the element name.
				str = string.Format("<menus autoquit=\"{0}\" />", AutoQuitMenusProperty.Value);
				output.WriteLine(str);
			}

			// The display element is always written, even when DisplayTags returns an empty
			// string. It then comes out as "<display  />" with no attributes, which XMLTag still
			// accepts.
			str = string.Format("<display {0} />", DisplayTags());
			output.WriteLine(str);
		}

		/// <summary>
		/// Lecture d'un tag Xml.
		/// </summary>
		/// <param name="input"></param>
		protected virtual void XMLTag(XmlReader input)
		{
			// Only the attributes of properties the device supports are imported. A file saved
			// from another device keeps the local defaults for anything unsupported here.
			switch (input.Name)
			{
				case "display":
					{
						if (DisplayContrastProperty.IsSupported)
							base.ImportAttribute(input, "contrast", DisplayContrastProperty);

						if (TagProperty.IsSupported)
							base.ImportAttribute(input, "tag", TagProperty);

						if (MaintainDisplayProperty.IsSupported)
							base.ImportAttribute(input, "maintain", MaintainDisplayProperty);

						break;
					}

				case "menus":
					{
						if (AutoQuitMenusProperty.IsSupported)
							base.ImportAttribute(input, "autoquit", AutoQuitMenusProperty);

						break;
					}

				default:
					{
						// ne rien faire
						break;
					}
			}
		}

		#endregion

		#region Methodes

		/// <summary>
		/// Wether the module must automatically quit the menus after some delay expires.
		/// </summary>
		public virtual bool AutoQuitMenus
		{
			get
			{
				return (this.AutoQuitMenusProperty.Value);
			}
			set
			{
				WriteOrUpdate(AutoQuitMenusProperty, value);
			}
		}

		/// <summary>
		/// Wether to clear the display or maintain the LCD display when the define is remove from the listbox
		/// </summary>
		public bool MaintainDisplay
		{
			get
			{
				return (this.MaintainDisplayProperty.Value);
			}
			set
			{
				WriteOrUpdate(MaintainDisplayProperty, value);
			}
		}

		/// <summary>
		/// Display contrast.
		/// </summary>
		public virtual int DisplayContrast
		{
			get
			{
				// The contrast is stored as a decimal and cast to int here. A fractional value
				// loaded from a file, such as 18.7, is read back as 18.
				return (int)DisplayContrastProperty.Value;
			}
			set
			{
				// The int is widened to decimal for the decimal overload of WriteOrUpdate.
				WriteOrUpdate(DisplayContrastProperty, value);
			}
		}

		/// <summary>
		/// Default value for contrast.
		/// </summary>
		protected virtual int DefaultContrast
		{
			get
			{
				return 18;
			}
		}

		/// <summary>
		/// Min value for contrast.
		/// </summary>
		public virtual int MinContrast
		{
			get
			{
				return 10;
			}
		}

		/// <summary>
		/// Max value for contrast.
		/// </summary>
		public virtual int MaxContrast
		{
			get
			{
				return 30;
			}
		}

		/// <summary>
		/// Default value for display's tag.
		/// </summary>
		protected virtual string DefaultTag
		{
			get
			{
				return "----- TAG -----";
			}
		}

		/// <summary>
		/// Device's tag.
		/// </summary>
		public string Tag
		{
			get
			{
				return TagProperty.Value;
			}
			set
			{
				WriteOrUpdate(TagProperty, value);
			}
		}

		/// <summary>
		/// Reset default parameters.
		/// </summary>
		public virtual void Reset()
		{
			// Every property goes back to the default given in the constructor. Reset only calls
			// each property's Reset and does not go through WriteOrUpdate.
			MaintainDisplayProperty.Reset();
			AutoQuitMenusProperty.Reset();
			DisplayContrastProperty.Reset();
			TagProperty.Reset();
		}

		#region WriteOrUpdate

		/// <summary>
		/// write and update string if online else update only
		/// </summary>
		/// <param name="s"></param>
		/// <param name="value"></param>
		protected void WriteOrUpdate( InteractiveString s, string value)
		{
			// While the parent device is online, the value is written to the device. Offline, only
			// the local value is updated, so the change takes effect once a write happens later.
			if (parentDevice.Online)
			{
				s.Write(value);
			}
			else
			{
				s.Update(value);
			}
		}
		/// <summary>
		/// write and update decimal if online else update only
		/// </summary>
		/// <param name="p"></param>
		/// <param name="value"></param>
		protected void WriteOrUpdate( InteractiveDecimal p, decimal value)
		{
			if (parentDevice.Online)
			{
				p.Write(value);
			}
			else
			{
				p.Update(value);
			}
		}
		/// <summary>
		/// write and update boolean if online else update only
		/// </summary>
		/// <param name="p"></param>
		/// <param name="value"></param>
		protected void WriteOrUpdate( InteractiveBoolean p, bool value)
		{
			if (parentDevice.Online)
			{
				p.Write(value);
			}
			else
			{
				p.Update(value);
			}
		}
		/// <summary>
		/// write and update list index if online else update only
		/// </summary>
		/// <param name="p"></param>
		/// <param name="index"></param>
		protected void WriteOrUpdate( InteractiveList p, Int32 index)
		{
			if (parentDevice.Online)
			{
				p.Write(index);
			}
			else
			{
				p.Update(index);
			}
		}
		#endregion

		#endregion

		#region Print settings

		#region helpers

		/// <summary>
		/// helper to add in document a row with configuration closest automatic setting: checkbox yes 
		/// </summary>
		/// <param name="table"></param>
		/// <param name="category"></param>
		/// <param name="ip"></param>
		protected void AddConfigRow_AutoValue(ReportTable table, string category, global::DrareNo.SETLINE2.InteractiveProperty ip)
		{
			// This forwards to the parent device, so HMI rows use the same formatting as the
			// device's own configuration rows.
			Parent.AddConfigRow_AutoValue(table, category, ip);
		}

		/// <summary>
		/// helper to add in document a row with configuration setting manually set by user :  "No" in yellow
		/// </summary>
		/// <param name="table"></param>
		/// <param name="category"></param>
		/// <param name="ip"></param>
		/// <param name="currentValue"></param>
		protected void AddConfigRow_ForcedValue(ReportTable table, string category, global::DrareNo.SETLINE2.InteractiveProperty ip, string currentValue)
		{
			Parent.AddConfigRow_ForcedValue(table, category, ip, currentValue);
		}

		#endregion

		#region definit la categorie des parametres de programmation de l'hmi

		/// <summary>
		/// Virtual to override from ID3 module to gice a specific category for configuration into the report
		/// </summary>
		protected virtual string PrintConfigCategory
		{
			get
			{
				return m_traduction.displays(Trad.display.DISPLAY_SETTINGS);
			}
		}

		#endregion

		/// <summary>
		/// print the setup of the hmi into the report
		/// It's virtual so we can override it from  ID3 module
		/// </summary>
		/// <param name="report"></param>
		protected internal virtual void PrintConfig(AbstractReport report)
		{
			// The table name is the shared PRINT_CONFIG_TABLE_NAME constant, so these rows go into
			// the same "config" table that the parent device uses.
			ReportTable table = report.GetTable(PRINT_CONFIG_TABLE_NAME);

			// The category is read once, so every row of this HMI is grouped under the same
			// heading. Derived devices can change the heading by overriding PrintConfigCategory.
			string category = PrintConfigCategory;

			// auto quit menus
			if (AutoQuitMenusProperty.IsSupported)
			{
				// Each supported property is reported as an automatic value, in a fixed order:
				// auto-quit, contrast, maintain, tag. Unsupported properties are left out of the
				// report.
				Parent.AddConfigRow_AutoValue(table, category, AutoQuitMenusProperty);
			}
			// display contrast.
			if (DisplayContrastProperty.IsSupported)
			{
				Parent.AddConfigRow_AutoValue(table, category, DisplayContrastProperty);
			}
			// maintain display.
			if (MaintainDisplayProperty.IsSupported)
			{
				Parent.AddConfigRow_AutoValue(table, category, MaintainDisplayProperty);
			}
			// tag
			if (TagProperty.IsSupported)
			{
				Parent.AddConfigRow_AutoValue(table, category, TagProperty);
			}
		}
		#endregion
	}
}
