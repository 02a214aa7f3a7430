using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using System.Windows.Forms;

using SL2_ITF;

namespace DrareNo.SETLINE2
{
    public enum IOStateKeys
    {
        EXPORT_TO_FILE,
        EXPORT_TO_PRINTER,
        NO_REPLY_FROM_PEER,
        POLLING_TASK,
        REPORT_MODIFIED,
        SCRIPT_RUNNING
    }

    /// <summary>Basis class for interactive codes containing a transaction lock and a connection property</summary>
    public abstract class InteractiveObject: PropertyStub, IHasXML
    {
        /// <summary>
        /// All instances share this lock so that two constructors running at once never get the
        /// same instance ID.
        /// </summary>
        private static readonly object instanceLock = new object();
        private static int instanceCounter = 0;
        private readonly int instanceID;

        /// <summary>A read-only string property containing the manufacturer string; MUST be set by the instance</summary>
        private readonly InteractiveString ManufacturerProperty;

        /// <summary>A read-only string property containing the product designation string; MUST be set by the instance</summary>
        private readonly InteractiveString ProductDesignationProperty;

        /// <summary>A read-only string property containing a device name used for human interface</summary>
        /// <remarks>Provided by InteractiveObject</remarks>
        public readonly InteractiveString DisplayNameProperty;

        /// <summary>A read-only string property containing the alias name of an host creating a report</summary>
        /// <remarks>Provided by InteractiveObject</remarks>
        public readonly InteractiveString AliasProperty;

        /// <summary>A read-write decimal used as a parameter for the mutex transaction lock</summary>
        /// <remarks>Provided by InteractiveObject</remarks>
        protected readonly InteractiveDecimal LockTransactionTimeout;

        /// <summary>A read-only combination of several other Defective Properties that indicate the real "up and runing" state of a device.</summary>
        /// <remarks>Provided by InteractiveObject</remarks>
        public readonly InteractiveObjectState StateProperty;

        /// <summary>A read-write Boolean indicating if the device is "online", i.e. the stream is open, the device initialized and active</summary>
        /// <remarks>Provided by InteractiveObject</remarks>
        public readonly InteractiveBoolean OnlineProperty;

        /// <summary>All requests to switch online (i.e. OnlineProperty == true).
        /// If your application calls GoOnline it gets back a Guid that must be given to the GoOffline method to cancel.</summary>
        private readonly List<Guid> onlineRequests;

        /// <summary>A read-only list of pictures associated with the device.</summary>
        /// <remarks>Provided by InteractiveObject</remarks>
        public readonly InteractiveList.PictureList PicturesProperty;

        /// <summary>Enables or disables the polling thread.</summary>
        /// <remarks>Provided by InteractiveObject</remarks>
        public readonly InteractiveBoolean EnablePollingProperty;

        /// <summary>Protects the list of online requests</summary>
        private readonly Mutex onlineMutex = new Mutex ( );

