/*
 * Keeps a list view row in step with an InteractiveObject: the row shows the object's alias, an
 * image keyed by the object's runtime type name, and its display name as a tooltip. The
 * constructor subscribes to alias updates, and Dispose must be called to unsubscribe.
 */
using System;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
   public class InteractiveObjectItem : ListViewItem
   {
      private readonly InteractiveObject interactiveObject;

      public InteractiveObjectItem(InteractiveObject io)
      {
         this.interactiveObject = io;
         this.Text = io.Alias;
         this.ImageKey = io.GetType().Name;
         this.ToolTipText = io.DisplayName;
         io.AliasProperty.PropertyUpdated += new EventHandler(this.DeviceAliasUpdated);
      }

      public void Dispose()
      {
         // A fresh delegate removes the earlier one because delegates with the same target and
         // method compare equal. Without this call, the object keeps this row alive and keeps
         // updating it.
         this.interactiveObject.AliasProperty.PropertyUpdated -= new EventHandler(this.DeviceAliasUpdated);
      }

      public InteractiveObject IObject
      {
         get
         {
            return this.interactiveObject;
         }
      }

      private void DeviceAliasUpdated(object sender, EventArgs args)
      {
         InteractiveString interactiveString = (InteractiveString) sender;
         string alias = interactiveString.Value;
         // Alias updates can arrive on another thread. Invoke blocks until the UI thread has set
         // the text.
         if (this.ListView.InvokeRequired)
         {
            this.ListView.Invoke(new MethodInvoker(() =>
            {
               this.ChangeAliasDelegate(alias);
            }));
         }
         else
         {
            this.ChangeAliasDelegate(alias);
         }
      }

      private void ChangeAliasDelegate(string alias)
      {
         this.Text = alias;
      }
   }
}
