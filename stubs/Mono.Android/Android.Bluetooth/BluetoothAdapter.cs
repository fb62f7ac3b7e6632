// Stand-in for Android.Bluetooth: the namespace that Utility.Bluetooth names. The stand-in device
// has no Bluetooth; the app calls none of the adapter's members.
using Android.Runtime;

namespace Android.Bluetooth
{
	[Register("android/bluetooth/BluetoothAdapter", DoNotGenerateAcw = true)]
	public sealed class BluetoothAdapter : Java.Lang.Object
	{
	}
}