        /// <summary>Creates an instance, initializes the defective properties to standard values.</summary>
        public InteractiveObject()
            : base ( null )
        {
            // Increment and read happen under one lock; with two separate steps a second thread
            // could slip in between and both objects would end up with the same ID.
            lock ( instanceLock )
            {
                instanceCounter++;
                instanceID = instanceCounter;
            }
            // Manufacturer and ProductDesignation are abstract and are read here, before the
            // derived constructor body has run, so overrides must not depend on fields set in the
            // derived constructor.
            StateProperty = new InteractiveObjectState ( this, "Device.State", readOnly: true );
            StateProperty.Description = InteractiveObjectResources.StatePropertyDescription;
            ManufacturerProperty = new InteractiveString ( this, "Device.Manufacturer", readOnly: true, defaultValue: Manufacturer );
            ManufacturerProperty.Description = InteractiveObjectResources.ManufacturerPropertyDescription;
            ProductDesignationProperty = new InteractiveString ( this, "Device.Product", readOnly: true, defaultValue: ProductDesignation );
            ProductDesignationProperty.Description = InteractiveObjectResources.ProductDesignationPropertyDescription;
            // The default display name combines both abstract strings, e.g. "Acme" and "X1" give
            // "Acme - X1".
            DisplayNameProperty = new InteractiveString ( this, "Device.DisplayName", readOnly: false, defaultValue: Manufacturer + " - " + ProductDesignation );
            DisplayNameProperty.Description = InteractiveObjectResources.DisplayNamePropertyDescription;
            Add ( "Object.Name", DisplayNameProperty );
            AliasProperty = new InteractiveString ( this, "Device.Alias", readOnly: false, defaultValue: ProductDesignation );
            AliasProperty.Description = InteractiveObjectResources.AliasPropertyDescription;
            OnlineProperty = new InteractiveBoolean ( this, "Device.Online", readOnly: false, defaultValue: false );
            // Subscribing here means every write to OnlineProperty connects or disconnects,
            // whether it comes from GoOnline, the Online setter or ClearState.
            OnlineProperty.PropertyWritten += OnlinePropertyWritten;
            OnlineProperty.Description = InteractiveObjectResources.OnlinePropertyDescription;
            Add ( "Object.Online", OnlineProperty );
            onlineRequests = new List<Guid> ( );
            PicturesProperty = new InteractiveList.PictureList ( this, "Device.Pictures" );
            PicturesProperty.Description = InteractiveObjectResources.PicturesPropertyDescription;
            Add ( "Object.Pictures", PicturesProperty );
            EnablePollingProperty = new InteractiveBoolean ( this, "Device.Polling", readOnly: false, defaultValue: false );
            EnablePollingProperty.Description = InteractiveObjectResources.EnablePollingPropertyDescription;
            EnablePollingProperty.PropertyWritten += EnablePollingProperty_PropertyWritten;
            // The timeout is in milliseconds as passed to WaitOne in LockTransaction, so 60000
            // waits one minute; the cast to int there overflows for values above int.MaxValue.
            LockTransactionTimeout = new InteractiveDecimal (
                io: this,
                name: "Device.LockTransactionTimeout",
                readOnly: false,
                defaultValue: 60000,
                defaultMin: 0,
                defaultMax: Decimal.MaxValue
            );
        }

        /// <summary>Provided for compatibility, prior to version 2013.09
        /// Returns the equivalent to the state property</summary>
        public IOStateLevels State
        {
            get
            {
                return StateProperty.State;
            }
        }

        internal int InstanceID
        {
            get
            {
                return instanceID;
            }
        }

        /// <summary>Resets all Deficient Properties to their default value.</summary>
        public virtual void ClearState ( )
        {
            StateProperty.Reset ( );
            // Writing false fires OnlinePropertyWritten, which stops polling and calls Disconnect,
            // and the request list kept by GoOnline is emptied so a later GoOnline switches online again.
            onlineMutex.WaitOne ( );
            try
            {
                onlineRequests.Clear ( );
                OnlineProperty.Write ( false );
            }
            finally
            {
                onlineMutex.ReleaseMutex ( );
            }
        }

        /// <summary>Tell the object to go online or offline. Online means e.g., device is up an runing or communation channel is open</summary>
        public bool Online
        {
            get
            {
                return OnlineProperty.Value;
            }
            set
            {
                OnlineProperty.Write ( value );
            }
        }

        /// <summary>Read-only property containing the count of GoOnline calls which are not cancelled by a GoOffline</summary>
        public int OnlineCounter
        {
            get
            {
                // Only the request count is read; the Online value itself may have been written
                // directly and need not match it.
                onlineMutex.WaitOne ( );
                try
                {
                    return onlineRequests.Count;
                }
                finally
                {
                    onlineMutex.ReleaseMutex ( );
                }
            }
        }

        /// <summary>When an application needs the device to be online, it should register by calling this method.
        /// An additional request attached to the device is registered and returned as Guid to the caller.
        /// To cancel the request, the GoOffline call must be used with the guid as argument.
        /// </summary>
        public System.Guid GoOnline ( )
        {
            onlineMutex.WaitOne ( );
            try
            {
                // Only the first request switches online, so later callers do not reconnect a
                // device that is already online.
                if ( onlineRequests.Count == 0 )
                {
                    OnlineProperty.Write ( true );
                }
                // Each request gets its own Guid, so GoOffline from one caller cannot cancel
                // another caller's request.
                Guid g = Guid.NewGuid ( );
                onlineRequests.Add ( g );
                return g;
            }
            finally
            {
                onlineMutex.ReleaseMutex ( );
            }
        }

        /// <summary>If a former request to go online was registered by calling GoOnline, this call
        /// cancels such request and switch the device offline if no other applications depend on an online state any more. </summary>
        public void GoOffline ( Guid onlineRequest )
        {
            onlineMutex.WaitOne ( );
            try
            {
                // An unknown or already cancelled Guid is ignored, so calling GoOffline twice with
                // the same Guid does no harm.
                if ( onlineRequests.Contains ( onlineRequest ) )
                {
                    onlineRequests.Remove ( onlineRequest );
                    // The device goes offline only when the last outstanding request is removed.
                    if ( onlineRequests.Count == 0 )
                    {
                        OnlineProperty.Write ( false );
                    }
                }
            }
            finally
            {
                onlineMutex.ReleaseMutex ( );
            }
        }

