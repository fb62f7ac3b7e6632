/*
 * User search result: a list of users together with a More flag.
 */
using System.Collections.Generic;

namespace PhoneBook.Core
{
    public interface IUserSearchReply
    {
        List<IUser> Users { get; }
        bool More { get; }
    }
}
