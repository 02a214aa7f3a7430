using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using static DrareNo.ModbusToolkit;
using DrareNo.SETLINE2;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Base for device auto-detection on streams: subclasses read identifiers and build a device,
    /// and this class retries, tries other line speeds and registers each device only once by
    /// serial number.
    /// </summary>
    public abstract class AutoDetectHelper: IAutoDetect
    {
        #region nested class for options
        public class ModbusOptions
        {
            /// <summary>
            /// Defaults to 255 until a caller sets another slave number.
            /// </summary>
            private byte slaveNumber = 255;
            public byte SlaveNumber
            {
                get { return slaveNumber; }
                set { this.slaveNumber = value; }
            }
        }
        #endregion // nested class for options

        #region abstract methods
        /// <summary>
        /// The method that must be implemented by children classes for device identification
        /// </summary>
        /// <param name="stream">Low level stream</param>
        /// <param name="index">index of the try</param>
        /// <param name="options">optional object containing information for identification</param>
        /// <returns>return an array of identifiers</returns>
        protected abstract byte[] ReadIdentifiers(InteractiveStream stream, int index, Object options);

        /// <summary>
        /// The method that must be implemented by children classes for device identification
        /// </summary>
        /// <param name="identifiers">list of identifiers read from the device</param>
        public abstract ZENRETIX_ModbusBasedDevice IdentifyDevice(List<byte[]> identifiers);

        protected abstract List<InteractiveObject> DetectAllStreams(List<Exception> exceptions);
        #endregion abstract methods

        #region protected methods
        /// <summary>
        /// Prepares to try Preparing the device before trying to identify. This method has
        /// to be invoked just before the reading of identification numbers.
        /// </summary>
        /// <param name="stream">Byte oriented stream (optional for this device) Device number</param>
        /// <param name="currentTrial">current identification trial</param>
        /// <param name="maxTrials">maximum number of trials</param>
        protected virtual void PrepareToTry(InteractiveStream stream, int currentTrial, int maxTrials)
        {
            // Trials are 1-based, so the first trial goes straight to reading identifiers without
            // any recovery.
            if (currentTrial < 2) return; // do nothing for the first try
            bool recovered = true; // true if device has already been recovered
            try
            {
                stream.StartTransaction(); // tethered to this device instance
                // Recover at once when fewer than two instances are online on this stream, or on
                // the last trial whatever the counter says; otherwise wait for the others instead.
                if ((stream.OnlineCounter < 2) || (currentTrial == maxTrials))
                { // we are alone -> don't care about the transaction counter
                    stream.Recover();
                }
                else
                {
                    recovered = false; // we have to do it later
                }
            }
            finally
            {
                // Committed in the finally block so that a failing Recover never leaves the
                // transaction open.
                stream.CommitTransaction();
            }
            // The sleep happens after the commit, so the stream is not held in a transaction while
            // waiting.
            if (!recovered) Thread.Sleep(stream.RecoveryTime); // let other previous instances a chance to empty the queue
        }
        #endregion protected methods
        #region private methods
        /// <summary>
        /// Reads identifiers with increasing index until the subclass returns null; the list always
        /// ends with that null entry.
        /// </summary>
        private List<byte[]> DoReadIdentifiers(InteractiveStream stream, Object options)
        {
            List<byte[]> identifiers = new List<byte[]>();
            byte[] id = null;
            int i = 0;
            do
            {
                try
                {
                    // If this throws on the very first call, id is still null, so the loop ends
                    // after one pass with a single null entry.
                    id = ReadIdentifiers(stream, i, options);
                    identifiers.Add(id);
                }
                catch (ModbusException)
                {
                    // A Modbus error records null at this index and ends the loop.
                    id = null;
                    identifiers.Add(null); // answer to the next query
                }
                i++;
            } while (id != null);
            return identifiers;
        }
        /// <summary>
        /// Tries to read identifiers
        /// </summary>
        /// <param name="stream">low level stream</param>
        /// <param name="wasPreviouslyOffline">true if the device was previously offline</param>
        /// <returns>an array containing identifiers or null otherwise, the device supposes not to be present</returns>
        private List<byte[]> TryReadIdentifiers(InteractiveStream stream, bool wasPreviouslyOffline, Object options)
        {
            // Only FTD2XX streams that were offline before this detection get the line-speed
            // search; other streams are read once at their current speed.
            FTDI_FTD2XX s = stream as FTDI_FTD2XX; // checks whether it is a FTD2XX stream

            if ((s != null) && wasPreviouslyOffline)
            { // Problem with COM4 -> we may try several speeds
                uint initialBaudRate = s.BaudRate;
                uint[] autoDetectBaudrates = s.AutoDetectBaudrates;
                // Index 0 tries the current baud rate; index i then tries
                // AutoDetectBaudrates[i-1], which is why the bound is inclusive. With rates {9600,
                // 19200} and a current rate of 19200, the order is 19200, 9600, and 19200 again is
                // skipped.
                for (int i = 0; i <= autoDetectBaudrates.Length; i++)
                {
                    try
                    {
                        if (i > 0)
                        {
                            uint r = autoDetectBaudrates[i-1];
                            if (r == initialBaudRate) continue;
                            s.BaudRate = r;
                        }
                        List<byte[]> L = DoReadIdentifiers(s, options);
                        // DoReadIdentifiers never returns null, so the first pass that does not
                        // throw returns its list, even when its first entry is null.
                        if (L != null) return L;
                    }
                    catch
                    { // protection for reading loop -> recover communications
                        // A failing speed only costs one recovery delay; the loop goes on with the
                        // next rate.
                        Thread.Sleep(stream.RecoveryTime);
                    }
                }
                // Reached only when every rate threw. The baud rate stays at the last rate tried.
                return null;
            }
            else
            {
                try
                {
                    return DoReadIdentifiers(stream, options);
                }
                catch
                { // protection for reading loop -> recover communications
                    Thread.Sleep(stream.RecoveryTime);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the registered device with the same serial number if there is one, so each
        /// physical device is registered once.
        /// </summary>
        private ZENRETIX_ModbusBasedDevice TryIdentifyDevice(List<byte[]> identifiers)
        {
            ZENRETIX_ModbusBasedDevice newd = IdentifyDevice(identifiers);
            if (newd == null) return null;
            // check if the new instance is already there by checking the serial number
            List<InteractiveObject> devices = DeviceRegistry.FindDevicesOfType(newd.GetType(), true);
            foreach (ZENRETIX_ModbusBasedDevice d in devices)
            {
                if (String.Compare(newd.Identity.SerialNumber, d.Identity.SerialNumber) == 0)
                {
                    // The duplicate is disposed before returning, so only the previously
                    // registered instance stays alive.
                    newd.Dispose(); // destroy it
                    return d; // return the previous existing device
                }
            }
            // register it
            DeviceRegistry.Register(newd);
            return newd;
        }
        #endregion private methods
        #region public properties
        /// <summary>
        /// Maximum number of retries -> to be overridden by children classes if necessary
        /// the default number of retries is three in that case
        /// </summary>
        public virtual int MaxRetries
        {
            // Default of 3 trials; PrepareToTry receives this as maxTrials.
            get { return 3; }
        }
        #endregion public properties
        #region public methods
        /// <summary>
        /// Tries to identify ZENRETIX devices
        /// </summary>
        /// <param name="typeOfStream">type of the stream the identification has to be applied on</param>
        /// <param name="list">list of detected devices</param>
        /// <param name="options">optional visible part</param>
        public void AutoDetect2Helper (Type typeOfStream, List<InteractiveObject> list, Object options)
        {
            Console.Out.WriteLine("========== {0}.AutoDetect2Helper() ==========", GetType().Name);
            // Runs detection on every registered stream of the given type.
            List<InteractiveObject> objs = DeviceRegistry.FindDevicesOfType(typeOfStream, list, true);
            foreach (InteractiveStream stream in objs)
            {
                AutoDetect2Helper(stream, list, options);
            }
        }
        public InteractiveObject AutoDetect2Helper(InteractiveStream stream)
        {
            List<InteractiveObject> list = new List<InteractiveObject>();
            AutoDetect2Helper(stream, list, null);
            // Throws when nothing was identified, because the list is then empty.
            return list[0];
        }
        # region private helper
        /// <summary>
        /// Tries to identify ZENRETIX devices
        /// </summary>
        /// <param name="stream">stream collection</param>
        /// <param name="list">list of detected devices</param>
        /// <param name="options">optional visible part</param>
        private void AutoDetect2Helper(InteractiveStream stream, List<InteractiveObject> list, Object options)
        {
            //Open the serial connection with the port 
            bool initialstatus = stream.Online;
            // The tether returned by GoOnline has to be passed back to GoOffline in the finally
            // block.
            Guid tether = stream.GoOnline();
            try
            {
                int j = 0;
                for (; j < this.MaxRetries; j++)
                {
                    // --------------- first action before trying to identify: Preparing to try
                    PrepareToTry(stream, j + 1, MaxRetries);
                    // --------- starting from the second loop, the communications are recovered 
                    List<byte[]> identifiers = null;
                    // --------------- try to read identifiers 
                    try
                    {
                        // The offline state is captured before GoOnline, so the line-speed search
                        // only happens for streams that were not already online.
                        identifiers = TryReadIdentifiers(stream, !initialstatus, options);
                    }
                    catch
                    {
                        // A failed read only costs this trial; PrepareToTry recovers the stream on
                        // the next one.
                        continue; // try a new loop !!
                    }
                    // ------- if the device is not there the answer is null
                    if ((identifiers != null) && (identifiers[0] != null))
                    {
                        // ------------ try to identify the device
                        try
                        {
                            // Identification counts as done once the first identifier is non-null,
                            // even when no device results or identification throws; no further
                            // retry is made.
                            ZENRETIX_ModbusBasedDevice newd = TryIdentifyDevice(identifiers);
                            if (newd != null)
                            { // registry -> don't forget it !!! otherwise garbage collector is going to catch it
                                // The stream is assigned even to a device that was already
                                // registered.
                                newd.Connection = stream;
                                // if BTN21, COM41,... not to add identified device in the device list
                                if(!list.Contains (newd))
                                {
                                    list.Add(newd);
                                }
                                if (!stream.SupportsMultipleDevices)
                                { // point to point stream
                                    // On a point-to-point stream the identified device replaces
                                    // its stream in the caller's list.
                                    list.Remove(stream); // not required if one uses a intelligent Dispose on ... streams
                                }
                            }
                        }
                        catch (System.DllNotFoundException exce)
                        {
                            System.Console.WriteLine(exce.Message);
                        }
                        catch (System.Reflection.TargetInvocationException exce2)
                        {
                            System.Console.WriteLine(exce2.Message);
                        }
                        // -------- we are done the identification worked, we can exit because the device worked
                        j = MaxRetries;
                        // Leaves the retry loop after the first identification attempt.
                        break;
                    }
                }
            }
            finally
            {
                // do not recover -> we are not more resetting all the serial connection
                // all serial instances share the same serial port
                // a reset will provoke the useless declaration of another serial connection
                // such as what is happening with our modem connection (then we have a device number 6, 7 ....)
                stream.GoOffline(tether);
            }
        }
        #endregion private helper
        # region backup
        /// <summary>
        /// Overload that discards the list of newly found streams.
        /// </summary>
        public void AutoDetect1Helper(List<Exception> exceptions)
        {
            List<InteractiveObject> newObjects = new List<InteractiveObject>();
            AutoDetect1Helper(newObjects, exceptions);
        }
        /// <summary>
        /// Tries to identify ZENRETIX serial connections
        /// </summary>
        /// <param name="newObjects">list of detected devices</param>
        /// <param name="exceptions">list of all exceptions interrupting the detection</param>
        public void AutoDetect1Helper(List<InteractiveObject> newObjects, List<Exception> exceptions)
        {
            Console.Out.WriteLine("========== {0}.AutoDetect1Helper() ==========", GetType().Name);
            // Streams whose DeviceIdentifier matches an already registered stream of the same type
            // are disposed; the others are registered and added to newObjects.
            List<InteractiveObject> objs = DetectAllStreams(exceptions);
            foreach (InteractiveStream d in objs)
            {
                bool exists = false;
                List<InteractiveObject> streams = DeviceRegistry.FindDevicesOfType(d.GetType(), true);
                foreach (InteractiveStream s in streams)
                {
                    if (String.Compare(d.DeviceIdentifier, s.DeviceIdentifier) == 0)
                    {
                        exists = true;
                        break;
                    }
                }
                Console.Out.WriteLine("\t{0} ({1}) --> {2}", d.GetType().Name, d.DeviceIdentifier, (exists ? "existing" : "NEW!"));
                if (exists)
                {
                    // The registered instance is kept and the fresh duplicate is disposed.
                    d.Dispose(); // destroy it
                    continue; // it was already registered
                }
                else
                {
                    // new instance -> add it to the list of new phisycal interfaces
                    if (!newObjects.Contains(d))
                    {
                        newObjects.Add(d);
                    }
                    // registry -> don't forget it 
                    DeviceRegistry.Register(d);
                }
            }
        }
        #endregion backup
        #endregion public methods
    }
}
