/*
 * Configures an alarm relay of this device family on top of ZENRETIX_AlarmRelay. The constructor
 * fills the trigger and hysteresis lists that the two Available overrides return. On every caliber
 * change, both thresholds and the hysteresis amplitude get their decimal sensitivity from
 * AnalogInput.ProcessInput before the base class handles the change.
 */
namespace DrareNo.SETLINE2.Devices
{
     public class ZENRETIX_ULCOS_900_AR : ZENRETIX_AlarmRelay
     {
         /// <summary>
         /// Filled once in the constructor; readonly fixes only the array reference, not the
         /// array's contents.
         /// </summary>
         public readonly ZENRETIX_AlarmRelay.Triggers[] SupportedTriggers;

         public readonly ZENRETIX_AlarmRelay.HysteresisTypes[] SupportedHysteresisTypes;

         /// <summary>
         /// Every trigger mode and both hysteresis types, in the order of their enums: the
         /// device holds the position in these lists.
         /// </summary>
         public ZENRETIX_ULCOS_900_AR( ZENRETIX_ModbusBasedDevice parent, int id ) : base( parent, id )
         {
             this.SupportedTriggers = new ZENRETIX_AlarmRelay.Triggers[] {
                 ZENRETIX_AlarmRelay.Triggers.BELOW_THRESHOLD,
                 ZENRETIX_AlarmRelay.Triggers.ABOVE_THRESHOLD,
                 ZENRETIX_AlarmRelay.Triggers.WITHIN_BAND,
                 ZENRETIX_AlarmRelay.Triggers.OUTSIDE_BAND,
                 ZENRETIX_AlarmRelay.Triggers.AUTOMATION };
             this.SupportedHysteresisTypes = new ZENRETIX_AlarmRelay.HysteresisTypes[] {
                 ZENRETIX_AlarmRelay.HysteresisTypes.HIGH,
                 ZENRETIX_AlarmRelay.HysteresisTypes.LOW };
         }

         public override ZENRETIX_AlarmRelay.HysteresisTypes[] AvailableHysteresisTypes
         {
             get { return this.SupportedHysteresisTypes; }
         }

         /// <summary>
         /// All three flags take the same value and are set before base.CaliberChanged, so the base
         /// sees them.
         /// </summary>
         protected override void CaliberChanged()
         {
             if ( this.AnalogInput.ProcessInput )
             {
                 this.AlarmThreshold1Property.DecimalsSensitive = true;
                 this.AlarmThreshold2Property.DecimalsSensitive = true;
                 this.HysteresisAmplitudeProperty.DecimalsSensitive = true;
             }
             else
             {
                 this.AlarmThreshold1Property.DecimalsSensitive = false;
                 this.AlarmThreshold2Property.DecimalsSensitive = false;
                 this.HysteresisAmplitudeProperty.DecimalsSensitive = false;
             }
             base.CaliberChanged();
         }

         public override ZENRETIX_AlarmRelay.Triggers[] AvailableTriggers
         {
             get { return this.SupportedTriggers; }
         }

         /// <summary>
         /// This is a plain decimal 1, not a Triggers member; the base class decides how it maps to
         /// a trigger.
         /// </summary>
         protected override decimal DefaultTriggerMode
         {
             get { return 1; }
         }
     }
}
