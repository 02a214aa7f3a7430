// Stand-in for a ZENRETIX ULCOS 800 signal conditioner at the far end of a "ULCOS 100" USB cable.
// It replaces the device itself (there is no hardware here) and sits behind the FTDI driver
// stand-in (stubs/FTD2XX_NET) as one of its peers. The setting ULCOS_SIMULATOR=<model> (e.g.
// 800F2: family 800, 2 analog outputs; always 2 alarms) lists the cable with this device behind
// it; ULCOS_SIMULATOR=none lists the cable with nothing answering; no setting lists no cable.
// The device is a Modbus RTU slave answering any address: function 03 (read holding registers),
// 10 (write multiple registers) and 0F (force multiple coils, coil 8b+k = bit k of byte b), with
// exception replies 01 (function), 02 (address or write-protected byte) and 03 (malformed
// request); a request with a bad CRC gets no reply. It holds a byte image of the ULCOS 800
// register map (register r = bytes 2r, 2r+1; floats IEEE-754 big-endian), keeps what is written
// and computes its live values from the configuration and the elapsed time on each request.
// Apart from the map, as the bench's LCD stream and calibration utility reach them: registers
// from 0x2710 hold its front LCD (status byte 1, bit 0 = backlight, then from byte 2 five rows of
// 39 characters made from its identity and live values, refreshed every 0.1 s: a read of them is
// answered at the next refresh; DTR raised, as the cable opens and closes, drops a reply not
// read); the 8 coils from 0x09A0 take a key code (0x1E up, 0x1B down, 0x1D left, 0x17 right,
// 0x0F OK), which the LCD's last row shows with the count of keys; and function 1E (calibration
// step) is acknowledged with the step and the 16-bit value it took.
// Setting Silent makes it stop answering (a lost device); so does, from outside the running
// program, the presence of the file that the setting ULCOS_SIMULATOR_SILENT names.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using FTD2XX_NET;

namespace UlcosDevice
{
	public class SimulatedUlcos : ID2xxPeer
	{
		public const string SettingName = "ULCOS_SIMULATOR";
		public const string SilentSettingName = "ULCOS_SIMULATOR_SILENT";
		/// <summary>Bytes of the register map; higher addresses are illegal.</summary>
		private const int ImageSize = 1140;
		/// <summary>Period in seconds of the simulated measurement.</summary>
		private const double Period = 20.0;

		// Byte addresses of the map (see ZENRETIX_ULCOS_800_Mapping).
		private const int DisplayValue = 0, DisplayMin = 4, DisplayMax = 8;
		private const int SimulationEnabled = 52;
		private const int FrequencyRange = 56, Function = 61, CutOffEnabled = 66;
		private const int LowerLimit = 76, HigherLimit = 80, CutOff = 84, Offset = 88;
		private const int OutputValues = 146, Command = 164, Relays = 166, AlarmBits = 170, MemorizedBits = 171;
		private const int MeasuredValue = 190, SimulatedValue = 194;
		private const int Outputs = 198, OutputBlock = 30, Alarms = 258, AlarmBlock = 22, Segments = 346;
		private const int Decimals = 63;
		/// <summary>First register of the front LCD, apart from the map: the status byte, five rows
		/// of 39 characters and a pad byte make 198 bytes (99 registers).</summary>
		private const int LcdRegister = 0x2710, LcdSize = 198, LcdRows = 5, LcdColumns = 39;
		/// <summary>Seconds between two refreshes of the LCD registers.</summary>
		private const double LcdRefresh = 0.1;
		/// <summary>First of the 8 coils of the front keys, apart from the map, and the key codes
		/// (one low line per key) with their names.</summary>
		private const int KeyCoils = 0x09A0;
		private static readonly byte[] KeyCodes = { 0x1E, 0x1B, 0x1D, 0x17, 0x0F };
		private static readonly string[] KeyNames = { "UP", "DOWN", "LEFT", "RIGHT", "OK" };

		private readonly object sync = new object();
		private readonly byte[] image = new byte[ImageSize];
		private readonly List<byte> pending = new List<byte>();
		private readonly Stopwatch clock = Stopwatch.StartNew();
		private readonly bool answers;
		private readonly int outputsCount, alarmsCount;
		private readonly bool[] alarmState = new bool[2], condition = new bool[2];
		private readonly double[] conditionSince = new double[2];
		private bool minMaxValid;
		/// <summary>Time on the clock before which the pending reply is not sent.</summary>
		private double replyAt;
		private int keysReceived;
		private string lastKey = "none";
		private volatile bool silent;
		private readonly string silentFile = Environment.GetEnvironmentVariable(SilentSettingName);

