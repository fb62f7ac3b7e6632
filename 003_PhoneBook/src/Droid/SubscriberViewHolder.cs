/*
 * Subscriber list row showing a photo or initials, name parts, an arrow and a separator, with
 * colours that follow the press state. SetData fills the texts, subscribes to PhotoDownloadManager
 * and shows the cached preview photo. Once a photo is shown, the subscription is dropped. Until
 * then, attach and detach events keep only on-screen rows listening, and a matching download fades
 * the new photo in.
 */
using Android.Animation;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using System;

namespace PhoneBook.Droid
{
    public class SubscriberViewHolder : BaseViewHolderWithSelectionAnim
    {
        private const int defaultFirstNameTextColorId = Resource.Color.subscriber_first_name_text;
        private const int defaultLastNameTextColorId = Resource.Color.subscriber_last_name_text;
        private const int defaultTintColorId = Resource.Color.subscriber_tint;

        private const int selectedContentColorId = Resource.Color.subscriber_selected_content;
        private const int selectedBackgroundColorId = Resource.Color.subscriber_selected_background;

        private const int defaultBackgroundColorId = Android.Resource.Color.Transparent;

        private readonly ViewGroup profileCircleLayout;
        private readonly TextView initialsTv;
        private readonly ImageView imageView;
        private readonly TextView lastNameTv;
        private readonly TextView firstNameTv;
        private readonly ImageView arrowImageView;
        private readonly View separator;

        /// <summary>
        /// The subscriber last bound by SetData; read by the click handler and the download filter,
        /// so it is null until the first bind.
        /// </summary>
        private SubscriberBase subscriber;

        private PhotoDownloadManager PhotoDownloadManager => PhotoDownloadManager.Instance;
        private ObjectAnimator backgroundColorAnim, lastNameTextColorAnim, firstNameTextColorAnim;

        /// <summary>
        /// Unpressed background chosen by the last SetData; transparent unless the caller passes
        /// another colour.
        /// </summary>
        private int backgroundColorId = defaultBackgroundColorId;

        public SubscriberViewHolder(View itemView, Action<SubscriberBase> onItemClick) : base(itemView, itemView as CustomLinearLayout)
        {
            // The handler reads the field at click time, so a recycled row reports the subscriber
            // currently bound.
            ItemView.Click += (a, b) => onItemClick?.Invoke(subscriber);
            profileCircleLayout = ItemView.FindViewById<ViewGroup>(Resource.Id.subscriber_profile_circle);
            profileCircleLayout.Foreground = null;
            profileCircleLayout.Focusable = false;
            profileCircleLayout.Clickable = false;
            initialsTv = ItemView.FindViewById<TextView>(Resource.Id.subscriber_initials);
            imageView = ItemView.FindViewById<ImageView>(Resource.Id.subscriber_image);
            lastNameTv = ItemView.FindViewById<TextView>(Resource.Id.subscriber_last_name);
            firstNameTv = ItemView.FindViewById<TextView>(Resource.Id.subscriber_first_name);
            arrowImageView = ItemView.FindViewById<ImageView>(Resource.Id.subscriber_arrow);
            separator = ItemView.FindViewById(Resource.Id.subscriber_separator);

            // The photo manager outlives the list, so a row waits for its photo only while it is
            // on screen.
            ItemView.ViewDetachedFromWindow += (a, b) => PhotoDownloadManager.Downloaded -= PhotoManager_Downloaded;
            ItemView.ViewAttachedToWindow += (a, b) =>
            {
                // Visible initials mean no photo has been set yet, so only such rows listen for
                // Downloaded again; removing first keeps the handler from being added twice.
                if (subscriber != null && initialsTv.Visibility == ViewStates.Visible)
                {
                    PhotoDownloadManager.Downloaded -= PhotoManager_Downloaded;
                    PhotoDownloadManager.Downloaded += PhotoManager_Downloaded;
                }
            };
        }

