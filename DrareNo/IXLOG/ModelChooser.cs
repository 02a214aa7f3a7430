using System.Windows.Forms;
using DrareNo.SETLINE2.Devices;

namespace DrareNo.IXLOG
{
    /// <summary>
    /// The dialog in which the user picks a model to configure offline; once it closes with OK,
    /// SelectedModel builds that model's device.
    /// </summary>
    public abstract class ModelChooser : Form
    {
        public abstract ZENRETIX_ModbusBasedDevice SelectedModel { get; }
    }
}
