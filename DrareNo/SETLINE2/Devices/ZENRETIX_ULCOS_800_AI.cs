namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Frequency input of the ULCOS 800. The device holds the positions in these lists (range,
    /// type and function bytes of its input block); the higher caliber follows the range.
    /// </summary>
    public class ZENRETIX_ULCOS_800_AI : ZENRETIX_FrequencyInput
    {
        public static readonly ZENRETIX_Caliber[] SupportedFrequencyRanges = new ZENRETIX_Caliber[]
        {
            new ZENRETIX_Caliber( "0..10 Hz", 0, 10, 0, 10, null ),
            new ZENRETIX_Caliber( "0..100 Hz", 0, 100, 0, 100, null ),
            new ZENRETIX_Caliber( "0..1000 Hz", 0, 1000, 0, 1000, null ),
            new ZENRETIX_Caliber( "0..10000 Hz", 0, 10000, 0, 10000, null ),
        };

        private static readonly ZENRETIX_Input.Types[] SupportedInputTypes = new ZENRETIX_Input.Types[]
        {
            ZENRETIX_Input.Types.FREQUENCY,
        };

        private static readonly ZENRETIX_Input.Functions[] SupportedFunctionsList = new ZENRETIX_Input.Functions[]
        {
            ZENRETIX_Input.Functions.LINEAR,
            ZENRETIX_Input.Functions.SQUARE_ROOT,
            ZENRETIX_Input.Functions.SEGMENTS,
        };

        public ZENRETIX_ULCOS_800_AI( ZENRETIX_ModbusBasedDevice parent, int id )
            : base( parent, id )
        {
        }

        public override ZENRETIX_Caliber[] AvailableFrequencyRanges
        {
            get { return SupportedFrequencyRanges; }
        }

        /// <summary>
        /// The maximum of the default range; read by the base constructors.
        /// </summary>
        public override decimal DefaultHigherCaliber
        {
            get { return SupportedFrequencyRanges[(int)DefaultFrequencyRange].SuggestedMaximum; }
        }

        public override ZENRETIX_Input.Types[] AvailableTypes
        {
            get { return SupportedInputTypes; }
        }

        public override ZENRETIX_Input.Functions[] AvailableFunctions
        {
            get { return SupportedFunctionsList; }
        }

        public override ZENRETIX_Input.UnitGroup[] AvailableUnitGroups
        {
            get { return null; }
        }
    }
}
