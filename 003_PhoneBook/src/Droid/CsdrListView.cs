/*
 * Shows a collapsible card for a CsdrList. The outer view only creates its content view, forwards
 * data to it and re-raises its member clicks. The content view builds a header, an optional
 * description, one group view per group, and, while collapsed, preview rows for a single member
 * over a stack of faded bars. SetData fills all child views and ends by applying the open mode.
 * Header clicks toggle that mode. MeasureAndLayout stacks the visible children top to bottom, once
 * to measure and once more to position them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Events;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Helpers;
using Utility.Logger;

namespace PhoneBook.Droid
{
    public class CsdrListView : BaseOpenableDocumentItemView
    {
        private const string LogTag = "CsdrListView";

        public CsdrListView(Context context)
            : base(context)
        {
        }

        public CsdrListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public CsdrListView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public CsdrListView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected CsdrListView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Raised with this outer view as sender whenever a member is clicked inside any group view
        /// of the content view.
        /// </summary>
        public event EventHandler<Member> UserClicked;

        /// <summary>
        /// Subscribes to the content view's click event and re-raises it from this view, so callers
        /// only need to subscribe to the outer view.
        /// </summary>
        protected override BaseOpenableDocumentContentView CreateContentView()
        {
            var contentView = new CsdrListContentView(Context);
            contentView.UserClicked += (s, m) => UserClicked?.Invoke(this, m);
            return contentView;
        }

        /// <summary>
        /// The cast holds only because CreateContentView always returns a CsdrListContentView.
        /// </summary>
        public void SetData(CsdrList csdrList, bool isOpen)
        {
            ((CsdrListContentView)ContentView).SetData(csdrList, isOpen);
        }

        private class CsdrListContentView : BaseOpenableDocumentContentView
        {
            /// <summary>
            /// Fixed number of decorative bars drawn behind the collapsed preview; it must match
            /// the length of previewBarViewAlphaList.
            /// </summary>
            private const int barViewsCount = 3;

            private DocumentDataHeaderView headerView;

            private readonly View[] previewBarViews = new View[barViewsCount];
            /// <summary>
            /// Per-bar opacity, indexed like previewBarViews; the values become drawable alphas
            /// 255, 127 and 76 after multiplying by 255 and truncating.
            /// </summary>
            private readonly float[] previewBarViewAlphaList = new float[] { 1f, 0.5f, 0.3f };
            /// <summary>
            /// One row for the preview member plus one per child of that member, resized by
            /// SetPreview.
            /// </summary>
            private readonly List<CsdrUserView> previewUserViews = new List<CsdrUserView>();

            private TextView commentView;
            private readonly List<CsdrGroupView> groupViews = new List<CsdrGroupView>();
            /// <summary>
            /// True when the list has at least one group; this drives the preview spacing, preview
            /// visibility and the header toggle button.
            /// </summary>
            private bool hasMembers;

            public CsdrListContentView(Context context) : base(context)
            {
            }

            public CsdrListContentView(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }

            public CsdrListContentView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
            {
            }

            public CsdrListContentView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(
                context, attrs, defStyleAttr, defStyleRes)
            {
            }

            protected CsdrListContentView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(
                javaReference, transfer)
            {
            }

            /// <summary>
            /// The open state lives in the header view, so it stays in sync with the header's
            /// toggle button.
            /// </summary>
            public override bool IsOpen => headerView.IsOpened;

            public event EventHandler<Member> UserClicked;

            /// <summary>
            /// Creates the fixed children once: the header, a hidden comment view and the three
            /// bars. Preview rows and group views are added later by SetData, so by default child
            /// drawing order they paint over the bars.
            /// </summary>
            protected override void Initialize()
            {
                base.Initialize();

                SetBackgroundResource(Resource.Drawable.rounded_rectangle_light_shadow);
                InnerOffsetHorizontal = GetDimensionInt(Resource.Dimension.document_data_inner_offset_horizontal);

                headerView = new DocumentDataHeaderView(Context);
                headerView.SetTitleTextColor(GetColor(Resource.Color.black));
                headerView.SetTitleTypeFace(Font.Bold, TypefaceStyle.Normal);
                headerView.SetTitleTextSize(ComplexUnitType.Sp, 15);
                headerView.SetTitleIcon(Resource.Drawable.ic_csdr);
                headerView.OpenOrCloseButtonClicked += HeaderView_OpenOrCloseButtonClicked;
                AddView(headerView);

                commentView = new TextView(Context);
                commentView.SetTextColor(GetColor(Resource.Color.black));
                commentView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
                commentView.SetTextSize(ComplexUnitType.Dip, 15);
                ViewUtil.SetVisibility(commentView, false);
                AddView(commentView);

                for (int i = 0; i < barViewsCount; ++i)
                {
                    var barDrawable = new GradientDrawable();
                    barDrawable.SetColor(GetColor(Resource.Color.light_grey));
                    barDrawable.SetCornerRadius(GetDimension(Resource.Dimension.rounded_corner_radius_small));
                    // Fades later bars more, so the stack looks like it recedes.
                    barDrawable.SetAlpha((int)(previewBarViewAlphaList[i] * 255));

                    var barView = new View(Context) { Background = barDrawable };
                    AddView(barView);
                    previewBarViews[i] = barView;
                }
            }

            /// <summary>
            /// Runs in two passes. With needLayout false it measures each visible child and sums
            /// their heights; with needLayout true it places children using the MeasuredHeight
            /// values from the earlier measure, so a measure pass must come first. Header and
            /// comment use the card's inner offset; groups, preview rows and bars use the user view
            /// offset on both sides.
            /// </summary>
            protected override Size MeasureAndLayout(Size size, bool needLayout)
            {
                int width = size.Width;
                int y = 0;

                // Header.

                headerView.InnerOffsetHorizontal = InnerOffsetHorizontal;
                // The header spans the full width with no horizontal offset; its own
                // InnerOffsetHorizontal handles the padding.
                if (needLayout)
                {
                    ViewUtil.Layout(headerView, 0, y);
                }
                else
                {
                    ViewUtil.Measure(headerView, width, Int32.MaxValue, true);
                }
                y += headerView.MeasuredHeight;

                // Comment.

                if (ViewUtil.IsVisible(commentView))
                {
                    if (needLayout)
                    {
                        ViewUtil.Layout(commentView, InnerOffsetHorizontal, y);
                    }
                    else
                    {
                        ViewUtil.Measure(commentView, width - InnerOffsetHorizontal * 2, Int32.MaxValue, true);
                    }
                    y += commentView.MeasuredHeight;
                }

                // Groups/members.

                int innerOffsetHorizontal = GetDimensionInt(Resource.Dimension.user_view_offset_horizontal);
                // Added in both open and collapsed modes whenever groups exist, so the gap below
                // the header is the same in each.
                if (hasMembers) y += GetDimensionInt(Resource.Dimension.csdr_list_preview_user_offset_vertical);

                // When open, the groups are shown; when collapsed, only the preview member and
                // bars are shown, matching the visibility set in UpdateOpenMode.
                if (IsOpen)
                {
                    for (int i = 0; i < groupViews.Count; ++i)
                    {
                        var groupView = groupViews[i];
                        groupView.InnerOffsetHorizontal = innerOffsetHorizontal;
                        if (needLayout)
                        {
                            ViewUtil.Layout(groupView, innerOffsetHorizontal, y);
                        }
                        else
                        {
                            ViewUtil.Measure(groupView, width - innerOffsetHorizontal * 2, Int32.MaxValue, true);
                        }
                        y += groupView.MeasuredHeight;

                        // Adds a divider gap between groups but not after the last one; for 3
                        // groups that is 2 gaps.
                        if (i != groupViews.Count - 1)
                        {
                            y += GetDimensionInt(Resource.Dimension.documentdata_group_divider_height);
                        }
                    }
                }
                else
                {
                    // Preview user.

                    int startPreviewUserY = y;

                    // The preview rows' total height is what sizes the bars below, so it must be
                    // summed first.
                    if (previewUserViews.Any(x => ViewUtil.IsVisible(x)))
                    {
                        foreach (var view in previewUserViews)
                        {
                            view.InnerOffsetHorizontal = innerOffsetHorizontal;
                            if (needLayout)
                            {
                                ViewUtil.Layout(view, innerOffsetHorizontal, y);
                            }
                            else
                            {
                                ViewUtil.Measure(view, width - innerOffsetHorizontal * 2, Int32.MaxValue, true);
                            }
                            y += view.MeasuredHeight;
                        }
                    }

                    // Preview Bars.

                    if (previewBarViews.Any(x => ViewUtil.IsVisible(x)))
                    {
                        int barHeight = GetDimensionInt(Resource.Dimension.document_data_preview_bar_height);
                        int barVerticalOffset = GetDimensionInt(Resource.Dimension.document_data_preview_bar_offset_vertical);

                        int widthOffset = 0;
                        int heightOffset = 0;

                        // Each bar gets the full height of the preview rows, so the bars sit
                        // directly behind them.
                        int height = y - startPreviewUserY;
                        bool needAddOffsets = false;

                        for (int i = 0; i < previewBarViews.Length; ++i)
                        {
                            var barView = previewBarViews[i];
                            if (!ViewUtil.IsVisible(barView)) continue;

                            // The first visible bar is not shifted. Each later one is narrowed by
                            // barHeight on each side and moved down by barVerticalOffset. For
                            // example, with 3 bars and a vertical offset of 8, the bars start 0, 8
                            // and 16 below the preview top and are narrower by 0, 2×barHeight and
                            // 4×barHeight.
                            if (needAddOffsets)
                            {
                                widthOffset += barHeight;
                                heightOffset += barVerticalOffset;
                            }

                            if (needLayout)
                            {
                                ViewUtil.Layout(barView, widthOffset + innerOffsetHorizontal, startPreviewUserY + heightOffset);
                            }
                            else
                            {
                                ViewUtil.Measure(barView, width - innerOffsetHorizontal * 2 - widthOffset * 2, height, true, true);
                            }

                            needAddOffsets = true;
                        }

                        // Only the accumulated shift of the last bar extends the card, since the
                        // bars otherwise overlap the preview rows; with the example above that
                        // adds 16.
                        y += heightOffset;
                    }
                }

                // Bottom padding of the card, added in every mode.
                y += GetDimensionInt(Resource.Dimension.document_data_offset_vertical);

                return new Size(width, y);
            }

            /// <summary>
            /// Visibility rules: the comment is shown only when open and non-empty; preview rows
            /// and bars only when collapsed and groups exist; group views only when open.
            /// </summary>
            protected override void UpdateOpenMode(bool isOpen)
            {
                // The header is updated without its own notification, so this does not loop back
                // into HeaderView_OpenOrCloseButtonClicked.
                headerView.SetIsOpened(isOpen, false);
                ViewUtil.SetVisibility(commentView, isOpen && !string.IsNullOrEmpty(commentView.Text));

                bool isPreviewMode = hasMembers && !isOpen;
                foreach (var view in previewUserViews)
                {
                    ViewUtil.SetVisibility(view, isPreviewMode);
                }
                foreach (var view in previewBarViews)
                {
                    ViewUtil.SetVisibility(view, isPreviewMode);
                }
                groupViews.ForEach(x => ViewUtil.SetVisibility(x, isOpen));
            }

            /// <summary>
            /// Rebuilds every child from csdrList, reusing views where counts allow, and ends by
            /// applying isOpen.
            /// </summary>
            public void SetData(CsdrList csdrList, bool isOpen)
            {
                // Header.

                const string StatusString = "Инициатор";

                // The title is the fixed status prefix, a space and the initiator's short name.
                var titleFormatted = new SpannableString(StatusString + " " + csdrList.InitiatorUser.ShortName);
                var spansList = new List<Java.Lang.Object>
                {
                    new ForegroundColorSpan(GetColor(Resource.Color.black)),
                    new CustomTypefaceSpan(Font.Regular)
                };

                foreach (var span in spansList)
                {
                    // The spans cover only the prefix, making it regular weight, while the name
                    // keeps the header's bold title font. ExclusiveExclusive keeps the styling
                    // from spreading to text inserted at the span's edges.
                    titleFormatted.SetSpan(span, 0, StatusString.Length, SpanTypes.ExclusiveExclusive);
                }

                headerView.SetTitleFormatted(titleFormatted);

                // Members.

                hasMembers = csdrList.Groups.Any();
                // Without groups there is nothing to expand, so the toggle button is hidden.
                headerView.IsOpenOrCloseButtonVisible = hasMembers;

                // Stays empty when there are no groups or the preview member is not found, and is
                // passed as is to every group view.
                string previewUserId = string.Empty;
                if (hasMembers)
                {
                    // Searches members of all groups in order and takes the first whose Id equals
                    // MemberIdInPreview; children of members are not searched.
                    var previewUser = csdrList.Groups.SelectMany(x => x.Members).FirstOrDefault(x => x.Id == csdrList.MemberIdInPreview);
                    if (previewUser != null)
                    {
                        previewUserId = previewUser.Id;
                        SetPreview(previewUser);
                    }
                    else
                    {
                        // A missing preview member is logged and the preview rows are removed, so
                        // the collapsed card shows no rows.
                        LogManager.LogError(LogTag, "Couldn't find preview user for id " + csdrList.MemberIdInPreview);
                        UnsetPreview();
                    }
                }

                // Comment.

                commentView.Text = csdrList.Description;
                // Visibility is set here from the text, then refined by SetOpenMode at the end.
                ViewUtil.SetVisibility(commentView, !string.IsNullOrEmpty(commentView.Text));

                // Groups/members.

                UpdateGroupViews(csdrList.Groups.Count);
                for (int i = 0; i < groupViews.Count; ++i)
                {
                    var group = csdrList.Groups[i];
                    groupViews[i].SetData(group, previewUserId);
                }

                // Called last so open or closed visibility is applied after all children hold the
                // new data.
                SetOpenMode(isOpen);
            }

            /// <summary>
            /// Keeps the existing group views and adds or removes only the difference at the end of
            /// the list. For example, going from 2 views to 5 appends 3, and going from 5 to 2
            /// removes indexes 4, 3 and 2. Click handlers are attached on creation and detached on
            /// removal.
            /// </summary>
            private void UpdateGroupViews(int count)
            {
                int groupViewsCount = groupViews.Count;
                if (groupViewsCount == count) return;

                if (groupViewsCount < count)
                {
                    for (int i = 0; i < count - groupViewsCount; ++i)
                    {
                        var groupView = new CsdrGroupView(Context);
                        groupView.UserClicked += GroupView_UserClicked;
                        AddView(groupView);
                        groupViews.Add(groupView);
                    }
                }
                else
                {
                    // Walks backwards so removing from the list does not shift indexes still to be
                    // visited.
                    for (int i = groupViewsCount - 1; i >= count; i--)
                    {
                        var groupView = groupViews[i];
                        groupView.UserClicked -= GroupView_UserClicked;
                        RemoveView(groupView);
                        groupViews.Remove(groupView);
                    }
                }
            }

            /// <summary>
            /// Sizes the preview rows to the member plus its children. For a member with 2
            /// children, 3 rows exist afterwards: row 0 is the member and rows 1 and 2 are the
            /// children in order. Extra rows are removed from the end.
            /// </summary>
            private void SetPreview(Member previewUser)
            {
                int previewUserViewsCount = 1 + previewUser.Children.Count;
                while (previewUserViews.Count != previewUserViewsCount)
                {
                    if (previewUserViews.Count < previewUserViewsCount)
                    {
                        var view = new CsdrUserView(Context);
                        AddView(view);
                        previewUserViews.Add(view);
                    }
                    else if (previewUserViews.Count > previewUserViewsCount)
                    {
                        var view = previewUserViews.Last();
                        RemoveView(view);
                        previewUserViews.Remove(view);
                    }
                }

                previewUserViews[0].ConfigureAsItem(previewUser.Number, previewUser, false, true, false);
                for (int i = 0; i < previewUser.Children.Count; ++i)
                {
                    var child = previewUser.Children[i];
                    // Children are configured like the member except for the final argument.
                    previewUserViews[i + 1].ConfigureAsItem(child.Number, child, false, true, true);
                }
            }

            /// <summary>
            /// Detaches every preview row from this view and empties the list, so a later
            /// SetPreview starts from zero rows.
            /// </summary>
            private void UnsetPreview()
            {
                foreach (var view in previewUserViews) RemoveView(view);
                previewUserViews.Clear();
            }

            /// <summary>
            /// The header reports the requested state, which is applied to the whole card.
            /// </summary>
            private void HeaderView_OpenOrCloseButtonClicked(object sender, bool isOpen)
            {
                SetOpenMode(isOpen);
            }

            /// <summary>
            /// Re-raises a group's member click with this content view as sender; the outer view
            /// then forwards it again.
            /// </summary>
            private void GroupView_UserClicked(object sender, Member member)
            {
                UserClicked?.Invoke(this, member);
            }
        }
    }
}
