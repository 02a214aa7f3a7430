/*
 * Hosts a facade editor as a workspace activity, with list items that tie a tool to a
 * FacadeControl and a list entry to an InteractiveProperty. FacadeEditor owns one FacadeEditorUI
 * and hands it most of the work: XML reading and writing, the edition flag, the renderer and
 * control lookup. Selecting a PropertyNode in the workspace fills the UI's components list, and
 * leaving one clears it. The activity's TitleChanged event keeps the renderer title equal to the
 * instance title.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Resources;
using System.Xml.Schema;


namespace DrareNo.SETLINE2
{
    /// <summary>
    /// Workshop UI list item for a tool
    /// </summary>
    internal class ToolListViewItem : ListViewItem
    {
        /// <summary>
        /// Set once in the constructor; the constructor sets no Text, so the item's label comes
        /// from whoever creates it.
        /// </summary>
        private readonly FacadeControl model;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ci">the control that this graphical item represents</param>
        internal ToolListViewItem(FacadeControl ci)
        {
            model = ci;
        }
    
        /// <summary>
        /// Control represented by this item.
        /// </summary>
        internal FacadeControl Control
        {
            get { return model; }
        }
    }

    /// <summary>
    /// Workshop UI list item for an interactive property
    /// </summary>
    internal class IPListViewItem : ListViewItem
    {
        private readonly InteractiveProperty interactiveProperty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ip">the interactive property that this item represents</param>
        internal IPListViewItem(InteractiveProperty ip)
        {
            interactiveProperty = ip;
            Text = ip.DisplayName;
            // Tooltip is the display name, a line break, then the description, e.g. "Speed",
            // newline, "Motor speed in rpm".
            ToolTipText = string.Format("{0}{1}{2}",
                ip.DisplayName, Environment.NewLine, ip.Description);
        }
        
        /// <summary>
        /// Interactive property represented by this item.
        /// </summary>
        internal InteractiveProperty Propterty
        {
            get { return interactiveProperty; }
        }   
    }

    public class FacadeEditor : Activity, IWorkspaceEventsListener
    {
        public const string ACTIVITY_NAME = "facade_editor";

        private readonly FacadeEditorUI facadeEditorUI;

        public FacadeEditor() : base()
        {
            // The UI gets this activity as owner, then starts with the current instance title and
            // editing turned on.
            facadeEditorUI = new FacadeEditorUI(this);
            facadeEditorUI.Renderer.Title = InstanceTitle;
            facadeEditorUI.EditionAllowed = true;

            // Subscribed after the UI exists, so the handler always finds facadeEditorUI set.
            TitleChanged += ActivityTitleChanged;
        }

        /// <summary>
        /// Moving onto a PropertyNode rebuilds the list from its Properties. Moving from a
        /// PropertyNode to anything else, null included, clears it by passing null. Moving between
        /// two non-property nodes leaves the list unchanged.
        /// </summary>
        public void WorkspaceNodeSelectionChanged(TreeNode newNode, TreeNode oldNode)
        {
            if ((newNode != null) && (newNode is PropertyNode))
            {
                PropertyNode propNode = (PropertyNode)newNode;
                facadeEditorUI.UpdateComponentsList(propNode.Properties);
            }
            else if ((oldNode != null) && (oldNode is PropertyNode))
            {
                facadeEditorUI.UpdateComponentsList(null);
            }
        }

        private void ActivityTitleChanged(object sender, EventArgs args)
        {
            // The cast throws InvalidCastException if a sender other than an Activity raises the
            // event.
            Activity activity = (Activity)sender;
            facadeEditorUI.Renderer.Title = activity.InstanceTitle;
        }

        #region Xml Serialization

        /// <summary>
        /// Serialization steps are passed straight to the UI, which holds the data model.
        /// </summary>
        public override void FinalizeXML()
        {
            facadeEditorUI.FinalizeXML();
        }


        protected override void WriteXML(string dstFile, StreamWriter output)
        {
            facadeEditorUI.ToXML(dstFile, output);
        }


        /// <summary>
        /// Convert Xml to data model and UI.
        /// </summary>
        /// <param name="srcFile"></param>
        /// <param name="input"></param>
        protected override void ReadXML(string srcFile, XmlReader input)
        {
            // Rebuilds both the data model and the UI from the reader.
            facadeEditorUI.FromXML(srcFile, input);
        }

        #endregion

        #region Activity UI
        
        public override Control ActivityUI
        {
            get
            {
                // The editor control itself is what the host shows for this activity.
                return facadeEditorUI;
            }
        }

        #endregion

        #region Activity

        public override string BaseTitle
        {
            get {
                return "Facade";
            }
        }

        /// <summary>
        /// Xml tag name for this activity
        /// </summary>
        protected override string XmlTagName
        {
            get
            {
                return ACTIVITY_NAME;
            }
        }

        public override bool MultipleInstancesAllowed
        {
            get
            {
                return true;
            }
        }

        public override string ActivityContext
        {
            get
            {
                // A null context means this activity is not bound to any workspace context.
                return null;
            }
        }

        public override bool IsActivitySafeToClose
        {
            get
            {
                return true;
            }
        }

        public override bool IsActivitySafeToSwitch
        {
            get
            {
                return true;
            }
        }

        public override void Dispose()
        {
            // Not used
        }

        /// <summary>
        /// Both branches return true, so removal of any objects is never vetoed, whatever vetoable
        /// says.
        /// </summary>
        public override bool RemoveFromActivity(Object[] objects, bool vetoable)
        {
            if (vetoable)
            {
                return true;
            }
            else
            {
                return true;
            }
        }

        public override bool TiedToAnObject
        {
            get
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Pass-through to the UI flag; it is true after construction until a caller changes it.
        /// </summary>
        public bool EditionAllowed
        {
            get
            {
                return facadeEditorUI.EditionAllowed;
            }
            set
            {
                facadeEditorUI.EditionAllowed = value;
            }
        }

        public FacadeRenderer Renderer
        {
            get
            {
                return facadeEditorUI.Renderer;
            }
        }

        /// <summary>
        /// Lookup is done by the UI; this overload matches by property object.
        /// </summary>
        public List<FacadeControl> FindControls(InteractiveProperty ip)
        {
            return facadeEditorUI.FindControls(ip);
        }

        /// <summary>
        /// Same lookup as the overload above, but matching by property name.
        /// </summary>
        public List<FacadeControl> FindControls(string propName)
        {
            return facadeEditorUI.FindControls(propName);
        }
    }
}
