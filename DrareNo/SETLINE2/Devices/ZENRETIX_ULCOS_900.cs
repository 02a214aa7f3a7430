namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// The ULCOS 900: one universal input, up to two alarm relays and two analog outputs, an HMI.
    /// No register map of the 900 is known, so it is configured, saved, loaded, printed and
    /// compared offline; going online fails when the mapping is asked for.
    /// </summary>
    public class ZENRETIX_ULCOS_900 : ZENRETIX_ModbusBasedDevice
    {
        /// <summary>
        /// A straight line through two points, set as the table of a resistance caliber: with
        /// two values it runs from (0, 0) to (x, y).
        /// </summary>
        public class ResistanceExtrapolationTable : InteractiveTable
        {
            public ResistanceExtrapolationTable( InteractiveObject io, decimal x, decimal y )
                : this( io, 0, 0, x, y )
            {
            }

            public ResistanceExtrapolationTable( InteractiveObject io, decimal x0, decimal y0, decimal x1, decimal y1 )
                : base( io, "ResistanceExtrapolationTable", true, new decimal[] { x0, x1 }, new decimal[] { y0, y1 } )
            {
            }
        }

        public ZENRETIX_ULCOS_900()
        {
        }

        public override string Manufacturer { get { return "ZENRETIX"; } }

        public override string ProductDesignation { get { return "ULCOS 900"; } }

        public override int MaxAlarms { get { return 2; } }

        public override int MaxAnalogInputs { get { return 1; } }

        public override int MaxAnalogOutputs { get { return 2; } }

        protected override ZENRETIX_Identification CreateIdentity()
        {
            return new ZENRETIX_ULCOS_900_ID( this );
        }

        protected override ZENRETIX_Input CreateAnalogInput( int id )
        {
            return new ZENRETIX_ULCOS_900_AI( this, id );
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
            throw new UnsupportedFeatureException( "ULCOS 900 register map" );
        }
    }
}
