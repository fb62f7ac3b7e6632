/*
 * Result codes for a synchronization run, from success through cancellation to several kinds of
 * error.
 */
namespace Utility
{
    public enum SynchronizationState
    {
        Successful,
        TaskCancelled,
        Unauthorized,
        ServerError,
        ConnectionError,
        ReceivedDataFormatError,
        AttemptsLimit,
        AlreadyUpdates,
        OtherError
    }
}
