namespace DrareNo.SETLINE2.Chart
{
	/// <summary>
	/// Base options panel. Subclasses override DoApply and DoRestore; Apply and Restore wrap them
	/// and keep the Synchronized flag in step.
	/// </summary>
	public class ChartOptionPane : System.Windows.Forms.UserControl
	{

		public event System.EventHandler SynchronizedChanged;

		private bool synchronized = true; // normaly the pane is syncronized with the control if it has been reset by DoRestore automaticly

		public ChartOptionPane()
		{
		}

		
		// ******************************************************************** 
		// synchronization stuff
		// ******************************************************************** 

		protected void SetSynchronized(bool b)
		{
			// Raises SynchronizedChanged only on a real change, so setting the same value twice
			// fires nothing.
			if (synchronized != b)
			{
				this.synchronized = b;
				OnSynchronizedChanged();
			}
		}


		public virtual bool Synchronized
		{
			get
			{
				return synchronized;
			}
		}

		protected virtual void OnSynchronizedChanged()
		{
			// report event
			if (SynchronizedChanged != null)
			{
				SynchronizedChanged(this, System.EventArgs.Empty);
			}
		}


		public void Apply()
		{
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// set apply flag
				this.synchronized = false;

				// apply non superpane control
				DoApply();
				// Skipped if DoApply throws, leaving the pane unsynchronized.
				SetSynchronized(true);
			}
			finally
			{
				// Runs even when DoApply throws, so the wait cursor never sticks.
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		protected virtual void DoApply()
		{
		}


		// ******************************************************************** 
		// restore stuff
		// ******************************************************************** 

		public void Restore()
		{
			// set apply flag
			this.synchronized = false;

			// apply non superpane control
			DoRestore();
			SetSynchronized(true);
		}

		protected virtual void DoRestore()
		{
		}

		// ******************************************************************** 
		// disposal
		// ******************************************************************** 

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// Drops subscribers so the disposed pane keeps no handlers alive.
			SynchronizedChanged = null;
		}

	}

}
