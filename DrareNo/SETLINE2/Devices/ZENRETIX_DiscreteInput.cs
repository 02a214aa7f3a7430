/*
 * Keeps one discrete input's settings as interactive properties, saves them as XML element lines,
 * reads them back by element name, and lists them in a report table. The constructor gives each
 * property a translated caption and a default, then subscribes to inputMode so that each
 * PropertyUpdated it raises becomes an UpdateSupervision event carrying inputIndex. Dispose
 * removes that subscription. XMLTags writes four elements whose names are the cases XMLTag
 * dispatches on. Numbers are formatted with the format string held in
 * FormattedValueDecimalsProperty, in invariant culture for XML and in the current UI culture for
 * the report.
 */
using System;
using System.Text;
using DrareNo.SETLINE2;
using System.IO;
using TRANSLATIONS;
using System.Xml;
using System.Globalization;
using System.Threading;


namespace DrareNo.SETLINE2.Devices
{
	public abstract class ZENRETIX_DiscreteInput : ZENRETIX_ScalableInput
	{
		/// <summary>
		/// A stored mode value is used directly as the position in this array to find its
		/// translation key, so inputMode 2 gives "COUNTING"; PrintConfig throws
		/// IndexOutOfRangeException for a value outside 0 to 2.
		/// </summary>
		private String[] DiscreteInputModeArray = new String[] { "INPUT_NOT_USED", "DIGITAL", "COUNTING" };
		/// <summary>
		/// Indexed by the counting direction flag converted to an int, so false (0) gives
		/// "DECREASE" and true (1) gives "INCREASE".
		/// </summary>
		private String[] CountingDitrectionArray = new String[] { "DECREASE", "INCREASE" };
		/// <summary>
		/// Indexed by prMode converted to an int, from 0 to 2; PrintConfig throws for any other
		/// value.
		/// </summary>
		private String[] PrModeEnum = new String[] { "WITHOUT_RESET_WITHOUT_THRESOLD", 
                                                       "WITHOUT_RESET_WITH_THRESOLDS", 
                                                       "WITH_RESET_WITH_THRESOLDS" };

		private const byte INPUT_NOT_USED = 0;
		/// <summary>
		/// Matches the position of "COUNTING" in DiscreteInputModeArray; it is both the default for
		/// inputMode and the mode in which PrintConfig adds the counting rows.
		/// </summary>
		private const byte CNT_MODE = 2;

		public int inputOrderToDisplay = 0;

		/// <summary>
		/// Set from the constructor id and sent as the payload of every UpdateSupervision event.
		/// </summary>
		public int inputIndex;
		public InteractiveBoolean reset;
		public InteractiveBoolean incrDecr;
		public InteractiveDecimal inputMode;
		public InteractiveDecimal prMode;
		public InteractiveDecimal pr1;
		public InteractiveDecimal pr2;
		public InteractiveDecimal initValue;
		public InteractiveDecimal scaleFactor;
		public InteractiveString FormattedValueDecimalsProperty;


		public abstract void SendInputConfig(byte[] regs);

		/// <summary>
		/// Defaults are inputMode CNT_MODE, scaleFactor 1, format "F2", reset false and 0 for the
		/// remaining numbers; RegisterEvent runs last because it needs inputMode to exist.
		/// </summary>
		public ZENRETIX_DiscreteInput(ZENRETIX_ModbusBasedDevice parent, int id) :
			base(parent, id, 0)
		{
			inputIndex = id;

			incrDecr = new InteractiveBoolean(parent, m_traduction.inputs(Trad.input.COUNTING_DIRECTION), false, true);
			incrDecr.Description = m_traduction.inputs(Trad.input.COUNTING_DIRECTION_DESCR);

			inputMode = new InteractiveDecimal(parent, m_traduction.inputs(Trad.input.INPUTMODE), false, CNT_MODE);
			inputMode.Description = m_traduction.inputs(Trad.input.INPUTMODE_DESCR);

			prMode = new InteractiveDecimal(parent, m_traduction.inputs(Trad.input.PRMODE), false, 0);
			prMode.Description = m_traduction.inputs(Trad.input.PRMODE_DESCR);

			pr1 = new InteractiveDecimal(parent, m_traduction.inputs(Trad.input.PR1VALUE), false, 0);
			pr1.Description = m_traduction.inputs(Trad.input.PR1_DESCR);

			pr2 = new InteractiveDecimal(parent, m_traduction.inputs(Trad.input.PR2VALUE), false, 0);
			pr2.Description = m_traduction.inputs(Trad.input.PR2_DESCR);

			initValue = new InteractiveDecimal(parent, m_traduction.inputs(Trad.input.INITVALUE), false, 0);
			initValue.Description = m_traduction.inputs(Trad.input.INITVALUE_DESCR);

			scaleFactor = new InteractiveDecimal(parent, m_traduction.inputs(Trad.input.SCALEFACTOR), false, 1);
			scaleFactor.Description = m_traduction.inputs(Trad.input.SCALEFACTOR_DESCR);

			// This string is the .NET numeric format used for every decimal this class prints;
			// with "F2" a value of 1.5 becomes "1.50".
			FormattedValueDecimalsProperty = new InteractiveString( parent, m_traduction.inputs( Trad.input.DECIMALS_NUMBER ), false, "F2" );
			FormattedValueDecimalsProperty.Description = m_traduction.inputs( Trad.input.PRECISION_DESCR );

			reset = new InteractiveBoolean(parent, m_traduction.inputs(Trad.input.RESET), false, false);
			reset.Description = m_traduction.inputs(Trad.input.RESET_DESCR);

			RegisterEvent();
		}

