/*
 * Drives calibration of a device over a selected InteractiveStream by sending Modbus serial frames
 * and reading float results back from holding registers. The UI chooses the connection, and the
 * saved workspace restores it by the device's display name. Execute is the entry point: it brings
 * the connection online, sends one command built by SendCalibrationCommand with function code
 * 0x1e, and can then read a result register through ReadOneFloat before going offline again. Every
 * exchange is wrapped in StartTransaction/CommitTransaction, and commit runs even when sending or
 * parsing throws.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using DrareNo;
using DrareNo.SETLINE2.Devices;
using System.IO;

namespace DrareNo.SETLINE2
{
	public class CalibrationUtility : Activity
	{
		public const string ACTIVITY_NAME = "calibration_utility";
		/// <summary>
		/// The same address is used to frame each request and to check each reply.
		/// </summary>
		private const byte SLAVE_ADDRESS = 255;
		private readonly CalibrationUtilityUI calibrationUtilityUI;
		private InteractiveStream stream;
		private readonly ScriptConsole console;

		public CalibrationUtility()
		{
			console = new ScriptConsole();
			calibrationUtilityUI = new CalibrationUtilityUI(this);
		}

		
		internal InteractiveStream Connection
		{
			get { return stream; }
			set { stream = value; }
		}

		internal ScriptConsole Console
		{
			get { return console; }
		}

		protected override void WriteXML(string dstFile, StreamWriter output)
		{
			calibrationUtilityUI.WriteDataGridViewXML(output);
		}

		protected override void ReadXML(string srcFile, XmlReader input)
		{
			String displayName;
			// The display name comes back from the grid XML. It is empty or null when no
			// connection was saved, and then no device lookup happens.
			calibrationUtilityUI.ReadDataGridViewXML(input, out displayName);

			if (!string.IsNullOrEmpty(displayName))
			{
				//	We assume the device was already loaded...

				InteractiveStream device = DeviceRegistry.FindDeviceByDisplayName(displayName) as InteractiveStream;
				calibrationUtilityUI.selectConnection(device);
			}
		}

		protected override string XmlTagName
		{
			get { return ACTIVITY_NAME; }
		}

		public override System.Windows.Forms.Control ActivityUI
		{
			get { return calibrationUtilityUI; }
		}

		public override string BaseTitle
		{
			get { return "Calibration utility"; }
		}

		public override string ActivityContext
		{
			get { return null; }
		}

		public override bool MultipleInstancesAllowed
		{
			get { return true; }
		}

		public override bool TiedToAnObject
		{
			get { return false; }
		}

		public override bool IsActivitySafeToClose
		{
			get { return true; }
		}

		public override void Dispose()
		{
			// The connection is dropped before the UI is disposed, so the activity no longer holds
			// the stream.
			Connection = null;
			calibrationUtilityUI.Dispose();
		}

		public override bool IsActivitySafeToSwitch
		{
			get { return true; }
		}

		public override bool RemoveFromActivity(object[] objects, bool vetoable)
		{
			// When vetoable, removal is refused as soon as the current connection is among the
			// objects. Otherwise removal always goes ahead and just clears the connection.
			if (vetoable)
			{
				foreach (object o in objects)
				{
					if(Connection != null && o == Connection)
					{
						return false;
					}
				}

				return true;
			}
			else
			{
				foreach (object o in objects)
				{
					if (Connection != null &&  o == Connection)
					{
						Connection = null;
						break;
					}
				}
				
				return true;
			}
		}

		internal float Execute(float function, byte code, ushort subCode, int register)
		{
			// Connection must already be set. The command and the register read share this online
			// handle, and ReadOneFloat also takes its own handle inside it.
			Guid myHandle = Connection.GoOnline();
			try
			{
				// Arguments are passed on in order: function becomes the float category, code
				// becomes the sub-category byte, and subCode becomes the ushort value.
				ushort result = SendCalibrationCommand(0x1e, function, code, subCode);
				// A negative register means no register is read, and the 16-bit reply value itself
				// is returned as a float.
				if (register < 0)
					return (float)result;

				float calResult = ReadOneFloat(register);

				return calResult;
			}
			finally
			{
				Connection.GoOffline(myHandle);
			}
		}

		/// <summary>
		/// Does not go online itself, so callers must do that first, as Execute does.
		/// </summary>
		internal ushort SendCalibrationCommand(byte functionCode, float commandCategory,
			byte commandSubCategory, ushort commandValue)
		{
			console.Comment = String.Format("FC={0}, CMD={1}, STEP={2}, VAL={3}", 
				functionCode, commandCategory, commandSubCategory, commandValue);

			// Layout: byte 0 is the function code, the float is written from offset 1, byte 5 is
			// the sub-category and offsets 6–7 hold the ushort.
			byte[] pdu = new byte[8];
			pdu[0] = functionCode;
			ModbusToolkit.FloatToBytes(commandCategory, pdu, 1);
			pdu[5] = commandSubCategory;
			ModbusToolkit.UShortToBytes(commandValue, pdu, 6);

			try
			{
				Connection.StartTransaction();

				byte[] adu = ModbusToolkit.SerialAdu(SLAVE_ADDRESS, pdu);
				console.Debug = ">> " + Toolkit.ToHexaString(adu);

				Connection.SendBytes(adu, 0, adu.Length);
				byte[] answer = Connection.RecvBytes();

				console.Debug = " : " + Toolkit.ToHexaString(answer);

				byte[] rpdu = ModbusToolkit.ParseSerialAdu(SLAVE_ADDRESS, answer);

				
				// The result is the ushort at offset 2 of the reply PDU.
				return ModbusToolkit.BytesToUShort(rpdu, 2);
			}
			finally
			{
				Connection.CommitTransaction();
			}
		}
		internal float ReadOneFloat(int reg)
		{

			// send modbus rtu command 
			byte[] readCmd = ModbusToolkit.ReadHoldingRegistersRequest(reg, 2);

			byte[] adu = ModbusToolkit.SerialAdu(SLAVE_ADDRESS, readCmd);
			byte[] answer;

			Guid myHandle = Connection.GoOnline();
			try
			{
				try
				{
					Connection.StartTransaction();
					Connection.SendBytes(adu, 0, adu.Length);
					answer = Connection.RecvBytes();
				}
				finally
				{
					Connection.CommitTransaction();
				}
			}
			finally
			{
				Connection.GoOffline(myHandle);
			}

			// The reply is parsed only after going offline. For a read-holding-registers reply,
			// offset 2 skips the function code and byte count to reach the data.
			byte[] rpdu = ModbusToolkit.ParseSerialAdu(SLAVE_ADDRESS, answer);

			// convert response to float
			return ModbusToolkit.BytesToFloat(rpdu, 2);
		}
	}
}
