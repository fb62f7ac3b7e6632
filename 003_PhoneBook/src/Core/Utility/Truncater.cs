/*
 * GetWordsText joins at most count words with the separator and adds replacement as one more item
 * when words were dropped. For example, [a, b, c] with count 2 and replacement "..." gives "a, b,
 * ...".
 */
namespace PhoneBook.Core.Utility;

public static class Truncater
{
    public const string DefaultWordSeparator = ", ";

    public static string GetWordsText(List<string> words, int count, string replacement, bool withReplacement = true, string separator = DefaultWordSeparator)
    {
        if (count > words.Count)
        {
            count = words.Count;
        }
        
        List<string> computedWords = new List<string>();
        for (int i = 0; i < count; i++)
        {
            computedWords.Add(words[i]);
        }

        if (count < words.Count && withReplacement)
        {
            computedWords.Add(replacement);
        }

        return string.Join(separator, computedWords);
    }
}
