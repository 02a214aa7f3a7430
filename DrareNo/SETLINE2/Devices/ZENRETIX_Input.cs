/*
 * Holds the settings of one analog input and moves them between the parent device, XML files and
 * reports. The three-argument constructor always runs first: it sets the parent, the id and the
 * translator, and hooks InputCaliberChanged. The two-argument constructor then builds every
 * interactive property from the virtual default ranges. The plain accessors route each change
 * through WriteOrUpdate, which writes to the device when it is online and only updates the local
 * value otherwise. Settings are saved as raw, invariant-culture attributes of a format element and
 * a measure element, and point tables can be rescaled on a chosen X span. Reset restores every
 * property and then raises CaliberChanged.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Threading;
using System.Globalization;
using System.ComponentModel;
using System.Collections.Generic;

using DrareNo.SETLINE2;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Base class of every analog input of a ZENRETIX device. It holds the measured value with its
	/// caliber range, the formatted (displayed) value with its limits, offset, cut-off, filter and
	/// simulation, saves them to XML and prints them. Subclasses supply the types, calibers and
	/// functions the device accepts.
	/// </summary>
	public abstract class ZENRETIX_Input : PropertyStub
	{
		#region Nested types

		/// <summary>
		/// Members take consecutive numbers from 0, so a value's number is its position in this
		/// list, not its position in AvailableTypes; IndexOf gives the latter.
		/// </summary>
		[TypeConverter(typeof(ZENRETIX_EnumConverter))]
		public enum Types
		{
			/// <summary>
			/// Members after this one count on from 0, so inserting a member renumbers every member
			/// that follows it.
			/// </summary>
			CURRENT = 0,
			VOLTAGE,
			RESISTANCE,
			POTENTIOMETER,
			RTD,
			THERMOCOUPLE,
			FREQUENCY,
			DIGITAL,
			NPN,
			PNP,
			CALCULATION,
			NoT,
			MILLIVOLT,
			RESISTOR_RTD,
			TEMPERATURE
		}

		/// <summary>
		/// Numbered from 0 in list order like Types; IndexOf(Functions) finds the position within
		/// AvailableFunctions.
		/// </summary>
		[TypeConverter(typeof(ZENRETIX_EnumConverter))]
		public enum Functions
		{
			LINEAR = 0,
			SQUARE_ROOT,
			SEGMENTS,
			ABS,
			NoF,
			None,
			External,
			Function
		}

		/// <summary>
		/// Temperature units; ZENRETIX_Convert converts between them.
		/// </summary>
		public enum Units
		{
			/// <summary>
			/// C is 0 and F is 1, by declaration order.
			/// </summary>
			C = 0,
			F
		}

		/// <summary>
		/// A named group of display units; UnitList holds indexes into AvailableDisplayUnits.
		/// </summary>
		public class UnitGroup
		{
			public string CategorieName;
			public int[] UnitList;
		}

		/// <summary>
		/// Carries the type and caliber read when the event was raised; both fields are readonly,
		/// so a handler sees that snapshot even if the input changes afterwards.
		/// </summary>
		public class CaliberEventArgs : EventArgs
		{
			private readonly Types type;
			private readonly ZENRETIX_Caliber caliber;

			public CaliberEventArgs(Types type, ZENRETIX_Caliber caliber)
			{
				this.type = type;
				this.caliber = caliber;
			}

			public Types Type { get { return type; } }
			public ZENRETIX_Caliber Caliber { get { return caliber; } }
		}

		public delegate void CaliberEventDelegate(object sender, CaliberEventArgs args);

		#endregion

		/// <summary>
		/// Nickname of the report table PrintConfig fills. GetTable creates the table on first use,
		/// so every input printing into one report shares a single config table.
		/// </summary>
		public static readonly string PRINT_CONFIG_TABLE_NAME = "config";

		/// <summary>
		/// Suffix of resistance caliber names, e.g. "1K" + RESISTANCE_UNIT.
		/// </summary>
		public const string RESISTANCE_UNIT = " \u03A9";

		/// <summary>
		/// Built from the UI culture of the thread that constructs the input.
		/// </summary>
		protected Trad m_traduction;
		/// <summary>
		/// Decides WriteOrUpdate through Online, owns the filter, cut-off and simulation
		/// properties, and gives DisplayName its input count.
		/// </summary>
		protected readonly ZENRETIX_ModbusBasedDevice parentDevice;
		/// <summary>
		/// Goes into the base name "Input" + id and into DisplayName.
		/// </summary>
		protected int analogInputId;

		#region Interactive properties

		/// <summary>
		/// These fields are set only by the two-argument constructor and stay null after the
		/// padding constructor, so Reset, the XML methods and PrintConfig need the full
		/// constructor.
		/// </summary>
		public readonly ScalableInputValue MeasuredValueProperty;
		public readonly ScalableInputValue MeasuredValueLowerCaliberProperty;
		public readonly ScalableInputValue MeasuredValueHigherCaliberProperty;

		/// <summary>
		/// The displayed value and its observed minimum and maximum all start at 0 within the
		/// lower..higher limit span.
		/// </summary>
		public readonly ScalableInputValue FormattedValueProperty;
		public readonly ScalableInputValue FormattedValueMinimumProperty;
		public readonly ScalableInputValue FormattedValueMaximumProperty;
		public readonly ScalableInputValue FormattedValueLowerLimitProperty;
		public readonly ScalableInputValue FormattedValueHigherLimitProperty;
		public readonly ScalableInputValue FormattedValueOffsetProperty;
		/// <summary>
		/// Owned by the parent device rather than by this input; its range is 0 to 250 and it
		/// starts at 0.
		/// </summary>
		public readonly ScalableValue FormattedValueFilterProperty;

		/// <summary>
		/// Both booleans belong to the parent device and start false.
		/// </summary>
		public readonly InteractiveBoolean CutOffEnabledProperty;
		public readonly ScalableInputValue CutOffValueProperty;

		public readonly InteractiveBoolean SimulationEnabledProperty;
		public readonly ScalableInputValue SimulatedValueProperty;

		#endregion

		/// <summary>
		/// The constructor subscribes InputCaliberChanged before any outside code can, and
		/// multicast delegates run in the order added, so the input's own handler runs before other
		/// subscribers.
		/// </summary>
		public event CaliberEventDelegate CaliberChanged;
		/// <summary>
		/// Raised only through OnDisplayUnitStringChanged; this base class never calls it, so only
		/// subclasses do.
		/// </summary>
		public event EventHandler DisplayUnitStringChanged;

		#region Constructors

		/// <summary>
		/// The chained constructor runs first, so parentDevice and m_traduction are set before the
		/// properties below use them. The Default* values are virtual calls made from a
		/// constructor, so an override runs before the subclass constructor body.
		/// </summary>
		public ZENRETIX_Input(ZENRETIX_ModbusBasedDevice parent, int id)
			: this(parent, id, 0)
		{
			// Read once: later changes to the defaults do not move the ranges of properties
			// already built. With the base defaults, both spans are 0..100.
			decimal lc = DefaultLowerCaliber, hc = DefaultHigherCaliber;
			decimal ll = DefaultLowerLimit, hl = DefaultHigherLimit;

			// The measured value starts at 0 inside lc..hc.
			MeasuredValueProperty = new ScalableInputValue(this, m_traduction.inputs(Trad.input.MEASUREDVALUE), true, 0, lc, hc);
			MeasuredValueLowerCaliberProperty = new ScalableInputValue(this, Trad.GetString("INPUT_LOWER_CALIBER"), false, lc, lc, hc);
			MeasuredValueLowerCaliberProperty.Description = Trad.GetString("INPUT_LOWER_CALIBER_DESC");
			// The label comes from a virtual property, so a subclass can rename the higher bound.
			MeasuredValueHigherCaliberProperty = new ScalableInputValue(this, INPUT_HIGHER_CALIBER, false, hc, lc, hc);
			MeasuredValueHigherCaliberProperty.Description = INPUT_HIGHER_CALIBER_DESC;

			// With the base defaults, the formatted value may range from 0 to 100.
			FormattedValueProperty = new ScalableInputValue(this, m_traduction.inputs(Trad.input.FORMATTEDVALUE), true, 0, ll, hl);
			FormattedValueMinimumProperty = new ScalableInputValue(this, m_traduction.inputs(Trad.input.FORMATTEDVALUE_MIN), true, 0, ll, hl);
			FormattedValueMaximumProperty = new ScalableInputValue(this, m_traduction.inputs(Trad.input.FORMATTEDVALUE_MAX), true, 0, ll, hl);
			FormattedValueLowerLimitProperty = new ScalableInputValue(this, Trad.GetString("INPUT_LOWER_DISPLAY"), false, ll, ll, hl);
			FormattedValueLowerLimitProperty.Description = Trad.GetString("INPUT_LOWER_DISPLAY_DESC");
			FormattedValueHigherLimitProperty = new ScalableInputValue(this, INPUT_HIGHER_DISPLAY, false, hl, ll, hl);
			FormattedValueHigherLimitProperty.Description = INPUT_HIGHER_DISPLAY_DESC;
			// The offset may move the display over the whole span in either direction.
			FormattedValueOffsetProperty = new ScalableInputValue(this, m_traduction.inputs(Trad.input.FORMATTEDVALUE_OFFSET), false, 0, ll - hl, hl - ll);
			FormattedValueOffsetProperty.Description = m_traduction.inputs(Trad.input.FORMATTEDVALUE_OFFSET_DESC);
			// Uses parentDevice as owner, unlike the ScalableInputValue properties, which are
			// given this input.
			FormattedValueFilterProperty = new ScalableValue(parentDevice, m_traduction.inputs(Trad.input.FORMATTEDVALUE_FILTER), false, 0, 0, 250);
			FormattedValueFilterProperty.Description = m_traduction.inputs(Trad.input.FORMATTEDVALUE_FILTER_DESC);

			CutOffEnabledProperty = new InteractiveBoolean(parentDevice, m_traduction.inputs(Trad.input.CUTOFFENABLED), false, false);
			CutOffEnabledProperty.Description = m_traduction.inputs(Trad.input.CUTOFFENABLED_DESC);
			// Starts at the lower limit, so the cut-off point sits at the bottom of the display
			// span.
			CutOffValueProperty = new ScalableInputValue(this, m_traduction.inputs(Trad.input.FORMATTEDVALUE_CUTOFF), false, ll, ll, hl);
			CutOffValueProperty.Description = m_traduction.inputs(Trad.input.FORMATTEDVALUE_CUTOFF_DESC);

			SimulationEnabledProperty = new InteractiveBoolean(parentDevice, m_traduction.inputs(Trad.input.SIMULATION_ENABLED), false, false);
			SimulationEnabledProperty.Description = m_traduction.inputs(Trad.input.SIMULATION_ENABLED_DESC);
			// Skippable: the poll that follows a write may still carry the value held before it.
			SimulatedValueProperty = new SkippableInputValue(this, m_traduction.inputs(Trad.input.SIMULATEDVALUE), false, ll, ll, hl);
			SimulatedValueProperty.Description = m_traduction.inputs(Trad.input.SIMULATEDVALUE_DESC);
		}

		/// <summary>
		/// Constructor for extension modules: only the identity of the input is set, no property
		/// is created.
		/// </summary>
		public ZENRETIX_Input(ZENRETIX_ModbusBasedDevice parent, int id, int padding)
			: base("Input" + id.ToString())
		{
			parentDevice = parent;
			analogInputId = id;
			// Every string fetched through m_traduction uses the culture captured here.
			m_traduction = new Trad(Thread.CurrentThread.CurrentUICulture);
#pragma warning disable 618
			CaliberChanged += InputCaliberChanged;
#pragma warning restore 618
		}

		#endregion

		#region Identity

		public int ID
		{
			get { return analogInputId; }
		}

		public ZENRETIX_ModbusBasedDevice Parent
		{
			get { return parentDevice; }
		}

		/// <summary>
		/// For example, with two inputs on the device, input 2 gets the INPUT_ID pattern formatted
		/// with 2; with one input, the plain INPUT text is used and no number appears.
		/// </summary>
		public override string DisplayName
		{
			get
			{
				// The input number appears only when the device has several inputs.
				if (parentDevice.AnalogInputsCount > 1)
					return String.Format(m_traduction.inputs(Trad.input.INPUT_ID), ID);
				else
					return m_traduction.inputs(Trad.input.INPUT);
			}
		}

		public virtual bool IsConfigurable
		{
			get { return true; }
		}

		#endregion

		#region Type, function and caliber

		/// <summary>
		/// OnCaliberChanged reads Type and Caliber, so implementations must return current values
		/// when the event is raised.
		/// </summary>
		public abstract Types Type { get; set; }
		public abstract Types[] AvailableTypes { get; }
		public abstract Functions Function { get; set; }
		public abstract Functions[] AvailableFunctions { get; }
		public abstract Units[] AvailableDisplayUnits { get; }
		public abstract UnitGroup[] AvailableUnitGroups { get; }
		/// <summary>
		/// May be null; MeasuredUnit then returns null.
		/// </summary>
		public abstract ZENRETIX_Caliber Caliber { get; }
		public abstract int CaliberIndex { get; }

		/// <summary>
		/// Index of the type in AvailableTypes, used with the scale grids.
		/// </summary>
		protected internal virtual int TypeIndex
		{
			// Returns -1 when Type is not among AvailableTypes; the analog input panel assigns the
			// result to a ComboBox SelectedIndex, where -1 clears the selection.
			get { return IndexOf(Type); }
		}

		public int IndexOf(Types type)
		{
			return IndexOf(type, AvailableTypes);
		}

		public int IndexOf(Functions function)
		{
			return IndexOf(function, AvailableFunctions);
		}

		/// <summary>
		/// Position of v in arr, or -1 when it is absent or arr is null.
		/// </summary>
		public static int IndexOf<T>(T v, T[] arr)
		{
			if (arr == null)
				return -1;
			// Array.IndexOf compares with default equality, so enum members match by value.
			return Array.IndexOf(arr, v);
		}

		protected bool IsAvailable(Types type)
		{
			// A null AvailableTypes makes every type unavailable.
			return IndexOf(type) != -1;
		}

		#endregion

		#region Value ranges

		/// <summary>Lowest displayable value.</summary>
		public abstract decimal LowestLimit { get; }
		/// <summary>Highest displayable value.</summary>
		public abstract decimal HighestLimit { get; }

		/// <summary>
		/// Fixed raw bounds that do not depend on the calibers; subclasses override them when their
		/// range differs.
		/// </summary>
		public virtual decimal RawLowestLimit
		{
			get { return -19999; }
		}

		public virtual decimal RawHighestLimit
		{
			get { return 99999; }
		}

		/// <summary>
		/// The Effective* members forward to the current limits in this class, and subclasses may
		/// override them.
		/// </summary>
		public virtual decimal EffectiveLowerLimit
		{
			get { return LowerLimit; }
		}

		public virtual decimal EffectiveHigherLimit
		{
			get { return HigherLimit; }
		}

		public virtual decimal EffectiveLowestLimit
		{
			get { return LowestLimit; }
		}

		public virtual decimal EffectiveHighestLimit
		{
			get { return HighestLimit; }
		}

		public virtual decimal DefaultLowerCaliber
		{
			get { return 0; }
		}

		public virtual decimal DefaultHigherCaliber
		{
			get { return 100; }
		}

		public virtual decimal DefaultLowerLimit
		{
			get { return 0; }
		}

		public virtual decimal DefaultHigherLimit
		{
			get { return 100; }
		}

		/// <summary>
		/// Three decimal places unless a subclass overrides it.
		/// </summary>
		public virtual int DefaultDecimalPlaces
		{
			get { return 3; }
		}

		/// <summary>
		/// Power of ten dividing the raw display values.
		/// </summary>
		public virtual int FormattedValueDivider
		{
			// 0 means division by 10^0 = 1, so raw and displayed values match. The setter throws
			// unless a subclass overrides it.
			get { return 0; }
			set { throw new UnsupportedFeatureException("FormattedValueDivider"); }
		}

		public virtual int FormattedValueMaxDivider
		{
			// With a maximum of 0, no division other than by 1 is offered.
			get { return 0; }
		}

		#endregion

		#region Capabilities and labels

		public virtual bool IsRuptureSupported
		{
			get { return false; }
		}

		public virtual bool IsOverflowSupported
		{
			get { return true; }
		}

		public virtual bool IsUnderflowSupported
		{
			get { return true; }
		}

		/// <summary>
		/// Sentinel raw values the device sends instead of a measurement; the supervision uses the
		/// same values.
		/// </summary>
		public virtual float RuptureIndication
		{
			// The three sentinels lie outside the RawLowestLimit..RawHighestLimit span of the base
			// class.
			get { return 100000f; }
		}

		public virtual float OverflowIndication
		{
			get { return 150000f; }
		}

		public virtual float UnderflowIndication
		{
			get { return -150000f; }
		}

		public virtual bool CutOffSupported
		{
			get { return true; }
		}

		/// <summary>
		/// True when the cut-off applies to the displayed value (Y), false for the measure (X).
		/// </summary>
		public virtual bool CutOffOrientation
		{
			// CutOffOrientation has no effect on SqrtInputTrend, which always crops the low end of
			// Y.
			get { return true; }
		}

		/// <summary>
		/// True for inputs whose measure is converted (scaled) into the displayed value.
		/// </summary>
		public virtual bool ProcessInput
		{
			get { return true; }
		}

		public virtual string DisplayUnitString
		{
			// Null means the input has no display unit text of its own.
			get { return null; }
		}

		public virtual string MeasuredUnit
		{
			get
			{
				// Caliber is read once, so the null test and the Unit read use the same object.
				ZENRETIX_Caliber c = Caliber;
				return (c == null) ? null : c.Unit;
			}
		}

		/// <summary>
		/// These label properties are read by the constructor, so overrides run before the subclass
		/// constructor body.
		/// </summary>
		protected virtual string INPUT_HIGHER_CALIBER
		{
			get { return Trad.GetString("INPUT_HIGHER_CALIBER"); }
		}

		protected virtual string INPUT_HIGHER_CALIBER_DESC
		{
			get { return Trad.GetString("INPUT_HIGHER_CALIBER_DESC"); }
		}

		protected virtual string INPUT_HIGHER_DISPLAY
		{
			get { return Trad.GetString("INPUT_HIGHER_DISPLAY"); }
		}

		protected virtual string INPUT_HIGHER_DISPLAY_DESC
		{
			get { return Trad.GetString("INPUT_HIGHER_DISPLAY_DESC"); }
		}

		#endregion

		#region Plain accessors

		/// <summary>
		/// Getters return the local value; setters go through WriteOrUpdate, so offline edits only
		/// change the local copy.
		/// </summary>
		public bool CutOffEnabled
		{
			get { return CutOffEnabledProperty.Value; }
			set { WriteOrUpdate(CutOffEnabledProperty, value); }
		}

		public bool SimulationEnabled
		{
			get { return SimulationEnabledProperty.Value; }
			set { WriteOrUpdate(SimulationEnabledProperty, value); }
		}

		public decimal CutOff
		{
			get { return CutOffValueProperty.Value; }
			set { WriteOrUpdate(CutOffValueProperty, value); }
		}

		public decimal Offset
		{
			get { return FormattedValueOffsetProperty.Value; }
			set { WriteOrUpdate(FormattedValueOffsetProperty, value); }
		}

		public decimal Filter
		{
			get { return FormattedValueFilterProperty.Value; }
			set { WriteOrUpdate(FormattedValueFilterProperty, value); }
		}

		public decimal LowerLimit
		{
			get { return FormattedValueLowerLimitProperty.Value; }
			set { WriteOrUpdate(FormattedValueLowerLimitProperty, value); }
		}

		public decimal HigherLimit
		{
			get { return FormattedValueHigherLimitProperty.Value; }
			set { WriteOrUpdate(FormattedValueHigherLimitProperty, value); }
		}

		public decimal SimulatedValue
		{
			get { return SimulatedValueProperty.Value; }
			set { WriteOrUpdate(SimulatedValueProperty, value); }
		}

		public decimal LowerCaliber
		{
			get { return MeasuredValueLowerCaliberProperty.Value; }
			set { WriteOrUpdate(MeasuredValueLowerCaliberProperty, value); }
		}

		public decimal HigherCaliber
		{
			get { return MeasuredValueHigherCaliberProperty.Value; }
			set { WriteOrUpdate(MeasuredValueHigherCaliberProperty, value); }
		}

		#endregion

		#region Events

		/// <summary>
		/// Builds the event arguments from Type and Caliber at the moment of the call.
		/// </summary>
		protected void OnCaliberChanged()
		{
			if (CaliberChanged != null)
				CaliberChanged(this, new CaliberEventArgs(Type, Caliber));
		}

		protected void OnDisplayUnitStringChanged()
		{
			if (DisplayUnitStringChanged != null)
				DisplayUnitStringChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Called on every CaliberChanged of this input; subclasses adjust their bounds here.
		/// </summary>
		[Obsolete]
		protected virtual void InputCaliberChanged(object sender, CaliberEventArgs args)
		{
		}

		#endregion

		#region WriteOrUpdate
		// Write when the device is online, Update otherwise.

		protected void WriteOrUpdate(InteractiveDecimal p, decimal value)
		{
			// Online is read on every call, so a device going offline between two setter calls
			// turns the second call into an Update.
			if (parentDevice.Online)
				p.Write(value);
			else
				p.Update(value);
		}

		protected void WriteOrUpdate(InteractiveBoolean p, bool value)
		{
			if (parentDevice.Online)
				p.Write(value);
			else
				p.Update(value);
		}

		protected void WriteOrUpdate(InteractiveString p, string value)
		{
			if (parentDevice.Online)
				p.Write(value);
			else
				p.Update(value);
		}

		#endregion

		#region XML

		/// <summary>
		/// Raw values, invariant culture, as the alarm relays write theirs.
		/// </summary>
		protected virtual string ToXMLTags_format()
		{
			// Attribute names match those FromXMLTag_format reads. Booleans format as True or
			// False, and numbers use the invariant culture, so 12.5 is written as "12.5" under any
			// culture.
			return String.Format("low=\"{0}\" high=\"{1}\" offset=\"{2}\" cutoff_enabled=\"{3}\" cutoff=\"{4}\" filter=\"{5}\" simulation=\"{6}\" simulated=\"{7}\"",
				Raw(FormattedValueLowerLimitProperty), Raw(FormattedValueHigherLimitProperty),
				Raw(FormattedValueOffsetProperty), CutOffEnabledProperty.Value, Raw(CutOffValueProperty),
				Raw(FormattedValueFilterProperty), SimulationEnabledProperty.Value, Raw(SimulatedValueProperty));
		}

		protected virtual void FromXMLTag_format(XmlReader input)
		{
			// An element lacking one of these attributes resets that property to its default
			// instead of keeping the current value.
			ImportAttribute(input, "low", FormattedValueLowerLimitProperty);
			ImportAttribute(input, "high", FormattedValueHigherLimitProperty);
			ImportAttribute(input, "offset", FormattedValueOffsetProperty);
			ImportAttribute(input, "cutoff_enabled", CutOffEnabledProperty);
			ImportAttribute(input, "cutoff", CutOffValueProperty);
			ImportAttribute(input, "filter", FormattedValueFilterProperty);
			ImportAttribute(input, "simulation", SimulationEnabledProperty);
			ImportAttribute(input, "simulated", SimulatedValueProperty);
		}

		protected virtual string ToXMLTags_measure()
		{
			return String.Format("low=\"{0}\" high=\"{1}\"",
				Raw(MeasuredValueLowerCaliberProperty), Raw(MeasuredValueHigherCaliberProperty));
		}

		protected virtual void FromXMLTag_measure(XmlReader input)
		{
			// The lower caliber is imported before the higher one.
			ImportAttribute(input, "low", MeasuredValueLowerCaliberProperty);
			ImportAttribute(input, "high", MeasuredValueHigherCaliberProperty);
		}

		private static string Raw(ScalableValue v)
		{
			// Writes RawValue rather than Value, so the file holds raw values.
			return v.RawValue.ToString(CultureInfo.InvariantCulture);
		}

		protected internal virtual void XMLTags(StreamWriter output)
		{
			// Format is written before measure, but XMLTag dispatches by element name, so a file
			// is read the same way in either order.
			output.WriteLine(String.Format("<format {0} />", ToXMLTags_format()));
			output.WriteLine(String.Format("<measure {0} />", ToXMLTags_measure()));
		}

		protected internal virtual void XMLTag(XmlReader input)
		{
			// Unknown element names are ignored here; subclasses override XMLTag to handle their
			// own elements.
			switch (input.Name)
			{
				case "format":
					FromXMLTag_format(input);
					break;
				case "measure":
					FromXMLTag_measure(input);
					break;
			}
		}

		/// <summary>
		/// Reads to the end of the reader and passes every element to XMLTag.
		/// </summary>
		internal void XMLParse(XmlReader input)
		{
			while (input.Read())
			{
				// Elements at any depth reach XMLTag, including nested ones.
				if (input.NodeType == XmlNodeType.Element)
					XMLTag(input);
			}
		}

		/// <summary>
		/// The file holds raw values; a missing or bad attribute resets the property.
		/// </summary>
		protected void ImportAttribute(XmlReader input, string attributeName, ScalableValue ip)
		{
			string s = input.GetAttribute(attributeName);
			try
			{
				// Only FormatException is caught below; any other exception from Parse leaves this
				// method.
				if (s == null)
					ip.Reset();
				else
					ip.RawUpdate(Decimal.Parse(s, CultureInfo.InvariantCulture));
			}
			catch (FormatException)
			{
				ip.Reset();
			}
		}

		/// <summary>
		/// Writes the table as &lt;tag&gt;&lt;point x="" y="" /&gt;...&lt;/tag&gt;.
		/// </summary>
		protected void ExportSegments(StreamWriter output, InteractiveTable table, string tag)
		{
			output.WriteLine(String.Format("<{0}>", tag));
			// Points are written in table order, each coordinate in invariant culture.
			for (int i = 0; i < table.Size; i++)
			{
				output.WriteLine(String.Format("<point x=\"{0}\" y=\"{1}\" />",
					table.GetX(i).ToString(CultureInfo.InvariantCulture), table.GetY(i).ToString(CultureInfo.InvariantCulture)));
			}
			output.WriteLine(String.Format("</{0}>", tag));
		}

		/// <summary>
		/// The X values are written rescaled from the table's X span onto xMin..xMax, so the file
		/// does not depend on the calibers in use.
		/// </summary>
		protected void ExportSegments(StreamWriter output, InteractiveTable table, string tag, decimal xMin, decimal xMax)
		{
			output.WriteLine(String.Format("<{0}>", tag));
			for (int i = 0; i < table.Size; i++)
			{
				// For example, with a table X span of 4..20 exported onto 0..100, x = 12 gives 0 +
				// (12 − 4) × 100 / 16 = 50.
				decimal x = Rescale(table.GetX(i), table.XMin, table.XMax, xMin, xMax);
				output.WriteLine(String.Format("<point x=\"{0}\" y=\"{1}\" />",
					x.ToString(CultureInfo.InvariantCulture), table.GetY(i).ToString(CultureInfo.InvariantCulture)));
			}
			output.WriteLine(String.Format("</{0}>", tag));
		}

		protected void ImportSegments(XmlReader input, InteractiveTable table)
		{
			List<decimal> x, y;
			ReadPoints(input, out x, out y);
			// The points read replace the whole content of the table.
			table.Update(x.ToArray(), y.ToArray());
		}

		/// <summary>
		/// Inverse of ExportSegments with the same xMin..xMax: X is mapped back onto the table's
		/// current X span.
		/// </summary>
		protected void ImportSegments(XmlReader input, InteractiveTable table, decimal xMin, decimal xMax)
		{
			List<decimal> x, y;
			ReadPoints(input, out x, out y);
			// The span is read before Update, so points map onto the table's current span. For
			// example, file span 0..100 onto table span 4..20 maps x = 50 back to 4 + 50 × 16 /
			// 100 = 12.
			decimal lo = table.XMin, hi = table.XMax;
			for (int i = 0; i < x.Count; i++)
				x[i] = Rescale(x[i], xMin, xMax, lo, hi);
			table.Update(x.ToArray(), y.ToArray());
		}

		private static decimal Rescale(decimal v, decimal fromMin, decimal fromMax, decimal toMin, decimal toMax)
		{
			// Linear map. Equal fromMin and fromMax make the decimal division throw
			// DivideByZeroException.
			return toMin + (v - fromMin) * (toMax - toMin) / (fromMax - fromMin);
		}

		private static void ReadPoints(XmlReader input, out List<decimal> x, out List<decimal> y)
		{
			x = new List<decimal>();
			y = new List<decimal>();
			// Reads to the end of the reader; every element named point counts, wherever it is
			// nested.
			while (input.Read())
			{
				if (input.NodeType == XmlNodeType.Element && input.Name == "point")
				{
					// A point without an x or y attribute passes null to Decimal.Parse, which
					// throws ArgumentNullException.
					x.Add(Decimal.Parse(input.GetAttribute("x"), CultureInfo.InvariantCulture));
					y.Add(Decimal.Parse(input.GetAttribute("y"), CultureInfo.InvariantCulture));
				}
			}
		}

		#endregion

		#region Report

		protected internal void AddConfigRow_AutoValue(ReportTable table, string category, InteractiveProperty ip)
		{
			// Delegates to the parent, so rows follow the parent device's report format.
			Parent.AddConfigRow_AutoValue(table, category, ip);
		}

		protected internal void AddConfigRow_ForcedValue(ReportTable table, string category, InteractiveProperty ip, string currentValue)
		{
			Parent.AddConfigRow_ForcedValue(table, category, ip, currentValue);
		}

		protected internal virtual void PrintConfig(AbstractReport report)
		{
			// Rows are grouped under the input's DisplayName; only the limits, offset and filter
			// are printed here, and subclasses can add more.
			ReportTable t = report.GetTable(PRINT_CONFIG_TABLE_NAME);
			string name = DisplayName;
			Parent.AddConfigRow_AutoValue(t, name, FormattedValueLowerLimitProperty);
			Parent.AddConfigRow_AutoValue(t, name, FormattedValueHigherLimitProperty);
			Parent.AddConfigRow_AutoValue(t, name, FormattedValueOffsetProperty);
			Parent.AddConfigRow_AutoValue(t, name, FormattedValueFilterProperty);
		}

		/// <summary>
		/// A new trend object on every read; the caller disposes it.
		/// </summary>
		public virtual ZENRETIX_InputTrend Trend
		{
			// Chooses the linear trend; subclasses can return another trend, such as
			// SqrtInputTrend.
			get { return new LineInputTrend(this); }
		}

		#endregion

		#region Lifecycle

		public virtual void Reset()
		{
			// Every property is restored before the event below is raised, so handlers see only
			// default values.
			MeasuredValueProperty.Reset();
			MeasuredValueLowerCaliberProperty.Reset();
			MeasuredValueHigherCaliberProperty.Reset();
			FormattedValueProperty.Reset();
			FormattedValueMinimumProperty.Reset();
			FormattedValueMaximumProperty.Reset();
			FormattedValueLowerLimitProperty.Reset();
			FormattedValueHigherLimitProperty.Reset();
			FormattedValueOffsetProperty.Reset();
			FormattedValueFilterProperty.Reset();
			CutOffEnabledProperty.Reset();
			CutOffValueProperty.Reset();
			SimulationEnabledProperty.Reset();
			SimulatedValueProperty.Reset();
			// The bounds derived from the caliber follow the restored defaults.
			OnCaliberChanged();
		}

		/// <summary>
		/// Throws UnsupportedFeatureException when the settings do not fit this device.
		/// </summary>
		public virtual void CheckCompatibility()
		{
		}

		#endregion

		#region Support information

		/// <summary>
		/// Firmware note for a type, caliber or function, or null when it is supported.
		/// </summary>
		[Obsolete]
		public virtual string GetSupportInformation(object o)
		{
			// The default reports every type, caliber and function as supported.
			return null;
		}

		public virtual string GetSupportInformation(InteractiveProperty ip, object val)
		{
#pragma warning disable 618
			// The property is dropped and only the value is forwarded, so a subclass that
			// overrides only the one-argument form is still consulted.
			return GetSupportInformation(val);
#pragma warning restore 618
		}

		#endregion
	}
}
