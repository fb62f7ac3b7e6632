/*
 * Sync states: Sync is 0 and the default, NeedToSend is 1.
 */
namespace PhoneBook.Core
{
    public enum SyncState
    {
        Sync,
        NeedToSend,
    }
}