        /// <summary>Ne need to register manually - the GoOnline and GoOffline are automatically called by this eventhandler</summary>
        void OnlinePropertyWritten ( object sender, EventArgs args )
        {
            // Sender is always OnlineProperty, the only property that has this handler attached.
            bool mustBeOnline = ( ( InteractiveBoolean ) sender ).Value;
            if ( mustBeOnline )
            {
                // GO Online
                Connect ( );
                // Polling starts only after Connect returns; if Connect throws, the polling thread
                // is not started.
                if ( EnablePollingProperty.Value )
                {
                    StartPolling ( );
                }
            }
            else
            {
                // GO offline
                StopPolling ( );
                Disconnect ( );
            }
        }

        Thread PollingThread = null;
        bool PollingThreadRunning = false;
        Object PollingThreadLock = new object ( );

        /// <summary> Triggers a call to the abstract DoPoll method once, used for debug purpose only.
        /// This method is not implemented as "AddOn" to ensure proper handling for exceptions here.
        /// </summary>
        public void Poll ( )
        {
            // A manual poll runs only while background polling is disabled, so it never runs at
            // the same time as PollingTask; otherwise the call does nothing.
            if ( !EnablePollingProperty.Value)
            {
                try
                {
                    DoPoll ( false );
                    if ( PollPerformed != null )
                    {
                        PollPerformed ( this, EventArgs.Empty );
                    }
                }
                catch ( Exception e )
                {
                    // Exceptions picked out by DontCatch pass through without logging or the
                    // PollFailed event; every exception is rethrown either way.
                    if ( !DontCatch ( e ) )
                    {
                        Console.Out.WriteLine ( e.Message );
                        Console.Out.WriteLine ( e.StackTrace );
                        if ( PollFailed != null )
                        {
                            PollFailed ( this, EventArgs.Empty );
                        }
                    }
                    throw;
                }
            }
        }

        /// <summary>Triggers the polling thread</summary>
        void EnablePollingProperty_PropertyWritten ( object sender, EventArgs e )
        {
            // Toggling polling while offline only stores the flag; OnlinePropertyWritten applies
            // it when the device goes online.
            if ( Online )
            {
                if ( PollingEnabled )
                {
                    StartPolling ( );
                }
                else
                {
                    StopPolling ( );
                }
            }
        }

        /// <summary>Polling uses its own thread.</summary>
        protected void StartPolling ( )
        {
            lock ( PollingThreadLock )
            {
                // The flag stops a second thread from being started if polling is already running.
                if ( PollingThreadRunning == false )
                {
                    PollingThread = new Thread ( PollingTask );
                    // Below-normal priority keeps background polling from slowing the user
                    // interface thread.
                    PollingThread.Priority = ThreadPriority.BelowNormal;
                    PollingThread.Name = String.Format ( "{0} polling thread", DisplayName );
                    // The flag is set before Start, so the new thread sees it when it first tests
                    // the loop condition; the lock keeps a concurrent StopPolling out.
                    PollingThreadRunning = true;
                    PollingThread.Start ( );
                }
            }
        }

        private void StopPolling ( )
        {
            lock ( PollingThreadLock )
            {
                if ( PollingThreadRunning )
                {
                    // Clearing the flag first ends the do-while loop in PollingTask even if the
                    // abort is delayed.
                    PollingThreadRunning = false;
                    // The PollingAborted hook runs before the abort, while the thread is still
                    // alive.
                    PollingAborted ( );
                    Console.Out.WriteLine ( "Send Abort to pollingThread" );
                    // Thread.Abort raises ThreadAbortException inside PollingTask; its finally
                    // block calls PollingStopped on the polling thread before Join returns.
                    PollingThread.Abort ( );
                    // Join waits under PollingThreadLock, so StartPolling cannot start a new
                    // thread until the old one has ended.
                    PollingThread.Join ( );
                    PollingThread = null;
                }
            }
        }

