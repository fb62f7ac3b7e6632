// Stand-in for Android.Net.ConnectivityManager: the stand-in device is on a network (this
// machine's), not a VPN.
using Android.Runtime;

namespace Android.Net
{
	[Register("android/net/ConnectivityManager", DoNotGenerateAcw = true)]
	public class ConnectivityManager : Java.Lang.Object
	{
		public Network ActiveNetwork { get; } = new Network();

		public NetworkCapabilities GetNetworkCapabilities(Network network) => network == null ? null : new NetworkCapabilities();
	}

	[Register("android/net/Network", DoNotGenerateAcw = true)]
	public sealed class Network : Java.Lang.Object
	{
	}

	[Register("android/net/NetworkCapabilities", DoNotGenerateAcw = true)]
	public sealed class NetworkCapabilities : Java.Lang.Object
	{
		public bool HasTransport(TransportType transportType) => transportType == TransportType.Ethernet;

		/// <summary>
		/// NotVpn is not reported here, unlike Android, where a network that is not a VPN carries
		/// that capability.
		/// </summary>
		public bool HasCapability(NetCapability capability) => capability == NetCapability.Internet || capability == NetCapability.Validated;
	}

	public enum TransportType
	{
		Cellular = 0,
		Wifi = 1,
		Bluetooth = 2,
		Ethernet = 3,
		Vpn = 4,
	}

	public enum NetCapability
	{
		Internet = 12,
		NotVpn = 15,
		Validated = 16,
	}
}
