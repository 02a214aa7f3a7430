/*
 * Serves as the base for device outputs, holding the parent device, the output id and the input
 * assignment, filter and gross-value properties. The filter and gross-value properties start with
 * IsSupported false. The filter is written to and read from XML only when it is supported, while
 * the gross-value flag is always written and read. XMLParse walks the reader's elements and hands
 * each one to the virtual XMLTag, so subclasses add their own elements by overriding it and
 * calling base. The WriteOrUpdate overloads choose between writing to the device and updating
 * locally, based on whether the parent is online.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.ComponentModel;
using DrareNo.SETLINE2.Devices;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
	public abstract class ZENRETIX_Output : PropertyStub
	{
		public static readonly string PRINT_CONFIG_TABLE_NAME = "config";

		protected readonly ZENRETIX_ModbusBasedDevice parentDevice;
		protected readonly int outputId;

		public readonly InteractiveDecimal InputAssignmentProperty;
		public readonly ScalableValue OutputValueFilterProperty;
		public readonly InteractiveBoolean TriggerOnGrossValueProperty;
		
		public ZENRETIX_Output(ZENRETIX_ModbusBasedDevice parent, int id)
			: base("Output" + id.ToString())
		{
			parentDevice = parent;
			outputId = id;
			
			// DefaultInputAssignment is virtual and is called from this constructor, so a subclass
			// override runs before the subclass constructor and must not rely on that subclass's
			// fields.
			InputAssignmentProperty = new InteractiveDecimal(parentDevice, Trad.GetString("ZENRETIX_OUTPUT_ASSIGNED_TO"), false, DefaultInputAssignment);
			InputAssignmentProperty.Description = Trad.GetString("ZENRETIX_OUTPUT_ASSIGNED_TO_DESC");
			// The raw minimum and maximum are also read through virtual members during
			// construction, so the same rule applies to their overrides.
			OutputValueFilterProperty = new ScalableValue(parent, Trad.GetString("ZENRETIX_OUTPUT_FILTER_CAPTION"), false, 0, RawMinimumFilter, RawMaximumFilter);
			OutputValueFilterProperty.Description = Trad.GetString("ZENRETIX_OUTPUT_FILTER_DESC");
			OutputValueFilterProperty.IsSupported = false; //disabled by default
			TriggerOnGrossValueProperty = new InteractiveBoolean(parent, Trad.GetString("ZENRETIX_OUTPUT_GROSS_VALUE"), false, false);
			TriggerOnGrossValueProperty.Description = Trad.GetString("ZENRETIX_OUTPUT_GROSS_VALUE_DESC");
			TriggerOnGrossValueProperty.IsSupported = false; //disabled by default

		}

		#region Public properties

		public ZENRETIX_ModbusBasedDevice Parent
		{
			get { return parentDevice; }
		}

		public int ID
		{
			get { return outputId; }
		}

		/// <summary>
		/// The filter's raw range defaults to 0 to 250; subclasses may override it.
		/// </summary>
		public virtual int RawMinimumFilter { get { return 0; } }
		public virtual int RawMaximumFilter { get { return 250; } }

		public virtual decimal Filter
		{
			get { return OutputValueFilterProperty.Value; }
			set { this.WriteOrUpdate(OutputValueFilterProperty, value); }
		}

		#endregion

		#region Xml / Structured storage management

		protected internal virtual void XMLTags(StreamWriter output)
		{
			output.WriteLine(String.Format("<input {0} />", ToXMLTags_input()));
			output.WriteLine(String.Format("<output {0} />", ToXMLTags_output()));
		}

		protected virtual string ToXMLTags_input()
		{
			StringBuilder sb = new StringBuilder();
			
			sb.AppendFormat("assignment=\"{0}\" gross_value=\"{1}\" ",
				InputAssignmentProperty.Value, TriggerOnGrossValueProperty.Value);

			return sb.ToString();
		}

		protected virtual string ToXMLTags_output()
		{
			StringBuilder sb = new StringBuilder();

			if (OutputValueFilterProperty.IsSupported)
				sb.AppendFormat("filter=\"{0}\" ", this.OutputValueFilterProperty.RawValue.ToString(System.Globalization.CultureInfo.InvariantCulture));

			return sb.ToString();
		}

		/// <summary>
		/// The reader is read to its end, and every element, nested or not, is passed to XMLTag;
		/// non-element nodes are skipped.
		/// </summary>
		internal void XMLParse(XmlReader input)
		{
			while (input.Read())
			{
				if (input.NodeType != XmlNodeType.Element)
					continue;

				this.XMLTag(input);
			}
		}

		protected internal virtual void XMLTag(XmlReader input)
		{
			switch (input.Name)
			{
				case "input":
					this.FromXMLTag_input(input);
					break;
				case "output":
					this.FromXMLTag_output(input);
					break;
			}
		}

		protected virtual void FromXMLTag_input(XmlReader input)
		{
			this.ImportAttribute(input, "assignment", InputAssignmentProperty);
			this.ImportAttribute(input, "gross_value", TriggerOnGrossValueProperty);
		}

		protected virtual void FromXMLTag_output(XmlReader input)
		{
			if (this.OutputValueFilterProperty.IsSupported)
				this.ImportAttribute(input, "filter", OutputValueFilterProperty);
		}

		/// <summary>
		/// inner helper ometho used to find ip attributes bt its name by reference and type (by nasty)
		/// not in ref class cause it use the prm
		/// </summary>
		protected void ImportAttribute(XmlReader input, string attributeName, ScalableValue ip)
		{
			// A missing attribute and text that is not a number (for example "abc") both reset the
			// property; an OverflowException from decimal.Parse is not caught.
			var stringValue = input.GetAttribute(attributeName);
			if (stringValue == null)
			{
				ip.Reset();
				return;
			}
			try
			{
				ip.RawUpdate(decimal.Parse(stringValue, System.Globalization.CultureInfo.InvariantCulture));
			}
			catch (FormatException)
			{
				ip.Reset();
			}
		}

		/// <summary>
		/// copie conf
		/// </summary>
		protected void WriteOrUpdate(InteractiveDecimal p, decimal value)
		{
			// When the device is online the value is written through to it; otherwise only the
			// local property is updated.
			if (this.parentDevice.Online)
			{
				p.Write(value);
			}
			else
			{
				p.Update(value);
			}
		}

		protected void WriteOrUpdate(InteractiveBoolean p, bool value)
		{
			if (this.parentDevice.Online)
			{
				p.Write(value);
			}
			else
			{
				p.Update(value);
			}
		}

		protected void WriteOrUpdate(InteractiveList p, int value)
		{
			if (this.parentDevice.Online)
			{
				p.Write(value);
			}
			else
			{
				p.Update(value);
			}
		}

		#endregion

		#region Assignation

		public abstract int CaliberIndex { get; }

		public virtual ZENRETIX_Input AnalogInput
		{
			get
			{
				// The cast truncates the stored decimal toward zero, so 2.0 selects
				// AnalogInputs[2].
				var index = (int)InputAssignmentProperty.Value;
				return this.parentDevice.AnalogInputs[index];
			}
		}

		public int AssignedInput
		{
			get { return (int)InputAssignmentProperty.Value; }
			// The int converts implicitly to decimal, so this uses the InteractiveDecimal overload
			// of WriteOrUpdate.
			set { WriteOrUpdate(InputAssignmentProperty, value); }
		}

		protected virtual int DefaultInputAssignment
		{
			get { return 1; }
		}

		public bool TriggerOnGrossValue
		{
			get { return TriggerOnGrossValueProperty.Value; }
			set { WriteOrUpdate(TriggerOnGrossValueProperty, value); }
		}

		#endregion

		public virtual void Reset()
		{
			InputAssignmentProperty.Reset();
			TriggerOnGrossValueProperty.Reset();
		}

		/// <summary>
		/// printout info
		/// </summary>
		protected internal virtual void PrintConfig(AbstractReport report)
		{
			// Assignment rows come before filter rows in the report table.
			PrintAssignmentConfig(report);
			PrintFilterConfig(report);
		}

		protected virtual void PrintAssignmentConfig(AbstractReport report)
		{
			var table = report.GetTable(PRINT_CONFIG_TABLE_NAME);
			String category = this.DisplayName;

			// output input assignment only id multiple inputs are supported
			if (parentDevice.AnalogInputsCount > 1)
			{
				// The assigned input's display name is shown instead of its number, and only when
				// the device has more than one analog input.
				Parent.AddConfigRow_ForcedValue(table, category, InputAssignmentProperty, this.AnalogInput.DisplayName);
			}

			if (TriggerOnGrossValueProperty.IsSupported)
				Parent.AddConfigRow_AutoValue(table, category, TriggerOnGrossValueProperty);
		}
		protected virtual void PrintFilterConfig(AbstractReport report)
		{
			var table = report.GetTable(PRINT_CONFIG_TABLE_NAME);
			String category = this.DisplayName;

			if (OutputValueFilterProperty.IsSupported)
				this.AddConfigRow_AutoValue(table, category, OutputValueFilterProperty);
		}
		/// <summary>
		/// inner helper methode used to add autolevel propertie to the ds
		/// </summary>
		protected internal void AddConfigRow_AutoValue(ReportTable table, string category, InteractiveProperty ip)
		{
			this.Parent.AddConfigRow_AutoValue(table, category, ip);
		}
		/// <summary>
		/// inner helper methode used to add autolevel propertie to the ds
		/// </summary>
		protected internal void AddConfigRow_ForcedValue(ReportTable table, string category, InteractiveProperty ip, string currentValue)
		{
			this.Parent.AddConfigRow_ForcedValue(table, category, ip, currentValue);
		}

		/// <summary>
		/// Tries to import legacy-style configuration data previously exported based on
		/// definition lines (ie. SEE file).
		/// </summary>
		protected internal virtual void LegacyImport(string[] srcLines)
		{
			// Throws unless a subclass overrides it.
			throw new UnsupportedFeatureException("LegacyImport");
		}

		protected decimal LegacyImportFloat(string[] srcLines, int floatID, decimal defaultValue)
		{
			// Legacy values are looked up by the parent device, which returns the given default as
			// its fallback.
			return this.Parent.LegacyImportFloat(srcLines, floatID, defaultValue);
		}

		protected decimal LegacyImportInteger(string[] srcLines, int intID, decimal defaultValue)
		{
			return this.Parent.LegacyImportInteger(srcLines, intID, defaultValue);
		}

		protected bool LegacyImportBoolean(string[] srcLines, int boolID, bool defaultValue)
		{
			return this.Parent.LegacyImportBoolean(srcLines, boolID, defaultValue);
		}
	}
}
