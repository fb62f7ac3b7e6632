/*
 * SetParameter adds or replaces one query parameter. It parses the query into a collection, sets
 * the value, then appends the re-encoded query after the part of AbsoluteUri before '?'.
 * SetUrlParameter does the same for a string.
 */
using System.Web;

namespace PhoneBook.Core.Utility;

public static class UriExtensions
{
    public static string SetUrlParameter(string url, string paramName, string value)
    {
        return new Uri(url).SetParameter(paramName, value).ToString();
    }

    public static Uri SetParameter(this Uri url, string paramName, string value)
    {
        var nameValues = HttpUtility.ParseQueryString(url.Query);
        nameValues[paramName] = value;
        var resultUrl = new Uri(AbsoluteUriExcludingQuery(url) + "?" + nameValues);
        return resultUrl;
    }

    public static string AbsoluteUriExcludingQuery(this Uri url)
    {
        return url.AbsoluteUri.Split('?').FirstOrDefault() ?? string.Empty;
    }
}
