using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Security;
using System.Text;

namespace DrareNo.SETLINE2 {
    /// <summary>
    /// This class is the base class and minimum requirement for a SETLINE2 Activity.
    /// An activity is a *new* object (also called tool or module) in SETLINE2 that is added
    /// to the GUI as a separate tab control. For instance, the "Geometry" and "Lens Chart"
    /// modules are activities.
    /// In order to provide the user with proper user interface to configure the device, the activity
    /// minimally expose a properly formatted framework.Panel object.
    /// 
    /// It is also recommended that any activity exposes a "Properties" object. If an activity is
    /// saved in a file, all of its properties are saved as well (as widgets states and values and 
    /// finally, raw instructions/samples).
    /// Example: many users of a dynamic probe need a table of values versus time in the lab and to
    /// have this information in a file: the configuration framework (optics...) and the results.
    /// The exposure of the "Properties" object of the activity will be matched to its XML file
    /// layout. When an activity is saved (to SETRF format), it call "Export" on this object, to
    /// store a well-formatted XML of a full activity.
    /// </summary>
    public abstract class Activity : IDisposable {

        /// <summary>Unique numerical ID for activities</summary>
        static long activityCounter = 1;
        /// <summary>
        /// Assigned from a static counter starting at 1, so indices follow construction order
        /// across all activities and never repeat within a run.
        /// </summary>
        public readonly long activityIndex;

        private string activityTitle = null;
        private bool activityChanged = false;

        /// <summary>
        /// Title changed event.
        /// </summary>
        public event EventHandler TitleChanged;
        /// <summary>
        /// Content changed event.
        /// </summary>
        public event EventHandler ContentChanged;

        public Activity() {
            this.activityIndex = Activity.activityCounter++;
        }

        #region XML data

        /// <summary>
        /// Let the user define a filename to dump the content of its activity
        /// in XML format.
        /// </summary>
        public void Export(string dstFile) {
            // Fails before the file is opened, so an existing file is left untouched.
            if (!XMLSupported) throw new Exception("xml not supported");
            StreamWriter output = null;
            try {
                // FileMode.Create truncates an existing file; closing the writer also closes this
                // stream.
                FileStream outFile = File.Open(dstFile, FileMode.Create, FileAccess.Write);
                output = new StreamWriter(outFile, Encoding.Unicode);
                output.WriteLine(@"<?xml version=""1.0"" encoding=""ISO-8859-1""?>");
                ActivityToXML(dstFile, output);
            }
            finally { 
                if (output != null) {
                    output.Close();
                }
            }
        }

        /// <summary>
        /// Update the properties of this activity from XML content.
        /// </summary>
        public void Import(string srcFile) {
            if (!XMLSupported) throw new Exception("xml not supported");
            FileStream inFile = File.Open(srcFile, FileMode.Open, FileAccess.Read);
            StreamReader str = new StreamReader(inFile, Encoding.Unicode);
            XmlReader reader = XmlReader.Create(str, new XmlReaderSettings { CloseInput = true });
            try {
                // ActivityFromXML receives the first element and reads to the end of the document
                // itself, so this loop makes only one call.
                while (reader.Read()) {
                    switch (reader.NodeType) {
                        case XmlNodeType.Element:
                            ActivityFromXML(srcFile, reader);
                            break;
                    }
                }
            }
            finally {
                reader.Close();
            }
            // Runs only after the reader is closed, and only if reading did not throw.
            FinalizeXML();
        }

        public virtual bool XMLSupported { 
            get { return true; } 
        }

        /// <summary>
        /// Put the activity content to XML format.
        /// </summary>
        public void ActivityToXML(string dstFile, StreamWriter output) {
            if (XMLSupported) {
                // When no title was set, the title attribute is written empty; on import an empty
                // title restores the derived default.
                string xmlTag = string.Format(@"<activity name=""{0}"" title=""{1}"">", XmlTagName, SecurityElement.Escape(this.activityTitle));
                output.WriteLine(xmlTag);
                WriteXML(dstFile, output);
                string xmlCloseTag = @"</activity>";
                output.WriteLine(xmlCloseTag);
            }
        }

