/*
 * Two linked-document kinds: ToNumber is 0 and the default, MyOrganization is 1.
 */
namespace PhoneBook.Core
{
    public enum LinkedDocumentsType
    {
        ToNumber,
        MyOrganization,
    }    
}
