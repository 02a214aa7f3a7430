/*
 * Lays out a ChartView filling the centre, an optional ChartOptionPane docked to the right, and a
 * button ribbon on top that stays hidden until the first button is added. Both the Disposed
 * handler and Dispose release the view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Chart
{
	public class ChartPanel : UserControl
	{
		private ChartView		chartView;

		public ChartPanel()
			: this(new ChartView())
		{
			Disposed += new EventHandler(ChartPanel_Disposed);
		}

		private void ChartPanel_Disposed(object sender, EventArgs e)
		{
			if (chartView != null)
			{
				chartView.Dispose();
			}
		}

		private ChartOptionPane optionPane = null;
		private System.Windows.Forms.Panel panel1;
		private Ribbon ribbon1;
		private System.Windows.Forms.Panel panel2;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The right panel stays hidden until an option pane is set.
		/// </summary>
		private ChartPanel(ChartView cv)
		{
			InitializeComponent();
			this.panel1.Visible = false;
			SetView(cv);
		}

		public ChartView ChartView
		{
			get
			{
				return this.chartView;
			}
		}

		/// <summary>
		/// Clears panel2 first, so at most one view is hosted. A null view leaves it empty.
		/// </summary>
		private void SetView(ChartView cv)
		{
			this.chartView = cv;
			this.panel2.Controls.Clear();
			if (chartView != null)
			{
				this.chartView.Dock = DockStyle.Fill;
				this.panel2.Controls.Add(this.chartView);
			}
			this.Invalidate();
		}

		public void AddButton(Button b)
		{
			ribbon1.Visible = true;
			this.ribbon1.Add(b);
		}

		public ChartOptionPane OptionPane
		{
			get
			{
				return optionPane;
			}
			set
			{
				SetOptionPane(value);
			}
		}

		public Color RibbonBackColor
		{
			get
			{
				return this.ribbon1.BackColor;
			}
			set
			{
				this.ribbon1.BackColor = value;
			}
		}

		/// <summary>
		/// Setting the same pane again does nothing. The panel is at least 300 wide, so a 250-wide
		/// pane gets a 300-wide panel.
		/// </summary>
		private void SetOptionPane(ChartOptionPane cop)
		{
			if (optionPane == cop) return;

			optionPane = cop;
			panel1.Controls.Clear();
			if (optionPane == null)
			{
				panel1.Visible = false;
			}
			else
			{
				panel1.Visible = true;

				panel1.Width = Math.Max(300, optionPane.Width);

				optionPane.Dock = DockStyle.Fill;
				panel1.Controls.Add(optionPane);
			}
		}

        /// <summary>
        /// chartView is nulled after disposal so later calls skip it.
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

			if (chartView != null)
			{
				chartView.Dispose();
				chartView = null;
			}
		}

		private void InitializeComponent()
		{
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ribbon1 = new DrareNo.Ribbon();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 49);
			this.panel2.Margin = new System.Windows.Forms.Padding(4);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(405, 443);
			this.panel2.TabIndex = 1;
			// 
			// panel1
			// 
			this.panel1.AutoScroll = true;
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(405, 49);
			this.panel1.Margin = new System.Windows.Forms.Padding(4);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(128, 443);
			this.panel1.TabIndex = 0;
			// 
			// ribbon1
			// 
			this.ribbon1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ribbon1.Dock = System.Windows.Forms.DockStyle.Top;
			this.ribbon1.Location = new System.Drawing.Point(0, 0);
			this.ribbon1.Margin = new System.Windows.Forms.Padding(5);
			this.ribbon1.Name = "ribbon1";
			this.ribbon1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.ribbon1.Size = new System.Drawing.Size(533, 49);
			this.ribbon1.TabIndex = 2;
			this.ribbon1.Visible = false;
			// 
			// ChartPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.ribbon1);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "ChartPanel";
			this.Size = new System.Drawing.Size(533, 492);
			this.ResumeLayout(false);

		}
	}
}
