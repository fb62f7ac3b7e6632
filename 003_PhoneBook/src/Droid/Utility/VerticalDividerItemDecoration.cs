/*
 * Draws a divider drawable along the bottom of each visible RecyclerView child and reserves its
 * height below every item. The drawable comes from the theme's list divider attribute and can be
 * replaced through Drawable. LeftOffset and RightOffset shift the divider's ends in pixels.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid.Utility
{
    public class VerticalDividerItemDecoration : RecyclerView.ItemDecoration
    {
        private Drawable divider;
        private readonly Rect bounds = new Rect();

        public VerticalDividerItemDecoration(Android.Content.Context context)
        {
            // The typed array is recycled right after reading. A theme without this attribute
            // leaves divider null, and then nothing is drawn and no space is reserved.
            var attrs = context.ObtainStyledAttributes(new int[] { Android.Resource.Attribute.ListDivider });
            divider = attrs.GetDrawable(0);
            attrs.Recycle();
        }

        public Drawable Drawable
        {
            get
            {
                return divider;
            }
            set
            {
                divider = value ?? throw new ArgumentNullException("Drawable cannot be null.");
            }
        }

        public int LeftOffset { get; set; }
        public int RightOffset { get; set; }

        public override void OnDraw(Canvas c, RecyclerView parent, RecyclerView.State state)
        {
            if (divider == null)
            {
                return;
            }

            c.Save();
            int left;
            int right;

            // When the list clips to its padding, the divider spans only the padded area and
            // drawing is clipped to it. The Save and Restore pair undoes that clip.
            if (parent.ClipToPadding)
            {
                left = parent.PaddingLeft;
                right = parent.Width - parent.PaddingRight;
                c.ClipRect(left, parent.PaddingTop, right, parent.Height - parent.PaddingBottom);
            }
            else
            {
                left = 0;
                right = parent.Width;
            }

            left = left + LeftOffset;
            // RightOffset is added, so a negative value pulls the right end inward.
            right = right + RightOffset;
            int childCount = parent.ChildCount;
            for (int i = 0; i < childCount; i++)
            {
                View child = parent.GetChildAt(i);
                parent.GetDecoratedBoundsWithMargins(child, bounds);
                // Adding the translation keeps the divider with its item while it animates. The
                // divider fills the bottom space reserved in GetItemOffsets.
                int bottom = bounds.Bottom + (int)Math.Round(child.TranslationY);
                int top = bottom - divider.IntrinsicHeight;
                divider.SetBounds(left, top, right, bottom);
                divider.Draw(c);
            }
            c.Restore();
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            outRect.Set(0, 0, 0, divider?.IntrinsicHeight ?? 0);
        }
    }
}
