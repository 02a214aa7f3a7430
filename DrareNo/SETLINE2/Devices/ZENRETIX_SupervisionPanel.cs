/*
 * A WinForms base panel that watches one Modbus-based device. On load it subscribes to the
 * device's poll event and builds two IPWFCI sets for the analog input and output counts; on
 * dispose it unsubscribes. Each poll queues UpdateCurrentValues on the panel's thread. While Start
 * has enabled chart updating, each poll also moves an attached progress bar and queues
 * UpdateCharts once per period. Start and Stop change the recording state under a lock on the
 * panel, and Clear resets the start time so the next Start begins a new history. Subclasses
 * override the empty virtual hooks to show values, charts and reports.
 */
using System;
using System.Windows.Forms;
using DrareNo.SETLINE2;
using System.Threading;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Description résumée de ZENRETIX_SupervisionPanel.
	/// </summary>
	public class ZENRETIX_SupervisionPanel : UserControl
	{
		/// <summary>
		/// When this is null, RegisterEvents and UnregisterEvents return at once, so the panel
		/// never receives polls.
		/// </summary>
		private readonly ZENRETIX_ModbusBasedDevice device;

		// fields -----

        private System.DateTime updateTime;
        protected readonly System.Threading.Thread createdBy;
        /// <summary>
        /// Built in RegisterEvents with the InputsCount_SYNC and OutputsCount_SYNC callbacks, and
        /// disposed in UnregisterEvents.
        /// </summary>
        private IPWFCI inputsCount_set, outputsCount_set;

        /// <summary>
        /// DateTime.MinValue means no recording has started; Start sets the time only in that case,
        /// and Clear puts MinValue back.
        /// </summary>
        protected System.DateTime startTime = DateTime.MinValue;
        private bool chartsUpdate = false;
        /// <summary>
        /// Chart period in seconds, compared against whole elapsed seconds in device_PollPerformed.
        /// </summary>
        private decimal updatePeriod = 1m;
        private ProgressBar progressBar = null;
		private bool isRecording = false;

        private System.ComponentModel.IContainer components = null;

		// ctor -----

		/// <param name="dev">Peut valoir null: dans ce cas, ce panneau sera en lecture seule (pas dans le bureau)</param>
        public ZENRETIX_SupervisionPanel(ZENRETIX_ModbusBasedDevice dev) : base()
		{
            this.createdBy = System.Threading.Thread.CurrentThread;
            this.device = dev;
			InitializeComponent();

            // note: this event works after the Dispose of the form is done.
            this.Disposed += new EventHandler(ZENRETIX_SupervisionPanel_Disposed);
		}

        public ZENRETIX_SupervisionPanel() : base()
        {
            this.createdBy = System.Threading.Thread.CurrentThread;
            InitializeComponent();

            // note: this event works after the Dispose of the form is done.
            this.Disposed += new EventHandler(ZENRETIX_SupervisionPanel_Disposed);
        }

        private void ZENRETIX_SupervisionPanel_Disposed(object sender, EventArgs e)
        {
            this.UnregisterEvents();
            this.DisposeCharts();
        }

		// overridables ---

        protected virtual void RegisterEvents()
        {
			if(this.device == null)
				return;

            device.PollPerformed += new EventHandler(device_PollPerformed);

            this.inputsCount_set = new IPWFCI(InputsCount_SYNC);
            this.inputsCount_set.Add(this.device.Identity.AnalogInputsCountProperty);
            this.inputsCount_set.Add(this);
            this.inputsCount_set.Restore();

            this.outputsCount_set = new IPWFCI(OutputsCount_SYNC);
            this.outputsCount_set.Add(this.device.Identity.AnalogOutputsCountProperty);
            this.outputsCount_set.Add(this);
            this.outputsCount_set.Restore();
        }

        protected virtual void UnregisterEvents()
        {
			if(this.device == null)
				return;

			if(this.inputsCount_set != null)
                this.inputsCount_set.Dispose();
			if(this.outputsCount_set != null)
                this.outputsCount_set.Dispose();

            // A new delegate instance removes the earlier one because delegates compare equal when
            // their target and method match.
            device.PollPerformed -= new EventHandler(device_PollPerformed);
        }

        /// <summary>
        /// UI work goes through BeginInvoke, so the handler queues it and returns without waiting
        /// for the panel's thread.
        /// </summary>
        void device_PollPerformed(object sender, EventArgs e)
        {
            this.BeginInvoke( new MethodInvoker(() =>
            {
                this.UpdateCurrentValues();
            }));

            bool update;
            // The flag is read under the same lock that Start and Stop use when they change it.
            lock (this) update = this.chartsUpdate;
            
            if (update)
            {
                var now = System.DateTime.Now;
                var period = now - this.updateTime;

                // Elapsed time is cut to whole seconds. For example, with a 5 s period Start
                // backdates updateTime by 10 s, so the first poll sees 10 seconds.
                var seconds = (int)period.TotalSeconds;

                if (this.progressBar != null) this.progressBar.BeginInvoke( new MethodInvoker(() =>
                {
                    // Clamped because seconds can pass Maximum (10 against 5 on the first poll),
                    // and a Value above Maximum throws.
                    this.progressBar.Value = Math.Min(seconds, this.progressBar.Maximum);
                }));

                // This compares an int with a decimal, so a 2.5 s period needs 3 whole seconds
                // before the charts update.
                if(seconds >= this.updatePeriod)
                {
                    this.BeginInvoke( new MethodInvoker(() =>
                    {
                   	    this.UpdateCharts(this.startTime);
                    }));

                    // Resets the baseline so the next chart update waits a full period from now.
                    this.updateTime = now;
                }
            }

            return;
        }

        internal void Attach(ProgressBar pb)
        {
            this.progressBar = pb;
        }


        protected virtual bool PeriodIsShort(decimal period_s)
        {
			// Periods under 5 s use a marquee bar instead of a filling one.
			if(period_s < 5m)
				return true;
			return false;
        }

        /// <summary>
		/// This method may be overriden, but not is mandatory to call the base version.
        /// </summary>
        /// <param name="period_s"></param>
        /// <param name="window"></param>
        public virtual void Start(decimal period_s, decimal window)
        {
            lock (this)
            {
			    isRecording = true;

                // note: si startTime != DateTime.MinValue ça veut dire QU'ON A DÉJÀ DÉFINI un start time: on ne change plus alors; s'il faut clearer l'historique => on appel Clear()
                if (startTime == DateTime.MinValue)
				    startTime = System.DateTime.Now;
                
                // Backdating by two periods makes the first poll after Start pass the period test
                // and load the charts at once.
                this.updateTime = startTime.Subtract(TimeSpan.FromSeconds((double)(2m*period_s))); // on autorise l'accès aux chart et on déclenche le timer pour que ça se charge.
                this.updatePeriod = period_s;

                this.chartsUpdate = true;

                if (this.progressBar != null)
                {
                    this.progressBar.Minimum = 0;
                    this.progressBar.Value = 0;
                    // The maximum is at least 1: a 0.5 s period gives (int)Math.Max(1, 0.5) = 1.
                    this.progressBar.Maximum = (int)Math.Max(1, period_s);
                    if (this.PeriodIsShort(period_s))
                    {
                        this.progressBar.Style = ProgressBarStyle.Marquee;
                    }
                    else
                    {
                        this.progressBar.Style = ProgressBarStyle.Continuous;
                    }
                }
            }
        }

        public bool IsRecording
        {
            get { return this.isRecording; }
        }

        public void Stop()
        {
            lock (this)
            {
                this.chartsUpdate = false;
                if (this.progressBar != null)
                {
                    this.progressBar.Value = 0;
                    this.progressBar.Style = ProgressBarStyle.Continuous;
                }

                // Break receives the start time while the lock is still held, before isRecording
                // is cleared.
                this.Break(this.startTime);
				isRecording = false;
            }
        }

        protected virtual void Break(DateTime startTime)
        {
        }
        
        protected virtual void UpdateCurrentValues()
        {
        }
        
        protected virtual void UpdateCharts(DateTime startTime)
        {
            // Take here all the lines of the test

            return;
        }

        /// <summary>
        /// Wraps each ChartView from GetChartViews in a SupervChartPanel. The base GetChartViews
        /// throws, so a subclass must override one of the two.
        /// </summary>
        public virtual System.Collections.Generic.List<SupervChartPanel> GetChartPanels()
        {
            var ret = new System.Collections.Generic.List<SupervChartPanel>();
            foreach (var cv in GetChartViews())
            {
                ret.Add(new SupervChartPanel(cv));
            }
            return ret;
        }

        [Obsolete("You should use GetChartPanels() instead!")]
        protected virtual System.Collections.Generic.List<DrareNo.SETLINE2.Chart.ChartView> GetChartViews()
		{
			throw new Exception("not yet implemented");
		}

        public virtual void Clear()
        {
            this.startTime = DateTime.MinValue;
        }

        /// <summary>
        /// Writes a table with x/time and y/value columns and two fixed rows. Overrides supply the
        /// real data.
        /// </summary>
        public virtual void GenerateReport(AbstractFileReport report, System.DateTime startTime)
        {
            // Sample:
            var table = report.CreateTable("charts", "Charts");
            table.AddColumn("x", "time");
            table.AddColumn("y", "value");

            var rowG = table.CreateRow();
            rowG.SetValue("x", "00h00m00");
            rowG.SetValue("y", "1.23");
            var rowG2 = table.CreateRow();
            rowG2.SetValue("x", "00h00m10");
            rowG2.SetValue("y", "4.56");
        }

        #region Visibility

        /// <summary>
        /// Adds up the height and top and bottom margins of each visible child and sets this
        /// panel's height, not the container's. Two visible 20 px controls with 3 px margins give
        /// 52.
        /// </summary>
        protected void FixPanelHeight(Panel verticalContainer)
        {
            int heightNeeded = 0;
            foreach (Control ctrl in verticalContainer.Controls)
            {
                if (ctrl.Visible)
                {
                    int controlHeight = ctrl.Height;
                    int verticalMarginSum = ctrl.Margin.Top + ctrl.Margin.Bottom;

                    heightNeeded += controlHeight + verticalMarginSum;
                }
            }
            this.Height = heightNeeded;
        }

        #endregion


        /// <summary>
        /// Subscriptions are made before the OnLoad hook runs.
        /// </summary>
        private void ZENRETIX_SupervisionPanel_Load(object sender, EventArgs e)
        {
            RegisterEvents();
            this.OnLoad();
        }

        protected virtual void OnLoad()
        {
        }

        protected virtual void DisposeCharts()
        {
        }

        protected virtual void InputsCount_SYNC(object sender)
        {
        }

        protected virtual void OutputsCount_SYNC(object sender)
        {
        }

        public virtual void InitializeCharts()
        {
        }

        public virtual void ShowHideSupervComponent()
        {
        }

        public bool ChartsUpdate
        {
            // This property can only be set; it writes the flag that polls read to decide whether
            // charts update.
            set { chartsUpdate = value; }
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes from the device before the designer components and the base control are
            // disposed.
            this.UnregisterEvents();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ZENRETIX_SupervisionPanel";
            this.Load += new System.EventHandler(this.ZENRETIX_SupervisionPanel_Load);
            this.ResumeLayout(false);
        }
    }
}
