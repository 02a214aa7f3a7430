using System;
using System.Collections.Generic;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// An interactive property that manages a Java 'StringIndex'-like
	/// concept (essentially, a list).  It forces itself in both its
	/// implementation and its use to have only the current selected
	/// value be set or read from a predefined list of items.  Values
	/// from outside the list cannot be set.
	/// </summary>
	public class InteractiveList : InteractiveString
	{
		/// <summary>
		/// Invariant: selectedIndex is -1 with selectedValue null, or selectedIndex is a valid
		/// position in listItems with selectedValue equal to listItems[selectedIndex].
		/// </summary>
		private string[] listItems = null;
		private int selectedIndex = -1;
		private string selectedValue = null;
		private readonly Object valueLock = new Object();
		/// <summary>
		/// -1 means no default, and Reset then clears the selection; any other value must be a
		/// valid index or Reset throws IndexOutOfRangeException.
		/// </summary>
		private int defaultIndex = -1;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="io"></param>
		/// <param name="name"></param>
		/// <param name="readOnly"></param>
		public InteractiveList(InteractiveObject io, String name, bool readOnly)
			: base(io, name, readOnly, null)
		{
		}

		/// <summary>
		/// Default value index 
		/// </summary>
		public int DefaultIndex
		{
			get { return defaultIndex; }
			set { defaultIndex = value; }
		}

		/// <summary>
		/// REPLACED WITH Index CONCEPT
		/// <para/> 
		/// Summary description in lost history
		/// </summary>
		public override String Default
		{
			get
			{
                // Defaults are held as an index in DefaultIndex, so reading the text default
                // always throws.
                throw new System.Exception();
			}
		}
        
		/// <summary>
		/// Summary description in lost history
		/// </summary>
		public override void Reset()
		{
			if (defaultIndex == -1)
			{
				lock ( valueLock )
				{
					selectedIndex = -1;
					selectedValue = null;
					OnPropertyUpdated();
				}
			}
			else
			{
				Update(defaultIndex);
			}
		}
		
		/// <summary>
		/// Sets the value of the current index.  This method is
		/// thread safe.
		/// </summary>
		/// <param name="index">Index in the list</param>
		/// <param name="oed">Event to fire</param>
		private void DoChangeSelection(int index, InteractiveProperty.OnEventDelegate oed)
		{
			// The previous selection is restored if the event handler throws, and the handler is
			// run a second time so listeners see the restored value.
			int oldIndex = selectedIndex;
			String oldValue = selectedValue;
			selectedIndex = index;
			selectedValue = listItems[index];
			try
			{
				oed();
			}
			catch(Exception e)
			{
				selectedIndex = oldIndex;
				selectedValue = oldValue; 
				// In the case of the thread being interrupted or aborted,
				// do not attempt to use that thread to report or re-attempt
				// the exception.
				if ( !DontCatch(e) )
					oed();
				throw;
			}
		}

		/// <summary>
		/// Gets the position of the given string value in the list.
		/// </summary>
		/// <param name="s">A string to seek in the list.</param>
		/// <returns>The position in the list, counting from 0.</returns>
		public int IndexOf( string s )
		{
			// Compares with ordinal string equality, so matching is case-sensitive; throws
			// NullReferenceException if Items has never been set.
			if ( s == null ) return -1;
			
			for (int i = 0; i < listItems.Length; i++)
			{
				if (listItems[i] == s)
					return i;
			}
			return -1;
		}

		private void SetValue(String value, InteractiveProperty.OnEventDelegate oed)
		{
			int index = IndexOf(value);
			if (index == -1)
			{
				string s = string.Format("Value \"{0}\" is not available in \"{1}\" property",
					value, DisplayName);
				throw new IndexOutOfRangeException(s);
			}
			
			// Always true once IndexOf has matched; the inner check then skips the event when the
			// selection is unchanged.
			if (listItems[index] == value)
			{
				if (selectedIndex != index || selectedValue != listItems[index])
				{
					DoChangeSelection(index, oed);
				}
			}
		}
		
		/// <summary>
		/// Summary description in lost history
		/// </summary>
		public override String Value
		{
			get
			{
				return selectedValue;
			}			
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public override void Update(string value)
		{
			lock( valueLock )
			{
				SetValue(value, new OnEventDelegate(this.OnPropertyUpdated));
			}
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public override void Write(string value)
		{
			lock( valueLock )
			{
				SetValue(value, new OnEventDelegate(this.OnPropertyWritten));
			}
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public void WriteOrUpdate(string value)
		{
			lock( valueLock )
			{
				// Online devices get a write event, offline ones only an update; the choice is
				// made under valueLock so it stays paired with the change.
				if ( Device.Online )
				{
					SetValue(value, new OnEventDelegate(this.OnPropertyWritten));
				}
				else
				{
					SetValue(value, new OnEventDelegate(this.OnPropertyUpdated));
				}
			}
		}
		
		private void SetIndex(int value, InteractiveProperty.OnEventDelegate oed)
		{
			// For example, with three items only 0, 1 and 2 are accepted; -1 cannot be used to
			// clear the selection, so Reset with no default clears it directly.
			if (value >= 0 && value < listItems.Length)
			{
				if (selectedIndex != value || selectedValue != listItems[value])
				{
					DoChangeSelection(value, oed);
				}				
			}
			else
			{
				throw new IndexOutOfRangeException("Not in the list");
			}
		}

		/// <summary>
		/// Gets the current index in the list to which this selected value
		/// is dedicated (or, rather, is restricted to).  Returns -1 if the
		/// current value is not on the list.
		/// </summary>
		public int Index
		{
			get
			{
				return selectedIndex;				
			}
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="index"></param>
		public void Update(int index)
		{
			lock( valueLock )
			{
				SetIndex(index, new OnEventDelegate(this.OnPropertyUpdated));
			}
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="index"></param>
		public void Write(int index)
		{
			lock( valueLock )
			{
				SetIndex(index, new OnEventDelegate(this.OnPropertyWritten));
			}
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="index"></param>
		public void WriteOrUpdate(int index)
		{
			lock( valueLock )
			{
				if ( Device.Online )
				{
					SetIndex(index, new OnEventDelegate(this.OnPropertyWritten));
				}
				else
				{
					SetIndex(index, new OnEventDelegate(this.OnPropertyUpdated));
				}
			}
		}
		
		/// <summary>
		/// Sets the list of legal items in this List, and attempts
		/// to keep the selected value to that previously used.
		/// If it was not on the list, then it is chosen to be
		/// the first item listed.
		/// </summary>
		public string[] Items
		{
			get
			{
				return listItems;
			}
			set
			{
				// Implementation note:  This is the most delicate
				// of methods in this class.  This should not be 
				// considered thread-safe in any way which would reduce
				// the threads to some state laterally.

				lock( valueLock )
				{
					// The old text is kept so the same item stays selected by value even if its
					// position changed: ["A","B"] with "B" selected, replaced by ["B","C"], keeps
					// "B" at index 0.
					string lastValue = selectedValue;
					listItems = value;
					selectedIndex = -1;
					selectedValue = null;
					// A null or empty list leaves the selection at -1 and null; otherwise a value
					// missing from the new list falls back to the first item.
					if (listItems != null && listItems.Length >= 1)
					{
						int val = this.IndexOf(lastValue);
						if (val == -1)
						{
							selectedIndex = 0;
							selectedValue = listItems[0];
						}
						else
						{
							selectedIndex = val;
							selectedValue = listItems[val];
						}
					}
					// The update event fires even when neither the list nor the selection changed
					// in effect.
					OnPropertyUpdated();  // Definitely sort of a special case here...but we always want to do this
				}
			}
		}

        /// <summary>
        /// Get the list of pictures from the interactive object
        /// </summary>
        public class PictureList : InteractiveList
        {
            public PictureList(InteractiveObject io, String name) : base(io, name, false)
            {
                this.Items = io.PictureNames.ToArray(); ;
                // The default is the first picture name, so Reset throws IndexOutOfRangeException
                // if the object has no pictures.
                this.DefaultIndex = 0;
            }
        }                
	}
}
