namespace DrareNo.SETLINE2
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Collections.Generic;


	/// <summary>
	/// One row or one level of column headers: cell values keyed by nickname, kept in insertion
	/// order, plus a tag and a colour.
	/// </summary>
	public class ReportGroup
	{
		public delegate void ReportGroupEventHandler(ReportGroup source);


		private readonly int groupId;
		private readonly Hashtable valuesByNickname = new Hashtable();
		/// <summary>
		/// Holds nicknames in the order they were first added, so Values keeps that order even
		/// though the Hashtable has none.
		/// </summary>
		private readonly Set<string> orderedNicknames = new Set<string>();
		private readonly List<ReportGroupEventHandler> eventHandlers = new List<ReportGroupEventHandler>();
		private object tag = null;
		private Color backColor = Color.Empty;


		internal ReportGroup(int groupId)
        {
			this.groupId = groupId;
		}

		internal ReportGroup()
        {
			// The -1 id marks groups that are column-header levels rather than numbered rows.
			this.groupId = -1;
		}

		public object Tag
        {
			get
            {
				return tag;
			}
			set
            {
				tag = value;
			}
		}

		public void AddReportGroupEventHandler(ReportGroupEventHandler rgeh)
        {
			// The duplicate check means a handler registered twice is still called only once per
			// change.
			if (!eventHandlers.Contains(rgeh))
            {
				eventHandlers.Add(rgeh);
			}
		}

		public void RemoveReportGroupEventHandler(ReportGroupEventHandler rgeh)
        {
			if (eventHandlers.Contains(rgeh))
            {
				eventHandlers.Remove(rgeh);
			}
		}

		private void FireReportGroupEvent()
        {
            // Handlers run in registration order; adding or removing a handler from inside a
            // handler would change the list during enumeration and throw.
            foreach (ReportGroupEventHandler rgeh in eventHandlers)
            {
				rgeh(this);
			}
		}

		public string GetValue(string nickname)
        {
			ReportValue rv = FindValueByNickname(nickname);
			// Throws NullReferenceException when no cell has this nickname.
			return rv.Title;
		}

		public ReportValue FindValueByNickname(string nickname)
        {
			return valuesByNickname[nickname] as ReportValue;
		}

		/// <summary>
		/// Finds a value in the report group, with a given parent, ie for columns - to find the top level.
		/// Searches all the cell values in the group.
		/// </summary>
		/// <param name="parent">parent to search for</param>
		/// <returns>Found ReportValue with that parent</returns>
		public ReportValue FindValueByParent(ReportValue parent)
		{
			foreach (ReportValue rv in valuesByNickname.Values)
			{
				if (rv.Parent == parent)
					return rv;
			}
			return null;
		}
		
		internal void AddValue(ReportValue value)
        {
			// Setting an existing nickname replaces the value but keeps its original position in
			// the order.
			valuesByNickname[value.Nickname] = value;
			orderedNicknames.Add(value.Nickname);
		}

		public void SetValue(string nickname, string value)
        {
			SetValue(nickname, value, Color.Empty);
		}

		public void SetValue(string nickname, string value, Color backColor)
        {
			// Nicknames are trimmed here, so " a" and "a" name the same cell; FindValueByNickname
			// does not trim, so callers there must pass the trimmed form.
			nickname = nickname.Trim();
			if (value == null)
				value = "";
			else
				value = value.Trim();
			ReportValue rvalue = FindValueByNickname(nickname);
			if (rvalue == null)
            {
				rvalue = new ReportValue(nickname);
				AddValue(rvalue);
			}
			rvalue.Title = value;
			rvalue.BackColor = backColor;
			// Fires on every call, even when the text and colour are unchanged.
			FireReportGroupEvent();
		}

		public List<ReportValue> Values
        {
			get
            {
				// A new list is built on each read, so indexing Values inside a loop rebuilds it
				// every time.
				List<ReportValue> ret = new List<ReportValue>();
                foreach (string rvnn in orderedNicknames)
                {
					ret.Add(valuesByNickname[rvnn] as ReportValue);
				}
				return ret;
			}
		}

		/// <summary>
		/// Gets or sets the color to use as a cell background on a report line.
		/// </summary>
		/// <remarks>
		/// This seems odd given some of the ways that the report is generated e.g. for HTML.
		/// </remarks>
		public Color BackColor
		{
			get
			{
				return this.backColor;
			}
			set
			{
				this.backColor = value;
			}
		}
	}
}
