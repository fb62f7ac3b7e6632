/*
 * Sectioned adapter for a subscriber list. It shows a title row with a sort type selector and a
 * no-data text, then section headers and subscriber rows. The data is a list of (section name,
 * subscribers) pairs that SetData replaces as a whole. A sort change from the title holder updates
 * the field and raises SortTypeChanged without rebinding. Setting SortType from outside rebinds
 * only the title at position 0.
 */
using System;
using System.Collections.Generic;
using Android.Views;

using PhoneBook.Core;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Адаптер для списка абонентов.
    /// </summary>
    public class SubscribersAdapter : SectionedRecyclerViewAdapter.SectionedRecyclerViewAdapter<SubscriberBase>
    {
        private readonly string title;

        private SubscriberSortType sortType;
        private TupleList<string, List<SubscriberBase>> data;

        /// <summary>
        /// The count includes the title row, so only a count above one means there is anything
        /// besides the title.
        /// </summary>
        private bool HasData => ItemCount > 1;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="title">Заголовок.</param>
        public SubscribersAdapter(string title)
        {
            this.title = title;
        }

        public event EventHandler<SubscriberBase> SubscriberClicked;
        public event EventHandler<SubscriberSortType> SortTypeChanged;

        public SubscriberSortType SortType
        {
            get => sortType;
            set
            {
                if (sortType == value)
                    return;
                sortType = value;
                // Rebinds only the title row at position 0, passing a string as the change
                // payload, so it shows the new sort type.
                NotifyItemChanged(0, bool.FalseString);
            }
        }

        public override bool ShowTitle => true;

        /// <summary>
        /// Section header rows appear only when sorting by subdivisions.
        /// </summary>
        public override bool ShowHeader => sortType == SubscriberSortType.Subdivisions;

        /// <summary>
        /// Null data gives zero sections, so the adapter can be shown before the first SetData.
        /// </summary>
        public override int NumbersOfSections => data?.Count ?? 0;

        /// <summary>
        /// This assumes data is set and the section index is in range; in GetItem, ItemIndex.Value
        /// throws if an index path has no item index.
        /// </summary>
        public override int RowsInSection(int section) => data[section].Item2.Count;

        public override SubscriberBase GetItem(IndexPath indexPath) => data[indexPath.SectionIndex].Item2[indexPath.ItemIndex.Value];

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateTitleViewHolder(ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewholder_subscribers_title, parent, false);
            return new SubscribersTitleViewHolder(view, title, selectedSortType =>
            {
                // The field is set directly rather than through SortType, so no NotifyItemChanged
                // runs; the title holder already shows the chosen type.
                sortType = selectedSortType;
                SortTypeChanged?.Invoke(this, selectedSortType);
            });
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateSectionViewHolder(ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewholder_subscriber_section_header, parent, false);
            return new SubscriberSectionHeaderViewHolder(view);
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateItemViewHolder(ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewholder_subscriber, parent, false);
            return new SubscriberViewHolder(view, subscriber =>
            {
                SubscriberClicked?.Invoke(this, subscriber);
            });
        }

        public override void OnBindTitleViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
        {
            var titleViewHolder = holder as SubscribersTitleViewHolder;
            titleViewHolder.SetSelectedSortType(sortType);

            if (HasData)
            {
                titleViewHolder.HideNoDataText();
            }
            else
            {
                // The no-data message depends on the current sort type.
                int textResId = sortType == SubscriberSortType.Subdivisions
                    ? Resource.String.subscribers_title_subdivisions_no_data
                    : Resource.String.subscribers_title_alphabet_no_data;

                titleViewHolder.ShowNoDataText(textResId);
            }
        }

        public override void OnBindSectionViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int section)
        {
            var sectionViewHolder = holder as SubscriberSectionHeaderViewHolder;
            var item = data[section];

            sectionViewHolder.TextView.Text = item.Item1;
        }

        public override void OnBindItemViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, IndexPath indexPath)
        {
            var itemViewHolder = holder as SubscriberViewHolder;
            var subscriber = GetItem(indexPath);

            itemViewHolder.SetData(
                subscriber: subscriber,
                isBottomSeparatorVisible: indexPath.ItemIndex != (RowsInSection(indexPath.SectionIndex) - 1),
                backgroundColorId: Android.Resource.Color.Transparent);
        }

        public void SetData(TupleList<string, List<SubscriberBase>> data)
        {
            this.data = data;
            // The whole list is refreshed, since the new sections and rows can differ from the old
            // ones in any way.
            NotifyDataSetChanged();
        }
    }
}
