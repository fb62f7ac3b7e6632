/*
 * Header row of a document folder list that wraps a DocumentFolderTitle view and a Lottie loader
 * overlay. Its two events forward subscriptions straight to the inner title view, so handlers are
 * attached to that view. ShowLoader stretches the row to fill its parent and starts a looping
 * animation. HideLoader stops the animation, hides the overlay and returns the row to wrap-content
 * height.
 */
using System;

using Android.Views;
using Android.Widget;

using Com.Airbnb.Lottie;

namespace PhoneBook.Droid
{
    public class DocumentFoldersTitleViewHolder : BaseViewHolder
    {
        private readonly DocumentFolderTitle documentFolderTitle;
        private readonly View loaderView;
        private readonly LottieAnimationView loaderAnimView;
        private readonly TextView loaderTextView;

        public string LoaderText
        {
            get => loaderTextView.Text;
            set => loaderTextView.Text = value;
        }

        public DocumentFoldersTitleViewHolder(View itemView) : base(itemView)
        {
            documentFolderTitle = ItemView.FindViewById<DocumentFolderTitle>(Resource.Id.searchView);
            loaderView = ItemView.FindViewById(Resource.Id.document_folders_title_loader);
            loaderAnimView = loaderView.FindViewById<LottieAnimationView>(Resource.Id.loaderAnimView);
            // With infinite repeat the animation keeps running until HideLoader cancels it.
            loaderAnimView.RepeatCount = LottieDrawable.Infinite;
            loaderTextView = loaderView.FindViewById<TextView>(Resource.Id.loaderTextView);
            LoaderText = Context.Resources.GetText(Resource.String.loading);
        }

        public event EventHandler SecureConnectionClicked
        {
            add => documentFolderTitle.SecureConnectionClicked += value;
            remove => documentFolderTitle.SecureConnectionClicked -= value;
        }

        public event EventHandler SearchButtonClicked
        {
            add => documentFolderTitle.SearchButtonClicked += value;
            remove => documentFolderTitle.SearchButtonClicked -= value;
        }

        public void ShowLoader()
        {
            // A second call while the loader is already playing changes nothing, so the animation
            // is not restarted and the height is not set again.
            if (loaderAnimView.IsAnimating)
                return;

            // The height is changed on the row's existing layout parameters, so the row fills its
            // parent while loading.
            ItemView.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
            loaderAnimView.SetAnimation("BlueDotsLoader.json");
            loaderAnimView.PlayAnimation();
            loaderView.SetVisibility(true);
        }

        public void HideLoader()
        {
            loaderView.SetVisibility(false);
            // Cancelling stops playback, so IsAnimating becomes false and a later ShowLoader call
            // can start the loader again.
            loaderAnimView.CancelAnimation();
            loaderAnimView.ClearAnimation();
            ItemView.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
        }

        public void UpdateUI()
        {
            documentFolderTitle.Update();
        }
    }
}