        private void PollingTask ( )
        {
            try
            {
                PollingStarted ( );
                do
                {
                    try
                    {
                        DoPoll ( true );
                        if ( PollPerformed != null )
                        {
                            PollPerformed ( this, EventArgs.Empty );
                        }
                        StateProperty.Reset ( IOStateKeys.POLLING_TASK ); // poll OK, remove state from the object
                    }
                    catch ( Exception e )
                    {
                        // When the polling thread is aborted, DontCatch is expected to pick out
                        // ThreadAbortException so that it ends the loop instead of being counted
                        // as a failed poll.
                        if ( DontCatch ( e ) )
                        {
                            Console.Error.WriteLine ( "InteractiveObject.PollingTask aborted" );
                            PollingThreadRunning = false;
                            throw;
                        }
                        // A failed poll marks the object with an ERROR state under the
                        // POLLING_TASK key; the next successful poll clears it.
                        StateProperty.Set ( IOStateLevels.ERROR, IOStateKeys.POLLING_TASK, e.Message );
                        Console.Out.WriteLine ( e.Message );
                        Console.Out.WriteLine ( e.StackTrace );
                        if ( PollFailed != null )
                        {
                            PollFailed ( this, EventArgs.Empty );
                        }
                    }
                }
                while ( PollingThreadRunning );
            }
            finally
            {
                // Clearing the flag here lets StartPolling create a new thread after the task ends
                // on its own.
                PollingThreadRunning = false;
                PollingStopped ( );
            }
        }

        protected virtual void PollingStarted ( )
        {

        }

        protected virtual void PollingStopped ( )
        {

        }

        protected virtual void PollingAborted ( )
        {

        }

        /// <summary>The polling action</summary>
        protected virtual void DoPoll ( bool tasking )
        {
            // The sleep stops the polling loop from spinning when a derived class does not
            // override DoPoll.
            Thread.Sleep ( 250 ); // default implementation does nothing
        }

        protected void LockTransaction ( )
        {
            try
            {
                // The lock waits at most LockTransactionTimeout milliseconds; if it times out, a
                // TransactionException is thrown and the caller must not call UnlockTransaction.
                if ( !transactionMutex.WaitOne ( ( int ) LockTransactionTimeout.Value ) )
                {
                    throw new TransactionException ( "Failed to lock the transaction in time" );
                }
            }
            catch ( AbandonedMutexException )
            {
                // Note: this can happen if the device has been destroyed during a transaction which turns the mutex into an abondend state.
            }
        }

        protected void UnlockTransaction ( )
        {
            transactionMutex.ReleaseMutex ( );
        }

        #region TRANSACTION

        /// <summary>Grants one party exclusive access to the device for the duration of a transaction.
        /// A call to StartTransaction() is required to gain exclusive access, CommitTransaction() releases it again.
        /// </summary>
        private readonly FairMutex transactionMutex = new FairMutex ( );

        /// <summary>Can be overwritten by derived classes - useful to call subroutines of a transaction.
        /// This routine locks the device so nobody besides the calling application
        /// can interact with the device.</summary>
        public virtual void StartTransaction ( )
        {
            LockTransaction ( );
        }

        /// <summary>Ends a transaction and releases the transaction lock</summary>
        /// <remarks>This method may be overriden by derived classes. Always calls the base class implementation at the END of you implementation!</remarks>
        public virtual void CommitTransaction ( )
        {
            UnlockTransaction ( );
        }

        #endregion

        /// <summary>Writes all relevant data to a file. This method deposits information related to the object. SetLine2 uses XML.</summary>
        /// <param name="dstFile">The file to write (and read later) with the device information</param>
        public void Export ( string dstFile )
        {
            StreamWriter output = null;
            try
            {
                FileStream fstr = File.Open ( dstFile, FileMode.Create, FileAccess.Write );
                output = new StreamWriter ( fstr, Encoding.Unicode );
                // The declaration says ISO-8859-1 while the writer uses Encoding.Unicode; Import
                // reads the file back with Encoding.Unicode, so both must use the same encoding.
                output.WriteLine ( "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>" );
                ToXML ( dstFile, output );
            }
            finally
            {
                if ( output != null ) output.Close ( );
            }
        }

        /// <summary>Exports data to the designated stream</summary>
        public void ToXML ( string dstFile, StreamWriter output )
        {
            // Only placeholder {1} is used; MakeTag is evaluated and its result dropped, and the
            // type string is written through XMLAttributes instead.
            String HeadTag = String.Format ( "<device {1}>", MakeTag ( this ), XMLAttributes ( ) );
            output.WriteLine ( HeadTag );
            XMLTags ( dstFile, output );
            output.WriteLine ( "</device>" );
        }

