/*
 * Helpers that split a full name into surname, remaining name and initials, and that turn any
 * IUser into a DocumentUser.
 */
using System;
using System.Linq;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Core
{
    public static class UserHelper
    {
        /// <summary>
        /// Splits at the first space only. Example: Aa Bb Cc gives surname Aa, name Bb Cc and
        /// initials AB, because the split yields two parts.
        /// </summary>
        public static void ParseFio(string fio, out string name, out string surname, out string initials)
        {
            name = string.Empty;
            surname = string.Empty;
            initials = string.Empty;

            // A null fio throws inside the try, which leaves all three outputs empty.
            try
            {
                string[] names = fio.Split(new char[] { ' ' }, 2);
                surname = names[0];
                name = fio.Substring(surname.Length).Trim();

                initials = new string(names.Where(s => !string.IsNullOrEmpty(s)).Select(s => s[0]).ToArray());
            }
            catch { }
        }

        /// <summary>
        /// An existing DocumentUser is deep-copied. Any other IUser becomes a new DocumentUser with
        /// ServerId from Identifier and FullName from Name.
        /// </summary>
        public static DocumentUser ToDocumentUser(this IUser user) 
            => user is DocumentUser documentUser ? documentUser.DeepCopy() : new DocumentUser
            {
                ServerId = user.Identifier,
                ShortName = user.ShortName,
                FullName = user.Name
            };


    }
}
