/*
 * Defines two fixed, fully opaque colours as shared, read-only static values.
 */
using System.Drawing;

namespace DrareNo.SETLINE2.Devices
{
	public static class ZENRETIX_ULCOS_Const
	{
		/// <summary>
		/// With only red, green and blue given, FromArgb sets alpha to 255.
		/// </summary>
		public static readonly Color PrimaryColor = Color.FromArgb(0xFF, 0x8B, 0x43);

		public static readonly Color SecondaryColor = Color.FromArgb(0xF3, 0xAA, 0x41);
	}
}
