using System.Collections.Generic;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Class representing a USBLINE device.
    /// </summary>
    /// <remarks>
    /// <para>This class is an USBLINE application device.<br />
    /// It is an FTDI chip based device, we so derives from the FTDI_FTD2XX class.<br />
    /// Device detection is based on FTDI properties, so we override FTDI 'DetectAll', 'ListDevices' and 'ListPorts' methods to retreive USBLINE.</para>
    /// </remarks>
    public class ZENRETIX_USBLINE : FTDI_FTD2XX
    {
        #region DETECTION

        /// <summary>
        /// Detection pattern : all strains of "USBLINE"
        /// </summary>
        private const string FTDI_DETECTION_PATTERN = "USBLINE";

        /// <summary>
        /// Detects and returns all connected USBLINE devices.
        /// </summary>
        public static List<InteractiveObject> DetectAll()
        {
            List<InteractiveObject> all = new List<InteractiveObject>();

            // Each serial identifier returned becomes one device, and an empty list gives an empty
            // result rather than null.
            List<string> USBLINEs = ListDevices();

            foreach (string usbline in USBLINEs)
            {
                ZENRETIX_USBLINE newDevice = new ZENRETIX_USBLINE();
                // The device identifier is the serial number the device is later opened by.
                newDevice.DeviceIdentifier = usbline;
                all.Add(newDevice);
            }

            return all;
        }

        /// <summary>
        /// Required by the 'DetectAll' routine.
        /// </summary>
        /// <returns>A list of USBLINE device serial numbers.</returns>
        public static List<string> ListDevices()
        {
            // The detection pattern is matched against FTDI device identifiers, so only USBLINE
            // devices are listed.
            return ListDevices(FTDI_DETECTION_PATTERN);
        }

        /// <summary>
        /// Required by the interface to detect the ports used by the device.
        /// </summary>
        /// <returns>The serial numbers of USBLINE devices.</returns>
        public override List<string> ListPorts()
        {
            // This uses the same pattern as ListDevices, so the ports offered match the devices
            // detected.
            return ListDevices(FTDI_DETECTION_PATTERN);
        }

        #endregion

        #region INTERFACE

        /// <summary>
        /// The baudrates supported by the USBLINE communication protocol.
        /// </summary>
        public override uint[] AutoDetectBaudrates { get { return new uint[] { 9600, 19200, 4800, 2400, 1200 }; } }

        /// <summary>
        /// Connects the interface.
        /// </summary>
        protected override void Connect()
        {
            // The port has to be open before DTR can be driven, so the base connection comes
            // first.
            base.Connect();

            // DTR is forced low and then high so the device always sees a rising edge, whatever
            // state the line was in.
            DTR = false;
            DTR = true;
        }

        /// <summary>
        /// Disconnects the interface.
        /// </summary>
        protected override void Disconnect()
        {
            // On disconnect the line is driven high and then low, mirroring the connect sequence,
            // before the port is closed.
            DTR = true;

            DTR = false;

            // The base disconnect comes last because DTR can no longer be set once the port is
            // closed.
            base.Disconnect();
        }

        #endregion

        #region GENERAL

        /// <summary>
        /// Manufacturer of the device.
        /// </summary>
        public override string Manufacturer { get { return "JM Concept"; } }

        /// <summary>
        /// Designation of the product.
        /// </summary>
        public override string ProductDesignation { get { return FTDI_DETECTION_PATTERN; } }

        #endregion
    }
}
