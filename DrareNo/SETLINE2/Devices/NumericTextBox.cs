using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// A read-only text box showing a decimal value as it is given, with its own decimals.
	/// </summary>
	public class NumericTextBox : TextBox
	{
		private decimal value;

		public NumericTextBox()
		{
			this.ReadOnly = true;
			this.TextAlign = HorizontalAlignment.Right;
		}

		public decimal Value
		{
			get { return value; }
			set
			{
				this.value = value;
				this.Text = value.ToString();
			}
		}
	}
}
