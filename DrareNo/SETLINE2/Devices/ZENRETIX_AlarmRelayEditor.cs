/*
 * An activity that edits a single alarm relay. Its editor UI is created on the first ActivityUI
 * read, and ChartData is read through that UI. The activity may close or switch while the UI is
 * absent or synchronized. The title and context come from the alarm. XML saving is not supported.
 * Dispose releases the UI and clears the reference, so a later ActivityUI read builds a new one.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace DrareNo.SETLINE2.Devices
{
	public class ZENRETIX_AlarmRelayEditor : Activity
    {
        public static readonly string ACTIVITY_NAME = "zenretix_ar_edit";
        public static readonly string BASE_TITLE = "Alarm {0} editor";

        private readonly ZENRETIX_ModbusBasedDevice device;
        internal readonly ZENRETIX_AlarmRelay alarm;

        private ZENRETIX_AlarmRelayEditorUI arEditUI = null;

        public ZENRETIX_AlarmRelayEditor(ZENRETIX_AlarmRelay alarm)
		{
            this.alarm = alarm;
            // The device is the alarm's parent, captured once at construction.
            device = alarm.Parent;
		}

        public override Control ActivityUI
        {
            get
            {
                // The lock keeps concurrent first reads from creating two UI instances.
                lock (this)
                {
                    if (arEditUI == null)
                    {
                        arEditUI = new ZENRETIX_AlarmRelayEditorUI(this, alarm);
                    }

                    return arEditUI;
                }
            }
        }

        public ZENRETIX_AnalogInputChartData ChartData
        {
            get
            {
                // Reading ActivityUI creates the editor UI if it does not exist yet.
                ZENRETIX_AlarmRelayEditorUI e = this.ActivityUI as ZENRETIX_AlarmRelayEditorUI;
                return e.ChartData;
            }
        }

        public override string BaseTitle
        {
            get
            {
                // Example: an alarm whose ID is 2 gives "Alarm 2 editor".
                return string.Format(BASE_TITLE, alarm.ID);
            }
        }

        public override bool XMLSupported
        {
            get
            {
                return false;
            }
        }

        protected override void WriteXML(string dstFile, StreamWriter output)
        {
        }

        protected override void ReadXML(string srcFile, XmlReader input)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected override string XmlTagName
        {
            get
            {
                return ACTIVITY_NAME;
            }
        }

        public override string ActivityContext
        {
            get
            {
                return alarm.DisplayName;
            }
        }

        public override bool IsActivitySafeToClose
        {
            get
            {
                // With no UI there are no edits to lose; otherwise the answer depends on whether
                // the UI is synchronized.
                if (arEditUI == null)
                {
                    return true;
                }

                return arEditUI.Synchronized;
            }
        }

        public override bool IsActivitySafeToSwitch
        {
            get
            {
                if (arEditUI == null)
                {
                    return true;
                }

                return arEditUI.Synchronized;
            }
        }

        public override bool MultipleInstancesAllowed
        {
            get
            {
                return false;
            }
        }

        public override bool TiedToAnObject
        {
            get
            {
                return true;
            }
        }
 
        public override void Dispose()
        {
            System.Console.Out.WriteLine("Dispose of " + InstanceTitle);

            if (arEditUI != null)
            {
                arEditUI.Dispose();
                // Clearing the field makes the next ActivityUI read build a fresh UI, and lets the
                // safe-to-close checks return true again.
                arEditUI = null;
            }
        }

        public override bool RemoveFromActivity(object[] objects, bool vetoable)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
