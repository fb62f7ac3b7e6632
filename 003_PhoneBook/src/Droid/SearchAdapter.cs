using Android.Views;
using AndroidX.RecyclerView.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using PhoneBook.Core;
using PhoneBook.Core.Utility;
using Utility;

namespace PhoneBook.Droid
{
    public class SearchAdapter : RecyclerView.Adapter
    {
        #region EventHandlers

        /// <summary>
        /// Both events carry the model last bound to the clicked cell.
        /// </summary>
        public event EventHandler<SubscriberForSearch> SubscriberClicked;
        public event EventHandler<Department> DepartmentClicked;

        #endregion EventHandlers

        private string searchQuery;
        private readonly SearchHighlighter searchHighlighter;

        /// <summary>
        /// These lists are public and replaceable. The adapter reads them live on every count and
        /// bind, with no change notification.
        /// </summary>
        public List<SubscriberForSearch> FilteredContextContacts { get; set; }
        public List<SubscriberForSearch> FilteredGlobalContacts { get; set; }
        public List<Department> FilteredGlobalDepartmens { get; set; }

        /// <summary>
        /// Also pushes the query into the shared highlighter. Cells bound afterwards mark the new
        /// matches, and cells already on screen keep their old highlighting until rebound.
        /// </summary>
        public string SearchQuery
        {
            get => searchQuery;
            set
            {
                searchQuery = value;
                searchHighlighter.SetQuery(searchQuery);
            }
        }

        public bool WithContextSearchResult { get; set; }

        public SearchAdapter()
        {
            FilteredContextContacts = new List<SubscriberForSearch>();
            FilteredGlobalContacts = new List<SubscriberForSearch>();
            FilteredGlobalDepartmens = new List<Department>();

            searchHighlighter = new SearchHighlighter();

            // Set through the property so the highlighter also starts with an empty query.
            SearchQuery = string.Empty;
        }

