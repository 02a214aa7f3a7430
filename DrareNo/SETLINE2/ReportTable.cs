namespace DrareNo.SETLINE2
{
	using System;
	using System.Text.RegularExpressions;
	using System.Collections.Generic;


	/// <summary>
	/// A report: column headers stored one ReportGroup per nesting level, plus a list of data rows.
	/// Any change to a row or to the headers is passed on to table listeners.
	/// </summary>
	public class ReportTable : ReportValue
	{
		public delegate void ReportTableEventHandler(ReportTable source);


		private readonly List<ReportGroup> reportColumns;
		private readonly List<ReportGroup> reportRows;
		private readonly List<ReportTableEventHandler> eventHandlers;


		/// <summary>
		/// Construtor for empty report.
		/// </summary>
		/// <param name="nickname">code name of the type of report</param>
		/// <param name="title">open text description</param>
		protected internal ReportTable(string nickname, string title) : base(nickname)
        {
			Title = title;
			reportColumns = new List<ReportGroup>();
			reportRows = new List<ReportGroup>();
			eventHandlers = new List<ReportTableEventHandler>();
		}

		public bool IsEmpty
        {
			get
            {
				return reportRows.Count != 0 ? false : true;
			}
		}

		public void CloneTable(ReportTable source)
        {
			// Only rows and columns are copied; tags, background colours and this table's
			// listeners carry over neither from the source nor away from this table.
			reportColumns.Clear();
			reportRows.Clear();
			foreach (ReportGroup rg in source.reportColumns)
            {
				foreach (ReportValue rv in rg.Values)
                {
					// Parents are always at an earlier level than their children, so copying level
					// by level adds each parent before its child.
					if (rv.Parent == null)
						AddColumn(rv.Nickname, rv.Title);
					else
						AddColumn(rv.Parent.Nickname, rv.Nickname, rv.Title);
				}
			}
			foreach (ReportGroup rgin in source.reportRows)
            {
				ReportGroup rgout = CreateRow();
				foreach (ReportValue rv in rgin.Values)
                {
					rgout.SetValue(rv.Nickname, rv.Title);
				}
			}
		}

		public ReportGroup CreateRow()
        {
			ReportGroup rval = new ReportGroup(reportRows.Count);
			reportRows.Add(rval);
			rval.AddReportGroupEventHandler(new ReportGroup.ReportGroupEventHandler(ReportGroupEventOccured));
			FireReportTableEvent();
			return rval;
		}

		/// <summary>
		/// Inserts a new row after the row specified.
		/// </summary>
		public ReportGroup InsertRowAfter(ReportGroup insertAfter)
        {
			int index = reportRows.IndexOf(insertAfter);
			if (index == -1)
				throw new IndexOutOfRangeException("row not found");
			// The new id is the current row count, not the insert position, so ids no longer
			// follow row order once rows are inserted.
			ReportGroup rval = new ReportGroup(reportRows.Count);
			reportRows.Insert(index + 1, rval);
			rval.AddReportGroupEventHandler(new ReportGroup.ReportGroupEventHandler(ReportGroupEventOccured));
			FireReportTableEvent();
			return rval;
		}

		public void DeleteRow(ReportGroup row)
        {
			if (row != null)
            {
				reportRows.Remove(row);
				// This works because delegates to the same method on the same object compare
				// equal, so the new delegate matches the one added in CreateRow.
				row.RemoveReportGroupEventHandler(new ReportGroup.ReportGroupEventHandler(ReportGroupEventOccured));
				FireReportTableEvent();
			}
		}

		public ReportGroup FindRowByContent(string regexPatten)
        {
			Regex r = new Regex(regexPatten);
			foreach (ReportGroup rg in reportRows)
            {
				foreach (ReportValue rv in rg.Values)
                {
					if (r.IsMatch(rv.Title))
						return rg;
				}
			}
			return null;
		}

		public ReportGroup[] FindRowsByContent(params string[] regexPattens)
        {
			return this.FindRowsByContent(true, regexPattens);
		}

		/// <summary>
		/// Creates a list of reports rows which match against a list of patterns under a given comparison.
		/// </summary>
		/// <param name="useRegex">Whether to use regex rather than literal comparison.</param>
		/// <param name="patterns">
		/// A set of strings to match against the rows, one pattern per-cell in the row, standard
		/// C#.Parms syntax. To disable matching of a cell set the entry for the cell to null. 
		/// </param>
		/// <remarks>
		/// Currently the test is done as an AND across the row cells, whereas maybe this ought to
		/// be an OR test? Haven't yet looked at the use cases. Perhaps two functions are 
		/// appropriate, one to match any against any, and one to match in order.
		/// </remarks>
		/// <returns>
		/// Any match, or null.
		/// </returns>
		public ReportGroup[] FindRowsByContent(bool useRegex, params string[] patterns)
        {
			List<ReportGroup> matches = new List<ReportGroup>();
			foreach (ReportGroup row in reportRows)
            {
				// A row matches when every non-null pattern in range matches its cell and at least
				// one did. With patterns {null, "x"}, the row {"a", "x"} matches, but a row where
				// every tested pattern fails does not.
				bool finalmatch = true;
				bool atLeastOneTest = false;
				// Iterate over the cell patterns, running the complementary cell to pattern
				// index, or to the last cell in the row - whichever comes first.
				// Match cell against pattern with parms
				for (
					int testCount = Math.Min(patterns.Length, row.Values.Count), i = 0;
					i < testCount;
					++i
				)
                {
					string pattern = patterns[i];
					ReportValue cell = row.Values[i];
					// If the pattern for this cell is non-null, test it.
					if (pattern != null)
                    {
						bool match;
						if (useRegex == true)
							match = Regex.IsMatch(cell.Title, pattern);
						else
							match = string.Compare(cell.Title, pattern) == 0;
						finalmatch &= match;
						atLeastOneTest |= match;
					}
				}
				if (atLeastOneTest == true && finalmatch == true)
					matches.Add(row);
			}
			// Returns null, not an empty array, when nothing matches.
			if (matches.Count == 0)
				return null;
			return matches.ToArray();
		}

		public ReportGroup FindRowByTag(object tag)
        {
			foreach (ReportGroup rg in reportRows)
            {
				// Calls Equals on the argument, so passing a null tag throws.
				if (tag.Equals(rg.Tag))
					return rg;
			}
			return null;
		}

		private void ReportGroupEventOccured(ReportGroup source)
        {
			FireReportTableEvent();
		}

		public void AddReportTableEventHandler(ReportTableEventHandler rteh)
        {
			if (!eventHandlers.Contains(rteh))
            {
				eventHandlers.Add(rteh);
			}
		}

		public void RemoveReportTableEventHandler(ReportTableEventHandler rteh)
        {
			if (eventHandlers.Contains(rteh))
            {
				eventHandlers.Remove(rteh);
			}
		}

		private void FireReportTableEvent()
        {
            foreach (ReportTableEventHandler rteh in eventHandlers)
            {
				rteh(this);
			}
		}

		private ReportGroup FindParent(string nickname, List<ReportGroup> list)
        {
			foreach (ReportGroup rg in list)
            {
				ReportValue rv = rg.FindValueByNickname(nickname);
				if (rv != null)
					return rg;
			}
			return null;
		}

		private void AddColumnHeader(int index, ReportValue parent, string nickname, string title)
        {
			// Adds empty levels until the index exists, so a child one level down creates that
			// level on demand.
			while (!(reportColumns.Count > index))
            {
				reportColumns.Add(new ReportGroup());
			}
			ReportGroup rg = reportColumns[index];
			ReportValue rv = rg.FindValueByNickname(nickname);
			if (rv != null)
            {
				// The same nickname at one level cannot sit under two different parents.
				if (rv.Parent != parent)
					throw new Exception("mismatch");
				rv.Title = title;
			}
			else
            {
				rv = new ReportValue(parent, nickname, title);
				rg.AddValue(rv);
			}
			FireReportTableEvent();
		}

		public bool HasColumn(string nickname)
        {
			foreach (ReportGroup rg in reportColumns)
            {
				if (rg.FindValueByNickname(nickname) != null)
					return true;
			}
			return false;
		}

		public void AddColumn(string nickname, string title)
        {
			AddColumnHeader(0, null, nickname, title);
		}

		public void RenameColumn(string nickname, string title)
		{
			foreach (ReportGroup rg in reportColumns)
			{
				ReportValue rv = rg.FindValueByNickname(nickname);
				if (rv != null)
				{
					rv.Title = title;
					return;
				}
			}
		}

		public void AddColumn(string parentNickname, string nickname, string title)
        {
			ReportGroup parentGroup = FindParent(parentNickname, reportColumns);
			if (parentGroup == null)
				throw new ArgumentException(parentNickname);
			ReportValue parent = parentGroup.FindValueByNickname(parentNickname);
			int parentIndex = reportColumns.IndexOf(parentGroup);
			// A child always sits exactly one level below its parent.
			int index = parentIndex + 1;
			AddColumnHeader(index, parent, nickname, title);
		}

		private int GetTotalSpan(List<ReportGroup> groups)
        {
			int total = 0;
			if (groups.Count > 0)
            {
				ReportGroup first = groups[0];
				foreach (ReportValue rv in first.Values)
                {
					string nickname = rv.Nickname;
					int count = GetTotalSpan(groups, nickname);
					// A header with no children counts as one column. A leaf-less parent spanning
					// two children counts as two.
					if (count == 0)
                    {
						++total;
					}
					else
                    {
						total += count;
					}
				}
			}
			return total;
		}

		private int GetTotalSpan(List<ReportGroup> groups, string nickname)
        {
			int total = 0;
            foreach (ReportGroup rg in groups)
            {
                foreach (ReportValue rv in rg.Values)
                {
                    if (rv.Parent != null)
                    {
                        if (rv.Parent.Nickname == nickname)
                        {
                            int count = GetTotalSpan(groups, rv.Nickname);
                            if (count == 0)
                            {
                                ++total;
                            }
                            else
                            {
                                total += count;
                            }
                        }
                    }
                }
            }
            return total;
		}

		public int MaxColumnCount
		{
			get
			{
				return this.GetTotalSpan(this.reportColumns);
			}
		}

		/// <summary>
		/// Processes the grouping of the nested groups not forming a complete cartesian product.
		/// </summary>
		/// <returns>The grouping.</returns>
		public ReportValue[][] GetColumnHeaders()
		{
			int columnCount = this.reportColumns.Count;
			List<List<ReportValue>> headerGroups = new List<List<ReportValue>>();
			for (int i = 0; i < columnCount; ++i)
			{
				headerGroups.Add(new List<ReportValue>());
				ReportGroup rg = this.reportColumns[i];
				for (int j = 0; j < rg.Values.Count; ++j)
				{
					headerGroups[i].Add(rg.Values[j]);
				}
			}

			/*
			 * We need any groups above to be populated
			 */
			for (int colIdx = 0; colIdx < columnCount - 1; ++colIdx)
				{
				List<ReportValue> parents = headerGroups[colIdx];
				foreach (ReportValue parent in parents)
				{
					bool hit = false;
					// A parent with no children is copied down a level so that it reaches the
					// bottom row; it is then dropped again at output by alreadyAdded.
					List<ReportValue> children = headerGroups[colIdx + 1];
					foreach (ReportValue child in children)
					{
						if (child.Parent == parent)
						{
							hit = true;
							break;
						}
					}
					if (hit == false)
						children.Add(parent);
				}
			}

			/*
			 * Reorder the children to follow the order of their parents
			 */
			for (int colIdx = 0; colIdx < columnCount - 1; ++colIdx)
            {
				List<ReportValue> parents = headerGroups[colIdx];
				List<ReportValue> children = headerGroups[colIdx + 1];
				int insertPos = 0;
				foreach (ReportValue parent in parents)
                {
					for (int i = insertPos; i < children.Count; ++i)
                    {
						ReportValue child = children[i];
						// Moves each parent's children, or its copied-down self, to a run starting
						// at insertPos, so the lower level follows the parent order.
						if (child.Parent == parent || child == parent)
                        {
							if (i != insertPos && i < children.Count)
                            {
								ReportValue move = children[i];
								children.RemoveAt(i);
								children.Insert(insertPos, move);
							}
							++insertPos;
						}
					}
				}
			}

			/*
			 * Now assume the very bottom row is correct, add null space for
			 * group separation
			 */

			int bottomLength = columnCount > 0 ? headerGroups[columnCount - 1].Count : 0;
			// Working upward from the bottom, nulls are put before each parent until it lines up
			// over its first child; for example a parent over children at positions 2 and 3 gets
			// two leading nulls.
			for (int i = columnCount - 1; i > 0; --i)
            {
				List<ReportValue> parents = headerGroups[i - 1];
				List<ReportValue> children = headerGroups[i];
				int pos = 0;
				while (pos < parents.Count)
                {
					ReportValue parent = parents[pos];
					if (parent == null)
                    {
						++pos;
						continue;
					}
					ReportValue nextChild = null;
					foreach (ReportValue child in children)
                    {
						if (child != null && (child.Parent == parent || child == parent))
                        {
							nextChild = child;
							break;
						}
					}
					if (nextChild != null)
                    {
						int nextChildIndex = children.IndexOf(nextChild);
						while (parents.IndexOf(parent) < nextChildIndex)
                        {
							parents.Insert(pos, null);
							++pos;
						}
					}
					++pos;
				}
				// Parent levels can grow longer than the bottom row once padding is added, so the
				// width is the largest length seen.
				bottomLength = Math.Max(bottomLength, parents.Count);
			}

			/*
			 * Finally stow it all away in a more useful structure.
			 */
			int rowCount = headerGroups.Count;
			ReportValue[][] headers = new ReportValue[rowCount][];
			Set<ReportValue> alreadyAdded = new Set<ReportValue>();
			for (int i = 0; i < rowCount; ++i)
			{
				headers[i] = new ReportValue[bottomLength];
				// Cells beyond bottomLength are cut off, and a header already placed higher up
				// stays null here so that it is output only once.
				int stopLength = Math.Min(bottomLength, headerGroups[i].Count);
                for (int j = 0; j < stopLength; ++j)
                {
                    ReportValue rv = headerGroups[i][j];
                    if (!alreadyAdded.Contains(rv))
                    {
                        headers[i][j] = rv;
                        alreadyAdded.Add(rv);
                    }
                }
			}
			return headers;
		}

		public List<ReportGroup> Rows
        {
			get
            {
				return reportRows;
			}
		}

		public void Clear()
		{
			// Only rows are removed; the columns stay, and no change event is fired.
			this.reportRows.Clear();
		}
	}
}
