/*
 * Drives a Modbus master over an InteractiveStream connection. It runs a polling thread that
 * repeatedly calls the UI's execute method, and offers one-shot register, coil and raw-request
 * calls plus device identity and calibration commands. Start and stop go through a shared lock,
 * the run flag and the thread handle. Each exchange is bracketed by
 * StartTransaction/CommitTransaction, and the public operations also take the link online with
 * GoOnline and release it with GoOffline using the returned id. The low-level ReadFloats,
 * WriteFloats, WriteBytes and SendCalibrationCommand leave going online to their caller.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Threading;
using System.Text;
using DrareNo;
using DrareNo.SETLINE2.Devices;
using SETLINE2.Activities.Modbus;

namespace DrareNo.SETLINE2
{
	public class ModbusMaster : Activity
	{
		public const string ACTIVITY_NAME = "modbus_master";
		/// <summary>
		/// Guards _runThread_ and _modbusThread_ so that start, stop, close checks and disposal see
		/// a consistent pair.
		/// </summary>
		private readonly object _lock_ = new object();
		private readonly ModbusMasterUI modbusMasterUI;
		private InteractiveStream stream;
		private Thread _modbusThread_;
		/// <summary>
		/// Set under the lock by StartMaster and cleared by StopMaster; the polling loop checks it
		/// after each cycle to decide whether to go round again.
		/// </summary>
		private bool _runThread_;
		private readonly ScriptConsole console;

		public ModbusMaster()
		{
			this.console = new ScriptConsole();
			this.modbusMasterUI = new ModbusMasterUI(this);
		}

		internal InteractiveStream Connection
		{
			get { return this.stream; }
			set { this.stream = value; }
		}

		internal ScriptConsole Console
		{
			get { return this.console; }
		}

		protected override void WriteXML(string dstFile, StreamWriter output)
		{
		}

		protected override void ReadXML(string srcFile, XmlReader input)
		{
		}

		protected override string XmlTagName
		{
			get
			{
				return ModbusMaster.ACTIVITY_NAME;
			}
		}

		public override Control ActivityUI
		{
			get
			{
				return this.modbusMasterUI;
			}
		}

		public override string BaseTitle
		{
			get
			{
				return "Modbus master";
			}
		}

		public override string ActivityContext
		{
			get
			{
				return null;
			}
		}

		public override bool MultipleInstancesAllowed
		{
			get
			{
				return true;
			}
		}

		public override bool TiedToAnObject
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Closing is refused for as long as the polling thread is alive; a thread that never
		/// started or has ended allows it.
		/// </summary>
		public override bool IsActivitySafeToClose
		{
			get
			{
				lock (this._lock_)
				{
					if (this._modbusThread_ != null)
					{
						if (this._modbusThread_.IsAlive)
						{
							return false;
						}
					}
				}
				return true;
			}
		}

		/// <summary>
		/// A live polling thread is aborted and joined before the connection is cleared, so the
		/// thread's finally block still finds the connection when it goes offline.
		/// </summary>
		public override void Dispose()
		{
			lock (this._lock_)
			{
				if (this._modbusThread_ != null)
				{
					if (this._modbusThread_.IsAlive)
					{
						this._modbusThread_.Abort();
						this._modbusThread_.Join();
					}
				}
			}
			this.Connection = null;
			this.modbusMasterUI.Dispose();
		}

		public override bool IsActivitySafeToSwitch
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// While the removal can still be vetoed, refusing when the connection is among the objects
		/// keeps this activity's link alive. Once removal is forced, polling stops and the link is
		/// dropped.
		/// </summary>
		public override bool RemoveFromActivity(object[] objects, bool vetoable)
		{
			if (vetoable)
			{
				foreach (object obj in objects)
				{
					if (this.stream != null && obj == this.stream) return false;
				}
				// Nothing to veto
				return true;
			}
			else
			{
				foreach (object obj in objects)
				{
					if (this.stream != null && obj == this.stream)
					{
						// The polling thread is stopped first: it uses the connection until its end.
						this.StopMaster();
						this.Connection = null;
						break;
					}
				}
				return true;
			}
		}

		internal void StartMaster()
		{
			// The run flag makes a second start a no-op while a thread is already running.
			lock (this._lock_)
			{
				if (!this._runThread_)
				{
					this._runThread_ = true;
					this._modbusThread_ = new Thread(this.ModbusMasterThread);
					// The thread is named after the activity tag, "modbus_master".
					this._modbusThread_.Name = this.XmlTagName;
					this._modbusThread_.Start();
				}
			}
		}

		internal void StopMaster()
		{
			// The thread handle is used only when the flag is set, which StartMaster does only
			// after creating the thread.
			lock(this._lock_)
			{
				if( this._runThread_)
				{
					this._runThread_ = false;
					// Interrupt wakes the thread from its Thread.Sleep between cycles, so the stop
					// does not wait out the full interframe delay; the resulting exception ends
					// the loop through the catch and finally blocks.
					this._modbusThread_.Interrupt();
					this._modbusThread_.Join();
				}
			}
		}

		private void ModbusMasterThread()
		{
			Guid serialMonitorId = Guid.Empty;
			this.OnMasterStarted();
			// The delay, in milliseconds, is read once when the thread starts, so changing the
			// control later has no effect until the next start.
			int interframe = (int) this.modbusMasterUI.interframeUpDown.Value;

			try
			{
				serialMonitorId = this.Connection.GoOnline();
				// The do-while runs execute at least once even if the flag is cleared immediately
				// after the start.
				do
				{
					// execute always runs on the UI thread: Invoke marshals it there and blocks
					// this worker until it returns.
					if( this.modbusMasterUI.InvokeRequired)
					{
						this.modbusMasterUI.Invoke(new MethodInvoker(delegate { modbusMasterUI.execute(); } ));
					}
					else
					{
						this.modbusMasterUI.execute();
					}
					Thread.Sleep(interframe);
				}
				while(this._runThread_);
			}
			catch
			{
			}
			finally
			{
				// Runs on both a normal stop and an exception, so the id from GoOnline is released
				// and the checkbox is unticked either way.
				this.Connection.GoOffline(serialMonitorId);
				this.OnMasterStopped();
			}
		}

		private void OnMasterStarted()
		{
            // BeginInvoke does not wait for the UI thread, which may be blocked in StopMaster's Join.
            this.modbusMasterUI.BeginInvoke(new MethodInvoker(delegate { modbusMasterUI.startStopCeckBoxh.Checked = true;}));
            console.Status = "Running.";
		}

		private void OnMasterStopped()
		{
            // BeginInvoke for the same reason as OnMasterStarted.
            this.modbusMasterUI.BeginInvoke(new MethodInvoker(delegate { modbusMasterUI.startStopCeckBoxh.Checked = false; }));
        }

		internal void SendCalibrationCommand(byte functionCode, float commandCategory, byte commandSubCategory, ushort commandValue)
		{
			this.console.Comment = String.Format("FC={0}, CMD={1}, STEP={2}, VAL={3}", functionCode, commandCategory, commandSubCategory, commandValue);
			// Eight-byte request: function code at 0, the category float in bytes 1-4,
			// sub-category at 5, and the value in bytes 6-7.
			byte[] req = new byte[8];
			req[0] = functionCode;
			ModbusToolkit.FloatToBytes(commandCategory, req, 1);
			req[5] = commandSubCategory;
			ModbusToolkit.UShortToBytes(commandValue, req, 6);
			try
			{
				this.Connection.StartTransaction();
				// The response is received inside the transaction and parsed there; both exchanged
				// frames are logged as hex to the console's debug output.
				byte[] reqAdu = ModbusToolkit.SerialAdu(255, req);
				this.console.Debug = ">> " + Toolkit.ToHexaString(reqAdu);
				this.Connection.SendBytes(reqAdu, 0, reqAdu.Length);
				byte[] ansAdu = this.Connection.RecvBytes();
				this.console.Debug = " : " + Toolkit.ToHexaString(ansAdu);
				byte[] ans = ModbusToolkit.ParseSerialAdu(255, ansAdu);
			}
			finally
			{
				// The commit runs even when sending, receiving or parsing throws, and the
				// exception still reaches the caller.
				this.Connection.CommitTransaction();
			}
		}

		internal float[] ReadFloats(int startingRegister, int quantityOfFloats)
		{
			// Each float spans two 16-bit holding registers, so three floats from register 17 ask
			// for six registers, 17 to 22.
			byte[] req = ModbusToolkit.ReadHoldingRegistersRequest(startingRegister, quantityOfFloats * 2);
			byte[] reqAdu = ModbusToolkit.SerialAdu(0xFF, req);
			byte[] ansAdu;
			try
			{
				this.Connection.StartTransaction();
				this.Connection.SendBytes(reqAdu, 0, reqAdu.Length);
				ansAdu = this.Connection.RecvBytes();
			}
			finally
			{
				this.Connection.CommitTransaction();
			}
			// Parsing happens after the transaction is committed, so a malformed answer does not
			// keep the transaction open.
			byte[] ans = ModbusToolkit.ParseSerialAdu(0xFF, ansAdu);
			float[] floats = new float[quantityOfFloats];
			for (int i = 0; i < quantityOfFloats; i++)
			{
				// Floats are taken four bytes apart after the first two bytes of the parsed
				// answer: for i = 2 the float starts at offset 10.
				floats[i] = ModbusToolkit.BytesToFloat(ans, 2 + 4 * i);
			}
			return floats;
		}

		internal void WriteFloats(int startingRegister, params float[] values)
		{
			int quantityOfFloats = values.Length;
			// Packs the floats back to back, four bytes each; three values give 12 bytes written
			// to six registers, so writing at 480 covers 480 to 485.
			byte[] coils = new byte[quantityOfFloats*4];
			for (int i = 0; i < quantityOfFloats; i++)
			{
				ModbusToolkit.FloatToBytes(values[i], coils, i*4);
			}

			byte[] req = ModbusToolkit.WriteMultipleRegistersRequest(startingRegister, 2 * quantityOfFloats, coils, 0 );
			byte[] reqAdu = ModbusToolkit.SerialAdu(0xFF, req);
			try
			{
				this.Connection.StartTransaction();
				this.Connection.SendBytes(reqAdu, 0, reqAdu.Length);
				// The reply is read with an explicit expected length, the helper's reply length
				// plus three, and is not parsed.
				byte[] ansAdu = this.Connection.RecvBytes(ModbusToolkit.WriteMultipleRegistersReplyLength() + 3);
			}
			finally
			{
				this.Connection.CommitTransaction();
			}
		}

		internal void WriteBytes(int startingByte, params byte[] values)
		{
			int quantityOfBytes = values.Length;

			// Addresses are in bytes and converted to coils: starting byte 2 with three values
			// forces coils 16 to 39, 24 coils in total.
			byte[] req = ModbusToolkit.ForceMultipleCoilsRequest(startingByte * 8, quantityOfBytes * 8, values, 0);
			byte[] reqAdu = ModbusToolkit.SerialAdu(0xFF, req);
			try
			{
				this.Connection.StartTransaction();
				this.Connection.SendBytes(reqAdu, 0, reqAdu.Length);
				byte[] ansAdu = this.Connection.RecvBytes(ModbusToolkit.ForceMultipleCoilsReplyLength()+3);
			}
			finally
			{
				this.Connection.CommitTransaction();
			}
		}

		internal float ReadOneFloat(int reg)
		{
			byte[] req = ModbusToolkit.ReadHoldingRegistersRequest(reg, 2);
			byte[] reqAdu = ModbusToolkit.SerialAdu(0xFF, req);

			byte[] ansAdu;
            {
                // Unlike ReadFloats, this call takes the link online itself and always releases it
                // in the outer finally.
                Guid serialMonitorId = Connection.GoOnline();
                try 
				{
					try
					{
						this.Connection.StartTransaction();
						this.Connection.SendBytes(reqAdu, 0, reqAdu.Length);
						ansAdu = this.Connection.RecvBytes();
					}
					finally
					{
						this.Connection.CommitTransaction();
					}
				}
				finally
				{
					this.Connection.GoOffline(serialMonitorId);
				}
			}
            byte[] ans = ModbusToolkit.ParseSerialAdu(0xFF, ansAdu);
			return ModbusToolkit.BytesToFloat(ans, 2);
		}


		internal string ExecuteRequest(string request)
		{
            // Spaces are removed before hex parsing, so "03 00 11 00 02" and "0300110002" give the
            // same request bytes.
            request = request.Replace(" ", "");
            byte[] req = Toolkit.HexaStringToBytes(request);
            byte[] reqAdu = ModbusToolkit.SerialAdu(0xFF, req);

            byte[] ansAdu;
            {
                Guid serialMonitorId = Connection.GoOnline();
                try
                {
                    try
                    {
                        this.Connection.StartTransaction();
                        this.Connection.SendBytes(reqAdu, 0, reqAdu.Length);
                        ansAdu = this.Connection.RecvBytes();
                    }
                    finally
                    {
                        this.Connection.CommitTransaction();
                    }
                }
                finally
                {
                    this.Connection.GoOffline(serialMonitorId);
                }
            }

            byte[] ans = ModbusToolkit.ParseSerialAdu(0xFF, ansAdu);
            // The answer is returned as a hex string of the parsed payload.
            return Toolkit.ToHexaString(ans);
		}

		internal void ResetLineEEPROM()
		{
			Guid serialMonitorId = this.Connection.GoOnline();
			try
			{
				// Sub-category 36 with value ushort.MaxValue under function code 30 and category
				// 0.
				this.SendCalibrationCommand(30 /* 0x1E */, 0.0f, 36, ushort.MaxValue);
			}
			finally
			{
				this.Connection.GoOffline(serialMonitorId);
			}
		}

		internal string SetLineIdentity()
		{
			int year;
			int month;
			int rank;
			string serial;
			using (SerialNumber sn = new SerialNumber())
			{
				// Cancelling the dialog returns null before the link goes online, so nothing is
				// sent.
				if (sn.ShowDialog() != DialogResult.OK) return null;
				serial = sn.Serial;
				year = sn.Year;
				month = sn.Month;
				rank = sn.Rank;
			}

			Guid serialMonitorId = this.Connection.GoOnline();
			try
			{
				// The year goes in the high byte and the month in the low byte: year 5, month 3
				// gives 5 * 256 + 3 = 1283.
				this.SendCalibrationCommand(30 /* 0x1E */, 0.0f, 30, (ushort) (year * 256 + month));
				this.SendCalibrationCommand(30 /* 0x1E */, 0.0f, 31 /* 0x1F */, (ushort) rank);
			}
			finally
			{
				this.Connection.GoOffline(serialMonitorId);
			}
			return serial;
		}

        internal void SetIdentity(ushort model, ushort options)
        {
            DateTime now = DateTime.Now;
            // The year letter cycles 'A' to 'Z' every 26 years; the month letter runs from 'A' for
            // January to 'L' for December.
            int year  = 'A' + (now.Year - 1991) % 26;
            int month = 'A' + (now.Month - 1);
            // Hours elapsed in the year, from day-of-year times 24 plus the hour.
            int rank = (((now.DayOfYear) * 24) + now.Hour);
            // On OK the dialog values replace the computed ones; cancelling returns before the
            // link goes online, so nothing is sent.
            using (SerialNumber sn = new SerialNumber())
            {
                if (sn.ShowDialog() != DialogResult.OK) return;
                year = sn.Year;
                month = sn.Month;
                rank = sn.Rank;
            }

            Guid serialMonitorId = this.Connection.GoOnline();
            try
            {
                console.Status = "Set identity";
                // The four blocks are written in sequence; if one fails, the later ones are not
                // sent and the link still goes offline.
                this.SendCalibrationCommand(30 /* 0x0 1E */, 305.0f /* 0x0131 */, 1 /* BlockModelLine */, model);
                this.SendCalibrationCommand(30 /* 0x0 1E */, 305.0f /* 0x0131 */, 0 /* BlockRemoteControlOption */, options);
                this.SendCalibrationCommand(30 /* 0x0 1E */, 305.0f /* 0x0131 */, 2 /* BlockDateIdentifier */, (ushort) ((year * 256) + month));
                this.SendCalibrationCommand(30 /* 0x0 1E */, 305.0f /* 0x0131 */, 3 /* BlockSerialNumber */, (ushort) rank);
            }
            finally
            {
                this.Connection.GoOffline(serialMonitorId);
            }
        }
		internal void SetIdentity(string serial, ushort model, byte options, byte extendedOptions)
		{
			// The serial is read as two letters followed by a number: "CF123" gives year 67, month
			// 70, packed as 67 * 256 + 70 = 17222, and rank 123.
			byte[] ascii = Encoding.ASCII.GetBytes(serial);
			ushort year = ascii[0];
			ushort month = ascii[1];
			// A serial shorter than two characters, or one whose remainder is not a number from 0
			// to 65535, throws before any command is sent.
			ushort rank = ushort.Parse(serial.Substring(2));

            Guid serialMonitorId = this.Connection.GoOnline();
			try
			{
                console.Status = "Set identity";
                this.SendCalibrationCommand(30 /* 0x0 1E */, 305.0f /* 0x0131 */, 1 /* BlockModelLine */, model);
				this.SendCalibrationCommand(30 /* 0x0 1E */, 305.0f /* 0x0131 */, 0 /* BlockRemoteControlOption */, options);
				this.SendCalibrationCommand(30 /* 0x0 1E */, 305.0f /* 0x0131 */, 2 /* BlockDateIdentifier */, (ushort) (year * 256 + month));
				this.SendCalibrationCommand(30 /* 0x0 1E */, 305.0f /* 0x0131 */, 3 /* BlockSerialNumber */, rank);
			}
			finally
			{
				this.Connection.GoOffline(serialMonitorId);
			}
		}

		virtual internal void Wk6000_output_calibration(int aoIndex)
		{
			byte etapeOffset = 0;
			byte etapePente = 1;
			// Outputs 1, 2 and 3 map to step pairs 0/1, 2/3 and 4/5; any other index keeps the 0/1
			// pair.
			switch(aoIndex)
			{
				case 1:
					break;
				case 2:
					etapeOffset = 2; etapePente = 3; break;
				case 3:
					etapeOffset = 4; etapePente = 5; break;
			}

			using (AnalogOutputCalibration aoc = new AnalogOutputCalibration())
			{
				// Each button click goes online, sends one command with the dialog's current value
				// cast to ushort, and goes offline again, so the link is held only during the
				// click.
				aoc.OffsetButtonClicked += delegate(object a, EventArgs b) 
				{
					Guid serialMonitorId = this.Connection.GoOnline();
					try
					{
						this.SendCalibrationCommand(30 /* 0x1E */, 9511.0f /* 0x2527 */, etapeOffset, (ushort) aoc.Offset);
					}
					finally
					{
						this.Connection.GoOffline(serialMonitorId);
					}
				};
				aoc.SlopeButtonClicked += delegate(object a, EventArgs b)
				{
					Guid serialMonitorId = this.Connection.GoOnline();
					try
					{
						this.SendCalibrationCommand(30 /* 0x1E */, 9511.0f /* 0x2527 */, etapePente, (ushort) aoc.Slope);
					}
					finally
					{
						this.Connection.GoOffline(serialMonitorId);
					}
				};
				// The modal dialog blocks until closed, and the handlers run from it in the
				// meantime.
				aoc.ShowDialog();
			}			
		}

		virtual internal void Telis9000_output_calibration(int aoIndex)
		{
			// Steps are derived arithmetically here: output 1 gives offset step 2 and slope step
			// 3, output 0 gives 0 and 1.
			byte etapeOffset = (byte) (aoIndex*2);
			byte etapePente  = (byte) (etapeOffset + 1);

			using (AnalogOutputCalibration aoc = new AnalogOutputCalibration())
			{
				aoc.OffsetButtonClicked += delegate(object a, EventArgs b) 
				{
					Guid serialMonitorId = this.Connection.GoOnline();
					try
					{
						this.SendCalibrationCommand(30 /* 0x1E */, 9511.0f /* 0x2527 */, etapeOffset, (ushort) aoc.Offset);
					}
					finally
					{
						this.Connection.GoOffline(serialMonitorId);
					}
				};
				aoc.SlopeButtonClicked += delegate(object a, EventArgs b)
				{
					Guid serialMonitorId = this.Connection.GoOnline();
					try
					{
						this.SendCalibrationCommand(30 /* 0x1E */, 9511.0f /* 0x2527 */, etapePente, (ushort) aoc.Slope);
					}
					finally
					{
						this.Connection.GoOffline(serialMonitorId);
					}
				};
				aoc.ShowDialog();
			}			
		}

		virtual internal void Ulcos800_output_calibration(int aoIndex)
		{
			// Uses the same step numbering and command category as the Telis 9000 calibration.
			Telis9000_output_calibration(aoIndex);
		}

		/// <summary>
		/// Writes the same reference to all three phases: voltages at registers 480-485, currents
		/// at 486-491. It then triggers the step and logs the measured values from registers 17 and
		/// 25. A failure reaches the caller.
		/// </summary>
		internal void Wk6000_input_calibration(byte step, float refVoltage, float refCurrent)
		{
			{
				Guid serialMonitorId = this.Connection.GoOnline();
				try
				{
					console.Status = String.Format("WK 6000 input calibration -- Step {0} --", step);
					this.WriteFloats(480 /* 0x01E0 */, refVoltage, refVoltage, refVoltage);
					this.WriteFloats(486 /* 0x01E6 */, refCurrent, refCurrent, refCurrent);
					// Category 7001 with the step number and a zero value is sent after both
					// references are written, and the measurements are read only after it returns.
					this.SendCalibrationCommand(30 /* 0x1E */, 7001 /* 0x1B59 */, step, 0);
					float[] voltages = this.ReadFloats(17, 3);
					float[] currents = this.ReadFloats(25, 3);
					console.Debug = String.Format("VR={0}", voltages[0]);
					console.Debug = String.Format("VS={0}", voltages[1]);
					console.Debug = String.Format("VT={0}", voltages[2]);
					console.Debug = String.Format("IR={0}", currents[0]);
					console.Debug = String.Format("IS={0}", currents[1]);
					console.Debug = String.Format("IT={0}", currents[2]);
				}
				finally
				{
					this.Connection.GoOffline(serialMonitorId);
				}				
			}
		}
    }
}
