/*
 * Holds the views of a profile card header: last and first name, position, initials, photo and an
 * add-contact button. The adapter fills these views through the public properties. The constructor
 * wires the photo and the button to the given callbacks, and either callback may be null.
 */
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Вью холдер заголовка личной карточки.
    /// </summary>
    public class ProfileHeaderViewHolder : RecyclerView.ViewHolder
    {
        public ProfileHeaderViewHolder(View itemView, System.Action AddContactButtonClick, System.Action photoClick) : base(itemView)
        {
            LastNameTv = itemView.FindViewById<TextView>(Resource.Id.last_name);
            FirstNameTv = itemView.FindViewById<TextView>(Resource.Id.first_name);
            UserPositionTv = itemView.FindViewById<TextView>(Resource.Id.user_position);

            InitialsTv = itemView.FindViewById<TextView>(Resource.Id.initials);
            // The initials use 35 scaled pixels, so their size follows the user's font-size
            // setting.
            InitialsTv.SetTextSize(ComplexUnitType.Sp, 35);

            ImageView = itemView.FindViewById<ImageView>(Resource.Id.user_image);
            // Gives the image view a fixed background colour that sits behind whatever image is
            // set later.
            ImageView.SetBackgroundResource(Resource.Color.profile_header_image_background);
            ImageView.Click += (s, e) => photoClick?.Invoke();
            AddContactButton = itemView.FindViewById<Button>(Resource.Id.addContactButton);
            // Both callbacks are captured once here; because of the null-conditional call, a null
            // callback makes the click do nothing.
            AddContactButton.Click += (s, e) => AddContactButtonClick?.Invoke();
        }

        public TextView FirstNameTv { get; private set; }
        public TextView LastNameTv { get; private set; }
        public TextView UserPositionTv { get; private set; }
        public TextView InitialsTv { get; private set; }
        public ImageView ImageView { get; private set; }
        public Button AddContactButton { get; private set; }
    }
}