		public override void Dispose()
		{
			// The handler is removed before base disposal so that inputMode no longer holds a
			// reference back to this input.
			UnRegisterEvent();
			base.Dispose();
		}

		public override void Reset()
		{
			incrDecr.Reset();
			inputMode.Reset();
			prMode.Reset();
			pr1.Reset();
			pr2.Reset();
			initValue.Reset();
			scaleFactor.Reset();
			reset.Update(true);// do this to avoid a systematic reset_value when pressing LOAD on params tab
		}

		private void RegisterEvent()
		{
			inputMode.PropertyUpdated += new EventHandler(TriggUpdateSupervision);
		}

		private void UnRegisterEvent()
		{
			// Removing a newly built delegate works because delegates to the same method on the
			// same target compare equal.
			inputMode.PropertyUpdated -= new EventHandler(TriggUpdateSupervision);
		}

		private void TriggUpdateSupervision(object sender, EventArgs e)
		{
			// No event is raised while nothing is subscribed.
			if (UpdateSupervision != null)
			{
				var evnt = new IntEventArgs(Convert.ToInt32(inputIndex));
				UpdateSupervision(this, evnt);
			}
		}

		public event EventHandler<IntEventArgs> UpdateSupervision;

		#region Xml / Structured storage management

		/// <summary>
		/// Each line is a self-closing element whose attributes are built by the helpers below;
		/// XMLTag reads the same four element names back.
		/// </summary>
		protected internal override void XMLTags(StreamWriter output)
		{
			output.WriteLine(String.Format("<configuration {0} />", ToXMLTags_configuration()));
			output.WriteLine(String.Format("<reset {0} />", ToXMLTags_reset()));
			output.WriteLine(String.Format("<alarms {0} />", ToXMLTags_alarms()));
			output.WriteLine(String.Format("<precision {0} />", ToXMLTags_point_position()));
		} 
		private string ToXMLTags_configuration()
		{
			// For example, inputMode 2 is written as "2", the direction flag as "True" or "False",
			// and scale factor 1 with "F2" as "1.00".
			return String.Format("input_mode=\"{0}\" counting_direction=\"{1}\" scale_factor=\"{2}\""
				, inputMode.Value.ToString("F0"), incrDecr.Value.ToString(), scaleFactor.Value.ToString(FormattedValueDecimalsProperty.Value, CultureInfo.InvariantCulture));
		}

		private string ToXMLTags_input_mode()
		{
			return String.Format("=\"{0}\"", inputMode.Value.ToString("F0"));
		}

		private string ToXMLTags_counting_direction()
		{
			return String.Format("=\"{0}\"", incrDecr.Value.ToString());
		}

		private string ToXMLTags_scale_factor()
		{
			return String.Format("=\"{0}\"", scaleFactor.Value.ToString(FormattedValueDecimalsProperty.Value, CultureInfo.InvariantCulture));
		}

		private string ToXMLTags_reset()
		{
			// The reset value uses the shared decimal format, so 0 with "F2" is written as "0.00".
			return String.Format("reset_the_counter=\"{0}\" reset_value=\"{1}\"", reset.Value.ToString(), initValue.Value.ToString(FormattedValueDecimalsProperty.Value, CultureInfo.InvariantCulture));
		}

