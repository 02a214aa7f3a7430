/*
 * Describes the ULCOS 800 models. Choosing a model index in ProductModelProperty sets the family
 * to 800, one analog input, and the relay and analog output counts from the per-model arrays. As
 * on the 600I, the constructor and Reset call OnPropertyWritten after the model is set, so the
 * counts always reflect the current model. The default is index 2, "800F2".
 */
using System;
namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Model identification of the ULCOS 800. A model is named "{family}F{outputs}", as the
    /// mapping builds it from the identity block; the per-model arrays and SupportedModels are
    /// indexed together.
    /// </summary>
    public class ZENRETIX_ULCOS_800_ID : ZENRETIX_Identification
    {
        /// <summary>
        /// Relay count per model index. All three models have two.
        /// </summary>
        private readonly int[] ModelRelaysCount = new int[3] { 2, 2, 2 };
        /// <summary>
        /// Analog output count per model index, equal to the digit after "F": "800F0" has none.
        /// </summary>
        private readonly int[] ModelAnalogOutputsCount = new int[3] { 0, 1, 2 };

        public static readonly string[] SupportedModels = new string[3] { "800F0", "800F1", "800F2" };

        public ZENRETIX_ULCOS_800_ID( ZENRETIX_ModbusBasedDevice parent )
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
            // "800F2": two relays, two analog outputs.
            get { return 0x2; }
        }

        public override String[] AvailableModels
        {
            get { return SupportedModels; }
        }

        protected override void ProductModelProperty_PropertyWritten( Object sender, EventArgs args )
        {
            // The index must stay within 0..2 to address both arrays. For example, index 0 yields
            // two alarms and no analog output.
            int index = ProductModelProperty.Index;
            ProductFamilyProperty.Update( 800 );
            // Always one input, whatever the model.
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

        public static bool Exists( String modelName )
        {
            // Exact, case-sensitive comparison, so null or "800f1" returns false.
            return Array.IndexOf( SupportedModels, modelName ) != -1;
        }
    }
}
