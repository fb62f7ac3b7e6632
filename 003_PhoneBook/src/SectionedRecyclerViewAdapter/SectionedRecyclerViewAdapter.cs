using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace SectionedRecyclerViewAdapter
{
    /// <summary>
    /// A list of sections: an optional title row on top, then for each section an optional header
    /// row followed by its item rows. Subclasses give the sections and rows and make and bind each
    /// kind of row.
    /// </summary>
    public abstract class SectionedRecyclerViewAdapter<T> : RecyclerView.Adapter
    {
        /// <summary>
        /// The kinds of rows, as their view types.
        /// </summary>
        protected enum ItemType
        {
            Title,
            Section,
            Item
        }

        /// <summary>
        /// A row's place: its section and its index in the section (a header row has no item
        /// index), and its position in the list.
        /// </summary>
        public class IndexPath
        {
            public int SectionIndex { get; set; }
            public int? ItemIndex { get; set; }
            public int OriginalPosition { get; set; }
        }

        public virtual bool ShowTitle => false;

        public virtual bool ShowHeader => false;

        public abstract int NumbersOfSections { get; }

        public abstract int RowsInSection(int section);

        public abstract T GetItem(IndexPath indexPath);

        public virtual RecyclerView.ViewHolder OnCreateTitleViewHolder(ViewGroup parent) => null;

        public virtual void OnBindTitleViewHolder(RecyclerView.ViewHolder holder)
        {
        }

        public abstract RecyclerView.ViewHolder OnCreateSectionViewHolder(ViewGroup parent);

        public abstract void OnBindSectionViewHolder(RecyclerView.ViewHolder holder, int section);

        public abstract RecyclerView.ViewHolder OnCreateItemViewHolder(ViewGroup parent);

        public abstract void OnBindItemViewHolder(RecyclerView.ViewHolder holder, IndexPath indexPath);

        private int TitleCount => ShowTitle ? 1 : 0;

        public override int ItemCount
        {
            get
            {
                int count = TitleCount;
                for (int section = 0; section < NumbersOfSections; section++)
                    count += (ShowHeader ? 1 : 0) + RowsInSection(section);
                return count;
            }
        }

        /// <summary>
        /// The section and row of a list position (the title row not counted); null for the title row.
        /// </summary>
        protected IndexPath GetIndexPathWithPosition(int position)
        {
            int originalPosition = position;
            position -= TitleCount;
            if (position < 0)
                return null;

            for (int section = 0; section < NumbersOfSections; section++)
            {
                if (ShowHeader)
                {
                    if (position == 0)
                        return new IndexPath { SectionIndex = section, OriginalPosition = originalPosition };
                    position--;
                }

                int rows = RowsInSection(section);
                if (position < rows)
                    return new IndexPath { SectionIndex = section, ItemIndex = position, OriginalPosition = originalPosition };
                position -= rows;
            }

            return null;
        }

        public override int GetItemViewType(int position)
        {
            var indexPath = GetIndexPathWithPosition(position);
            if (indexPath == null)
                return (int)ItemType.Title;
            return (int)(indexPath.ItemIndex == null ? ItemType.Section : ItemType.Item);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch ((ItemType)viewType)
            {
                case ItemType.Title:
                    return OnCreateTitleViewHolder(parent);
                case ItemType.Section:
                    return OnCreateSectionViewHolder(parent);
                default:
                    return OnCreateItemViewHolder(parent);
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var indexPath = GetIndexPathWithPosition(position);
            if (indexPath == null)
                OnBindTitleViewHolder(holder);
            else if (indexPath.ItemIndex == null)
                OnBindSectionViewHolder(holder, indexPath.SectionIndex);
            else
                OnBindItemViewHolder(holder, indexPath);
        }
    }
}
