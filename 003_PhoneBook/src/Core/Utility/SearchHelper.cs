/*
 * Normalizes a query: tabs become spaces, text is lower-cased, leading whitespace is removed; null
 * stays null.
 */
namespace PhoneBook.Core.Utility
{
    public static class SearchHelper
    {
        public static string PrepareSearchQuery(string query)
        {
            return query?.Replace('\t', ' ').ToLower().TrimStart();
        }
    }
}
