/*
 * Shows a flat list of Resolution objects as vertically stacked item views inside an openable
 * document view. The outer view passes data and the scroll callback to a private content view that
 * it creates. SetData copies the list and resizes a pool of ResolutionItemView children so that
 * view i always shows resolution i. It then picks a "button" index and sets the open mode, which
 * decides each item's visibility, expandability and bars. Opening through an item's button re-runs
 * measure and layout, then reports the Top of the first resolution flagged IsForMyConsideration to
 * the scroll handler.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Utility;
using System.Linq;

namespace PhoneBook.Droid
{
    public class ResolutionTreeView : BaseOpenableDocumentItemView
    {
        public ResolutionTreeView(Context context) : base(context) { }

        public ResolutionTreeView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public ResolutionTreeView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public ResolutionTreeView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        { }

        protected ResolutionTreeView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// SetData and SetScrollRequiredHandler cast ContentView to ResolutionTreeContentView, and
        /// this factory is what supplies that type.
        /// </summary>
        protected override BaseOpenableDocumentContentView CreateContentView() => new ResolutionTreeContentView(Context);

        public void SetData(List<Resolution> newResolutions, bool isOpen = false)
            => (ContentView as ResolutionTreeContentView).SetData(newResolutions, isOpen);

        public void SetScrollRequiredHandler(Action<int> scrollRequiredHandler)
            => (ContentView as ResolutionTreeContentView).SetScrollRequiredHandler(scrollRequiredHandler);

        private class ResolutionTreeContentView : BaseOpenableDocumentContentView
        {
            private bool isOpen;
            private readonly List<Resolution> resolutions = new List<Resolution>();
            /// <summary>
            /// Kept parallel to resolutions by index; every method pairs resolutions[i] with
            /// resolutionItemViews[i].
            /// </summary>
            private readonly List<ResolutionItemView> resolutionItemViews = new List<ResolutionItemView>();
            /// <summary>
            /// Receives the Top, in the content view's coordinates, of the flagged resolution's
            /// item view after the tree is opened.
            /// </summary>
            private Action<int> scrollRequiredHandler = null;
            /// <summary>
            /// True when every resolution other than the one at the button index is a CSDR subtype;
            /// it forces the open mode and disables expanding.
            /// </summary>
            private bool onlyMyCsdr = false;

            public ResolutionTreeContentView(Context context) : base(context) { }

            public ResolutionTreeContentView(Context context, IAttributeSet attrs) : base(context, attrs) { }

            public ResolutionTreeContentView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

            public ResolutionTreeContentView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
                : base(context, attrs, defStyleAttr, defStyleRes)
            { }

            protected ResolutionTreeContentView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public override bool IsOpen => isOpen;

            protected override void Initialize()
            {
                base.Initialize();
                // Passed on to every item view in MeasureAndLayout.
                InnerOffsetHorizontal = GetDimensionInt(Resource.Dimension.big_size);
            }

            /// <summary>
            /// Handles both the measure pass (needLayout false) and the layout pass by walking
            /// visible items top to bottom. For example, two visible items of heights 100 and 80
            /// with a gap G are placed at y 0 and 100+G, for a total height of 180+G. The layout
            /// pass reuses MeasuredHeight, so measuring must come first.
            /// </summary>
            protected override Size MeasureAndLayout(Size size, bool needLayout)
            {
                var width = size.Width;
                var height = 0;
                var visibleCount = 0;
                for (int i = 0; i < resolutionItemViews.Count; i++)
                {
                    var itemView = resolutionItemViews[i];
                    if (itemView.IsVisible())
                    {
                        // The gap goes only between visible items, never above the first one.
                        if (visibleCount > 0)
                            height += GetDimensionInt(Resource.Dimension.huge_size);
                        var resolution = resolutions[i];
                        // A CSDR subtype whose parent is a CSDR is indented by medium_size; all
                        // others use normal_size.
                        var offset = resolution.Type.IsCsdrSubtype() && resolution.Parent?.Type == ResolutionType.CSDR ? GetDimensionInt(Resource.Dimension.medium_size) : GetDimensionInt(Resource.Dimension.normal_size);
                        var innerOffset = GetDimensionInt(Resource.Dimension.small_x_size);
                        itemView.InnerOffsetHorizontal = InnerOffsetHorizontal;
                        if (needLayout)
                            itemView.Layout(offset, height);
                        else
                            itemView.Measure(width - offset - innerOffset);
                        height += itemView.MeasuredHeight;
                        visibleCount++;
                    }
                }
                return new Size(width, height);
            }

            /// <summary>
            /// Stores the mode, then applies state to each item. Adding the returned count to i
            /// skips the children that the recursive call has already handled.
            /// </summary>
            protected override void UpdateOpenMode(bool isOpen)
            {
                this.isOpen = isOpen;
                // With no item views, only the flag is stored.
                if (!resolutionItemViews.Any())
                    return;
                var viewsCount = resolutionItemViews.Count;
                var btnIndex = GetResolutionItemViewWithOpenOrCloseButtonIndex();
                for (int i = 0; i < viewsCount; i++)
                {
                    GetResolutionItemViewState(i, btnIndex, isOpen, out var visible, out var canExpand, out var showBars);
                    var itemView = resolutionItemViews[i];
                    itemView.IsOpen = isOpen;
                    itemView.CanExpand = canExpand;
                    itemView.ShowBars = showBars;
                    itemView.SetVisibility(visible);
                    i += UpdateResolutionChildsVisibilityIfNeeded(i, isOpen, btnIndex);
                }
            }

            public void SetData(List<Resolution> newResolutions, bool isOpen = false)
            {
                resolutions.Clear();
                resolutions.AddRange(newResolutions);
                var resolutionsCount = resolutions.Count;
                // The pool is resized first so that every index below has both a resolution and a
                // view.
                UpdateItemViews(resolutionsCount);
                var btnIndex = GetResolutionItemViewWithOpenOrCloseButtonIndex();
                // Starts true and is cleared by any resolution that is not a CSDR subtype, except
                // at the button index. An empty list leaves it true, so the tree opens.
                onlyMyCsdr = true;
                for (int i = 0; i < resolutionsCount; i++)
                {
                    var resolution = resolutions[i];
                    var itemView = resolutionItemViews[i];
                    var isBtnIndex = i == btnIndex;
                    itemView.SetData(resolution, isBtnIndex);
                    if (!resolution.Type.IsCsdrSubtype() && !isBtnIndex)
                        onlyMyCsdr = false;
                }
                SetOpenMode(isOpen || onlyMyCsdr);
            }

            public void SetScrollRequiredHandler(Action<int> scrollRequiredHandler)
                => this.scrollRequiredHandler = scrollRequiredHandler;

            /// <summary>
            /// Adds views to, or removes them from, the end of the pool, so existing views are
            /// reused. Removed views are unsubscribed so they no longer call back into this view.
            /// </summary>
            private void UpdateItemViews(int newItemViewsCount)
            {
                var currentItemViewsCount = resolutionItemViews.Count;
                if (currentItemViewsCount == newItemViewsCount)
                    return;
                if (currentItemViewsCount < newItemViewsCount)
                    for (int i = 0; i < newItemViewsCount - currentItemViewsCount; i++)
                    {
                        var itemView = new ResolutionItemView(Context);
                        itemView.OpenOrCloseButtonCliked += ItemView_OpenOrCloseButtonClicked;
                        itemView.ProjectsExpandedCollapsed += ItemView_ProjectsExpandedCollapsed;
                        AddView(itemView);
                        resolutionItemViews.Add(itemView);
                    }
                else
                    for (int i = currentItemViewsCount - 1; i >= newItemViewsCount; i--)
                    {
                        var itemView = resolutionItemViews[i];
                        itemView.OpenOrCloseButtonCliked -= ItemView_OpenOrCloseButtonClicked;
                        itemView.ProjectsExpandedCollapsed -= ItemView_ProjectsExpandedCollapsed;
                        RemoveView(itemView);
                        resolutionItemViews.Remove(itemView);
                    }
            }

            /// <summary>
            /// Returns the index of the first flagged resolution, otherwise the last index. For
            /// example, three unflagged resolutions give 2, and an empty list gives -1.
            /// </summary>
            private int GetResolutionItemViewWithOpenOrCloseButtonIndex()
            {
                var resolution = GetResolutionForMyConsideration();
                if (resolution != null)
                    return resolutions.IndexOf(resolution);
                return resolutions.Count - 1;
            }

            private Resolution GetResolutionForMyConsideration()
                => resolutions.FirstOrDefault(x => x.IsForMyConsideration);

            /// <summary>
            /// Assumes a resolution's children follow it directly in the flat list, in depth-first
            /// order. Returns how many descendant views it updated so the caller can skip them. For
            /// example, with parent 0, children 1 and 3, and grandchild 2 under 1: the call for 1
            /// handles 2 and returns 1, i jumps to 3, and the total returned is 3.
            /// </summary>
            private int UpdateResolutionChildsVisibilityIfNeeded(int index, bool isOpen, int btnIndex)
            {
                var addedViewsCount = 0;
                var resolution = resolutions[index];
                bool hasChilds = resolution.Childs.Any();
                if (!hasChilds)
                    return addedViewsCount;
                var itemView = resolutionItemViews[index];
                for (int i = index + 1, childNumber = 0; i < resolutionItemViews.Count && childNumber < resolution.Childs.Count; i++, childNumber++)
                {
                    GetResolutionItemViewState(i, btnIndex, isOpen, out var childVisible, out var childCanExpand, out var childShowBars);
                    // A CSDR subtype under a CSDR parent ignores the general rule: it shows when
                    // the parent's projects are expanded or when it can expand itself.
                    if (resolution.Type == ResolutionType.CSDR && resolutions[i].Type.IsCsdrSubtype())
                        childVisible = itemView.AreProjectsExpanded || childCanExpand;
                    var childItemView = resolutionItemViews[i];
                    childItemView.IsOpen = isOpen;
                    childItemView.CanExpand = childCanExpand;
                    childItemView.ShowBars = childShowBars;
                    childItemView.SetVisibility(childVisible);
                    addedViewsCount++;
                    var nestedViewsCount = UpdateResolutionChildsVisibilityIfNeeded(i, isOpen, btnIndex);
                    addedViewsCount += nestedViewsCount;
                    i += nestedViewsCount;
                }
                return addedViewsCount;
            }

            /// <summary>
            /// Visible when the item is at the button index or the tree is open. For example, three
            /// closed resolutions, not all CSDR, show only the button item, which can expand, and
            /// all items get bars.
            /// </summary>
            private void GetResolutionItemViewState(int index, int btnIndex, bool isOpen, out bool visible, out bool canExpand, out bool showBars)
            {
                var resolution = resolutions[index];
                var thisIsBtnIndex = index == btnIndex;
                visible = thisIsBtnIndex || isOpen;
                var resolutionsCount = resolutions.Count;
                if (onlyMyCsdr)
                {
                    canExpand = false;
                }
                else
                if (thisIsBtnIndex && resolutionsCount > 1)
                {
                    canExpand = true;
                }
                else
                if (resolutionsCount == 1)
                {
                    canExpand = resolution.Orders?.Count > 1;
                }
                else
                {
                    canExpand = false;
                }
                // Bars are shown whenever there is more than one resolution, whatever the open
                // mode.
                showBars = resolutionsCount > 1;
            }

            private void ItemView_OpenOrCloseButtonClicked(object sender, bool isOpen)
            {
                SetOpenMode(isOpen);
                if (isOpen)
                {
                    var myResolutionIndex = resolutions.FindIndex(x => x.IsForMyConsideration);
                    if (myResolutionIndex >= 0)
                    {
                        // Measuring then laying out makes the flagged view's Top current before it
                        // is sent to the scroll handler.
                        var size = new Size(Width, Height);
                        MeasureAndLayout(size, false);
                        MeasureAndLayout(size, true);
                        scrollRequiredHandler?.Invoke(resolutionItemViews[myResolutionIndex].Top);
                    }
                }
            }

            /// <summary>
            /// Re-applies visibility only to the descendants of the view whose projects were
            /// toggled, using the current open mode.
            /// </summary>
            private void ItemView_ProjectsExpandedCollapsed(object sender, EventArgs e)
            {
                var updatedView = sender as ResolutionItemView;
                var index = resolutionItemViews.IndexOf(updatedView);
                UpdateResolutionChildsVisibilityIfNeeded(index, IsOpen, GetResolutionItemViewWithOpenOrCloseButtonIndex());
            }
        }
    }
}
