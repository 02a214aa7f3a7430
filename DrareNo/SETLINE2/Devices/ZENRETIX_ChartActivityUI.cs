/*
 * Base user control for chart activity views: subclasses register interactive properties whose
 * updates should refresh chart data, and each update calls the overridable UpdateChartsData. It
 * also tracks a validity flag that raises ValidityChanged only when the value flips, and unhooks
 * all property subscriptions when disposed.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
	public class ZENRETIX_ChartActivityUI : UserControl, IActivityUI
	{
		protected internal virtual void UnregisterEvents()
		{
			foreach(InteractiveProperty ip in propertiesThatTriggerUpdateChartsData)
			{
				ip.PropertyUpdated -= TriggerUpdateChartsData;
			}
			// Clearing lets a later UpdateChartsDataOn call subscribe the same property again.
			propertiesThatTriggerUpdateChartsData.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			UnregisterEvents();
			base.Dispose(disposing);
		}

		private readonly List<InteractiveProperty> propertiesThatTriggerUpdateChartsData = new List<InteractiveProperty>();
		protected void UpdateChartsDataOn(InteractiveProperty ip)
		{
			// The list check keeps a property from being subscribed twice, which would otherwise
			// call UpdateChartsData twice per update.
			if(!propertiesThatTriggerUpdateChartsData.Contains(ip))
			{
				ip.PropertyUpdated += TriggerUpdateChartsData;
				propertiesThatTriggerUpdateChartsData.Add(ip);
			}
		}

		private void TriggerUpdateChartsData(object sender, System.EventArgs args)
		{
			UpdateChartsData();
		}

		protected virtual void UpdateChartsData()
		{
			throw new System.Exception("Not implemented");
		}


		public virtual void ApplyToAll()
		{
		}

		public virtual void CancelToAll()
		{
		}

		System.Drawing.Color highlightColor = System.Drawing.SystemColors.Highlight;
		public virtual System.Drawing.Color HighlightColor
		{
			get
			{
				return highlightColor;
			}
			set
			{
				highlightColor = value;
			}
		}

		public event System.EventHandler ValidityChanged;

		bool isValid = true;
		public bool Valid
		{
			get
			{
				return isValid;
			}
			protected set
			{
				// Assigning the current value raises nothing.
				if(isValid != value)
				{
					isValid = value;
					OnValidityChanged();
				}
			}
		}

		private void OnValidityChanged()
		{
			if(ValidityChanged != null)
			{
				ValidityChanged(this, System.EventArgs.Empty);
			}
		}
	}
}
