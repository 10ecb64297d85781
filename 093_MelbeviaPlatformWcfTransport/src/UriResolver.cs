using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Melbevia.Platform.WcfTransport
{
	/// <summary>
	/// Builds the service and broadcast addresses from a scheme, a host (NIC) address and the base
	/// (discovery) port. Each scheme listens on the base port plus its own offset, so one base port
	/// given in the settings places every endpoint of a server.
	/// </summary>
	public static class UriResolver
	{
		/// <summary>
		/// Per-scheme port offsets. The callers name the base port the discovery port, and discovery
		/// runs over soap.udp, so soap.udp keeps it; http keeps it too (the example in
		/// ServiceRegistry.GetAdjustedPortForScheme: base 8080 and http give offset 0), which is free
		/// for TCP as discovery is UDP; net.tcp takes the next port. These values are not given
		/// anywhere in the code and are chosen from those names. Other schemes keep the base port.
		/// </summary>
		private static int GetPortOffset(string scheme)
		{
			switch (scheme)
			{
				case "net.tcp":
					return 1;
				default:
					return 0;
			}
		}

		/// <summary>
		/// The base port adjusted for the scheme.
		/// </summary>
		public static int GetAdjustedPortForScheme(string scheme, int basePort)
		{
			return basePort + GetPortOffset(scheme);
		}

		/// <summary>
		/// The same address with its port adjusted for its own scheme.
		/// </summary>
		public static Uri AdjustUriForScheme(Uri uri)
		{
			UriBuilder builder = new UriBuilder(uri);
			builder.Port = GetAdjustedPortForScheme(builder.Scheme, uri.Port);
			return builder.Uri;
		}

		/// <summary>
		/// The base address of a server: the scheme, the host and the base port. No host means this
		/// machine, by its first IPv4 address.
		/// </summary>
		public static Uri ResolveUri(string scheme, string host, int port)
		{
			if (string.IsNullOrEmpty(host))
				host = GetLocalAddress().ToString();
			return new UriBuilder(scheme, host, port).Uri;
		}

		/// <summary>
		/// The address broadcasts go to: a multicast host stays as it is; any other IPv4 host is
		/// turned into the broadcast address of the subnet of the local interface that holds it
		/// (255.255.255.255 when no interface holds it). The port is adjusted for the scheme.
		/// </summary>
		public static Uri ResolveBroadcastUri(string scheme, string host, int port)
		{
			IPAddress address;
			if (string.IsNullOrEmpty(host))
				address = GetLocalAddress();
			else if (!IPAddress.TryParse(host, out address))
				address = Dns.GetHostAddresses(host)[0];

			IPAddress target = address;
			byte[] bytes = address.GetAddressBytes();
			if (address.AddressFamily == AddressFamily.InterNetwork && (bytes[0] & 0xE0) != 0xE0)
				target = GetBroadcastAddress(address);

			return new UriBuilder(scheme, target.ToString(), GetAdjustedPortForScheme(scheme, port)).Uri;
		}

		private static IPAddress GetBroadcastAddress(IPAddress address)
		{
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
			{
				foreach (UnicastIPAddressInformation info in nic.GetIPProperties().UnicastAddresses)
				{
					if (info.Address.Equals(address) && info.IPv4Mask != null)
					{
						byte[] ip = address.GetAddressBytes();
						byte[] mask = info.IPv4Mask.GetAddressBytes();
						for (int i = 0; i < ip.Length; i++)
							ip[i] = (byte)(ip[i] | ~mask[i]);
						return new IPAddress(ip);
					}
				}
			}
			return IPAddress.Broadcast;
		}

		private static IPAddress GetLocalAddress()
		{
			foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
			{
				if (address.AddressFamily == AddressFamily.InterNetwork)
					return address;
			}
			return IPAddress.Loopback;
		}
	}
}
