using System;

using DrareNo.SETLINE2;
using static DrareNo.ModbusToolkit;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Turns register reads and writes into Modbus RTU requests sent over the device's
	/// Connection: function 03 (read holding registers), 10 (write multiple registers) and 0F
	/// (force multiple coils, 8 coils per byte). Long blocks are split at the maximum registers
	/// per request, every request runs inside a transaction of the stream and is tried up to
	/// MaxRetries times; the last failure reaches the caller as a ModbusToolkit exception.
	/// </summary>
	public abstract class ZENRETIX_ModbusMapping : ZENRETIX_Mapping
	{
		protected readonly ZENRETIX_ModbusBasedDevice modbusDevice;

		protected ZENRETIX_ModbusMapping(ZENRETIX_ModbusBasedDevice dev)
		{
			modbusDevice = dev;
		}

		/// <summary>
		/// Modbus limits a read to 125 registers and a write to 123.
		/// </summary>
		public virtual int MaxRegistersToReadAtOnce
		{
			get { return 125; }
		}

		public virtual int MaxRegistersToWriteAtOnce
		{
			get { return 123; }
		}

		/// <summary>
		/// Consulted for every byte before it is written; a refused byte fails the write.
		/// </summary>
		protected virtual bool CheckWriteByteAllowed(int byteAddress)
		{
			return true;
		}

		/// <summary>
		/// Waits, then drops whatever the failed exchange left in the stream.
		/// </summary>
		protected override void PrepareToRetryRequest(int trial)
		{
			base.PrepareToRetryRequest(trial);
			modbusDevice.Connection.Flush();
		}

		#region Registers

		protected byte[] ReadRegisters(int reg, int count)
		{
			return ReadRegisters(reg, count, true);
		}

		/// <summary>
		/// Returns 2 bytes per register, high byte first.
		/// </summary>
		protected byte[] ReadRegisters(int reg, int count, bool retry)
		{
			byte[] result = new byte[2 * count];
			for (int done = 0; done < count; )
			{
				int n = Math.Min(count - done, MaxRegistersToReadAtOnce);
				byte[] request = ReadHoldingRegistersRequest(reg + done, n);
				byte[] reply = Request(request, ReadHoldingRegistersReplyLength(n), retry,
					r => CheckReadHoldingRegistersReply(request, r, n));
				Array.Copy(reply, 2, result, 2 * done, 2 * n);
				done += n;
			}
			return result;
		}

		protected void WriteRegisters(int reg, int count, byte[] data)
		{
			for (int b = 2 * reg; b < 2 * (reg + count); b++)
				CheckWrite(b);
			for (int done = 0; done < count; )
			{
				int n = Math.Min(count - done, MaxRegistersToWriteAtOnce);
				byte[] request = WriteMultipleRegistersRequest(reg + done, n, data, 2 * done);
				Request(request, WriteMultipleRegistersReplyLength(), true,
					r => CheckWriteMultipleRegistersReply(request, r));
				done += n;
			}
		}

		/// <summary>
		/// Writes one byte as 8 coils; bitAddress is the byte address times 8.
		/// </summary>
		protected void WriteEightBits(byte value, int bitAddress)
		{
			CheckWrite(bitAddress / 8);
			byte[] request = ForceMultipleCoilsRequest(bitAddress, 8, new byte[] { value });
			Request(request, ForceMultipleCoilsReplyLength(), true,
				r => CheckForceMultipleCoilsReply(request, r));
		}

		/// <summary>
		/// IEEE-754 float, big-endian, over 2 registers.
		/// </summary>
		protected void WriteOneFloat(float value, int reg)
		{
			WriteRegisters(reg, 2, FloatToBytes(value));
		}

		private void CheckWrite(int byteAddress)
		{
			if (!CheckWriteByteAllowed(byteAddress))
				throw new ArgumentOutOfRangeException("byteAddress", byteAddress, "Write refused at byte " + byteAddress);
		}

		#endregion

		#region Linearisation segments
		// Block layout: byte 0 = number of points, byte 1 unused, then per point the X (percent of
		// the caliber) and the raw Y as two floats.

		protected void ReadProcessInputSegments(ProcessInputSegments segments, int bitAddress, int nBytes)
		{
			byte[] block = ReadRegisters(bitAddress / 16, nBytes / 2);
			int n = Math.Min(block[0], MaxSegmentPoints(nBytes));
			decimal[] x = new decimal[n];
			decimal[] y = new decimal[n];
			for (int i = 0; i < n; i++)
			{
				x[i] = (decimal)BytesToFloat(block, 2 + 8 * i);
				y[i] = (decimal)BytesToFloat(block, 6 + 8 * i);
			}
			segments.RawUpdate(x, y);
		}

		protected void WriteProcessInputSegments(ProcessInputSegments segments, int bitAddress, int nBytes)
		{
			byte[] block = new byte[nBytes];
			int n = Math.Min(segments.Size, MaxSegmentPoints(nBytes));
			block[0] = (byte)n;
			for (int i = 0; i < n; i++)
			{
				FloatToBytes((float)segments.RawGetX(i), block, 2 + 8 * i);
				FloatToBytes((float)segments.RawGetY(i), block, 6 + 8 * i);
			}
			WriteRegisters(bitAddress / 16, nBytes / 2, block);
		}

		private static int MaxSegmentPoints(int nBytes)
		{
			return (nBytes - 2) / 8;
		}

		#endregion

		#region Requests

		/// <summary>
		/// Sends the request (up to MaxRetries times when retry is set) and returns the checked
		/// reply PDU.
		/// </summary>
		private byte[] Request(byte[] pdu, int replyPduLength, bool retry, Action<byte[]> check)
		{
			int trials = retry ? MaxRetries : 1;
			for (int trial = 1; ; trial++)
			{
				try
				{
					byte[] reply = Exchange(pdu, replyPduLength);
					check(reply);
					return reply;
				}
				catch (Exception e)
				{
					if (PropertyStub.DontCatch(e) || trial >= trials)
						throw;
				}
				try
				{
					PrepareToRetryRequest(trial);
				}
				catch (Exception e)
				{
					// A failed preparation only costs this trial.
					if (PropertyStub.DontCatch(e))
						throw;
				}
			}
		}

		/// <summary>
		/// One RTU exchange inside a transaction of the stream. No reply (time-out) or a
		/// malformed frame is a transaction mismatch.
		/// </summary>
		private byte[] Exchange(byte[] pdu, int replyPduLength)
		{
			InteractiveStream stream = modbusDevice.Connection;
			byte slave = modbusDevice.ModbusAddress;
			byte[] adu = SerialAdu(slave, pdu);
			byte[] reply;
			stream.StartTransaction();
			try
			{
				stream.SendBytes(adu, 0, adu.Length);
				reply = stream.RecvBytes(replyPduLength + SerialAduOverhead);
			}
			finally
			{
				stream.CommitTransaction();
			}
			if (reply == null)
				throw new ModbusTransactionException(adu, null);
			try
			{
				return ParseSerialAdu(slave, reply);
			}
			catch (FormatException)
			{
				throw new ModbusTransactionException(adu, reply);
			}
		}

		#endregion
	}
}
