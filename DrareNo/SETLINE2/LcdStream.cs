/*
 * Runs a background polling loop that mirrors a remote LCD and forwards navigation-key presses
 * over a Modbus serial link, on an interactive stream. Start creates the sink thread. The thread
 * takes the connection online and makes one single-register read. It then re-reads a
 * 0x0063-register block until Stop clears the run flag, and pushes the backlight state and row
 * data into the UI's LCD. Button methods only record a pending address and key code under a
 * separate lock. The loop sends that pending code after its next successful screen read. UI
 * checkbox state is changed through BeginInvoke, because the loop runs off the UI thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using DrareNo;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;


namespace DrareNo.SETLINE2
{
    public class LcdStream : Activity
    {
        /// <summary>
        /// Returned as XmlTagName, and so also used as the sink thread's name.
        /// </summary>
        public const string ACTIVITY_NAME = "lcd_stream";

        /// <summary>
        /// Guards creation, stopping and liveness checks of the sink thread, so Start, Stop, Abort
        /// and IsActivitySafeToClose see a consistent thread reference.
        /// </summary>
        private readonly object _lock_ = new object();
        private Thread _sinkThread_ = null;
        private bool _runThread_ = false;

        /// <summary>
        /// Guards the pending button pair, which the UI thread writes and the sink thread reads and
        /// clears.
        /// </summary>
        private readonly object _sync_ = new object();
        /// <summary>
        /// A value of -1 means no key press is waiting to be sent.
        /// </summary>
        private int addressForButton = -1;
        private byte codeForButton = 0;

        private readonly LcdStreamUI lcdStreamUI = null;

        private InteractiveStream stream = null;
        private readonly ScriptConsole console = null;

        public LcdStream()
        {
            console = new ScriptConsole();

            lcdStreamUI = new LcdStreamUI(this);
        }

        internal InteractiveStream Connection { get { return stream; } set { stream = value; } }

        internal ScriptConsole Console { get { return console; } }


        internal void Abort()
        {
            lock (_lock_)
            {
                // Join makes the caller wait until the thread's finally block has run, including
                // GoOffline on the current connection.
                if (_sinkThread_ != null) if (_sinkThread_.IsAlive) { _sinkThread_.Abort(); _sinkThread_.Join(); }
            }
        }

        internal void Start()
        {
            lock (_lock_)
            {
                // A second Start while the loop is running does nothing, so only one sink thread
                // exists at a time.
                if (!_runThread_)
                {
                    _runThread_ = true;
                    _sinkThread_ = new Thread(new ThreadStart(SinkThread));
                    _sinkThread_.Name = XmlTagName;
                    _sinkThread_.Start();
                }
            }
        }

        internal void Stop()
        {
            lock (_lock_)
            {
                if (_runThread_)
                {
                    _runThread_ = false;
                    // The loop only checks the run flag at the end of each pass, so Interrupt is
                    // used to wake a thread blocked in a wait. Join then waits for it to finish;
                    // OnSinkStopped uses BeginInvoke, so this wait does not need the UI thread.
                    _sinkThread_.Interrupt();
                    _sinkThread_.Join();
                }
            }
        }

        internal void Up()
        {
            PressButton(0x09A0, 0x1E);
        }

        internal void Down()
        {
            PressButton(0x09A0, 0x1B);
        }

        internal void Left()
        {
            PressButton(0x09A0, 0x1D);
        }

        internal void Right()
        {
            PressButton(0x09A0, 0x17);
        }

        internal void Center()
        {
            PressButton(0x09A0, 0x0F);
        }


        private void PressButton(int address, byte keyCode)
        {
            lock (_sync_)
            {
                // A newer press replaces one not yet sent, so at most one key code goes out per
                // polling pass.
                addressForButton = address;
                codeForButton = keyCode;
            }
        }

        private void SinkThread()
        {
            Guid challengeKey = Guid.Empty;

            OnSinkStarted();
            try
            {
                // The key returned by GoOnline is handed back to GoOffline in the finally block,
                // whatever way the loop ends.
                challengeKey = ((InteractiveObject)Connection).GoOnline();

                byte[] adu = ModbusToolkit.ReadHoldingRegistersRequest(0x2710, 0x0001);

                byte[] serialPkt = ModbusToolkit.SerialAdu(0xFF, adu);
                stream.SendBytes   (serialPkt, 0, serialPkt.Length);
                // The receive count is the reply length the toolkit reports for one register, plus
                // 3 bytes.
                byte[] replyPkt = stream.RecvBytes (3 + ModbusToolkit.ReadHoldingRegistersReplyLength(1));
                byte[] reply = ModbusToolkit.ParseSerialAdu(0xFF, replyPkt);

                int w = 39;
                int h = 41;

                // The screen size must be set before the loop starts writing row data into the
                // LCD.
                lcdStreamUI.LCD.ScreenSize(w, h, 0.5M);
                
                do
                {
                    adu = ModbusToolkit.ReadHoldingRegistersRequest(0x2710, 0x0063);

                    serialPkt = ModbusToolkit.SerialAdu(0xFF, adu);
                    stream.SendBytes(serialPkt, 0, serialPkt.Length);
                    replyPkt = stream.RecvBytes(3 + ModbusToolkit.ReadHoldingRegistersReplyLength(0x0063));
                    reply = ModbusToolkit.ParseSerialAdu(0xFF, replyPkt);

                    if (ModbusToolkit.IsModbusException(reply)) 
                    {
                    }
                    else
                    {
                        // Byte 3 of the parsed reply holds the status flags, and the row data
                        // starts at offset 4.
                        byte statusCode = reply[3];

                        // Only bit 0 is used; for example, a status of 0x05 turns the backlight on
                        // and 0x04 turns it off.
                        lcdStreamUI.LCD.Backlight = (((statusCode>>0) & 0x01) == 0x01);

                        // Load buffer width * height

                        lcdStreamUI.LCD.SetData(0, reply, 0x0004, w);
                        // Row k starts at 4 + k*w; with w = 39, row 1 starts at 43 and row 4 at
                        // 160.
                        lcdStreamUI.LCD.SetData(1, reply, 0x0004 + w, w);
                        lcdStreamUI.LCD.SetData(2, reply, 0x0004 + w + w, w);
                        lcdStreamUI.LCD.SetData(3, reply, 0x0004 + w + w + w, w);
                        lcdStreamUI.LCD.SetData(4, reply, 0x0004 + w + w + w + w, w);

                        // Send key code

                        lock (_sync_)
                        {
                            if (addressForButton != -1)
                            {
                                // The recorded key code is sent as the single data byte of a
                                // force-multiple-coils request, with a quantity of 0x0008.
                                adu = ModbusToolkit.ForceMultipleCoilsRequest(addressForButton, 0x0008, new byte[] { codeForButton });

                                serialPkt = ModbusToolkit.SerialAdu(0xFF, adu);
                                stream.SendBytes(serialPkt, 0, serialPkt.Length);
                                replyPkt = stream.RecvBytes(3 + ModbusToolkit.ForceMultipleCoilsReplyLength());
                                reply = ModbusToolkit.ParseSerialAdu(0xFF, replyPkt);

                                // Clearing the address marks the press as sent, so it is not
                                // repeated on the next pass.
                                addressForButton = -1;

                                lcdStreamUI.EnableButtons();
                            }
                        }
                    }
                }
                while (_runThread_);
            }
            catch
            {
            }
            finally
            {
                ((InteractiveObject)Connection).GoOffline(challengeKey);
                // Runs after every exit from the loop, including Stop, Abort or a failed exchange,
                // so the checkbox is always unchecked and enabled again.
                OnSinkStopped();
            }
        }

        private void OnSinkStarted()
        {
            lcdStreamUI.BeginInvoke(new MethodInvoker(() =>
            {
                lcdStreamUI.startStopCheckBox.Checked = true;
                lcdStreamUI.startStopCheckBox.Enabled = true;
            }));
            // Status is set directly, not through BeginInvoke.
            console.Status = "Running.";
        }
        private void OnSinkStopped()
        {
            lcdStreamUI.BeginInvoke(new MethodInvoker(() =>
            {
                lcdStreamUI.startStopCheckBox.Checked = false;
                lcdStreamUI.startStopCheckBox.Enabled = true;
            }));
        }

        protected override void WriteXML(string dstFile, StreamWriter output)
        {
        }

        protected override void ReadXML(string srcFile, XmlReader input)
        {
        }

        protected override string XmlTagName { get { return ACTIVITY_NAME; } }

        #region  Activity Contract

        public override Control ActivityUI { get { return lcdStreamUI; } }

        public override string BaseTitle { get { return "LCD stream"; } }

        public override string ActivityContext { get { return stream == null ? null : ((PropertyStub)stream).DisplayName; } }

        public override bool MultipleInstancesAllowed { get { return true; } }

        public override bool TiedToAnObject { get { return false; } }

        public override bool IsActivitySafeToClose
        {
            get
            {
                lock (_lock_)
                {
                    // Closing is refused while the sink thread is still alive, even if it is only
                    // finishing after Stop.
                    if (_sinkThread_ != null) if (_sinkThread_.IsAlive) return false;
                }
                return true;
            }
        }

        public override void Dispose()
        {
            // Abort joins the thread before Connection is cleared, so the thread's finally block
            // still sees the stream it used.
            Abort();
            Connection = null;
            lcdStreamUI.Dispose();
        }

        public override bool IsActivitySafeToSwitch { get { return true; } }

        public override bool RemoveFromActivity(object[] objects, bool vetoable)
        {
            // In the vetoable case, removal is refused only when the list holds the stream this
            // activity is using.
            if (vetoable)
            {
                foreach (object obj in objects)
                {
                    if ((stream != null) && (obj == stream))
                        return false;
                }
                return true;
            }
            else
            {
                foreach (object obj in objects)
                {
                    if ((stream != null) && (obj == stream))
                    {
                        // In the forced case, the loop is ended and the connection is dropped
                        // before the removal is accepted.
                        Abort();
                        Connection = null;
                        break;
                    }
                }
                return true;
            }
        }

        #endregion
    }
}
