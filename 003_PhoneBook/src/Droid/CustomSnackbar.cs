/*
 * Snackbar built on the Material transient bottom bar with a custom content view for an icon, text
 * and one button. NewInstance creates the content view and a callback that runs no content
 * animation. The constructor sets padding, elevation, background and margins. The Set methods
 * return the snackbar so calls can be chained before it is shown. Tapping the content's button
 * dismisses the bar.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.BottomSheet;
using Google.Android.Material.Snackbar;
using PhoneBook.Core;
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Views;

namespace PhoneBook.Droid
{
    public class CustomSnackbar : BaseTransientBottomBar
    {
        /// <summary>
        /// Both members are left empty, so the content view gets no in or out animation of its own.
        /// </summary>
        class ContentViewCallback : Java.Lang.Object, IContentViewCallback
        {
            public void AnimateContentIn(int p0, int p1)
            {
                
            }

            public void AnimateContentOut(int p0, int p1)
            {
               
            }
        }

        public static CustomSnackbar NewInstance(ViewGroup parent)
        {
            var content = new CustomSnackbarView(parent.Context);
            var viewCallback = new ContentViewCallback();
            return new CustomSnackbar(parent, content, viewCallback);
        }

        private readonly CustomSnackbarView contentView;
        /// <summary>
        /// Extra space added under the bar on top of the standard vertical margin; kept so
        /// UpdateMargins can reapply it.
        /// </summary>
        private int additionalBottomMargin;

        protected CustomSnackbar(ViewGroup parent, CustomSnackbarView content, IContentViewCallback contentViewCallback) : base(parent, content, contentViewCallback)
        {
            contentView = content;

            contentView.InnerOffsetHorizontal = GetDimensionInt(Resource.Dimension.snackbar_inner_offset_horizontal);
            contentView.InnerOffsetVertical = GetDimensionInt(Resource.Dimension.snackbar_inner_offset_vertical);

            contentView.ButtonClicked += (a, b) => Dismiss();

            View.Elevation = GetDimension(Resource.Dimension.snackbar_elevation);

            // Padding is cleared so the custom view's inner offsets alone space the content from
            // the edges.
            View.SetPadding(0, 0, 0, 0);
            SetBackgroundResource(Resource.Drawable.snackbar_background);

            UpdateMargins();
        }
        
        public CustomSnackbar SetIcon(int? iconId)
        {
            contentView.SetIcon(iconId);
            return this;
        }

        public CustomSnackbar SetIconColor(Color color)
        {
            contentView.SetIconColor(color);
            return this;
        }

        public CustomSnackbar SetText(string text)
        {
            contentView.SetText(text);
            return this;
        }

        public CustomSnackbar SetTextFormatted(SpannableString textFormatted)
        {
            contentView.SetTextFormatted(textFormatted);
            return this;
        }

        public CustomSnackbar SetButton((string text, Action handler)? attrs)
        {
            contentView.SetButton(attrs);
            return this;
        }
        public CustomSnackbar SetBackgroundDrawable(Drawable drawable)
        {
            View.Background = drawable;
            return this;
        }

        public CustomSnackbar SetBackgroundResource(int resid)
        {
            View.SetBackgroundResource(resid);
            return this;
        }

        /// <summary>
        /// Hides the base method only to return CustomSnackbar, keeping the call chain typed.
        /// </summary>
        public new CustomSnackbar SetDuration(int duration)
        {
            base.SetDuration(duration);
            return this;
        }

        public void SetAdditionalBottomMargin(int bottomMargin)
        {
            additionalBottomMargin = bottomMargin;
            UpdateMargins();
        }

        private void UpdateMargins()
        {
            // Margins change only when the bar sits in a FrameLayout; under other layout params
            // the call does nothing.
            if (View.LayoutParameters is Android.Widget.FrameLayout.LayoutParams layoutParams)
            {
                var horizontalMargin = GetDimensionInt(Resource.Dimension.snackbar_margin_horizontal);
                var verticalMargin = GetDimensionInt(Resource.Dimension.snackbar_margin_vertical);
                // For example, a horizontal margin of 16, a vertical margin of 8 and an additional
                // margin of 56 give margins 16, 8, 16 and 64.
                layoutParams.SetMargins(horizontalMargin, verticalMargin, horizontalMargin, verticalMargin + additionalBottomMargin);
                // A copy of the edited params is assigned back so the view lays itself out again
                // with the new margins.
                View.LayoutParameters = new Android.Widget.FrameLayout.LayoutParams(layoutParams);
            }
        }

        private float GetDimension(int id) => Context.Resources.GetDimension(id);

        private int GetDimensionInt(int id) => DimensionExtension.GetDimensionInt(Context.Resources, id);
    }
    
}
