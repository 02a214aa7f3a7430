/*
 * Keeps a list of chart points in ascending order by X or Y, and derives a transformed copy,
 * cached bounds, a selection, drawing style and hit testing from it. Each mutator has a plain form
 * and a "Silently" form. The plain form calls OnChartDataChanged, which marks both bound caches
 * stale, rebuilds transformedPoints through currentTransform and raises ChartDataChanged. The
 * Silently forms skip that step so a caller can batch edits and raise the change once. Bound
 * getters recompute lazily on the first read after a change. Selection works on transformed points
 * and hit testing on original points.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace DrareNo.SETLINE2.Chart
{
	/// <summary>
	/// Signature for listeners that receive the sender and the index of an updated point.
	/// </summary>
	public delegate void ChartPointUpdatedListener(ChartData sender, int index);

	public class ChartData:IDisposable
	{
		public event EventHandler ChartDataChanged;
		public event EventHandler ChartStyleChanged;
		public event EventHandler ChartVisibleChanged;
		public event EventHandler ChartNameChanged;

		public int OriginalPointCount
		{
			get
			{
				return originalPoints.Count;
			}
		}

		/// <summary>
		/// Ordered by sortColumn when points go through AddPointSilently or Sort;
		/// InsertPointSilently places a point at the given index without checking that order.
		/// </summary>
		private readonly List<ChartPoint> originalPoints = new List<ChartPoint>();
		private ChartTransform currentTransform= new ChartTransform();
		/// <summary>
		/// Replaced as a whole in OnChartDataChanged, so it matches originalPoints only as of the
		/// last change notification.
		/// </summary>
		private List<ChartPoint> transformedPoints = new List<ChartPoint>(); 
		/// <summary>
		/// Holds transformed points chosen by SelectPointsByX or SelectPointsByY, and is exposed by
		/// reference through SelectedPoints.
		/// </summary>
		private readonly List<ChartPoint> selectedPoints = new List<ChartPoint>(); 

 		/// <summary>
 		/// Dirty flag for the transformed bounds below: OnChartDataChanged sets it and
 		/// CheckTransformedPointsChanged clears it after recomputing.
 		/// </summary>
 		private bool transformedPointsChanged = false;
		private decimal transformed_xmin = 0;
		private decimal transformed_xmax = 0;
		private decimal transformed_ymin = 0;
		private decimal transformed_ymax = 0;
 		/// <summary>
 		/// Dirty flag for the original bounds, handled the same way by CheckOriginalPointsChanged.
 		/// </summary>
 		private bool originalPointsChanged = false;
		private decimal original_xmin = 0;
		private decimal original_xmax = 0;
		private decimal original_ymin = 0;
		private decimal original_ymax = 0;
 
		private bool dotsVisible = false;
		private bool lineVisible = true;
		private bool visible = true;
		/// <summary>
		/// One pen shared by every instance; Dispose leaves it alone so other charts can keep
		/// drawing with it.
		/// </summary>
		private static readonly Pen DEFAULT_LINE_PEN = new Pen(Color.Blue, 2);
		private Pen linePen = DEFAULT_LINE_PEN;
		public enum SortingColumn {X,Y};
		private SortingColumn sortColumn = SortingColumn.X;
		private string chartName;


		/// <summary>
		/// Runs the change path on the empty list so transformedPoints is built from the current
		/// transform from the start.
		/// </summary>
		public ChartData()
		{
			OnChartDataChanged();
		}

		/// <summary>
		/// AddPoints inserts in X order, since sortColumn starts as X, and raises the change event
		/// once at the end.
		/// </summary>
		public ChartData(decimal[] x, decimal[] y) {
			AddPoints(x,y);
		}


		public ChartPoint[] Points
		{
			get
			{
				// ToArray returns a new array on each call, but its elements are the stored
				// ChartPoint objects.
				return originalPoints.ToArray();
			}
		}

		/**
		 * @return -1 if no point found
		 */
		public int PointExistsWithSameX(decimal x) {
			// Linear scan with exact decimal equality over original points; the first match wins,
			// which in X order is the earliest point with that X.
			int len = originalPoints.Count;
			for (int i=0; i<len; i++) {
				ChartPoint point = originalPoints[i];
				if (point.X == x) {
					return i;
				}
			}
			return -1;
		}
		/**
		 * @return -1 if no point found
		 */
		public int PointExistsWithSameY(decimal y) {
			int len = originalPoints.Count;
			for (int i=0; i<len; i++) {
				ChartPoint point = originalPoints[i];
				if (point.Y == y) {
					return i;
				}
			}
			return -1;
		}
		public int PointsCount {
			get
			{
				return originalPoints.Count;
			}
		}
		public ChartPoint GetPoint(int index) {
			// Passes the stored point to the ChartPoint constructor that takes a point, rather
			// than handing out the list element itself.
			return new ChartPoint(originalPoints[index]);
		}



		// *** ADD POINTS

		public void AddPoints(ChartPoint[] points) {
			// Inserts each point in sorted position, then raises one change notification for the
			// whole batch.
			AddPoints_private(points);
			OnChartDataChanged();
		}
		protected void AddPoints_private(ChartPoint[]  points) {
			foreach (var item in points) {
				AddPointSilently(item);
			}
		}

		public void AddPoints(decimal[] x, decimal[] y) {
			// The length check runs before any insert, so arrays of different lengths leave the
			// data untouched.
			if (x.Length != y.Length) {
				throw new Exception("arrays are not same size");
			}
			for (int i = 0; i < x.Length; i++) {
				AddPointSilently(x[i],y[i]);
			}
			OnChartDataChanged();
		}

		public void AddPoint(decimal x, decimal y) {
			AddPointSilently(x,y);
			OnChartDataChanged();
		}

		public void AddBlank(decimal x,decimal y) {
			AddBlankSilently(x,y);
			OnChartDataChanged();
		}
		public void AddBlankSilently(decimal x,decimal y) {
			AddPointSilently(new ChartPoint(x,y,true));
		}
		public void AddPointSilently(decimal x, decimal y) {
			AddPointSilently(new ChartPoint(x,y));
		}

		public int AddPoint(ChartPoint point) {
			// The returned index is the position at insertion time; later inserts before it shift
			// it.
			int result = AddPointSilently(point);
			OnChartDataChanged();
			return result;
		}
		/**
		 * @sideeffect the points are sorted in ascending order
		 * @return the index of the inserted point
		 */
		public int AddPointSilently(ChartPoint point) {		
			// find insertion index such that the resulting array is in ascending order
			for (int i = 0; i < originalPoints.Count; i++) {
				// Inserts before the first point whose key is strictly greater, so points with
				// equal keys keep their insertion order. Example with X keys [1,3,3,5] and a new X
				// of 3: index 3 is the first key above 3, giving [1,3,3,3,5].
				if (sortColumn == SortingColumn.X) {
					if (originalPoints[i].X > point.X) {
						originalPoints.Insert(i,point);
						return i;
					}
				} else if (sortColumn == SortingColumn.Y) {					
					if (originalPoints[i].Y > point.Y) {
						originalPoints.Insert(i,point);
						return i;
					}
				} else {
					// Reached only if sortColumn holds a value that is neither X nor Y.
					throw new Exception("unhandled sorting column "+sortColumn.ToString());
				}
			}
			// add after if not inserted
			int index = originalPoints.Count;
			// Every existing key is less than or equal to the new one, or the list is empty, so
			// the point goes at the end.
			originalPoints.Add(point);	
			return index;
		}


		// *** INSERT POINT :for usage in the undo redo of the cutter

		public void InsertPoint(int index,ChartPoint point) {
			InsertPointSilently(index,point);
			OnChartDataChanged();
		}

		public void InsertPointSilently(int index,ChartPoint point) {
			// No sorting happens, so the caller must supply an index that keeps the list in order.
			originalPoints.Insert(index,point);
		}

		// *** REMOVE POINT

		public void RemoveAllPointsSilently() {
			originalPoints.Clear();
		}
		public void RemoveAllPoints() {
			RemoveAllPointsSilently();
			OnChartDataChanged();
		}

		internal void RemovePoints(int index, int count) {
			ChartPoint[] points = new ChartPoint[count];
			// Copies the count points that start at index. The range must lie within the list, and
			// the copy is taken before anything is removed.
			originalPoints.CopyTo(index,points,0,count);			
			RemovePoints(points);
		}
		public void RemovePoints(ChartPoint[] points) {
			foreach (var item in points) {
				RemovePoint_private(item);
			}
			OnChartDataChanged();
		}

		public void RemovePoint(ChartPoint p) {
			RemovePoint_private(p);
			OnChartDataChanged();
		}
		protected void RemovePoint_private(ChartPoint p){
			// List.Remove deletes the first element that ChartPoint.Equals matches. A point that
			// is not present is ignored without error.
			originalPoints.Remove(p);
		}



		// *** CHART DATA CHANGED

		internal void OnChartPointUpdated(int index) {
			// Removing the point and adding it back moves a point whose coordinates were changed
			// in place to its new sorted position.
			ChartPoint point = originalPoints[index];
			RemovePoint_private(point);
			AddPointSilently(point);
			OnChartDataChanged();
		}
		public void OnChartDataChanged() {
			// Both flags are set before the transform and the event, so handlers that read bounds
			// trigger a fresh computation.
			originalPointsChanged = true;
			transformedPointsChanged = true;
			transformedPoints = currentTransform.Transform(originalPoints);
			if (ChartDataChanged != null) {
				ChartDataChanged(this,EventArgs.Empty);
			}
		}
		public ChartTransform Transform {
			get
			{
				return currentTransform;
			}
			set
			{
				// Only a different transform causes a rebuild and an event; assigning the current
				// one again does nothing.
				if (currentTransform != value) {
					currentTransform = value;
					OnChartDataChanged();
				}
			}
		}

		// *** TRANFORMED POINTS AND BOUNDS

		public ChartPoint[] Transformed{
			get
			{
				return transformedPoints.ToArray();
			}
		}

		public ChartPoint First
		{
			get
			{
				// Reads the transformed list, not the original, and throws when there are no
				// points.
				return transformedPoints[0];
			}
		}
		public ChartPoint Last
		{
			get
			{
				return transformedPoints[transformedPoints.Count-1];
			}
		}

		public virtual decimal TransformedXMin
		{
			get
			{
				// An empty chart reports the range 0 to 1 (see also the other getters), so callers
				// get a nonzero width without touching the cache.
				if (transformedPoints.Count == 0) {
					return 0;
				}
				CheckTransformedPointsChanged();
				return transformed_xmin;
			}
		}

		public virtual decimal TransformedXMax
		{
			get
			{
				if (transformedPoints.Count == 0) {
					return 1;
				}
				CheckTransformedPointsChanged();
				return transformed_xmax;
			}
		}

		public virtual decimal TransformedYMin {
			get
			{
				if (transformedPoints.Count == 0) {
					return 0;
				}
				CheckTransformedPointsChanged();
				return transformed_ymin;
			}
		}

		public virtual decimal TransformedYMax {
			get
			{
				if (transformedPoints.Count == 0) {
					return 1;
				}
				CheckTransformedPointsChanged();
				return transformed_ymax;
			}
		}

		private void CheckTransformedPointsChanged() {
			if (transformedPointsChanged) {
				// Recomputes only when the dirty flag is set, so repeated reads between changes
				// cost nothing.
				CheckPointsChanged(transformedPoints,ref transformed_xmin, ref transformed_xmax, ref transformed_ymin, ref transformed_ymax);
				transformedPointsChanged = false;
			}
		}

	
		// *** ORIGINAL POINTS AND BOUNDS


		public decimal OriginalXMin
		{
			get
			{
				if (originalPoints.Count == 0) {
					return 0;
				}
				CheckOriginalPointsChanged();
				return original_xmin;
			}
		}

		public decimal OriginalXMax
		{
			get
			{
				if (originalPoints.Count == 0) {
					return 1;
				}
				CheckOriginalPointsChanged();
				return original_xmax;
			}
		}

		public decimal OriginalYMin
		{
			get
			{
				if (originalPoints.Count == 0) {
					return 0;
				}
				CheckOriginalPointsChanged();
				return original_ymin;
			}
		}

		public decimal OriginalYMax
		{
			get
			{
 
				if (originalPoints.Count == 0) {
					return 1;
				}
				CheckOriginalPointsChanged();
				return original_ymax;
			}
		}

		private void CheckOriginalPointsChanged() {
			if (originalPointsChanged) {
				CheckPointsChanged(originalPoints,ref original_xmin, ref original_xmax, ref original_ymin, ref original_ymax);
				originalPointsChanged = false;
			}
		}

		private void CheckPointsChanged(List<ChartPoint> points,ref decimal xmin,ref decimal xmax,ref decimal ymin,ref decimal ymax) {
			// The getters return early on an empty list, so this branch serves only direct calls.
			if (points.Count == 0) {
				xmin = ymin = 0;
				xmax = ymax = 0;
			} else {
				xmin = ymin = decimal.MaxValue;
				xmax = ymax = decimal.MinValue;
				for (int i = 0; i < points.Count; i++) {
					// Blank coordinates are skipped per axis. Example: the points (1,5), (4,2) and
					// (2,3) give X from 1 to 4 and Y from 2 to 5. If every X is blank, xmin stays
					// decimal.MaxValue and xmax stays decimal.MinValue.
					if (!points[i].IsXBlank ) {
						xmin = Math.Min(xmin,points[i].X);
						xmax = Math.Max(xmax,points[i].X);
					}
					if (!points[i].IsYBlank ) {
						ymin = Math.Min(ymin,points[i].Y);
						ymax = Math.Max(ymax,points[i].Y);
					}
				}
			}
		}


		// *** SELECTED POINTS

		internal void SelectPointsByX(decimal xmin, decimal xmax) {
			// Selects the points in range plus the nearest point on each side of every in-range
			// run. Example with X values 0,1,2,3,4 and the range 1.5 to 2.5: point 1 is held back,
			// then added when 2 matches; 3 is added as the trailing neighbour; 4 is skipped. The
			// result is [1,2,3].
			selectedPoints.Clear();
			// select adjacent points
			ChartPoint lastNotPointed = null;
			foreach (var item in transformedPoints) {
				if (item.X >= xmin && item.X <= xmax) {
					if (lastNotPointed != null) {
						selectedPoints.Add(lastNotPointed);
						lastNotPointed = null;
					}
					selectedPoints.Add(item);
				} else {
					if (lastNotPointed == null && selectedPoints.Count > 0) {
						selectedPoints.Add(item);
					}
					lastNotPointed = item;
				}
			}
		}

		internal void SelectPointsByY(decimal ymin, decimal ymax) {
			// Same neighbour rule as SelectPointsByX, but it tests Y and walks the list in its
			// stored order, which is not Y order unless the sort column is Y.
			selectedPoints.Clear();
			// select adjacent points
			ChartPoint lastNotPointed = null;
			foreach (var item in transformedPoints) {
				if (item.Y >= ymin && item.Y <= ymax) {
					if (lastNotPointed != null) {
						selectedPoints.Add(lastNotPointed);
						lastNotPointed = null;
					}
					selectedPoints.Add(item);
				} else {
					if (lastNotPointed == null && selectedPoints.Count > 0) {
						selectedPoints.Add(item);
					}
					lastNotPointed = item;
				}
			}
		}

		internal List<ChartPoint> SelectedPoints
		{
			get
			{
				// A live reference: the next Select call clears and refills this same list.
				return selectedPoints;
			}
		}




		// *** DRAWING

		public bool DrawDots {
			get
			{
				return dotsVisible;
			}
			set
			{
				// Raises ChartStyleChanged even when the value is unchanged, unlike Visible.
				dotsVisible = value;
				OnChartStyleChanged();
			}
		}

		public bool DrawSegments {
			get
			{
				return lineVisible;
			}
			set
			{
				lineVisible = value;
				OnChartStyleChanged();
			}
		}

		protected void OnChartStyleChanged() {
			if (ChartStyleChanged != null) {
				ChartStyleChanged(this,EventArgs.Empty);
			}
		}

		public Pen Pen {
			get
			{
				return linePen;
			}
			set
			{
				// The previous pen is not disposed here; Dispose later disposes only the pen held
				// at that time, and only if it is not the shared default.
				linePen = value;
				OnChartStyleChanged();
			}
		}

		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				// The event fires only on a real change.
				if (visible != value) {
					visible = value;
					OnChartVisibleChanged();
				}
			}
		}

		protected void OnChartVisibleChanged() {
			if (ChartVisibleChanged != null) {
				ChartVisibleChanged(this,EventArgs.Empty);
			}
		}


		private static bool AreChartsEqual(ChartData chart1,ChartData chart2) {
			
			// compare original points
			ChartPoint[] mPoints = chart1.Points;
			ChartPoint[] tPoints = chart2.Points;			
			if (mPoints.Length != tPoints.Length) {
				return false;
			}
			for (int i = 0; i < mPoints.Length; i++) {
				if (!mPoints[i].Equals(tPoints[i])) {
					return false;
				}
			}
			// compare transformed Points
			mPoints = chart1.Transformed;
			tPoints = chart2.Transformed;			
			if (mPoints.Length != tPoints.Length) {
				return false;
			}
			for (int i = 0; i < mPoints.Length; i++) {
				if (!mPoints[i].Equals(tPoints[i])) {
					return false;
				}
			}
			// everything equal
			return true;
		}


		// *** SORTING

		public SortingColumn SortColumn {
			get
			{
				return sortColumn;
			}
			set
			{
				// A new sort column re-sorts every stored point and raises ChartDataChanged.
				if (this.sortColumn != value) {
					this.sortColumn = value;
					Sort();
				}
			}
		}

		public void Sort()
		{
			SortAllPointsSilently();
			OnChartDataChanged();
		}

		private void SortAllPointsSilently()
		{
			if (sortColumn == SortingColumn.X) {
				// List.Sort is not stable, so points with equal keys may change their relative
				// order here, unlike with AddPointSilently.
				originalPoints.Sort(CompareByAscendingX);
			} else if (sortColumn == SortingColumn.Y) {
				originalPoints.Sort(CompareByAscendingY);
			} else {
				throw new Exception("unhandled sorting by "+sortColumn.ToString());
			}
		}


		public static int CompareByAscendingX(ChartPoint p1,ChartPoint p2) {
			if (p1.X < p2.X) {
				return -1;
			} else if (p1.X > p2.X) {
				return 1;
			} else {
				return 0;
			}
		}

		public static int CompareByAscendingY(ChartPoint p1,ChartPoint p2) {
			if (p1.Y < p2.Y) {
				return -1;
			} else if (p1.Y > p2.Y) {
				return 1;
			} else {
				return 0;
			}
		}

		
		public static decimal Compare(ChartPoint[] chart1,ChartPoint[] chart2) {
			// Walks both arrays in step and returns the first nonzero difference p2 minus p1,
			// checking X before Y. Example: [(1,2)] against [(1,5)] returns 3. If one array is a
			// prefix of the other, it returns the length difference.
			int length = Math.Min(chart1.Length,chart2.Length);
			for (int i=0;i<length;i++) {
				ChartPoint p1 = chart1[i];
				ChartPoint p2 = chart2[i];
				decimal dX = p2.X-p1.X;
				if (dX != 0) {
					return dX;
				}
				decimal dY = p2.Y-p1.Y;
				if (dY != 0) {
					return dY;
				}
			}
			return chart2.Length-chart1.Length;
		}

		public void Dispose()
		{
			// The shared default pen is never disposed. Clearing the events drops every
			// subscriber.
			if (linePen !=null && linePen!=DEFAULT_LINE_PEN) {
				linePen.Dispose();
				linePen = null;
			}
			ChartDataChanged = null;
			ChartStyleChanged = null;
			ChartVisibleChanged = null;
			ChartNameChanged = null;
		}

		public bool IsNear(Point mouseCursor,decimal r,out int closest, out ChartPoint approximate) {
			// Converts the integer point coordinates to decimal, so they must be in the same units
			// as the stored points.
			return IsNear(mouseCursor.X,mouseCursor.Y,r,out closest,out approximate);
		}

		public bool IsNear(decimal x,decimal y,decimal r,out int closest, out ChartPoint approximate) {
			// A records the first non-blank index, B the previous non-blank index, so each segment
			// tested links consecutive non-blank points across any blanks.
			int A = -1;
			int B = -1;
			closest = -1;
			approximate = null;
			
			// check if a line is near (also between two invisible points!)
			for (var i = 0; i < originalPoints.Count; i++) {
				var p = originalPoints[i];
				if (p.IsBlank) {
					continue;
				}
				// check if it is exactly at this point
				if (IsAround(p,x,y,r)) {
					// A direct hit on a point returns its index in closest and leaves approximate
					// null.
					closest = i;
					return true;
				}								
				// set up first point if not yet found
				if (A == -1) {
					A = i;
				}
				// check if it (sort of) on the line
				if (B != -1 && IsAround(originalPoints[B], p, x, y, r)) {
					// A segment hit returns the foot of the perpendicular in approximate and
					// leaves closest at -1.
					approximate = TriangleHeightLocation(originalPoints[B], p, x, y);
					return true;
				}
				// prepare next segment
				B = i;
			}
			// only one point visible so far
			if (A != B && B != -1 && IsAround(originalPoints[B],x,y,r)) {
				closest = B;
				return true;
			}
			// not near any point
			return false;
		}

		private static double TriangleHeight(ChartPoint p1, ChartPoint p2, decimal x, decimal y) {
			// side length A
			double dX = (double)(p2.X-p1.X);	
			double dY = (double)(p2.Y-p1.Y);	
			// Heron's formula: A is the segment length, B and C the distances from the cursor to
			// each end, and the height is 2 times the area divided by A. Example: ends (0,0) and
			// (4,0) with the cursor at (2,3) give an area of 6 and a height of 3. A is zero for
			// coincident ends, and IsAround handles that case separately.
			double dsq = Math.Pow(dX,2)+Math.Pow(dY,2);
			double A = Math.Sqrt(dsq);
			// side length B
			double pX = (double)(x-p1.X);	
			double pY = (double)(y-p1.Y);	
			double pdsq = Math.Pow(pX,2)+Math.Pow(pY,2);
			double B = Math.Sqrt(pdsq);
			// side length C
			double mX = (double)(x-p2.X);	
			double mY = (double)(y-p2.Y);	
			double mdsq = Math.Pow(mX,2)+Math.Pow(mY,2);
			double C = Math.Sqrt(mdsq);
			// right angle distance
			double s = (A+B+C)/2;
			double Asq = s*(s-A)*(s-B)*(s-C);
			double area = Math.Sqrt(Asq);
			double height = 2*area/A;
			return height;
		}
		public static bool IsAround(ChartPoint p1,ChartPoint p2,decimal x,decimal y,decimal r) {
			// check bounding box
			decimal minX = Math.Min(p1.X,p2.X) - r;
			decimal maxX = Math.Max(p1.X,p2.X) + r;
			decimal minY = Math.Min(p1.Y,p2.Y) - r;
			decimal maxY = Math.Max(p1.Y,p2.Y) + r;
			if (x < minX || x > maxX) {
				return false;
			} else if (y < minY || y > maxY) {
				return false;
			} else {
				// much faster check
				double distance;
				// For coincident ends TriangleHeight would divide by zero, so the plain point
				// distance is used instead.
				if (p1.X == p2.X && p1.Y == p2.Y) {
					double t1 = Math.Pow((double)(p1.X-x),2);
					double t2 = Math.Pow((double)(p1.Y-y),2);
					double distance2 = t1 + t2;
					distance = Math.Sqrt(distance2);
				} else {
					distance = TriangleHeight(p1,p2,x,y);
				}
				// check preceise distance
				if (distance <= (double)r) {
					return true;
				} else {
					return false;
				}
			}
		}
		public static ChartPoint TriangleHeightLocation(ChartPoint A,ChartPoint B,decimal Xc,decimal Yc) {
			// calculate distance form C to the fu ction as simple geometric problem
			// straight cutter
			// vertical slope
			if (A.X == B.X) {
				return new ChartPoint(A.X,Yc);
			}
			// horizontal slope
			decimal slope = (B.Y-A.Y)/(B.X-A.X);
			if (slope == 0) {
				// horizontal position found
				return new ChartPoint(Xc,A.Y);
			}
			// other slopes
			decimal slopeTriangle = -1.0m/slope;
			// y=slope*x+b
			// b=y+slope*x;
			decimal offsetLine = A.Y - slope*A.X;
			decimal offsetTriangle = Yc - slopeTriangle*Xc;
			// Xs*slopeTri + b = Xs*slope + b
			decimal dXsnum = offsetTriangle - offsetLine;
			decimal dXsden = slope-slopeTriangle;
			decimal X = dXsnum / dXsden;
			decimal Y = slope*X + offsetLine;
			return new ChartPoint(X,Y);
		}

		public static bool IsAround(ChartPoint p,decimal x,decimal y,decimal r) {
			double dX = (double)(x-p.X);
			double dY = (double)(y-p.Y);
			double dsq = Math.Pow(dX,2) + Math.Pow(dY,2);
			// The radius is inclusive, so a cursor exactly r away counts as near.
			if (Math.Sqrt(dsq) <= (double)r) {
				return true;
			} else {
				return false;
			}
		}



		// *** getNames
		
		public string Name
		{
			get
			{
				// A null or empty name reads as "Chart".
				if (String.IsNullOrEmpty(chartName)) {
					return "Chart";
				} else {
					return chartName;
				}
			}
			set
			{
				// String.Compare treats two nulls as equal, so setting null over null raises
				// nothing. Setting "" over null does raise the event, although Name reads "Chart"
				// both times.
				if (String.Compare(value,chartName) != 0) {
					chartName = value;
					OnChartNameChanged();
				}
			}
		}

		private void OnChartNameChanged() {
			if (ChartNameChanged != null) {
				ChartNameChanged(this,EventArgs.Empty);
			}
		}


	}
}
