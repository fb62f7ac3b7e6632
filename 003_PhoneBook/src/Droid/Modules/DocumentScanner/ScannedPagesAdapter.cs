/*
 * Feeds the scanned page grid from an IDataSource held by weak reference, so the adapter does not
 * keep the source alive; when it is missing or collected the grid shows no items. Each bound cell
 * gets a 1-based page number, the page image and, in selection mode, a checkbox with its selection
 * state. Taps are forwarded through ItemClick with the holder's position and image view, and the
 * IDragAdapter members let drags move pages in the source while selection mode is off.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.Transitions;
using PhoneBook.Droid.Extensions;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class ScannedPagesAdapter : RecyclerView.Adapter, IDragAdapter
    {
        /// <summary>
        /// Null when no source is set; TryGetDataSource treats null and a collected target alike.
        /// </summary>
        private WeakReference<IDataSource> dataSourceWeakRef;

        public override int ItemCount
        {
            get
            {
                if (TryGetDataSource(out var source))
                {
                    return source.ImagesCount;
                }
                return 0;
            }
        }

        public event EventHandler<(int absoluteAdapterPosition, View view)> ItemClick;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var holder = new ScannedPageViewHolder(parent.Context);
            holder.Click += PageViewHolder_Click;
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (TryGetDataSource(out var source) && holder is ScannedPageViewHolder pageViewHolder)
            {
                // Numbers are position + 1, so page 1 sits at position 0.
                pageViewHolder.ItemView.SetNumber(position + 1);
                pageViewHolder.ItemView.SetData(source.GetImage(position));
                if (source.IsSelectionMode)
                {
                    pageViewHolder.ItemView.ShowCheckBoxAndSetValue(source.IsSelected(position));
                }
                else
                {
                    pageViewHolder.ItemView.HideCheckBox();
                }
            }
        }

        public void SetDataSource(IDataSource source)
        {
            if (source == null)
            {
                dataSourceWeakRef = null;
                return;
            }
            dataSourceWeakRef = new WeakReference<IDataSource>(source);
        }

        private bool TryGetDataSource(out IDataSource source)
        {
            if (dataSourceWeakRef == null)
            {
                source = null;
                return false;
            }
            return dataSourceWeakRef.TryGetTarget(out source);
        }

        private void PageViewHolder_Click(object sender, EventArgs e)
        {
            if (sender is ScannedPageViewHolder holder)
            {
                // AbsoluteAdapterPosition is read at tap time, so it reflects moves made since
                // binding; the image view is passed for use as a shared element.
                var args = (holder.AbsoluteAdapterPosition, (View)holder.ItemView.ImageView);
                ItemClick?.Invoke(this, args);
            }
        }

        bool IDragAdapter.IsDragEnabled(int position)
        {
            return TryGetDataSource(out var source)
                && !source.IsSelectionMode;
        }

        bool IDragAdapter.OnItemMove(int fromPosition, int toPosition)
        {
            // The view is told about the move only when the source accepted it; on false both stay
            // unchanged.
            if (TryGetDataSource(out var source)
                && source.Move(fromPosition, toPosition))
            {
                NotifyItemMoved(fromPosition, toPosition);
                return true;
            }
            return false;
        }

        void IDragAdapter.OnInteractionEnded()
        {
            // NotifyItemMoved does not rebind moved cells, so their position + 1 numbers are stale
            // during a drag; rebinding everything once it ends renumbers them.
            NotifyDataSetChanged();
        }
    }
}
