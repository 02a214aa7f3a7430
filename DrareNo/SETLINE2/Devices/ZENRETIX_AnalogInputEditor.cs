using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;

using DrareNo.SETLINE2;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// The activity corresponding to the analog input editor
    /// (<see cref="ZENRETIX_AnalogInputEditorUI"/> is the visual component of it).
    /// </summary>
    public class ZENRETIX_AnalogInputEditor : Activity
    {
        /// <summary>   The name of the activity, used internally for serialisation of the selector. </summary>
        public static readonly string ACTIVITY_NAME = "zenretix_ai_edit";
        /// <summary>   The base title of the activity, on which the instance ID will be appended. </summary>
        public static readonly string BASE_TITLE    = "Analog input {0} editor";

        /// <summary>   The analog input being edited. </summary>
        private readonly ZENRETIX_Input analogInput;

        /// <summary>
        /// The control composing the editor pane.
        /// </summary>
        private ZENRETIX_AnalogInputEditorUI aiEditUI = null;

        /// <summary>
        /// Constructs a analog input editor.
        /// </summary>
        /// <param name="ai">   The analog input being edited. </param>
        public ZENRETIX_AnalogInputEditor(ZENRETIX_Input ai)
        {
            analogInput = ai;
        }

        /// <summary>   Gets the analog input being edited. </summary>
        public ZENRETIX_Input AnalogInput
        {
            get { return analogInput; }
        }

        /// <summary>
        /// XMLSupported returns false, so this activity writes nothing when the selector is
        /// serialised.
        /// </summary>
        protected override void WriteXML(string dstFile, StreamWriter output) {

        }

        protected override void ReadXML(string srcFile, XmlReader input) {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>   Gets the UI of the activity. </summary>
        public override Control ActivityUI
        {
            get
            {
                // The UI is created lazily on first access and then reused; the lock keeps two
                // callers from each building their own control.
                lock (this) {
                    if (aiEditUI == null)
                    {
                        aiEditUI = new ZENRETIX_AnalogInputEditorUI(this, analogInput);
                    }
                    return aiEditUI;
                }
            }
        }

        public ZENRETIX_AnalogInputChartData ChartData {
            get {
                // Going through ActivityUI forces the editor control to exist, so chart data is
                // available even before the pane has been shown.
                ZENRETIX_AnalogInputEditorUI aiEditUI = ActivityUI as ZENRETIX_AnalogInputEditorUI;
                return aiEditUI.ChartData;
            }
        }

        public override string BaseTitle
        {
            // The analog input ID fills the {0} placeholder of BASE_TITLE, e.g. ID 3 gives "Analog
            // input 3 editor".
            get { return string.Format(BASE_TITLE, analogInput.ID); }
        }

        public override bool XMLSupported {
            get { return false; }
        }

        protected override string XmlTagName {
            get { return ACTIVITY_NAME; }
        }

        public override string ActivityContext {
            get { return analogInput.DisplayName;  }
        }

        /// <summary>
        /// With no UI built nothing can have been edited, so closing is always allowed; otherwise
        /// the UI decides from its synchronization state.
        /// </summary>
        public override bool IsActivitySafeToClose {
            get { return (aiEditUI == null) ? true : aiEditUI.Synchronized; }
        }

        /// <summary>
        /// Same rule as for closing: switching away is blocked only while a built editor reports
        /// unsynchronized edits.
        /// </summary>
        public override bool IsActivitySafeToSwitch
        {
            get { return (aiEditUI == null) ? true : aiEditUI.Synchronized; }
        }

        public override bool MultipleInstancesAllowed
        {
            get { return false; }
        }

        public override bool TiedToAnObject {
            get { return true; }
        }

        /// <summary>
        /// The UI reference is cleared after disposal so that the close and switch checks treat the
        /// activity as having no editor again.
        /// </summary>
        public override void Dispose()
        {
            Console.Out.WriteLine("Dispose of " + InstanceTitle);

            if (aiEditUI != null)
            {
                aiEditUI.Dispose();
                aiEditUI = null;
            }
        }

        public override bool RemoveFromActivity(object[] objects, bool vetoable) {
            throw new Exception("The method or operation is not implemented.");
        }

    }
}
