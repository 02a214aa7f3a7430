/*
 * A frequency input of the ULCOS 600 family. It offers a single caliber of 0..100 Hz, the
 * FREQUENCY type and the linear function only, and no unit groups. The class only overrides these
 * lists and leaves everything else to ZENRETIX_FrequencyInput.
 */
namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Frequency input of the ULCOS 600 family: the frequency of the alternating signal that the
    /// first input measures.
    /// </summary>
    public class ZENRETIX_ULCOS_600_FI : ZENRETIX_FrequencyInput
    {
        /// <summary>
        /// One range only, so the range choice has a single option. Its nominal and outer tops are
        /// both 100.
        /// </summary>
        public static readonly ZENRETIX_Caliber[] SupportedFrequencyRanges = new ZENRETIX_Caliber[]
        {
            new ZENRETIX_Caliber( "0..100 Hz", 0, 100, 0, 100, null ),
        };

        private static readonly ZENRETIX_Input.Types[] SupportedInputTypes = new ZENRETIX_Input.Types[] { ZENRETIX_Input.Types.FREQUENCY };
        private static readonly ZENRETIX_Input.Functions[] LinearOnly = new ZENRETIX_Input.Functions[] { ZENRETIX_Input.Functions.LINEAR };

        public ZENRETIX_ULCOS_600_FI( ZENRETIX_ModbusBasedDevice parent, int id )
            : base( parent, id )
        {
        }

        public override ZENRETIX_Caliber[] AvailableFrequencyRanges
        {
            get { return SupportedFrequencyRanges; }
        }

        public override ZENRETIX_Input.Types[] AvailableTypes
        {
            get { return SupportedInputTypes; }
        }

        public override ZENRETIX_Input.Functions[] AvailableFunctions
        {
            get { return LinearOnly; }
        }

        public override ZENRETIX_Input.UnitGroup[] AvailableUnitGroups
        {
            // Null, as on the alternating input, rather than an empty array.
            get { return null; }
        }
    }
}
