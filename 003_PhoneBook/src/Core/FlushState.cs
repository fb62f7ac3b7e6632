/*
 * Two flush states: None is 0 and the default, ClearData is 1.
 */
namespace PhoneBook.Core
{
    public enum FlushState 
    {
        None, 
        ClearData
    }
}
