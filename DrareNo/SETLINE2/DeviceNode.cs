using SL2_ITF;
using System.Collections.Generic;
using DrareNo;
using System;

namespace DrareNo.SETLINE2
{
    /// <summary>
    /// All devices displayed and found in the Device Tree are devices of this class.
    /// </summary>
    public class DeviceNode : PropertyNode
    {
/****************************************************
 *      private class attributes
 ****************************************************/

        /// <summary>
        /// Class attribute reference to the InteractiveObject for this node
        /// </summary>
        private InteractiveObject testDevice;           // The device this node contains
        
/****************************************************
 *      Constructors
 ****************************************************/

        /// <summary>
        /// Default node constructor
        /// </summary>
        /// <param name="td">The InteractiveObject associated with this node</param>
        public DeviceNode(InteractiveObject td) : base (td)
        {
            testDevice = td;
            ((InteractiveProperty)testDevice.StateProperty).PropertyUpdated           += DeviceStateUpdated;
            ((InteractiveProperty)testDevice.DisplayNameProperty).PropertyUpdated     += DisplayNameUpdated;
            // The initial caption is read from the stub here; later renames arrive through
            // DisplayNameUpdated.
            this.Text = ((PropertyStub)td).DisplayName;
            // Runs the state handler once by hand so the icon and tooltip reflect the current
            // state before any update event arrives.
            DeviceStateUpdated(testDevice.StateProperty, EventArgs.Empty);
        }

        /// <summary>
        /// Releases event handlers from the associated Device object
        /// </summary>
        public void Dispose()
        {
            ((InteractiveProperty)testDevice.StateProperty).PropertyUpdated           -= DeviceStateUpdated;
            ((InteractiveProperty)testDevice.DisplayNameProperty).PropertyUpdated     -= DisplayNameUpdated;
        }

        /// <summary>
        /// Allows the tooltip string to be changed from another thread
        /// </summary>
        /// <param name="text">new tooltip string</param>
        private void ChangeToolTipText(string text)
        {
            // Device updates may come from a non-UI thread; node properties are only set directly
            // when no tree owns the node yet or when already on the UI thread.
            if ((TreeView != null) && TreeView.InvokeRequired)
            {
                // BeginInvoke queues the change and returns at once, so the device thread does not
                // wait on the UI.
                TreeView.BeginInvoke((System.Windows.Forms.MethodInvoker) (() => {ChangeToolTipTextDelegate(text);}));
            }
            else
            {
                ChangeToolTipTextDelegate(text);
            }
        }

        /// <summary>
        /// Event handler for device state change
        /// </summary>
        /// <param name="sender">Updated driver property</param>
        /// <param name="args">N/A</param>
        void DeviceStateUpdated(object sender, EventArgs args)
        {
            // The sender is cast to the state object directly, so this handler must only be
            // attached to StateProperty.
            InteractiveObjectState stateData = (InteractiveObjectState)sender;

            // Any level other than Warning or Error, including unknown ones, shows the normal
            // icon.
            String imageKey = "StateNormal";
            switch (stateData.State)
            {
                case IOStateLevels.WARNING:  imageKey = "StateWarning"; break;
                case IOStateLevels.ERROR:    imageKey = "StateError"; break;
            }
            
            ChangeImageKey(imageKey);
            ChangeToolTipText(stateData.StateString);
        }

        /// <summary>
        /// Event handler for device DisplayName change
        /// </summary>
        /// <param name="sender">Updated property</param>
        /// <param name="args">N/A</param>
        void DisplayNameUpdated(object sender, EventArgs args)
        {
            InteractiveString property = (InteractiveString)sender;
            String text = property.Value;

            // Unlike the state updates, a rename uses Invoke, which blocks the raising thread
            // until the UI thread has applied the new text.
            if ((TreeView != null) && TreeView.InvokeRequired)
            {
                TreeView.Invoke((System.Windows.Forms.MethodInvoker) (() => {ChangeTextDelegate(text);}));
            }
            else
            {
                ChangeTextDelegate(text);
            }
        }
        private void ChangeTextDelegate(string text) {Text = text;}
        private void ChangeToolTipTextDelegate(string text) {ToolTipText = text;}

        /// <summary>
        /// Triggered via event.  Allows the node's image to be changed from another class's thread.
        /// </summary>
        /// <param name="key">New image key</param>
        private void ChangeImageKey(String key)
        {
            if ((TreeView != null) && TreeView.InvokeRequired)
            {
                TreeView.BeginInvoke((System.Windows.Forms.MethodInvoker) (() => {ChangeImageKeyPrivate(key);}));
            }
            else
            {
                ChangeImageKeyPrivate(key);
            }
        }

        /// <summary>
        /// Performs the change to the image
        /// </summary>
        /// <param name="key"></param>
        private void ChangeImageKeyPrivate(String key)
        {
            // Skips the work when both keys already match, so repeated updates with the same state
            // do not re-expand the tree.
            if ((ImageKey != key) || (SelectedImageKey != key))
            {
                ImageKey = key;
                SelectedImageKey = key;
                // Only a real change of state image reaches this call, so the tree is not reshaped
                // on every state update.
                TreesToolkit.ReverseExpand(this, false);
            }
        }
        
/****************************************************
 *      Public Properties
 ****************************************************/

        /// <summary>
        /// Returns the InteractiveObject associated with this node.
        /// </summary>
        public InteractiveObject Device {get {return testDevice;}}

        /// <summary>
        /// Returns the menu items list from the InteractiveObject of this node
        /// </summary>
        public System.Windows.Forms.ToolStripItem[] MenuItems
               {get {return testDevice.MenuItems;}}

        /// <summary>
        /// Provides a reference to the list of activities associated with this node
        /// </summary>
        public List<Activity> Activities {get {return ((PropertyStub)testDevice).GetActivities();}}
    }
}
