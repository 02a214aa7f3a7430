/*
 * xUnit tests for the chart library's WinForms controls. Most build a small sine or hand-made
 * series, add it to a chart control, and check what can be observed: drawn pixels, the screen
 * positions of icons and tooltips, grid cells and CSV round trips, font fitting, and
 * perpendicular-foot geometry. Some tests simulate the mouse through a subclass that exposes the
 * protected mouse-move handler. Others show a form and pump messages first, so the controls are
 * laid out before they are drawn to a bitmap.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrareNo;
using DrareNo.SETLINE2.Chart;
using Xunit;
using System.Globalization;
using System.Threading;

namespace IxlogUlcos.Tests
{
    public class ChartTests
    {
        /// <summary>
        /// The subclass makes OnMouseMove callable, so a test can hover at exact screen coordinates
        /// without real input, using no button, zero clicks and no wheel delta.
        /// </summary>
        class HoverChart : ChartControl
        {
            public void Hover(int x, int y) => OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
        }

        /// <summary>
        /// Builds 51 points, x = 0..50, with y = sin(x / 5) * 10, so y stays within -10..10; for
        /// example x = 5 gives sin(1) * 10, about 8.41.
        /// </summary>
        static ChartData Sine()
        {
            var data = new ChartData { Name = "sine" };
            for (int i = 0; i <= 50; i++)
                data.AddPoint(i, (decimal)Math.Sin(i / 5.0) * 10);
            return data;
        }

        [Fact]
        public void ChartViewDrawsSeriesAxesBandsSlidersAndZoomOnEveryFillMethod()
        {
            // The bitmap matches the form's client size, so the docked view drawn at its own size
            // fits inside it.
            using (var form = new Form { ClientSize = new Size(640, 400) })
            using (var view = new ChartView { Dock = DockStyle.Fill, Title = "Trend", XTitle = "t", YTitle = "v" })
            using (var bmp = new Bitmap(640, 400))
            {
                form.Controls.Add(view);
                ChartControl cc = view.ChartControl;
                cc.Add(Sine());
                // The icon test shows that a slider built with true takes a Y position, so h1 and
                // h2 mark y = -5 and 5, and v1 and v2 mark x = 10 and 20; each pair bounds one
                // band.
                var h1 = new ChartSlider(true, -5); var h2 = new ChartSlider(true, 5);
                var v1 = new ChartSlider(false, 10); var v2 = new ChartSlider(false, 20);
                var hb = new ChartBand(h1, h2); var vb = new ChartBand(v1, v2) { Brush = Brushes.LightBlue };
                foreach (var s in new[] { h1, h2, v1, v2 }) cc.Add(s);
                cc.Add(hb); cc.Add(vb);
                view.Add(new ChartViewIcon(h1));
                // The form is shown and messages are pumped so the docked view is laid out with
                // real bounds before anything is drawn.
                form.Show();
                Application.DoEvents();
                // The chart control is drawn last, at its own bounds, so the pixel scan below
                // reads the chart's own rendering over that area.
                Action draw = () => {
                    view.DrawToBitmap(bmp, new Rectangle(Point.Empty, view.Size));
                    cc.DrawToBitmap(bmp, cc.Bounds);
                };
                // Both bands go through every FillMethods value, so each fill branch is drawn at
                // least once.
                foreach (ChartBand.FillMethods m in Enum.GetValues(typeof(ChartBand.FillMethods)))
                {
                    hb.FillMethod = vb.FillMethod = m;
                    draw();
                }
                // The view calls end with SetFullView, so the bitmap that is scanned shows the
                // whole series.
                cc.SetView(5, -8, 30, 8); draw();
                cc.SetXSlidingView(20); draw();
                cc.SetXFixedView(0.5m); draw();
                cc.SetFullView(); draw();
                // Only strongly blue pixels count (B > 200, R and G < 60). The LightBlue band,
                // with a red channel of 173, falls outside this test, so only the series line can
                // satisfy it.
                int bluePixels = 0;
                for (int x = cc.Left; x < cc.Right; x++)
                    for (int y = cc.Top; y < cc.Bottom; y++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        if (c.B > 200 && c.R < 60 && c.G < 60) bluePixels++;
                    }
                Assert.True(bluePixels > 200, "the series line is drawn");
            }
        }

        [Fact]
        public void MovingASliderMovesItsIconInTheView()
        {
            // This test needs no form: the view is sized directly, and it is asserted that the
            // icon follows the slider's position.
            using (var view = new ChartView { Size = new Size(400, 300) })
            {
                view.ChartControl.Add(Sine());
                var slider = new ChartSlider(true, 0);
                var icon = new ChartViewIcon(slider);
                view.Add(icon);
                // A larger Y value maps to a smaller screen y, so moving the slider from 0 to 8
                // must move the icon up.
                int top = icon.Top;
                slider.Position = 8;
                Assert.True(icon.Top < top);
                // The expected top is the Y axis screen position of 8, plus a fixed 30 pixels,
                // minus half the icon's height, so the icon is centred on the slider line.
                Assert.Equal(30 + view.YAxis1.ChartToScreen(8) - icon.HalfHeight, icon.Top);
            }
        }

        [Fact]
        public void HoverHighlightsThePointUnderTheMouseOnAChartSortedByY()
        {
            using (var cc = new HoverChart { Size = new Size(200, 200) })
            {
                // The X values 0, 10, 5, 2 are not in order while the series is sorted by Y, so
                // the hit test cannot rely on X order to find the point (10, 1).
                var data = new ChartData { SortColumn = ChartData.SortingColumn.Y };
                data.AddPoints(new decimal[] { 0, 10, 5, 2 }, new decimal[] { 0, 1, 2, 3 });
                cc.Add(data);
                // The tooltip text is expected to carry the X axis title, as in "x = 10".
                cc.XAxis.Title = "x";
                cc.Hover(cc.XAxis.ChartToScreen(10), cc.YAxis1.ChartToScreen(1));
                // Single also asserts that exactly one tooltip child exists.
                string text = cc.Controls.OfType<ChartTooltip>().Single().Text;
                Assert.Contains("x = 10", text);
            }
        }

        [Fact]
        public void GridShowsTheChartPointsAndItsCsvRoundTrips()
        {
            using (var form = new Form())
            {
                var grid = new ChartDataGridView { Chart = Sine() };
                var copy = new ChartDataGridView();
                form.Controls.AddRange(new Control[] { grid, copy });
                form.Show();
                ChartPoint[] points = grid.Chart.Points;
                // Each chart point is expected to match one grid row, with GetX and GetY reading
                // the same row index.
                Assert.Equal(points.Length, grid.PointsCount);
                for (int i = 0; i < points.Length; i++)
                    Assert.Equal(new[] { points[i].X, points[i].Y }, new[] { grid.GetX(i), grid.GetY(i) });
                Assert.Equal("Import", grid.ToolStrip.Items[0].Text);
                Assert.Equal(DockStyle.Fill, grid.DataGridView.Dock);

                // The export goes to memory. The import reads a fresh stream over its bytes, so
                // reading starts at position 0.
                var csv = new MemoryStream();
                grid.ExportTo(csv);
                copy.ImportFrom(new MemoryStream(csv.ToArray()));
                Assert.Equal(points, copy.Chart.Points);
                Assert.Equal(points.Length, copy.PointsCount);

                // Into a grid that holds points, X out of order in the file: the file's points replace
                // them, each Y with its own X.
                copy.ImportFrom(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("x;y\n3;30\n1;10\n2;20\n")));
                // The points are flattened to X, Y pairs, so the sequence shows both the X order
                // and the pairing.
                Assert.Equal(new[] { 1m, 10m, 2m, 20m, 3m, 30m }, copy.Chart.Points.SelectMany(p => new[] { p.X, p.Y }));
            }
        }

        [Fact]
        public void AppropriateFontIsTheLargestNewFontThatFitsTheBox()
        {
            // The 1x1 bitmap only supplies a Graphics object for measuring text.
            using (var bmp = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bmp))
            using (var baseFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold))
            {
                SizeF size;
                // The second call below shows that 5 is the size returned when no size fits. Here
                // the result must fit 200x40, while the same font one point larger must not.
                using (Font f = FontToolkit.AppropriateFont(g, 5, 100, new Size(200, 40), "Hello", baseFont, out size))
                using (var bigger = new Font(f.FontFamily, f.Size + 1, f.Style, f.Unit))
                {
                    // A new Font is expected, never the base font, and it keeps the base font's
                    // Bold style.
                    Assert.NotSame(baseFont, f);
                    Assert.Equal(FontStyle.Bold, f.Style);
                    Assert.True(size.Width <= 200 && size.Height <= 40);
                    SizeF over = g.MeasureString("Hello", bigger);
                    Assert.True(over.Width > 200 || over.Height > 40);
                }
                // A 2x2 box holds no text at any size, so the result falls back to 5.
                using (Font f = FontToolkit.AppropriateFont(g, 5, 100, new Size(2, 2), "Hello", baseFont, out size))
                    Assert.Equal(5, f.Size);
            }
        }

        [Fact]
        public void RemovingTheHoveredChartLeavesTheControlDrawable()
        {
            using (var form = new Form { ClientSize = new Size(300, 300) })
            using (var cc = new HoverChart { Dock = DockStyle.Fill })
            using (var bmp = new Bitmap(300, 300))
            {
                form.Controls.Add(cc);
                var low = new ChartData { Name = "low" };
                low.AddPoints(new decimal[] { 0, 10 }, new decimal[] { 0, 0 });
                var high = new ChartData { Name = "high" };
                high.AddPoints(new decimal[] { 0, 10 }, new decimal[] { 10, 10 });
                cc.Add(low); cc.Add(high);
                form.Show();
                Application.DoEvents();
                // Hovering at (10, 10) lands on the last point of the "high" series, which makes
                // the tooltip show.
                cc.Hover(cc.XAxis.ChartToScreen(10), cc.YAxis1.ChartToScreen(10));
                Assert.True(cc.Controls.OfType<ChartTooltip>().Single().Visible);
                // The series under the tooltip is removed. The control must stay alive, and the
                // next draw must hide the stale tooltip.
                cc.Remove(high);
                Assert.False(cc.IsDisposed);
                cc.DrawToBitmap(bmp, new Rectangle(Point.Empty, cc.Size));
                Assert.False(cc.Controls.OfType<ChartTooltip>().Single().Visible);
            }
        }

        [Fact]
        public void HitTestGivesTheFootOfThePerpendicularOnASlope()
        {
            // For the segment (0,0)-(2,2) and the point (0, 2), the projection parameter is (0*2 +
            // 2*2) / (2² + 2²) = 0.5. That gives the foot 0.5 * (2, 2) = (1, 1).
            ChartPoint foot = ChartData.TriangleHeightLocation(new ChartPoint(0, 0), new ChartPoint(2, 2), 0, 2);
            Assert.Equal(new[] { 1m, 1m }, new[] { foot.X, foot.Y });
        }

        [Fact]
        public void GridTakesAClearedCellAsZeroAndADotAsDecimalPointUnderACommaCulture()
        {
            // The thread culture is saved and restored in finally, so the de-DE setting cannot
            // reach later code on this thread.
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // Under de-DE the comma is the decimal separator, yet Parse must read both "1.5"
                // and "1,5" as 1.5.
                Assert.Equal(new[] { 1.5m, 1.5m }, new[] { ChartDataGridView.Parse("1.5"), ChartDataGridView.Parse("1,5") });
            }
            finally { Thread.CurrentThread.CurrentCulture = old; }
            using (var form = new Form())
            {
                var grid = new ChartDataGridView { Chart = Sine() };
                form.Controls.Add(grid);
                form.Show();
                // Column 1 holds Y, so clearing row 3 of that column must set the fourth point's Y
                // to zero.
                grid.DataGridView[1, 3].Value = null;
                Assert.Equal(0m, grid.Chart.Points[3].Y);
            }
        }
    }
}
