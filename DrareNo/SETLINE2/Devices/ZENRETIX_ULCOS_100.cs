using System.Collections.Generic;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// The ULCOS 100 cable: the USB link of the ULCOS devices, an FTDI chip based device found by
    /// its FTDI description, shaped on ZENRETIX_USBLINE.
    /// </summary>
    public class ZENRETIX_ULCOS_100 : FTDI_FTD2XX
    {
        #region DETECTION

        /// <summary>
        /// Detection pattern, matched against the FTDI description.
        /// </summary>
        private const string FTDI_DETECTION_PATTERN = "ULCOS 100";

        /// <summary>
        /// One cable per serial number found; an empty list when none is plugged.
        /// </summary>
        public static List<InteractiveObject> DetectAll()
        {
            List<InteractiveObject> all = new List<InteractiveObject>();
            foreach (string serial in ListDevices())
            {
                ZENRETIX_ULCOS_100 newDevice = new ZENRETIX_ULCOS_100();
                newDevice.DeviceIdentifier = serial;
                all.Add(newDevice);
            }
            return all;
        }

        public static List<string> ListDevices()
        {
            return ListDevices(FTDI_DETECTION_PATTERN);
        }

        public override List<string> ListPorts()
        {
            return ListDevices(FTDI_DETECTION_PATTERN);
        }

        #endregion

        #region INTERFACE

        /// <summary>
        /// The baudrates tried by the auto-detection, as for the USBLINE.
        /// </summary>
        public override uint[] AutoDetectBaudrates { get { return new uint[] { 9600, 19200, 4800, 2400, 1200 }; } }

        /// <summary>
        /// The port is opened first, then DTR gives the device a rising edge.
        /// </summary>
        protected override void Connect()
        {
            base.Connect();
            DTR = false;
            DTR = true;
        }

        /// <summary>
        /// DTR is driven high then low while the port is still open.
        /// </summary>
        protected override void Disconnect()
        {
            DTR = true;
            DTR = false;
            base.Disconnect();
        }

        #endregion

        #region GENERAL

        public override string Manufacturer { get { return "ZENRETIX"; } }

        public override string ProductDesignation { get { return FTDI_DETECTION_PATTERN; } }

        #endregion
    }
}