        /// <summary>This method is called once to collect the attributes of the root tag "device"</summary>
        protected virtual String XMLAttributes ( )
        {
            StringBuilder attr = new StringBuilder ( );
            attr.Append ( String.Format ( "type=\"{0}\" ", MakeTag ( this ) ) );    // identify class
            // Names and aliases are escaped, so a quote or angle bracket in them still produces
            // XML that Import can read.
            attr.Append ( String.Format ( "name=\"{0}\" ", System.Security.SecurityElement.Escape ( DisplayName ) ) );         // name
            attr.Append ( String.Format ( "alias=\"{0}\" ", System.Security.SecurityElement.Escape ( Alias ) ) );              // alias
            return attr.ToString ( );
        }

        /// <summary>This method is called to collect the tags to be exported</summary>
        protected virtual void XMLTags ( string dstFile, StreamWriter output )
        {
            String Polling = String.Format ( "<polling enabled=\"{0}\" />", EnablePollingProperty.Value );
            output.WriteLine ( Polling );
            String Timeout = String.Format ( "<transaction timeout=\"{0}\" />", LockTransactionTimeout.Value );
            output.WriteLine ( Timeout );
        }

        /// <summary>Reads the configuration from a file written by Export</summary>
        public virtual void Import ( string srcFile )
        {
            Console.Out.Write ( "====================\r\nIMPORT\r\nSrc={0}\r\n====================\r\n", srcFile );
            using ( FileStream fstr = File.Open ( srcFile, FileMode.Open, FileAccess.Read ) )
            using ( StreamReader input = new StreamReader ( fstr, Encoding.Unicode ) )
            using ( XmlReader reader = XmlReader.Create ( input ) )
            {
                // Every "device" element in the file is handed to FromXML, not only the first one.
                while ( reader.Read ( ) ) // select the root tag
                {
                    if ( reader.NodeType == XmlNodeType.Element )
                    {
                        if ( reader.Name == "device" )
                        { // found root tag
                            FromXML ( srcFile, reader );
                        }
                    }
                }
            }
        }

        public virtual void FromXML ( String srcFile, XmlReader input )
        {
            // Attributes must be read before ReadSubtree, while the reader is still on the device
            // element.
            XMLAttributes ( input ); // typically by the name and alias to variables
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
            // Once the subtree is finished, Skip moves the outer reader past the device end tag so
            // Import's loop can go on.
            input.Skip ( ); // skip tag device
        }

        public virtual void FinalizeXML ( )
        {

        }

        protected virtual void XMLAttributes ( XmlReader input )
        { // in the base class handle name and alias here
            // A missing attribute gives null, which is passed on to the property update.
            DisplayName = input.GetAttribute ( "name" );
            Alias       = input.GetAttribute ( "alias" );
        }

        protected virtual void XMLTag ( string srcFile, XmlReader input )
        {
            switch ( input.Name )
            {
                case "polling":
                    ImportAttribute ( input, "enabled", EnablePollingProperty );
                    break;
                case "transaction":
                    ImportAttribute ( input, "timeout", LockTransactionTimeout );
                    break;
            }
        }

        /// <summary>An alias name used by an application querying the device</summary>
        public String Alias
        {
            get
            {
                return AliasProperty.Value;
            }
            set
            {
                // Update, unlike Write, does not fire PropertyWritten, so importing an alias does
                // not behave like a user write.
                AliasProperty.Update ( value );
            }
        }

        /// <summary>Defines a display name (overrides base class)</summary>
        public override string DisplayName
        {
            get
            {
                return DisplayNameProperty.Value;
            }
            set
            {
                DisplayNameProperty.Update ( value );
            }
        }

        /// <summary>Returns the configuration panel with the given internal title; all other panels are disposed</summary>
        public ConfigurationPanel GetConfigurationPanel ( String title )
        {
            List<ConfigurationPanel> allPanels = GetConfigurationPanels ( );
            ConfigurationPanel result = null;
            foreach ( ConfigurationPanel p in allPanels )
            {
                // The first panel with a matching title is returned; every other panel, including
                // later duplicates, is disposed.
                if ( ( result == null ) && ( p.InternalTitle == title ) )
                {
                    result = p;
                }
                else
                {
                    p.Dispose ( );
                }
            }
            return result;
        }

        /// <summary>Configuration panels are properties re-conditioned to improve usability</summary>
        public override List<ConfigurationPanel> GetConfigurationPanels ( )
        {
            List<ConfigurationPanel> list = base.GetConfigurationPanels ( );
            list.Add ( new InformationPanel ( ) );
            return list;
        }

