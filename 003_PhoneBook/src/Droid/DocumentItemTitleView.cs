/*
 * A toolbar title view that stacks a smaller subtitle above a larger title, both centered and in
 * the secondary text color. Every constructor, including the one that wraps an existing Java
 * handle, runs Init to build the two text views. The views are exposed only through explicit
 * IToolbarTitleItemView members, so callers set their text through that interface.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using Orientation = Android.Widget.Orientation;

namespace PhoneBook.Droid
{
    public class DocumentItemTitleView : LinearLayout, IToolbarTitleItemView
    {
        private TextView titleTextView;
        private TextView subtitleTextView;

        public DocumentItemTitleView(Context context) : base(context)
        {
            Init();
        }

        public DocumentItemTitleView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public DocumentItemTitleView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
        }

        public DocumentItemTitleView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init();
        }

        protected DocumentItemTitleView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        private void Init()
        {
            // Vertical orientation, with the subtitle added first, puts the subtitle above the
            // title.
            Orientation = Orientation.Vertical;

            subtitleTextView = new TextView(Context)
            {
                Gravity = GravityFlags.Center
            };
            subtitleTextView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            // Sizes are in scale-independent pixels, 15 for the subtitle and 17 for the title, so
            // they follow the user's font size setting.
            subtitleTextView.SetTextSize(ComplexUnitType.Sp, 15f);
            subtitleTextView.SetTextColor(ViewUtil.GetColor(Resource.Color.colorSecondaryText));
            AddView(subtitleTextView);

            titleTextView = new TextView(Context)
            {
                Gravity = GravityFlags.Center
            };
            titleTextView.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            titleTextView.SetTextSize(ComplexUnitType.Sp, 17f);
            titleTextView.SetTextColor(ViewUtil.GetColor(Resource.Color.colorSecondaryText));
            AddView(titleTextView);
        }

        /// <summary>
        /// The explicit implementation keeps these views reachable only through an
        /// IToolbarTitleItemView reference.
        /// </summary>
        TextView IToolbarTitleItemView.TitleTextView => titleTextView;
        TextView IToolbarTitleItemView.SubtitleTextView => subtitleTextView;
    }
}
