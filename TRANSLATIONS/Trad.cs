/*
 * Looks up localized user-interface text stored as embedded .resx resources in this assembly. The
 * constructor sets the calling thread's UI culture, and every later lookup on that thread reads
 * text in that culture. Each instance method maps one nested enum to one resource base name and
 * uses the enum member's name as the resource key. Each call builds a fresh ResourceManager and
 * releases it before returning. The static members instead share one cached manager for
 * "TRANSLATIONS.Strings" under a lock: Load replaces it, Unload drops it, and the GetString
 * overloads create it on demand, so they work in any call order.
 */
namespace TRANSLATIONS
{   
    #region Imports

    using System.Drawing;
    using System.Resources;
    using System.Threading;
    using System.Globalization;
   
    #endregion

    /// <summary>
    /// Sets the user interface culture and provides the translated texts stored in the embedded resources.
    /// </summary>
    public class Trad
    {
        #region Public Enums

        /// <summary>
        /// Keys for HMIResources, read from the resHMI resource. Lookups use the member name, so
        /// reordering members leaves the returned text unchanged, but renaming a member without
        /// renaming its resource entry makes the lookup return null.
        /// </summary>
        public enum HMI
        {
            AUTOQUITMENUS,

            AUTOQUITMENUS_DESC,

            COLOR_CHANGEDISABLED,

            COLOR_GREEN,

            COLOR_RED,

            CONTRAST,

            CONTRAST_DESC,

            LINE_BOTTOM_COLOR,

            LINE_BOTTOM_COLOR_DESC,

            LINE_BOTTOM_MAINTAIN,


            LINE_BOTTOM_MAINTAIN_DESC,

            LINE_TOP_COLOR,

            LINE_TOP_COLOR_DESC,

            LINE_TOP_COLORCHANGE,

            LINE_TOP_COLORCHANGE_DESC,

            LINE_TOP_MAINTAIN,

            LINE_TOP_MAINTAIN_DESC,

            MAINTAINDISPLAY,

            MAINTAINDISPLAY_DESC,

            TAG,

            TAG_DESC,

            VIRTUAL_ALARM,

            VIRTUAL_ALARM_DESC
        }
   
        /// <summary>
        /// Keys for alarms, read from resAlarm. The member name is the resource key, so each member
        /// needs an entry of the same name in that resource.
        /// </summary>
        public enum alarm
        {
            /// <summary>
            /// Memorising
            /// </summary>
            ALARM_MEMORISING,

            ALARM_MEMORISING_DESC,

            /// <summary>
            /// Alarm state
            /// </summary>
            ALARM_STATE,


            ALARM_STATE_MEMORISED,
            
            DELAY_OFF,
            
            DELAY_OFF_DESC,
            
            DELAY_ON,
            
            DELAY_ON_DESC,
            
            HYSTERESIS_AMPLITUDE,
            
            HYSTERESIS_AMPLITUDE_DESC,
            
            HYSTERESIS_TYPE,
            
            HYSTERESIS_TYPE_DESC,
            
            LED_LOGIC,
            
            LED_LOGIC_DESC,
            
            RELAY_LOGIC,
            
            RELAY_LOGIC_DESC,
            
            RELAY_MEMORISING,
            
            RELAY_MEMORISING_DESC,

            /// <summary>
            /// Relay state
            /// </summary>
            RELAY_STATE,

            THRESHOLD_DESC,

            /// <summary>
            /// Threshold 1
            /// </summary>
            THRESHOLD1,
                        
            /// <summary>
            /// Threshold 2
            /// </summary>
            THRESHOLD2,
            
            TRIGGER_MODE,
            
            TRIGGER_MODE_DESC,
            
            TRIGGER_ONRUPTURE,
            
            TRIGGER_ONRUPTURE_DESC
        }
        
        /// <summary>
        /// Keys for alternatingInputLabels, read from resAlternatingInputPanel, where each member
        /// name must exist as an entry.
        /// </summary>
        public enum alternatingInput
        {
            INPUTCALIBER,
            SECONDARY,
            UNSUPPORTEDINPUTTYPE,
            UNSUPPORTEDTYPE,
            USETRANFO_I,
            USETRANFO_U
        }
        