        /// <summary>
        /// activity can overload that function to impelement 
        /// post processing methode once all XML file have been load
        /// </summary>
        public virtual void FinalizeXML() {
        }

        /// <summary>
        /// Write the current data to an XML stream.
        /// </summary>
        protected abstract void WriteXML(string dstFile, StreamWriter output);

        /// <summary>
        /// Update the activity state.
        /// </summary>
        protected abstract void ReadXML(string srcFile, XmlReader input);
        protected abstract string XmlTagName { get; }

        /// <summary>
        /// Starts on the current node rather than reading first, so the element Import stopped on
        /// is processed. Each non-activity element goes to ReadXML as its own subtree.
        /// </summary>
        public void ActivityFromXML(string srcFile, XmlReader input) {
            bool advanced;
            do {
                advanced = false;
                if (input.NodeType == XmlNodeType.Element) {
                  
                    if (input.Name== @"activity") {
                        string title = input.GetAttribute("title");
                        // A missing or empty title resets InstanceTitle to the derived default,
                        // for example "Geometry #3".
                        if (!string.IsNullOrEmpty(title)) {
                            this.InstanceTitle = title;
                        }
                        else {
                            this.InstanceTitle = null;
                        }
                    }
                    else {
                        // The subtree reader starts before the element, and Read moves it onto the
                        // start tag. Skip afterwards moves the outer reader past the element, so
                        // its children are not visited again here.
                        XmlReader sub = input.ReadSubtree();
                        sub.Read();
                        ReadXML(srcFile, sub);
                        input.Skip();
                        advanced = true;
                    }
                }
            } while (advanced ? !input.EOF : input.Read());
        }

        #endregion

        #region User interface

        public abstract Control ActivityUI {
            get;
        }

        /// <summary>
        /// This provide the title without any information on instance number.
        /// </summary>
        public abstract string BaseTitle { get; }

        /// <summary>
        /// By default this activity do not need a "context" to be invoked.
        /// Example: display the total of two inputs without any reference
        /// to a specific translator context. It has no physical meaning
        /// since the inputs may have two different meaning depending on 
        /// the context: absolute, relative, relative non absolute etc.
        /// </summary>
        public abstract string ActivityContext { get; }

        public abstract bool MultipleInstancesAllowed { get; }

        public abstract bool TiedToAnObject { get; }

        /// <summary>
        /// With no stored title, this is BaseTitle plus " #" and activityIndex when several
        /// instances are allowed; "Lens Chart" with index 4 gives "Lens Chart #4".
        /// </summary>
        public virtual string InstanceTitle {
            get {
                if (this.activityTitle == null) {
                    string title = this.BaseTitle;
                    if (this.MultipleInstancesAllowed)
                        title += " #" + this.activityIndex.ToString();
                    return title;
                }
                else
                    return this.activityTitle;
            }
            set {
                // TitleChanged fires only on a real change; assigning null switches back to the
                // derived title.
                if (this.activityTitle != value)
                {
                    this.activityTitle = value;
                    OnTitleChanged();
                }
            }
        }

        private void OnTitleChanged() {
            if (this.TitleChanged != null)
                this.TitleChanged(this, EventArgs.Empty);
        }

        public bool ActivityChanged {
            get { 
                return this.activityChanged; 
            }
            set {
                // ContentChanged fires only on the transition to true; clearing the flag raises
                // nothing.
                if (this.activityChanged != value) {
                    this.activityChanged = value;
                    if (activityChanged)
                        OnContentChanged();
                }
            }
        }

        private void OnContentChanged() {
            if (this.ContentChanged != null)
                this.ContentChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Some activities must be aborted before closing and changing menu.
        /// Other are safe: Options, Index...
        /// </summary>
        public abstract bool IsActivitySafeToClose { get; }

        /// <summary>
        /// Some activity should not be interrupted however they are safe to close.
        /// Example: it may not be a good idea to interrupt the "TestDevice" activity
        /// while SET is collecting measurements. However, it's safe to close the
        /// activity (no crash)...
        /// </summary>
        public abstract bool IsActivitySafeToSwitch { get; }

        #endregion

        #region IDisposable

        public abstract void Dispose();

        #endregion


        public abstract bool RemoveFromActivity(object[] objects, bool vetoable);
    }
}
