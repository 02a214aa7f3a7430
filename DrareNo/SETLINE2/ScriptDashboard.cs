/*
 * Keeps a script dashboard activity in step with a tab control. Tab pages already in the control
 * and any added later are checked, and each script editor activity found in them is passed to the
 * dashboard UI. Removed script editor tabs are reported to the UI as well. Selecting the
 * dashboard's own tab routes focus either to the UI or to the first script view in a focus list.
 * Views join that list through Focus and leave through Unfocus, and each change requests focus
 * again.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.IO;

namespace DrareNo.SETLINE2
{
	#region class ScriptDashboard

	/// <summary>Displays script toolbox and script conditions.  Used to activate and deactivate/remove scripts</summary>
	public class ScriptDashboard : Activity
	{
		public const string ACTIVITY_NAME = "script_dashboard";

		//activitiy UI
		private readonly ScriptDashboardUI dashboardUI;

		//focus fields
		private readonly List<ScriptView> focusList = new List<ScriptView>();

		//monitored tabcontrol
		private readonly TabControl monitoredTabControl;

		//event handlers for tabconrol.  Stored so that they can be destroyed if dispose is ever called.
		private readonly ControlEventHandler controlAddedCEH;
		private readonly ControlEventHandler controlRemovedCEH;
		private readonly EventHandler selectedIndexChangedCEH;

		///<summary>ctor</summary>
		public ScriptDashboard(TabControl tabControl)
		{
			// The UI must exist before the loop below, because TabPageAdded forwards each editor
			// to it.
			dashboardUI = new ScriptDashboardUI(this);

			foreach (TabPage tp in tabControl.TabPages)
			{
				TabPageAdded(tp);
			}
			monitoredTabControl = tabControl;

			controlAddedCEH = new ControlEventHandler(tabControl_ControlAdded);
			monitoredTabControl.ControlAdded += controlAddedCEH;

			controlRemovedCEH = new ControlEventHandler(tabControl_ControlRemoved);
			monitoredTabControl.ControlRemoved += controlRemovedCEH;

			selectedIndexChangedCEH = new EventHandler(tabControl_SelectedIndexChanged);
			monitoredTabControl.SelectedIndexChanged += selectedIndexChangedCEH;
		}

		/// <summary>
		/// Only ActivityTab pages hosting a ScriptEditor are reported, and every other removed
		/// control is ignored.
		/// </summary>
		void tabControl_ControlRemoved(object sender, ControlEventArgs e)
		{
			if(e.Control is ActivityTab)
			{
				ActivityTab at = (ActivityTab)e.Control;
				if(at.Activity is ScriptEditor)
				{
					ScriptEditor se = (ScriptEditor)at.Activity;
					dashboardUI.ScriptEditorRemoved(se);
				}
			}
		}


		///<summary>Passes a script editor's activitytab on to the dashboard UI</summary>
		void TabPageAdded(TabPage tp)
		{
			if(tp is ActivityTab)
			{
				ActivityTab at = (ActivityTab)tp;
				if(at.Activity is ScriptEditor)
				{
					ScriptEditor se = (ScriptEditor)at.Activity;
					dashboardUI.ScriptEditorAdded(se);
				}
			}
		}


		void tabControl_ControlAdded(object sender, ControlEventArgs e)
		{
			// Controls added to the tab control that are not tab pages are ignored.
			if(e.Control is TabPage)
			{
				TabPageAdded((TabPage)e.Control);
			}
		}

		void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(sender == monitoredTabControl)
			{
				TabPage selectedTab = monitoredTabControl.SelectedTab;
				if(selectedTab is ActivityTab)
				{
					ActivityTab at = (ActivityTab)selectedTab;
					// Focus is only requested when the selected tab hosts this dashboard, not when
					// another activity's tab is chosen.
					if(at.Activity == this)
					{
						this.RequestFocus();
					}
				}
			}

		}



		#region abstract members

		protected override void WriteXML(string dstFile, StreamWriter output) { }

		protected override void ReadXML(string srcFile, XmlReader input) { }

		public override Control ActivityUI { get { return dashboardUI; } }

		public override string BaseTitle { get { return "Script Dashboard"; } }

		protected override string XmlTagName { get { return ACTIVITY_NAME; } }

		public override string ActivityContext { get { return ACTIVITY_NAME; } }

		public override bool IsActivitySafeToClose { get { return true; } }

		public override bool IsActivitySafeToSwitch { get { return true; } }

		public override bool MultipleInstancesAllowed { get { return false; } }



		/// <summary>
		/// Removes the delegates attached in the constructor, so the tab control stops calling into
		/// this instance.
		/// </summary>
		public override void Dispose()
		{
			monitoredTabControl.ControlAdded -= controlAddedCEH;
			monitoredTabControl.ControlRemoved -= controlRemovedCEH;
			monitoredTabControl.SelectedIndexChanged -= selectedIndexChangedCEH;
		}

		public override bool RemoveFromActivity(object[] objects, bool vetoable)
		{
			return true;
		}

		public override bool TiedToAnObject { get { return false; } }

		#endregion

		#region focus stuff

		/// <summary>
		/// The earliest view still in the list wins. With views A then B focused, A gets focus.
		/// After Unfocus(A), B gets it. With no views, the dashboard UI gets focus.
		/// </summary>
		internal void RequestFocus()
		{
			if(focusList.Count == 0)
			{
				dashboardUI.RequestFocus();
			}
			else
			{
				ScriptView sv = focusList[0];
				sv.RequestFocus();
			}
		}
		/// <summary>
		/// A repeated Focus call does not add the view twice, so a single Unfocus removes it
		/// completely.
		/// </summary>
		internal void Focus(ScriptView sv)
		{
			if(!focusList.Contains(sv))
			{
				focusList.Add(sv);
			}
			this.RequestFocus();
		}
		/// <summary>
		/// Unfocusing a view that is not in the list still requests focus again.
		/// </summary>
		internal void Unfocus(ScriptView sv)
		{
			if(focusList.Contains(sv))
			{
				focusList.Remove(sv);
			}
			this.RequestFocus();
		}
		#endregion
	}

	#endregion
}
