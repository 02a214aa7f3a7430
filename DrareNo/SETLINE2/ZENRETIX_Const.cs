/*
 * Holds USB vendor and product identifiers and device type codes as compile-time constants.
 */
namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Product IDs are meant to be paired with DRARENO_VENDOR_ID. FREESCALE_VENDOR_ID is a separate
	/// vendor value.
	/// </summary>
	public static class ZENRETIX_Const
	{
		// Vendor ID
		public const int DRARENO_VENDOR_ID = 0x2824;
			
		// Xalis 9000 A
		public const int XALIS_9000_A_PID = 0x0101;

		// Xalis 1000
		public const int XALIS_1000_PID = 0x0101;
		
		// Telis 9000 B
		public const int TELIS_9000_B_PID = 0x0301;
		
		// Eolis 3000 B
		public const int EOLIS_3000_B_PID = 0x0401;

		// WK-6000-B
		public const int WK_6000_B_PID = 0x0501;
		
		// Line B
		public const int LINE_B_PID = 0x0801;

		// Uhlis 3000
		public const int UHLIS_3000_PID = 0x0701;

		// Freescale Vendor ID
		public const int FREESCALE_VENDOR_ID = 0x15A2;

		// Types appareils
		public const byte TYPE_APPAREIL_WKT       = (byte)'C';
		/// <summary>
		/// Each type code is a single ASCII character stored as a byte, so the codes stay one byte
		/// wide.
		/// </summary>
		public const byte TYPE_APPAREIL_TELIS     = (byte)'^';
		public const byte TYPE_APPAREIL_EOLIS     = (byte)'_';
		public const byte TYPE_APPAREIL_XALIS     = (byte)'`';
		public const byte TYPE_APPAREIL_EOLIS_TOR = (byte)'a';
		public const byte TYPE_APPAREIL_EOLIS_AFA = (byte)'d';
		public const byte TYPE_APPAREIL_UHLIS     = (byte)'e';    
	}
}
