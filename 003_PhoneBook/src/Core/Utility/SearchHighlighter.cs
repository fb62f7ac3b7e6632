/*
 * SetQuery builds one case-insensitive regex per cleaned query word, anchored at a word start.
 * Highlight returns the start and length of every match, grouped by word rather than sorted, so
 * ranges may overlap.
 */
using System.Text.RegularExpressions;

namespace PhoneBook.Core.Utility;

public class SearchHighlighter
{
    private readonly List<Regex> regularExpressions = new();
    public void SetQuery(string searchQuery)
    {
        var words = DataManager.Instance.SearchCleanText(searchQuery).Split(' ');
        this.regularExpressions.Clear();
        this.regularExpressions.AddRange(words.Select(word => new Regex(@"\b" + word, RegexOptions.IgnoreCase)));
    }

    public List<Tuple<int, int>> Highlight(string text)
    {
        return this.regularExpressions
            .SelectMany(re => re.Matches(text))
            .Select(match => new Tuple<int, int>(match.Index, match.Length))
            .ToList();
    }
}
