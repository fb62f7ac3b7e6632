/*
 * Connection choices; numbering starts at 1, so 0 names no member.
 */
namespace PhoneBook.Core
{
    public enum ConnectionType
    {
        Msspi = 1,
        Curl = 2,
        NortaVioCurl = 3,
        Durl = 4
    }
}
