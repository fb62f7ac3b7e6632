/*
 * Lists document users as stacked DocumentUserView rows beneath the inherited label. The inherited
 * text line is kept only as the placeholder shown when there are no users. SetData resizes a pool
 * of user views to the list length, fills them, and collapses the list so only the first three
 * show; a toggle button reveals the rest when there are more than three. MeasureAndLayout reuses
 * the text section's measurement, then swaps the text line's height for the visible user rows and
 * the button.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhoneBook.Droid
{
    public class DocumentDataUsersSection : DocumentDataTextSection
    {
        /// <summary>
        /// Number of rows shown while collapsed; the toggle button appears only when the user count
        /// exceeds it.
        /// </summary>
        private const int MaxItemsCountWhenHidden = 3;

        private string showText;
        private string hideText;

        /// <summary>
        /// True while all rows are shown; SetData resets it to false.
        /// </summary>
        private bool isOpened;

        /// <summary>
        /// Pooled row views, kept in the same order as the users list and added as children of this
        /// section.
        /// </summary>
        private readonly List<DocumentUserView> userViews = new List<DocumentUserView>();

        /// <summary>
        /// Re-read from resources on each access; subclasses may override the spacing.
        /// </summary>
        protected virtual int MarginBetweenViews => GetDimensionInt(Resource.Dimension.document_user_margin);
        protected virtual int ButtonMarginTop => GetDimensionInt(Resource.Dimension.data_section_users_button_top_margin);

        protected Button Button { get; private set; }

        public DocumentDataUsersSection(Context context) : base(context)
        {
        }

        public DocumentDataUsersSection(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DocumentDataUsersSection(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public DocumentDataUsersSection(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected DocumentDataUsersSection(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Based on the pooled row count rather than the text, so a section with users is non-empty
        /// even though its text line holds the placeholder.
        /// </summary>
        public override bool IsEmpty => !userViews.Any();

        protected override void Initialize()
        {
            base.Initialize();

            showText = Context.GetText(Resource.String.show);
            hideText = Context.GetText(Resource.String.hide);

            var buttonHorizontalPadding = GetDimensionInt(Resource.Dimension.data_section_users_button_padding_horizontal);
            var buttonVerticalPadding = GetDimensionInt(Resource.Dimension.data_section_users_button_padding_vertical);

            Button = new Button(Context)
            {
                Elevation = GetDimension(Resource.Dimension.data_section_users_button_elevation)
            };
            // Clears both the view and the text minimum sizes, so the button can shrink to its
            // text plus padding.
            Button.SetMinWidth(0);
            Button.SetMinimumWidth(0);
            Button.SetMinHeight(0);
            Button.SetMinimumHeight(0);
            Button.SetPadding(buttonHorizontalPadding, buttonVerticalPadding, buttonHorizontalPadding, buttonVerticalPadding);
            Button.SetIncludeFontPadding(false);
            Button.SetAllCaps(false);
            Button.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            Button.SetTextSize(ComplexUnitType.Px, GetDimensionInt(Resource.Dimension.data_section_users_button_text_size));
            Button.SetTextColor(GetColor(Resource.Color.colorPrimary));
            Button.SetBackgroundResource(Resource.Drawable.document_data_section_users_button_background);
            // Each click flips the collapsed state and reapplies row and button visibility.
            Button.Click += (_, __) => SetIsOpened(!isOpened);
            AddView(Button);
        }

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            // With no users, the text section lays out the placeholder line as usual.
            if (IsEmpty)
            {
                return base.MeasureAndLayout(size, needLayout);
            }

            var width = size.Width;
            var height = base.MeasureAndLayout(size, needLayout).Height;

            var left = InnerOffsetHorizontal;
            var contentWidth = width - InnerOffsetHorizontal * 2;

            // Removing the bottom offset and the text height leaves height at the top of the text
            // line, where the first user row starts. Example: a text section height of 68, with
            // offset 16 and text 20, leaves 32.
            height -= VerticalOffset;
            height -= TextView.MeasuredHeight;

            // Rows hidden by SetIsOpened are skipped entirely, so they take neither space nor
            // margin.
            var visibleUsers = userViews.Where(x => ViewUtil.IsVisible(x)).ToList();
            var visibleUsersCount = visibleUsers.Count;

            for (int i = 0; i < visibleUsersCount; i++)
            {
                DocumentUserView user = visibleUsers[i];
                // Rows span the full width from x 0 and receive the section's horizontal offset to
                // inset their own content.
                user.InnerOffsetHorizontal = InnerOffsetHorizontal;

                if (i > 0)
                {
                    height += MarginBetweenViews;
                }

                if (needLayout)
                {
                    ViewUtil.Layout(user, 0, height);
                }
                else
                {
                    ViewUtil.Measure(user, width, int.MaxValue, true, false);
                }

                height += user.MeasuredHeight;
            }

            if (ViewUtil.IsVisible(Button))
            {
                height += ButtonMarginTop;

                if (needLayout)
                {
                    ViewUtil.Layout(Button, left, height);
                }
                else
                {
                    ViewUtil.Measure(Button, contentWidth, int.MaxValue, false, false);
                }

                height += Button.MeasuredHeight;
            }

            // Example: start 32, two visible rows of 50 with margin 8, button margin 12, button 30
            // and offset 16 give 32+50+8+50+12+30+16 = 198.
            height += VerticalOffset;

            if (needLayout)
            {
                ViewUtil.Layout(BottomSeparator, left, height - BottomSeparator.MeasuredHeight);
            }

            return new Size(width, height);
        }

        public void SetData(DocumentUser user)
        {
            // A null user becomes an empty list, so the section shows the placeholder.
            var users = new List<DocumentUser>();

            if (user != null)
            {
                users.Add(user);
            }

            SetData(users);
        }

        public void SetData(List<DocumentUser> users)
        {
            // users must not be null; its count sets how many row views exist.
            var count = users.Count;

            TextView.Text = EmptyDataReplacement;
            // The placeholder text line is visible only when there are no users.
            ViewUtil.SetVisibility(TextView, count == 0);

            UpdateUserViews(count);

            for (int i = 0; i < count; i++)
            {
                DocumentUser user = users[i];
                userViews[i].SetData(user);
            }

            // Each new data set starts collapsed.
            SetIsOpened(false);
        }

        /// <summary>
        /// Subclasses can supply a different row view type; each call creates a new view.
        /// </summary>
        protected virtual DocumentUserView CreateDocumentUserView()
        {
            return new DocumentUserView(Context);
        }

        private void UpdateUserViews(int count)
        {
            // Keeps existing views for reuse and only adds or removes the difference at the end of
            // the pool.
            var oldCount = userViews.Count;

            if (oldCount == count)
            {
                return;
            }

            if (oldCount < count)
            {
                for (int i = 0; i < count - oldCount; i++)
                {
                    var userView = CreateDocumentUserView();
                    AddView(userView);
                    userViews.Add(userView);
                }

                return;
            }

            // Removes from the end down to index count. Example: 5 views for 2 users removes
            // indices 4, 3 and 2.
            for (int i = oldCount - 1; i >= count; i--)
            {
                var userView = userViews[i];
                RemoveView(userView);
                userViews.Remove(userView);
            }
        }

        private void SetIsOpened(bool isOpened)
        {
            this.isOpened = isOpened;
            Button.Text = isOpened ? hideText : showText;
            // Example: with 5 users collapsed, rows 0 to 2 are visible, rows 3 and 4 are hidden,
            // and the button shows the show text. With exactly 3 users the button stays hidden.
            ViewUtil.SetVisibility(Button, userViews.Count > MaxItemsCountWhenHidden);

            for (int i = 0; i < userViews.Count; i++)
            {
                var view = userViews[i];
                ViewUtil.SetVisibility(view, i < MaxItemsCountWhenHidden || isOpened);
            }
        }
    }
}
