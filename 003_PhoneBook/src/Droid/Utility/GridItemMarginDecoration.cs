/*
 * Spaces the items of a GridLayoutManager so every column gets the same gap between cells and at
 * the outer edges. It adds VerticalOffset above the first row and below the last row, and gives no
 * offsets under other layout managers. A view holder that implements IOffsetsSource may adjust the
 * computed rect last.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid.Utility
{
    public class GridItemMarginDecoration : RecyclerView.ItemDecoration
    {
        public int GapInDp { get; set; }
        public int VerticalOffset { get; set; }

        public interface IOffsetsSource
        {
            void GetOffsets(Rect outRect);
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            var layoutManager = parent.GetLayoutManager() as GridLayoutManager;
            if (layoutManager != null)
            {
                RecyclerView.ViewHolder holder = parent.GetChildViewHolder(view);
                int position = holder.AbsoluteAdapterPosition;
                int spanCount = layoutManager.SpanCount;
                // The column is taken from the position, so each item is assumed to take one span.
                int itemSpan = position % spanCount;

                int gapPx = ViewUtil.DpToPxInt(GapInDp);

                // Example with 3 columns and a 12 px gap: the columns get left/right offsets of
                // 12/4, 8/8 and 4/12. Both edges are then 12 and each inner gap is 4 + 8 = 12.
                outRect.Left = gapPx - gapPx * itemSpan / spanCount;
                outRect.Right = (itemSpan + 1) * gapPx / spanCount;
                if (position < spanCount)
                {
                    outRect.Top = ViewUtil.DpToPxInt(VerticalOffset);
                }

                var adapter = parent.GetAdapter();
                if (adapter != null)
                {
                    // Counts the items in the last row. With 7 items in 3 columns 1 is left over,
                    // so the last row starts at position 6. A full last row of 6 items gives 3, so
                    // it starts at position 3.
                    var spanItemCount = adapter.ItemCount % spanCount;
                    if (spanItemCount == 0)
                    {
                        spanItemCount = spanCount;
                    }
                    bool isLastPosition = position >= adapter.ItemCount - spanItemCount;
                    outRect.Bottom = isLastPosition ? ViewUtil.DpToPxInt(VerticalOffset) : gapPx;
                }
                else
                {
                    outRect.Bottom = gapPx;
                }

                if (holder is IOffsetsSource holder2)
                {
                    holder2.GetOffsets(outRect);
                }
            }
        }
    }
}
