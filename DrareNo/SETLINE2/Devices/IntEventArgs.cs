/*
 * Event arguments that carry a single integer value to subscribed handlers.
 */
using System;

namespace DrareNo.SETLINE2.Devices
{
	public class IntEventArgs : EventArgs
	{
		public int value;
		public IntEventArgs(int val)
		{
			value = val;
		}
	}
}
