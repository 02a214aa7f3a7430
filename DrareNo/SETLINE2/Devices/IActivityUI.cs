using System;
using System.Drawing;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Unifies update and reset orders for each object in our objects directories
	/// </summary>
	public interface IActivityUI
	{
		Color HighlightColor{ get; set; }
	
		/// <summary>
		/// Raised when Valid may have changed.
		/// </summary>
		event EventHandler ValidityChanged; 
		bool Valid { get; }

		/// <summary>
		/// Applies the pending edits of every object in the directory.
		/// </summary>
		void ApplyToAll();  
		void CancelToAll();
	}
}
