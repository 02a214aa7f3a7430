/*
 * Models one alarm relay of a Modbus-based device as a set of interactive properties: input
 * assignment, trigger mode, thresholds, delays, hysteresis, memorization, LED and relay logic, and
 * live states. The constructor builds every property and then re-fires the input-assignment
 * update. That subscribes the relay to the assigned analogue input, so the threshold and
 * hysteresis bounds are recomputed whenever that input's limits, offset, segments, resolution or
 * caliber change. Public setters go through WriteOrUpdate, which writes to the device when the
 * parent is online and only updates the local value otherwise. Trigger mode and hysteresis type
 * are stored as positions in arrays that subclasses supply, not as enum values. XML export writes
 * five self-closing elements, XMLParse sends each element back by name, and printing adds rows to
 * the report's "config" table, mostly through the parent device.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Globalization;
using System.Xml;
using TSL2 = DrareNo.SETLINE2;
using TRAD = TRANSLATIONS.Trad;
using System.Text;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Base class for one alarm relay of an ZENRETIX device. It holds the relay's settings as
    /// interactive properties, keeps the threshold and hysteresis bounds in line with the assigned
    /// analogue input, and handles XML save/load and report printing. Subclasses supply the trigger
    /// and hysteresis lists the device accepts.
    /// </summary>
    public abstract class ZENRETIX_AlarmRelay : TSL2.PropertyStub
    {
        /// <summary>
        /// Created in the constructor with the UI culture of the thread that builds the relay; it
        /// supplies the labels and descriptions of most properties.
        /// </summary>
        protected TRANSLATIONS.Trad m_traduction;

        // The device that owns this alarm relay object; used to
        // perform read or write functions over the device
        protected readonly ZENRETIX_ModbusBasedDevice parentDevice;
        /// <summary>
        /// Identifier passed to the constructor; it also forms the base name, so id 2 gives
        /// "Alarm2", and DisplayName inserts it when the device has more than one alarm.
        /// </summary>
        protected readonly int alarmId;
        
        #region Alarm Relay Properties

        /// <summary>
        /// The converter attribute is what TypeDescriptor.GetConverter finds in the hysteresis
        /// AddConfigRow overload when it turns a value into report text.
        /// </summary>
        [TypeConverter(typeof(ZENRETIX_EnumConverter))]
        public enum HysteresisTypes
        {
            HIGH = 0,
            LOW
        }

        /// <summary>
        /// The trigger AddConfigRow overload uses the converter attribute to turn a value into
        /// report text; AUTOMATION also makes PrintConfig stop after the trigger rows.
        /// </summary>
        [TypeConverter(typeof(ZENRETIX_EnumConverter))]
        public enum Triggers
        {
            BELOW_THRESHOLD = 0,
            ABOVE_THRESHOLD,
            WITHIN_BAND,
            OUTSIDE_BAND,
            AUTOMATION
        }

        /// <summary>
        /// AnalogInput Assignment property
        /// </summary>
        public readonly TSL2.InteractiveDecimal InputAssignmentProperty;

        /// <summary>
        /// Default value of InputAssignmentProperty, used as the key into
        /// parentDevice.AnalogInputs. It is read from the base constructor, so an override runs
        /// before the subclass constructor body and must not depend on subclass fields.
        /// </summary>
        protected virtual int DefaultInputAssignment
        {
            get
            {
                return 1;
            }
        }

        
        /// <summary>
        /// Mode property
        /// </summary>
        public readonly TSL2.InteractiveDecimal TriggerModeProperty;

        /// <summary>
        /// rupture property SL cardio
        /// </summary>
        public readonly TSL2.InteractiveBoolean TriggerOnRuptureProperty;

        /// <summary>
        /// The constructor gives it a fixed English label and marks it unsupported, but it is still
        /// exported and imported as the "simulation" attribute.
        /// </summary>
        public readonly TSL2.InteractiveBoolean TriggerOnSimulationProperty;

        /// <summary>
        /// The constructor gives it a fixed English label and marks it unsupported, but it is still
        /// exported and imported as the "gross_value" attribute.
        /// </summary>
        public readonly TSL2.InteractiveBoolean TriggerOnGrossValueProperty;


        /// <summary>
        /// Alarm mode memory property
        /// </summary>
        public readonly TSL2.InteractiveBoolean AlarmMemorizingProperty;


        /// <summary>
        /// Relay mode memory property
        /// </summary>
        public readonly TSL2.InteractiveBoolean RelayMemorizingProperty;

        
        /// <summary>
        /// Led logic property
        /// </summary>
        public readonly TSL2.InteractiveBoolean LedLogicProperty;


        /// <summary>
        /// Relay logic property
        /// </summary>
        public readonly TSL2.InteractiveBoolean RelayLogicProperty;


        /// <summary>
        /// Alarm threshold 1 property
        /// </summary>
        public readonly ScalableInputValue AlarmThreshold1Property;
        
        /// <summary>
        /// Alarm threshold 2 property
        /// </summary>
        public readonly ScalableInputValue AlarmThreshold2Property;

        /// <summary>
        /// Input whose events this relay is currently subscribed to; it is kept so the handlers can
        /// be detached from the old input when the assignment changes. It stays null until the
        /// first assignment update at the end of the constructor.
        /// </summary>
        private ZENRETIX_Input assignedAnalogInput = null;

        /// <summary>
        /// Moves the event subscriptions from the previously assigned input to the one selected
        /// now, then recomputes the bounds. Every subscription made here is undone here before the
        /// next one, so repeated updates never attach a handler twice. It touches the threshold and
        /// hysteresis properties, so the constructor fires it explicitly only after those exist.
        /// </summary>
        protected virtual void InputAssignmentProperty_PropertyUpdated(object sender, EventArgs e)
        {
            if (assignedAnalogInput != null)
            {
                assignedAnalogInput.CaliberChanged -= AnalogInput_CaliberChanged;
                assignedAnalogInput.FormattedValueLowerLimitProperty.PropertyUpdated -= AnalogInput_FormattedValueUpdated;
                assignedAnalogInput.FormattedValueHigherLimitProperty.PropertyUpdated -= AnalogInput_FormattedValueUpdated;
                assignedAnalogInput.FormattedValueOffsetProperty.PropertyUpdated -= AnalogInput_FormattedValueUpdated;
                // Scalable inputs have two more properties whose updates also lead to a
                // recomputation, so they are detached and attached along with the common ones.
                if (assignedAnalogInput is ZENRETIX_ScalableInput)
                {
                    ((ZENRETIX_ScalableInput)assignedAnalogInput).SegmentsProperty.PropertyUpdated -= AnalogInput_FormattedValueUpdated;
                    ((ZENRETIX_ScalableInput)assignedAnalogInput).FormattedValueResolutionProperty.PropertyUpdated -= AnalogInput_FormattedValueUpdated;
                }
            }
            // Looked up again from the current value of the assignment property through
            // AnalogInput, which is the only place the key is turned into an input.
            assignedAnalogInput = AnalogInput;
            if (assignedAnalogInput != null)
            {
                assignedAnalogInput.CaliberChanged += AnalogInput_CaliberChanged;
                assignedAnalogInput.FormattedValueLowerLimitProperty.PropertyUpdated += AnalogInput_FormattedValueUpdated;
                assignedAnalogInput.FormattedValueHigherLimitProperty.PropertyUpdated += AnalogInput_FormattedValueUpdated;
                assignedAnalogInput.FormattedValueOffsetProperty.PropertyUpdated += AnalogInput_FormattedValueUpdated;
                if (assignedAnalogInput is ZENRETIX_ScalableInput)
                {
                    ((ZENRETIX_ScalableInput)assignedAnalogInput).SegmentsProperty.PropertyUpdated += AnalogInput_FormattedValueUpdated;
                    ((ZENRETIX_ScalableInput)assignedAnalogInput).FormattedValueResolutionProperty.PropertyUpdated += AnalogInput_FormattedValueUpdated;
                }
                // Applies the new input's range at once instead of waiting for that input to raise
                // its next event.
                CaliberChanged();
            }
        }

        private void AnalogInput_CaliberChanged(object sender, ZENRETIX_Input.CaliberEventArgs args)
        {
            CaliberChanged();
        }

        /// <summary>
        /// Hook run on every caliber change and on every reassignment; the base version only
        /// recomputes the bounds, and subclasses can extend it.
        /// </summary>
        protected virtual void CaliberChanged()
        {
            FormattedValueUpdated();
        }

        private void AnalogInput_FormattedValueUpdated(object sender, EventArgs e)
        {
            FormattedValueUpdated();
        }

        /// <summary>
        /// Derives the allowed range for both thresholds and the hysteresis amplitude from the
        /// assigned input. For example, limits 100 and 0 give 0..100, and an offset of 5 moves that
        /// to 5..105. If ProcessInput is set with calibration limits 0 and 100, the range becomes
        /// 5..100, so the thresholds accept 5..100 and the amplitude 0..95. In this class it is
        /// reached only after assignedAnalogInput has been set.
        /// </summary>
        private void FormattedValueUpdated()
        {
            decimal offset = assignedAnalogInput.Offset;
            decimal l = assignedAnalogInput.EffectiveLowestLimit;
            decimal h = assignedAnalogInput.EffectiveHighestLimit;
            // Min and Max order the pair, so an input whose lowest limit is above its highest
            // still yields a low-to-high range.
            decimal el = Math.Min(l, h);
            decimal eh = Math.Max(l, h);

            // apply the offset
            el += offset;
            eh += offset;

            // regard the calibration only if applying the measurement
            if (assignedAnalogInput.ProcessInput)
            {
                // The range is narrowed to the input's calibration limits only when the
                // measurement is processed; otherwise the offset-shifted effective range stands.
                el = Math.Max(el, assignedAnalogInput.LowestLimit);
                eh = Math.Min(eh, assignedAnalogInput.HighestLimit);
            }

            AlarmThreshold1Property.Minimum = el;
            AlarmThreshold1Property.Maximum = eh;
            AlarmThreshold2Property.Minimum = el;
            AlarmThreshold2Property.Maximum = eh;
            // The amplitude may span the whole threshold range but never go negative.
            HysteresisAmplitudeProperty.Minimum = 0;
            HysteresisAmplitudeProperty.Maximum = eh - el;
        }

        /// <summary>
        /// The decimal value of the assignment property is cast to int, so any fractional part is
        /// dropped before it is used as the key into the parent's AnalogInputs.
        /// </summary>
        public virtual ZENRETIX_Input AnalogInput
        {
            get
            {
                int assignedId = (int)InputAssignmentProperty.Value;
                return parentDevice.AnalogInputs[assignedId];
            }
        }

        /// <summary>
        /// Reads the same value as AnalogInput uses; setting it goes through WriteOrUpdate like
        /// every other setter here.
        /// </summary>
        public int AssignedAnalogInput
        {
            get { return (int)(InputAssignmentProperty.Value); }
            set { WriteOrUpdate(InputAssignmentProperty, value); }
        }

        /// <summary>
        /// Alarm Memory property
        /// </summary>
        void MemorizedAlarmStateProperty_PropertyUpdated(object sender, EventArgs e)
        {
            // Any change to the memorized alarm state is reported to the parent device through
            // OnAlarmsChanged.
            parentDevice.OnAlarmsChanged();
        }

        void AlarmStateProperty_PropertyUpdated(object sender, EventArgs e)
        {
            // Any change to the live alarm state is reported to the parent in the same way as the
            // memorized state.
            parentDevice.OnAlarmsChanged();
        }


        /// <summary>
        /// Represents the current state of the alarm
        /// </summary>
        public virtual bool AlarmState
        {
            get { return AlarmStateProperty.Value; }
            set { WriteOrUpdate(AlarmStateProperty, value); }
        }

        public virtual bool MemorizedAlarmState
        {
            get { return MemorizedAlarmStateProperty.Value; }
            set { WriteOrUpdate(MemorizedAlarmStateProperty, value); }
        }



        /// <summary>
        /// Keeps relay memorizing dependent on alarm memorizing: it is editable only while alarm
        /// memorizing is on. Turning alarm memorizing off locks it and forces it to false. The
        /// constructor fires this once right after subscribing, so with the default false the relay
        /// option starts read-only. For that reason RelayMemorizingProperty is created first.
        /// </summary>
        protected virtual void AlarmMemorizingProperty_PropertyUpdated(object sender, EventArgs e)
        {
            if (AlarmMemorizingProperty.Value)
            {
                RelayMemorizingProperty.IsReadOnly = false;
            }
            else
            {
                RelayMemorizingProperty.IsReadOnly = true;
                RelayMemorizingProperty.Update(false);
            }

        }

        /// <summary>
        /// Property : the alarm memorizes it activation state
        /// </summary>
        public bool AlarmMemorizing
        {
            get { return AlarmMemorizingProperty.Value; }
            set { WriteOrUpdate(AlarmMemorizingProperty, value); }
        }

        /// <summary>
        /// Property : the relay memorizes it activation state
        /// </summary>
        public bool RelayMemorizing
        {
            get { return RelayMemorizingProperty.Value; }
            set { WriteOrUpdate(RelayMemorizingProperty, value); }
        }

        
        public bool LedLogic
        {
            get { return LedLogicProperty.Value; }
            set { WriteOrUpdate(LedLogicProperty, value); }
        }

        public bool RelayLogic
        {
            get { return RelayLogicProperty.Value; }
            set { WriteOrUpdate(RelayLogicProperty, value); }
        }


        public readonly TSL2.InteractiveBoolean RelayStateProperty;

        public bool RelayState
        {
            get { return RelayStateProperty.Value; }
        }

        /// <summary>
        /// Passed as the read-only flag when RelayStateProperty is created in the constructor, so
        /// an override takes effect only there. When a subclass makes it writable and the property
        /// is supported, the "state" attribute is exported and imported and the report gains a
        /// relay state row.
        /// </summary>
        protected virtual bool IsRelayStatePropertyReadOnly
        {
            get
            {
                return true;
            }
        }

        public readonly TSL2.InteractiveBoolean AlarmStateProperty;

        public readonly TSL2.InteractiveBoolean MemorizedAlarmStateProperty;

        public int Id
        {
            get { return alarmId; }
        }

        /// <summary>
        /// Hysteresis type property
        /// </summary>
        public readonly TSL2.InteractiveDecimal HysteresisTypeProperty;

        /// <summary>
        /// Default stored value of HysteresisTypeProperty; like all its values, it is a position in
        /// AvailableHysteresisTypes, not an enum value.
        /// </summary>
        protected virtual int DefaultHysteresisType
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Linear search that returns the position of the type in the list. For example, HIGH in
        /// {LOW, HIGH} gives 1. A type the list does not hold throws IndexOutOfRangeException, so
        /// the HysteresisType setter fails before anything is written.
        /// </summary>
        protected int IndexOf(HysteresisTypes type, HysteresisTypes[] list)
        {
            for (int i = 0; i < list.Length; ++i)
            {
                if (list[i] == type)
                {
                    return i;
                }
            }
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// Translates between the enum and the stored position. For example, with
        /// AvailableHysteresisTypes = {LOW}, a stored 0 reads back as LOW even though LOW's enum
        /// value is 1.
        /// </summary>
        public virtual HysteresisTypes HysteresisType
        {
            get
            {
                int i = (int)HysteresisTypeProperty.Value;
                return AvailableHysteresisTypes[i];
            }
            set
            {
                int i = IndexOf(value, AvailableHysteresisTypes);
                WriteOrUpdate(HysteresisTypeProperty, i);
            }
        }

        public readonly ScalableInputValue HysteresisAmplitudeProperty;

        public virtual decimal HysteresisAmplitude
        {
            get
            {
                return HysteresisAmplitudeProperty.Value;
            }
            set
            {
                WriteOrUpdate(HysteresisAmplitudeProperty, value);
            }
        }


        public virtual decimal Threshold1
        {
            get { return AlarmThreshold1Property.Value; }
            set { WriteOrUpdate(AlarmThreshold1Property, value); }
        }

        public virtual decimal Threshold2
        {
            get { return AlarmThreshold2Property.Value; }
            set { WriteOrUpdate(AlarmThreshold2Property, value); }
        }

        /// <summary>
        /// Defaults both thresholds to the assigned input's default upper limit. Because this goes
        /// through AnalogInput, InputAssignmentProperty must already be built when the threshold
        /// properties are created.
        /// </summary>
        protected virtual decimal DefaultThreshold
        {
            get
            {
                return DefaultHigherLimit;
            }
        }

        /// <summary>
        /// Same search as the hysteresis overload: it returns the trigger's position in the list,
        /// and a trigger the list does not hold throws IndexOutOfRangeException before anything is
        /// written.
        /// </summary>
        protected int IndexOf(Triggers mode, Triggers[] list)
        {
            for (int i = 0; i < list.Length; ++i)
            {
                if (list[i] == mode)
                {
                    return i;
                }
            }
            throw new IndexOutOfRangeException();
        }

        public bool TriggerOnSimu
        {
            get
            {
                return TriggerOnSimulationProperty.Value;
            }
            set
            {
                WriteOrUpdate(TriggerOnSimulationProperty, value);
            }
        }

        public bool TriggerOnRupture
        {
            get
            {
                return TriggerOnRuptureProperty.Value;
            }
            set
            {
                WriteOrUpdate(TriggerOnRuptureProperty, value);
            }
        }

        public bool TriggerOnGrossValue
        {
            get
            {
                return TriggerOnGrossValueProperty.Value;
            }
            set
            {
                WriteOrUpdate(TriggerOnGrossValueProperty, value);
            }
        }

        /// <summary>
        /// Stored as a position in AvailableTriggers. For example, with {ABOVE_THRESHOLD,
        /// WITHIN_BAND}, setting WITHIN_BAND stores 1 and reading 1 gives WITHIN_BAND.
        /// </summary>
        public virtual ZENRETIX_AlarmRelay.Triggers TriggerMode
        {
            get
            {
                int i = (int)TriggerModeProperty.Value;
                return AvailableTriggers[i];
            }
            set
            {
                int i = IndexOf(value, AvailableTriggers);
                WriteOrUpdate(TriggerModeProperty, i);
            }
        }

        /// <summary>
        /// Position 0, so a new relay starts on whatever trigger the subclass lists first.
        /// </summary>
        protected virtual decimal DefaultTriggerMode
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Delay measured in the basic unit for time, as the value was read or set in the device
        /// </summary>
        public decimal OnDelay
        {
            get { return OnDelayProperty.Value; }
            set { WriteOrUpdate(OnDelayProperty, value); }
        }

        /// <summary>
        /// Delay measured in the basic unit for time, as the value was read or set in the device
        /// </summary>
        public decimal OffDelay
        {
            get { return OffDelayProperty.Value; }
            set { WriteOrUpdate(OffDelayProperty, value); }
        }

        /// <summary>
        /// Alarm On Delay
        /// </summary>
        public readonly ScalableValue OnDelayProperty;

        /// <summary>
        /// Alarm Off Delay
        /// </summary>
        public readonly ScalableValue OffDelayProperty;

        /// <summary>
        /// Lower bound given to both delay properties when they are created in the constructor; an
        /// override changes the range only at construction.
        /// </summary>
        public virtual int MinimumDelay
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Upper bound given to both delay properties at construction, 250 by default, in the same
        /// unit as OnDelay and OffDelay.
        /// </summary>
        public virtual int MaximumDelay
        {
            get
            {
                return 250;
            }
        }
        #endregion


        #region Controller-specific overrides

        /// <summary>
        /// Builds the properties in an order that matters. Relay memorizing comes before alarm
        /// memorizing, whose handler touches it. The input assignment comes before the thresholds
        /// and the hysteresis amplitude, whose defaults read the assigned input. The bound
        /// recomputation is fired last. The assigned default input must already exist in the
        /// parent's AnalogInputs when this runs.
        /// </summary>
        public ZENRETIX_AlarmRelay(ZENRETIX_ModbusBasedDevice parent, int id)
            : base("Alarm" + id.ToString())
        {
            this.parentDevice = parent;
            this.alarmId = id;
            m_traduction = new TRANSLATIONS.Trad(System.Threading.Thread.CurrentThread.CurrentUICulture);

            RelayMemorizingProperty = new TSL2.InteractiveBoolean(parent, m_traduction.alarms((TRANSLATIONS.Trad.alarm.RELAY_MEMORISING)), false, false);
            RelayMemorizingProperty.Description = m_traduction.alarms((TRANSLATIONS.Trad.alarm.RELAY_MEMORISING_DESC));

            AlarmMemorizingProperty = new TSL2.InteractiveBoolean(parent, m_traduction.alarms((TRANSLATIONS.Trad.alarm.ALARM_MEMORISING)), false, false);
            AlarmMemorizingProperty.Description = m_traduction.alarms((TRANSLATIONS.Trad.alarm.ALARM_MEMORISING_DESC));
            AlarmMemorizingProperty.PropertyUpdated += AlarmMemorizingProperty_PropertyUpdated;
            // Fired by hand so the read-only state of relay memorizing matches the initial alarm
            // memorizing value straight away.
            AlarmMemorizingProperty.OnPropertyUpdated();
            LedLogicProperty = new TSL2.InteractiveBoolean(parent, m_traduction.alarms((TRANSLATIONS.Trad.alarm.LED_LOGIC)), false, true);
            LedLogicProperty.Description = m_traduction.alarms((TRANSLATIONS.Trad.alarm.LED_LOGIC_DESC));

            RelayLogicProperty = new TSL2.InteractiveBoolean(parent, m_traduction.alarms((TRANSLATIONS.Trad.alarm.RELAY_LOGIC)), false, true);
            RelayLogicProperty.Description = m_traduction.alarms((TRANSLATIONS.Trad.alarm.RELAY_LOGIC_DESC));

            // assigned analogue input
            InputAssignmentProperty = new TSL2.InteractiveDecimal(parentDevice, TRAD.GetString("ZENRETIX_ALARM_ASSIGNED_TO"), false, DefaultInputAssignment);
            InputAssignmentProperty.Description = TRAD.GetString("ZENRETIX_ALARM_ASSIGNED_TO_DESC");
            // Subscribed here, but the threshold and hysteresis properties it updates do not exist
            // yet; the explicit update at the end of the constructor is what performs the first
            // subscription to an input.
            InputAssignmentProperty.PropertyUpdated += InputAssignmentProperty_PropertyUpdated;

            // Trigger mode
            TriggerModeProperty = new TSL2.InteractiveDecimal(parentDevice, m_traduction.alarms((TRANSLATIONS.Trad.alarm.TRIGGER_MODE)), false, DefaultTriggerMode);
            // The default position comes from DefaultTriggerMode, so it refers to the subclass's
            // AvailableTriggers array.
            TriggerModeProperty.Description = m_traduction.alarms((TRANSLATIONS.Trad.alarm.TRIGGER_MODE_DESC));

            // "Trigger on ruptrure" property
            TriggerOnRuptureProperty = new TSL2.InteractiveBoolean(parent, m_traduction.alarms((TRANSLATIONS.Trad.alarm.TRIGGER_ONRUPTURE)), false, false);
            TriggerOnRuptureProperty.Description = m_traduction.alarms((TRANSLATIONS.Trad.alarm.TRIGGER_ONRUPTURE_DESC));

            // "Trigger on simulation" property
            TriggerOnSimulationProperty = new TSL2.InteractiveBoolean(parent, "Trigger on simu.", false, false);
            TriggerOnSimulationProperty.Description = "Trigger on simu.";
            // Marked unsupported straight after creation; its label and description are fixed
            // English text rather than translations.
            TriggerOnSimulationProperty.IsSupported = false;

            // "Trigger on real input value" property
            TriggerOnGrossValueProperty = new TSL2.InteractiveBoolean(parent, "Trigger on gross value", false, false);
            TriggerOnGrossValueProperty.Description = "Trigger on gross value";
            // Also marked unsupported at creation, with fixed English text, like the simulation
            // trigger.
            TriggerOnGrossValueProperty.IsSupported = false;

            // Activation property
            RelayStateProperty = new TSL2.InteractiveBoolean(parent, m_traduction.alarms((TRANSLATIONS.Trad.alarm.RELAY_STATE)), IsRelayStatePropertyReadOnly, false);

            // Alarm state
            AlarmStateProperty = new TSL2.InteractiveBoolean(parent, m_traduction.alarms((TRANSLATIONS.Trad.alarm.ALARM_STATE)), true, false);
            // The live alarm state is created read-only; its updates are forwarded to the parent
            // so alarm listeners hear of changes.
            AlarmStateProperty.PropertyUpdated += AlarmStateProperty_PropertyUpdated;

            // Alarm memorized state
            MemorizedAlarmStateProperty = new TSL2.InteractiveBoolean(parent, m_traduction.alarms((TRANSLATIONS.Trad.alarm.ALARM_STATE_MEMORISED)), false, false);
            // Unlike the live state, the memorized state is created writable; its updates are also
            // forwarded to the parent.
            MemorizedAlarmStateProperty.PropertyUpdated += MemorizedAlarmStateProperty_PropertyUpdated;

            // Threshold 1
            AlarmThreshold1Property = new ScalableInputValue(this, m_traduction.alarms((TRANSLATIONS.Trad.alarm.THRESHOLD1)), false, DefaultThreshold, DefaultLowerLimit, DefaultHigherLimit);
            // Thresholds start with the input's default limits as bounds; FormattedValueUpdated
            // replaces those bounds once the input is subscribed.
            AlarmThreshold1Property.Description = m_traduction.alarms((TRANSLATIONS.Trad.alarm.THRESHOLD_DESC));

            // Threshold 2
            AlarmThreshold2Property = new ScalableInputValue(this, m_traduction.alarms((TRANSLATIONS.Trad.alarm.THRESHOLD2)), false, DefaultThreshold, DefaultLowerLimit, DefaultHigherLimit);
            AlarmThreshold2Property.Description = m_traduction.alarms((TRANSLATIONS.Trad.alarm.THRESHOLD_DESC));

            // Activation Delay
            OnDelayProperty = new ScalableValue(parentDevice, m_traduction.alarms((TRANSLATIONS.Trad.alarm.DELAY_ON)), false, 0, MinimumDelay, MaximumDelay);
            // Delays start at 0, bounded by MinimumDelay and MaximumDelay.
            OnDelayProperty.Description = m_traduction.alarms((TRANSLATIONS.Trad.alarm.DELAY_ON_DESC));

            // Alarm Off Delay
            OffDelayProperty = new ScalableValue(parentDevice, m_traduction.alarms((TRANSLATIONS.Trad.alarm.DELAY_OFF)), false, 0, MinimumDelay, MaximumDelay);
            OffDelayProperty.Description = m_traduction.alarms((TRANSLATIONS.Trad.alarm.DELAY_OFF_DESC));

            // Hysteresis type
            HysteresisTypeProperty = new TSL2.InteractiveDecimal(parentDevice, m_traduction.alarms((TRANSLATIONS.Trad.alarm.HYSTERESIS_TYPE)), false, DefaultHysteresisType);
            // The default comes from DefaultHysteresisType and is a position in
            // AvailableHysteresisTypes.
            HysteresisTypeProperty.Description = m_traduction.alarms((TRANSLATIONS.Trad.alarm.HYSTERESIS_TYPE_DESC));

            // Hysteresis amplitude
            HysteresisAmplitudeProperty = new ScalableInputValue(this, m_traduction.alarms((TRANSLATIONS.Trad.alarm.HYSTERESIS_AMPLITUDE)), false, 0, DefaultLowerLimit, DefaultHigherLimit);
            // The amplitude starts at 0 with the input's default limits; after this property
            // exists, the closing assignment update can narrow it to 0 up to the width of the
            // threshold range.
            HysteresisAmplitudeProperty.Description = m_traduction.alarms((TRANSLATIONS.Trad.alarm.HYSTERESIS_AMPLITUDE_DESC));

            // re-update the input assignment property,
            // now that properties are defined
            InputAssignmentProperty.OnPropertyUpdated();
        }

        /// <summary>
        /// Detaches the handlers this class attached to its own properties. base.Dispose sits in
        /// finally so it still runs if a detach throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                AlarmMemorizingProperty.PropertyUpdated -= AlarmMemorizingProperty_PropertyUpdated;
                InputAssignmentProperty.PropertyUpdated -= InputAssignmentProperty_PropertyUpdated;
                AlarmStateProperty.PropertyUpdated -= AlarmStateProperty_PropertyUpdated;
                MemorizedAlarmStateProperty.PropertyUpdated -= MemorizedAlarmStateProperty_PropertyUpdated;
            }
            finally
            {
                base.Dispose();
            }
        }

        public int ID
        {
            get
            {
                return alarmId;
            }
        }

        public ZENRETIX_ModbusBasedDevice Parent
        {
            get
            {
                return parentDevice;
            }
        }
        
        /// <summary>
        /// With more than one alarm on the device, the ID is inserted into the translated format,
        /// so each relay gets a distinct category in reports. A single alarm uses the plain
        /// translated name.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                if (this.Parent.AlarmsCount > 1)
                {
                    string s = TRAD.GetString("ZENRETIX_ALARM_ID");
                    return String.Format(s, ID);
                }
                else
                {
                    return TRAD.GetString("ZENRETIX_ALARM");
                }
            }
        }

        /// <summary>
        /// True in the base class; subclasses override it for relays that cannot be configured.
        /// </summary>
        public virtual bool IsConfigurable
        {
            get
            {
                return true;
            }
        }
        #endregion


        #region XML export

        /// <summary>
        /// Each fragment ends with a space so XMLTags can drop it straight into an element.
        /// Thresholds are written from RawValue with the invariant culture, matching the invariant
        /// Decimal.Parse in ImportAttribute. Booleans are written by their default ToString, as
        /// True or False.
        /// </summary>
        protected virtual String ToXMLTags_alarm()
        {
            string s = String.Format("assignment=\"{0}\" trigger=\"{1}\" rupture=\"{2}\" threshold1=\"{3}\" threshold2=\"{4}\" simulation=\"{5}\" gross_value=\"{6}\" ",
                InputAssignmentProperty.Value,
                TriggerModeProperty.Value,
                TriggerOnRuptureProperty.Value,
                AlarmThreshold1Property.RawValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                AlarmThreshold2Property.RawValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                TriggerOnSimulationProperty.Value,
                TriggerOnGrossValueProperty.Value);
            return s;
        }

        /// <summary>
        /// The "state" attribute is written under the same condition FromXMLTag_memorize uses to
        /// read it, so a file saved by a relay with a read-only or unsupported relay state never
        /// carries it.
        /// </summary>
        protected virtual String ToXMLTags_memorize()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("alarm=\"{0}\" ", AlarmMemorizingProperty.Value);
            sb.AppendFormat("relay=\"{0}\" ", RelayMemorizingProperty.Value);
            if (RelayStateProperty.IsSupported && !RelayStateProperty.IsReadOnly)
            {
                sb.AppendFormat("state=\"{0}\" ", RelayStateProperty.Value);
            }
            return sb.ToString();
        }

        protected virtual String ToXMLTags_logic()
        {
            string s = String.Format("led=\"{0}\" relay=\"{1}\" ",
                LedLogicProperty.Value, RelayLogicProperty.Value);
            return s;
        }

        /// <summary>
        /// Delays are written as raw values in the invariant culture, so a saved file reads back
        /// the same under any UI culture.
        /// </summary>
        protected virtual String ToXMLTags_delays()
        {
            string s = String.Format("on=\"{0}\" off=\"{1}\" ",
                OnDelayProperty.RawValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                OffDelayProperty.RawValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return s;
        }

        protected virtual String ToXMLTags_hysteresis()
        {
            string s = String.Format("type=\"{0}\" amplitude=\"{1}\" ",
                HysteresisTypeProperty.Value,
                HysteresisAmplitudeProperty.RawValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return s;
        }

        /// <summary>
        /// Writes one self-closing element per group; the parser dispatches by element name, so the
        /// order of these lines does not matter for loading. Subclasses can override it to write
        /// more elements.
        /// </summary>
        internal protected virtual void XMLTags(StreamWriter output)
        {
            output.WriteLine(String.Format("<alarm {0} />", ToXMLTags_alarm()));
            output.WriteLine(String.Format("<memorize {0} />", ToXMLTags_memorize()));
            output.WriteLine(String.Format("<logic {0} />", ToXMLTags_logic()));
            output.WriteLine(String.Format("<delays {0} />", ToXMLTags_delays()));
            output.WriteLine(String.Format("<hysteresis {0} />", ToXMLTags_hysteresis()));
        }

        /// <summary>
        /// Reads every attribute of the alarm element; an attribute that is absent resets its
        /// property to the default, so an older file with fewer attributes still loads.
        /// </summary>
        protected virtual void FromXMLTag_alarm(XmlReader input)
        {
            ImportAttribute(input, "assignment", InputAssignmentProperty);
            ImportAttribute(input, "trigger", TriggerModeProperty);
            ImportAttribute(input, "rupture", TriggerOnRuptureProperty);
            ImportAttribute(input, "threshold1", AlarmThreshold1Property);
            ImportAttribute(input, "threshold2", AlarmThreshold2Property);
            ImportAttribute(input, "simulation", TriggerOnSimulationProperty);
            ImportAttribute(input, "gross_value", TriggerOnGrossValueProperty);
        }

        /// <summary>
        /// Reads "state" only under the same condition used when saving, so a relay whose state is
        /// read-only ignores any value in the file.
        /// </summary>
        protected virtual void FromXMLTag_memorize(XmlReader input)
        {
            ImportAttribute(input, "alarm", AlarmMemorizingProperty);
            ImportAttribute(input, "relay", RelayMemorizingProperty);
            if (RelayStateProperty.IsSupported && !RelayStateProperty.IsReadOnly)
            {
                ImportAttribute(input, "state", RelayStateProperty);
            }
        }

        protected virtual void FromXMLTag_logic(XmlReader input)
        {
            ImportAttribute(input, "led", LedLogicProperty);
            ImportAttribute(input, "relay", RelayLogicProperty);
        }

        protected virtual void FromXMLTag_delays(XmlReader input)
        {
            ImportAttribute(input, "on", OnDelayProperty);
            ImportAttribute(input, "off", OffDelayProperty);
        }

        protected virtual void FromXMLTag_hysteresis(XmlReader input)
        {
            ImportAttribute(input, "type", HysteresisTypeProperty);
            ImportAttribute(input, "amplitude", HysteresisAmplitudeProperty);
        }

        /// <summary>
        /// Reads the reader to its end and sends every element node, at any depth, to XMLTag;
        /// attributes are read while the reader is on that element.
        /// </summary>
        internal void XMLParse(XmlReader input)
        {
            while (input.Read())
            {
                if (input.NodeType == XmlNodeType.Element)
                {
                    XMLTag(input);
                }
            }
        }

        /// <summary>
        /// Applies one numeric attribute as a raw value parsed with the invariant culture. For
        /// example, "12.5" gives 12.5, while a missing attribute or text such as "abc" resets the
        /// property to its default. Only FormatException is caught, so an overflowing number such
        /// as one with thirty digits still throws to the caller.
        /// </summary>
        protected void ImportAttribute(XmlReader input, string attributeName, ScalableValue ip)
        {
            string s = input.GetAttribute(attributeName);
            if (s != null)
            {
                try
                {
                    ip.RawUpdate(Decimal.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
                }
                catch (FormatException)
                {
                    ip.Reset();
                }
            }
            else
            {
                ip.Reset();
            }
        }

        /// <summary>
        /// Element names outside the five listed are ignored; the method is virtual so subclasses
        /// can handle extra elements and defer to this one for the rest.
        /// </summary>
        internal protected virtual void XMLTag(XmlReader input)
        {
            switch (input.Name)
            {
                case "alarm":
                    FromXMLTag_alarm(input);
                    break;
                case "memorize":
                    FromXMLTag_memorize(input);
                    break;
                case "logic":
                    FromXMLTag_logic(input);
                    break;
                case "delays":
                    FromXMLTag_delays(input);
                    break;
                case "hysteresis":
                    FromXMLTag_hysteresis(input);
                    break;
            }
        }
        #endregion


        #region WriteOrUpdate
        // Wrapper around Write and Update methods of InteractiveProperty.
        // Write is called only if the device is online.
        //
        protected void WriteOrUpdate(TSL2.InteractiveDecimal p, decimal value)
        {
            // Every public setter in this class comes here, so whether a change reaches the device
            // depends only on the parent's Online flag at the moment of the call.
            if (parentDevice.Online)
            {
                p.Write(value);
            }
            else
            {
                p.Update(value);
            }
        }

        protected void WriteOrUpdate(TSL2.InteractiveBoolean p, bool value)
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

        protected void WriteOrUpdate(TSL2.InteractiveList p, int value)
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
        #endregion


        #region AnalogInput calibration update support

        /// <summary>
        /// Read during construction through AnalogInput, so it depends on the assignment property
        /// already holding its default value.
        /// </summary>
        protected virtual decimal DefaultLowerLimit
        {
            get
            {
                return AnalogInput.DefaultLowerLimit;
            }
        }

        protected virtual decimal DefaultHigherLimit
        {
            get
            {
                return AnalogInput.DefaultHigherLimit;
            }
        }

        #endregion


        #region Additional properties

        /// <summary>
        /// The order of this array defines the stored values: position 0 is the default type, and a
        /// stored value must stay below its length for HysteresisType and the report to work.
        /// </summary>
        public abstract HysteresisTypes[] AvailableHysteresisTypes { get; }

        /// <summary>
        /// The order of this array defines the stored trigger values; position 0 is the default
        /// mode.
        /// </summary>
        public abstract Triggers[] AvailableTriggers { get; }
        #endregion


        /// <summary>
        /// Returns every interactive property this class creates to its default, including the live
        /// and memorized alarm states and the relay state.
        /// </summary>
        public virtual void Reset()
        {
            InputAssignmentProperty.Reset();
            TriggerModeProperty.Reset();
            TriggerOnRuptureProperty.Reset();
            TriggerOnSimulationProperty.Reset();
            TriggerOnGrossValueProperty.Reset();
            AlarmMemorizingProperty.Reset();
            RelayMemorizingProperty.Reset();
            LedLogicProperty.Reset();
            RelayLogicProperty.Reset();
            AlarmThreshold1Property.Reset();
            AlarmThreshold2Property.Reset();
            RelayStateProperty.Reset();
            AlarmStateProperty.Reset();
            MemorizedAlarmStateProperty.Reset();
            OnDelayProperty.Reset();
            OffDelayProperty.Reset();
            HysteresisTypeProperty.Reset();
            HysteresisAmplitudeProperty.Reset();
        }

        #region printing support

        /// <summary>
        /// Name of the report table that every configuration row of this relay goes into.
        /// </summary>
        public static readonly String PRINT_CONFIG_TABLE_NAME = "config";

        /// <summary>
        /// Inserts a row into the given table
        /// </summary>
        /// <param name="table">The table into which the row is
        /// to be inserted</param>
        /// <param name="category">The category (first column)</param>
        /// <param name="ip">The interactive property</param>
        /// <param name="currentValue">The value in the current unit
        /// (third column)</param>
        protected internal void AddConfigRow_ForcedValue(TSL2.ReportTable table, string category,
            TSL2.InteractiveProperty ip, string currentValue)
        {
            Parent.AddConfigRow_ForcedValue(table, category, ip, currentValue);
        }

        /// <summary>
        /// Turns the stored position back into a trigger through the given array, then into the
        /// converter's text, so the report shows the mode name instead of a number; a value outside
        /// the array throws.
        /// </summary>
        protected internal virtual void AddConfigRow(TSL2.ReportTable table, string category, TSL2.InteractiveDecimal val,
            Triggers[] modes)
        {
            Triggers m = modes[(int)val.Value];
            TypeConverter trigConv = TypeDescriptor.GetConverter(m);
            string s = trigConv.ConvertToString(m);
            Parent.AddConfigRow_ForcedValue(table, category, val, s);
        }
        
        /// <summary>
        /// Same as the trigger overload, for hysteresis types: stored position to enum, enum to
        /// converter text, then a forced-value row.
        /// </summary>
        protected internal virtual void AddConfigRow(TSL2.ReportTable table, string category, TSL2.InteractiveDecimal val,
            HysteresisTypes[] types)
        {
            HysteresisTypes m = types[(int)val.Value];
            TypeConverter typeConv = TypeDescriptor.GetConverter(m);
            string s = typeConv.ConvertToString(m);
            Parent.AddConfigRow_ForcedValue(table, category, val, s);
        }

        protected internal void AddConfigRow_AutoValue(TSL2.ReportTable table, string category, TSL2.InteractiveProperty ip)
        {
            Parent.AddConfigRow_AutoValue(table, category, ip);
        }

        /// <summary>
        /// Adds rows in a fixed order: assignment, trigger mode, simulation and gross-value
        /// options. For AUTOMATION it stops there. Otherwise it adds rupture, memorization, the
        /// relay state when writable, and logic. Thresholds depend on the mode: one for the below
        /// and above modes, both for the band modes. Delays and hysteresis come last.
        /// </summary>
        protected internal virtual void PrintConfig(AbstractReport report)
        {
            PrintAssignmentConfig(report);
            TSL2.ReportTable tbl = report.GetTable(PRINT_CONFIG_TABLE_NAME);

            string category = DisplayName;
            AddConfigRow(tbl, category, TriggerModeProperty, AvailableTriggers);
            AddConfigRow_AutoValue(tbl, category, TriggerOnSimulationProperty);
            AddConfigRow_AutoValue(tbl, category, TriggerOnGrossValueProperty);

            if (TriggerMode == ZENRETIX_AlarmRelay.Triggers.AUTOMATION)
            {
                // nothing more to do
            }
            else
            {
                AddConfigRow_AutoValue(tbl, category, TriggerOnRuptureProperty);
                PrintMemorizationConfig(report);
                if (RelayStateProperty.IsSupported && !RelayStateProperty.IsReadOnly)
                {
                    AddConfigRow_AutoValue(tbl, category, RelayStateProperty);
                }
                PrintLogicConfig(report);
                switch (TriggerMode) 
                {
                    case Triggers.BELOW_THRESHOLD:
                    case Triggers.ABOVE_THRESHOLD:
                        // Single-threshold modes use a forced row with its own translated label,
                        // and the value is formatted by decimal.ToString in the current culture.
                        Parent.AddConfigRow_ForcedValue(tbl, category, 
                            TRAD.GetString("RLY_THRESHOLD"), AlarmThreshold1Property.Value.ToString(), 
                            m_traduction.alarms((TRANSLATIONS.Trad.alarm.THRESHOLD_DESC)));
                        break;
                    case Triggers.WITHIN_BAND:
                    case Triggers.OUTSIDE_BAND:
                        Parent.AddConfigRow_AutoValue(tbl, category, AlarmThreshold1Property);
                        Parent.AddConfigRow_AutoValue(tbl, category, AlarmThreshold2Property);
                        break;
                }
                
                Parent.AddConfigRow_AutoValue(tbl, category, OnDelayProperty);
                Parent.AddConfigRow_AutoValue(tbl, category, OffDelayProperty);
                AddConfigRow(tbl, category, HysteresisTypeProperty, AvailableHysteresisTypes);
                Parent.AddConfigRow_AutoValue(tbl, category, HysteresisAmplitudeProperty);
            }
        }

        /// <summary>
        /// On a device with a single analogue input the assignment carries no information, so no
        /// row is added.
        /// </summary>
        protected virtual void PrintAssignmentConfig(AbstractReport report)
        {
            TSL2.ReportTable tbl = report.GetTable(PRINT_CONFIG_TABLE_NAME);

            string category = DisplayName;
            if (parentDevice.AnalogInputsCount > 1)
            {
                Parent.AddConfigRow_ForcedValue(tbl, category, InputAssignmentProperty, AnalogInput.DisplayName);
            }
        }

        /// <summary>
        /// Relay memorizing is listed only while alarm memorizing is on, matching the rule that
        /// keeps it locked to false otherwise.
        /// </summary>
        protected virtual void PrintMemorizationConfig(AbstractReport report)
        {
            TSL2.ReportTable tbl = report.GetTable(PRINT_CONFIG_TABLE_NAME);

            string category = DisplayName;
            Parent.AddConfigRow_AutoValue(tbl, category, AlarmMemorizingProperty);
            if (AlarmMemorizing)
            {
                AddConfigRow_AutoValue(tbl, category, RelayMemorizingProperty);
            }
        }

        /// <summary>
        /// True prints the normal-logic text and false the inverse text, for both the LED and the
        /// relay.
        /// </summary>
        protected virtual void PrintLogicConfig(AbstractReport report)
        {
            TSL2.ReportTable tbl = report.GetTable(PRINT_CONFIG_TABLE_NAME);

            string category = DisplayName;
            AddConfigRow_ForcedValue(tbl, category, LedLogicProperty,
                TRAD.GetString(LedLogicProperty.Value ? "APP_LOGIC_NORMAL" : "APP_LOGIC_INVERSE"));
            AddConfigRow_ForcedValue(tbl, category, RelayLogicProperty,
                TRAD.GetString(RelayLogicProperty.Value ? "APP_LOGIC_NORMAL" : "APP_LOGIC_INVERSE"));
        }
        #endregion

        #region legacy file import

        /// <summary>
        /// The base class throws UnsupportedFeatureException; only subclasses that override it can
        /// import legacy files.
        /// </summary>
        protected internal virtual void LegacyImport(string[] srcLines)
        {
            throw new UnsupportedFeatureException("LegacyImport");
        }

        /// <summary>
        /// Get the value of a boolean from a list of lines in INI format.
        /// </summary>
        /// <param name="srcLines">Array of lines in INI format: Strings of the form "id=value"</param>
        /// <param name="boolID">The identifier of the parameter, to be searched in the source</param>
        /// <param name="defaultValue">Value to be returned if no value was found in the source</param>
        /// <returns>The value found in the source, or the default value if not found</returns>
        protected bool LegacyImportBoolean(string[] srcLines, int boolID, Boolean defaultValue)
        {
            // Forwards to the parent device, which does the actual lookup in the lines.
            return Parent.LegacyImportBoolean(srcLines, boolID, defaultValue);
        }

        /// <summary>
        /// Get the value of an unsigned float from a list of lines in INI format.
        /// </summary>
        /// <param name="srcLines">Array of lines in INI format: Strings of the form "id=value"</param>
        /// <param name="floatID">The identifier of the parameter, to be searched in the source</param>
        /// <param name="defaultValue">Value to be returned if no value was found in the source</param>
        /// <returns>The value found in the source, or the default value if not found</returns>
        protected decimal LegacyImportFloat(string[] srcLines, int floatID, decimal defaultValue)
        {
            return Parent.LegacyImportFloat(srcLines, floatID, defaultValue);
        }

        /// <summary>
        /// Get the value of an integer from a list of lines in INI format.
        /// </summary>
        /// <param name="srcLines">Array of lines in INI format: Strings of the form "id=value"</param>
        /// <param name="intID">The identifier of the parameter, to be searched in the source</param>
        /// <param name="defaultValue">Value to be returned if no value was found in the source</param>
        /// <returns>The value found in the source, or the default value if not found</returns>
        protected decimal LegacyImportInteger(string[] srcLines, int intID, decimal defaultValue)
        {
            return Parent.LegacyImportInteger(srcLines, intID, defaultValue);
        }
        #endregion

        #region property support default implementation
        /// <summary>
        /// Computes an information about the support of parameters by the device's firmware;<br/>
        /// for non-null information, the property is declared not supported.
        /// </summary>
        /// <param name="ip">The interactive property to check</param>
        /// <param name="val">The new value that is about to be set</param>
        /// <returns>The information as a string, or <c>null</c> for supported parameters</returns>
        public virtual string GetSupportInformation(TSL2.InteractiveProperty ip, object val)
        {
            // The base implementation returns null, so every property counts as supported unless a
            // subclass overrides it.
            return null;
        }
        #endregion

    }

}
