/*
 * An info box with a rounded grey background, 16dp padding, an info icon and a line of body text
 * laid out side by side by a horizontal LinearLayout. Every constructor runs the same setup, and
 * only the Text setter changes it afterwards.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Reactive.Disposables;

namespace PhoneBook.Droid.Modules.OrderControl.Creation
{
    /// <summary>
    /// Builds its two children in code at construction, so it needs no layout resource.
    /// </summary>
    public class InfoPanel : LinearLayout
    {
        private ImageView iconView;
        private TextView textView;

        /// <summary>
        /// Write-only; the text can be set but not read back through this property.
        /// </summary>
        public string Text { set => textView.Text = value; }

        public InfoPanel(Context context) : base(context) 
        {
            Initialize();
        }

        public InfoPanel(Context context, IAttributeSet attrs) : base(context, attrs) 
        {
            Initialize();
        }

        public InfoPanel(Context context, IAttributeSet attrs, int defStyleAttr) :
            base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public InfoPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) :
            base(context, attrs, defStyleAttr, defStyleRes) 
        {
            Initialize();
        }

        protected InfoPanel(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) :
            base(javaReference, transfer) 
        {
            // The JNI handle constructor also builds the children, so the fields are set however
            // the view is created.
            Initialize();
        }

        private void Initialize()
        {
            Orientation = Orientation.Horizontal;
            ViewUtil.SetPadding(this, ViewUtil.DpToPxInt(16f));
            // The 16dp corner radius matches the 16dp padding.
            Background = ViewUtil.GetRoundedBgDrawable(Resource.Color.colorGrayCirc6,
                ViewUtil.DpToPxInt(16f));
            iconView = new ImageView(Context)
            {
                LayoutParameters = new MarginLayoutParams(
                    ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent
                )
                {
                    RightMargin = ViewUtil.DpToPxInt(12f),
                }
            };
            iconView.SetImageResource(Resource.Drawable.info);
            AddView(iconView);

            textView = new TextView(Context)
            {
                LayoutParameters = new LayoutParams(ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent)
            };
            textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            textView.SetTextColor(ViewUtil.GetColor(Resource.Color.darkGrayText));
            textView.SetTextSize(ComplexUnitType.Sp, 16f);
            AddView(textView);
        }
    }
}
