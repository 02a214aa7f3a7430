using System;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// family of static methods to convert degree/celsius, mmHg/mTorr and similar
	/// </summary>
	public static class ZENRETIX_Convert
	{
		/// <summary>
		/// Converts the limits of a caliber from one unit to another
		/// </summary>
		/// <param name="cal"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		public static ZENRETIX_Caliber Convert(ZENRETIX_Caliber cal, ZENRETIX_Input.Units from, ZENRETIX_Input.Units to)
		{
			// All four limits are converted with the same units, so the caliber's shape is kept
			// and only its scale and offset change.
			ZENRETIX_Caliber n = new ZENRETIX_Caliber(cal,
				Convert(cal.SuggestedMinimum, from, to),
				Convert(cal.SuggestedMaximum, from, to),
				Convert(cal.AbsoluteMinimum, from, to),
				Convert(cal.AbsoluteMaximum, from, to));

			return n;
		}

		/// <summary>
		/// Converts a value from one unit to another
		/// </summary>
		/// <param name="value"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		public static decimal Convert(decimal value, ZENRETIX_Input.Units from, ZENRETIX_Input.Units to)
		{
			switch (from)
			{
				case ZENRETIX_Input.Units.C: return Convert_From_C(value, to);
				case ZENRETIX_Input.Units.F: return Convert_From_F(value, to);
			}

			// Units other than C and F pass through unchanged; this covers non-temperature units
			// too.
			return value;
		}

		/// <summary>
		/// Converts a value in degrees Celsius to another unit
		/// </summary>
		/// <param name="value"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		public static decimal Convert_From_C(decimal value, ZENRETIX_Input.Units to)
		{
			switch (to)
			{
					// already in degeres
				case ZENRETIX_Input.Units.C: return value;
					// convert to F
				case ZENRETIX_Input.Units.F: return 1.8m * value + 32.0m;
			}

			// protection mode
			return value;
		}

		/// <summary>
		/// Converts a value in degrees Fahrenheit to another unit
		/// </summary>
		/// <param name="value"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		public static decimal Convert_From_F(decimal value, ZENRETIX_Input.Units to)
		{
			switch (to)
			{
					// convert to C
				case ZENRETIX_Input.Units.C: return (value - 32.0m) / 1.8m;
					// already in F
				case ZENRETIX_Input.Units.F: return value;
			}

			// protection mode
			return value;
		}
	}
}
