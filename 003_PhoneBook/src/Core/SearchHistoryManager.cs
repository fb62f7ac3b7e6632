/*
 * Keeps a short, newest-first list of search queries per identifier in SQLite, using connections
 * and locks passed in by the caller. Reads go through readConnection under readLocker. Writes in
 * the constructor and in SaveSearchQuery go through writeConnection under writeLocker. Saving
 * first drops entries younger than FreshThresholdTimeMs, then inserts the query or refreshes the
 * date of an identical one, and then trims to MaxItemsCount, so only the last query of a quick
 * burst survives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Utility;

namespace PhoneBook.Core
{
    public class SearchHistoryManager
    {
        /// <summary>
        /// Queries shorter than this are skipped unless the caller passes ignoreLengthLimit.
        /// </summary>
        public int SearchHistoryMinimumLengthToSave { get; set; } = 4;
        /// <summary>
        /// Entries saved within this many milliseconds before a new save are deleted first.
        /// Example: saving abcd and then abcde 1000 ms later leaves only abcde.
        /// </summary>
        public int FreshThresholdTimeMs { get; set; } = 3000;
        public int MaxItemsCount { get; set; } = 10;

        private readonly string identifier;
        private readonly object writeLocker;
        private readonly object readLocker;

        private readonly SQLiteConnection readConnection;
        private readonly SQLiteConnection writeConnection;

        public SearchHistoryManager(string identifier, object readLocker, SQLiteConnection readConnection, object writeLocker, SQLiteConnection writeConnection)
        {
            this.identifier = identifier;
            this.readLocker = readLocker;
            this.writeLocker = writeLocker;
            this.readConnection = readConnection;
            this.writeConnection = writeConnection;

            lock (writeLocker)
                writeConnection.CreateTable<SearchHistory>();
        }

        public void SaveSearchQuery(string query, bool ignoreLengthLimit = false)
        {
            if (string.IsNullOrEmpty(query))
                return;
            // With the default of 4, a query such as abc is not saved.
            if (!ignoreLengthLimit && query.Length < SearchHistoryMinimumLengthToSave)
                return;

            lock (writeLocker)
            {
                // Runs before the lookup, so a fresh entry with the same text is deleted and then
                // inserted anew instead of updated.
                RemoveSuperFreshLogs();
                SearchHistory searchHistory = writeConnection.Query<SearchHistory>("SELECT * FROM search_history WHERE text = ? AND identifier = ?", query, identifier).FirstOrDefault();

                // An existing entry is rewritten under its old Id with the current date, which
                // moves it to the top of the newest-first list.
                if (searchHistory == null)
                    writeConnection.Insert(new SearchHistory(identifier, query));
                else
                    writeConnection.Update(new SearchHistory(identifier, query) { Id = searchHistory.Id });
                
                // Trimming comes last so that the newly saved query counts toward MaxItemsCount.
                RemoveExcessQueries();
            }
        }

        /// <summary>
        /// Newest first, across all saved queries for this identifier.
        /// </summary>
        public List<SearchHistory> GetSearchHistory()
        {
            lock (readLocker)
                return readConnection.Query<SearchHistory>("SELECT * FROM search_history WHERE identifier = ? ORDER BY date DESC", identifier);
        }

        /// <summary>
        /// Clears only this identifier's entries, leaving other identifiers in the shared table
        /// untouched.
        /// </summary>
        public void RemoveAllSearchQuery()
        {
            writeConnection.Execute("DELETE FROM search_history WHERE identifier = ?", identifier);
        }

        /// <summary>
        /// The id must also belong to this identifier, otherwise nothing is deleted.
        /// </summary>
        public void RemoveSearchQueryById(int id)
        {
            writeConnection.Execute("DELETE FROM search_history WHERE identifier = ? AND id = ?", identifier, id);
        }

        private void RemoveExcessQueries()
        {
            // SQLite needs a LIMIT before OFFSET, so the large LIMIT stands for the rest. Example:
            // with MaxItemsCount 10 and 11 rows, the subquery skips the 10 newest and the oldest
            // row is deleted.
            string sql = $"DELETE FROM search_history WHERE identifier = ? AND id IN (SELECT id FROM search_history WHERE identifier = ? ORDER BY date DESC LIMIT 10000 OFFSET {MaxItemsCount})";
            writeConnection.Execute(sql, identifier, identifier);
        }

        private void RemoveSuperFreshLogs()
        {
            string sql = $"DELETE from search_history WHERE identifier = ? " + "AND date > ? ";

            // Deletes rows dated later than now minus the threshold, which is 3000 ms back with
            // the default.
            writeConnection.Execute(sql, identifier, DateTime.UtcNow.AddMilliseconds(-FreshThresholdTimeMs));
        }
    }
}
