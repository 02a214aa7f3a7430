/*
 * Sets up the display and keypad side of this device. The constructor turns off the tag and
 * maintain-display settings and bounds the contrast. GetConfigurationPanels adds a UlcosHmiPanel
 * after the base panels.
 */
using System.Collections.Generic;
namespace DrareNo.SETLINE2.Devices
{
    public class ZENRETIX_ULCOS_900_Hmi : ZENRETIX_Hmi
    {
        /// <summary>
        /// Keycodes of the different keys that can be pressed on the joystick
        /// </summary>
        public const byte JOYSTICK_ENTER_KEYCODE = 15 ;
        public const byte JOYSTICK_DOWN_KEYCODE = 27 ;
        public const byte JOYSTICK_RIGHT_KEYCODE = 23 ;
        public const byte JOYSTICK_LEFT_KEYCODE = 30 ;
        public const byte JOYSTICK_UP_KEYCODE = 29 ;

        public ZENRETIX_ULCOS_900_Hmi( ZENRETIX_ModbusBasedDevice parent ) : base( parent )
        {
            this.TagProperty.IsSupported = false;
            this.MaintainDisplayProperty.IsSupported = false;
            this.DisplayContrastProperty.Minimum = 10;
            this.DisplayContrastProperty.Maximum = 30;
            // 0x12 is 18, which lies inside the 10–30 range set just above.
            this.DisplayContrastProperty.Update(0x12);
        }

        public override List<ConfigurationPanel> GetConfigurationPanels()
        {
            List<ConfigurationPanel> panels = base.GetConfigurationPanels();
            // Appended last, so the base panels keep their order.
            panels.Add( new UlcosHmiPanel( this ) );
            return panels;
        }
    }
}
