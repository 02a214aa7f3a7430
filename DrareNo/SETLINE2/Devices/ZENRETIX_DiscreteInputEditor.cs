using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Class that represents digital input editor activity.
    /// </summary>
    public class ZENRETIX_DiscreteInputEditor : Activity
    {
        /// <summary>
        /// A constant name associated with this activity. Used in the XML persistence.
        /// </summary>
        public static readonly string ACTIVITY_NAME = "zenretix_di_edit";

        /// <summary>
        /// Format of the tab text in Concept.
        /// First param: {0} is the Id of the DiscreteInput
        /// </summary>
        public static readonly string BASE_TITLE = "Digital input {0} editor";
        
        /// <summary>
        /// DiscreteInput.
        /// </summary>
        private readonly ZENRETIX_DiscreteInput discreteInput;

        /// <summary>
        /// DiscreteInput specific editor UI.
        /// </summary>
        private ZENRETIX_DiscreteInputEditorUI diEditUI = null;


        /// <summary>
        /// Creates no UI; the editor panel is built lazily on the first read of ActivityUI, so the
        /// subscribe methods cannot be used before then.
        /// </summary>
        public ZENRETIX_DiscreteInputEditor(ZENRETIX_DiscreteInput di)
        {
            this.discreteInput = di;
        }

        /// <summary>
        /// DiscreteInput.
        /// </summary>
        public ZENRETIX_DiscreteInput DiscreteInput
        {
            get { return discreteInput; }
        }

        /// <summary>
        /// Writes <b>this</b> activity into its equivalent XML.
        /// </summary>
        /// <param name="dstFile">the destination file where to write</param>
        /// <param name="output">the output stream in which we are going to write the data</param>
        protected override void WriteXML(string dstFile, StreamWriter output)
        {
            
        }

        /// <summary>
        /// Read the activity as described by <paramref name="input"/>
        /// </summary>
        /// <param name="srcFile">the source file from where data comes from</param>
        /// <param name="input">the XML content</param>
        protected override void ReadXML(string srcFile, XmlReader input)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Get the activity's user interface.
        /// </summary>
        /// <value>
        /// A <see cref="Control"/>, or <b>null</b> that represents the UI.
        /// </value>
        public override Control ActivityUI
        {
            get 
            {
                lock (this)
                {
                    if (diEditUI == null) 
                    {   
                        // Built once per activity and kept until Dispose; later reads return the
                        // same panel, so the send subscription below is added only once.
                        diEditUI = new ZENRETIX_DiscreteInputEditorUI(this.discreteInput);


                        // Online is checked only when the panel is first built. If the device goes
                        // online later, no sender is attached and an Apply while online would then
                        // raise sendInputConfig with no handler.
                        if (this.discreteInput.Parent.Online == true)
                        {
                            // Delegation related to Sending input config through IPWFCI
                            SendInputConfigDelegate delegate1 = new SendInputConfigDelegate(this.discreteInput.Parent.Mapping.WriteInputConfiguration);
                            // Must come after the panel is created, because
                            // SubscribeSendInputConfig dereferences diEditUI directly.
                            this.SubscribeSendInputConfig(delegate1);
                        }
                    }
                    return diEditUI;
                }                
            }
        }

        /// <summary>
        /// Gets the activity base title.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> that represents the base name of the activity.
        /// </value>
        public override string BaseTitle
        {
            // The tab text uses the input ID, e.g. ID 3 gives "Digital input 3 editor".
            get { return String.Format(BASE_TITLE, discreteInput.ID); }
        }


        /// <summary>
        /// Checks wether or not the activity supports XML persistance.
        /// </summary>
        public override bool XMLSupported
        {
            // With this false, the ReadXML and WriteXML members are not expected to be reached.
            get { return false; }
        }

        /// <summary>
        /// Gets the unique name to use with XML persistence
        /// </summary>
        protected override string XmlTagName
        {
            get { return ACTIVITY_NAME; }
        }


        /// <summary>
        /// Get the source context of this activity.
        /// </summary>
        /// <remarks>
        ///     This methods returns a translated short string to display to the user
        ///     that can somehow be used as a way to retrieve this activty (e.g. "D5",
        ///     "NewMono1"). This method must not be used to serialize in a XML file or
        ///     whenever a unique key is expected. Use <see cref="Activity.FullName"/> for this purpose.
        /// </remarks>
        public override string ActivityContext
        {
            get { return discreteInput.DisplayName; }
        }

        /// <summary>
        /// Checks wether or not  it is safe to close this activity.
        /// </summary>
        public override bool IsActivitySafeToClose
        {
            get 
            {
                if (diEditUI == null)
                    return true;

                return true;
            }
        }

        /// <summary>
        /// Checks wether or not it is safe to switch from this activity
        /// to another.
        /// </summary>
        public override bool IsActivitySafeToSwitch
        {
            get 
            {
                return true;
            }
        }

        /// <summary>
        /// Checks wether or not more than one instance of this activity
        /// may exist simultaneously.
        /// </summary>
        public override bool MultipleInstancesAllowed
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this activity is tied to an object.
        /// </summary>
        public override bool TiedToAnObject
        {
            get { return true; }
        }

        /// <summary>
        /// Dispose <b>this</b> instanceand its internal resources.
        /// </summary>
        public override void Dispose()
        {
            // remove the ui
            Console.Out.WriteLine("Dispose of " + InstanceTitle);

            // Clearing the field lets a later read of ActivityUI build a fresh panel instead of
            // returning a disposed one.
            if (diEditUI != null)
            {
                diEditUI.Dispose();
                diEditUI = null;
            }
        }

        /// <summary>
        /// This method is called when deleting a digital input activity.
        /// </summary>
        /// <param name="objects">The objects corresponding to this activity</param>
        /// <param name="vetoable">Wether the removal operation can be refused or not</param>
        public override bool RemoveFromActivity(object[] objects, bool vetoable)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Precondition: ActivityUI has been read at least once, otherwise diEditUI is null and
        /// this throws.
        /// </summary>
        public void SubscribeSendInputConfig(SendInputConfigDelegate sicd)
        {
            diEditUI.sendInputConfig += sicd;
        }

        public void UnsubscribeSendInputConfig(SendInputConfigDelegate sicd)
        {
        }

    }
}