        /// <summary>
        /// Keys for calibers, read from resCalibers. Only the member names matter to the lookup,
        /// not their numeric values.
        /// </summary>
        public enum caliber
        {
            CALIBER,
            
            CALIBER_DESC,
            
            CURRENT_DESC,
            
            POTENTIOMETER,
            
            POTENTIOMETER_DESC,

            OUTPUT_CALIBER,


            OUTPUT_CALIBER_DESC,
            
            RESISTANCE,
            
            RESISTANCE_DESC,
            
            RTDSENSOR,
            
            RTDSENSOR_DESC,
            
            THERMOCOUPLE,
            
            THERMOCOUPLE_DESC,
            
            VOLTAGE_DESC
        }
        
        /// <summary>
        /// Keys for access, read from resConfig. The method name differs from the enum name, so
        /// search by the enum type when tracing its callers.
        /// </summary>
        public enum configuration
        {
            ACCESS,

            ACCESS_DESC,
            
            CONFIG,
            
            DIRECTION,
            
            LEVEL,
            
            LEVEL_DESC,
            
            LEVEL_FULL,
            
            LEVEL_LIMITED,
            
            LEVEL_NONE,
            
            LOCAL,
            
            LOCALREMOTE,

            READONLY,

            REMOTE
        }
   
        /// <summary>
        /// Keys for displays, read from resDisplay, matched by member name.
        /// </summary>
        public enum display
        {
            DECIMALS,

            DECIMALS_DESC,

            DISPLAY_SETTINGS,

            UNIT_CUSTOM,

            UNIT_CUSTOM_DESC,

            UNIT_DESC
        }

        /// <summary>
        /// Keys for the functionResources overload that takes this enum. The string overload reads
        /// the same resFunction resource, so a member name and its string form resolve to the same
        /// text.
        /// </summary>
        public enum function
        {
            DEFINE_OPERANDS,

            ERROR_MISSING_OPERAND,

            FUNCTION_ID,

            FUNCTION_MODE,

            FUNCTION_MODE_DESCR,

            FUNCTION_NOT_USED,

            FUNCTIONS,

            ID_WARNING,

            INPUTA,

            INPUTA_DESCR,

            INPUTB,

            INPUTB_DESCR,

            INPUTC,

            INPUTC_DESCR,

            PRECISION,

            PRECISION_DESCR            
        }

        /// <summary>
        /// Keys for identification, read from resIdentification, matched by member name.
        /// </summary>
        public enum identity
        {
            ALARMSCOUNT,
            ANALOGINPUTSCOUNT,
            ANALOGOUTPUTSCOUNT,
            
            COMMENT,
            
            COMMENT_DESC,
            
            DESIGNATION,
            
            DEVICE_ID,
            
            DEVICE_ID_DESC,
            
            DEVICE_IDENTITY,
            
            FIRMWARE_INDEX,
            
            FIRMWARE_VERSION,
            
            FIRMWARE_VERSION_DESC,
            
            MODEL,
            
            MODEL_DESC,
            
            PRODUCT_FAMILY,
            
            SERIALNUMBER,
            
            SERIALNUMBER_DESC
        }

        /// <summary>
        /// Keys for the enum overload of inputs. The string overload reads the same resInput
        /// resource, so callers can also reach these entries with a key built at run time.
        /// </summary>
        public enum input
        {
            CALCULATION,

            CALCULATION_MIN,

            CALCULATION_MAX,

            CALCULATION_OPERATOR,

            CALCULATION_OPERATOR_DESC,

            CALCULATION_SCALAR1,

            CALCULATION_SCALAR1_DESC,

            CALCULATION_SCALAR2,

            CALCULATION_SCALAR2_DESC,
                        
            CATEGORYDISPLAYUNIT,
            
            COUNTING,
            
            COUNTING_DIRECTION,
            
            COUNTING_DIRECTION_DESCR,
            
            /// <summary>
            /// Cutoff enabled
            /// </summary>
            CUTOFFENABLED,

            CUTOFFENABLED_DESC,
            
            DECIMALS_NUMBER,

            DECREASE,
            
            DIGITAL,
            
            /// <summary>
            /// External cold junction (CJC)
            /// </summary>
            EXTERNALCJC,

            EXTERNALCJC_DESC,
            
            FORMATTEDVALUE,
            
