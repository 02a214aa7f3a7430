/*
 * An alternating input of the ULCOS 600 family whose kind is fixed by the parent device. It is a
 * voltage when the parent is a ZENRETIX_ULCOS_600V and a current otherwise, and the types and
 * calibers it offers follow from that. The setters of Type and Function accept only the value
 * already in force and throw IndexOutOfRangeException for any other. Writing back the current
 * value therefore works unchanged. Frequency ranges, display units and unit groups are null, and
 * the limits are the raw ones.
 */
using System;
namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Alternating input of the ULCOS 600 family: a current on the 600I, a voltage on the 600V.
    /// The type follows the device, because the base constructors read it before this class could
    /// store anything.
    /// </summary>
    public class ZENRETIX_ULCOS_600_AI : ZENRETIX_AlternatingInput
    {
        /// <summary>
        /// In each caliber the fifth argument is 20% above the nominal top: 1.2 for 0..1 A and 6
        /// for 0..5 A.
        /// </summary>
        public static readonly ZENRETIX_Caliber[] SupportedCurrentCalibers = new ZENRETIX_Caliber[]
        {
            new ZENRETIX_Caliber( "0..1 A", 0, 1, 0, 1.2M, null ),
            new ZENRETIX_Caliber( "0..5 A", 0, 5, 0, 6, null ),
        };

        /// <summary>
        /// Built on the same pattern: 120 for 0..100 V and 600 for 0..500 V.
        /// </summary>
        public static readonly ZENRETIX_Caliber[] SupportedVoltageCalibers = new ZENRETIX_Caliber[]
        {
            new ZENRETIX_Caliber( "0..100 V", 0, 100, 0, 120, null ),
            new ZENRETIX_Caliber( "0..500 V", 0, 500, 0, 600, null ),
        };

        /// <summary>
        /// Single-element arrays kept static, so each Available getter returns the same instance on
        /// every call.
        /// </summary>
        private static readonly ZENRETIX_Input.Types[] CurrentTypes = new ZENRETIX_Input.Types[] { ZENRETIX_Input.Types.CURRENT };
        private static readonly ZENRETIX_Input.Types[] VoltageTypes = new ZENRETIX_Input.Types[] { ZENRETIX_Input.Types.VOLTAGE };
        private static readonly ZENRETIX_Input.Functions[] LinearOnly = new ZENRETIX_Input.Functions[] { ZENRETIX_Input.Functions.LINEAR };

        public ZENRETIX_ULCOS_600_AI( ZENRETIX_ModbusBasedDevice parent, int id )
            : base( parent, id )
        {
        }

        public override ZENRETIX_Input.Types Type
        {
            // Decided from the parent's runtime type on every read, never stored. A 600V parent
            // yields VOLTAGE; any other parent, a 600I included, yields CURRENT.
            get { return ( parentDevice is ZENRETIX_ULCOS_600V ) ? ZENRETIX_Input.Types.VOLTAGE : ZENRETIX_Input.Types.CURRENT; }
            set
            {
                // Writing the current type does nothing; any other type throws, because the type
                // cannot change.
                if ( value != Type )
                    throw new IndexOutOfRangeException();
            }
        }

        public override ZENRETIX_Input.Types[] AvailableTypes
        {
            get { return ( Type == ZENRETIX_Input.Types.VOLTAGE ) ? VoltageTypes : CurrentTypes; }
        }

        public override ZENRETIX_Caliber[] AvailableInputCalibers
        {
            // Follows Type, so a 600V input offers only the voltage calibers.
            get { return ( Type == ZENRETIX_Input.Types.VOLTAGE ) ? SupportedVoltageCalibers : SupportedCurrentCalibers; }
        }

        /// <summary>
        /// The frequency is measured by the second input (ZENRETIX_ULCOS_600_FI).
        /// </summary>
        public override ZENRETIX_Caliber[] AvailableFrequencyRanges
        {
            get { return null; }
        }

        public override ZENRETIX_Input.Functions Function
        {
            get { return ZENRETIX_Input.Functions.LINEAR; }
            set
            {
                // Same rule as Type: only LINEAR is accepted.
                if ( value != ZENRETIX_Input.Functions.LINEAR )
                    throw new IndexOutOfRangeException();
            }
        }

        public override ZENRETIX_Input.Functions[] AvailableFunctions
        {
            get { return LinearOnly; }
        }

        public override ZENRETIX_Input.Units[] AvailableDisplayUnits
        {
            get { return null; }
        }

        public override ZENRETIX_Input.UnitGroup[] AvailableUnitGroups
        {
            get { return null; }
        }

        public override decimal LowestLimit
        {
            // No conversion is applied; both limits are the base class's raw limits.
            get { return RawLowestLimit; }
        }

        public override decimal HighestLimit
        {
            get { return RawHighestLimit; }
        }
    }
}
