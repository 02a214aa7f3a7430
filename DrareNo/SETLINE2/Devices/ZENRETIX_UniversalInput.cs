/*
 * Models an analog input that can measure current, voltage, resistance, potentiometer, RTD or
 * thermocouple signals, and keeps one caliber selection for each type so that switching Type
 * restores that type's last choice. Each caliber property stores an index into an Available* array
 * that a concrete subclass supplies, and the typed getters and setters translate between that
 * index and a ZENRETIX_Caliber. When the caliber of the active type changes, InputCaliberChanged
 * runs a fixed sequence of Fix* steps. These steps recompute value limits, sensitivity, segment
 * source, editability and resolution according to whether the input is a process input or a
 * temperature input. The class also writes and reads its caliber, cold-junction, temperature-unit
 * and resistance-segment settings as XML, and adds them to the printed configuration report.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

using TRANSLATIONS;
using DrareNo.SETLINE2;



namespace DrareNo.SETLINE2.Devices
{

/// <summary>
/// Concrete subclasses supply the Available* arrays, and through them decide which calibers,
/// sensors and temperature units a device offers.
/// </summary>
public abstract class ZENRETIX_UniversalInput : ZENRETIX_ScalableInput
{
	/*************************
	 * INTERACTIVE PROPERTIES
	 */
	public readonly InteractiveDecimal CurrentCaliberProperty;
	public readonly InteractiveDecimal VoltageCaliberProperty;
	public readonly InteractiveDecimal ResistanceCaliberProperty;
	public readonly InteractiveDecimal PotentiometerCaliberProperty;
	public readonly InteractiveDecimal RtdSensorProperty;
	public readonly InteractiveDecimal ThermocoupleProperty;
	public readonly InteractiveBoolean ExternalColdJunctionCompensationProperty;
	/// <summary>
	/// Linearisation segments for resistance inputs; InputCaliberChanged makes them the active
	/// segment source when Type is RESISTANCE.
	/// </summary>
	public readonly ResistanceInputSegments ResistanceSegmentsProperty;
	public readonly InteractiveDecimal TemperatureUnitProperty;

	/// <summary>
	/// Each caliber property's update handler reacts only when its type is the active Type. A
	/// change to an inactive type's caliber is stored but does not rebuild the limits until that
	/// type is selected.
	/// </summary>
	public ZENRETIX_UniversalInput (ZENRETIX_ModbusBasedDevice parent, int id) : base (parent, id)
	{
		CurrentCaliberProperty = new InteractiveDecimal (parentDevice, Trad.GetString ("ELEC_CURRENT"),
		            false, DefaultCurrentCaliber);
		CurrentCaliberProperty.Description = m_traduction.calibers (Trad.caliber.CURRENT_DESC);
		CurrentCaliberProperty.PropertyUpdated += CurrentCaliberProperty_PropertyUpdated;
		VoltageCaliberProperty = new InteractiveDecimal (parentDevice, Trad.GetString ("ELEC_VOLTAGE"),
		            false, DefaultVoltageCaliber);
		VoltageCaliberProperty.Description = m_traduction.calibers (Trad.caliber.VOLTAGE_DESC);
		VoltageCaliberProperty.PropertyUpdated += VoltageCaliberProperty_PropertyUpdated;
		ResistanceCaliberProperty = new InteractiveDecimal (parentDevice, m_traduction.calibers (Trad.caliber.RESISTANCE),
		            false, 0M);
		ResistanceCaliberProperty.Description = m_traduction.calibers (Trad.caliber.RESISTANCE_DESC);
		ResistanceCaliberProperty.PropertyUpdated += ResistanceCaliberProperty_PropertyUpdated;
		PotentiometerCaliberProperty = new InteractiveDecimal (parentDevice, m_traduction.calibers (Trad.caliber.POTENTIOMETER),
		            false, 0M);
		PotentiometerCaliberProperty.Description = m_traduction.calibers (Trad.caliber.POTENTIOMETER_DESC);
		PotentiometerCaliberProperty.PropertyUpdated += PotentiometerCaliberProperty_PropertyUpdated;
		RtdSensorProperty = new InteractiveDecimal (parentDevice, m_traduction.calibers (Trad.caliber.RTDSENSOR),
		            false, 0M);
		RtdSensorProperty.Description = m_traduction.calibers (Trad.caliber.RTDSENSOR_DESC);
		RtdSensorProperty.PropertyUpdated += RtdSensorProperty_PropertyUpdated;
		ThermocoupleProperty = new InteractiveDecimal (parentDevice, m_traduction.calibers (Trad.caliber.THERMOCOUPLE),
		            false, DefaultThermocoupleCaliber);
		ThermocoupleProperty.Description = m_traduction.calibers (Trad.caliber.THERMOCOUPLE_DESC);
		ThermocoupleProperty.PropertyUpdated += ThermocoupleProperty_PropertyUpdated;
		ExternalColdJunctionCompensationProperty = new InteractiveBoolean (parentDevice,
		        m_traduction.inputs (Trad.input.EXTERNALCJC), false, false);
		ExternalColdJunctionCompensationProperty.Description = m_traduction.inputs (Trad.input.EXTERNALCJC_DESC);
		TemperatureUnitProperty = new InteractiveDecimal (parentDevice,
		        m_traduction.inputs (Trad.input.TEMPERATUREUNIT), false, 0M);
		TemperatureUnitProperty.Description = m_traduction.inputs (Trad.input.TEMPERATUREUNIT_DESC);
		TemperatureUnitProperty.PropertyUpdated += TemperatureUnitProperty_PropertyUpdated;

		// Starts as an identity mapping with two points, 0 to 1000 on both axes, until a stored
		// configuration or the user replaces it.
		ResistanceSegmentsProperty = new ResistanceInputSegments (this, m_traduction.inputs(Trad.input.RESISTANCEPOINTS), new decimal[] {0M, 1000M}, new decimal[] {0M, 1000M});
		ResistanceSegmentsProperty.Description = m_traduction.inputs(Trad.input.RESISTANCEPOINTS_DESC);

		SegmentsProperty.Default = ProcessInputSegmentsProperty;
		SegmentsProperty.OnPropertyUpdated (); /* force our Default to be recomputed */
	}

	/// <summary>
	/// Resolves the caliber of the active Type through the typed getters, so an out-of-range stored
	/// index surfaces here as an array index exception. Types with no case here throw.
	/// </summary>
	public override ZENRETIX_Caliber Caliber
	{
		get {
			switch (Type)
			{
			case Types.CURRENT:
				return CurrentCaliber;
			case Types.VOLTAGE:
				return VoltageCaliber;
			case Types.RESISTANCE:
				return ResistanceCaliber;
			case Types.POTENTIOMETER:
				return PotentiometerCaliber;
			case Types.RTD:
				return RtdSensor;
			case Types.THERMOCOUPLE:
				return Thermocouple;
			default:
				throw new Exception ("Unknown type " + Type.ToString () + " in Caliber property.");
			}
		}
	}
	
	/*
	 * These are inputs that support conversion operations.
	 */
	public virtual bool IsProcessInput (Types type)
	{
		switch (type) {
		case Types.CURRENT:
		case Types.VOLTAGE:
		case Types.POTENTIOMETER:
			return true;
		}
		return false;
	}

	public override bool IsRuptureSupported
	{
		get { return true; }
	}

	public override bool ProcessInput
	{
		get { return IsProcessInput (Type); }
	}
	
	/// <summary>
	/// Returns the raw stored index for the active type, except for POTENTIOMETER, which always
	/// reports 0 whatever its property holds.
	/// </summary>
	public override int CaliberIndex
	{
		get {
			switch (Type)
			{
			case Types.CURRENT:
				return (int)CurrentCaliberProperty.Value;
			case Types.VOLTAGE:
				return (int)VoltageCaliberProperty.Value;
			case Types.RESISTANCE:
				return (int)ResistanceCaliberProperty.Value;
			case Types.POTENTIOMETER:
				return 0;
			case Types.RTD:
				return (int)RtdSensorProperty.Value;
			case Types.THERMOCOUPLE:
				return (int)ThermocoupleProperty.Value;
			default:
				throw new Exception ("not implemented");
			}
		}
	}

	/*
	 * CURRENT
	 */
	protected virtual decimal DefaultCurrentCaliber { get { return 0M; } }

	public ZENRETIX_Caliber CurrentCaliber
	{
		// The stored decimal is truncated to int. With Value 2 and three available calibers, the
		// getter returns the third entry, and a stored index at or past the array length throws.
		get {
			int index = (int)CurrentCaliberProperty.Value;
			return AvailableCurrentCalibers[index];
		}

		// A caliber not found in AvailableCurrentCalibers, where IndexOf gives -1, is rejected
		// before anything is written.
		set {
			int index = IndexOf (value, AvailableCurrentCalibers);
			if (index == -1)
				throw new IndexOutOfRangeException ();
			WriteOrUpdate (CurrentCaliberProperty, index);
		}
	}

	void CurrentCaliberProperty_PropertyUpdated (object sender, EventArgs e)
	{
		if (Type == Types.CURRENT)
		{
			OnCaliberChanged ();
		}
	}

	/// <summary>
	/// The order of this array defines the meaning of stored indices, so reordering it changes
	/// which caliber a saved configuration selects.
	/// </summary>
	public abstract ZENRETIX_Caliber[] AvailableCurrentCalibers { get; } /* delegated to actual implementation */

	/*
	 * VOLTAGE
	 */
	protected virtual decimal DefaultVoltageCaliber { get { return 0M; } }

	public ZENRETIX_Caliber VoltageCaliber
	{
		get {
			int index = (int)VoltageCaliberProperty.Value;
			return AvailableVoltageCalibers[index];
		}

		set {
			int index = IndexOf (value, AvailableVoltageCalibers);
			if (index == -1)
				throw new IndexOutOfRangeException ();
			WriteOrUpdate (VoltageCaliberProperty, index);
		}
	}

	void VoltageCaliberProperty_PropertyUpdated (object sender, EventArgs e)
	{
		if (Type == Types.VOLTAGE)
		{
			OnCaliberChanged ();
		}
	}

	public abstract ZENRETIX_Caliber[] AvailableVoltageCalibers { get; } /* delegated to actual implementation */

	/*
	 * TEMPERATURE UNIT
	 */
	void TemperatureUnitProperty_PropertyUpdated (object sender, EventArgs e)
	{
		OnCaliberChanged ();
	}

	public Units TemperatureUnit
	{
		get {
			int index = (int)TemperatureUnitProperty.Value;
			return AvailableTemperatureUnits[index];
		}

		set {
			int index = IndexOf (value, AvailableTemperatureUnits);
			WriteOrUpdate (TemperatureUnitProperty, index);
		}
	}

	/// <summary>
	/// The base version looks only at the type and ignores the caliber; the caliber argument lets
	/// overrides decide per caliber.
	/// </summary>
	public virtual bool IsTemperatureDisplay (Types typ, ZENRETIX_Caliber cal)
	{
		switch (typ) {
		case Types.RTD:
		case Types.THERMOCOUPLE:
			return true;
		}
		return false;
	}

	public virtual bool IsTemperatureMeasure (Types typ, ZENRETIX_Caliber cal)
	{
		switch (typ) {
		case Types.RTD:
		case Types.THERMOCOUPLE:
			return true;
		}
		return false;
	}

	public bool IsTemperatureInput (Types typ, ZENRETIX_Caliber cal)
	{
		return IsTemperatureMeasure (typ, cal) || IsTemperatureDisplay (typ, cal);
	}	
	
	/// <summary>
	/// TemperatureDisplay and TemperatureMeasure read the active Caliber, so they throw under the
	/// same conditions as the Caliber getter.
	/// </summary>
	public bool TemperatureInput	{
		get { return TemperatureMeasure || TemperatureDisplay; }
	}
	
	public bool TemperatureDisplay	{
		get { return IsTemperatureDisplay (Type, Caliber); }
	}
	
	public bool TemperatureMeasure	{
		get { return IsTemperatureMeasure (Type, Caliber); }
	}

	public abstract Units[] AvailableTemperatureUnits { get; } /* delegated to actual implementation */

	/*
	 * RESISTANCE
	 */
	public virtual decimal ResistanceStorageToDisplayScale
	{
		get {
			return 1000M;
		}
	}

	public ZENRETIX_Caliber ResistanceCaliber
	{
		get {
			int index = (int)ResistanceCaliberProperty.Value;
			return AvailableResistanceCalibers[index];
		}

		set {
			int index = IndexOf (value, AvailableResistanceCalibers);
			if (index == -1)
				throw new IndexOutOfRangeException ();
			WriteOrUpdate (ResistanceCaliberProperty, index);
		}
	}

	/// <summary>
	/// This handler is protected virtual, unlike the other caliber handlers, so subclasses can
	/// extend how resistance caliber changes are handled.
	/// </summary>
	protected virtual void ResistanceCaliberProperty_PropertyUpdated (object sender, EventArgs e)
	{
		if (Type == Types.RESISTANCE)
		{
			OnCaliberChanged ();
		}
	}

	public abstract ZENRETIX_Caliber[] AvailableResistanceCalibers { get; } /* delegated to actual implementation */

	/*
	 * POTENTIOMETER
	 */
	public ZENRETIX_Caliber PotentiometerCaliber
	{
		get {
			int index = (int)PotentiometerCaliberProperty.Value;
			return AvailablePotentiometerCalibers[index];
		}

		set {
			int index = IndexOf (value, AvailablePotentiometerCalibers);
			if (index == -1)
				throw new IndexOutOfRangeException ();
			WriteOrUpdate (PotentiometerCaliberProperty, index);
		}
	}

	void PotentiometerCaliberProperty_PropertyUpdated (object sender, EventArgs e)
	{
		if (Type == Types.POTENTIOMETER)
		{
			OnCaliberChanged ();
		}
	}

	public abstract ZENRETIX_Caliber[] AvailablePotentiometerCalibers { get; } /* delegated to actual implementation */

	/*
	 * RTD
	 */
	public ZENRETIX_Caliber RtdSensor
	{
		get {
			int index = (int)RtdSensorProperty.Value;
			return AvailableRtdSensors[index];
		}

		set {
			int index = IndexOf (value, AvailableRtdSensors);
			if (index == -1)
				throw new IndexOutOfRangeException ();
			WriteOrUpdate (RtdSensorProperty, index);
		}
	}

	void RtdSensorProperty_PropertyUpdated (object sender, EventArgs e)
	{
		if (Type == Types.RTD)
		{
			OnCaliberChanged ();
		}
	}

	public abstract ZENRETIX_Caliber[] AvailableRtdSensors { get; } /* delegated to actual implementation */

	/*
	 * THERMOCOUPLE
	 */
	protected virtual decimal DefaultThermocoupleCaliber { get { return 0M; } }

	/// <summary>
	/// The getter and setter go straight to the property; the setter uses WriteOrUpdate like the
	/// caliber setters.
	/// </summary>
	public bool ExternalColdJunctionCompensation
	{
		get { return ExternalColdJunctionCompensationProperty.Value; }
		set { WriteOrUpdate (ExternalColdJunctionCompensationProperty, value); }
	}

	public ZENRETIX_Caliber Thermocouple
	{
		get {
			int index = (int)ThermocoupleProperty.Value;
			return AvailableThermocouples[index];
		}

		set {
			int index = IndexOf (value, AvailableThermocouples);
			if (index == -1)
				throw new IndexOutOfRangeException ();
			WriteOrUpdate (ThermocoupleProperty, index);
		}
	}

	void ThermocoupleProperty_PropertyUpdated (object sender, EventArgs e)
	{
		if (Type == Types.THERMOCOUPLE)
		{
			OnCaliberChanged ();
		}
	}

	public abstract ZENRETIX_Caliber[] AvailableThermocouples { get; } /* delegated to actual implementation */

	/**********************************************************/

	public override decimal FineResolution
	{
		get {
			if (ProcessInput)
			{
				return 1M;
			}
			else
			{
				return 0.1M;
			}
		}
	}

	/// <summary>
	/// Returns null when custom units are unsupported, and the unit name from the Units type
	/// converter when no custom unit is set. An empty custom unit deliberately yields an empty
	/// string rather than the default unit.
	/// </summary>
	protected string DisplayUnitStringForProcessInput ()
	{
		if (FormattedValueCustomUnitProperty.IsSupported)
		{
			if (FormattedValueCustomUnit == null)
			{
				TypeConverter c = TypeDescriptor.GetConverter (typeof(Units));
				return c.ConvertToString (DisplayUnit);
			}
			else if (FormattedValueCustomUnit == "")
			{
				return "";
			}
			else
			{
				return FormattedValueCustomUnit;
			}
		} else
			return null;
	}

	/// <summary>
	/// Temperature display has priority over the process-input check. A null result means the input
	/// has no display unit, and PrintConfig then leaves out the unit row.
	/// </summary>
	public override string DisplayUnitString
	{
		get {
			if (TemperatureDisplay)
			{
				TypeConverter c = TypeDescriptor.GetConverter (typeof(Units));
				return c.ConvertToString (TemperatureUnit);
			}
			else if (ProcessInput)
			{
				return DisplayUnitStringForProcessInput ();
			} else
				return null;
		}
	}
	
	public override bool CutOffSupported
	{
		get {
			if (ProcessInput)
			{
				return true; /* always true, sorry... see ScalableInput.CutOffValue comment. */
			} else
				return false;
		}
	}

	/*
	 * INTERACTIVE TABLE BOUNDARIES (LOWER AND HIGHER LIMITS) ////////////////////
	 * These are virtual and overriden because of the InteractiveTable (VOR) support, for which they need to be handled.
	 */
	public override decimal EffectiveLowestLimit
	{
		get {
			if (ProcessInput)
			{
				return LowestLimit;
			}
			else
			{
				return RawLowestLimit;
			}
		}
	}

	public override decimal EffectiveHighestLimit
	{
		get {
			if (ProcessInput)
			{
				return HighestLimit;
			}
			else
			{
				return RawHighestLimit;
			}
		}
	}

	/// <summary>
	/// The order of the checks sets precedence: a missing caliber comes first, then a caliber
	/// table, then process-input segments, then special calibers, then temperature conversion. A
	/// caliber with a table therefore uses the table's YMin even when it is a process input.
	/// </summary>
	public override decimal EffectiveLowerLimit
	{
		get {
			ZENRETIX_Caliber c = Caliber;

			if (c == null)
			{
				return LowerLimit;
			}

			else if (c.Table != null)
			{
				return c.Table.YMin;
			}

			else if (ProcessInput)
			{
				if (this.Function == ZENRETIX_Input.Functions.SEGMENTS)
				{
					return ProcessInputSegmentsProperty.YMin;
				}
				else
				{
					return LowerLimit;
				}
			}

			else if (c.IsSpecial)
			{
				return LowerLimit;
			}

			else if (TemperatureMeasure)
			{
				// The caliber minimum is given in degrees Celsius and is converted into the
				// selected TemperatureUnit, so the limit follows the unit setting.
				return ZENRETIX_Convert.Convert (c.AbsoluteMinimum, ZENRETIX_Input.Units.C, TemperatureUnit);
			}

			else
			{
				return c.AbsoluteMinimum;
			}
		}
	}

	/// <summary>
	/// Mirrors EffectiveLowerLimit check for check, using the maximum side of each source.
	/// </summary>
	public override decimal EffectiveHigherLimit
	{
		get {
			ZENRETIX_Caliber c = Caliber;

			if (c == null)
			{
				return HigherLimit;
			}

			else if (c.Table != null)
			{
				return c.Table.YMax;
			}

			else if (ProcessInput)
			{
				if (this.Function == ZENRETIX_Input.Functions.SEGMENTS)
				{
					return ProcessInputSegmentsProperty.YMax;
				}
				else
				{
					return HigherLimit;
				}
			}

			else if (c.IsSpecial)
			{
				return HigherLimit;
			}

			else if (TemperatureMeasure)
			{
				return ZENRETIX_Convert.Convert (c.AbsoluteMaximum, ZENRETIX_Input.Units.C, TemperatureUnit);
			}

			else
			{
				return c.AbsoluteMaximum;
			}
		}
	}

	/**********************************************************/

	protected virtual void FixSensitivity (CaliberEventArgs args)
	{
		if (ProcessInput)
		{
			SimulatedValueProperty.DecimalsSensitive = true;
			SimulatedValueProperty.ResolutionSensitive = false;
			FormattedValueLowerLimitProperty.DecimalsSensitive = true;
			FormattedValueHigherLimitProperty.DecimalsSensitive = true;
			FormattedValueOffsetProperty.DecimalsSensitive = true;
			CutOffValueProperty.DecimalsSensitive = true;
		}
		else
		{
			SimulatedValueProperty.DecimalsSensitive = false;
			SimulatedValueProperty.ResolutionSensitive = true;
			FormattedValueLowerLimitProperty.DecimalsSensitive = false;
			FormattedValueHigherLimitProperty.DecimalsSensitive = false;
			FormattedValueOffsetProperty.DecimalsSensitive = false;
			CutOffValueProperty.DecimalsSensitive = false;
		}
	}

	/**********************************************************/

	protected virtual void FixMeasuredValueBoundaries (CaliberEventArgs args, out decimal caliberMin, out decimal caliberMax)
	{
		/**************************
		 * MEASURED VALUE LIMITS
		 */
		caliberMin = args.Caliber.AbsoluteMinimum;
		caliberMax = args.Caliber.AbsoluteMaximum;

		if (IsTemperatureMeasure (Type, args.Caliber))
		{
			caliberMin = ZENRETIX_Convert.Convert (caliberMin, ZENRETIX_Input.Units.C, TemperatureUnit);
			caliberMax = ZENRETIX_Convert.Convert (caliberMax, ZENRETIX_Input.Units.C, TemperatureUnit);
		}

		MeasuredValueLowerCaliberProperty.Minimum = caliberMin;
		MeasuredValueLowerCaliberProperty.Maximum = caliberMax;
		MeasuredValueHigherCaliberProperty.Minimum = caliberMin;
		MeasuredValueHigherCaliberProperty.Maximum = caliberMax;
	}

	/// <summary>
	/// Non-process inputs prefer the caliber table range over the measured limits. The offset is
	/// allowed to move by one full span either way: yMin -50 and yMax 150 give an offset range of
	/// -200 to 200.
	/// </summary>
	protected virtual void FixFormattedValueBoundaries (CaliberEventArgs args, decimal caliberMin, decimal caliberMax)
	{
		/**************************
		 * FORMATED VALUE LIMITS
		 */

		if (ProcessInput)
		{
			FormattedValueLowerLimitProperty.Minimum = LowestLimit;
			FormattedValueLowerLimitProperty.Maximum = HighestLimit;
			FormattedValueHigherLimitProperty.Minimum = LowestLimit;
			FormattedValueHigherLimitProperty.Maximum = HighestLimit;
			FormattedValueProperty.Minimum = LowestLimit;
			FormattedValueProperty.Maximum = HighestLimit;
			FormattedValueOffsetProperty.Minimum = LowestLimit;
			FormattedValueOffsetProperty.Maximum = HighestLimit;
			CutOffValueProperty.Minimum = LowestLimit;
			CutOffValueProperty.Maximum = HighestLimit;
		}
		else
		{
			InteractiveTable t = args.Caliber.Table;

			decimal yMin = caliberMin, yMax = caliberMax;
				
			if (t != null)
			{
				yMin = t.YMin;
				yMax = t.YMax;
			}

			FormattedValueLowerLimitProperty.Minimum = yMin;
			FormattedValueLowerLimitProperty.Maximum = yMax;
			FormattedValueHigherLimitProperty.Minimum = yMin;
			FormattedValueHigherLimitProperty.Maximum = yMax;
			FormattedValueProperty.Minimum = yMin;
			FormattedValueProperty.Maximum = yMax;
			FormattedValueOffsetProperty.Minimum = -(Math.Abs (yMax - yMin));
			FormattedValueOffsetProperty.Maximum = (Math.Abs (yMax - yMin));
			CutOffValueProperty.Minimum = yMin;
			CutOffValueProperty.Maximum = yMax;
		}
	}

	/// <summary>
	/// Only a resistance caliber with a table hides the formatted limits. Process inputs lock the
	/// limits only when the segments function drives them, and other inputs lock them unless the
	/// caliber is special.
	/// </summary>
	protected virtual void CheckFormattedValueBoundariesEditable ()
	{
		bool usingTable = false, isEditableTable = false;

		if (Type == Types.RESISTANCE)
		{
			if (Caliber.Table != null)
			{
				usingTable = true;
				isEditableTable = false; /* there is no resistance tables editable */
			}
		}

		if (usingTable && !isEditableTable)
		{
			FormattedValueLowerLimitProperty.IsSupported = false;
			FormattedValueHigherLimitProperty.IsSupported = false;
		}
		else
		{
			FormattedValueLowerLimitProperty.IsSupported = true;
			FormattedValueHigherLimitProperty.IsSupported = true;
		}

		/* forcing read-only for process inputs, and using related table for non-process */
		if (ProcessInput)
		{
			FormattedValueLowerLimitProperty.IsReadOnly = (Function == ZENRETIX_Input.Functions.SEGMENTS);
			FormattedValueHigherLimitProperty.IsReadOnly = (Function == ZENRETIX_Input.Functions.SEGMENTS);
		}
		else
		{
			FormattedValueLowerLimitProperty.IsReadOnly = (Caliber.IsSpecial == false);
			FormattedValueHigherLimitProperty.IsReadOnly = (Caliber.IsSpecial == false);
		}
	}

	/// <summary>
	/// Functions and decimals stay editable only for process inputs, because other inputs take
	/// their scaling from the caliber.
	/// </summary>
	protected virtual void FixFunctionsSupport (CaliberEventArgs args)
	{
		if (ProcessInput)
		{
			FormattedValueFunctionProperty.IsSupported = true;
			FormattedValueDecimalsProperty.IsReadOnly = false;
		}
		else
		{
			FormattedValueFunctionProperty.IsSupported = false;
			FormattedValueDecimalsProperty.IsReadOnly = true;
		}
	}

	protected virtual void FixDisplayedUnits (CaliberEventArgs args)
	{
		OnDisplayUnitStringChanged ();
	}

	/// <summary>
	/// Subclasses override this to make resolution read-only or to force a value; the base version
	/// changes nothing.
	/// </summary>
	protected virtual void FixResolution (CaliberEventArgs args, out bool isReadOnly, out bool forceResolution, out bool forcedValue)
	{
		isReadOnly = false;
		forceResolution = false;
		forcedValue = false;
	}

	/// <summary>
	/// Applies the decisions of the virtual overload: it always sets read-only, and it writes only
	/// when forceResolution is true.
	/// </summary>
	private void FixResolution (CaliberEventArgs args)
	{
		bool isReadOnly, forceResolution;
		bool forcedValue;

		FixResolution (args, out isReadOnly, out forceResolution, out forcedValue);

		FormattedValueResolutionProperty.IsReadOnly = isReadOnly;

		if (forceResolution)
		{
			WriteOrUpdate (FormattedValueResolutionProperty, forcedValue);
		}
	}

	/*
	 * Overriden method to call when InteractiveProperties Caliber and IsFCJCorrected are updated by the user.
	 */
	protected override void InputCaliberChanged (object sender, CaliberEventArgs args)
	{
		FixSensitivity (args);

		if (args.Caliber == null)
		{
			/* We are in the case where an input device has just been disconnected. */
			return;
		}

		decimal caliberMin, caliberMax;

		// Limits must be set before the segment source and the editability checks, which read the
		// same properties.
		FixMeasuredValueBoundaries (args, out caliberMin, out caliberMax);
		FixFormattedValueBoundaries (args, caliberMin, caliberMax);

		/* selection of the corresponding segments */
		if (ProcessInput)
		{
			this.SegmentsProperty.Source = ProcessInputSegmentsProperty;
		}
		else switch (Type)
		{
		case Types.RESISTANCE:
			SegmentsProperty.Source = ResistanceSegmentsProperty;
			break;
		}

		FixFunctionsSupport (args);

		FixDisplayedUnits (args);

		/* editable formatted values supported? */
		CheckFormattedValueBoundariesEditable ();

		/* resolution of PV */
		FixResolution (args);

		CheckCutOffEnabled ();

		parentDevice.OnSwitchesChanged (); /* might not work for all devices, but no harm */
	}

	/// <summary>
	/// Whether the formatted limits are read-only depends on Function, so they are re-evaluated
	/// each time the function changes.
	/// </summary>
	protected override void FormattedValueFunctionProperty_PropertyUpdated (object sender, EventArgs e)
	{
		base.FormattedValueFunctionProperty_PropertyUpdated (sender, e);
		CheckFormattedValueBoundariesEditable ();
	}

	/// <summary>
	/// Temperature measures report the selected TemperatureUnit; every other type uses the unit
	/// from the base class.
	/// </summary>
	public override string MeasuredUnit
	{
		get {
			if (TemperatureMeasure)
			{
				TypeConverter c = TypeDescriptor.GetConverter (typeof(Units));
				return c.ConvertToString (TemperatureUnit);
			}
			else
				return base.MeasuredUnit;
		}
	}

	/// <summary>
	/// Adds the analog input panel after the panels supplied by the base class.
	/// </summary>
	public override List<ConfigurationPanel> GetConfigurationPanels ()
	{
		List<ConfigurationPanel> l = base.GetConfigurationPanels ();
		l.Add (new ZENRETIX_AnalogInputPanel (this));
		return l;
	}
	
	/**************
	 * PERSISTENCE
	 */
	protected virtual string ToXMLTags_calibers ()
	{
		StringBuilder s = new StringBuilder ();

		s.Append (String.Format ("current=\"{0}\" ", CurrentCaliberProperty.Value));
		s.Append (String.Format ("voltage=\"{0}\" ", VoltageCaliberProperty.Value));
		if (IsAvailable (Types.RESISTANCE))
			s.Append (String.Format ("res=\"{0}\" ", ResistanceCaliberProperty.Value));
		s.Append (String.Format ("rtd=\"{0}\" ", RtdSensorProperty.Value));
		s.Append (String.Format ("tc=\"{0}\" ", ThermocoupleProperty.Value));
		s.Append (String.Format ("pot=\"{0}\" ", PotentiometerCaliberProperty.Value));

		return s.ToString ();
	}

	/// <summary>
	/// Reads every caliber attribute, including res, whether or not the device offers resistance.
	/// </summary>
	protected virtual void FromXMLTag_caliber (XmlReader input)
	{
		ImportAttribute (input, "current", CurrentCaliberProperty);
		ImportAttribute (input, "voltage", VoltageCaliberProperty);
		ImportAttribute (input, "res", ResistanceCaliberProperty);
		ImportAttribute (input, "rtd", RtdSensorProperty);
		ImportAttribute (input, "tc", ThermocoupleProperty);
		ImportAttribute (input, "pot", PotentiometerCaliberProperty);
	}

	protected virtual string ToXMLTags_cjc ()
	{
		return String.Format ("external=\"{0}\"", ExternalColdJunctionCompensationProperty.Value);
	}

	protected virtual void FromXMLTag_cjc (XmlReader input)
	{
		ImportAttribute (input, "external", ExternalColdJunctionCompensationProperty);
	}

	protected virtual string ToXMLTags_temperature ()
	{
		return String.Format ("unit=\"{0}\"", TemperatureUnitProperty.Value);
	}

	protected virtual void FromXMLTag_temperature (XmlReader input)
	{
		ImportAttribute (input, "unit", TemperatureUnitProperty);
	}

	/// <summary>
	/// Also accepts the temperature unit from the measure element before delegating to the base
	/// reader.
	/// </summary>
	protected override void FromXMLTag_measure (XmlReader input)
	{
		/* This is a workaround for previous versions, this is now in Inputs tag. */
		ImportAttribute (input, "unit", TemperatureUnitProperty);

		base.FromXMLTag_measure (input);
	}

	/// <summary>
	/// Writes the base tags first, then the calibers, cjc and temperature elements, then the
	/// resistance segments under the name resistance, which XMLTag matches when reading.
	/// </summary>
	protected internal override void XMLTags (StreamWriter output)
	{
		base.XMLTags (output);
	
		output.WriteLine (String.Format ("<calibers {0} />", ToXMLTags_calibers ()));
		output.WriteLine (String.Format ("<cjc {0} />", ToXMLTags_cjc ()));
		output.WriteLine (String.Format ("<temperature {0} />", ToXMLTags_temperature ()));
		
		ExportSegments (output, ResistanceSegmentsProperty, "resistance");
	}

	/// <summary>
	/// Dispatches on the element name. base.XMLTag is still called for every element, including the
	/// ones handled here.
	/// </summary>
	protected internal override void XMLTag (XmlReader input)
	{
		switch (input.Name) {
		case "temperature":
			FromXMLTag_temperature (input);
			break;
		case "calibers":
			FromXMLTag_caliber (input);
			break;
		case "cjc":
			FromXMLTag_cjc (input);
			break;
		case "resistance":
			// Segments are read from a subtree reader, and Skip then moves the main reader past
			// the whole resistance element.
			XmlReader s = input.ReadSubtree ();
			ImportSegments (s, ResistanceSegmentsProperty);
			input.Skip ();
			break;
		}
		base.XMLTag (input);
	}

	/// <summary>
	/// Adds the type row and the caliber row for the active type only. The cold-junction row
	/// appears only for thermocouples, and the measured limits only for special calibers.
	/// </summary>
	protected internal override void PrintConfig (AbstractReport report)
	{
		ReportTable t = report.GetTable (ZENRETIX_Input.PRINT_CONFIG_TABLE_NAME);

		String inputName = DisplayName;

		AddConfigRow (t, inputName, MeasuredValueTypeProperty, AvailableTypes);
		switch (Type)
		{
		case Types.CURRENT:
			Parent.AddConfigRow (t, inputName, CurrentCaliberProperty, AvailableCurrentCalibers);
			break;
		case Types.VOLTAGE:
			Parent.AddConfigRow (t, inputName, VoltageCaliberProperty, AvailableVoltageCalibers);
			break;
		case Types.RESISTANCE:
			if (IsAvailable (Types.RESISTANCE))
				Parent.AddConfigRow (t, inputName, ResistanceCaliberProperty, AvailableResistanceCalibers);
			break;
		case Types.POTENTIOMETER:
			Parent.AddConfigRow (t, inputName, PotentiometerCaliberProperty, AvailablePotentiometerCalibers);
			break;
		case Types.RTD:
			Parent.AddConfigRow (t, inputName, RtdSensorProperty, AvailableRtdSensors);
			break;
		case Types.THERMOCOUPLE:
			Parent.AddConfigRow (t, inputName, ThermocoupleProperty, AvailableThermocouples);
			break;
		}


		if (Type == Types.THERMOCOUPLE)
			Parent.AddConfigRow_AutoValue (t, inputName, ExternalColdJunctionCompensationProperty);

		if (Caliber.IsSpecial)
		{
			Parent.AddConfigRow_AutoValue (t, inputName, MeasuredValueLowerCaliberProperty);
			Parent.AddConfigRow_AutoValue (t, inputName, MeasuredValueHigherCaliberProperty);
		}

		// Fetches the table with the same name again for the processed-value rows.
		ReportTable psvals = report.GetTable (ZENRETIX_Input.PRINT_CONFIG_TABLE_NAME);

		inputName = DisplayName;

		if (DisplayUnitString != null)
			Parent.AddConfigRow_ForcedValue (psvals, inputName, Trad.GetString ("APP_UNIT"),
			                                 DisplayUnitString, m_traduction.displays (Trad.display.UNIT_CUSTOM_DESC));

		Parent.AddConfigRow_AutoValue (psvals, inputName, FormattedValueOffsetProperty);
		if (FormattedValueFunctionProperty.IsSupported)
			AddConfigRow (psvals, inputName, FormattedValueFunctionProperty, AvailableFunctions);
		Parent.AddConfigRow_AutoValue (psvals, inputName, FormattedValueLowerLimitProperty);
		Parent.AddConfigRow_AutoValue (psvals, inputName, FormattedValueHigherLimitProperty);
		// The cut-off rows appear only when cut-off is editable, and the threshold only when
		// cut-off is enabled.
		if (CutOffEnabledProperty.IsReadOnly == false)
		{
			Parent.AddConfigRow_AutoValue (psvals, inputName, CutOffEnabledProperty);
			if (CutOffEnabled)
				Parent.AddConfigRow_AutoValue (psvals, inputName, CutOffValueProperty);
		}
		// The decimals and resolution rows print their computed values (FormattedValueDivider,
		// ResolutionValue) rather than the raw property values.
		if (FormattedValueDecimalsProperty.IsReadOnly == false)
			Parent.AddConfigRow_ForcedValue (psvals, inputName, FormattedValueDecimalsProperty, FormattedValueDivider.ToString ());
		Parent.AddConfigRow_AutoValue (psvals, inputName, FormattedValueFilterProperty);
		if (FormattedValueResolutionProperty.IsReadOnly == false)
			Parent.AddConfigRow_ForcedValue (psvals, inputName,
			                                 FormattedValueResolutionProperty, ResolutionValue.ToString ());
		Parent.AddConfigRow_AutoValue (psvals, inputName, SimulationEnabledProperty);

		// Trend configuration is keyed by this input's analog id, for example ai3Segments for id
		// 3.
		PrintTrendConfig (report, "ai" + analogInputId + "Segments", String.Format (m_traduction.inputs (Trad.input.INPUT_ID_SEGMENTS), DisplayName));
	}

	/// <summary>
	/// Process types reuse the base trend, while RTD, thermocouple and resistance types get a new
	/// trend object on every access.
	/// </summary>
	public override ZENRETIX_InputTrend Trend
	{
		get {
			switch (Type) {
			case Types.CURRENT:
			case Types.VOLTAGE:
			case Types.POTENTIOMETER:
				return base.Trend;
			case Types.RTD:
				return new RtdInputTrend (this);
			case Types.THERMOCOUPLE:
				return new TcInputTrend (this);
			case Types.RESISTANCE:
				return new ResInputTrend (this);
			default:
				throw new Exception ("Trend: unsupported type " + Type.ToString ());
			}
		}
	}

	/// <summary>
	/// Resets every property owned here, including the resistance segments, before the base class
	/// resets its own state.
	/// </summary>
	public override void Reset ()
	{
		CurrentCaliberProperty.Reset ();
		VoltageCaliberProperty.Reset ();
		ResistanceCaliberProperty.Reset ();
		PotentiometerCaliberProperty.Reset ();
		RtdSensorProperty.Reset ();
		ThermocoupleProperty.Reset ();
		ExternalColdJunctionCompensationProperty.Reset ();
		TemperatureUnitProperty.Reset ();
		ResistanceSegmentsProperty.Reset ();
		base.Reset ();
	}
	
	/// <summary>
	/// Only RTD inputs are checked, by confirming the selected sensor is still offered. Any
	/// exception in the try block, including an out-of-range stored index from the RtdSensor
	/// getter, is replaced by one generic UnsupportedFeatureException.
	/// </summary>
	public override void CheckCompatibility ()
	{
		base.CheckCompatibility ();
		
		try
		{
			int index = -1;
			switch (Type)
			{
			case Types.RTD:
				index = IndexOf (RtdSensor, AvailableRtdSensors);
				break;
			default:
				index = 0;
				break;
			}
			if (index == -1)
			{
				throw new UnsupportedFeatureException ("Selected sensor not supported on this device.");
			}
		}
		catch
		{ /* No longer compatible with the current settings, reset all */
			throw new UnsupportedFeatureException ("Feature incompatibility detected");
		}
	}
}

}
