using System;
using System.Text;

namespace DrareNo.SETLINE2
{	
	/// <summary>
	/// A decimal class that reliably represents a 128-bit floating point
	/// (albeit with non-standard QuasiNaN) number.  Furthermore, when 
	/// representing a C/C++/D primitive type in the comunication
	/// struct, then the representations that arrive from a different
	/// language may not have been properly masked or repretented in
	/// that 128-bit floating point domain.
	/// </summary>
	public class InteractiveDecimal : InteractiveProperty
	{
		private readonly decimal defaultValue;
		private readonly decimal defaultMin;
		private readonly decimal defaultMax;

		/// <summary>
		/// Constructs an InteractiveDecimal property
		/// </summary>
		/// <param name="io">A reference to the parent, i.e., an InteractiveObject</param>
		/// <param name="name">The name of the property</param>
		/// <param name="readOnly">If true, the value cannot be updated from the .NET
		/// side.</param>
		/// <param name="defaultValue">The default value of the property</param>
		public InteractiveDecimal(InteractiveObject io, String name, bool readOnly, decimal defaultValue) : 
			this(io, name, readOnly, defaultValue, Decimal.MinValue, Decimal.MaxValue)
		{
		}

		/// <summary>
		/// Placeholder limits that both constructors replace with defaultMin and defaultMax before
		/// use.
		/// </summary>
		private decimal minimum = Int32.MinValue;
		private decimal maximum = Int32.MaxValue;

		private decimal decimalValue = 0;
		
		protected readonly object valueLock = new object();

