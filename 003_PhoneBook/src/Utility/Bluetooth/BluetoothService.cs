/*
 * Declares delegate types for data-sent and state-change callbacks, and the four connection states
 * of a Bluetooth service.
 */
using Android.Bluetooth;
using Utility.Bluetooth;

namespace Utility.Bluetooth
{
    public delegate void DataSendEventDelegate(DataEventArgs _args);
    public delegate void StateChangedDelegate(StateChangedArgs _args);

    public enum BluetoothServiceState
    {
        None,
        Listen,
        Connecting,
        Connected
    }
}
