/*
 * Two display states: Short is 0 and the default, Full is 1.
 */
namespace PhoneBook.Core
{
    public enum DetailedProfileInfoDisplayState
    {
        Short,
        Full
    }
}
