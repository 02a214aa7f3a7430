/*
 * Specializes a universal analog input with fixed caliber lists for current, voltage, resistance,
 * potentiometer, RTD and thermocouple inputs. The resistance type, the resistance calibers and the
 * choice of RTD list depend on a firmware index read from the parent device's identity, and 110 is
 * the threshold. The constructor sets decimal sensitivity, scale grids, display limits and
 * per-instance potentiometer calibers whose Table is this instance's ResistanceSegmentsProperty.
 * At run time, a caliber change of resistance type picks the decimal count, and a resistance
 * caliber update rewrites the segments whenever the caliber has a table. FormattedValueDivider and
 * the decimals property are two views of one value: divider = 3 - decimals.
 */
using System;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
    public class ZENRETIX_ULCOS_900_AI : ZENRETIX_UniversalInput
    {
        #region capabilities
        #region generic

        /// <summary>
        /// AvailableTypes returns this list when the firmware index is below 110. The 110 list
        /// below is the same except that it adds RESISTANCE.
        /// </summary>
        private static readonly ZENRETIX_Input.Types[] SupportedInputTypes_100 = new ZENRETIX_Input.Types[]
        {
            ZENRETIX_Input.Types.CURRENT,
            ZENRETIX_Input.Types.VOLTAGE,
            ZENRETIX_Input.Types.POTENTIOMETER,
            ZENRETIX_Input.Types.RTD,
            ZENRETIX_Input.Types.THERMOCOUPLE,
        };

        /// <summary>
        /// With firmware 1.10, input resistance is supported
        /// </summary>
        private static readonly ZENRETIX_Input.Types[] SupportedInputTypes_110 = new ZENRETIX_Input.Types[]
        {
            ZENRETIX_Input.Types.CURRENT,
            ZENRETIX_Input.Types.VOLTAGE,
            ZENRETIX_Input.Types.RESISTANCE,
            ZENRETIX_Input.Types.POTENTIOMETER,
            ZENRETIX_Input.Types.RTD,
            ZENRETIX_Input.Types.THERMOCOUPLE,
        };
        #endregion
        #region current
        /// <summary>
        /// The arguments are name, suggested minimum and maximum, absolute minimum and maximum, and
        /// table, in the order the constructor's copy reads them back. For example, the 4..20 mA
        /// caliber has absolute bounds 3.2 and 22 around its nominal 4..20.
        /// </summary>
        public static readonly ZENRETIX_Caliber MA_0_20 = new ZENRETIX_Caliber("0..20 mA", 0, 20, 0, 22, null);
        public static readonly ZENRETIX_Caliber MA_4_20 = new ZENRETIX_Caliber("4..20 mA", 4, 20, 3.2M, 22, null);
        public static readonly ZENRETIX_Caliber MA_0_22_spec = new ZENRETIX_Caliber("0..22 mA", 0, 22, 0, 26, null);
        /// <summary>
        /// AvailableCurrentCalibers returns this array whatever the firmware index.
        /// </summary>
        public static readonly ZENRETIX_Caliber[] SupportedCurrentCalibers = new ZENRETIX_Caliber[]
        {
            MA_0_20,
            MA_4_20,
            MA_0_22_spec,
        };
        #endregion
        #region voltage
        /// <summary>
        /// Each voltage caliber allows an absolute minimum of -10 below its nominal zero. The _spec
        /// variants widen both the nominal and the absolute top, for example 0..11 V with an
        /// absolute maximum of 13.
        /// </summary>
        public static readonly ZENRETIX_Caliber MV_0_100 = new ZENRETIX_Caliber("0..100 mV", 0, 100, -10, 110, null);
        public static readonly ZENRETIX_Caliber V_0_10 = new ZENRETIX_Caliber("0..10 V", 0, 10, -10, 11, null);
        public static readonly ZENRETIX_Caliber MV_0_110_spec = new ZENRETIX_Caliber("0..110 mV", 0, 110, -10, 130, null);
        public static readonly ZENRETIX_Caliber V_0_11_spec = new ZENRETIX_Caliber("0..11 V", 0, 11, -10, 13, null);
        public static readonly ZENRETIX_Caliber[] SupportedVoltageCalibers = new ZENRETIX_Caliber[]
        {
            MV_0_100,
            V_0_10,
            MV_0_110_spec,
            V_0_11_spec,
        };
        #endregion
        #region resistance
        /// <summary>
        /// Each caliber here has a non-null Table. That makes IsTemperatureDisplay return true for
        /// resistance, makes the resistance caliber handler rewrite the segments, and keeps
        /// FixResolution from forcing resolution. The absolute maximum is the nominal top plus ten
        /// percent, for example 1000 becomes 1100.
        /// </summary>
        public static readonly ZENRETIX_Caliber RES_1K = new ZENRETIX_Caliber("1K" + ZENRETIX_Input.RESISTANCE_UNIT, 0, 1000, 0, 1100, new ZENRETIX_ULCOS_900.ResistanceExtrapolationTable(null, 1000, 1000));
        public static readonly ZENRETIX_Caliber RES_5K = new ZENRETIX_Caliber("5K" + ZENRETIX_Input.RESISTANCE_UNIT, 0, 5000, 0, 5500, new ZENRETIX_ULCOS_900.ResistanceExtrapolationTable(null, 5000, 5000));
        public static readonly ZENRETIX_Caliber RES_10K = new ZENRETIX_Caliber("10K" + ZENRETIX_Input.RESISTANCE_UNIT, 0, 10000, 0, 11000, new ZENRETIX_ULCOS_900.ResistanceExtrapolationTable(null, 10000, 10000));
        public static readonly ZENRETIX_Caliber RES_50K = new ZENRETIX_Caliber("50K" + ZENRETIX_Input.RESISTANCE_UNIT, 0, 50000, 0, 55000, new ZENRETIX_ULCOS_900.ResistanceExtrapolationTable(null, 50000, 50000));

        /// <summary>
        /// Potentiometer calibers do not allow over range. Each instance's constructor builds its
        /// own copies of them, whose tables point at that instance's segments.
        /// </summary>
        public static readonly ZENRETIX_Caliber RES_1K_spec = new ZENRETIX_Caliber("1K" + ZENRETIX_Input.RESISTANCE_UNIT, 0, 1000, 0, 1000, null);
        /// <summary>
        /// These potentiometer templates are used only as sources for the constructor's
        /// per-instance copies. The copy's object initializer sets Table afterwards, so the null
        /// table here, or the extrapolation table on RES_50K_spec, never reaches
        /// AvailablePotentiometerCalibers.
        /// </summary>
        public static readonly ZENRETIX_Caliber RES_5K_spec = new ZENRETIX_Caliber("5K" + ZENRETIX_Input.RESISTANCE_UNIT, 0, 5000, 0, 5000, null);
        public static readonly ZENRETIX_Caliber RES_10K_spec = new ZENRETIX_Caliber("10K" + ZENRETIX_Input.RESISTANCE_UNIT, 0, 10000, 0, 10000, null);
        public static readonly ZENRETIX_Caliber RES_50K_spec = new ZENRETIX_Caliber("50K" + ZENRETIX_Input.RESISTANCE_UNIT, 0, 50000, 0, 50000, new ZENRETIX_ULCOS_900.ResistanceExtrapolationTable(null, 50000, 50000));

        /// <summary>
        /// AvailableResistanceCalibers returns this array only from firmware index 110 on and
        /// throws below that. RES_50K is also the one caliber that FixResistanceDecimals treats
        /// specially.
        /// </summary>
        public static readonly ZENRETIX_Caliber[] SupportedResistanceCalibers = new ZENRETIX_Caliber[]
        {
            RES_1K,
            RES_5K,
            RES_10K,
            RES_50K,
        };
        #endregion
        #region potentiometer
        /// <summary>
        /// When selecting a potentiometer input type, only a resistance caliber is valid, but can be chosen
        /// </summary>
        public static readonly ZENRETIX_Caliber[] SupportedPotentiometerCalibers = new ZENRETIX_Caliber[]
        {
            RES_1K_spec,
            RES_5K_spec,
            RES_10K_spec,
            RES_50K_spec,
        };
        #endregion
        #region RTD
        /// <summary>
        /// By default, the firmware somehow interprets resistances above 200 ohms as Pt1000, see <see cref="SupportedRtdSensors_100"/>
        /// </summary>
        public static readonly ZENRETIX_Caliber PT100 = new ZENRETIX_Caliber("Pt100", -250, 750, -250, 750, new ZENRETIX_ULCOS_900.ResistanceExtrapolationTable(null, -250, 250, 750, 750));
        /// <summary>
        /// PT1000 and PT1000_spec are the calibers that GetSupportInformation marks as needing
        /// firmware 1.10. It compares against these static instances, so other objects with the
        /// same values do not match.
        /// </summary>
        public static readonly ZENRETIX_Caliber PT1000 = new ZENRETIX_Caliber("Pt1000", -250, 750, -250, 750, new ZENRETIX_ULCOS_900.ResistanceExtrapolationTable(null, -250, 400, 751, 3580));

        /// <summary>
        /// The _spec RTD variants have no table and an absolute minimum of -201.3 instead of -250.
        /// They make up the list AvailableRtdSensors returns from firmware index 110 on.
        /// </summary>
        public static readonly ZENRETIX_Caliber PT100_spec = new ZENRETIX_Caliber("Pt100", -250, 750, -201.3M, 750, null);
        public static readonly ZENRETIX_Caliber PT1000_spec = new ZENRETIX_Caliber("Pt1000", -250, 750, -201.3M, 750, null);

        /// <summary>
        /// With firmware 1.00, there's no support for manually choosing RTD sensor - interpretation of "resistance above 200 ohms -> Pt1000"
        /// </summary>
        public static readonly ZENRETIX_Caliber[] SupportedRtdSensors_100 = new ZENRETIX_Caliber[]
        {
            PT100,
            PT1000,
        };

        /// <summary>
        /// As of firmware 1.10, manual issue of RTD sensors - interpretation of "resistance above 200 ohms -> Pt1000", "threshold range -1.3 .. 0.3 ohms is masked out" as well as additional specifications
        /// </summary>
        public static readonly ZENRETIX_Caliber[] SupportedRtdSensors_110 = new ZENRETIX_Caliber[]
        {
            PT100_spec,
            PT1000_spec,
        };
        #endregion
        #region thermocouples
        public static readonly ZENRETIX_Caliber TC_J = new ZENRETIX_Caliber("J (Fe-CuNi)", -210, 1200, -210, 1200, null);
        public static readonly ZENRETIX_Caliber TC_K = new ZENRETIX_Caliber("K (NiCr-Ni)", -270, 1370, -270, 1370, null);
        public static readonly ZENRETIX_Caliber TC_T = new ZENRETIX_Caliber("T (Cu-CuNi)", -270, 400, -270, 400, null);
        public static readonly ZENRETIX_Caliber TC_B = new ZENRETIX_Caliber("B (PtRh-Pt B)", 0, 1820, 0, 1820, null);
        public static readonly ZENRETIX_Caliber TC_R = new ZENRETIX_Caliber("R (PtRh-Pt R)", -50, 1760, -50, 1760, null);
        public static readonly ZENRETIX_Caliber TC_S = new ZENRETIX_Caliber("S (PtRh-Pt S)", -50, 1760, -50, 1760, null);
        public static readonly ZENRETIX_Caliber TC_E = new ZENRETIX_Caliber("E (NiCr-CuNi)", -270, 1000, -270, 1000, null);
        public static readonly ZENRETIX_Caliber TC_Mo = new ZENRETIX_Caliber("Mo (Mo-PtRh)", 1610, 2470, 1610, 2470, null);
        public static readonly ZENRETIX_Caliber TC_N = new ZENRETIX_Caliber("N (NiCrSi-NiSi)", -270, 1300, -270, 1300, null);
        public static readonly ZENRETIX_Caliber TC_W3D = new ZENRETIX_Caliber("W3Re-W25Re", 0, 2000, 0, 2000, null);
        public static readonly ZENRETIX_Caliber TC_W5C = new ZENRETIX_Caliber("W5Re-W26Re", 0, 2000, 0, 2000, null);
        public static readonly ZENRETIX_Caliber TC_P = new ZENRETIX_Caliber("P (PtRh-Pt P)", -270, 400, -270, 400, null);

        public static readonly ZENRETIX_Caliber TC_S_spec = new ZENRETIX_Caliber("S (PtRh-Pt S)", -50, 1767, -50, 1767, null);

        /// <summary>
        /// AvailableThermocouples returns this array unchanged, whatever the firmware index.
        /// </summary>
        public static readonly ZENRETIX_Caliber[] SupportedThermocouples = new ZENRETIX_Caliber[]
        {
            TC_J,
            TC_K,
            TC_T,
        };
        #endregion
        #region functional
        /// <summary>
        /// The `new` modifier hides the inherited static of the same name. Code that reads the base
        /// class's static directly still gets the base list, so go through AvailableFunctions to
        /// see this device's list.
        /// </summary>
        public new static readonly ZENRETIX_Input.Functions[] SupportedFunctions = new ZENRETIX_Input.Functions[]
        {
            ZENRETIX_Input.Functions.LINEAR, // no function: the display follows the measure linearly
            ZENRETIX_Input.Functions.External,
            ZENRETIX_Input.Functions.Function,
        };
        #endregion

        #region unit conversion
        /// <summary>
        /// looks like this device doesn't support any temperature unit conversion.
        /// </summary>
        public new static readonly ZENRETIX_Input.Units[] SupportedTemperatureUnits = new ZENRETIX_Input.Units[]
        {
            ZENRETIX_Input.Units.C,
        };
        #endregion
        #endregion

        #region dirty hack: firmware detection
        /// <summary>
        /// Temporarily store a reference to <see cref="ZENRETIX_ULCOS_900_ID"/> until "proper firmware detection" has been implemented
        /// </summary>
        private readonly ZENRETIX_ULCOS_900_ID identity;

        /// <summary>
        /// Potentiometer calibers of this instance, bound to its own ResistanceSegmentsProperty
        /// </summary>
        private readonly ZENRETIX_Caliber[] potentiometerCalibers;

        /// <summary>
        /// Temporarily return grad of firmware version until "proper firmware detection" has been implemented
        /// </summary>
        private decimal FirmwareIndex
        {
            // The value is read on every access, so the firmware gates follow the identity
            // property's current value. If identity is null, reading it throws
            // NullReferenceException.
            get
            {
                return identity.FirmwareIndexProperty.Value;
            }
        }
        #endregion

        /// <summary>
        /// The steps run in order: capture the identity, switch off unsupported properties, set
        /// decimal sensitivity and scale grids, build the potentiometer copies, set the display
        /// limits, and finally raise a decimals update. The last step relies on everything above it
        /// being configured already.
        /// </summary>
        public ZENRETIX_ULCOS_900_AI(ZENRETIX_ModbusBasedDevice parent, Int32 id)
            : base(parent, id)
        {
            #region firmware detection
            #region dirty hack: firmware detection
            // `as` gives null when the parent's identity is some other type. In that case every
            // firmware-gated getter, and the exception message in AvailableResistanceCalibers,
            // dereference null, so the parent's identity must be a ZENRETIX_ULCOS_900_ID.
            identity = parent.Identity as ZENRETIX_ULCOS_900_ID;
            #endregion
            #endregion

            #region disable obsolete properties
            // These two properties are marked unsupported, which matches AvailableDisplayUnits
            // returning null further down.
            DisplayUnitProperty.IsSupported = false;
            FormattedValueCustomUnitProperty.IsSupported = false;
            #endregion

#pragma warning disable CS0618 // Typ oder Element ist veraltet
            #region extend the possible number of decimals
            // The five properties marked here are the same ones that get their own grids below,
            // along with the formatted value.
            SimulatedValueProperty.DecimalsSensitive = true;

            FormattedValueLowerLimitProperty.DecimalsSensitive = true;
            FormattedValueHigherLimitProperty.DecimalsSensitive = true;

            CutOffValueProperty.DecimalsSensitive = true;
            FormattedValueOffsetProperty.DecimalsSensitive = true;
            #endregion

            #region fix inconsistencies of device
            #region add missing scales
            // Every grid is 6 rows by 24 columns and replaces the one the base class set up. Keep
            // those dimensions when editing so that lookups made by the base class stay in range.
            // The grids differ mostly in their first four rows.
            MeasuredValueProperty.ScalesGrid = new decimal[,]
            {
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1000M, 1M, 1000M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1000M, 1000M, 1000M, 1000M, 1000M, 1000M, 1000M, 1000M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M }
            };
            // The higher caliber grid below is identical to this one, so change both together.
            MeasuredValueLowerCaliberProperty.ScalesGrid = new decimal[,]
            {
                { 100M, 100M, 100M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 100M, 10M, 100M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 10M, 10M, 10M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M },
                { 1000M, 1000M, 1000M, 100M, 1000M, 1000M, 1000M, 100M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M }
            };
            MeasuredValueHigherCaliberProperty.ScalesGrid = new decimal[,]
            {
                { 100M, 100M, 100M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 100M, 10M, 100M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 10M, 10M, 10M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M },
                { 1000M, 1000M, 1000M, 100M, 1000M, 1000M, 1000M, 100M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M }
            };
            // The formatted, minimum and maximum grids are identical. The last row is shared with
            // the caliber grids and the limit grids.
            FormattedValueProperty.ScalesGrid = new decimal[,]
            {
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1000M, 1000M, 1000M, 100M, 1000M, 1000M, 1000M, 100M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M }
            };
            FormattedValueMinimumProperty.ScalesGrid = new decimal[,]
            {
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1000M, 1000M, 1000M, 100M, 1000M, 1000M, 1000M, 100M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M }
            };
            FormattedValueMaximumProperty.ScalesGrid = new decimal[,]
            {
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1000M, 1000M, 1000M, 100M, 1000M, 1000M, 1000M, 100M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M }
            };
            // The lower and higher limit grids are identical to each other. The offset grid after
            // them matches them except for its last row.
            FormattedValueLowerLimitProperty.ScalesGrid = new decimal[,]
            {
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 10M, 10M, 10M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M },
                { 1000M, 1000M, 1000M, 100M, 1000M, 1000M, 1000M, 100M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M }
            };
            FormattedValueHigherLimitProperty.ScalesGrid = new decimal[,]
            {
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 10M, 10M, 10M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M },
                { 1000M, 1000M, 1000M, 100M, 1000M, 1000M, 1000M, 100M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M }
            };
            // Unlike the other grids, this last row begins with 10000 and 1000 and has 10 in
            // columns five to eight, so do not copy it from the limit grids.
            FormattedValueOffsetProperty.ScalesGrid = new decimal[,]
            {
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 10M, 10M, 10M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M, 10M },
                { 10000M, 10000M, 10000M, 1000M, 10M, 10M, 10M, 10M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M }
            };
            // The simulated value grid is all ones except for the first four columns of the last
            // row.
            SimulatedValueProperty.ScalesGrid = new decimal[,]
            {
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M },
                { 1000M, 1000M, 1000M, 100M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M, 1M }
            };
            // Each instance builds its own potentiometer calibers whose Table points at its own
            // ResistanceSegmentsProperty. Table is non-null, and that changes the
            // checks in FixResistanceDecimals, FixResolution and IsTemperatureDisplay.
            potentiometerCalibers = Array.ConvertAll(SupportedPotentiometerCalibers, spec =>
                new ZENRETIX_Caliber(spec, spec.SuggestedMinimum, spec.SuggestedMaximum, spec.AbsoluteMinimum, spec.AbsoluteMaximum) { Table = ResistanceSegmentsProperty });
            #endregion
            #region meanings/ipc values
            // These limits must stay in step with RawLowestLimit and RawHighestLimit, which return
            // the same -1999 and 9999.
            FormattedValueProperty.Minimum = new decimal(-1999);
            FormattedValueProperty.Maximum = new decimal(9999);
            #endregion
            #endregion
