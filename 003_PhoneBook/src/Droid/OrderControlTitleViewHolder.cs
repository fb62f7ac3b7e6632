/*
 * Filter title row whose title text comes from the filter_title string, with a Lottie loader
 * overlay on top. ShowLoader and HideLoader change the row height, the animation and the overlay
 * visibility. Each of them calls UpdateBackgroud last, so the background colour follows the
 * visibility just set.
 */
using System;

using Android.Views;
using Android.Widget;

using Com.Airbnb.Lottie;

namespace PhoneBook.Droid
{
    public class OrderControlTitleViewHolder : TitleViewHolder
    {
        private readonly View loaderView;
        private readonly LottieAnimationView loaderAnimView;
        private readonly TextView loaderTextView;

        public OrderControlTitleViewHolder(View itemView) : base(itemView, itemView.Context.GetText(Resource.String.filter_title), false)
        {
            loaderView = ItemView.FindViewById(Resource.Id.order_control_title_loader);
            loaderAnimView = loaderView.FindViewById<LottieAnimationView>(Resource.Id.loaderAnimView);
            loaderAnimView.RepeatCount = LottieDrawable.Infinite;
            loaderTextView = loaderView.FindViewById<TextView>(Resource.Id.loaderTextView);
            // Sets the loader's default caption; callers can replace it through LoaderText.
            LoaderText = Context.Resources.GetText(Resource.String.loading);

            // Picks the starting background from whether the loader is visible in the inflated
            // layout.
            UpdateBackgroud();
        }

        public string LoaderText
        {
            get => loaderTextView.Text;
            set => loaderTextView.Text = value;
        }

        protected override int TitleTextViewId => Resource.Id.order_control_title_text;

        /// <summary>
        /// Unlike the document folder title, this method has no check for an already running
        /// animation.
        /// </summary>
        public void ShowLoader()
        {
            ItemView.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
            loaderAnimView.SetAnimation("BlueDotsLoader.json");
            loaderAnimView.PlayAnimation();
            loaderView.SetVisibility(true);
            UpdateBackgroud();
        }

        public void HideLoader()
        {
            loaderView.SetVisibility(false);
            loaderAnimView.ClearAnimation();
            ItemView.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
            UpdateBackgroud();
        }

        private void UpdateBackgroud()
        {
            // A visible loader uses filter_background_title; otherwise the row uses
            // order_control_title_background.
            var backgroundResId = loaderView.IsVisible() ? Resource.Color.filter_background_title : Resource.Color.order_control_title_background;
            ItemView.SetBackgroundResource(backgroundResId);
        }
    }
}
