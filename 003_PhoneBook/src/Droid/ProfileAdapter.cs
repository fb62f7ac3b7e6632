/*
 * Feeds a contact profile screen. Position 0 is a header with name, surname, position, a photo or
 * initials, and an add-contact button. Each later position shows one DetailedProfileInfo row with
 * an icon, title and value. SetHeaderData and SetData only store values and do not notify the
 * RecyclerView, so callers must trigger a refresh afterwards. Row clicks become EmailClicked for
 * email rows or PhoneClicked for rows available for call, and header button and photo clicks raise
 * their own events.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using System;
using System.Collections.Generic;
using System.IO;
using AndroidApp = Android.App.Application;

using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    public class ProfileAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// The string argument is the clicked row's Data value.
        /// </summary>
        public event EventHandler<string> EmailClicked;
        public event EventHandler<string> PhoneClicked;
        public event EventHandler PhotoClicked;
        public event EventHandler AddContactButtonClicked;

        /// <summary>
        /// Enum values double as RecyclerView view type codes: Header is 0, Data is 1.
        /// </summary>
        enum ViewType
        {
            Header,
            Data
        }

        /// <summary>
        /// Rows before the first info row; GetItemViewType and GetProfileInfo use a literal 1 that
        /// has to stay equal to this.
        /// </summary>
        private const int headerCount = 1;
        private string initials;
        private string name;
        private string surname;
        private string userPosition;
        private string photoPath;
        /// <summary>
        /// Visible by default until SetHeaderData supplies a value.
        /// </summary>
        private bool isAddContactButtonVisible = true;

        /// <summary>
        /// SetData replaces this with the caller's own list, so later changes to that list show on
        /// the next bind.
        /// </summary>
        private List<DetailedProfileInfo> profileInfoList = new List<DetailedProfileInfo>();

        public override int ItemCount => headerCount + profileInfoList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewType = (ViewType)GetItemViewType(position);
            switch (viewType)
            {
                case ViewType.Header:
                    var headerViewHolder = holder as ProfileHeaderViewHolder;
                    headerViewHolder.FirstNameTv.Text = name;
                    headerViewHolder.LastNameTv.Text = surname;
                    headerViewHolder.UserPositionTv.Text = userPosition;

                    // File.Exists returns false for a null or empty path, so the initials are
                    // shown whenever no photo file is present.
                    if (File.Exists(photoPath))
                    {
                        headerViewHolder.InitialsTv.Text = string.Empty;
                        headerViewHolder.ImageView.SetImageBitmap(BitmapFactory.DecodeFile(photoPath));
                    }
                    else
                    {
                        headerViewHolder.InitialsTv.Text = initials;
                        // Clearing the image stops a reused header from keeping a previous photo.
                        headerViewHolder.ImageView.SetImageBitmap(null);
                    }

                    ViewUtil.SetVisibility(headerViewHolder.AddContactButton, isAddContactButtonVisible);
                    break;

                case ViewType.Data:
                    var userData = GetProfileInfo(position);
                    var viewHolder = holder as ProfileInfoViewHolder;
                    viewHolder.ImageView.SetImageDrawable(GetIcon(userData.Type));
                    viewHolder.TitleTv.Text = userData.Title;
                    // Separator visibility comes from the row's IsLast flag, not from its
                    // position.
                    viewHolder.SeparatorView.Visibility = userData.IsLast ? ViewStates.Gone : ViewStates.Visible;

                    var contentTv = viewHolder.ContentTv;
                    // Callable entries use the digits colour, all others the plain data colour.
                    int phoneBookContactColorId = userData.IsAvailableForCall ? Resource.Color.colorPhoneBookContactDigits : Resource.Color.colorPhoneBookContactData;
                    contentTv.SetTextColor(GetColor(contentTv.Context, phoneBookContactColorId));
                    contentTv.SetTypeface(Font.Regular, TypefaceStyle.Normal);
                    contentTv.Text = userData.Data;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Position 0 is the header and every other position is a data row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            ViewType viewType;
            if (position < 1)
            {
                viewType = ViewType.Header;
            }
            else
            {
                viewType = ViewType.Data;
            }
            return (int)viewType;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch ((ViewType)viewType)
            {
                case ViewType.Header:
                    return new ProfileHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_contact_profile_header, parent, false), () =>
                    {
                        AddContactButtonClicked?.Invoke(this, EventArgs.Empty);
                    }, () =>
                    {
                        PhotoClicked?.Invoke(this, EventArgs.Empty);
                    });

                case ViewType.Data:
                    // The callback receives an adapter position, which is mapped through
                    // GetProfileInfo at click time so it reads the current list. Email takes
                    // precedence; other rows raise PhoneClicked only when IsAvailableForCall, and
                    // otherwise the click does nothing.
                    return new ProfileInfoViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_contact_profile, parent, false), position =>
                    {
                        var profileInfo = GetProfileInfo(position);
                        if (profileInfo.Type == DetailedProfileInfoType.Email)
                        {
                            EmailClicked?.Invoke(this, profileInfo.Data);
                        }
                        else if (profileInfo.IsAvailableForCall)
                        {
                            PhoneClicked?.Invoke(this, profileInfo.Data);
                        }
                    });

                default:
                    return null;
            }
        }

        /// <summary>
        /// Subtracts the single header row: position 1 reads the first entry.
        /// </summary>
        private DetailedProfileInfo GetProfileInfo(int position) => profileInfoList[position - 1];

        /// <summary>
        /// All four phone kinds share the phone icon. Any type not listed returns null, and
        /// SetImageDrawable(null) leaves the icon view empty.
        /// </summary>
        private Drawable GetIcon(DetailedProfileInfoType type)
        {
            int? resourceId = null;
            switch (type)
            {
                case DetailedProfileInfoType.Phone:
                case DetailedProfileInfoType.PhoneNotCall:
                case DetailedProfileInfoType.MobilePhone:
                case DetailedProfileInfoType.InternalPhone:
                    resourceId = Resource.Drawable.ic_phone;
                    break;

                case DetailedProfileInfoType.Address:
                    resourceId = Resource.Drawable.ic_pin;
                    break;

                case DetailedProfileInfoType.Cabinet:
                    resourceId = Resource.Drawable.ic_door;
                    break;

                case DetailedProfileInfoType.Email:
                    resourceId = Resource.Drawable.ic_mail;
                    break;

                case DetailedProfileInfoType.Fax:
                    resourceId = Resource.Drawable.ic_print;
                    break;
            }

            if (resourceId.HasValue)
            {
                return AndroidApp.Context.Resources.GetDrawable(resourceId.Value, null);
            }

            return null;
        }

        /// <summary>
        /// ContextCompat resolves the colour against the given context and returns a packed ARGB
        /// int, which is wrapped as a Color.
        /// </summary>
        private Color GetColor(Context context, int colorId) => new Color(ContextCompat.GetColor(context, colorId));

        /// <summary>
        /// Only stores the values; the header shows them at its next bind.
        /// </summary>
        public void SetHeaderData(string initials, string name, string surname, string userPosition, string photoPath, bool isAddContactButtonVisible)
        {
            this.initials = initials;
            this.name = name;
            this.surname = surname;
            this.userPosition = userPosition;
            this.photoPath = photoPath;
            this.isAddContactButtonVisible = isAddContactButtonVisible;
        }

        public void SetData(List<DetailedProfileInfo> profileInfoList)
        {
            this.profileInfoList = profileInfoList;
        }
    }
}