		/// <summary>
		/// The device the ULCOS_SIMULATOR setting names, or null when it is not set.
		/// </summary>
		public static SimulatedUlcos FromSetting()
		{
			string model = Environment.GetEnvironmentVariable(SettingName);
			if (string.IsNullOrEmpty(model))
				return null;
			return new SimulatedUlcos(model.Trim().Equals("none", StringComparison.OrdinalIgnoreCase) ? null : model.Trim());
		}

		/// <summary>
		/// A cable with a ULCOS of the given model ("{family}F{outputs}", e.g. "800F2") behind it;
		/// null gives the cable alone. A model that does not read so is simulated as "800F2".
		/// </summary>
		public SimulatedUlcos(string model)
		{
			answers = model != null;
			int family = 800;
			outputsCount = 2;
			alarmsCount = 2;
			int f = model == null ? -1 : model.IndexOf('F');
			int v;
			if (f > 0 && int.TryParse(model.Substring(0, f), out family) && int.TryParse(model.Substring(f + 1), out v) && v >= 0 && v <= 2)
				outputsCount = v;
			else
				family = 800;
			Seed(family);
			Update();
		}

		public string Description { get { return "ULCOS 100"; } }
		public string SerialNumber { get { return "UL100001"; } }
		/// <summary>The device answers at any line speed.</summary>
		public uint BaudRate { set { } }
		/// <summary>DTR raised (the cable opening or closing) drops a reply not read yet, such as
		/// an LCD read a stopped stream left waiting for the refresh.</summary>
		public bool Dtr
		{
			set
			{
				if (value)
					lock (sync) pending.Clear();
			}
		}

		/// <summary>While set, or while the ULCOS_SIMULATOR_SILENT file exists, requests get no
		/// reply (the device is lost).</summary>
		public bool Silent
		{
			get { return silent || (!string.IsNullOrEmpty(silentFile) && File.Exists(silentFile)); }
			set { silent = value; }
		}

		/// <summary>A copy of the register map as it was after the last request.</summary>
		public byte[] Image
		{
			get { lock (sync) return (byte[])image.Clone(); }
		}

		/// <summary>The float at a byte address of the map.</summary>
		public float GetFloat(int byteAddress)
		{
			lock (sync) return ToFloat(image, byteAddress);
		}

		#region Seeding

		private void Seed(int family)
		{
			// Identity (regs 18..22): serial "AB" 0042, family, counts, firmware 2.15, supported.
			image[36] = (byte)'A';
			image[37] = (byte)'B';
			image[39] = 42;
			image[40] = (byte)(family >> 8);
			image[41] = (byte)family;
			image[42] = (byte)(alarmsCount << 2 | outputsCount);
			image[43] = 215;
			// Product: access level 0, auto-quit menus, contrast 18, no simulation, auto-abort.
			image[50] = 1;
			image[51] = 18;
			image[53] = 1;
			// Input: first range and type, linear function, 0 decimals, display 0..100.
			SetFloat(HigherLimit, 100f);
			SetFloat(SimulatedValue, 50f);
			for (int k = 0; k < 2; k++)
			{
				// Outputs: caliber 4..20 mA (index 1) for input 0..100, limitation values 3.8..20.5
				// mA; output values are held in tenths of mA, as the 800's outputs scale them.
				int o = Outputs + k * OutputBlock;
				image[o] = 1;
				SetFloat(o + 2, 40f);
				SetFloat(o + 6, 200f);
				SetFloat(o + 14, 100f);
				SetFloat(o + 22, 38f);
				SetFloat(o + 26, 205f);
			}
			// Alarm 1: above 80, memorized, hysteresis LOW 2. Alarm 2: below 20, hysteresis HIGH 2.
			int a = Alarms;
			image[a] = 1;
			image[a + 2] = image[a + 3] = 1;
			image[a + 4] = 1;
			image[a + 5] = 1;
			SetFloat(a + 10, 80f);
			SetFloat(a + 14, 90f);
			SetFloat(a + 18, 2f);
			a += AlarmBlock;
			image[a + 2] = image[a + 3] = 1;
			SetFloat(a + 10, 20f);
			SetFloat(a + 14, 10f);
			SetFloat(a + 18, 2f);
			// Linearisation: two points, 0 % -> 0 and 100 % -> 100.
			image[Segments] = 2;
			SetFloat(Segments + 10, 100f);
			SetFloat(Segments + 14, 100f);
		}

		#endregion

		#region Modbus RTU