		private string ToXMLTags_alarms()
		{
			// Both thresholds share the decimal format; the mode is written with no decimals, for
			// example "1".
			return String.Format(" mode=\"{0}\" alarm1=\"{1}\" alarm2=\"{2}\"", prMode.Value.ToString("F0"), pr1.Value.ToString(FormattedValueDecimalsProperty.Value, CultureInfo.InvariantCulture), pr2.Value.ToString(FormattedValueDecimalsProperty.Value, CultureInfo.InvariantCulture));
		}

		private string ToXMLTags_point_position()
		{
			return String.Format("point_position=\"{0}\"", FormattedValueDecimalsProperty.Value);
		}

		/// <summary>
		/// Element names other than these four are ignored, and this override does not call
		/// base.XMLTag.
		/// </summary>
		protected internal override void XMLTag(XmlReader input)
		{
			switch (input.Name)
			{
				case "configuration":
					FromXMLTag_configuration(input);
					break;
				case "reset":
					FromXMLTag_reset(input);
					break;
				case "alarms":
					FromXMLTag_alarms(input);
					break;
				case "precision":
					FromXMLTag_precision(input);
					break;
			}
		}

		private void FromXMLTag_configuration(XmlReader input)
		{
			// Each attribute is imported into the property of the same meaning, in the attribute
			// names XMLTags writes.
			base.ImportAttribute(input, "input_mode", inputMode);
			base.ImportAttribute(input, "counting_direction", incrDecr);
			ImportAttribute(input, "scale_factor", scaleFactor);
		}
		private void FromXMLTag_reset(XmlReader input)
		{
			base.ImportAttribute(input, "reset_the_counter", reset);
			ImportAttribute(input, "reset_value", initValue);
		}

		private void FromXMLTag_alarms(XmlReader input)
		{
			base.ImportAttribute(input, "mode", prMode);
			ImportAttribute(input, "alarm1", pr1);
			ImportAttribute(input, "alarm2", pr2);
		}

		private void FromXMLTag_precision(XmlReader input)
		{
			// This restores the format string itself, so it changes how every decimal is written
			// afterwards.
			base.ImportAttribute(input, "point_position", FormattedValueDecimalsProperty);
		}
		#endregion

		/// <summary>
		/// One row for the input mode is always added; the counting direction, threshold mode,
		/// thresholds, reset value, reset flag and scale factor are added only when the mode equals
		/// CNT_MODE.
		/// </summary>
		protected internal override void PrintConfig(AbstractReport report)
		{
			var table = report.GetTable(PRINT_CONFIG_TABLE_NAME);
			String category = DisplayName;
			// Convert.ToInt32 rounds a decimal to the nearest integer, so a stored 2.0 selects
			// index 2.
			int index = System.Convert.ToInt32(inputMode.Value);
			String value = m_traduction.inputs(DiscreteInputModeArray[index]);
			AddConfigRow_ForcedValue(table, category, inputMode, value);

			if (index == CNT_MODE)
			{
				int dirIndex = System.Convert.ToInt32(incrDecr.Value);
				String dirValue = m_traduction.inputs(CountingDitrectionArray[dirIndex]);
				AddConfigRow_ForcedValue(table, category, incrDecr, dirValue);

				int prI = System.Convert.ToInt32(prMode.Value);
				String prV = m_traduction.inputs(PrModeEnum[prI]);
				AddConfigRow_ForcedValue(table, category, prMode, prV);

				AddConfigRow_ForcedValue(table, category, pr1, pr1.Value.ToString( FormattedValueDecimalsProperty.Value, Thread.CurrentThread.CurrentUICulture ));
				AddConfigRow_ForcedValue(table, category, pr2, pr2.Value.ToString( FormattedValueDecimalsProperty.Value, Thread.CurrentThread.CurrentUICulture ));
				AddConfigRow_ForcedValue(table, category, initValue, initValue.Value.ToString( FormattedValueDecimalsProperty.Value, Thread.CurrentThread.CurrentUICulture ));

				// The reset flag is printed as the translated yes or no text instead of a raw
				// boolean.
				var resetString = TRANSLATIONS.Trad.GetString(reset.Value ? "APP_YES" : "APP_NO");
				AddConfigRow_ForcedValue(table, category, reset, resetString);
				AddConfigRow_ForcedValue(table, category, scaleFactor,	 scaleFactor.Value.ToString( FormattedValueDecimalsProperty.Value, Thread.CurrentThread.CurrentUICulture ) );
			}
		}
	}
}
