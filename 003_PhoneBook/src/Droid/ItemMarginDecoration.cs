using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Sets per-item spacing in a RecyclerView by asking the adapter for each item's margins.
    /// </summary>
    public class ItemMarginDecoration : RecyclerView.ItemDecoration
    {
        #region RecyclerView.ItemDecorationProtocols

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            OffsetItem(outRect, view, parent);
        }

        #endregion

        #region Internals

        private void OffsetItem(Rect outRect, View view, RecyclerView parent)
        {
            // Only adapters that implement IItemMarginAdapter get margins. For any other adapter,
            // outRect is left unchanged, so the item gets no extra offset from this decoration.
            if (parent.GetAdapter() is IItemMarginAdapter marginAdapter)
            {
                // The adapter gets the view holder, not the raw view, so it can choose margins
                // from the item's position or type.
                var viewHolder = parent.GetChildViewHolder(view);
                var margins = marginAdapter.GetMarginsForItem(viewHolder);
                outRect.Left = margins.Left;
                outRect.Right = margins.Right;
                outRect.Top = margins.Top;
                outRect.Bottom = margins.Bottom;
            }
        }

        #endregion
    }
}
