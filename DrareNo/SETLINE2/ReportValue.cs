namespace DrareNo.SETLINE2
{
	using System.Drawing;


	/// <summary>
	/// One cell of a report: a nickname (code name) and a title (the text shown), with an optional
	/// parent for nested column headers and a background colour. Compared by reference.
	/// </summary>
	public class ReportValue
	{
		private readonly ReportValue parent;
		private readonly string nickname;
		private string title;
		private Color backColor = Color.Empty;


		public ReportValue(string nickname) : this(null, nickname, null)
		{
		}

		public ReportValue(ReportValue parent, string nickname, string title)
		{
			this.parent = parent;
			this.nickname = nickname;
			this.title = title;
		}

		public string Nickname
		{
			get
			{
				return nickname;
			}
		}

		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}

		public ReportValue Parent
		{
			get
			{
				return parent;
			}
		}

		public Color BackColor
		{
			get
			{
				return backColor;
			}
			set
			{
				backColor = value;
			}
		}
	}
}
