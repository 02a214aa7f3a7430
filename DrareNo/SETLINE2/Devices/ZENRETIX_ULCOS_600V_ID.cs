using System;
namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Model identification of the ULCOS 600V: the 600I's, with the models named "600V{outputs}".
    /// </summary>
    public class ZENRETIX_ULCOS_600V_ID : ZENRETIX_ULCOS_600I_ID
    {
        public static readonly string[] SupportedModelsV = new string[3] { "600V0", "600V1", "600V2" };

        public ZENRETIX_ULCOS_600V_ID( ZENRETIX_ModbusBasedDevice parent )
            : base( parent )
        {
        }

        public override String[] AvailableModels
        {
            get { return SupportedModelsV; }
        }

        public static new bool Exists( String modelName )
        {
            return Array.IndexOf( SupportedModelsV, modelName ) != -1;
        }
    }
}
