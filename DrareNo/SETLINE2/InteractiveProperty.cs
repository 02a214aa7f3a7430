using System;
using System.IO;
using System.Text;
using System.Xml;

namespace DrareNo.SETLINE2
{
    /// <summary>This class is the basis for an infinitude of sub-classes that implement a value plus some additional attributes 
    /// that provide a link to the device and extended direct editing capabilities.</summary>
    /// <remarks>This class provides information about the nature of the property: read-only, busy, supported, valid.</remarks>
    public abstract class InteractiveProperty: IDisposable
    {
        public delegate void OnEventDelegate ( );

        /// <summary>This event is fired after the value of a property has been updated, i.e. read without being written, or written.</summary>
        public event EventHandler PropertyUpdated;
        /// <summary>This event is fired after a value has been written</summary>
        public event EventHandler PropertyWritten;

        /// <summary>This event is fired if the device gets busy (e.g. because its being read out), or busy state terminates</summary>
        public event EventHandler PropertyBusy;

        /// <summary>This event is fired if read-only state or validity change</summary>
        public event EventHandler PropertyChanged;

        /// <summary>Provides and remembers the description string delavered by factory methods</summary>
        private String description = null;

        /// <summary>Manages read-write state while device is busy</summary>
        private bool isTemporarilyReadOnly = false;

        /// <summary>Identifying busy-state </summary>
        private bool isBusy = false;

        /// <summary>Locks the property (and its activities) if device is supported by other features</summary>
        private bool isSupported = true;

        /// <summary>Reserved for general validation purpose</summary>
        private bool userValidityFlag = true;

        /// <summary>Standard constructor, creates a Defective Property backed by a device</summary>
        public InteractiveProperty ( InteractiveObject io, String name, bool readOnly )
        {
            // The device may be null, as in the script factory; KeyName and the tooltip check for
            // that.
            iobject = io;
            propertyName = name;
            isPermanentlyReadOnly = readOnly;
        }

        /// <summary>Resets all defective properties to the provided value</summary>
        public abstract void Reset ( );

        #region IDisposable Members

        public virtual void Dispose ( )
        {
            PropertyUpdated = null;
            PropertyWritten = null;
            PropertyBusy = null;
            PropertyChanged = null;
        }

        #endregion

        #region STATIC CONSTRUCTOR    // used by script engines: http://en.wikipedia.org/wiki/Factory_method_pattern , http://en.wikipedia.org/wiki/Reflection_(computer_science)

        /// <summary>Static member used to create instances of named types /used as variables in scripts</summary>
        public static InteractiveProperty Create ( String type, String name )
        {
            switch ( type )
            {
                case "InteractiveString":
                    // Script variables have no device and start with a null value.
                    InteractiveProperty variable = new InteractiveString ( null, name, false, null );
                    return variable;
            }
            throw new InvalidOperationException ( "unknown type" );
        }

        #endregion


        /// <summary>If enabled("Read-Write"), the object can read from and write to device.</summary>
        /// <remarks>A property is read-only if it was created read-only or has been set read-only temporarily.</remarks>
        public virtual bool IsReadOnly
        {
            get
            {
                return isPermanentlyReadOnly || isTemporarilyReadOnly;
            }
            set
            {
                // Only the temporary flag changes; a property created read-only stays read-only
                // whatever value is set here.
                if ( isTemporarilyReadOnly != value )
                {
                    isTemporarilyReadOnly = value;
                    OnPropertyChanged ( );
                }
            }
        }

        /// <summary>
        /// Same as the IsReadOnly setter, but only derived classes can call it.
        /// </summary>
        protected void SetReadOnly ( bool ro )
        {
            if ( ro != isTemporarilyReadOnly )
            {
                isTemporarilyReadOnly = ro;
                OnPropertyChanged ( );
            }
        }

        /// <summary>Fires the PropertyChanged event, e.g. after read-only state, support or validity changed.</summary>
        public virtual void OnPropertyChanged ( )
        {
            if ( PropertyChanged != null )
            {
                PropertyChanged ( this, EventArgs.Empty );
            }
        }

        /// <summary>This event is fired after the value of a property has been updated, i.e. read without being written, or written.</summary>
        /// <remarks>If this event is fired, the DATA in the object provides valid state.</remarks>
        public virtual void OnPropertyUpdated ( )
        {
            if ( PropertyUpdated != null )
            {
                PropertyUpdated ( this, EventArgs.Empty );
            }
        }

        /// <summary>This event is fired after the value of a property has been written, and the device gets busy</summary>
        /// <remarks>This event is fired prior to OnPropertyUpdated()</remarks>
        public void OnPropertyWritten ( )
        {
            OnPropertyWritten ( true );
        }

        /// <summary>This event is fired after the value of a property has been written, and the device gets busy, the parameter
        /// prohibits the Updated event to be generated. This is only interesting for a device, not for the GUI!</summary>
        /// <remarks>This event is fired prior to OnPropertyUpdated()</remarks>
        public virtual void OnPropertyWritten ( bool update )
        {
            // Busy is set before the handlers run and is cleared in finally, so a handler that
            // throws still ends the busy state.
            SetBusy ( true ); // this guarantees a busy even if the PropertyWritten event is not caught.
            try
            {
                if ( PropertyWritten != null )
                {
                    PropertyWritten ( this, EventArgs.Empty );
                }
                // Passing false skips PropertyUpdated and the GUI refresh it triggers; devices use
                // this to write without updating the display.
                if ( update )
                {
                    OnPropertyUpdated ( );  // This lets the GUI update
                }
            }
            finally
            {
                SetBusy ( false );
            }
        }

