/*
 * Kinds of detailed profile entries; None is 0, so an unset value reads as None.
 */
namespace PhoneBook.Core
{
    public enum DetailedProfileInfoType
    {
        None,
        Phone,
        PhoneNotCall,
        MobilePhone,
        InternalPhone,
        Address,
        Cabinet,
        Email,
        Fax,
        DepartmentSeparate,
        SwitchboardPhone
    }
}
