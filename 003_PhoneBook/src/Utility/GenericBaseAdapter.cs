/*
 * Wraps a List<T> as an Android list adapter. SetData copies the incoming sequence and notifies
 * the attached view, and GetData returns a copy. A null list means no data, which is reported as
 * zero count and empty.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace Utility
{
    /// <summary>
    /// Адаптер для ListView где источник данных - List<>
    /// </summary>
    public abstract class GenericBaseAdapter<T> : BaseAdapter<T>
    {
        protected Context context;
        protected List<T> items;

        public GenericBaseAdapter(Context context)
        {
            this.context = context;
        }

        public override T this[int position] => items[position];

        public override int Count => items?.Count ?? 0;

        /// <summary>
        /// Item ids are just positions, so an item's id changes when items before it are added or
        /// removed.
        /// </summary>
        public override long GetItemId(int position) => position;

        public override bool IsEmpty => items == null || items.Count == 0;

        public virtual List<T> GetData()
        {
            if (items == null)
            {
                return null;
            }

            return new List<T>(items);
        }

        /// <summary>
        /// A non-null sequence is copied, so later changes to the caller's collection do not reach
        /// the adapter. Null drops the list and invalidates the view instead of signalling a
        /// change.
        /// </summary>
        public virtual void SetData(IEnumerable<T> newDataItems)
        {
            if (newDataItems != null)
            {
                items = new List<T>(newDataItems);
                NotifyDataSetChanged();
            }
            else
            {
                items = null;
                NotifyDataSetInvalidated();
            }
        }

        public virtual void Clear()
        {
            SetData(null);
        }
    }
}