            FORMATTEDVALUE_ID,

			/// <summary>
			/// This member is indented with a tab, unlike its neighbours; the lookup only uses the
			/// name, so the difference does not matter.
			/// </summary>
			FORMATTEDALLVALUE_ID,

            FORMATTEDVALUE_CUTOFF,
            FORMATTEDVALUE_CUTOFF_DESC,
            
            FORMATTEDVALUE_FILTER,
            
            FORMATTEDVALUE_FILTER_DESC,
            
            FORMATTEDVALUE_FUNCTION,
            
            FORMATTEDVALUE_FUNCTION_DESC,
            
            FORMATTEDVALUE_MAX,
            
            FORMATTEDVALUE_MIN_ID,
            
            FORMATTEDVALUE_MAX_ID,
            
            
            FORMATTEDVALUE_MIN,
            
            FORMATTEDVALUE_OFFSET,
            
            FORMATTEDVALUE_OFFSET_DESC,
            
            FREQUENCY_MAX,
            
            FREQUENCY_MAX_DESC,
            
            FREQUENCY_MIN,
            
            FREQUENCY_MIN_DESC,
            
            FREQUENCYRANGE,
            
            FREQUENCYRANGE_DESC,
            
            /// <summary>
            /// Use Transformer
            /// </summary>
            HASTRANSFORMER,

            HASTRANSFORMER_DESC,
            
            INCREASE,
            
            INITVALUE,
            
            INITVALUE_DESCR,
            
            INPUT,
            
            INPUT_ID,
            
            INPUT_DESCRIPTION,

            INPUT_ID_SEGMENTS,
            
            INPUT_NOT_USED,
            
            INPUTMODE,
            
            INPUTMODE_DESCR,
            
            MEASUREDVALUE,

            MEASUREDVALUE_ID,
            
            MOUNTINGTYPE,
            
            MOUNTINGTYPE_DESC,
            
            PILOTAGE_AUTOABORT,
            
            PILOTAGE_AUTOABORT_DESC,
            
            PILOTAGE_ENABLED,
            
            PILOTAGE_ENABLED_DESC,
            
            PILOTAGE_MEMORIZE,
            
            PILOTAGE_MEMORIZE_DESC,
            
            PILOTAGEVALUE,
            
            PILOTAGEVALUE_DESC,
                        
            PLEASE_EDIT_X_VALUE_FIRST,
            
            PLEASE_TYPE_BETWEEN_X_AND_Y,
            
            PR1_DESCR,
            
            PR2_DESCR,
            
            PR1VALUE,
            
            PR2VALUE,
            
            PRECISION_DESCR,
            
            PRMODE,
            
            PRMODE_DESCR,
            
            PROCESSINPUTSEGMENTS,
            
            PROCESSINPUTSEGMENTS_DESC,
            
            PROCESSSEGMENTS,
            
            RESET,
            
            RESET_DESCR,
            
            RESISTANCEPOINTS,
            
            RESISTANCEPOINTS_DESC,
            
            RESOLUTION,
            
            RESOLUTION_DESC,
            
            SCALEFACTOR,
            
            SCALEFACTOR_DESCR,
            
            SIMULATEDVALUE,
            
            SIMULATEDVALUE_DESC,
            
            SIMULATION_AUTOABORT,
            
            SIMULATION_AUTOABORT_DESC,
            
            SIMULATION_MEMORIZE,
            
            SIMULATION_MEMORIZE_DESC,
            
            SIMULATION_ENABLED,
            
            SIMULATION_ENABLED_DESC,

            STRAINGAUGE_SUPPLY,

            STRAINGAUGE_SUPPLY_DESC,

            /// <summary>
            /// Temperature Unit
            /// </summary>
            TEMPERATUREUNIT,

            TEMPERATUREUNIT_DESC,
            
            TYPE,
            
            TYPE_DESC,
            
            WITH_RESET_WITH_THRESOLDS,
            
            WITHOUT_RESET_WITH_THRESOLDS,
            
            WITHOUT_RESET_WITHOUT_THRESOLD,

