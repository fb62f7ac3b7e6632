/*
 * Row of search_history: one saved query text for an identifier, with its auto-incremented id and
 * UTC save time.
 */
using System;
using SQLite;

namespace PhoneBook.Core
{
    [Table("search_history")]
    public class SearchHistory
    {
        [Column("identifier")]
        public string Identifier { get; set; }
        [Column("text")]
        public string Text { get; set; }

        [Column("id"), PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Column("date")]
        public DateTime Date { get; set; }

        /// <summary>
        /// SQLite's Query&lt;T&gt; builds rows through this public parameterless constructor.
        /// </summary>
        public SearchHistory()
        {
        }

        /// <summary>
        /// Stamps the current UTC time. Id stays 0 so that Insert assigns it.
        /// </summary>
        public SearchHistory(string identifier, string text)
        {
            Text = text;
            Date = DateTime.UtcNow;
            Identifier = identifier;
        }
    }
}
