using System;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>A property holding a table of decimal X/Y value pairs; both arrays always have the same length.</summary>
    public class InteractiveTable: InteractiveProperty
    {
        /// <summary>Access and modification to arrays have to be sechronized to guarantee conherency</summary>
        protected readonly object valueLock = new object ( );

        /// <summary>Default X values given to the constructor</summary>
        private readonly decimal [] defaultX;
        /// <summary>Default Y values given to the constructor</summary>
        private readonly decimal [] defaultY;

        /// <summary>X Array containing measured data, always identical to length of Y Array!</summary>
        private decimal [] xValues;
        /// <summary>Y Array containing measured data, always identical to length of X Array!</summary>
        private decimal [] yValues;

        /// <summary>Minimum X value of the internal table (not XMinInput!)</summary>
        private decimal xMin = Decimal.MaxValue;
        /// <summary>Maximum X value of the internal table (not XMaxInput!)</summary>
        private decimal xMax = Decimal.MinValue;

        /// <summary>Minimum Y value of the internal table (not YMinInput!)</summary>
        private decimal yMin = Decimal.MaxValue;
        /// <summary>Maximum Y value of the internal table (not YMaxInput!)</summary>
        private decimal yMax = Decimal.MinValue;

        // Standard operation mode, only InteractiveTable can restore defaults!
        public InteractiveTable ( InteractiveObject io, String name, bool readOnly, decimal [] x, decimal [] y )
            : base ( io, name, readOnly )
        {
            CheckArguments ( x, y ); // both arrays present and of equal length?

            // The caller's arrays are stored by reference, not copied, so changing them later also
            // changes the defaults; the current values start as a copy of them.
            defaultX = x; defaultY = y;
            xValues  = ( decimal [] ) defaultX.Clone ( ); yValues  = ( decimal [] ) defaultY.Clone ( );
            // The minimum and maximum are computed at once so XMin and the other range properties
            // are valid right after construction.
            ScanMinMax ( );
        }

        // derived classes can implement clipping or alarming mechanisms which operate with only a subset of the data
        protected InteractiveTable ( InteractiveObject io, String name, bool readOnly )
            : base ( io, name, readOnly )
        {
        }

        /// <summary>Resets the array to the value provided by the constructor</summary>
        /// <remarks>Be careful overriding this method - but it is your duty to call it if you do!</remarks>
        public override void Reset ( )
        {
            lock ( valueLock )
            {
                // Reset notifies only when the contents differ, so restoring values that already
                // match raises no event.
                if ( !Toolkit.AreEquals ( xValues, defaultX ) || !Toolkit.AreEquals ( yValues, defaultY ) )
                {
                    // The protected constructor leaves the defaults null, so derived classes that
                    // use it must override Reset.
                    xValues = ( decimal [] ) defaultX.Clone ( ); yValues = ( decimal [] ) defaultY.Clone ( );
                    ScanMinMax ( );
                    OnPropertyUpdated ( );
                }
            }
        }

        /// <summary>Used in device methods to check that both arrays are present and have the same size</summary>
        protected void CheckArguments ( decimal [] x, decimal [] y )
        {
            if ( ( x == null ) || ( y == null ) )
            {
                throw new ArgumentNullException ( );
            }
            if ( x.Length != y.Length )
            {
                throw new ArgumentException ( );
            }
        }

        /// <summary>Overwrites the data with an update request. Notifies attached GUI elements.</summary>
        /// <remarks>Stores a reference, but you must not overwrite this array somewhere else! This will have catastrophic results!</remarks>
        public virtual void Update ( decimal [] x, decimal [] y )
        {
            // Arguments are checked before taking the lock, so bad input throws without changing
            // anything.
            CheckArguments ( x, y );
            lock ( valueLock )
            {
                // Equal contents change nothing and fire no event, so updating with the same data
                // does not refresh the GUI.
                if ( !Toolkit.AreEquals ( xValues, x ) || !Toolkit.AreEquals ( yValues, y ) )
                {
                    xValues = x; yValues = y;
                    ScanMinMax ( );

                    // The event is raised while valueLock is held, so handlers run under the lock
                    // and can read the table consistently.
                    OnPropertyUpdated ( );
                    DebugOutput ( );
                }
            }
        }

        /// <summary>Overwrites the data with a write request. Informs the devices that Write request with data completed.</summary>
        /// <remarks>Stores a reference, but you must not overwrite this array somewhere else! This will have catastrophic results!</remarks>
        public virtual void Write ( decimal [] x, decimal [] y )
        {
            CheckArguments ( x, y );
            lock ( valueLock )
            {
                if ( !Toolkit.AreEquals ( xValues, x ) || !Toolkit.AreEquals ( yValues, y ) )
                {
                    xValues = x; yValues = y;
                    ScanMinMax ( );

                    // PropertyWritten handlers run under valueLock; a handler that waits on
                    // another thread needing this lock will deadlock.
                    OnPropertyWritten ( );
                    DebugOutput ( );
                }
            }
        }

        private void DebugOutput ( )
        {
        }

        /// <summary>Evaluates the minimum and maximum for both axis</summary>
        private void ScanMinMax ( )
        {
            // An empty table reports 0 for every bound instead of the MaxValue and MinValue
            // starting points.
            if ( xValues.Length == 0 )
            {
                xMin = 0; xMax = 0;
                yMin = 0; yMax = 0;
            }
            else
            {
                xMin = Decimal.MaxValue; xMax = Decimal.MinValue;
                yMin = Decimal.MaxValue; yMax = Decimal.MinValue;
                // X and Y share one loop because CheckArguments guarantees both arrays have the
                // same length.
                for ( int c = 0; c < xValues.Length; c++ )
                {
                    if ( xValues [c] < xMin )
                        xMin = xValues [c];
                    if ( xValues [c] > xMax )
                        xMax = xValues [c];
                    if ( yValues [c] < yMin )
                        yMin = yValues [c];
                    if ( yValues [c] > yMax )
                        yMax = yValues [c];
                }
            }
        }

        /// <summary>Access to a single value within the X range (used by plotters, etc.)</summary>
        public virtual decimal GetX ( int index )
        {
            // Reads happen without valueLock; an index outside 0 to Size-1 throws
            // IndexOutOfRangeException.
            return xValues [index];
        }

        /// <summary>Access to a single value within the Y range (used by plotters, etc.)</summary>
        public virtual decimal GetY ( int index )
        {
            return yValues [index];
        }

        /// <summary>Used by computers - modifies the hidden array without notifying the property devices! Returns true if array has changed!</summary>
        public bool SetYSilently ( int index, decimal value )
        {
            // The array is changed without taking the lock, and YMin and YMax are not
            // recalculated.
            Decimal currentValue = yValues [index];
            // The change also affects the array the caller passed to Update or Write.
            yValues [index] = value;
            return ( currentValue != value ); // true if value has changed!
        }

        /// <summary>Length of the hidden array, always identical to Y and X!</summary>
        public virtual int Size
        {
            get
            {
                return xValues.Length;
            }
        }

        /// <summary>Minimum X value stored</summary>
        public virtual decimal XMin
        {
            get
            {
                return xMin; // has nothing to do with XMinInput
            }
        }

        /// <summary>Maximum X value stored</summary>
        public virtual decimal XMax
        {
            get
            {
                return xMax; // has nothing to do with XMaxInput
            }
        }

        /// <summary>Minimum Y value stored</summary>
        public virtual decimal YMin
        {
            get
            {
                return yMin; // has nothing to do with YMinInput
            }
        }

        /// <summary>Maximum Y value stored</summary>
        public virtual decimal YMax
        {
            get
            {
                return yMax; // has nothing to do with YMaxInput
            }
        }

        /// <summary>Minimum X value accepted on "Write" - default = no check</summary>
        public virtual decimal XMinInput
        {
            get
            {
                // Returning the full decimal range means this class itself never rejects an input
                // value.
                return Decimal.MinValue;
            }
        }

        /// <summary>Maximum X value accepted on "Write" - default = no check</summary>
        public virtual decimal XMaxInput
        {
            get
            {
                return Decimal.MaxValue;
            }
        }

        /// <summary>Minimum Y value accepted on "Write" - default = no check</summary>
        public virtual decimal YMinInput
        {
            get
            {
                return Decimal.MinValue;
            }
        }

        /// <summary>Maximum Y value accepted on "Write" - default = no check</summary>
        public virtual decimal YMaxInput
        {
            get
            {
                return Decimal.MaxValue;
            }
        }

        #region Utility methods

        /// <summary>Compares the array to an identical array and returns only true if all values match</summary>
        private bool AreEqual ( decimal [] a1, decimal [] a2 )
        {
            // Null on either side counts as not equal, even when both are null.
            if ( ( a1 == null ) || ( a2 == null ) )
            {
                return false;
            } 
            else if ( a1.Length != a2.Length )
            {
                return false;
            } 
            else
            {
                for ( int c = 0; c < a1.Length; c++ )
                {
                    if ( a1 [c] != a2 [c] )
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Returns true if contents of the tables match</summary>
        public bool EqualsTo ( InteractiveTable table )
        {
            if ( table == null )
            {
                return false;
            }
            // This compares the two tables' arrays without taking either valueLock.
            if ( AreEqual ( xValues, table.xValues ) && AreEqual ( yValues, table.yValues ) )
            {
                return true;
            }
            return false;
        }

        /// <summary>Returns true if internal contents match provided arrays</summary>
        public bool EqualsTo ( decimal [] x, decimal [] y )
        {
            // Null arguments count as not equal instead of throwing an exception.
            if ( ( x == null ) || ( y == null ) )
            {
                return false;
            }
            if ( AreEqual ( xValues, x ) && AreEqual ( yValues, y ) )
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Static methods
        /// <summary>Creates a decimal array with the values first, first + 1, ..., last</summary>
        public static decimal [] CreateIncrementedArray ( int first, int last )
        {
            // Both bounds are included, e.g. first 3 and last 5 give 3, 4, 5; last less than first
            // throws.
            int count = 1 + last - first;
            if ( count <=0 )
            {
                throw new ArgumentException ( );
            }
            decimal [] result = new decimal [count];
            for ( int c = 0; c < count; c++ )
            {
                // Values are whole numbers converted from int, so every step is exactly 1.
                result [c] = first + c;
            }
            return result;
        }

        /// <summary>Creates a decimal array of length count filled with a user defined value</summary>
        public static decimal [] CreateFilledArray ( int filler, int count )
        {
            // A negative count throws OverflowException; a count of zero gives an empty array.
            decimal [] result = new decimal [count];
            for ( int c = 0; c < count; c++ )
            {
                result [c] = filler;
            }
            return result;
        }
        #endregion
    }
}