            // Column and chart titles of the ULCOS supervision reports.
            MEASURED_VALUE,
            DISPLAYED_VALUE,
            DISPLAYED_MINIMUM,
            DISPLAYED_MAXIMUM,
            ZENRETIX_IN_VALUE,
            ZENRETIX_IN_DISPLAY,
            ZENRETIX_IN_MIN,
            ZENRETIX_IN_MAX,
            MESURE_EC,
            AFFICHAGE_EC,
            AFFICHAGE_EC_MIN,
            AFFICHAGE_EC_MAX
        }

        /// <summary>
        /// Keys for diverse, read from resMiscellaneous, matched by member name.
        /// </summary>
        public enum miscellaneous
        {
	        MISCELLANEOUS_SETTINGS,
	        NODONGLE,
	        OFFLINE,
	        ONLINE,
	        SETTINGS,
	        ABSOLUTE_TIME,
	        ELAPSED_TIME,
	        CHARTS,
	        TITLE,
	        SUB_TITLE,
	        DATE,
	        TIME,
	        OPERATOR,
	        // Time columns of the ULCOS supervision reports.
	        RELATIVE_TIME,
	        ZENRETIX_TRAD_DATE,
	        ZENRETIX_TRAD_DUREE,
	        DIVERS_HORODATAGE,
	        DIVER_HORODATAGE_RELATIF
        }
        
		/// <summary>
		/// Keys for modbusResources, read from resModbus, matched by member name.
		/// </summary>
		public enum modbus
		{
			ADDRESS,
			
			ADDRESS_DESC,

			AND,

			DELAYBEFORERETRY,
			
			MODBUS_SETTINGS,
			
			POINTS_TO,
			
			REGISTER,

			REMAPPING,
			
			RETRIES
		}

        /// <summary>
        /// Keys for outputs, read from resOutput. Entries whose text carries placeholders come back
        /// unformatted, so the caller must apply string.Format itself.
        /// </summary>
        public enum output
        {
            BOUND_HIGHER,
            BOUND_HIGHER_DESC,

            BOUND_LOWER,
            BOUND_LOWER_DESC,

            CALIBER_HIGHER,

            CALIBER_HIGHER_DESC,

            CALIBER_LOWER,

            CALIBER_LOWER_DESC,

            FALLBACKVALUE,

            FALLBACKVALUE_DESC,

            LIMITATION,

            LIMITATION_DESC,

            LIMITATION_HIGHER,

            LIMITATION_HIGHER_DESC,

            LIMITATION_LOWER,

            LIMITATION_LOWER_DESC,

            OUTPUT,

            OUTPUT_ID,

            OUTPUT_ID_MIN_VALUE,

            OUTPUT_ID_MAX_VALUE,

            OUTPUT_MIN_VALUE,

            OUTPUT_MAX_VALUE,

            OUTPUT_VALUE,

            RETAINVALUEONRUPTURE,

            RETAINVALUEONRUPTURE_DESC,

            // Output column and chart titles of the ULCOS supervision reports ({0}: the output).
            ZENRETIX_OUT_ID,

            SORTIE_NB
        }

        /// <summary>
        /// Keys for simulation, read from resSimulation, matched by member name.
        /// </summary>
        public enum simulate
        {
            ABORT_PILOTAGE,

            ABORT_SIMULATION,

            MEMORIZE_PILOTAGE,

            MEMORIZE_SIMULATION,

            START,

            STOP
        }

        /// <summary>
        /// Keys for tables, read from resTables, matched by member name.
        /// </summary>
        public enum table 
        {
            CATEGORY,

            CURRENTVALUE,

            CURRENTVALUE_NA,

            CURRENTVALUE_NS,

            DETAILS,

            PARAMETER
        }
            
        public enum tooltip
        {
            MATCHBOUNDS_CALIBER_OUTPUT,
            MATCHBOUNDS_DISPLAY_INPUT
        }
        
        /// <summary>
        /// Keys for unitCategorie, read from resUnitGroup, matched by member name.
        /// </summary>
        public enum unitCategories
        {
            CURVOLT,
            DEBIT,
            DISTANCE,
            DOSAGE,
            ENERGY,
            FORCE,
            MISCELLANEOUS,
            PRESSURE,
            RESISTANCE,
            SPEED,
            TEMPERATURE,
            VOLUME,
            WEIGHT
        }
        