        private bool castErrorCondition = false;

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="io"></param>
		/// <param name="name"></param>
		/// <param name="readOnly"></param>
		/// <param name="defaultValue"></param>
		/// <param name="defaultMin"></param>
		/// <param name="defaultMax"></param>
		public InteractiveDecimal(InteractiveObject io, 
			string name, bool readOnly, decimal defaultValue, 
			decimal defaultMin, decimal defaultMax) : 
			base(io, name, readOnly)
		{
			this.defaultValue = defaultValue;
			this.defaultMin = defaultMin;
			this.defaultMax = defaultMax;
			
			this.decimalValue = defaultValue;
			
			this.minimum = defaultMin;
			this.maximum = defaultMax;
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		public override void Reset()
		{
			lock ( valueLock )
			{
				// Nothing fires when limits and value are already at their defaults; otherwise one
				// update event fires for all three changes.
				if (minimum != defaultMin || maximum != defaultMax || decimalValue != defaultValue)
				{
					minimum = defaultMin;
					maximum = defaultMax;
					decimalValue = defaultValue;
					OnPropertyUpdated();
					// Validity is rechecked after the event, so listeners to the update event
					// still see the old Valid flag.
					CheckMinMax();
				}
			}
		}

		/// <summary>
		/// Gets and sets the Minimum value of the property.  If the value
		/// falls below this value (even momentarily), then the 
		/// <seealso cref="InteractiveProperty"/>.<see cref="InteractiveProperty.Valid"/> flag 
		/// is set to false and a <seealso cref="InteractiveProperty"/>.<see cref="OnValidityChanged"/> event 
		/// may be fired to allow appropriate action to be taken.
		/// </summary>
		public virtual decimal Minimum
		{
			get
			{
				return minimum;
			}
			set
			{
				lock ( valueLock )
				{
					if ( minimum != value )
					{
						// Changing a limit does not clamp the value; it only sets Valid from the
						// new range.
						minimum = value;
						OnPropertyUpdated();
						CheckMinMax();
					}
				}
			}
		}

		/// <summary>
		/// Gets and sets the Maximum value of the property.  If the value
		/// exceeds this value (even momentarily), then the 
		/// <seealso cref="InteractiveProperty"/>.<see cref="InteractiveProperty.Valid"/> flag 
		/// is set to false and a <seealso cref="InteractiveProperty"/>.<see cref="OnValidityChanged"/> event 
		/// may be fired to allow appropriate action to be taken.  
		/// <para/>
		/// NOTE:  Additionally, sub-classes may use the Maximum as a scaling
		/// factor between, say, % of opening and absolute position 
		/// measurements.
		/// </summary>
		public virtual decimal Maximum
		{
			get
			{
				return maximum;
			}
			set
			{
				lock ( valueLock )
				{
					if ( maximum != value )
					{
						maximum = value;
						OnPropertyUpdated();
						CheckMinMax();
					}
				}
			}
		}

		private void CheckMinMax()
		{
			// Both limits are inclusive: with Minimum 0 and Maximum 100, values 0 and 100 are
			// valid and 100.5 is not.
			if (this.Value > this.Maximum)
			{
				this.Valid = false;
			} 
			else if (this.Value < this.Minimum)
			{
				this.Valid = false;
			}
			else
			{
				this.Valid = true;
			}
		}
		
		private void SetValue(decimal value, OnEventDelegate oed, string action, bool forced)
		{
			// forced lets ForcedWrite fire the write event even when the value is unchanged.
			if (this.decimalValue != value || forced)
			{
				decimal oldValue = this.decimalValue;
				this.decimalValue = value;
				// A null delegate stores the value without any event, as SetSilently does, but
				// validity is still checked.
				if ( oed != null )
				{
					try
					{
						oed.Invoke();
					}
					catch(Exception e)
					{
						// In the case of the thread being interrupted or aborted,
						// do not attempt to use that thread to report or re-attempt
						// the exception.
						this.decimalValue = oldValue;
						if ( !DontCatch(e) )
							oed.Invoke();
						throw;
					}
				}
				// Not reached when the handler throws, so Valid keeps its earlier state in that
				// case.
				CheckMinMax();
			}
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		public virtual decimal Value
		{
			get
			{
				return this.decimalValue;
			}
		}
		/// <summary>
		/// Summary description in lost history
		/// </summary>
		public virtual decimal Default
		{
			get
			{
				return this.defaultValue;
			}

		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public virtual void Update(decimal value)
		{
			lock ( valueLock )
			{
				SetValue(value, new OnEventDelegate(this.OnPropertyUpdated), "Update", false);
			}
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public void Update(double value)
		{
            try {
			    // Converting a double outside the decimal range, or NaN or an infinity, throws
			    // OverflowException; the stored value is then left as it was and only the
			    // cast-error flag is set.
			    Update((decimal) value);
                // A later successful conversion clears the flag, so the property becomes valid
                // again on the next good value.
                CastErrorCondition = false;
            }
            catch( OverflowException )            
            {
                CastErrorCondition = true;
            }

		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public void Update(float value)
		{
            try {
			    Update((decimal) value);
                CastErrorCondition = false;
            }
            catch( OverflowException )            
            {
                CastErrorCondition = true;
            }
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public void Update(int value)
		{
			// Every int fits in a decimal, so no overflow handling is needed here.
			Update((decimal) value);
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public virtual void Write(decimal value)
		{
			lock ( valueLock )
			{
				SetValue(value, new OnEventDelegate(this.OnPropertyWritten), "Write", false);
			}
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public void ForcedWrite(decimal value)
		{
			lock ( valueLock )
			{
				SetValue(value, new OnEventDelegate(this.OnPropertyWritten), "Write", true);
			}
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public void Write(double value)
		{
            try {
			    Write((decimal) value);
                CastErrorCondition = false;
            }
            catch( OverflowException )            
            {
                CastErrorCondition = true;
            }
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public void Write(float value)
		{
            try {
			    Write((decimal) value);
                CastErrorCondition = false;
            }
            catch( OverflowException )            
            {
                CastErrorCondition = true;
            }
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public void Write(int value)
		{
			Write((decimal) value);
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		public override StringBuilder GetTooltipText()
		{
			StringBuilder sb = base.GetTooltipText();
			// Lines end in CR LF to match the base tooltip text.
			sb.Append("Minimum: ").Append(this.Minimum).Append("\r\n");
			sb.Append("Maximum: ").Append(this.Maximum).Append("\r\n");
			return sb;
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public void SetSilently( byte value )
		{
			lock ( valueLock )
			{
				SetValue( value, null, "Set", false );
			}
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		/// <param name="value"></param>
		public void WriteOrUpdate(decimal value)
		{
			lock ( valueLock )
			{
				if ( Device.Online )
				{
					SetValue(value, new OnEventDelegate(this.OnPropertyWritten), "Write", false);
				}
				else
				{
					SetValue(value, new OnEventDelegate(this.OnPropertyUpdated), "Update", false);
				}
			}
		}
		
		/// <summary>
		/// Summary description in lost history
		/// </summary>
		protected override bool InternalValidityFlag
		{
			get
			{
				// Invalid while the last conversion to decimal overflowed.
				bool val = true;
				// The property reads as invalid while the last double or float conversion
				// overflowed.
				val &= !CastErrorCondition;
				return val;
			}
		}

		/// <summary>
		/// Summary description in lost history
		/// </summary>
		protected bool CastErrorCondition 
		{
			get
			{
				return castErrorCondition;
			}
			set 
			{
				if (value != castErrorCondition)
				{
					castErrorCondition = value;
					// The changed event fires only when the flag actually flips, not on every
					// conversion.
					OnPropertyChanged();
				}
			}
		}
	}
}
