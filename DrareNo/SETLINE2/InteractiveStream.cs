/*
 * Abstract base for byte streams to a device, built on InteractiveObject. Subclasses supply raw
 * send and receive, error text and packet size. This class adds read and write timeouts, a device
 * identifier and an inter-frame delay as interactive properties, plus multi-chunk receive, flush,
 * reconnect-based recovery and XML save and load of the identifier. Conditions are reported
 * through StateProperty under InteractiveStreamStates codes, so each can be set and cleared on its
 * own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;

namespace DrareNo.SETLINE2
{
	public abstract class InteractiveStream : InteractiveObject
	{
		#region InteractiveStreamStates

		/// <summary>
		/// List of stream related InteractiveObjectStates
		/// </summary>
		public enum InteractiveStreamStates : int
		{
			DEVICE_IDENTIFIER_SELECTION		= 0,
			RECEIVE_ERROR					= 1,
			RECEIVED_BYTE_COUNT				= 2,
			SEND_ERROR						= 3
		}
		#endregion

		#region implementation of abstract methods

		#region Communication and throughput
		public abstract string LastError{ get; }
		/// <summary>
		/// Flush and RecvBytes(int) keep calling this until it returns null, so null means nothing
		/// more is available.
		/// </summary>
		public abstract byte[] RecvBytes();
		public abstract bool SendBytes(byte[] array, int offset, int length);

		public abstract int PreferredPacketSize { get; }

		#endregion

		#endregion

		#region Methods

		public InteractiveStream()
		{
			ReadTimeoutProperty 	= new InteractiveDecimal(this, "Stream.ReadTimeout", false, DefaultReadTimeout);
			// A minimum of 0 keeps the timeouts non-negative.
			ReadTimeoutProperty.Minimum = 0;
			WriteTimeoutProperty 	= new InteractiveDecimal(this, "Stream.WriteTimeout", false, DefaultWriteTimeout);
			WriteTimeoutProperty.Minimum = 0;
			DeviceIdentifierProperty = new InteractiveString(this, "Stream.DeviceIdentifier", false, null);
			DeviceIdentifier = null;
			// Only the identifier is registered through Add, under the name "Stream.Identifier".
			Add("Stream.Identifier", DeviceIdentifierProperty);
			DeviceIdentifierProperty.PropertyUpdated += DeviceIdentifierProperty_PropertyUpdated;
			// Called once directly because the identifier starts null, which raises the
			// DEVICE_IDENTIFIER_SELECTION warning from the start.
			this.DeviceIdentifierProperty_PropertyUpdated(this, EventArgs.Empty);
			InterFrameDelayProperty = new InteractiveDecimal(this, "Stream.InterFrameDelay", false, DefaultInterFrameDelay);
		}

		void DeviceIdentifierProperty_PropertyUpdated(object sender, EventArgs e)
		{
			// Runs on every PropertyUpdated. A null or empty identifier raises the warning, and
			// any other value clears it.
			if (String.IsNullOrEmpty(DeviceIdentifier))
			{
				StateProperty.Set(IOStateLevels.WARNING, InteractiveStreamStates.DEVICE_IDENTIFIER_SELECTION, "DeviceIdentifier is null or empty");
			}
			else
			{
				StateProperty.Reset(InteractiveStreamStates.DEVICE_IDENTIFIER_SELECTION);
			}
		}

		/// <summary>
		/// Reads all incoming bytes until it does not receive something
		/// anymore (so it is a probably nonblocking flush).
		/// </summary>
		public virtual void Flush()
		{
			while (RecvBytes() != null) ;
		}

		/// <summary>
		/// Reads as many bytes as possible until "expected" bytes are received.
		/// </summary>
		/// <param name="expected">Expected bytes</param>
		/// <returns>bytes received or null if none</returns>
		public virtual byte[] RecvBytes(int expected)
		{
			// Chunks are concatenated. Example with expected 10 and chunks of 4 and 8: the result
			// grows 4 → 12, the loop breaks, and 12 ≠ 10 sets the warning "12 on 10 bytes
			// received". If nothing arrives, it returns null and resets the warning.
			byte[] result = null;
			byte[] tmp;
			while ((tmp = RecvBytes()) != null)
			{
				if (result == null) result = tmp;
				else
				{   // combine the buffers
					byte[] bnew = new byte[result.Length + tmp.Length];
					Array.Copy(result, 0, bnew, 0, result.Length);
					Array.Copy(tmp, 0, bnew, result.Length, tmp.Length);
					result = bnew;
				}
				// The last chunk is kept whole, so the result can be longer than expected.
				if (result.Length >= expected) break;
			}
			if (result != null && result.Length != expected)
			{
				string s = String.Format("{0} on {1} bytes received", result.Length, expected);
				StateProperty.Set(IOStateLevels.WARNING, InteractiveStreamStates.RECEIVED_BYTE_COUNT, s);
			}
			else StateProperty.Reset(InteractiveStreamStates.RECEIVED_BYTE_COUNT);

			return result;
		}

		public abstract bool SupportsMultipleDevices { get; }

		public string DeviceIdentifier
		{
			get
			{
				return DeviceIdentifierProperty.Value;
			}
			set
			{
				try
				{
					// Online goes through Write, offline through Update. Any exception is recorded
					// as an ERROR under DEVICE_IDENTIFIER_SELECTION instead of being thrown.
					if (this.Online)
					{
						DeviceIdentifierProperty.Write(value);
					}
					else
					{
						DeviceIdentifierProperty.Update(value);
					}
				}
				catch (Exception e)
				{
					StateProperty.Set(IOStateLevels.ERROR, InteractiveStreamStates.DEVICE_IDENTIFIER_SELECTION, e.Message);
				}
			}
		}
		#region timeout operations

		protected virtual int DefaultReadTimeout
		{
			get
			{
				return 1000;
			}
		}

		public int ReadTimeout
		{
			get
			{
				return (int)ReadTimeoutProperty.Value;
			}
			set
			{
				// Same Online split as DeviceIdentifier, but exceptions from Write reach the
				// caller here.
				if (Online)
				{
					ReadTimeoutProperty.Write(value);
				}
				else
				{
					ReadTimeoutProperty.Update(value);
				}
			}
		}

		protected virtual int DefaultWriteTimeout
		{
			get
			{
				return 1000;
			}
		}

		public int WriteTimeout
		{
			get
			{
				return (int)WriteTimeoutProperty.Value;
			}
			set
			{
				if (Online)
				{
					WriteTimeoutProperty.Write(value);
				}
				else
				{
					WriteTimeoutProperty.Update(value);
				}
			}
		}

		/// <summary>
		/// No setter here; the value changes only through InterFrameDelayProperty.
		/// </summary>
		public int InterFrameDelay
		{
			get
			{
				return (int)InterFrameDelayProperty.Value;
			}
		}

		protected virtual int DefaultInterFrameDelay
		{
			get
			{
				return 50;
			}
		}

		public virtual int RecoveryTime
		{
			get
			{
				return 1000;
			}
		}

		public virtual void Recover()
		{
			// Blocks the calling thread for RecoveryTime milliseconds (1000 by default) between
			// Disconnect and Connect.
			this.Disconnect();
			Thread.Sleep(this.RecoveryTime);
			this.Connect();
		}

		#endregion

		#region I/O
		protected override void XMLTags(string dstFile, StreamWriter output)
		{
			// Saving properties...
			base.XMLTags(dstFile, output);

			// Saving stream parameters...
			string idf = DeviceIdentifierProperty.Value;
			// The value is escaped before going into the attribute, and it is written after the
			// base tags. Example: `<stream identifier="COM3" />`.
			idf = XMLToolkit.Escape(idf);
			string toWrite = String.Format("<stream identifier=\"{0}\" />", idf);
			output.WriteLine(toWrite);
		}

		protected override void XMLTag(string srcFile, XmlReader input)
		{
			// Only a "stream" element is handled here. Every element, including that one, is then
			// passed on to base.XMLTag.
			switch (input.Name)
			{
				case "stream":
				{
					for (int i = 0; i < input.AttributeCount; i++)
					{
						string s = input.GetAttribute(i);
					}
					string idf = input.GetAttribute("identifier");
					// Reverses the escaping done in XMLTags before the value is handed to
					// ImportAttribute.
					idf = XMLToolkit.Unescape(idf);
					ImportAttribute(idf, DeviceIdentifierProperty, true);
				}
				break;
				default:
				break;
			}

			// Loading properties...
			base.XMLTag(srcFile, input);
		}
		#endregion

		#region properties

		/// <summary>
		/// Public readonly fields, assigned only in the constructor.
		/// </summary>
		public readonly InteractiveDecimal ReadTimeoutProperty;
		public readonly InteractiveDecimal WriteTimeoutProperty;
		public readonly InteractiveString DeviceIdentifierProperty;
		public readonly InteractiveDecimal InterFrameDelayProperty;

		#endregion

		#endregion
	}
}
