/*
 * Holds one page of a document from the DocumentPageList fragment: its number, URL, recognized
 * text and a Layout that marks one stretch of that text with vertical bounds. GetRecognizedText
 * cuts that stretch out of Content.
 */
using Newtonsoft.Json;
using System;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
  public class DocumentPage
  {
    public static readonly string Fragment = @"
fragment DocumentPageFragment on DocumentPageList {
	list
	{
		n
		url
		content
		layout {
		    start
		    length
		    top
		    bottom
		}
	}
}
";
    [JsonProperty("n")]
    public int N { get; set; }

    [JsonProperty("url")]
    public string Url { get; set; }

    [JsonProperty("content")]
    public string Content { get; set; }

    [JsonProperty("layout")]
    public Layout Layout { get; set; }

    [JsonIgnore]
    public bool IsFailed { get; set; }

    /// <summary>
    /// Выдает распознанный текст по строке
    /// </summary>
    /// <param name="text">Найденный текст</param>
    /// <param name="top">Координата верхнего края в процентах</param>
    /// <param name="bottom">Координата нижнего края в процентах</param>
    /// <returns>true, если текст найден</returns>
    public bool GetRecognizedText(out string text, out double top, out double bottom)
    {
      // Outputs get defaults first so every return path leaves them assigned.
      text = String.Empty;
      top = 0;
      bottom = 0;

      if (Layout == null)
      {
        return false;
      }

      // Bounds are set before the range checks, so a false result after this point still reports
      // the layout's top and bottom.
      top = Layout.Top;
      bottom = Layout.Bottom;

      int start = Layout.Start;
      int length = Layout.Length;

      // Clamps a stretch that runs past the end: with 10 characters of Content, Start 7 and Length
      // 5, length drops to 3 and the text is characters 7 to 9.
      if ((start + length) > Content.Length)
      {
        length = Content.Length - start;
      }

      // A start at or past the end clamps to zero or less; Start 12 on 10 characters gives -2, so
      // no text is returned.
      if (length <= 0)
      {
        return false;
      }

      if (start > Content.Length - length)
      {
        return false;
      }

      text = Content.Substring(start, length);

      return true;
    }
  }

  public class Layout
  {
    [JsonProperty("start")]
    public int Start { get; set; }

    [JsonProperty("length")]
    public int Length { get; set; }

    [JsonProperty("top")]
    public double Top { get; set; }

    [JsonProperty("bottom")]
    public double Bottom { get; set; }

    public override string ToString()
    {
      return $"Start = {Start}, Length = {Length}, Top = {Top}, Bottom = {Bottom}";
    }
  }
}
