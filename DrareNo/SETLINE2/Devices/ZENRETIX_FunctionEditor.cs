/*
 * Provides a single-instance activity that shows the function editor UI for one device and its
 * functions. The UI is built lazily on the first ActivityUI access. If the device is online at
 * that moment, the device mapping's WriteFunctionConfiguration is attached to the UI's
 * sendFunctionConfig event so that edits can be sent to it. XML is not supported: WriteXML writes
 * nothing, while ReadXML and RemoveFromActivity throw.
 */
using System;
using DrareNo.SETLINE2;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using TRANSLATIONS;


namespace DrareNo.SETLINE2.Devices
{
    public class ZENRETIX_FunctionEditor : Activity
    {
        #region Attributs
        public static readonly string ACTIVITY_NAME = "zenretix_function_edit";
        public static readonly string BASE_TITLE = "Function editor";
        #endregion
        /// <summary>
        /// Passed to the UI; its Online state at UI creation decides whether configuration sending
        /// is wired.
        /// </summary>
        private readonly ZENRETIX_ModbusBasedDevice device;
        /// <summary>
        /// These are the same ZENRETIX_Function instances the device holds, not copies.
        /// </summary>
        private readonly ZENRETIX_Function[] function; //Id of Func: from 0 to 3 -> +1 needed
        /// <summary>
        /// Stays null until ActivityUI is read; Dispose sets it back to null, so a later access
        /// builds and wires a fresh UI.
        /// </summary>
        public  ZENRETIX_FunctionEditorUI fctEditUI= null;

        public ZENRETIX_FunctionEditor(ZENRETIX_ModbusBasedDevice mbd, ZENRETIX_Function[] function)
        {
            device = mbd;
            this.function=function;
        }
        #region activity management
        protected override void WriteXML(string dstFile, StreamWriter output)
        {
        }

        protected override void ReadXML(string srcFile, XmlReader input)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override Control ActivityUI
        {
            get
            {
                // Locking the activity ensures that concurrent readers get one shared UI rather
                // than two.
                lock (this)
                {
                    if (fctEditUI == null)
                    {
                        fctEditUI = new ZENRETIX_FunctionEditorUI(device, function);
                        // Online is checked only when the UI is created; a device that goes online
                        // later is not wired until the UI is rebuilt.
                        if (device.Online)
                        {
                            SendFunctionConfigDelegate sfcd = new SendFunctionConfigDelegate(device.Mapping.WriteFunctionConfiguration);
                            this.SubscribeSendFunctionConfig(sfcd);
                        }
                    }
                    return fctEditUI;
                }
            }
        }
        public override string BaseTitle
        {
            get { return BASE_TITLE; }
        }
        public override bool XMLSupported
        {
            get { return false; } // description not needed here
        }
        protected override string XmlTagName
        {
            get { return ACTIVITY_NAME; }
        }
        /// <summary>
        /// String describing the activity as more as possible : For example the function name
        /// </summary>
        public override string ActivityContext
        {
            get { return "Functions"; }
        }
        public override bool IsActivitySafeToClose
        {
            get
            {
                // Both paths return true, so closing is never refused.
                if (fctEditUI == null) return true;
                return true;
            }
        }
        public override bool IsActivitySafeToSwitch
        {
            get { return true; }
        }
        public override bool MultipleInstancesAllowed
        {
            get { return false; }
        }
        public override bool TiedToAnObject
        {
            get { return true; }
        }

        public override void Dispose()
        {
            Console.Out.WriteLine("Dispose of " + this.InstanceTitle);
            if (fctEditUI != null)
            {
                fctEditUI.Dispose();
                fctEditUI = null;
            }
        }
        public override bool RemoveFromActivity(object[] objects, bool vetoable)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Requires fctEditUI to exist, which means it must be called after ActivityUI has built
        /// it.
        /// </summary>
        public void SubscribeSendFunctionConfig(SendFunctionConfigDelegate sfcd)
        {
            fctEditUI.sendFunctionConfig += sfcd;
        }

        public void UnsubscribeSendFunctionConfig(SendFunctionConfigDelegate sfcd)
        {
        }
  
        #endregion
    }
}