		/// <summary>
		/// One frame from the host (a burst on the line). Its reply is queued for Read.
		/// </summary>
		public void Write(byte[] data)
		{
			if (!answers || Silent || data == null || data.Length < 4)
				return;
			int n = data.Length;
			if (Crc(data, n - 2) != (data[n - 2] | data[n - 1] << 8))
				return;
			lock (sync)
			{
				byte[] pdu = Answer(data, n - 2);
				byte[] frame = new byte[pdu.Length + 3];
				frame[0] = data[0];
				Array.Copy(pdu, 0, frame, 1, pdu.Length);
				int crc = Crc(frame, pdu.Length + 1);
				frame[pdu.Length + 1] = (byte)crc;
				frame[pdu.Length + 2] = (byte)(crc >> 8);
				pending.AddRange(frame);
			}
		}

		public byte[] Read()
		{
			lock (sync)
			{
				if (pending.Count == 0 || clock.Elapsed.TotalSeconds < replyAt)
					return null;
				byte[] data = pending.ToArray();
				pending.Clear();
				return data;
			}
		}

		/// <summary>
		/// The reply PDU to the request held in data[0..n) (address, function, fields).
		/// </summary>
		private byte[] Answer(byte[] data, int n)
		{
			byte fc = data[1];
			// Calibration step: float category (PDU bytes 1..4), step (5), value (6..7). The device
			// has no calibration to adjust: it acknowledges the step as Modbus acknowledges a
			// write, with the step and the value it took (the result, at PDU offset 2).
			if (fc == 0x1E)
				return n == 9 ? new byte[] { fc, data[6], data[7], data[8] } : Error(fc, 0x03);
			if (fc != 0x03 && fc != 0x10 && fc != 0x0F)
				return Error(fc, 0x01);
			if (n < 6)
				return Error(fc, 0x03);
			int start = data[2] << 8 | data[3];
			int quantity = data[4] << 8 | data[5];
			if (fc == 0x03)
			{
				if (n != 6 || quantity < 1 || quantity > 125)
					return Error(fc, 0x03);
				bool lcd = start >= LcdRegister;
				int from = 2 * (lcd ? start - LcdRegister : start);
				if (from + 2 * quantity > (lcd ? LcdSize : ImageSize))
					return Error(fc, 0x02);
				Update();
				// The LCD registers are answered at their next refresh.
				if (lcd)
					replyAt = Math.Ceiling(clock.Elapsed.TotalSeconds / LcdRefresh) * LcdRefresh;
				byte[] reply = new byte[2 + 2 * quantity];
				reply[0] = fc;
				reply[1] = (byte)(2 * quantity);
				Array.Copy(lcd ? Lcd() : image, from, reply, 2, 2 * quantity);
				return reply;
			}
			int count = n > 6 ? data[6] : -1;
			bool registers = fc == 0x10;
			if (count != n - 7 || quantity < 1 || count != (registers ? 2 * quantity : (quantity + 7) / 8)
				|| quantity > (registers ? 123 : 1968))
				return Error(fc, 0x03);
			if (!registers && start == KeyCoils && quantity == 8)
			{
				int k = Array.IndexOf(KeyCodes, data[7]);
				lastKey = k < 0 ? "0x" + data[7].ToString("X2") : KeyNames[k];
				keysReceived++;
				return new byte[] { fc, data[2], data[3], data[4], data[5] };
			}
			// First and last byte written.
			int first = registers ? 2 * start : start / 8;
			int last = registers ? 2 * (start + quantity) - 1 : (start + quantity - 1) / 8;
			for (int b = first; b <= last; b++)
			{
				if (!WriteAllowed(b))
					return Error(fc, 0x02);
			}
			if (registers)
			{
				Array.Copy(data, 7, image, first, count);
			}
			else
			{
				for (int i = 0; i < quantity; i++)
				{
					int bit = start + i;
					if ((data[7 + i / 8] & 1 << i % 8) != 0)
						image[bit / 8] |= (byte)(1 << bit % 8);
					else
						image[bit / 8] &= (byte)~(1 << bit % 8);
				}
			}
			if (first <= Command && Command <= last)
				RunCommand();
			return new byte[] { fc, data[2], data[3], data[4], data[5] };
		}

		private static byte[] Error(byte fc, byte cause)
		{
			return new byte[] { (byte)(fc | 0x80), cause };
		}

		/// <summary>
		/// The write-protected bytes are those ZENRETIX_ULCOS_800_Mapping.CheckWriteByteAllowed
		/// refuses: identity and live values, except the command byte 164.
		/// </summary>
		private static bool WriteAllowed(int b)
		{
			if (b == Command)
				return true;
			return !(b < 48 || (b >= 92 && b <= 193) || (b >= 302 && b <= 345) || b >= ImageSize);
		}

