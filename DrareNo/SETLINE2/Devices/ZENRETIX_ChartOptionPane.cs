/*
 * Chart option pane that manages a list of IPWFCI option sets: adding one subscribes to its
 * SynchronizedChanged event and restores it, while removing a set, or disposing the pane, disables
 * it. The pane reports itself unsynchronized whenever any set is unsynchronized. Applying pushes
 * only the unsynchronized sets and, on an error, shows the message and restores the pane.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DrareNo.SETLINE2.Chart;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
	public class ZENRETIX_ChartOptionPane : ChartOptionPane
	{
		protected readonly Trad m_traduction;

		private readonly List<IPWFCI> optionSets = new List<IPWFCI>();

		public ZENRETIX_ChartOptionPane()
		{
			m_traduction = new Trad(System.Threading.Thread.CurrentThread.CurrentUICulture);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				foreach(IPWFCI ipwfci in optionSets)
				{
					ipwfci.Disable();
				}
				optionSets.Clear();
			}
			base.Dispose(disposing);
		}

		protected void Add(IPWFCI set)
		{
			if(!optionSets.Contains(set))
			{
				set.SynchronizedChanged += set_SynchronizedChanged;
				optionSets.Add(set);
				set.Restore();
			}
		}

		protected void Remove(IPWFCI set)
		{
			if(optionSets.Contains(set))
			{
				set.SynchronizedChanged -= set_SynchronizedChanged;
				optionSets.Remove(set);
				set.Disable();
			}
		}

		private void set_SynchronizedChanged(object source, EventArgs args)
		{
			IPWFCI set = (IPWFCI)source;
			// A set going out of sync settles the answer at once; otherwise every set is checked,
			// so the pane reports true only when all are synchronized.
			if (!set.Synchronized)
				SetSynchronized(false);
			else
			{
				foreach (IPWFCI set_ in optionSets)
				{
					if(!set_.Synchronized)
					{
						SetSynchronized(false);
						return;
					}
				}
				SetSynchronized(true);
			}
		}

		protected override void DoApply()
		{
			try
			{
				foreach(IPWFCI pm in optionSets)
				{
					if(!pm.Synchronized)
						pm.Apply();
				}
			} catch(Exception e)
			{
				MessageBox.Show(e.Message, e.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				base.Restore();
			}
		}

		protected override void DoRestore()
		{
			foreach(IPWFCI pm in optionSets)
			{
				pm.Restore();
			}
		}

		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // ZENRETIX_ChartOptionPane
            // 
            this.Name = "ZENRETIX_ChartOptionPane";
            this.ResumeLayout(false);

		}
	}
}
