using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;

using DrareNo.SETLINE2;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Base class of common alternating and frequency input properties
	/// </summary>
	public abstract class ZENRETIX_AlternatingInput : ZENRETIX_Input
	{
		/// <summary>
		/// InputCaliberProperty property
		/// </summary>
		public readonly InteractiveDecimal InputCaliberProperty;
		/// <summary>
		/// HasExternalTransformerProperty property
		/// </summary>
		public readonly InteractiveBoolean HasExternalTransformerProperty;
		/// <summary>
		/// FrequencyRangeProperty property
		/// </summary>
		public readonly InteractiveDecimal FrequencyRangeProperty;

		/// <summary>
		/// Abstract array of available input calibers.
		/// Must be not null nor empty.
		/// </summary>
		public abstract ZENRETIX_Caliber[] AvailableInputCalibers { get; }

		/// <summary>
		/// Abstract array of available frequency ranges.
		/// May be null.
		/// </summary>
		public abstract ZENRETIX_Caliber[] AvailableFrequencyRanges { get; }

		/// <summary>
		/// Object constructor
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="id"></param>
		public ZENRETIX_AlternatingInput(ZENRETIX_ModbusBasedDevice parent, int id)
			: base(parent, id)
		{
			// The property stores an index into AvailableInputCalibers, not a caliber value, so
			// the default of zero selects the first entry; that array must be non-empty for this
			// to resolve.
			InputCaliberProperty = new InteractiveDecimal(parentDevice, m_traduction.calibers(Trad.caliber.CALIBER), false, DefaultInputCaliber); // parentDevice because with GlobalInputType it may change
			InputCaliberProperty.Description = m_traduction.calibers(Trad.caliber.CALIBER_DESC);
			InputCaliberProperty.PropertyUpdated += new EventHandler(InputCaliberProperty_PropertyUpdated);

			// Created with a default of false, so the higher display limit stays read-only until a
			// transformer is enabled.
			HasExternalTransformerProperty = new InteractiveBoolean(parentDevice, m_traduction.inputs(Trad.input.HASTRANSFORMER), false, false); // parentDevice because with GlobalInputType it may change
			HasExternalTransformerProperty.Description = m_traduction.inputs(Trad.input.HASTRANSFORMER_DESC);
			HasExternalTransformerProperty.PropertyUpdated += new EventHandler(HasExternalTransformerProperty_PropertyUpdated);

			// Also an index, into AvailableFrequencyRanges; the constructor does not subscribe to
			// updates here, so a range change does not raise OnCaliberChanged in this class.
			FrequencyRangeProperty = new InteractiveDecimal(parentDevice, m_traduction.inputs(Trad.input.FREQUENCYRANGE), false, DefaultFrequencyRange); // parentDevice because with GlobalInputType it may change
			FrequencyRangeProperty.Description = m_traduction.inputs(Trad.input.FREQUENCYRANGE_DESC);
		}

		/// <summary>
		/// default caliber
		/// </summary>
		public virtual decimal DefaultInputCaliber
		{	
			get
			{
				return decimal.Zero;
			}
		}

		/// <summary>
		/// Current caliber for this input
		/// </summary>
		public virtual ZENRETIX_Caliber InputCaliber
		{
			get
			{
				// The stored decimal is truncated to an int index; a value outside the array
				// bounds throws IndexOutOfRangeException on read.
				int i = (int)InputCaliberProperty.Value;
				return this.AvailableInputCalibers[i];
			}
			set
			{
				// Only a caliber found in AvailableInputCalibers can be selected, and the stored
				// value is its position in that array.
				int i = IndexOf(value, AvailableInputCalibers);
				if (i == -1) throw new IndexOutOfRangeException();

				WriteOrUpdate(InputCaliberProperty, (decimal)i);
			}
		}

		/// <summary>
		/// Current caliber
		/// </summary>
		public override ZENRETIX_Caliber Caliber
		{
			get
			{
				return InputCaliber;
			}
		}
		/// <summary>
		/// currently selected index of this.Caliber
		/// </summary>
		public override int CaliberIndex
		{
			get
			{
				// Returns the raw index without bounds checking, unlike InputCaliber, which
				// indexes the array.
				return (int)InputCaliberProperty.Value;
			}
		}
	
		/// <summary>
		/// Default frequency range.
		/// </summary>
		protected virtual decimal DefaultFrequencyRange
		{ 
			get 
			{ 
				return decimal.Zero;
			}
		}

		/// <summary>
		/// Current frequency range
		/// </summary>
		public ZENRETIX_Caliber FrequencyRange
		{
			get
			{
				int i = (int)FrequencyRangeProperty.Value;
				// Throws if AvailableFrequencyRanges is null, which the abstract contract allows;
				// callers such as PrintConfig check for null before reaching here.
				return this.AvailableFrequencyRanges[i];
			}
			set
			{
				int i = IndexOf(value, AvailableFrequencyRanges);
				if (i == -1)
					throw new IndexOutOfRangeException();

				WriteOrUpdate(FrequencyRangeProperty, (decimal)i);
			}
		}

		/// <summary>
		/// Indicate if this device suppots rupture (ie. peak save when input is out of bounds)
		/// </summary>
		public override bool IsRuptureSupported
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Virtual method that may be overriden to react when the external transformer option changes.
		/// </summary>
		protected virtual void HasExternalTransformerProperty_PropertyUpdated(object sender, EventArgs e)
		{
			// The higher display limit is editable only while an external transformer is in use;
			// without one it follows the selected caliber.
			FormattedValueHigherLimitProperty.IsReadOnly = !HasExternalTransformerProperty.Value;
		}

		/// <summary>
		/// Does this input use an external transformer
		/// </summary>
		public virtual bool HasTransformer
		{
			get 
			{
				return HasExternalTransformerProperty.Value;
			}
			set
			{
				WriteOrUpdate(HasExternalTransformerProperty, value);
			}
		}

		#region GetConfigurationPanels
		/// <summary>
		/// Returns a list of available configuration panels
		/// </summary>
		/// <returns></returns>
		public override List<ConfigurationPanel> GetConfigurationPanels()
		{
			var list = base.GetConfigurationPanels();
			list.Add(new ZENRETIX_AlternatingInputPanel(this));

			return list;
		}
		#endregion
		#region XML
		/// <summary>
		/// XML tags of this object (for internal use)
		/// </summary>
		protected virtual string ToXMLTags_calibers()
		{
			StringBuilder sb = new StringBuilder();

			// The attribute name depends on the input type, so a file saved as current will not
			// load its caliber into a voltage input, and the reverse.
			switch (this.Type)
			{
				case Types.CURRENT: sb.AppendFormat("current=\"{0}\" ", InputCaliberProperty.Value); break;
				case Types.VOLTAGE: sb.AppendFormat("voltage=\"{0}\" ", InputCaliberProperty.Value); break;
				default: throw new UnsupportedFeatureException("unknown type");
			}

			// Always written, even when AvailableFrequencyRanges is null, so the attribute
			// round-trips through load.
			sb.AppendFormat("frequency=\"{0}\" ", FrequencyRangeProperty.Value);

			return sb.ToString();
		}

		/// <summary>
		/// Delegate routine to handle xml tag paseerd by XMLStorage.
		/// </summary>
		protected virtual void FromXMLTag_caliber(XmlReader input)
		{
			switch (this.Type)
			{
				case Types.CURRENT: ImportAttribute(input, "current", InputCaliberProperty); break;
				case Types.VOLTAGE: ImportAttribute(input, "voltage", InputCaliberProperty); break;
				default: throw new UnsupportedFeatureException("unknown type");
			}

			ImportAttribute(input, "frequency", FrequencyRangeProperty);
		}

		/// <summary>
		/// XML tags of this object (for internal use)
		/// </summary>
		protected virtual string ToXMLTags_transformer()
		{
			StringBuilder sb = new StringBuilder();
			
			// The attribute is omitted entirely when unsupported, which leaves an empty
			// transformer element in the output.
			if (HasExternalTransformerProperty.IsSupported)
			{
				sb.AppendFormat("external=\"{0}\" ", HasExternalTransformerProperty.Value);
			}

			return sb.ToString();
		}
		
		/// <summary>
		/// Delegate routine to handle xml tag paseerd by XMLStorage.
		/// </summary>
		protected virtual void FromXMLTag_transformer(XmlReader input)
		{
			if (HasExternalTransformerProperty.IsSupported)
			{
				ImportAttribute(input, "external", HasExternalTransformerProperty);
			}
		}

		/// <summary>
		/// XML tags of this object (for internal use)
		/// </summary>
		protected internal override void XMLTags(StreamWriter output)
		{
			base.XMLTags(output);
			// The transformer element is written before calibers; on load each is dispatched by
			// name in XMLTag, so the order is not required for reading.
			output.WriteLine(string.Format("<transformer {0} />", ToXMLTags_transformer()));
			output.WriteLine(string.Format("<calibers {0} />", ToXMLTags_calibers()));
		}

		/// <summary>
		/// Delegate routine to handle xml tag paseerd by XMLStorage.
		/// </summary>
		protected internal override void XMLTag(XmlReader input)
		{
			switch (input.Name)
			{
				case "calibers": FromXMLTag_caliber(input); break;
				case "transformer": FromXMLTag_transformer(input); break;
			}

			// The base handler runs for every tag, including the two handled above, so shared
			// attributes such as the lock state are still imported.
			base.XMLTag(input); // for locked
		}
		#endregion
		#region AddConfigRow
		/// <summary>
		/// Helper method to add a row or a field to report
		/// </summary>
		protected internal virtual void AddConfigRow(ReportTable table, string category, InteractiveDecimal val, Types[] types)
		{
			// val holds an index into the supplied array; a value past its end throws.
			Types t = types[(int)val.Value];
			string s = TypeDescriptor.GetConverter(t).ConvertToString(t);

			Parent.AddConfigRow_ForcedValue(table, category, val, s);
		}

		/// <summary>
		/// Helper method to add a row or a field to report
		/// </summary>
		protected internal virtual void AddConfigRow(ReportTable table, string category, InteractiveDecimal val, Units[] units)
		{
			Units u = units[(int)val.Value];
			string s = u.ToString();

			Parent.AddConfigRow_ForcedValue(table, category, val, s);
		}
		/// <summary>
		/// Helper method to add a row or a field to report
		/// </summary>
		protected internal virtual void AddConfigRow(ReportTable table, string category, InteractiveDecimal val, Functions[] funcs)
		{
			Functions f = funcs[(int)val.Value];
			string s = f.ToString();

			Parent.AddConfigRow_ForcedValue(table, category, val, s);
		}

		/// <summary>
		/// Prints the configuration of this input to the report.
		/// </summary>
		protected internal override void PrintConfig(AbstractReport report)
		{
			ReportTable table = report.GetTable(PRINT_CONFIG_TABLE_NAME);
			string category = DisplayName;

			if (HasExternalTransformerProperty.IsSupported)
			{
				Parent.AddConfigRow_AutoValue(table, category, HasExternalTransformerProperty);
			}

			// With a transformer the range is given by the measured and displayed limits, so the
			// fixed caliber list is not printed.
			if (HasTransformer)
			{
				Parent.AddConfigRow_AutoValue(table, category, MeasuredValueHigherCaliberProperty);
				Parent.AddConfigRow_AutoValue(table, category, FormattedValueHigherLimitProperty);
			}
			else
			{
				Parent.AddConfigRow(table, category, InputCaliberProperty, AvailableInputCalibers);
			}

			if (FormattedValueOffsetProperty.IsSupported)
			{
				Parent.AddConfigRow_AutoValue(table, category, FormattedValueOffsetProperty);
			}

			if (!CutOffEnabledProperty.IsReadOnly)
			{ // there is an hardware option for cutoff
				Parent.AddConfigRow_AutoValue(table, category, CutOffEnabledProperty);
			}

			if (CutOffEnabled)
			{
				Parent.AddConfigRow_AutoValue(table, category, CutOffValueProperty);
			}

			Parent.AddConfigRow_AutoValue(table, category, FormattedValueFilterProperty);

			// Both checks are needed: the property may be supported while a subclass has no
			// frequency ranges.
			if (FrequencyRangeProperty.IsSupported && AvailableFrequencyRanges != null)
			{
				Parent.AddConfigRow(table, category, FrequencyRangeProperty, AvailableFrequencyRanges);
			}
		}
		#endregion

		/// <summary>
		/// Current trend formatting
		/// </summary>
		public override ZENRETIX_InputTrend Trend
		{
			get
			{
				return base.Trend;
			}
		}

		/// <summary>
		/// overriden routine from InteractiveProperty
		/// </summary>
		public override void Reset()
		{
			// Only the transformer flag and the caliber are reset here; FrequencyRangeProperty
			// keeps its value across Reset in this class.
			HasExternalTransformerProperty.Reset();
			InputCaliberProperty.Reset();

			base.Reset();
		}

		/// <summary>
		/// Handles configuration change
		/// </summary>
		private void InputCaliberProperty_PropertyUpdated(object sender, EventArgs e)
		{
			OnCaliberChanged();
		}
	}
}
