/*
 * Declares the ULCOS 800 device by overriding the limits and factory methods of
 * ZENRETIX_ModbusBasedDevice. It supplies its own identity, analog input, register mapping and
 * supervision panel. Alarm relays, analog outputs and the HMI reuse the ULCOS 900 classes. Each
 * Create method returns a new object bound to this device.
 */
namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// The ULCOS 800: one frequency input, two alarm relays, up to two analog outputs and an HMI,
    /// spoken to through its register map (ZENRETIX_ULCOS_800_Mapping).
    /// </summary>
    public class ZENRETIX_ULCOS_800 : ZENRETIX_ModbusBasedDevice
    {
        public ZENRETIX_ULCOS_800()
        {
        }

        public override string Manufacturer { get { return "ZENRETIX"; } }

        public override string ProductDesignation { get { return "ULCOS 800"; } }

        public override int MaxAlarms { get { return 2; } }

        public override int MaxAnalogInputs { get { return 1; } }

        public override int MaxAnalogOutputs { get { return 2; } }

        public ZENRETIX_ULCOS_800_AI AnalogInput
        {
            // Takes the entry at 1 of AnalogInputs, not 0, and casts it. The cast throws
            // InvalidCastException if that entry is not a ZENRETIX_ULCOS_800_AI.
            get { return (ZENRETIX_ULCOS_800_AI)AnalogInputs[1]; }
        }

        protected override ZENRETIX_Identification CreateIdentity()
        {
            return new ZENRETIX_ULCOS_800_ID( this );
        }

        protected override ZENRETIX_Input CreateAnalogInput( int id )
        {
            return new ZENRETIX_ULCOS_800_AI( this, id );
        }

        protected override ZENRETIX_AlarmRelay CreateAlarm( int id )
        {
            // Alarm relays, analog outputs and the HMI below use the ULCOS 900 implementations.
            return new ZENRETIX_ULCOS_900_AR( this, id );
        }

        protected override ZENRETIX_AnalogOutput CreateAnalogOutput( int id )
        {
            return new ZENRETIX_ULCOS_900_AO( this, id );
        }

        protected override ZENRETIX_Hmi CreateHmi()
        {
            return new ZENRETIX_ULCOS_900_Hmi( this );
        }

        protected override ZENRETIX_Mapping CreateMapping()
        {
            return new ZENRETIX_ULCOS_800_Mapping( this );
        }

        public override ZENRETIX_SupervisionPanel CreateSupervisionPanel()
        {
            return new SupervisionPanel_Ulcos800( this );
        }
    }
}
