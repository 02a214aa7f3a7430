/*
 * Identifies which of three models the device is and derives its channel counts from that model.
 * SupportedModels, the three private count arrays and GetBarcodeIndexOf all use the same positions
 * 0–2. A written model index is read by ProductModelProperty_PropertyWritten to set the family,
 * relay and analog output counts. The comment property is removed in the constructor, and its row
 * is dropped from the printed configuration.
 */
using System;
namespace DrareNo.SETLINE2.Devices
{
    public class ZENRETIX_ULCOS_900_ID : ZENRETIX_Identification
    {
        /// <summary>
        /// These arrays run parallel to SupportedModels: index 1, "900D1", gives 0 relays, 1 analog
        /// output and family 900.
        /// </summary>
        private readonly int[] ModelRelaysCount = new int[3] { 2, 0, 2 };
        private readonly int[] ModelAnalogOutputsCount = new int[3] { 0, 1, 2 };
        private readonly int[] Familly = new int[3] { 920, 900, 920 };

        public static readonly string[] SupportedModels = new string[3] { "920D0", "900D1", "920D2" };

        public ZENRETIX_ULCOS_900_ID( ZENRETIX_ModbusBasedDevice parent )
            : base( parent )
        {
            this.ProductModelProperty.DefaultIndex = DefaultModel;
            // Writes default index 2, "920D2", then calls OnPropertyWritten explicitly; Reset
            // repeats that call after base.Reset.
            this.ProductModelProperty.Write( DefaultModel );
            this.ProductModelProperty.OnPropertyWritten();
            Remove( CommentProperty );
        }

        public override void Reset()
        {
            base.Reset();
            this.ProductModelProperty.OnPropertyWritten();
        }

        protected virtual int DefaultModel
        {
            get { return 0x2; }
        }

        public override String[] AvailableModels
        {
            get { return SupportedModels; }
        }

        protected override void ProductModelProperty_PropertyWritten( Object sender, EventArgs args )
        {
            // An index outside 0–2 throws IndexOutOfRangeException from these array reads; every
            // model gets 1 analog input.
            int index = ProductModelProperty.Index;
            ProductFamilyProperty.Update( Familly[index] );
            this.AnalogInputsCountProperty.Update( 1 );
            this.AlarmsCountProperty.Update( this.ModelRelaysCount[index] );
            this.AnalogOutputsCountProperty.Update( this.ModelAnalogOutputsCount[index] );

        }

        protected override void AnalogOutputsCountProperty_PropertyUpdated( Object sender, EventArgs args )
        {
        }

        protected override void DiscreteOutputsCountProperty_PropertyUpdated( Object sender, EventArgs args )
        {
        }

        /// <summary>
        /// A null modelName returns false, because CompareTo against null never returns zero.
        /// </summary>
        public static bool Exists( String modelName )
        {
            foreach( string model in ZENRETIX_ULCOS_900_ID.SupportedModels )
            {
                if ( model.CompareTo( modelName ) == 0 )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns each model's position in SupportedModels; any other string, null included,
        /// throws.
        /// </summary>
        public static int GetBarcodeIndexOf( String model )
        {
            switch ( model )
            {
                case "920D0":
                    return 0;
                case "900D1":
                    return 1;
                case "920D2":
                    return 2;
                default:
                    throw new System.Exception( "unknown model: " + model );
            }
        }

        protected internal override void PrintConfig( AbstractReport report )
        {
            base.PrintConfig( report );

            ReportTable table = report.GetTable( PRINT_CONFIG_TABLE_NAME );
            ReportGroup commentRow = table.FindRowByContent( CommentProperty.DisplayName );
            table.DeleteRow( commentRow );
        }
    }
}