#pragma warning restore CS0618 // Typ oder Element ist veraltet

            #region adjust widgets
            // This update is raised last, after the grids and limits are set, so listeners
            // reacting to the decimals update see the final configuration.
            FormattedValueDecimalsProperty.OnPropertyUpdated();
            #endregion
        }

        #region overridden properties from ZENRETIX_UniversalInput
        /// <summary>
        /// Both default calibers are constants that do not depend on input type or firmware index.
        /// </summary>
        public override decimal DefaultLowerCaliber
        {
            get
            {
                return new decimal(400);
            }
        }

        public override decimal DefaultHigherCaliber
        {
            get
            {
                return new decimal(2000);
            }
        }

        /// <summary>
        /// The returned list depends on the firmware index. For example, index 100 gives five types
        /// without RESISTANCE, and index 110 or higher gives six.
        /// </summary>
        public override ZENRETIX_Input.Types[] AvailableTypes
        {
            get
            {
                if (FirmwareIndex >= 110)
                {
                    return SupportedInputTypes_110;
                }
                else
                {
                    return SupportedInputTypes_100;
                }
            }
        }

        public override ZENRETIX_Caliber[] AvailableCurrentCalibers
        {
            get
            {
                return SupportedCurrentCalibers;
            }
        }

        protected override decimal DefaultCurrentCaliber
        {
            get
            {
                return decimal.One;
            }
        }

        public override ZENRETIX_Caliber[] AvailableVoltageCalibers
        {
            get
            {
                return SupportedVoltageCalibers;
            }
        }

        /// <summary>
        /// This device supports resistance input from firmware 1.10 onwards
        /// </summary>
        public override ZENRETIX_Caliber[] AvailableResistanceCalibers
        {
            get
            {
                // The same threshold of 110 is used in AvailableTypes and AvailableRtdSensors, so
                // all three gates switch together.
                if (FirmwareIndex >= 110)
                {
                    return SupportedResistanceCalibers;
                }
                else
                {
                    // Callers should check AvailableTypes for RESISTANCE first, because below
                    // index 110 this getter throws instead of returning an empty list. The
                    // exception carries the current firmware version string and "1.10".
                    throw new UnsupportedVersionException(identity.FirmwareVersionProperty.Value, "1.10");
                }
            }
        }

        /// <summary>
        /// Sets the number of displayed decimals for the current resistance caliber through the
        /// FormattedValueDivider setter, which writes decimals = 3 - divider. RES_50K gives divider
        /// 2 and so 1 decimal. A caliber without a table gives divider 3 and so 0 decimals. Any
        /// other caliber gives divider 1 and so 2 decimals, whatever Resolution is.
        /// </summary>
        private void FixResistanceDecimals()
        {
            var caliber = ResistanceCaliber;
            // This check comes before the table test. RES_50K has a table, so without this check
            // first it would fall through to divider 1.
            if (caliber == RES_50K) // table has many decimals but resolution is 1000, so there could be issues with displaying values, so display less decimals
            {
                FormattedValueDivider = 2;
            }
            else if (caliber.Table == null)
            {
                FormattedValueDivider = 3;
            }
            else if (Resolution == false)
            {
                FormattedValueDivider = 1;
            }
            else
            {
                FormattedValueDivider = 1;
            }
        }

        /// <summary>
        /// AvailablePotentiometerCalibers returns this instance's copies, not the static
        /// SupportedPotentiometerCalibers. Only the copies carry a Table pointing at this
        /// instance's ResistanceSegmentsProperty.
        /// </summary>
        public override ZENRETIX_Caliber[] AvailablePotentiometerCalibers
        {
            get
            {
                return potentiometerCalibers;
            }
        }

        public override ZENRETIX_Caliber[] AvailableRtdSensors
        {
            get
            {
                // The 110 list uses the _spec sensors, which have no table and an absolute minimum
                // of -201.3. The older list uses the tabled PT100 and PT1000.
                if (FirmwareIndex >= 110)
                {
                    return SupportedRtdSensors_110; // type table changes with firmware 1.10
                }
                else
                {
                    return SupportedRtdSensors_100; // type table changes with firmware 1.10
                }
            }
        }

        public override ZENRETIX_Caliber[] AvailableThermocouples
        {
            get
            {
                return SupportedThermocouples;
            }
        }

        /// <summary>
        /// For resistance ranges without their own table, the resolution is forced and read-only
        /// </summary>
        /// <param name="args"></param>
        /// <param name="isReadOnly"></param>
        /// <param name="forceResolution"></param>
        /// <param name="forcedValue"></param>
        protected override void FixResolution(ZENRETIX_Input.CaliberEventArgs args, out bool isReadOnly, out bool forceResolution, out bool forcedValue)
        {
            // The base call runs first so that all three out parameters are assigned. The code
            // below only overrides them in one case.
            base.FixResolution(args, out isReadOnly, out forceResolution, out forcedValue);

            // This checks the current Type and Caliber properties of the input, not the values
            // carried in args.
            if (Type == ZENRETIX_Input.Types.RESISTANCE)
            {
                // A resistance caliber without a table gets a resolution forced to true and made
                // read-only. This matches FixResistanceDecimals, which gives such calibers 0
                // decimals.
                if (Caliber.Table == null)
                {
                    isReadOnly = true;
                    forceResolution = true;
                    forcedValue = true;
                }
            }
        }

        public override ZENRETIX_Input.Functions[] AvailableFunctions
        {
            get
            {
                return SupportedFunctions;
            }
        }
        #endregion
        /// <summary>
        /// This runs after the base handler, so the segments it writes replace any the base set for
        /// a tabled caliber.
        /// </summary>
        protected override void ResistanceCaliberProperty_PropertyUpdated(object sender, EventArgs e)
        {
            base.ResistanceCaliberProperty_PropertyUpdated(sender, e);

            // assigning custom segments is trivial
            var caliber = ResistanceCaliber;
            if (caliber.Table != null)
            {
                // The input and output arrays are the same two absolute bounds. For example,
                // RES_1K writes {0, 1100} twice, and a 5K potentiometer copy writes {0, 5000}
                // twice. A caliber without a table leaves the segments untouched.
                ResistanceSegmentsProperty.Update(new decimal[] { caliber.AbsoluteMinimum, caliber.AbsoluteMaximum }, new decimal[] { caliber.AbsoluteMinimum, caliber.AbsoluteMaximum });
            }
        }
        #region decimals/resolution/scales
        public override int FormattedValueDivider
        {
            get 
            {
                // The getter returns 3 minus decimals, and the cast to int drops any fractional
                // part. For example, decimals 1 gives divider 2 and decimals 3 gives divider 0.
                return (int)(3 - FormattedValueDecimalsProperty.Value);
            }
            set 
            {
                // The valid dividers 0..3 correspond to decimals 3..0. This matches
                // FormattedValueMaxDivider of 3 and DefaultDecimals of 3, which is divider 0.
                if (value < 0 || value > 3)
                {
                    throw new ArgumentException("out of range");
                }
                WriteOrUpdate(FormattedValueDecimalsProperty, 3 - value);
            }
        }

        public override int FormattedValueMaxDivider
        {
            get 
            {
                return 3;
            }
        }

        /// <summary>
        /// A default of 3 decimals means the divider starts at 0.
        /// </summary>
        public override decimal DefaultDecimals
        {
            get
            {
                return new decimal(3);
            }
        }

        /// <summary>
        /// The ULCOS 900 supports -1999..9999 watch face display values
        /// </summary>
        public override decimal RawLowestLimit
        {
            // This matches the FormattedValueProperty.Minimum set in the constructor, and the
            // highest limit below matches its Maximum.
            get
            {
                return new decimal(-1999);
            }
        }

        /// <summary>
        /// The ULCOS 900 supports -1999..9999 watch face display values
        /// </summary>
        public override decimal RawHighestLimit
        {
            get
            {
                return new decimal(9999);
            }
        }
        #endregion

        #region obsolete stuffs
        /// <summary>
        /// This device doesn't provide any display units
        /// </summary>
        public override ZENRETIX_Input.Units[] AvailableDisplayUnits
        {
            // Callers must handle null here and from AvailableUnitGroups, because neither returns
            // an empty array.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Well, looks like a dummy
        /// </summary>
        public override ZENRETIX_Input.Units[] AvailableTemperatureUnits
        {
            // SupportedTemperatureUnits holds only C, so no unit choice is offered.
            get
            {
                return SupportedTemperatureUnits;
            }
        }
        #endregion

        #region fix event behaviour
#pragma warning disable CS0672 // Mitglied überschreibt veraltetes Mitglied.
        protected override void InputCaliberChanged(object sender, CaliberEventArgs args)
#pragma warning restore CS0672 // Mitglied überschreibt veraltetes Mitglied.
        {
            // The base handler runs first. FixResistanceDecimals then writes the decimals last,
            // replacing whatever the base set.
            base.InputCaliberChanged(sender, args);

            // This tests args.Type, while FixResistanceDecimals reads the current
            // ResistanceCaliber property rather than a caliber from args.
            if (args.Type == ZENRETIX_Input.Types.RESISTANCE)
            {
                FixResistanceDecimals();
            }
        }
        #endregion
        #region ZENRETIX_UniversalInput
        /// <summary>
        /// Because the ULCOS 900 actually has a floating point, it can be determined from scale, caliber and decimals as well
        /// </summary>
        /// <param name="typ">s.a.</param>
        /// <param name="cal">s.a.</param>
        /// <returns>s.a</returns>
        public override bool IsTemperatureDisplay(ZENRETIX_Input.Types typ, ZENRETIX_Caliber cal)
        {
            // For resistance, the result depends only on whether the caliber has a table. Every
            // caliber in SupportedResistanceCalibers has one, so each of them gives true. All
            // other types are decided by the base class.
            if (typ == ZENRETIX_Input.Types.RESISTANCE)
            {
                return cal.Table != null;
            }

            return base.IsTemperatureDisplay(typ, cal); 
        }
        #endregion

        #region always line ups for overload states
        public override ZENRETIX_Input.UnitGroup[] AvailableUnitGroups
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a localized "supported since" message naming 1.10 for the resistance type or for
        /// the two Pt1000 calibers, and null for everything else. A null argument fails both `is`
        /// tests and also returns null.
        /// </summary>
        [Obsolete]
        public override string GetSupportInformation(object o)
        {
            if (o is ZENRETIX_Input.Types)
            {
                ZENRETIX_Input.Types typ = (ZENRETIX_Input.Types)o;

                if (typ == ZENRETIX_Input.Types.RESISTANCE)
                {
                    // The localized format string gets the firmware version "1.10" as its single
                    // argument.
                    return string.Format(Trad.GetString("APP_FEATURE_SUPPORTED_SINCE_FIRMWARE_XYZ"), "1.10");
                }
            }
            else if (o is ZENRETIX_Caliber)
            {
                ZENRETIX_Caliber cal = (ZENRETIX_Caliber)o;

                // The comparison uses the static PT1000 instances, so both the 1.00 and the 1.10
                // Pt1000 entries produce the message.
                if (cal == PT1000 || cal == PT1000_spec)
                {
                    return string.Format(Trad.GetString("APP_FEATURE_SUPPORTED_SINCE_FIRMWARE_XYZ"), "1.10");
                }
            }

            // Any other input type or caliber, or an object of another type, ends here with no
            // message.
            return null;
        }
        #endregion
    }
}
