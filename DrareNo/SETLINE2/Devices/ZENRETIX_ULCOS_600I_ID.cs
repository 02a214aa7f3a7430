/*
 * Describes the ULCOS 600I models. Choosing a model index in ProductModelProperty sets the family
 * to 600 and the analog input count to 2. It also takes the relay count and the analog output
 * count from the per-model arrays at that index. The constructor and Reset both call
 * OnPropertyWritten after the model is set, so these counts are filled in without waiting for an
 * outside write.
 */
using System;
namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Model identification of the ULCOS 600I. A model is named "600I{outputs}"; the per-model
    /// arrays and the model list are indexed together.
    /// </summary>
    public class ZENRETIX_ULCOS_600I_ID : ZENRETIX_Identification
    {
        /// <summary>
        /// Relay count per model index. Every model has two.
        /// </summary>
        private readonly int[] ModelRelaysCount = new int[3] { 2, 2, 2 };
        /// <summary>
        /// Analog output count per model index. It matches the digit that ends each name in
        /// SupportedModelsI: index 1 is "600I1", with one output.
        /// </summary>
        private readonly int[] ModelAnalogOutputsCount = new int[3] { 0, 1, 2 };

        public static readonly string[] SupportedModelsI = new string[3] { "600I0", "600I1", "600I2" };

        public ZENRETIX_ULCOS_600I_ID( ZENRETIX_ModbusBasedDevice parent )
            : base( parent )
        {
            this.ProductModelProperty.DefaultIndex = DefaultModel;
            this.ProductModelProperty.Write( DefaultModel );
            this.ProductModelProperty.OnPropertyWritten();
        }

        public override void Reset()
        {
            base.Reset();
            this.ProductModelProperty.OnPropertyWritten();
        }

        protected virtual int DefaultModel
        {
            // Two relays, two analog outputs.
            get { return 0x2; }
        }

        public override String[] AvailableModels
        {
            get { return SupportedModelsI; }
        }

        /// <summary>
        /// The alternating input and its frequency.
        /// </summary>
        public override int DefaultAnalogInputsCount
        {
            get { return 2; }
        }

        protected override void ProductModelProperty_PropertyWritten( Object sender, EventArgs args )
        {
            // One index selects from both arrays, so it must stay within 0..2. For example, index
            // 1 gives two alarms and one analog output.
            int index = ProductModelProperty.Index;
            ProductFamilyProperty.Update( 600 );
            this.AnalogInputsCountProperty.Update( 2 );
            this.AlarmsCountProperty.Update( this.ModelRelaysCount[index] );
            this.AnalogOutputsCountProperty.Update( this.ModelAnalogOutputsCount[index] );
        }

        protected override void AnalogOutputsCountProperty_PropertyUpdated( Object sender, EventArgs args )
        {
        }

        protected override void DiscreteOutputsCountProperty_PropertyUpdated( Object sender, EventArgs args )
        {
        }

        public static bool Exists( String modelName )
        {
            // Exact, case-sensitive match against the model names, so "600i2" and null both give
            // false.
            return Array.IndexOf( SupportedModelsI, modelName ) != -1;
        }
    }
}