        /// <summary>
        /// Sum of the section row counts. With context search on, 2 context contacts, 1 department
        /// and 3 global contacts give 2 + 4 = 6.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                int numberOfSections = NumbersOfSections;
                return Enumerable.Range(0, numberOfSections).Select(i => RowsInSection(i)).Sum();
            }
        }

        #region IndexPath

        /// <summary>
        /// Values double as view type codes: NothingFoundItem is 0, ContactItem 1, DepartmentItem
        /// 2.
        /// </summary>
        public enum ItemType
        {
            NothingFoundItem,
            ContactItem,
            DepartmentItem,
        }

        /// <summary>
        /// Section 0 exists when the nothing-found cell is needed or there are context contacts,
        /// and one more section exists when there is any global result, so the count is 0, 1 or 2.
        /// </summary>
        private int NumbersOfSections
        {
            get
            {
                int sectionCount = IsNothingFoundItemNeeded() || FilteredContextContacts.Any() ? 1 : 0;
                sectionCount += FilteredGlobalContacts.Any() || FilteredGlobalDepartmens.Any() ? 1 : 0;
                return sectionCount;
            }
        }

        /// <summary>
        /// The order of checks matters. The nothing-found cell replaces section 0's contents; the
        /// context section can only be section 0 and only with WithContextSearchResult; any other
        /// section shows departments plus global contacts.
        /// </summary>
        private int RowsInSection(int section)
        {
            if (section == 0 && IsNothingFoundItemNeeded())
            {
                return 1; // Ячейка "Ничего не найдено"
            }

            if (IsContextSection(section))
            {
                return FilteredContextContacts.Count;
            }

            return FilteredGlobalContacts.Count + FilteredGlobalDepartmens.Count;
        }

        /// <summary>
        /// A flat position decoded into a section, a row within that section and a cell kind;
        /// OriginalPosition keeps the input.
        /// </summary>
        public class IndexPath
        {
            public int OriginalPosition { get; set; }
            public int SectionIndex { get; set; }
            public int ItemIndex { get; set; }
            public ItemType ItemType { get; set; }
        }

        /// <summary>
        /// Walks the sections in order, counting rows until the counter reaches the position;
        /// setting i to the last section and breaking ends both loops. With sections of 2 and 4
        /// rows, position 3 passes rows 0 and 1 of section 0, then matches section 1, row 1. A
        /// position at or past the total throws IndexOutOfRangeException, and the check is skipped
        /// when there are no rows.
        /// </summary>
        private IndexPath GetIndexPathWithPosition(int position)
        {
            int rowCount = 0;
            int sectionCount = NumbersOfSections;
            IndexPath indexPath = new IndexPath();
            indexPath.OriginalPosition = position;
            for (int i = 0; i < sectionCount; i++)
            {
                indexPath.SectionIndex = i;
                indexPath.ItemIndex = 0;
                int currentRowCountInSection = RowsInSection(i);
                for (int j = 0; j < currentRowCountInSection; j++)
                {
                    indexPath.ItemIndex = j;
                    if (rowCount++ == position)
                    {
                        i = sectionCount - 1;
                        break; // Нашли нужную ячейку
                    }
                }
            }

            if (rowCount > 0 && rowCount <= position)
            {
                throw new IndexOutOfRangeException();
            }

            // Anything GetItem returns that is not a SubscriberBase is treated as a department.
            if (indexPath.SectionIndex == 0 && IsNothingFoundItemNeeded())
            {
                indexPath.ItemType = ItemType.NothingFoundItem;
            }
            else if (GetItem(indexPath) is SubscriberBase)
            {
                indexPath.ItemType = ItemType.ContactItem;
            }
            else
            {
                indexPath.ItemType = ItemType.DepartmentItem;
            }

            return indexPath;
        }

        /// <summary>
        /// Never shown for an empty query. With context search, it appears when the context list is
        /// empty, even if global results exist; without context search, only when both global lists
        /// are empty.
        /// </summary>
        private bool IsNothingFoundItemNeeded()
        {
            if (string.IsNullOrEmpty(searchQuery))
            {
                return false;
            }
            return (WithContextSearchResult && !FilteredContextContacts.Any()) || (!WithContextSearchResult && !FilteredGlobalContacts.Any() && !FilteredGlobalDepartmens.Any());
        }

        /// <summary>
        /// With context search on, only the first row of a non-context section gets a top
        /// separator, dividing it from what is above.
        /// </summary>
        private bool IsTopCellSeparatorNeeded(IndexPath indexPath)
        {
            if (indexPath.SectionIndex == 0 && IsNothingFoundItemNeeded())
            {
                return false; // Ячейки "Ничего не найдено" не нужен разделитель
            }
            return WithContextSearchResult && !IsContextSection(indexPath.SectionIndex) && indexPath.ItemIndex == 0;
        }

        /// <summary>
        /// Every row outside the context section gets a bottom separator; context rows get one
        /// except the last row of the section.
        /// </summary>
        private bool IsBottomCellSeparatorNeeded(IndexPath indexPath)
        {
            if (indexPath.SectionIndex == 0 && IsNothingFoundItemNeeded())
            {
                return false; // Ячейки "Ничего не найдено" не нужен разделитель
            }
            return !IsContextSection(indexPath.SectionIndex) || !IsLastCellInSection(indexPath);
        }

        private bool IsLastCellInSection(IndexPath indexPath)
        {
            int rowCountInSection = RowsInSection(indexPath.SectionIndex);
            return indexPath.ItemIndex == (rowCountInSection - 1);
        }

        /// <summary>
        /// Every cell is white without context search; with it, only context rows are white.
        /// </summary>
        private bool IsWhiteCellBackground(IndexPath indexPath)
        {
            return !WithContextSearchResult || IsContextSection(indexPath.SectionIndex);
        }

        /// <summary>
        /// True only for section 0 when it holds context contacts; an empty context list never
        /// forms this section.
        /// </summary>
        private bool IsContextSection(int section)
        {
            return WithContextSearchResult && section == 0 && FilteredContextContacts.Any();
        }

        /// <summary>
        /// Returns null for the nothing-found cell. In the global section departments come first:
        /// with 2 departments, row 2 reads FilteredGlobalContacts[0].
        /// </summary>
        private ServerObject GetItem(IndexPath indexPath)
        {
            if (indexPath.SectionIndex == 0 && IsNothingFoundItemNeeded())
            {
                return null; // Ячейка "Ничего не найдено"
            }
            else if (IsContextSection(indexPath.SectionIndex))
            {
                return FilteredContextContacts[indexPath.ItemIndex];
            }

            int row = indexPath.ItemIndex;
            if (row < FilteredGlobalDepartmens.Count)
            {
                return FilteredGlobalDepartmens[row];
            }
            return FilteredGlobalContacts[row - FilteredGlobalDepartmens.Count];
        }
        #endregion IndexPath

        #region Implementation

        /// <summary>
        /// Decodes the position by walking the sections on each call, and OnBindViewHolder decodes
        /// it again on its own.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            IndexPath indexPath = GetIndexPathWithPosition(position);
            return (int)indexPath.ItemType;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch ((ItemType)viewType)
            {
                case ItemType.NothingFoundItem:
                    return CreateNothingFoundViewHolder(parent);
                case ItemType.ContactItem:
                    return CreateContactViewHolder(parent);
                case ItemType.DepartmentItem:
                    return CreateDepartmentViewHolder(parent);
            }

            // An unknown view type code yields null.
            return null;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            IndexPath indexPath = GetIndexPathWithPosition(position);
            ItemType itemType = indexPath.ItemType;
            switch (itemType)
            {
                case ItemType.NothingFoundItem:
                    BindNothingFoundViewHolder(holder);
                    break;
                case ItemType.ContactItem:
                    BindContactViewHolder(holder, indexPath);
                    break;
                case ItemType.DepartmentItem:
                    BindDepartmentViewHolder(holder, indexPath);
                    break;
            }
        }

        #endregion Implementation

        #region NothingFoundCell

        private RecyclerView.ViewHolder CreateNothingFoundViewHolder(ViewGroup parent)
        {
            return new NothingFoundViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_search_nothing_found, parent, false));
        }

        private void BindNothingFoundViewHolder(RecyclerView.ViewHolder holder)
        {
            var cell = holder as NothingFoundViewHolder;
            // Tells the cell that the context search found nothing while global results exist.
            bool isFoundGlobally = WithContextSearchResult && !FilteredContextContacts.Any() && (FilteredGlobalContacts.Any() || FilteredGlobalDepartmens.Any());
            cell.SetData(searchQuery, isFoundGlobally);
        }

        #endregion NothingFoundCell

        #region ContactCell

        private RecyclerView.ViewHolder CreateContactViewHolder(ViewGroup parent)
        {
            // The callback receives the holder and reports its Model, so the event carries
            // whatever was last bound to that cell.
            return new SearchContactViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_search_for_contact, parent, false), (holder) =>
            {
                SubscriberClicked?.Invoke(this, holder.Model);
            });
        }

        private void BindContactViewHolder(RecyclerView.ViewHolder holder, IndexPath indexPath)
        {
            var cell = holder as SearchContactViewHolder;
            var value = GetItem(indexPath) as SubscriberForSearch;
            bool topSeparator = IsTopCellSeparatorNeeded(indexPath);
            bool bottomSeparator = IsBottomCellSeparatorNeeded(indexPath);
            bool isWhiteBackground = IsWhiteCellBackground(indexPath);
            // The same highlighter instance goes to every cell, so each cell bound afterwards
            // marks matches for the current query.
            cell.SetData(value, topSeparator, bottomSeparator, searchHighlighter, isWhiteBackground);
        }
        #endregion ContactCell

        #region DepartmentCell

        private RecyclerView.ViewHolder CreateDepartmentViewHolder(ViewGroup parent)
        {
            return new SearchDepartmentViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_search_for_department, parent, false), (holder) =>
            {
                DepartmentClicked?.Invoke(this, holder.Model);
            });
        }

        private void BindDepartmentViewHolder(RecyclerView.ViewHolder holder, IndexPath indexPath)
        {
            var cell = holder as SearchDepartmentViewHolder;
            var value = GetItem(indexPath) as Department;
            bool topSeparator = IsTopCellSeparatorNeeded(indexPath);
            bool bottomSeparator = IsBottomCellSeparatorNeeded(indexPath);
            bool isWhiteBackground = IsWhiteCellBackground(indexPath);
            cell.SetData(value, topSeparator, bottomSeparator, searchHighlighter, isWhiteBackground);
        }

        #endregion DepartmentCell
    }
}
