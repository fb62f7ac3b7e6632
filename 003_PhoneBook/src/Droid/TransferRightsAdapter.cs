/*
 * Feeds a RecyclerView with one title row followed by one row per TransferRightsUser, and passes a
 * tap on a row on as ItemClicked with that user. Position 0 is always the title, and each later
 * position maps into the user list shifted by TitleNumber. Only SetData and ClearData replace or
 * empty the list, and each redraws the whole list.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
    public class TransferRightsAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        public event EventHandler<TransferRightsUser> ItemClicked;

        /// <summary>
        /// Rows before the users; the title takes position 0.
        /// </summary>
        private const int TitleNumber = 1;

        private readonly string title;
        /// <summary>
        /// The adapter's own list; SetData copies the caller's items into it.
        /// </summary>
        private readonly List<TransferRightsUser> userList = new List<TransferRightsUser>();

        private enum ItemViewType
        {
            Title,
            User
        }

        public TransferRightsAdapter(string title)
        {
            this.title = title;
        }

        /// <summary>
        /// For example, 3 users give 4 items.
        /// </summary>
        public override int ItemCount => TitleNumber + userList.Count;

        public override int GetItemViewType(int position)
        {
            ItemViewType viewType;
            if (position < TitleNumber)
            {
                viewType = ItemViewType.Title;
            }
            else
            {
                viewType = ItemViewType.User;
            }
            return (int)viewType;
        }

        /// <summary>
        /// The title holder gets the title once, when it is created; OnBindViewHolder leaves it
        /// untouched.
        /// </summary>
        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = parent.Context;

            switch ((ItemViewType)viewType)
            {
                case ItemViewType.Title:
					var titleView = LayoutInflater.From(context).Inflate(Resource.Layout.list_item_section, parent, false);
                    return new DocumentTitleViewHolder(titleView, title, false);
                case ItemViewType.User:
                    var userView = LayoutInflater.From(context).Inflate(Resource.Layout.adapter_transfer_rights_user_item, parent, false);
                    return new TransferRightsUserViewHolder(userView, user =>
                    {
                        ItemClicked?.Invoke(this, user);
                    });
                default:
                    throw new NotSupportedException();
            }
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var viewType = GetItemViewType(position);

            switch (viewType)
            {
                case (int)ItemViewType.User:
                    // Shifts past the title: position 2 reads userList[1].
                    var userPosition = position - TitleNumber;
                    var user = userList[userPosition];
                    (holder as TransferRightsUserViewHolder).SetData(user);
                    break;
            }
        }

        /// <summary>
        /// Copies the given items, so later changes to the caller's list do not show up until
        /// SetData is called again.
        /// </summary>
        public void SetData(List<TransferRightsUser> userList)
        {
            this.userList.Clear();
            this.userList.AddRange(userList);
            NotifyDataSetChanged();
        }

        public void ClearData()
        {
            userList.Clear();
            NotifyDataSetChanged();
        }
    }
}
