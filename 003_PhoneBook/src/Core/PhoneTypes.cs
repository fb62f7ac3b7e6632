/*
 * Phone type codes kept as string constants, so comparisons are string comparisons.
 */
namespace PhoneBook.Core
{
    public static class PhoneTypes
    {
        public const string Working = "2";
        public const string Reception = "3";
        public const string Fax = "4";
        public const string Short = "5";
    }
}
