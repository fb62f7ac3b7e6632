/*
 * Drives a two-level tag picker: the top level lists tag groups, and tapping a group shows its
 * tags, until BackToGroupList returns to the groups. A non-empty SearchQuery overrides both
 * levels. It then shows tags whose names contain the query, ignoring case, taken from the current
 * group or from all groups when none is open. The SearchQuery and CurrentGroup setters recompute
 * these results, but only CurrentGroup changes raise an event. Selection is toggled by tapping a
 * tag, matched by ServerId, and reported through SelectedTagsChanged.
 */
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using PhoneBook.Droid.Modules.DocCreation.Content.RKD;

using System;
using System.Collections.Generic;
using System.Linq;


namespace PhoneBook.Droid.Modules.DocCreation.Content
{
    public class SelectTagsAdapter : RecyclerView.Adapter
    {
        #region Constants, fields

        /// <summary>
        /// Setting SearchQuery recomputes the results but does not notify; the caller must refresh
        /// the list.
        /// </summary>
        string searchQuery;
		DocumentTagGroup currentGroup;
		readonly List<DocumentTagGroup> tagGroups = new List<DocumentTagGroup>();
		readonly List<DocumentTag> selectedTags = new List<DocumentTag>();
        /// <summary>
        /// Holds the matches of the last search in one flat group, rebuilt by UpdateSearchResult.
        /// </summary>
        DocumentTagGroup searchResultGroup = new DocumentTagGroup();

        #endregion

        #region Events

		public event EventHandler CurrentGroupChanged;
		public event EventHandler SelectedTagsChanged;

		#endregion

		#region Constructor

		public SelectTagsAdapter()
		{
		}

        #endregion

        #region Properties

        public string SearchQuery
        {
            get
            {
                return searchQuery;
            }
            set
            {
                searchQuery = value;
                UpdateSearchResult();
            }
        }

        public bool InGroup => CurrentGroup != null;

		DocumentTagGroup CurrentGroup
        {
            get
            {
                return currentGroup;
            }
            set
            {
                currentGroup = value;
                UpdateSearchResult();
                // Search results are rebuilt before the event, so handlers see results for the new
                // scope.
                CurrentGroupChanged?.Invoke(this, EventArgs.Empty);
            }
        }

		bool HasSearchQuery => !String.IsNullOrEmpty(SearchQuery);

		public override int ItemCount
		{
			get
			{
                // A search takes priority. With a query and no open group, the count is the number
                // of matching tags across all groups.
                if (HasSearchQuery)
                    return searchResultGroup.Tags.Count;
                if (!InGroup)
					return tagGroups.Count;
				return CurrentGroup.Tags.Count;
			}
		}

        #endregion

        #region Private methods

        enum ItemViewType
		{
			Group, Tag
		}

		public override int GetItemViewType(int position)
		{
			// A search always shows tags, even at the group level, so one list never mixes groups
			// and tags.
			if (HasSearchQuery || InGroup)
				return (int)ItemViewType.Tag;
			return (int)ItemViewType.Group;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var context = parent.Context;
            
			switch ((ItemViewType)viewType)
			{
				case ItemViewType.Group:
					var groupView = new TagGroupView(context);
					groupView.Click += TagGroupView_Click;
					var groupHolder = new BaseViewHolder<TagGroupView>(groupView);
					return groupHolder;
				case ItemViewType.Tag:
					var tagView = new TagView(context);
					tagView.Click += TagView_Click;
					var tagHolder = new BaseViewHolder<TagView>(tagView);
					return tagHolder;
			}
			throw new NotSupportedException();
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var viewType = GetItemViewType(position);

            switch ((ItemViewType)viewType)
            {
                case ItemViewType.Group:
                    var groupView = (holder as BaseViewHolder<TagGroupView>).ItemView;
                    // The first row has no top separator; every later row draws one.
                    groupView.TopSeparatorVisible = position != 0;
                    var tagGroup = tagGroups[position];
                    groupView.SetData(tagGroup);
                    break;
                case ItemViewType.Tag:
                    var tagView = (holder as BaseViewHolder<TagView>).ItemView;
                    // Positions index the search results while a query is active; otherwise they
                    // index the open group's tags.
                    var tags = HasSearchQuery ? searchResultGroup.Tags : CurrentGroup.Tags;
                    var tag = tags[position];
                    tagView.TopSeparatorVisible = position != 0;
                    tagView.SetData(tag, SearchQuery);
                    // Selection is checked by ServerId, so tags from the search list and from a
                    // group match the same stored entry.
                    bool selected = selectedTags.Any(x => x.ServerId == tag.ServerId);
                    tagView.SetSelected(selected);
                    break;
            }
		}

        /// <summary>
        /// Returns an empty Tags list when there is no query. A query of "fin" matches "Finance",
        /// because both sides are lowered; matches keep group order, and a tag found in two groups
        /// is added twice.
        /// </summary>
        DocumentTagGroup GetSearchResultInGroups(List<DocumentTagGroup> groups)
        {
            var result = new DocumentTagGroup
            {
                Tags = new List<DocumentTag>()
            };
            if (HasSearchQuery)
            {
                foreach (var group in groups)
                {
                    var tags = group.Tags.Where(x => x.Name.ToLower().Contains(SearchQuery.ToLower()));
                    result.Tags.AddRange(tags);
                }
            }
            return result;
        }

        void UpdateSearchResult()
        {
            // An open group limits the search to that group; otherwise every group is searched.
            var groupList = InGroup
                ? new List<DocumentTagGroup> { CurrentGroup }
                : tagGroups;
            searchResultGroup = GetSearchResultInGroups(groupList);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// This does not rebuild search results; they change only when SearchQuery or CurrentGroup
        /// is set again.
        /// </summary>
        public void SetData(List<DocumentTagGroup> groups, List<DocumentTag> selectedTags)
		{
            tagGroups.Clear();
            if (groups != null) 
                tagGroups.AddRange(groups);

            this.selectedTags.Clear();
            if (selectedTags != null) 
                this.selectedTags.AddRange(selectedTags);

            NotifyDataSetChanged();
		}

        public List<DocumentTag> GetSelectedTags()
        {
            // Returns a copy, so callers cannot change the selection through it.
            return new List<DocumentTag>(selectedTags);
        }

		public void BackToGroupList()
		{
			CurrentGroup = null;
			NotifyDataSetChanged();
		}

        #endregion

        #region Event handlers

        void TagGroupView_Click(object sender, EventArgs e)
        {
            var groupView = sender as TagGroupView;
			var tagGroup = groupView.Group;

			// Opening a group also narrows any active search to that group's tags.
			CurrentGroup = tagGroup;
            NotifyDataSetChanged();
        }

        void TagView_Click(object sender, EventArgs e)
        {
            var tagView = sender as TagView;
			var tag = tagView.Tag;
			var selectedTag = selectedTags.FirstOrDefault(x => x.ServerId == tag.ServerId);
			// Tapping a selected tag removes its stored entry by ServerId; tapping an unselected
			// one adds it. The row is updated directly, without rebinding.
			if (selectedTag != null)
			{
				selectedTags.Remove(selectedTag);
                tagView.SetSelected(false);
            }
			else
			{
				selectedTags.Add(tag);
                tagView.SetSelected(true);
            }
			SelectedTagsChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