        /// <summary>Called by derived classes after a transaction has been completed</summary>
        public virtual bool IsBusy
        {
            get
            {
                return isBusy;
            }
        }

        /// <summary>The derived classes should call this method BEFORE and AFTER a transaction is completed.</summary>
        protected virtual void SetBusy ( bool busy )
        {
            // PropertyBusy fires on every call, even when the busy state does not change.
            isBusy = busy;
            OnPropertyBusy ( );
        }

        protected virtual void OnPropertyBusy ( )
        {
            if ( PropertyBusy != null )
            {
                PropertyBusy ( this, EventArgs.Empty );
            }
        }

        /// <summary>Defines supported state of a device, if not supported the r/w access becomes silently ignored</summary>
        /// <remarks>This method will fire a PropertyChange event - The Display will update and show differently, and the activities associated get disabled</remarks>
        public virtual bool IsSupported
        {
            get
            {
                return isSupported;
            }
            set
            {
                if ( isSupported != value )
                {
                    isSupported = value;
                    OnPropertyChanged ( );
                }
            }
        }

        public virtual bool Valid
        {
            get
            {
                // Short-circuit evaluation means a costly InternalValidityFlag check is skipped
                // when the user flag is false.
                return userValidityFlag && InternalValidityFlag; // conditional evaluation: if userValidityFlag is false, InternalValidityFlag is not read
            }
            set
            {
                SetValid ( value );
            }
        }

        /// <summary>The validity flag is used for automatic checks performed on the data, events are fired only in case of a state change</summary>
        private void SetValid ( bool enabled )
        {
            if ( enabled != userValidityFlag )
            {
                userValidityFlag = enabled;
                OnPropertyChanged ( );
            }
        }

        /// <summary>Used for automatic checks, like array size match, range check, etc.</summary>
        protected virtual bool InternalValidityFlag
        {
            get
            {
                return true;
            }
        }

        /// <summary>A description text of the property</summary>
        public String Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        /// <summary>The name of the property</summary>
        public String DisplayName
        {
            get
            {
                return propertyName;
            }
        }

        /// <summary>The key under which the device knows this property, or null if there is no device</summary>
        public String KeyName     // "name.access(3)" or "name.sense", etc.
        {
            get
            {
                if ( iobject == null )
                {
                    return null;
                }
                return iobject.GetKeyName ( this );
            }
        }

        public InteractiveObject Device
        {
            get
            {
                return iobject;
            }
        }

        /// <summary>Writes all relevant data to a file. This method deposits information related to the object. SetLine2 uses XML.</summary>
        public void ToXML ( String dstFile, StreamWriter output )
        {
            String HeadTag = String.Format ( "<property {0}>", XMLAttributes ( ) );
            output.WriteLine ( HeadTag );
            XMLTags ( dstFile, output );
            output.WriteLine ( "</property>" );
        }

        protected virtual String XMLAttributes ( )
        {
            StringBuilder attr = new StringBuilder ( );
            attr.AppendFormat ( "type=\"{0}\" ", GetType ( ).Name );   // identify class
            // The key attribute is left out for properties without a device, because KeyName is
            // null then.
            if ( KeyName != null ) attr.AppendFormat ( "key=\"{0}\" ", KeyName ); // identify object
            return attr.ToString ( );
        }

        protected virtual void XMLTags ( String dstFile, StreamWriter output )
        {
            // no base implementation required
        }

        public virtual void FromXML ( String srcFile, XmlReader input )
        {
            // Attributes must be read before ReadSubtree, while the reader is still on the
            // property element.
            XMLAttributes ( input ); // provided for deriving classes
            XmlReader subTree = input.ReadSubtree ( );
            while ( subTree.Read ( ) ) // read subtags - the first call points to the root tag device at element level
            {
                // The outer reader is checked rather than subTree; both move together because the
                // subtree reader wraps the outer one.
                if ( input.NodeType == XmlNodeType.Element )
                {
                    XMLTag ( srcFile, input );
                }
            }
            // Skip moves the outer reader past this element's end tag so the caller's loop can go
            // on.
            input.Skip ( ); // skip tag
        }

        public virtual void FinalizeXML ( )
        {

        }

        protected virtual void XMLAttributes ( XmlReader input )
        {

        }

        protected virtual void XMLTag ( String srcFile, XmlReader input )
        {

        }

        /// <summary>Builds the tooltip text describing the property and the object it belongs to.</summary>
        public virtual StringBuilder GetTooltipText ( )
        {
            StringBuilder text = new StringBuilder ( );
            text.Append ( "Property name: \"" ).Append ( DisplayName ).Append ( "\"\r\n" );
            if ( Device != null )
            {
                text.Append ( "Object name: \"" ).Append ( Device.DisplayName ).Append ( "\"\r\n" );
                text.Append ( "Object alias: \"" ).Append ( Device.Alias ).Append ( "\"\r\n" );
            }
            return text;
        }

        /// <summary>A utility method to identify system and user exceptions - they must not be cauht!</summary>
        public static bool DontCatch ( Exception e )
        {
            // Properties use the same rule as PropertyStub for exceptions that must not be caught.
            return PropertyStub.DontCatch ( e );
        }

        // for the device
        private readonly InteractiveObject iobject;
        private readonly string propertyName;
        private readonly bool isPermanentlyReadOnly;
    }
}
