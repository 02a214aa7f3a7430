namespace DrareNo.SETLINE2
{
    /// <summary>
    /// An InteractiveProperty that ties to the java Boolean/boolean concept
    /// </summary>
    public class InteractiveBoolean:InteractiveProperty
    {
        private readonly bool defaultValue;
        private bool boolValue = false;

        private readonly object valueLock = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="io"></param>
        /// <param name="name"></param>
        /// <param name="readOnly"></param>
        /// <param name="defaultValue"></param>
        public InteractiveBoolean(InteractiveObject io, string name, bool readOnly, bool defaultValue) : base(io, name, readOnly)
        {
            this.defaultValue = defaultValue;
            this.boolValue = defaultValue;
        }

        /// <summary>
        /// Summary description in lost history
        /// </summary>
        public override void Reset()
        {
            this.Update(this.defaultValue);
        }

        private void SetValue(bool value, OnEventDelegate oed, string action)
        {
            // The value is compared before storing, so setting the current value fires no event.
            if (this.boolValue != value)
            {
                bool oldValue = this.boolValue;
                this.boolValue = value;
                if (this.boolValue != oldValue)
                {
                    // We changed something...
                    try
                    {
                        oed.Invoke();
                    }
                    catch (System.Exception e)
                    {
                        // In the case of the thread being interrupted or aborted,
                        // do not attempt to use that thread to report or re-attempt
                        // the exception.
                        this.boolValue = oldValue;
                        if (!DontCatch(e))
                            oed.Invoke();

                        throw;
                    }
                }
            }
        }
        
        /// <summary>
        /// Summary description in lost history
        /// </summary>
        public bool Value
        {
            get
            {
                return this.boolValue;
            }

        }

        /// <summary>
        /// Summary description in lost history
        /// </summary>
        public bool Default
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
        public void WriteOrUpdate(bool value)
        {
            lock (valueLock)
            {
                if (this.Device.Online)
                {
                    this.SetValue(value, new OnEventDelegate(this.OnPropertyWritten), "Write");
                }
                else
                {
                    this.SetValue(value, new OnEventDelegate(this.OnPropertyUpdated), "Update");
                }
            }
        }

        /// <summary>
        /// Summary description in lost history
        /// </summary>
        /// <param name="value"></param>
        public void Update(bool value)
        {
            lock (valueLock)
            {
                this.SetValue(value, new OnEventDelegate(this.OnPropertyUpdated), "Update");
            }
        }
        
        /// <summary>
        /// Summary description in lost history
        /// </summary>
        /// <param name="value"></param>
        public void Write(bool value)
        {
            lock (valueLock)
            {
                this.SetValue(value, new OnEventDelegate(this.OnPropertyWritten), "Write");
            }
        }
    }
}
