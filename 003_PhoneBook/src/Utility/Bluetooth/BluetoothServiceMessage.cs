/*
 * Lists the kinds of messages a Bluetooth service can report.
 */
using Android.OS;

namespace Utility.Bluetooth
{
    public enum BluetoothServiceMessage
    {
        StateChange,
        Read,
        Write,
        DeviceName,
        Toast
    }
}
