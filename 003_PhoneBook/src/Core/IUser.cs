/*
 * A user described by identifier and names; DeepCopy returns another IUser.
 */
namespace PhoneBook.Core
{
    public interface IUser
    {
        string Identifier { get; }
        string Name { get; }
        string ShortName { get; }
        string OrgName { get; }
        IUser DeepCopy();
    }
}
