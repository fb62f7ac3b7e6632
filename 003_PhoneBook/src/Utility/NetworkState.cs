/*
 * Possible network connection states: Wi-Fi, mobile data, disconnected or unknown.
 */
namespace Utility
{
    public enum NetworkState
    {
        Unknown,
        ConnectedWifi,
        ConnectedData,
        Disconnected,
    }
}
