// Stand-in for FTDI's D2XX USB driver and its managed wrapper (FTD2XX_NET), which no registry
// serves and whose native part does not exist on this system. It offers only what FTDI_FTD2XX
// calls: list the devices, open one by serial number, set the line speed and DTR, write bytes,
// read bytes with a time-out, close. There is no hardware behind it: a device is any peer
// attached with D2xx.Attach (the seam for a simulated device); the first listing also attaches
// the simulated ULCOS that the ULCOS_SIMULATOR setting names (stubs/UlcosDevice). With none
// attached it lists no device and Open fails.
using System;
using System.Collections.Generic;
using System.Threading;

namespace FTD2XX_NET
{
	/// <summary>
	/// A device on the other end of an FTDI cable.
	/// </summary>
	public interface ID2xxPeer
	{
		string Description { get; }
		string SerialNumber { get; }
		uint BaudRate { set; }
		bool Dtr { set; }
		/// <summary>Bytes sent by the host.</summary>
		void Write(byte[] data);
		/// <summary>Bytes waiting for the host, or null.</summary>
		byte[] Read();
	}

	public class D2xxException : Exception
	{
		public D2xxException(string message) : base(message) { }
	}

	public static class D2xx
	{
		private static readonly List<ID2xxPeer> peers = new List<ID2xxPeer>();
		private static bool settingRead;

		public static void Attach(ID2xxPeer peer)
		{
			lock (peers) peers.Add(peer);
		}

		public static void Detach(ID2xxPeer peer)
		{
			lock (peers) peers.Remove(peer);
		}

		/// <summary>The attached devices.</summary>
		public static List<ID2xxPeer> ListDevices()
		{
			lock (peers)
			{
				if (!settingRead)
				{
					settingRead = true;
					ID2xxPeer simulated = UlcosDevice.SimulatedUlcos.FromSetting();
					if (simulated != null)
						peers.Add(simulated);
				}
				return new List<ID2xxPeer>(peers);
			}
		}

		public static D2xxHandle Open(string serialNumber)
		{
			foreach (ID2xxPeer p in ListDevices())
			{
				if (p.SerialNumber == serialNumber)
					return new D2xxHandle(p);
			}
			throw new D2xxException("Device not found: " + serialNumber);
		}
	}

	public sealed class D2xxHandle
	{
		private ID2xxPeer peer;

		internal D2xxHandle(ID2xxPeer peer)
		{
			this.peer = peer;
		}

		private ID2xxPeer Peer
		{
			get
			{
				if (peer == null) throw new D2xxException("Device not open");
				return peer;
			}
		}

		public uint BaudRate { set { Peer.BaudRate = value; } }
		public bool Dtr { set { Peer.Dtr = value; } }

		public void Write(byte[] buffer, int offset, int count)
		{
			byte[] data = new byte[count];
			Array.Copy(buffer, offset, data, 0, count);
			Peer.Write(data);
		}

		/// <summary>Waits up to timeoutMs for bytes; null when none came.</summary>
		public byte[] Read(int timeoutMs)
		{
			DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
			while (true)
			{
				byte[] data = Peer.Read();
				if (data != null && data.Length > 0) return data;
				if (DateTime.Now >= end) return null;
				Thread.Sleep(1);
			}
		}

		public void Close()
		{
			peer = null;
		}
	}
}
