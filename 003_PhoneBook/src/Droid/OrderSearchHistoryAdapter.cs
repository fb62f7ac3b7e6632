using System.Collections.Generic;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    /// <summary>
    /// The earlier order searches, shown as the document search history is, without a tip; a
    /// removed query, or the whole history, leaves the list at once.
    /// </summary>
    public class OrderSearchHistoryAdapter : DocumentSearchHistoryAdapter
    {
        private List<SearchHistory> history = new List<SearchHistory>();

        public new void SetData(List<SearchHistory> history)
        {
            this.history = history ?? new List<SearchHistory>();
            base.SetData(this.history);
        }

        public void RemoveItem(SearchHistory item)
        {
            history.Remove(item);
            base.SetData(history);
        }

        public void Clear()
        {
            history.Clear();
            base.SetData(history);
        }
    }
}
