/*
 * Describes one analog output of this device family on top of ZENRETIX_AnalogOutput. The
 * constructor sets the input count, puts one shared scale array on every output-valued property,
 * gives both input bounds the same scale table and turns off the output minimum and maximum. The
 * overrides then give the base class the calibers, the raw input range and the default caliber
 * values. On each caliber change, the decimal sensitivity of the two input bounds is set from
 * AnalogInput.ProcessInput before the base class handles the change.
 */
namespace DrareNo.SETLINE2.Devices
{
    public class ZENRETIX_ULCOS_900_AO : ZENRETIX_AnalogOutput
    {
        /// <summary>
        /// Only the last argument differs between groups: the first three calibers pass false, and
        /// the two _spec ones pass true with a range equal to the 0–22 or 0–11 bounds the others
        /// carry.
        /// </summary>
        public static readonly ZENRETIX_Caliber MA_0_20 = new ZENRETIX_Caliber("mA", 0, 20, 0, 22, false);
        public static readonly ZENRETIX_Caliber MA_4_20 = new ZENRETIX_Caliber("mA", 4, 20, 0, 22, false);
        public static readonly ZENRETIX_Caliber V_0_10 = new ZENRETIX_Caliber("V", 0, 10, 0, 11, false);
        public static readonly ZENRETIX_Caliber MA_0_22_spec = new ZENRETIX_Caliber("mA", 0, 22, 0, 22, true);
        public static readonly ZENRETIX_Caliber V_0_11_spec = new ZENRETIX_Caliber("V", 0, 11, 0, 11, true);
        /// <summary>
        /// AvailableCalibers returns this same array object, so its order is the order the base
        /// class gets.
        /// </summary>
        public static readonly ZENRETIX_Caliber[] SupportedCalibers = { MA_0_20, MA_4_20, V_0_10, MA_0_22_spec, V_0_11_spec };

        /// <summary>
        /// Has five entries, as many as SupportedCalibers, all 10; six properties and three
        /// overrides share this one array, so editing it changes all of them.
        /// </summary>
        private static readonly decimal[] ValueOutputScales = {10, 10, 10, 10, 10};
        public ZENRETIX_ULCOS_900_AO(ZENRETIX_ModbusBasedDevice parent, int id) : base(parent, id)
        {
            InputAssignmentProperty.Update(1); // ULCOS has 1 input by module

            OutputValueProperty.OutputScales = ValueOutputScales;
            OutputLowerCaliberProperty.OutputScales = ValueOutputScales;
            OutputHigherCaliberProperty.OutputScales = ValueOutputScales;
            LowerOutputLimitProperty.OutputScales = ValueOutputScales;
            HigherOutputLimitProperty.OutputScales = ValueOutputScales;
            FallbackValueProperty.OutputScales = ValueOutputScales;

            // Both bounds get the same 6-by-24 table, so the lower and higher input are scaled
            // alike; editing one table without the other makes them disagree.
            LowerInputProperty.InputScales = new decimal[,]
            {
                { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },
                { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },
                { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },
                { 10, 10, 10, 10, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },
                { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 },
                { 10000, 10000, 10000, 1000, 10, 10, 10, 10, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }
            };
            HigherInputProperty.InputScales = new decimal[,]
            {
                { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },
                { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },
                { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },
                { 10, 10, 10, 10, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },
                { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 },
                { 10000, 10000, 10000, 1000, 10, 10, 10, 10, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }
            };
            // These starting values last only until CaliberChanged overwrites both flags from
            // AnalogInput.ProcessInput.
            LowerInputProperty.DecimalsSensitive = true;
            HigherInputProperty.DecimalsSensitive = true;

            OutputValueMinimumProperty.IsSupported = false;
            OutputValueMaximumProperty.IsSupported = false;
        }

        /// <summary>
        /// The raw input bounds are the constants -1999 and 9999, whatever the caliber.
        /// </summary>
        protected override decimal UnscaledLowestInput
        {
            get { return -1999; }
        }

        protected override decimal UnscaledHighestInput
        {
            get { return 9999; }
        }
        
        /// <summary>
        /// The flags are set before base.CaliberChanged runs, so the base handling of the change
        /// already sees them; both bounds always get the same value.
        /// </summary>
        protected override void CaliberChanged()
        {
            if ( AnalogInput.ProcessInput ) // Special values if custom
            {
                LowerInputProperty.DecimalsSensitive = true;
                HigherInputProperty.DecimalsSensitive = true;
            }
            else
            {
                LowerInputProperty.DecimalsSensitive = false;
                HigherInputProperty.DecimalsSensitive = false;
            }

            base.CaliberChanged();
        }

        public override ZENRETIX_Caliber[] AvailableCalibers
        {
            get { return SupportedCalibers; }
        }

        protected override decimal DefaultOutputCaliber
        {
            get { return 1; }
        }

        /// <summary>
        /// Returns the same ValueOutputScales array the constructor put on the properties, so both
        /// paths use one scale.
        /// </summary>
        protected override decimal[] OutputCaliberScales
        {
            get { return ValueOutputScales; }
        }

        protected override decimal[] FallbackValueScales
        {
            get { return ValueOutputScales; }
        }

        protected override decimal[] OutputLimitScales
        {
            get { return ValueOutputScales; }
        }

        /// <summary>
        /// With the scale of 10 used here, the raw defaults 40, 200 and 220 correspond to 4, 20 and
        /// 22, the MA_4_20 range and its upper bound.
        /// </summary>
        protected override decimal DefaultLowerCaliber
        {
            get { return 40; }
        }

        protected override decimal DefaultLowestCaliber
        {
            get { return 0; }
        }


        protected override decimal DefaultHigherCaliber
        {
            get { return 200; }
        }

        protected override decimal DefaultHighestCaliber
        {
            get { return 220; }
        }
    }
}
