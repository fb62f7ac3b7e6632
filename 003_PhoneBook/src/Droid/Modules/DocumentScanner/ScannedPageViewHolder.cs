/*
 * A list item holder that wraps a new ScannedPageView, raises its own Click event when the item is
 * tapped, and adjusts grid decoration offsets for the view's padding.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using static PhoneBook.Droid.Utility.GridItemMarginDecoration;
using System;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class ScannedPageViewHolder: BaseViewHolder<ScannedPageView>, View.IOnClickListener, IOffsetsSource
    {
		public ScannedPageViewHolder(Context context): base(new ScannedPageView(context))
		{
            ItemView.SetOnClickListener(this);
		}

        void View.IOnClickListener.OnClick(View v) => Click?.Invoke(this, EventArgs.Empty); // Проброс нажатия из ViewHolder во вьюху


        /// <summary>
        /// The item's padding is taken off the decoration offsets, so the checkbox padding does not
        /// widen the gaps: an offset of 16 with 12 padding leaves 4.
        /// </summary>
        void IOffsetsSource.GetOffsets(Rect outRect)
        {
            outRect.Left -= ItemView.PaddingLeft;
            outRect.Top -= ItemView.PaddingTop;
            outRect.Right -= ItemView.PaddingRight;
            outRect.Bottom -= ItemView.PaddingBottom;
        }
        
        public event EventHandler Click;
    }
}
