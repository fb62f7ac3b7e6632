/*
 * Staff ranks with fixed, non-contiguous values; default(VipType) is Staff, because Unknown is -1.
 */
namespace PhoneBook.Core
{
    public enum VipType
    {
        Unknown = -1,
        Staff = 0,
        SectorHead = 1,
        DivisionHead = 2,
        DeptSubHead = 3,
        DeptHead = 5,
        DeputyGeneralDirector = 10,
        GeneralDirector = 15,
    }
}