		/// <summary>
		/// CRC-16 of Modbus (polynomial 0xA001 reflected, initial 0xFFFF); sent low byte first.
		/// </summary>
		private static int Crc(byte[] data, int length)
		{
			int crc = 0xFFFF;
			for (int i = 0; i < length; i++)
			{
				crc ^= data[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
			}
			return crc;
		}

		#endregion

		#region Device behaviour

		/// <summary>
		/// The command byte is write-only: 0x01 and 0x02 acknowledge the memory of alarm 1 and 2,
		/// 0x05 resets the minimum and maximum; it reads as 0.
		/// </summary>
		private void RunCommand()
		{
			byte command = image[Command];
			image[Command] = 0;
			Update();
			if (command == 0x01 || command == 0x02)
				image[MemorizedBits] &= (byte)~command;
			else if (command == 0x05)
				minMaxValid = false;
			Update();
		}

		/// <summary>
		/// Computes the live values from the configuration held in the image and the time.
		/// </summary>
		private void Update()
		{
			double t = clock.Elapsed.TotalSeconds;
			float lower = ToFloat(image, LowerLimit), higher = ToFloat(image, HigherLimit);
			// The input moves over its frequency range (byte 56: 0..10, 0..100, 0..1000 or
			// 0..10000 Hz) and back over Period seconds; the display spans the input limits.
			float p = (float)(0.5 - 0.5 * Math.Cos(2 * Math.PI * t / Period));
			SetFloat(MeasuredValue, p * (float)Math.Pow(10, Math.Min((int)image[FrequencyRange], 3) + 1));

			float display;
			if (image[SimulationEnabled] != 0)
			{
				display = ToFloat(image, SimulatedValue);
			}
			else
			{
				switch (image[Function])
				{
					case 1: display = lower + (float)Math.Sqrt(p) * (higher - lower); break;
					case 2: display = Segment(100 * p, lower + p * (higher - lower)); break;
					default: display = lower + p * (higher - lower); break;
				}
				if (image[CutOffEnabled] != 0 && display < ToFloat(image, CutOff))
					display = lower;
				display += ToFloat(image, Offset);
			}
			SetFloat(DisplayValue, display);
			if (!minMaxValid || display < ToFloat(image, DisplayMin))
				SetFloat(DisplayMin, display);
			if (!minMaxValid || display > ToFloat(image, DisplayMax))
				SetFloat(DisplayMax, display);
			minMaxValid = true;

			for (int k = 0; k < 2; k++)
			{
				int o = Outputs + k * OutputBlock;
				float value = float.NaN;
				if (k < outputsCount)
				{
					// Input range (+10..+14) to output caliber (+2..+6), clamped when limited (+18).
					float inLow = ToFloat(image, o + 10), inHigh = ToFloat(image, o + 14);
					float outLow = ToFloat(image, o + 2), outHigh = ToFloat(image, o + 6);
					value = outLow + (display - inLow) / (inHigh - inLow) * (outHigh - outLow);
					if (image[o + 18] != 0)
						value = Math.Max(ToFloat(image, o + 22), Math.Min(ToFloat(image, o + 26), value));
				}
				SetFloat(OutputValues + 4 * k, value);
			}

			byte states = 0;
			for (int k = 0; k < 2; k++)
			{
				int a = Alarms + k * AlarmBlock;
				byte bit = (byte)(1 << k);
				if (k < alarmsCount)
				{
					bool cond = Condition(a, display, condition[k]);
					if (cond != condition[k])
					{
						condition[k] = cond;
						conditionSince[k] = t;
					}
					// On delay (+6) and off delay (+7) in seconds.
					if (t - conditionSince[k] >= image[a + (cond ? 6 : 7)])
					{
						if (cond && !alarmState[k] && image[a] != 0)
							image[MemorizedBits] |= bit;
						alarmState[k] = cond;
					}
				}
				else
				{
					alarmState[k] = false;
				}
				if (alarmState[k])
					states |= bit;
				// The relay follows the alarm, or its memory when relay memorizing (+1) is set;
				// relay logic (+3) 1 = normal, 0 = inverse.
				bool active = alarmState[k] || (image[a + 1] != 0 && (image[MemorizedBits] & bit) != 0);
				image[Relays + k] = (byte)(k < alarmsCount && active == (image[a + 3] != 0) ? 1 : 0);
			}
			image[AlarmBits] = states;
		}

		/// <summary>
		/// The front LCD's registers: status byte 1 (bit 0 = backlight, on), then from byte 2 the
		/// rows made from the identity and the live values, the last with the keys received.
		/// </summary>
		private byte[] Lcd()
		{
			string outputs = "";
			for (int k = 0; k < outputsCount; k++)
				outputs += string.Format(CultureInfo.InvariantCulture, "Out{0} {1:F2} mA  ", k + 1, ToFloat(image, OutputValues + 4 * k) / 10);
			string[] rows =
			{
				string.Format("ULCOS {0}F{1}  {2}{3}{4:D4}  v{5}.{6:D2}", image[40] << 8 | image[41], outputsCount,
					(char)image[36], (char)image[37], image[38] << 8 | image[39], image[43] / 100, image[43] % 100),
				string.Format(CultureInfo.InvariantCulture, "Input   {0,10:F2} Hz", ToFloat(image, MeasuredValue)),
				"Display " + ToFloat(image, DisplayValue).ToString("F" + Math.Min((int)image[Decimals], 9), CultureInfo.InvariantCulture).PadLeft(10),
				outputs,
				string.Format("AL1 {0}  AL2 {1}  Keys {2}, last {3}", (image[AlarmBits] & 1) != 0 ? "on" : "off",
					(image[AlarmBits] & 2) != 0 ? "on" : "off", keysReceived, lastKey)
			};
			byte[] lcd = new byte[LcdSize];
			lcd[1] = 0x01;
			for (int r = 0; r < LcdRows; r++)
				Encoding.ASCII.GetBytes(rows[r].PadRight(LcdColumns).Substring(0, LcdColumns), 0, LcdColumns, lcd, 2 + LcdColumns * r);
			return lcd;
		}

		/// <summary>
		/// Whether the alarm whose block starts at a is triggered by value. Trigger mode (+4):
		/// 0 below threshold 1, 1 above threshold 1, 2 within thresholds 1..2, 3 outside them,
		/// other (automation) never. Each threshold has a band up to its hysteresis amplitude
		/// (+18) above it (type +5 = 0, HIGH) or below it (1, LOW); inside a band the alarm keeps
		/// its previous state.
		/// </summary>
		private bool Condition(int a, float value, bool previous)
		{
			float h = ToFloat(image, a + 18) * (image[a + 5] == 0 ? 1 : -1);
			float t1 = ToFloat(image, a + 10), t2 = ToFloat(image, a + 14);
			int s1 = Side(value, t1, t1 + h), s2 = Side(value, t2, t2 + h);
			switch (image[a + 4])
			{
				case 0: return s1 < 0 || (s1 == 0 && previous);
				case 1: return s1 > 0 || (s1 == 0 && previous);
				case 2: return (s1 > 0 && s2 < 0) || (s1 >= 0 && s2 <= 0 && previous);
				case 3: return s1 < 0 || s2 > 0 || (!(s1 > 0 && s2 < 0) && previous);
				default: return false;
			}
		}

		/// <summary>-1 below the band [min(x, y), max(x, y)], 1 above it, 0 inside.</summary>
		private static int Side(float value, float x, float y)
		{
			return value < Math.Min(x, y) ? -1 : value > Math.Max(x, y) ? 1 : 0;
		}

		/// <summary>
		/// The Y of the linearisation table at percent; byte 0 = point count, then per point the
		/// X (percent) and the Y as floats from byte 2. Fewer than 2 points: the linear value.
		/// </summary>
		private float Segment(float percent, float linear)
		{
			int n = Math.Min(image[Segments], (byte)21);
			if (n < 2)
				return linear;
			int i = 1;
			while (i < n - 1 && percent > ToFloat(image, Segments + 2 + 8 * i))
				i++;
			float x0 = ToFloat(image, Segments + 2 + 8 * (i - 1)), y0 = ToFloat(image, Segments + 6 + 8 * (i - 1));
			float x1 = ToFloat(image, Segments + 2 + 8 * i), y1 = ToFloat(image, Segments + 6 + 8 * i);
			return x1 == x0 ? y1 : y0 + (percent - x0) / (x1 - x0) * (y1 - y0);
		}

		private static float ToFloat(byte[] b, int offset)
		{
			byte[] f = { b[offset + 3], b[offset + 2], b[offset + 1], b[offset] };
			if (!BitConverter.IsLittleEndian)
				Array.Reverse(f);
			return BitConverter.ToSingle(f, 0);
		}

		private void SetFloat(int offset, float value)
		{
			byte[] f = BitConverter.GetBytes(value);
			if (BitConverter.IsLittleEndian)
				Array.Reverse(f);
			Array.Copy(f, 0, image, offset, 4);
		}

		#endregion
	}
}