        /// <summary>
        /// Keys for firmwareUpgrage, read from resFirmwareUpgrade, matched by member name.
        /// </summary>
        public enum upgradeFirmware
        {
            CHECKSUMERROR,
            READY,
            SELECTDEVICE,
            SELECTFILE
        }
        
        #endregion

        #region Private Members

        /// <summary>
        /// Guards every read and write of stringsRM, so Load, Unload and the GetString overloads
        /// never see a manager that another thread is replacing or releasing.
        /// </summary>
        private static readonly object _lock_ = new object();

        /// <summary>
        /// Shared by all instances and threads. It is null at start and after Unload, and is
        /// created by Load or by the first static GetString call.
        /// </summary>
        private static ResourceManager stringsRM;

        #endregion

        #region Public Constructors

        /// <summary>
        /// The culture applies to the whole calling thread, not to this instance. If two instances
        /// are created on one thread, the last culture set wins for both. Lookups made on other
        /// threads use those threads' own cultures.
        /// </summary>
        public Trad(CultureInfo infoCulture)
        {
            setCultureInfo(infoCulture);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Assigning null to CurrentUICulture throws ArgumentNullException, so a null culture makes
        /// the constructor fail.
        /// </summary>
        private void setCultureInfo(CultureInfo newCulture)
        {            
            Thread.CurrentThread.CurrentUICulture = newCulture;
        }

        #endregion

        #region Public Methods

        public string access(configuration key)
        {
            // A base name is written as namespace, folder and file without the culture suffix.
            // ResourceManager first tries the satellite resource for the current UI culture, then
            // parent cultures, and finally the neutral resource.
            string resourcePath = "TRANSLATIONS.Resources.config.resConfig";
        
            // A new manager per call means nothing is cached between lookups, so every call loads
            // the resource set again.
            ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

            // The finally block runs after GetString has produced the return value, so the string
            // is already held when the resources are released.
            try
            {
                // The enum's ToString gives the member name, so configuration.LEVEL_FULL looks up
                // the key "LEVEL_FULL". GetString returns null if no culture in the fallback chain
                // has that key.
                return manager.GetString(key.ToString());
            }
            finally
            {
                manager.ReleaseAllResources();
            } 
        }
        
        /// <summary>
        /// Same pattern as access: build a manager for resAlarm, look up the member name, then
        /// release.
        /// </summary>
        public string alarms(alarm key)
        {
            string resourcePath = "TRANSLATIONS.Resources.alarm.resAlarm";
            
            ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

            try
            {
                return manager.GetString(key.ToString());
            }
            finally
            {
                manager.ReleaseAllResources();
            } 
        }
        
        /// <summary>
        /// Looks up the member name in resAlternatingInputPanel using the thread's current UI
        /// culture.
        /// </summary>
        public string alternatingInputLabels(alternatingInput key)
        {
            string resourcePath = "TRANSLATIONS.Resources.alternatingInputPanel.resAlternatingInputPanel";
        
            ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

            try
            {
                return manager.GetString(key.ToString());
            }
            finally
            {
                manager.ReleaseAllResources();
            } 
        }
        
        /// <summary>
        /// Looks up the member name in resCalibers; the result is null when the entry is absent.
        /// </summary>
        public string calibers(caliber key)
        {
            string resourcePath = "TRANSLATIONS.Resources.calibers.resCalibers";
            
            ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

            try
            {
                return manager.GetString(key.ToString());
            }
            finally
            {
                manager.ReleaseAllResources();
            }
        }
        
        /// <summary>
        /// Looks up the member name in resDisplay.
        /// </summary>
        public string displays(display key)
        {
            string resourcePath = "TRANSLATIONS.Resources.display.resDisplay";
            
            ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);
            
            try
            {
                return manager.GetString(key.ToString());
            }
            finally
            {
                manager.ReleaseAllResources();
            }
        }
        
        /// <summary>
        /// Looks up the member name in resMiscellaneous.
        /// </summary>
        public string diverse(miscellaneous key)
        {
            string resourcePath = "TRANSLATIONS.Resources.miscellaneous.resMiscellaneous";
        
            ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);
            
            try
            {
                return manager.GetString(key.ToString());
            }
            finally
            {
                manager.ReleaseAllResources();
            }
        }
        
