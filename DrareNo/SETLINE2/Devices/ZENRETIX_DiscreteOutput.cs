/*
 * Provides a fixed, 1-based wrapper over an array of discrete outputs and an abstract discrete
 * output. The output adds a pulse width, held as a list index, and a pulse value to the settings
 * of its base output. XML writing, XML reading, reset and report printing each run the base
 * behaviour first and then handle the pulse part. The pulse setters go through WriteOrUpdate, so
 * they write to the device only when it is online.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using TRANSLATIONS;
using System.Xml;

namespace DrareNo.SETLINE2.Devices
{
	public class ZENRETIX_DiscreteOutputArray
	{
		readonly ZENRETIX_DiscreteOutput[] outputs;
		int count;

		/// <summary>
		/// The array reference is kept as is, and count is fixed at the array length when the
		/// wrapper is built.
		/// </summary>
		public ZENRETIX_DiscreteOutputArray(ZENRETIX_DiscreteOutput[] array)
		{
			this.count = array.Length;
			this.outputs = array;
		}

		#region Public properties

		int Count
		{
			get { return count; }
			set { count = value; }
		}

		#endregion

		#region Indexer

		public ZENRETIX_DiscreteOutput this[int index]
		{
			get
			{
				// Valid indexes run from 1 to count, so index 1 returns outputs[0].
				if (index < 1 || index > count)
					throw new IndexOutOfRangeException();

				return outputs[index - 1];
			}
		}

		#endregion
	}
	public abstract class ZENRETIX_DiscreteOutput : ZENRETIX_Output
	{
		public readonly InteractiveList PredefinedPulseWidthProperty;
		public readonly InteractiveDecimal PulseValueProperty;

		public ZENRETIX_DiscreteOutput(ZENRETIX_ModbusBasedDevice parent, int id)
			: base(parent, id)
		{
			PredefinedPulseWidthProperty = new InteractiveList(parentDevice, Trad.GetString("ZENRETIX_PULSE_WIDTH_CAPTION"), false);
			PredefinedPulseWidthProperty.Description = Trad.GetString("ZENRETIX_PULSE_WIDTH_DESC") + " (ms)";
			PulseValueProperty = new InteractiveDecimal(parentDevice, Trad.GetString("ZENRETIX_PULSE_VALUE_CAPTION"), false, (decimal)0);
			PulseValueProperty.Description = Trad.GetString("ZENRETIX_PULSE_VALUE_DESC");
		}

		public override string DisplayName
		{
			// For example, ID 3 gives "DO#3".
			get { return String.Format("DO#{0}", this.ID); }
		}

		public virtual bool IsConfigurable
		{
			get { return true; }
		}

		#region Xml / Structured storage management

		protected internal override void XMLTags(StreamWriter output)
		{
			base.XMLTags(output);
			output.WriteLine(String.Format("<pulse {0} />", ToXMLTags_pulse()));
		}

		protected virtual string ToXMLTags_pulse()
		{
			// The width is stored as the list index, not in milliseconds; the value uses invariant
			// culture so it reads back the same under any locale.
			String str = String.Format("width=\"{0}\" value=\"{1}\" ", PredefinedPulseWidthProperty.Index, PulseValueProperty.Value.ToString( CultureInfo.InvariantCulture));
			return str;
		}

		protected internal override void XMLTag(XmlReader input)
		{
			switch (input.Name)
			{
				case "pulse":
					this.FromXMLTag_pulse(input);
					break;
			}
			// The base is called for every element, including "pulse", so "input" and "output"
			// elements are still read there.
			base.XMLTag(input);
		}

		protected virtual void FromXMLTag_pulse(XmlReader input)
		{
			this.ImportAttribute(input, "width", PredefinedPulseWidthProperty);
			this.ImportAttribute(input, "value", PulseValueProperty);
		}

		#endregion Xml / Structured storage management


		public int PulseWidth
		{
			// Returns the selected index of the predefined width list, not a width in
			// milliseconds.
			get { return PredefinedPulseWidthProperty.Index; }
			set { WriteOrUpdate(PredefinedPulseWidthProperty, value); }
		}

		public decimal PulseValue
		{
			get { return PulseValueProperty.Value; }
			set { WriteOrUpdate(PulseValueProperty, value); }
		}

		public override void Reset()
		{
			base.Reset();
			PredefinedPulseWidthProperty.Reset();
			PulseValueProperty.Reset();
		}

		protected internal override void PrintConfig(AbstractReport report)
		{
			base.PrintConfig(report);

			var table = report.GetTable(PRINT_CONFIG_TABLE_NAME);
			String category = this.DisplayName;

			// The pulse rows follow the rows the base PrintConfig has already added to the same
			// table.
			this.AddConfigRow_AutoValue(table, category, PredefinedPulseWidthProperty);
			this.AddConfigRow_AutoValue(table, category, PulseValueProperty);
		}

	}
}
