namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// The ULCOS 600I: an alternating current input with its frequency, up to two alarm relays and
    /// two analog outputs, an HMI. No register map of the 600 is known, so it is configured,
    /// saved, loaded, printed and compared offline; going online fails when the mapping is asked
    /// for.
    /// </summary>
    public class ZENRETIX_ULCOS_600I : ZENRETIX_ModbusBasedDevice
    {
        public ZENRETIX_ULCOS_600I()
        {
        }

        public override string Manufacturer { get { return "ZENRETIX"; } }

        public override string ProductDesignation { get { return "ULCOS 600I"; } }

        public override int MaxAlarms { get { return 2; } }

        public override int MaxAnalogInputs { get { return 2; } }

        public override int MaxAnalogOutputs { get { return 2; } }

        public ZENRETIX_ULCOS_600_AI AnalogInput
        {
            get { return (ZENRETIX_ULCOS_600_AI)AnalogInputs[1]; }
        }

        public ZENRETIX_ULCOS_600_FI FrequencyInput
        {
            get { return (ZENRETIX_ULCOS_600_FI)AnalogInputs[2]; }
        }

        protected override ZENRETIX_Identification CreateIdentity()
        {
            return new ZENRETIX_ULCOS_600I_ID( this );
        }

        /// <summary>
        /// Input 1 is the alternating input, input 2 its frequency.
        /// </summary>
        protected override ZENRETIX_Input CreateAnalogInput( int id )
        {
            if ( id == 1 )
                return new ZENRETIX_ULCOS_600_AI( this, id );
            return new ZENRETIX_ULCOS_600_FI( this, id );
        }

        protected override ZENRETIX_AlarmRelay CreateAlarm( int id )
        {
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
            throw new UnsupportedFeatureException( ProductDesignation + " register map" );
        }

        public override ZENRETIX_SupervisionPanel CreateSupervisionPanel()
        {
            return new SupervisionPanel_Ulcos600I( this );
        }
    }
}