        /// <summary>Names of the pictures provided by GetPicture</summary>
        public virtual List<string> PictureNames
        {
            get
            {
                List<string> list = new List<string> ( );
                // The first entry is used as the icon, so overrides should keep an icon name at
                // position zero.
                list.Add ( "Icon" );  // items must match what is retrieved by GetPicture method, first item used as icon
                return list;
            }
        }

        /// <summary>If an object provides no specific picture</summary>
        public virtual Image GetPicture ( string name )
        {
            switch ( name )
            {
                case "Icon":
                    return InteractiveObjectResources.DefaultInteractiveObjectIcon;
                case "Obsolete":
                    return InteractiveObjectResources.ObsoleteInteractiveObjectIcon;
            }
            // Unknown names fall back to the default icon instead of returning null.
            return InteractiveObjectResources.DefaultInteractiveObjectIcon;
        }

        /// <summary>Returns the activity with the given title, or null</summary>
        public Activity GetActivity ( String title )
        {
            List<Activity> activityList = GetActivities ( );
            foreach ( Activity a in activityList )
            {
                if ( a.BaseTitle == title )
                {
                    return a;
                }
            }
            return null;
        }

        public virtual Stream GetFacade ( string name )
        {
            // A null or empty name gives the default facade; other names are looked up in the
            // resource manager, and an unknown name passes null to GetBytes.
            if ( String.IsNullOrEmpty ( name ) == true )
            {
                Byte [] bytes = Encoding.Unicode.GetBytes ( InteractiveObjectResources.DefaultFacade );
                return new MemoryStream ( bytes );
            }
            else
            {
                // Encoding.Unicode is used so the stream matches the UTF-16 encoding that Import
                // also uses.
                String xml = InteractiveObjectResources.ResourceManager.GetString ( name );
                Byte [] bytes = Encoding.Unicode.GetBytes ( xml );
                return new MemoryStream ( bytes );
            }
        }

        /// <summary>Returns a list of all items contributing to the task menu</summary>
        public static ToolStripItem [] Merge ( ToolStripItem [] first, ToolStripItem [] second )
        {
            // Both arrays must be non-null; first keeps its order followed by second, e.g. lengths
            // 2 and 3 give 5.
            ToolStripItem [] result = new ToolStripItem [first.Length + second.Length];
            Array.Copy ( first, 0, result, 0, first.Length );
            Array.Copy ( second, 0, result, first.Length, second.Length );
            return result;
        }

        public static String [] Merge ( String [] first, String [] second )
        {
            String [] result = new String [first.Length + second.Length];
            Array.Copy ( first, 0, result, 0, first.Length );
            Array.Copy ( second, 0, result, first.Length, second.Length );
            return result;
        }

        /// <summary>Device specific action upon network CHANGE, CLOSE, and COMMIT</summary>
        public virtual void FinalizeMaster ( )
        {

        }

        /// <summary>Releases the online mutex</summary>
        public override void Dispose ( )
        {
            try
            {
                // Only the online mutex is closed here; the transaction mutex is not released.
                onlineMutex.Close ( );
            }
            finally
            {
                base.Dispose ( );
            }
        }

        /// <summary>Disconnect a device from the bus before it is destroyed or torn off (e.g. because of a network reconstruction).</summary>
        protected abstract void Disconnect ( );

        /// <summary>Connect a device to a bus after it has been established (e.g. after a network reconstruction).</summary>
        protected abstract void Connect ( );

        public static string MakeTag ( InteractiveObject io )
        {
            // The tag joins the two strings with a pipe, e.g. "Acme" and "X1" give "Acme|X1", and
            // is written as the type attribute to identify the class.
            return String.Format ( "{0}|{1}", io.Manufacturer, io.ProductDesignation );
        }

        /// <summary>The next two define the manufacturer and product description</summary>
        public abstract String Manufacturer { get; }
        public abstract String ProductDesignation { get; }

        /// <summary>sum-up of several menu items wrt a task</summary>
        public abstract ToolStripItem [] MenuItems { get; }

        /// <summary>Fired after a poll has been performed successfully</summary>
        public event EventHandler PollPerformed;

        /// <summary>Fired after a poll has failed</summary>
        public event EventHandler PollFailed;

        /// <summary>Enable/disable polling.</summary>
        public bool PollingEnabled
        {
            get
            {
                return EnablePollingProperty.Value;
            }
            set
            {
                EnablePollingProperty.Write ( value );
            }
        }
    }
}
