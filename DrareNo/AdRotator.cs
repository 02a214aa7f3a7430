/*
 * A control that paints a background image and cycles through a list of images, each drawn inset
 * over a dark overlay, beside a vertical column of dots that marks the current one. `imageIndex`
 * is shared state that the timer, the mouse handlers and `OnPaint` all use. The timer advances the
 * index, and hovering over a dot selects that image and pauses rotation. Resizing rebuilds the dot
 * rectangles and the inset margin, so no dots exist until the first size change. Clicking a dot
 * opens a URL looked up through `BrandManager`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DrareNo {
    public class AdRotator : System.Windows.Forms.Control {
        private const Boolean DEBUG = false;

        //contants
        private const Double THUMBNAIL_RATIO = 0.8;
        private const Int32 SHADOW_ALPHA = 200;
        private const Int32 SHADOW_OFFSET = 2;
        private const Int32 ROTATION_DELAY_MS = 3000;

        //private fields
        private readonly Image mainImage;
        /// <summary>
        /// Images to rotate through; null is tolerated by the paint, resize, mouse and tick
        /// handlers.
        /// </summary>
        private readonly List<Image> imageList;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Dot rectangles, one per image in list order, so a dot's position doubles as its image
        /// index.
        /// </summary>
        private readonly List<Rectangle> dotList = new List<Rectangle>();
        private Color inactiveRotatorColor = Color.Black;
        private Color activeRotatorColor = Color.White;
        private Single penWidth = 3.0f;
        /// <summary>
        /// Inset, in pixels, on every side of the displayed image, computed in the resize handler.
        /// </summary>
        private Int32 thumbnailMargin = 0;
        /// <summary>
        /// Index of the image shown; -1 means only the background is shown.
        /// </summary>
        private Int32 imageIndex = -1;
        private System.ComponentModel.IContainer components = null;

        public AdRotator(Image i, List<Image> list) {
            this.mainImage = i;
            this.imageList = list;
            // Must run before `StartTimer`, since it creates `timer1`.
            InitializeComponent();
            this.DoubleBuffered = true;
            this.Disposed += AdRotator_Disposed;
            StartTimer();
        }

        private void AdRotator_Disposed(object sender, System.EventArgs e) {
            timer1.Dispose();
        }

        protected override void OnPaint(PaintEventArgs pe) {
            Graphics g = pe.Graphics;
            // Any index outside the list, including -1, selects the inactive color and skips the
            // inset image.
            Boolean imageIndexOk = imageList != null && imageIndex >= 0 && imageIndex < imageList.Count;
            Color c = imageIndexOk ? activeRotatorColor : inactiveRotatorColor;
            g.DrawImage(mainImage, ClientRectangle);
            using (Pen p = new Pen(c, penWidth)) {
                //If we have an image for the current index, draw it and its border
                if (imageIndexOk) {
                    Image i = imageList[imageIndex];
                    Rectangle r = new Rectangle(ClientRectangle.X + thumbnailMargin, ClientRectangle.Y + thumbnailMargin, ClientRectangle.Width - 2 * thumbnailMargin, ClientRectangle.Height - 2 * thumbnailMargin);
                    
                    //draw shadow first
                    using (Brush b = new SolidBrush(Color.FromArgb(SHADOW_ALPHA,Color.Black))){
                        // The translucent black covers the whole control, darkening the background
                        // around the inset image.
                        g.FillRectangle(b, ClientRectangle);
                    }

                    //then draw image
                    g.DrawImage(i, r);
                    g.DrawRectangle(p, r);
                }

                //Draw dot legend
                SmoothingMode oldSmoothingMode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.HighQuality;
                for (int i = 0; i < dotList.Count; i++) {
                    Rectangle r = dotList[i];
                    // The fill ellipse is shrunk by one pen width on each side, so a 25-pixel dot
                    // with a 3-pixel pen gets a 19-pixel fill offset by 3.
                    Rectangle r2 = new Rectangle(r.Location, r.Size);
                    r2.X += (Int32)(1 * p.Width);
                    r2.Y += (Int32)(1 * p.Width);
                    r2.Width -= (Int32)(2 * p.Width);
                    r2.Height -= (Int32)(2 * p.Width);
                    if (i == imageIndex) {
                        using (Brush b = new SolidBrush(c)) {
                            g.FillEllipse(b, r2);
                        }
                    }
                    g.DrawEllipse(p, r);  //draw rect on top of fill rect since it is sometimes larger
                }
                g.SmoothingMode = oldSmoothingMode;
            }
            base.OnPaint(pe);
        }

        /// <summary>
        /// Example with three images, height 200 and width 400: the increment is 180/4 = 45, and
        /// dots sit at Y = 42, 87 and 132. The margin is min(40, 20) = 20, which is then raised to
        /// the legend width of 45.
        /// </summary>
        private void AdRotator_SizeChanged(object sender, EventArgs e) {
            dotList.Clear();
            if (imageList != null && imageList.Count > 0) {
                Double dotSize = 25;
                Double dotMargin = 10;
                Double legendHeight = Height - 2 * dotMargin;
                // Dividing by one more than the count leaves half a block above the first dot and
                // below the last.
                Double legendIncrement = legendHeight / (imageList.Count + 1); //add an extra block to account for margins
                
                //ensure dots adhere to boundaries
                if (dotSize > legendIncrement) {
                    dotSize = legendIncrement;
                }

                //build dot legend
                for (Int32 i = 1; i <= imageList.Count; i++) {
                    Rectangle r = new Rectangle();
                    r.X = (Int32)dotMargin;
                    r.Y = (Int32)(dotMargin + (i * legendIncrement) - (dotSize / 2.0));
                    r.Width = (Int32)dotSize;
                    r.Height = (Int32)dotSize;
                    dotList.Add(r);
                }

                //calculate margin for displayed image
                Double widthMargin = (1.0 - THUMBNAIL_RATIO) * (Double)Width / 2.0;
                Double heightMargin = (1.0 - THUMBNAIL_RATIO) * (Double)Height / 2.0;
                // The smaller margin is used, so the image keeps at least 80% of the shorter side.
                thumbnailMargin = (Int32)Math.Min(widthMargin, heightMargin);

                //ensure thumbnail doesn't overlap legend
                Int32 maxLegendWidth = (Int32)(dotSize + 2 * dotMargin);
                // Raising the margin to the legend width keeps the inset image to the right of the
                // dots.
                if (thumbnailMargin < maxLegendWidth) {
                    thumbnailMargin = maxLegendWidth;
                }
            }
            this.Invalidate();
        }

        private void AdRotator_MouseMove(object sender, MouseEventArgs e) {
            // Rotation pauses while the pointer is anywhere over the control and resumes only when
            // it is not on a dot.
            timer1.Stop();
            if (imageList != null && imageList.Count > 0) {
                Int32 newImageIndex = -1;
                //find the dot under the mouse
                for (Int32 i = 0; i < dotList.Count; i++) {
                    if (dotList[i].Contains(e.Location)) {
                        newImageIndex = i;
                        break;  //we know the selection now so no need to keep searching
                    }
                }
                if (newImageIndex == -1) {
                    timer1.Start();
                }
                // Leaving a dot resets the index to -1 only if the cursor is still the hand, so
                // ordinary movement off the dots doesn't interrupt timed rotation.
                if (newImageIndex != imageIndex && (newImageIndex != -1 || this.Cursor == Cursors.Hand)) {
                    imageIndex = newImageIndex;
                    if (imageIndex == -1) {
                        this.Cursor = Cursors.Default;
                    }
                    else {
                        this.Cursor = Cursors.Hand;
                    }
                    this.Invalidate();
                }
            }
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e) {
            while (!e.Cancel) {
                Thread.Sleep(ROTATION_DELAY_MS);
                if (e.Cancel) return;

                imageIndex++;
                if (imageIndex >= imageList.Count) {
                    imageIndex = 0;
                }
                this.Invalidate();
            }
        }
        
        /// <summary>
        /// Cycles -1, 0, 1 … Count-1, then back to -1. With three images, index 2 becomes 3, which
        /// wraps to -1, giving one background-only frame per cycle.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e) {
            if (imageList != null) {
                imageIndex++;
                if (imageIndex >= imageList.Count) {
                    imageIndex = -1;
                }
                this.Invalidate();
                timer1.Start();
            }
        }

        public void StartTimer() {
            if (!timer1.Enabled) {
                timer1.Enabled = true;
            }
        }

        public void StopTimer() {
            if (timer1.Enabled) {
                timer1.Enabled = false;
            }
        }

        private void AdRotator_Click(object sender, EventArgs e) {
            // The cast relies on the `Click` event arguments being `MouseEventArgs` so that the
            // pointer location is available.
            MouseEventArgs me = (MouseEventArgs)e;
            foreach (Rectangle r in this.dotList) {
                if (r.Contains(me.Location)) {
                    string url = BrandManager.GetString("GLOBAL_WEBSITE_URL");
                    SystemToolkit.Open(url);
                }
            }
        }

        /// <summary>
        /// Setting either color repaints at once, since the color is chosen in `OnPaint`.
        /// </summary>
        public Color InactiveColor {
            get { return inactiveRotatorColor; }
            set {
                inactiveRotatorColor = value; 
                this.Invalidate();
            }
        }

        public Color ActiveColor {
            get { return activeRotatorColor; }
            set {
                activeRotatorColor = value; 
                this.Invalidate();
            }
        }

        protected override void Dispose(bool disposing) {
            // `timer1` was created inside `components`, so disposing the container also disposes
            // the timer.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the tick, mouse-move, click and size handlers to this control; the timer ticks
        /// every 5000 ms.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            this.timer1.Interval = 5000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AdRotator_MouseMove);
            this.Click += new System.EventHandler(this.AdRotator_Click);
            this.SizeChanged += new System.EventHandler(this.AdRotator_SizeChanged);
            this.ResumeLayout(false);
        }
    }
}