		/// <summary>
		/// Looks up the member name in resFirmwareUpgrade.
		/// </summary>
		public string firmwareUpgrage(upgradeFirmware key)
		{
			string resourcePath = "TRANSLATIONS.Resources.firmwareUpgrade.resFirmwareUpgrade";
		
			ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

			try
			{
				return manager.GetString(key.ToString());
			}
			finally
			{
				manager.ReleaseAllResources();
			}
		}
		
		/// <summary>
		/// Enum overload over resFunction. The member name is the key, exactly as in the other
		/// lookup methods.
		/// </summary>
		public string functionResources(function key)
		{
            string resourcePath = "TRANSLATIONS.Resources.function.resFunction";
		
		    ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);
		
		    try
		    {
			    return manager.GetString(key.ToString());
		    }
		    finally
		    {
                manager.ReleaseAllResources();
            }
        }
		
		/// <summary>
		/// String overload over the same resource, for keys chosen at run time. The key must match
		/// an entry name exactly, or the result is null, and a null key makes GetString throw
		/// ArgumentNullException.
		/// </summary>
		public string functionResources(string key)
		{
            string resourcePath = "TRANSLATIONS.Resources.function.resFunction";
		
		    ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);
		
		    try
		    {
			    return manager.GetString(key);
		    }
		    finally
		    {
                manager.ReleaseAllResources();
            }
        }
		
		 /// <summary>
		 /// Looks up the member name in resHMI.
		 /// </summary>
		 public string HMIResources(HMI key)
		{
            string resourcePath = "TRANSLATIONS.Resources.HMI.resHMI";
		
		    ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);
		
		    try
		    {
			    return manager.GetString(key.ToString());
		    }
		    finally
		    {
                manager.ReleaseAllResources();
            }
        }
		
		/// <summary>
		/// Looks up the member name in resIdentification.
		/// </summary>
		public string identification(identity key)
		{
			string resourcePath = "TRANSLATIONS.Resources.identification.resIdentification";
		
			ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

			try
			{
				return manager.GetString(key.ToString());
			}
			finally
			{
				manager.ReleaseAllResources();
			}
		}
		
		/// <summary>
		/// Enum overload over resInput.
		/// </summary>
		public string inputs(input key)
		{
			string resourcePath = "TRANSLATIONS.Resources.input.resInput";
		
			ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

			try
			{
				return manager.GetString(key.ToString());
			}
			finally
			{
				manager.ReleaseAllResources();
			}
		}
		
		/// <summary>
		/// String overload over resInput. An unknown key returns null, and a null key makes
		/// GetString throw ArgumentNullException.
		/// </summary>
		public string inputs(string key)
		{
			string resourcePath = "TRANSLATIONS.Resources.input.resInput";
		
			ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

			try
			{
				return manager.GetString(key);
			}
			finally
			{
				manager.ReleaseAllResources();
			}
		}


        /// <summary>
        /// Takes a plain string because there is no enum for this resource. Calling ToString on a
        /// string returns the same text, so the key reaches GetString unchanged, but a null key
        /// fails in ToString before any lookup.
        /// </summary>
        public string measuredTypes(string key)
        {
            string resourcePath = "TRANSLATIONS.Resources.measuredTypes.resMeasuredTypes";

            ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

            try
            {
                return manager.GetString(key.ToString());
            }
            finally
            {
                manager.ReleaseAllResources();
            }
        }


		/// <summary>
		/// Looks up the member name in resModbus.
		/// </summary>
		public string modbusResources(modbus key)
		{
			string resourcePath = "TRANSLATIONS.Resources.modbus.resModbus";
		
			ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

			try
			{
				return manager.GetString(key.ToString());
			}
			finally
			{
				manager.ReleaseAllResources();
			}
		}
		
		/// <summary>
		/// Looks up the member name in resOutput. Placeholder entries are returned with their "{0}"
		/// markers intact.
		/// </summary>
		public string outputs(output key)
		{
			string resourcePath = "TRANSLATIONS.Resources.output.resOutput";
		
			ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

			try
			{
				return manager.GetString(key.ToString());
			}
			finally
			{
				manager.ReleaseAllResources();
			}
		}
		
        /// <summary>
        /// Looks up the member name in resSimulation.
        /// </summary>
        public string simulation(simulate key)
        {
            string resourcePath = "TRANSLATIONS.Resources.simulation.resSimulation";
		
            ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

            try
            {
                return manager.GetString(key.ToString());
            }
            finally
            {
                manager.ReleaseAllResources();
            }
        }
        
        
        /// <summary>
        /// Looks up the member name in resTables.
        /// </summary>
        public string tables(table key)
        {
            string resourcePath = "TRANSLATIONS.Resources.tables.resTables";

            ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

            try
            {
                return manager.GetString(key.ToString());
            }
            finally
            {
                manager.ReleaseAllResources();
            }
        }
        
        /// <summary>
        /// Looks up the member name in resUnitGroup, whose base name differs from the method and
        /// enum names.
        /// </summary>
        public string unitCategorie(unitCategories key)
        {
            string resourcePath = "TRANSLATIONS.Resources.unitGroup.resUnitGroup";

            ResourceManager manager = new ResourceManager(resourcePath, GetType().Assembly);

            try
            {
                return manager.GetString(key.ToString());
            }
            finally
            {
                manager.ReleaseAllResources();
            }
        }
        #endregion
        
        #region InternalMethods

        /// <summary>
        /// Forces a fresh shared manager. Releasing the old one first drops its cached resource
        /// sets, so entries are read again on the next static lookup.
        /// </summary>
        public static void Load()
        {
            lock (_lock_)
            {
                if (stringsRM != null)
                {
                    stringsRM.ReleaseAllResources();
                    stringsRM = null;
                }

                const string STRING_PATH = "TRANSLATIONS.Strings";
        
                // GetExecutingAssembly is the assembly containing Trad, the same one the instance
                // methods reach through GetType().Assembly.
                stringsRM = new ResourceManager(STRING_PATH, System.Reflection.Assembly.GetExecutingAssembly());
            }
        }

        /// <summary>
        /// Drops the shared manager, but does not block later use: the next static GetString call
        /// creates a new one.
        /// </summary>
        public static void Unload()
        {
            lock (_lock_)
            {
                if (stringsRM != null)
                {
                    stringsRM.ReleaseAllResources();
                    stringsRM = null;
                }
            }
        }

        /// <summary>
        /// Creating the manager and reading from it both happen inside the lock. This stops a
        /// concurrent Unload from setting stringsRM to null between the check and the lookup.
        /// </summary>
        public static string GetString(string key)
        {
            lock (_lock_)
            {
                if (stringsRM == null)
                {
                    const string STRING_PATH = "TRANSLATIONS.Strings";
                    stringsRM = new ResourceManager(STRING_PATH, System.Reflection.Assembly.GetExecutingAssembly());
                }

                // The culture comes from the calling thread's CurrentUICulture. The result is null
                // if the key is missing.
                return stringsRM.GetString(key);
            }
        }

        /// <summary>
        /// Expects the resource text to look like "Color.Red". The six-character prefix "Color." is
        /// removed, and "Red" is passed to Color.FromName.
        /// </summary>
        public static Color GetColor(string key)
        {
            string cs = GetString(key);

            // A value without the prefix throws a plain Exception with no message. A missing key
            // makes GetString return null, so StartsWith throws NullReferenceException instead.
            if (!cs.StartsWith("Color."))
            {
                throw new System.Exception();
            }
            cs = cs.Substring(6);
            // FromName does not reject unknown names: it returns a Color with that name,
            // IsKnownColor false and all ARGB components zero.
            return Color.FromName(cs);

        }

        /// <summary>
        /// Same lazy creation and locking as the single-argument overload. The formatting also runs
        /// inside the lock.
        /// </summary>
        public static string GetString(string key, params object[] args)
        {
            lock (_lock_)
            {
                if (stringsRM == null)
                {
                    const string STRING_PATH = "TRANSLATIONS.Strings";
                    stringsRM = new ResourceManager(STRING_PATH, System.Reflection.Assembly.GetExecutingAssembly());
                }

                string str = stringsRM.GetString(key);

                // With stored text "{0} of {1}" and arguments 3 and 5, this returns "3 of 5".
                // Numbers are formatted with the thread's current culture. A missing key gives a
                // null format string, and string.Format then throws ArgumentNullException. A
                // placeholder index beyond the supplied arguments throws FormatException.
                return string.Format(str, args);
            }
        }

        #endregion

    }
}