        protected override void UpdateUI(bool animate, bool pressed = false)
        {
            backgroundColorAnim?.Cancel();
            lastNameTextColorAnim?.Cancel();
            firstNameTextColorAnim?.Cancel();

            // Pressed rows use the selected colours; otherwise the background comes from the field
            // set by SetData.
            var backgroundColorId = pressed ? selectedBackgroundColorId : this.backgroundColorId;
            var lastNameTextColorId = pressed ? selectedContentColorId : defaultLastNameTextColorId;
            var firstNameTextColorId = pressed ? selectedContentColorId : defaultFirstNameTextColorId;

            if (animate)
            {
                // Animated colours run from the opposite state to the target, so pressing fades
                // from the row's own background to the selected one.
                var animatedBackgroundColorId = pressed ? this.backgroundColorId : selectedBackgroundColorId;
                var animatedLastNameTextColorId = pressed ? defaultLastNameTextColorId : selectedContentColorId;
                var animatedFirstNameTextColorId = pressed ? defaultFirstNameTextColorId : selectedContentColorId;

                StartAnimation(CustomLinearLayout, "backgroundColor", animatedBackgroundColorId, backgroundColorId, out backgroundColorAnim);
                StartAnimation(lastNameTv, "textColor", animatedLastNameTextColorId, lastNameTextColorId, out lastNameTextColorAnim);
                StartAnimation(firstNameTv, "textColor", animatedFirstNameTextColorId, firstNameTextColorId, out firstNameTextColorAnim);
            }
            else
            {
                CustomLinearLayout.SetBackgroundResource(backgroundColorId);
                lastNameTv.SetTextColor(GetColor(lastNameTextColorId));
                firstNameTv.SetTextColor(GetColor(firstNameTextColorId));
            }

            arrowImageView.SetColorFilter(GetColor(pressed ? selectedContentColorId : defaultTintColorId));
        }

        public void SetData(SubscriberBase subscriber, bool isBottomSeparatorVisible, int backgroundColorId = defaultBackgroundColorId)
        {
            this.subscriber = subscriber;
            this.backgroundColorId = backgroundColorId;

            // An empty Fio falls back to ShortName; the three parsed parts midName, fName and
            // sName go to the initials, last-name and first-name views in that order.
            UserHelper.ParseFio(string.IsNullOrEmpty(subscriber.Fio) ? subscriber.ShortName : subscriber.Fio, out string sName, out string fName, out string midName);
            initialsTv.Text = midName;
            lastNameTv.Text = fName;
            firstNameTv.Text = sName;

            ViewUtil.SetVisibility(separator, isBottomSeparatorVisible);

            // Removing before adding keeps exactly one subscription when the holder is rebound,
            // whichever subscriber it showed before.
            PhotoDownloadManager.Downloaded -= PhotoManager_Downloaded;
            PhotoDownloadManager.Downloaded += PhotoManager_Downloaded;
            SetPhoto(PhotoDownloadManager.GetPreviewPhoto(subscriber));

            UpdateUI(false, false);
        }

        private void SetPhoto(Android.Graphics.Bitmap image, bool anim = false)
        {
            if (image != null)
            {
                // Once a photo is on screen the row no longer needs download events.
                PhotoDownloadManager.Downloaded -= PhotoManager_Downloaded;
                ViewUtil.SetVisibility(initialsTv, false);

                if (anim)
                {
                    var anim_out = Android.Views.Animations.AnimationUtils.LoadAnimation(Context, Android.Resource.Animation.FadeOut);
                    var anim_in = Android.Views.Animations.AnimationUtils.LoadAnimation(Context, Android.Resource.Animation.FadeIn);
                    // The bitmap is swapped only after the fade-out ends, then the view fades back
                    // in with the new photo.
                    anim_out.AnimationEnd += (a, b) =>
                    {
                        imageView.SetImageBitmap(image);
                        imageView.StartAnimation(anim_in);
                    };
                    imageView.StartAnimation(anim_out);
                }
                else
                {
                    imageView.SetImageBitmap(image);
                }
            }
            else
            {
                // With no photo, any bitmap left from an earlier subscriber is cleared and the
                // initials are shown instead.
                imageView.SetImageBitmap(null);
                ViewUtil.SetVisibility(initialsTv, true);
            }
        }

        private void PhotoManager_Downloaded(object sender, Tuple<string, Android.Graphics.Bitmap> tuple)
        {
            // Events carry a ServerId and a bitmap; photos for other subscribers are ignored.
            if (subscriber.ServerId != tuple.Item1) return;

            SetPhoto(tuple.Item2, true);
        }
    }
}
