using System;
namespace DrareNo.SETLINE2
{	
	/// <summary>
	/// Text property with a default and a length limit; the limit is only reported through
	/// MaxLength, and values are stored without checking it.
	/// </summary>
	public class InteractiveString : InteractiveProperty
	{
		private readonly String defaultValue;
		private readonly int maxLength;
        
		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="io">The parent object of this property</param>
		/// <param name="name">The name of this interactive property.</param>
		/// <param name="readOnly">Whether to read only the value or not</param>
		/// <param name="defaultValue">The default value of the property</param>
		public InteractiveString(InteractiveObject io, String name, bool readOnly, String defaultValue) : 
			this(io, name, readOnly, defaultValue, Int16.MaxValue)
		{
		}

		private string stringValue = null;
		
		private readonly Object valueLock = new Object();
		
		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="io"></param>
		/// <param name="name"></param>
		/// <param name="readOnly"></param>
		/// <param name="defaultValue"></param>
		/// <param name="maxLength"></param>
		public InteractiveString(InteractiveObject io, String name, bool readOnly, string defaultValue, int maxLength) : 
			base(io, name, readOnly)
		{
			this.defaultValue = defaultValue;
			stringValue = defaultValue;
			this.maxLength = maxLength;
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		public override void Reset()
		{
			this.Update(this.defaultValue);
		}
        
		private void SetValue(string value, OnEventDelegate oed)
		{
			lock(valueLock)
			{
			    // Uses ordinal string equality, so a change of case counts as a change and fires
			    // the event.
			    if (stringValue != value) 
			    {
			    	string oldValue = stringValue;
			    	stringValue = value;
			    	try
			    	{
			    	    oed.Invoke();
			    	}
			    	catch(Exception e)
			    	{
			    		// The handler runs once with the new value; on failure the old value is
			    		// restored, the handler runs again unless the thread is being interrupted
			    		// or aborted, and the exception still goes to the caller.
			    		stringValue = oldValue;
						// In the case of the thread being interrupted or aborted,
						// do not attempt to use that thread to report or re-attempt
						// the exception.
						if ( !DontCatch(e) )
							oed.Invoke();
			    		throw;
			    	}
			    }
			}
		}
		
		/// <summary>
		/// Summary description in lost history
		/// </summary>
		public virtual String Value
		{
			get
			{
			    return stringValue;
			}
			
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		public virtual String Default
		{
			get
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public virtual void Update(string value)
		{
			SetValue(value, new OnEventDelegate(this.OnPropertyUpdated) );
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public virtual void Write(string value)
		{
			SetValue(value, new OnEventDelegate(this.OnPropertyWritten));
		}
		
		/// <summary>
		/// Returns the maximum number of characters that can be in this
		/// InteractiveString.  This is useful if you want to display
		/// the value in some form of text box.
		/// </summary>
		public int MaxLength
		{
			get 
			{ 
				return maxLength; 
			}
		}
	}
}
