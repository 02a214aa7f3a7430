/*
 * Edits a chart's points in a grid and keeps the grid and a ChartData in step both ways. Setting
 * Chart copies the points into rows through FromChartToGrid and listens to ChartDataChanged, so a
 * later change to the chart rewrites the grid. Grid edits flow the other way: validated cells
 * update or add points, and delete clicks and removed rows remove points. After each of these, the
 * control raises its own Added, Modified or Removed event. Import and export read and write
 * semicolon-separated text, and import goes through the same cell handlers as typing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;

namespace DrareNo.SETLINE2.Chart
{
	public class ChartDataGridView : UserControl
	{
		public event EventHandler ChartPointModified;
		public event EventHandler ChartPointAdded;
		public event EventHandler ChartPointRemoved;
		public event EventHandler BeforeImport;
		public event EventHandler AfterImport;
		/// <summary>
		/// Raised at the end of every CellValueChanged whose row and column are non-negative, with
		/// the grid's own sender and arguments.
		/// </summary>
		public event DataGridViewCellEventHandler ValidateCellContent;

		/// <summary>
		/// Starts with an empty ChartData, so Chart is never null unless a caller sets it to null.
		/// </summary>
		public ChartDataGridView()
			: this(new ChartData())
		{}

		private ChartData chartData = null;
		/// <summary>
		/// Default Y for a point created by typing X into the new row. NewPointDefaultX plays the
		/// same part when Y is typed first.
		/// </summary>
		private decimal newPointDefaultX = 0;
		private decimal newPointDefaultY = 0;
		/// <summary>
		/// Index of the delete button column, set to 2 in InitializeGridView. A click on a button
		/// in this column removes its row.
		/// </summary>
		private int selectedColumnIndex;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
		private System.Windows.Forms.DataGridViewButtonColumn Column3;
		private System.Windows.Forms.ToolStripButton importToolStripButton;
		private System.Windows.Forms.ToolStripButton exportToolStripButton;
		private System.Windows.Forms.ToolStrip toolStrip1;

		/// <summary>
		/// InitializeComponent must run first, since it creates dataGridView1. InitializeGridView
		/// hooks the grid's events and the Chart setter fills its rows.
		/// </summary>
		private ChartDataGridView(ChartData cd)
		{
			InitializeComponent();
			InitializeGridView();
			Chart = cd;
			Disposed += new EventHandler(ChartDataGridView_Disposed);
		}

		/// <summary>
		/// Drops every subscriber and unhooks from ChartData, so a ChartData that outlives the
		/// control no longer holds or refreshes it.
		/// </summary>
		private void ChartDataGridView_Disposed(object sender, EventArgs e)
		{
			ChartPointModified = null;
			ChartPointAdded = null;
			ChartPointRemoved = null;
			BeforeImport = null;
			AfterImport = null;
			UnregisterEvents();
		}

		public ToolStrip ToolStrip
		{
			get
			{
				return toolStrip1;
			}
		}

		/// <summary>
		/// Unhooks from the old ChartData before replacing it, so only the current one refreshes
		/// the grid. A null value leaves the rows as they are and registers nothing.
		/// </summary>
		public ChartData Chart
		{
			get
			{
				return chartData;
			}
			set
			{
				UnregisterEvents();
				chartData = value;
				FromChartToGrid();
				RegisterEvents();
			}
		}

		/// <summary>
		/// Reads and writes the column Name, which ExportTo writes as the header of the file.
		/// </summary>
		public string XTitle
		{
			get
			{
				return dataGridView1.Columns[0].Name;
			}
			set
			{
				dataGridView1.Columns[0].Name = value;
			}
		}
		public string YTitle
		{
			get
			{
				return dataGridView1.Columns[1].Name;
			}
			set
			{
				dataGridView1.Columns[1].Name = value;
			}
		}

		private void UnregisterEvents()
		{
			if (chartData != null)
			{
				chartData.ChartDataChanged -= new EventHandler(chartData_ChartDataChanged);
			}
		}

		private void RegisterEvents()
		{
			if (chartData != null)
			{
				chartData.ChartDataChanged += new EventHandler(chartData_ChartDataChanged);
			}
		}

		/// <summary>
		/// Any change to the chart rewrites the whole grid from its points.
		/// </summary>
		void chartData_ChartDataChanged(object sender, EventArgs e)
		{
			FromChartToGrid();
		}

		private void InitializeGridView()
		{
			this.selectedColumnIndex = 2;
			EnableEvents();
		}

		/// <summary>
		/// Paired with DisableEvents, which removes the same five handlers.
		/// </summary>
		private void EnableEvents()
		{
			dataGridView1.CellValidating += new DataGridViewCellValidatingEventHandler(dataGridView1_CellValidating);
			dataGridView1.CellValueChanged += new DataGridViewCellEventHandler(dataGridView1_CellValueChanged);
			dataGridView1.CurrentCellDirtyStateChanged += new EventHandler(dataGridView1_CurrentCellDirtyStateChanged);
			dataGridView1.RowsRemoved += new DataGridViewRowsRemovedEventHandler(dataGridView1_RowsRemoved);
			dataGridView1.CellContentClick += new DataGridViewCellEventHandler(dataGridView1_CellContentClick);
		}

		/// <summary>
		/// Header clicks have RowIndex -1, and the new row holds no point, so both are skipped.
		/// RemoveAt raises RowsRemoved, which removes the matching point from the chart.
		/// </summary>
		private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex == selectedColumnIndex)
			{
				if (e.RowIndex >= 0)
				{
					if (e.RowIndex != dataGridView1.NewRowIndex)
					{
						dataGridView1.Rows.RemoveAt(e.RowIndex);
					}
				}
			}
		}

		private void DisableEvents()
		{
			dataGridView1.CellValidating -= new DataGridViewCellValidatingEventHandler(dataGridView1_CellValidating);
			dataGridView1.CellValueChanged -= new DataGridViewCellEventHandler(dataGridView1_CellValueChanged);
			dataGridView1.CurrentCellDirtyStateChanged -= new EventHandler(dataGridView1_CurrentCellDirtyStateChanged);
			dataGridView1.RowsRemoved -= new DataGridViewRowsRemovedEventHandler(dataGridView1_RowsRemoved);
			dataGridView1.CellContentClick -= new DataGridViewCellEventHandler(dataGridView1_CellContentClick);
		}

		/// <summary>
		/// Clears the row's error text as soon as its cell is edited again. A checkbox cell is
		/// committed at once, so its change fires without leaving the cell.
		/// </summary>
		private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			int index = dataGridView1.CurrentCell.RowIndex;
			dataGridView1.Rows[index].ErrorText = null;
			if (dataGridView1.CurrentCell is DataGridViewCheckBoxCell)
			{
				dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}
		}

		/// <summary>
		/// Row i holds point i, so the same index range is removed from the chart. If RemovePoints
		/// throws ArgumentException, the exception is dropped and no event is raised. The removal
		/// event has a null sender.
		/// </summary>
		private void dataGridView1_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
		{
			try
			{
				chartData.RemovePoints(e.RowIndex, e.RowCount);
				OnChartPointRemoved(null);				
			}
			catch(ArgumentException)
			{ 
			}
		}

		/// <summary>
		/// Row index equal to PointsCount means the row just past the last point. For example, with
		/// 3 points in rows 0 to 2, typing into row 3 creates a point from the typed value and the
		/// default for the other coordinate.
		/// </summary>
		private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex < 0)
			{
				return;
			}
			if (e.RowIndex < 0)
			{
				return;
			}

				if (e.RowIndex == chartData.PointsCount)
				{
					ChartPoint p = null;
					if(e.ColumnIndex == 0)
					{
						string text = (string)dataGridView1[e.ColumnIndex,e.RowIndex].FormattedValue;
						decimal nW = ParseCell(text);
						p = new ChartPoint(nW, NewPointDefaultY);
					}
					else if(e.ColumnIndex == 1)
					{
						string text = (string)dataGridView1[e.ColumnIndex,e.RowIndex].FormattedValue;
						decimal nP = ParseCell(text);
						p = new ChartPoint(NewPointDefaultX, nP);
					}

					if (p != null)
					{
						try
						{
							// Insert the new point at the good place
							int insertedIndex = chartData.AddPoint(p);

							// Notify that a point was added
							OnChartPointAdded(p);

							// Move the selection to the next row
							DataGridViewCell cell = dataGridView1[e.ColumnIndex, insertedIndex];
							// AddPoint may have sorted the point to another index. The current
							// cell moves there only after this handler returns, and any failure to
							// move it is ignored.
							dataGridView1.BeginInvoke(
								(MethodInvoker)delegate() 
								{
									try
									{
										dataGridView1.CurrentCell = cell;
									}catch{}
								});
						}
						catch (ArgumentException)
						{
							// Remove the modified value
							dataGridView1.Rows.RemoveAt(e.RowIndex);
						}
					}
				}
				else
				{
					// Existing row: the point is changed in place, then the chart is told it was
					// updated. That raises ChartDataChanged, which rewrites the grid.
					if (e.ColumnIndex == 0)
					{
						string text = (string)dataGridView1[e.ColumnIndex,e.RowIndex].FormattedValue;
						decimal x = ParseCell(text);
						chartData.Points[e.RowIndex].X = x;
					}
					else if (e.ColumnIndex == 1)
					{
						string text = (string)dataGridView1[e.ColumnIndex,e.RowIndex].FormattedValue;
						decimal y = ParseCell(text);
						chartData.Points[e.RowIndex].Y = y;
					}

					chartData.OnChartPointUpdated(e.RowIndex);
					OnChartPointModified(chartData.Points[e.RowIndex]);
				}

			if (ValidateCellContent != null)
			{
				ValidateCellContent(sender, e);
			}
		}

		/// <summary>
		/// Tries the current culture first, without group separators, then the invariant culture.
		/// Under a comma-decimal culture, "1,5" parses on the first try and "1.5" parses on the
		/// second. Errors other than FormatException propagate.
		/// </summary>
		public static decimal Parse(string s)
		{
			try
			{
				return decimal.Parse(s, NumberStyles.Number & ~NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
			}
			catch (FormatException)
			{
				return decimal.Parse(s, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// An empty cell counts as 0; any other text is read by Parse.
		/// </summary>
		static decimal ParseCell(string text)
		{
			return string.IsNullOrEmpty(text) ? 0 : Parse(text);
		}

		/// <summary>
		/// A rejected value cancels validation, so the cell stays in edit mode, and the message is
		/// shown on the row.
		/// </summary>
		private void dataGridView1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
            string errorText;
            if (!ValidateCellFormatting(e.ColumnIndex, e.RowIndex, (string)e.FormattedValue, out errorText))
            {
                dataGridView1.Rows[e.RowIndex].ErrorText = errorText;
                e.Cancel = true;
            }
		}

        /// <summary>
        /// Only columns 0 and 1 are checked. A duplicate is looked for only in the column the chart
        /// sorts by. A row matching its own value passes. The new row skips the duplicate check,
        /// and its value then goes through AddPoint, whose ArgumentException removes the row.
        /// </summary>
        private bool ValidateCellFormatting(int columnIndex, int rowIndex, string valueAsString, out string errorText)
        {
            errorText = null;
            if (columnIndex != 0 && columnIndex != 1)
            {
                return true;
            }
            decimal newValue;
            try
            {
                newValue = ParseCell(valueAsString);
            }
            catch
            {
                 decimal ep = new decimal(12, 0, 0, true, (byte)1);
                    // The message gets the rejected text and a fixed decimal formatted with the
                    // current culture.
                    errorText = string.Format(TRANSLATIONS.Trad.GetString("MATH_NOT_A_DECIMAL_VALUE"), valueAsString, ep.ToString());
                    return false;
            }

            if (columnIndex == 0 && chartData.SortColumn == ChartData.SortingColumn.X)
            {
                int foundIndex = chartData.PointExistsWithSameX(newValue);
                if (foundIndex != -1 && foundIndex != rowIndex && rowIndex != dataGridView1.NewRowIndex)
                {
                    errorText = TRANSLATIONS.Trad.GetString("MATH_X_ALREADY_DEFINED");
                    return false;
                }
            }
            else if (columnIndex == 1 && chartData.SortColumn == ChartData.SortingColumn.Y)
            {
                int foundIndex = chartData.PointExistsWithSameY(newValue);
                if (foundIndex != -1 && foundIndex != rowIndex && rowIndex != dataGridView1.NewRowIndex)
                {
                    errorText = TRANSLATIONS.Trad.GetString("MATH_X_ALREADY_DEFINED");
                    return false;
                }
            }

            return true;
        }

		/// <summary>
		/// Can be reached from another thread through ChartDataChanged. In that case the rewrite is
		/// queued on the grid's thread and runs later, not before this call returns.
		/// </summary>
		public void FromChartToGrid()
		{
			if (dataGridView1.InvokeRequired)
			{
				dataGridView1.BeginInvoke(
					(MethodInvoker) delegate() 
					{
						FromChartToGrid_delegate();
					});
			}
			else
			{
				FromChartToGrid_delegate();
			}
		}

		/// <summary>
		/// Reuses existing rows and writes only the values that differ. It appends rows for extra
		/// points and removes surplus rows, keeping the new row. For example, 4 point rows plus the
		/// new row and a 2-point chart: rows 2 and 3 are removed, and each removal raises
		/// RowsRemoved. The sort column is displayed first.
		/// </summary>
		private void FromChartToGrid_delegate()
		{
			if(chartData != null)
			{
				int index = 0;
				foreach(ChartPoint p in chartData.Points)
				{
					if (index < dataGridView1.RowCount && index != dataGridView1.NewRowIndex)
					{
						// Mono raises CellValueChanged on every set (.NET only on a change), which
						// loops back here through OnChartPointUpdated: only changed values are set.
						if (!p.X.Equals(dataGridView1[0,index].Value))
							dataGridView1[0,index].Value = p.X;
						if (!p.Y.Equals(dataGridView1[1,index].Value))
							dataGridView1[1,index].Value = p.Y;
					}
					else
					{
						object [] vals = {p.X, p.Y};
						dataGridView1.Rows.Add(vals);
					}
					// Row headers show 1-based point numbers.
					dataGridView1.Rows[index].HeaderCell.Value = (index + 1).ToString();
					index ++;
				}
				while (dataGridView1.RowCount-1 > index)
				{
					dataGridView1.Rows.RemoveAt(index);
				}
				switch(chartData.SortColumn)
				{
					case ChartData.SortingColumn.Y:
						dataGridView1.Columns[1].DisplayIndex = 0;
						dataGridView1.Columns[0].DisplayIndex = 1;
						break;
					case ChartData.SortingColumn.X:
					default:
						dataGridView1.Columns[0].DisplayIndex = 0;
						dataGridView1.Columns[1].DisplayIndex = 1;
						break;
				}
			}
		}

		/// <summary>
		/// These three raise their event with the point as sender. The removal event receives null.
		/// </summary>
		private void OnChartPointModified(ChartPoint p)
		{
			if (ChartPointModified != null)
			{
				ChartPointModified(p, EventArgs.Empty);
			}
		}

		private void OnChartPointAdded(ChartPoint p)
		{
			if (ChartPointAdded != null)
			{
				ChartPointAdded(p, EventArgs.Empty);
			}
		}

		private void OnChartPointRemoved(ChartPoint p)
		{
			if (ChartPointRemoved != null)
			{
				ChartPointRemoved(p, EventArgs.Empty);
			}
		}

		/// <summary>
		/// EndEdit commits a pending cell edit before the points are replaced. Import errors are
		/// shown in a message box, not thrown.
		/// </summary>
		private void importToolStripButton_Click(object sender, EventArgs e)
		{
			dataGridView1.EndEdit();
			using(OpenFileDialog openDialog = new OpenFileDialog())
			{
				openDialog.Filter = "Chart data file (*.csv)|*.csv|All files (*.*)|*.*";
				DialogResult openDialogResult = openDialog.ShowDialog();
				if(openDialogResult == DialogResult.OK)
				{
					using (Stream input = openDialog.OpenFile())
					{
						try
						{
							ImportFrom(input);
						}
						catch(Exception ex)
						{
							MessageBox.Show(ex.Message, TRANSLATIONS.Trad.GetString("APP_IMPORT_ERROR"));
						}
						finally
						{
							input.Close();
						}
					}
				}
			}
		}

		/// <summary>
		/// Unlike import, errors here are not caught and reach the caller.
		/// </summary>
		private void exportToolStripButton_Click(object sender, EventArgs e)
		{
			dataGridView1.EndEdit();
			using(SaveFileDialog saveDialog = new SaveFileDialog())
			{
				saveDialog.Filter = "Chart data file (*.csv)|*.csv|All files (*.*)|*.*";
				DialogResult saveDialogResult = saveDialog.ShowDialog();
				if(saveDialogResult == DialogResult.OK)
				{
					using(Stream output = saveDialog.OpenFile())
					{
						try
						{
							ExportTo(output);
						}
						finally
						{
							output.Close();
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the column names, then one "x; y;" line per row in invariant culture; for
		/// example, the point (1.5, 2) becomes "1.5; 2;". Every row except the new row must hold
		/// decimal values. Closing the writer also closes the stream.
		/// </summary>
		public void ExportTo(Stream output)
		{
			using(StreamWriter writer = new StreamWriter(output))
			{
				try
				{
					string header = string.Format("{0}; {1};",
						dataGridView1.Columns[0].Name,
						dataGridView1.Columns[1].Name);
					writer.WriteLine(header);
					for (int i = 0; i < dataGridView1.RowCount; i++)
					{
						if (!dataGridView1.Rows[i].IsNewRow)
						{
							decimal X = (decimal)dataGridView1[0, i].Value;
							decimal Y = (decimal)dataGridView1[1, i].Value;
							string line = string.Format("{0}; {1};", 
								X.ToString(System.Globalization.CultureInfo.InvariantCulture),
								Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
							writer.WriteLine(line);
						}
					}
				}
				finally
				{
					writer.Close();
				}
			}
		}

		/// <summary>
		/// Lines are split on ';' and the first two fields are parsed in invariant culture. A
		/// FormatException is skipped until the first point is imported, so any unparseable lines
		/// before it count as headers. After that, a bad line stops the import and the points
		/// already added are kept. A line without ';' throws IndexOutOfRangeException, which is not
		/// caught.
		/// </summary>
		public void ImportFrom(Stream input)
		{
			char [] separators = { ';' };
			using(StreamReader reader = new StreamReader(input))
			{
				try
				{
					if (BeforeImport != null)
					{
						BeforeImport(this, EventArgs.Empty);
					}
					string line;
					List<decimal> Xs = new List<decimal>();
					int rowIndex = 0;
					// The chart is cleared first, and the grid follows through ChartDataChanged.
					// Clearing the grid instead counts its new row too, which the chart refuses.
					chartData.RemoveAllPoints();
					while((line = reader.ReadLine()) != null)
					{
						string [] textValues = line.Split(separators);
						try
						{
							decimal nW = decimal.Parse(textValues[0], CultureInfo.InvariantCulture);
							decimal nP = decimal.Parse(textValues[1], CultureInfo.InvariantCulture);
							// When the counter reaches the new row, a blank row is added. Setting
							// X on the row then reaches CellValueChanged with row == PointsCount,
							// which adds a point with the default Y.
							if (rowIndex == dataGridView1.NewRowIndex)
							{
								dataGridView1.Rows.Add();
							}
							ChartPoint[] before = chartData.Points;
							dataGridView1[0, rowIndex].Value = nW;
							// Setting X sorts the new point in among the others: Y and the check
							// go to the row it landed on, the first whose point is not the old one.
							ChartPoint[] after = chartData.Points;
							int pointIndex = 0;
							// The first index where the arrays differ is where the new point
							// landed. For example, with before [1, 3] and X = 2, after is [1, 2,
							// 3] and the index stops at 1. A point sorted last leaves the index at
							// before.Length.
							while (pointIndex < before.Length && after[pointIndex] == before[pointIndex])
							{
								pointIndex++;
							}
							// This row now holds an existing point, so Y goes through the update
							// path.
							dataGridView1[1, pointIndex].Value = nP;

                            // validate with validating cells methods
                            string errorText;
                            // The point's own row passes the check, so only another point with the
                            // same X fails. Removing the row also removes its point through
                            // RowsRemoved.
                            if (!ValidateCellFormatting(0, pointIndex, textValues[0], out errorText))
                            {
                                dataGridView1.Rows.RemoveAt(pointIndex);
                                throw new FormatException(errorText);
                            }

							rowIndex++;
						}
						catch (FormatException)
						{
							if (rowIndex > 0)
							{
								// not the first line
								throw;
							}
						}
					}
				}
				finally
				{
					// AfterImport is raised even when the import fails.
					reader.Close();
					if (AfterImport != null)
					{
						AfterImport(this, EventArgs.Empty);
					}
				}
			}
		}


		/// <summary>
		/// The grid's new row is not counted. This expects at least one row, since an empty grid
		/// would index row -1.
		/// </summary>
		public int PointsCount
		{
			get
			{
				int nbPts = dataGridView1.RowCount;
				if (dataGridView1.Rows[nbPts-1].IsNewRow)
				{
					--nbPts;
				}
				return nbPts;
			}
		}

		/// <summary>
		/// Both getters read the grid cell, which must hold a decimal.
		/// </summary>
		public decimal GetX(int index)
		{
			return (decimal)dataGridView1[0, index].Value;
		}

		public decimal GetY(int index)
		{
			return (decimal)dataGridView1[1,index].Value;
		}

		public DataGridView DataGridView
		{
			get
			{
				return dataGridView1;
			}
		}

		public decimal NewPointDefaultY
		{
			get
			{
				return this.newPointDefaultY;
			}
			set
			{
				this.newPointDefaultY = value;
			}
		}

		public decimal NewPointDefaultX
		{
			get
			{
				return this.newPointDefaultX;
			}
			set
			{
				this.newPointDefaultX = value;
			}
		}

		public int SelectedColumnIndex
		{
			get
			{
				return this.selectedColumnIndex;
			}
		}

		/// <summary>
		/// Invoke blocks until the row is added, unlike FromChartToGrid's queued call.
		/// </summary>
		public void AddRow(decimal x)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(
					(MethodInvoker) delegate()
					{
						_AddRow(x);
					});
			}
			else
			{
				_AddRow(x);
			}
		}

		/// <summary>
		/// Setting X raises CellValueChanged. When grid and chart are in step, the added row equals
		/// PointsCount, so a point is created with NewPointDefaultY.
		/// </summary>
		private void _AddRow(decimal x)
		{
			int i = this.dataGridView1.Rows.Add();
			this.dataGridView1[0, i].Value = x;
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Mono's DataGridView removes its rows while disposing: unhook first, so that
                // does not remove the chart's points.
                DisableEvents();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Subscribers are released after base disposal. ValidateCellContent is cleared only
            // here.
            base.Dispose(disposing);

            ChartPointModified = null;
            ChartPointAdded = null;
            ChartPointRemoved = null;
            ValidateCellContent = null;
        }

		/// <summary>
		/// The order of AddRange fixes the column indexes 0, 1 and 2 that the handlers rely on.
		/// Column3 shows its Text on every row's button.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartDataGridView));
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column3 = new System.Windows.Forms.DataGridViewButtonColumn();
			this.importToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.exportToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToResizeRows = false;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3});
			resources.ApplyResources(this.dataGridView1, "dataGridView1");
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			// 
			// Column1
			// 
			this.Column1.Name = "Column1";
			this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// Column2
			// 
			this.Column2.Name = "Column2";
			this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// Column3
			// 
			resources.ApplyResources(this.Column3, "Column3");
			this.Column3.Name = "Column3";
			this.Column3.Text = "Suppr.";
			this.Column3.UseColumnTextForButtonValue = true;
			// 
			// importToolStripButton
			// 
			this.importToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.importToolStripButton, "importToolStripButton");
			this.importToolStripButton.Name = "importToolStripButton";
			this.importToolStripButton.Click += new System.EventHandler(this.importToolStripButton_Click);
			// 
			// exportToolStripButton
			// 
			this.exportToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.exportToolStripButton, "exportToolStripButton");
			this.exportToolStripButton.Name = "exportToolStripButton";
			this.exportToolStripButton.Click += new System.EventHandler(this.exportToolStripButton_Click);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importToolStripButton,
            this.exportToolStripButton});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			// 
			// ChartDataGridView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dataGridView1);
			this.Controls.Add(this.toolStrip1);
			this.Name = "ChartDataGridView";
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
