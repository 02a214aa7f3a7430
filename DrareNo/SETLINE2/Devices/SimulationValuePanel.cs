/*
 * Edits the simulated value of one ZENRETIX_Input through a numeric up-down and a track bar kept
 * in step, and lets the user toggle whether that input's simulation is enabled. The constructor
 * registers the input's SimulatedValueProperty and both controls with an IPWFCI instance, passing
 * UpdateControls and UpdateProperties as its callbacks. An edit in the up-down disables that
 * instance's properties and arms a one-shot 200 ms timer. When the timer fires, UpdateSimu
 * switches to the UI thread, writes the value to the input and re-enables the properties.
 * stopTimer and the Disposed handler halt and release the timer and the IPWFCI instance.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using DrareNo.SETLINE2;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
	public class SimulationValuePanel : UserControl
	{
		/// <summary>
		/// Supplies the localised Start/Stop button text for the current UI culture.
		/// </summary>
		Trad m_trad;

		ZENRETIX_Input m_entreeCourante;
		/// <summary>
		/// Constructed with no due time, so it stays idle until numUDMeasuredValue_ValueChanged
		/// arms it.
		/// </summary>
		System.Threading.Timer m_simuTimer;

		#region IPWFCI
		IPWFCI simuSet;
		#endregion
		
		/// <summary>
		/// constructeur
		/// </summary>
		public SimulationValuePanel( ZENRETIX_Input analogInput)
		{
			// Must run first, because the controls added to simuSet below are created here.
			InitializeComponent();

			m_trad = new Trad(Thread.CurrentThread.CurrentUICulture);

			m_entreeCourante = analogInput;
			m_simuTimer = new System.Threading.Timer(new TimerCallback(UpdateSimu));

            #region IPWFCI Init
            simuSet = new IPWFCI(UpdateControls, UpdateProperties);
			simuSet.Add(m_entreeCourante.SimulatedValueProperty);
			simuSet.Add(trackMeasuredValue);
			simuSet.Add(numUDMeasuredValue);
            #endregion

			this.Disposed += new EventHandler(SimulationValuePanel_Disposed);
		}

        /// <summary>
        /// MAJ de l'affichage 
        /// </summary>
        /// <param name="sender"></param>
        private void UpdateControls(object sender)
        {
            if (m_entreeCourante.SimulatedValueProperty.DecimalsSensitive)
            {
                this.numUDMeasuredValue.DecimalPlaces = m_entreeCourante.FormattedValueDivider;
            }
            else
            {
                this.numUDMeasuredValue.DecimalPlaces = m_entreeCourante.DefaultDecimalPlaces;
            }
            // A reversed range is swapped rather than rejected: Minimum 10 and Maximum 0 give an
            // up-down range of 0 to 10.
            if (m_entreeCourante.SimulatedValueProperty.Minimum <= m_entreeCourante.SimulatedValueProperty.Maximum)
            {
                this.numUDMeasuredValue.Minimum = m_entreeCourante.SimulatedValueProperty.Minimum;
                this.numUDMeasuredValue.Maximum = m_entreeCourante.SimulatedValueProperty.Maximum;
            }
            else
            {
                this.numUDMeasuredValue.Minimum = m_entreeCourante.SimulatedValueProperty.Maximum;
                this.numUDMeasuredValue.Maximum = m_entreeCourante.SimulatedValueProperty.Minimum;
            }
            this.trackMeasuredValue.RealMinimum=numUDMeasuredValue.Minimum;
            this.trackMeasuredValue.RealMaximum = numUDMeasuredValue.Maximum;
            // Value is assigned after the bounds because NumericUpDown rejects a value outside
            // Minimum..Maximum.
            this.numUDMeasuredValue.Value = m_entreeCourante.SimulatedValueProperty.Value;
            this.trackMeasuredValue.RealValue = numUDMeasuredValue.Value;
        }

        /// <summary>
        /// MAJ des param
        /// </summary>
        /// <param name="sender"></param>
        private void UpdateProperties(object sender)
        {
            // Copies whichever control changed into the other. A write to the up-down raises its
            // ValueChanged, which schedules the delayed write to the input.
            if (sender == this.trackMeasuredValue)
            {
                numUDMeasuredValue.Value = trackMeasuredValue.RealValue;
            }
            else if (sender == this.numUDMeasuredValue)
            {
                trackMeasuredValue.RealValue = numUDMeasuredValue.Value;
            }
        }

        private void SimulationValuePanel_Load(object sender, EventArgs e)
        {
            groupCurrentVoltage.Text = m_entreeCourante.DisplayName;

            // process depends current simulation enabled
            gestionTextStartStop();

            #region IPWFCI
            simuSet.Restore();
            #endregion
        }
        /// <summary>
        /// text start stop
        /// </summary>
        private void gestionTextStartStop()
		{
			// The inputs are editable only while simulation is enabled, and the button shows the
			// action its next click will take.
			if(m_entreeCourante.SimulationEnabled)	// start
			{
				this.numUDMeasuredValue.Enabled = true;
                this.trackMeasuredValue.Enabled = true;
                btSimuStartStop.Text = m_trad.simulation(Trad.simulate.STOP);
			}
			else					// stop
			{
                this.numUDMeasuredValue.Enabled = false;
                this.trackMeasuredValue.Enabled = false;
				btSimuStartStop.Text = m_trad.simulation(Trad.simulate.START);
			}
		}

        /// <summary>
        /// Process start/stop 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btSimuStartStop_Click(object sender, EventArgs e)
        {
            m_entreeCourante.SimulationEnabled = !m_entreeCourante.SimulationEnabled;
            gestionTextStartStop();
        }

        /// <summary>
        /// value Change gestion a par de Timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
	    private void numUDMeasuredValue_ValueChanged(object sender, EventArgs e)
        {
            simuSet.DisableProperties();
			// A due time of 200 ms with period 0 fires once. Each further change re-arms it, so a
			// burst of edits ends in a single write of the latest value.
			m_simuTimer.Change(200, 0);
        }

        /// <summary>
        /// Application de la valeur simulée
        /// </summary>
        /// <param name="o"></param>
        private void UpdateSimu(object o)
		{
			try
			{
				// The timer callback runs off the UI thread, so the control read and the write to
				// the input are sent through BeginInvoke; the empty catch absorbs any exception
				// raised by that call.
				this.trackMeasuredValue.BeginInvoke(new MethodInvoker(delegate
				{
					m_entreeCourante.SimulatedValue = numUDMeasuredValue.Value;
					#region IPWFCI
					simuSet.EnableProperties();
					#endregion
				}));
			}
			catch
			{ }
		}

        /// <summary>
        /// stop
        /// </summary>
		public void stopTimer()
		{
			#region IPWFCI
			simuSet.Disable();
			#endregion

			// Timeout.Infinite for both due time and period cancels any pending one-shot write.
			m_simuTimer.Change(Timeout.Infinite, Timeout.Infinite);
		}

		#region IPWFCI
		/// <summary>
		/// Registered in the constructor; releases the timer and the IPWFCI instance, and clears
		/// the reference.
		/// </summary>
		private void SimulationValuePanel_Disposed(object sender, System.EventArgs e)
		{
			m_simuTimer.Dispose();
			simuSet.Dispose();
			simuSet = null;
		}

        #endregion

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
			base.Dispose(disposing);
        }

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupCurrentVoltage = new System.Windows.Forms.GroupBox();
			this.btSimuStartStop = new System.Windows.Forms.Button();
			this.numUDMeasuredValue = new DrareNo.TolerantUpDown();
			this.trackMeasuredValue = new DrareNo.TolerantTrackBar();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupCurrentVoltage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUDMeasuredValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackMeasuredValue)).BeginInit();
			this.SuspendLayout();
			// 
			// groupCurrentVoltage
			// 
			this.groupCurrentVoltage.Controls.Add(this.btSimuStartStop);
			this.groupCurrentVoltage.Controls.Add(this.numUDMeasuredValue);
			this.groupCurrentVoltage.Controls.Add(this.trackMeasuredValue);
			this.groupCurrentVoltage.Location = new System.Drawing.Point(0, 0);
			this.groupCurrentVoltage.Name = "groupCurrentVoltage";
			this.groupCurrentVoltage.Size = new System.Drawing.Size(380, 140);
			this.groupCurrentVoltage.TabIndex = 5;
			this.groupCurrentVoltage.TabStop = false;
			this.groupCurrentVoltage.Text = "Current / Voltage";
			// 
			// btSimuStartStop
			// 
			this.btSimuStartStop.Location = new System.Drawing.Point(153, 106);
			this.btSimuStartStop.Name = "btSimuStartStop";
			this.btSimuStartStop.Size = new System.Drawing.Size(75, 23);
			this.btSimuStartStop.TabIndex = 3;
			this.btSimuStartStop.Text = "Start/Stop";
			this.btSimuStartStop.UseVisualStyleBackColor = true;
			this.btSimuStartStop.Click += new System.EventHandler(this.btSimuStartStop_Click);
			// 
			// numUDMeasuredValue
			// 
			this.numUDMeasuredValue.BackColor = System.Drawing.Color.White;
			this.numUDMeasuredValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.numUDMeasuredValue.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numUDMeasuredValue.Location = new System.Drawing.Point(8, 19);
			this.numUDMeasuredValue.Maximum = new decimal(new int[] {
            1005,
            0,
            0,
            65536});
			this.numUDMeasuredValue.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.numUDMeasuredValue.Name = "numUDMeasuredValue";
			this.numUDMeasuredValue.Size = new System.Drawing.Size(365, 38);
			this.numUDMeasuredValue.TabIndex = 0;
			this.numUDMeasuredValue.ToolTipManager = this.toolTip1;
			this.numUDMeasuredValue.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.numUDMeasuredValue.ValueChanged += new System.EventHandler(this.numUDMeasuredValue_ValueChanged);
			// 
			// trackMeasuredValue
			// 
			this.trackMeasuredValue.LargeChange = 10;
			this.trackMeasuredValue.Location = new System.Drawing.Point(8, 63);
			this.trackMeasuredValue.Maximum = 100;
			this.trackMeasuredValue.Name = "trackMeasuredValue";
			this.trackMeasuredValue.RealMaximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.trackMeasuredValue.RealMinimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.trackMeasuredValue.RealValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.trackMeasuredValue.Size = new System.Drawing.Size(365, 45);
			this.trackMeasuredValue.TabIndex = 2;
			this.trackMeasuredValue.TickFrequency = 10;
			// 
			// SimulationValuePanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupCurrentVoltage);
			this.Name = "SimulationValuePanel";
			this.Size = new System.Drawing.Size(385, 145);
			this.Load += new System.EventHandler(this.SimulationValuePanel_Load);
			this.groupCurrentVoltage.ResumeLayout(false);
			this.groupCurrentVoltage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUDMeasuredValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackMeasuredValue)).EndInit();
			this.ResumeLayout(false);

        }  
        #endregion

        private GroupBox groupCurrentVoltage;
        private ToolTip toolTip1;
		private DrareNo.TolerantTrackBar trackMeasuredValue;
		private DrareNo.TolerantUpDown numUDMeasuredValue;
		private Button btSimuStartStop;
	}
}
