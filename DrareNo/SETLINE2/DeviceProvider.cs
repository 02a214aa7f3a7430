using System;
using System.Collections.Generic;
using DrareNo.SETLINE2.Devices;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Creates devices from their tag "Manufacturer|Product" (InteractiveObject.MakeTag) among the
	/// device types listed in Types, and runs the auto-detection helpers listed in Detectors. Parts
	/// that bring more device types or helpers add them to these lists.
	/// </summary>
	public static class DeviceProvider
	{
		/// <summary>
		/// The device types that can be created; each has a public parameterless constructor.
		/// </summary>
		public static readonly List<Type> Types = new List<Type>
		{
			typeof(TcpClient),
			typeof(SerialPort),
			typeof(TcpServer),
			typeof(TelnetClient),
			typeof(CanDispatcher),
			typeof(ZENRETIX_USBLINE),
			typeof(ZENRETIX_ULCOS_100),
			typeof(ZENRETIX_ULCOS_900),
			typeof(ZENRETIX_ULCOS_600I),
			typeof(ZENRETIX_ULCOS_600V),
			typeof(ZENRETIX_ULCOS_800),
		};

		/// <summary>
		/// The helpers AutoDetect runs: first to find the streams, then to find the devices on them.
		/// </summary>
		public static readonly List<IAutoDetect> Detectors = new List<IAutoDetect>
		{
			new ZENRETIX_ULCOS_AutoDetect(),
		};

		private static readonly Dictionary<string, Type> typesByTag = new Dictionary<string, Type>();

		/// <summary>
		/// The tags of the listed types. A type's tag is learnt once, from an instance that is then
		/// disposed.
		/// </summary>
		public static List<string> Tags
		{
			get
			{
				lock (typesByTag)
				{
					foreach (Type t in Types)
					{
						if (!typesByTag.ContainsValue(t))
						{
							InteractiveObject io = (InteractiveObject)Activator.CreateInstance(t);
							typesByTag[InteractiveObject.MakeTag(io)] = t;
							io.Dispose();
						}
					}
					return new List<string>(typesByTag.Keys);
				}
			}
		}

		/// <summary>
		/// A new device of the type with this tag, or null when no listed type has it.
		/// </summary>
		public static InteractiveObject Create(string tag)
		{
			Type t;
			if (tag == null || !Tags.Contains(tag) || !typesByTag.TryGetValue(tag, out t))
			{
				return null;
			}
			return (InteractiveObject)Activator.CreateInstance(t);
		}

		/// <summary>
		/// The streams and devices found. Each stream of the listed types is searched by every
		/// helper; a stream that fails ends its own search only. Failures are written to the
		/// console.
		/// </summary>
		public static List<InteractiveObject> AutoDetect()
		{
			List<InteractiveObject> list = new List<InteractiveObject>();
			List<Exception> exceptions = new List<Exception>();
			foreach (IAutoDetect d in Detectors)
			{
				d.AutoDetect1Helper(list, exceptions);
			}
			foreach (IAutoDetect d in Detectors)
			{
				foreach (Type t in Types)
				{
					if (typeof(InteractiveStream).IsAssignableFrom(t))
					{
						foreach (InteractiveStream s in DeviceRegistry.FindDevicesOfType(t, list, true))
						{
							try
							{
								InteractiveObject io = d.AutoDetect2Helper(s);
								if (!list.Contains(io)) list.Add(io);
								if (!s.SupportsMultipleDevices) list.Remove(s);
							}
							catch (ArgumentOutOfRangeException)
							{
								// nothing answered on this stream
							}
							catch (Exception e)
							{
								exceptions.Add(e);
							}
						}
					}
				}
			}
			foreach (Exception e in exceptions)
			{
				Console.Out.WriteLine("AutoDetect: " + e.Message);
			}
			return list;
		}

		/// <summary>
		/// The registered streams, which are the masters of the devices on them.
		/// </summary>
		public static List<InteractiveObject> GetMasters()
		{
			return DeviceRegistry.FindDevicesOfType(typeof(InteractiveStream));
		}

		/// <summary>
		/// Disposes every registered device and empties the registry, when the program ends.
		/// </summary>
		public static void Exit()
		{
			foreach (InteractiveObject io in DeviceRegistry.FindAllDevices())
			{
				io.Dispose();
			}
			DeviceRegistry.UnregisterAll();
		}
	}
}
