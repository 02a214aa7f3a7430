using System;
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
	public abstract class ZENRETIX_FrequencyInput : ZENRETIX_ScalableInput
	{
		/// <summary>
		/// FrequencyRangeProperty property
		/// </summary>
		public readonly InteractiveDecimal FrequencyRangeProperty;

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
		public ZENRETIX_FrequencyInput(ZENRETIX_ModbusBasedDevice parent, int id)
			: base(parent, id)
		{
			// As in the alternating input, this stores an index into AvailableFrequencyRanges, and
			// zero selects the first range.
			FrequencyRangeProperty = new InteractiveDecimal(parentDevice, m_traduction.inputs(Trad.input.FREQUENCYRANGE), false, DefaultFrequencyRange); // parentDevice because with GlobalInputType it may change
			FrequencyRangeProperty.Description = m_traduction.inputs(Trad.input.FREQUENCYRANGE_DESC);
			// For this input the frequency range is the caliber, so changing it must raise
			// OnCaliberChanged.
			FrequencyRangeProperty.PropertyUpdated += new EventHandler(FrequencyRangeProperty_PropertyUpdated);


			// redefini en accord avec la requete de generation des scales et de FrequencyRangeProperty
			SegmentsProperty.Default = ProcessInputSegmentsProperty;
			// The new default is applied only once the property is refreshed, which is why the
			// update is raised here.
			SegmentsProperty.OnPropertyUpdated();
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
				// AvailableFrequencyRanges may be null, but Caliber and PrintConfig read through
				// this getter, so a subclass that has no ranges fails on those paths.
				return this.AvailableFrequencyRanges[i];
			}
			set
			{
				int i = IndexOf(value, AvailableFrequencyRanges);
				if (i == -1)
					throw new IndexOutOfRangeException();
				else
					WriteOrUpdate(FrequencyRangeProperty, (decimal)i);
			}
		}

		/// <summary>
		/// Handles frequency range change
		/// </summary>
		private void FrequencyRangeProperty_PropertyUpdated(object sender, EventArgs e)
		{
			OnCaliberChanged();
		}

		/// <summary>
		/// an index of the caliber
		/// </summary>
		public override int CaliberIndex
		{
			get
			{
				return (int)FrequencyRangeProperty.Value;
			}
		}

		/// <summary>
		/// a caliber of this input
		/// </summary>
		public override ZENRETIX_Caliber Caliber
		{
			get
			{
				return this.FrequencyRange;
			}
		}

		/// <summary>
		/// if normal linear type, returns low display limit.
		/// if scaled or segmented type, return translated value of low display limit
		/// </summary>
		public override decimal EffectiveLowerLimit
		{
			get
			{
				// In segment mode the limits come from the output side of the segment table rather
				// than the display limits.
				if (Function == Functions.SEGMENTS)
				{
					return ProcessInputSegmentsProperty.YMin;
				}
				else
				{
					return base.EffectiveLowerLimit;
				}
			}
		}

		/// <summary>
		/// if normal linear type, returns high display limit.
		/// if scaled or segmented type, return translated value of high display limit
		/// </summary>
		public override decimal EffectiveHigherLimit
		{
			get
			{
				if (Function == Functions.SEGMENTS)
				{
					return ProcessInputSegmentsProperty.YMax;
				}
				else
				{
					return base.EffectiveHigherLimit;
				}
			}
		}
		/// <summary>
		/// List of units managed by this object
		/// </summary>
		public override Units[] AvailableDisplayUnits
		{
			get
			{
				// Units are fixed to hertz through DisplayUnitString, so no unit list is offered
				// for selection.
				return null; // no need to define.
			}
		}
		/// <summary>
		/// String of currently managed units
		/// </summary>
		public override string DisplayUnitString
		{
			get
			{
				return "Hz";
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

		#region Get Configuration Panels
		/// <summary>
		/// Returns a list of available configuration panels
		/// </summary>
		/// <returns></returns>
		public override List<ConfigurationPanel> GetConfigurationPanels()
		{
			var list = base.GetConfigurationPanels();
			list.Add(new ZENRETIX_FrequencyInputPanel(this));

			return list;
		}
		#endregion
		#region XML
		/// <summary>
		/// XML tags of this object (for internal use)
		/// </summary>
		protected override string ToXMLTags_measure()
		{
			return string.Format("{0} frequency=\"{1}\"", base.ToXMLTags_measure(), FrequencyRangeProperty.Value);
		}
		/// <summary>
		/// Delegate routine to handle xml tag paseerd by XMLStorage.
		/// </summary>
		protected override void FromXMLTag_measure(XmlReader input)
		{
			// The frequency attribute is imported before the base attributes so that the range,
			// and therefore the caliber, is set before dependent values are read.
			ImportAttribute(input, "frequency", FrequencyRangeProperty);

			base.FromXMLTag_measure(input);
		}
		#endregion
		#region AddConfigRow
		/// <summary>
		/// Prints the configuration of this input to the report.
		/// </summary>
		protected internal override void PrintConfig(AbstractReport report)
		{
			ReportTable table = report.GetTable(PRINT_CONFIG_TABLE_NAME);
			string category = DisplayName;

			// forced because read only so, updated when connected, not when loaded
			AddConfigRow_ForcedValue(table, category, FrequencyRangeProperty, FrequencyRange.Name);

			base.PrintConfig(report);
		}
		#endregion

		/// <summary>
		/// overriden routine from InteractiveProperty
		/// </summary>
		public override void Reset()
		{
			FrequencyRangeProperty.Reset();

			base.Reset();
		}
	}
}
