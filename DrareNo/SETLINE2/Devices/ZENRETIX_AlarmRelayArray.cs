/*
 * Gives one-based read access to a fixed array of alarm relays.
 */
using System;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;


namespace DrareNo.SETLINE2.Devices
{
	public class ZENRETIX_AlarmRelayArray
	{
		private readonly ZENRETIX_AlarmRelay[] alarms;
		private int count;//count alarm
		public ZENRETIX_AlarmRelayArray(ZENRETIX_AlarmRelay[] array)
		{
			count = array.Length;
			this.alarms = array;
		}
		private int Count
		{
			get
			{
				return count;
			}
			set
			{
				count = value;
			}
		}
		public ZENRETIX_AlarmRelay this[int index]
		{
			get
			{
				// Indexes run 1 to count: with three relays, 3 reads alarms[2], while 0 or 4
				// throws.
				if ((index < 1) || (index > count))
					throw new IndexOutOfRangeException();

				return alarms[index-1];
			}
		}
	}
}
