using System.Windows.Forms;
using DrareNo.SETLINE2.Devices;

namespace DrareNo.IXLOG
{
    /// <summary>
    /// Dialog in which the user picks the model for an offline configuration; the welcome builds
    /// the device from SelectedModel once the dialog closes with OK.
    /// </summary>
    public abstract class ModelChooser : Form
    {
        public abstract ZENRETIX_ModbusBasedDevice SelectedModel { get; }
    }
}
