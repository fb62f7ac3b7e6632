/*
 * Builds a decision panel whose only built-in child is an optional comment box, and forwards that
 * box's events to outside listeners. Initialize reads dimension resources into protected
 * properties and, if HasCommentView is true, creates, wires and adds the comment view.
 * MeasureAndLayout then sizes or positions that view and returns the panel's total size. The
 * public setters, keyboard call and rect query all tolerate a missing comment view.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System;
using PhoneBook.Core;
using AndroidX.Core.Content;

namespace PhoneBook.Droid
{
    public class MakeDecisionContentView : BaseViewGroup
    {
        /// <summary>
        /// Subclasses can override this with false; CommentView then stays null and the members
        /// below do nothing or return an empty Rect.
        /// </summary>
        protected virtual bool HasCommentView { get; } = true;

        public MakeDecisionContentView(Context context) : base(context)
        {
        }

        public MakeDecisionContentView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MakeDecisionContentView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public MakeDecisionContentView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected MakeDecisionContentView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Defaults to false and is only read when the comment view is created in Initialize, so
        /// later changes have no effect.
        /// </summary>
        protected virtual bool HasTextTemplateButton { get; }

        /// <summary>
        /// All dimension properties are set once in Initialize and exposed so subclasses can use
        /// them in their own layout.
        /// </summary>
        protected int SeparatorThickness { get; private set; }
        protected int MarginTop { get; private set; }
        protected int MarginBottom { get; private set; }
        protected int ViewsMarginBig { get; private set; }
        protected int ViewsMarginMedium { get; private set; }
        protected int ViewsMarginSmall { get; private set; }
        protected int SeparatorBigThickness { get; private set; }

        protected int CommentMarginTop { get; private set; }
        protected int CommentMarginBottom { get; private set; }

        protected DecisionCommentView CommentView { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();

            SeparatorThickness = GetDimensionInt(Resource.Dimension.letters_make_decision_separator_thickness);
            MarginTop = GetDimensionInt(Resource.Dimension.letters_make_decision_margin_top);
            MarginBottom = GetDimensionInt(Resource.Dimension.letters_make_decision_margin_top);
            ViewsMarginBig = GetDimensionInt(Resource.Dimension.letters_make_decision_views_margin_big);
            ViewsMarginMedium = GetDimensionInt(Resource.Dimension.letters_make_decision_views_margin_medium);
            ViewsMarginSmall = GetDimensionInt(Resource.Dimension.letters_make_decision_views_margin_small);
            SeparatorBigThickness = GetDimensionInt(Resource.Dimension.letters_make_decision_separator_big_thickness);

            CommentMarginTop = GetDimensionInt(Resource.Dimension.letters_accept_comment_margin_top);
            CommentMarginBottom = GetDimensionInt(Resource.Dimension.letters_accept_comment_margin_bottom);

            // Both virtual flags are read at this point, so overrides must return fixed values and
            // not depend on subclass fields that are assigned later.
            if (HasCommentView)
            {
                CommentView = new DecisionCommentView(Context)
                {
                    Hint = Context.GetText(Resource.String.comment_hint),
                    HasTextTemplateButton = HasTextTemplateButton
                };

                // Caps the comment length at the shared decision input limit.
                CommentView.SetLimit(Constants.DocDecisionTextInputMaxLength);
                CommentView.CommentChanged += CommentView_CommentChanged;
                CommentView.TextTemplateBtnClick += CommentView_TextTemplateBtnClick;
                AddView(CommentView);
            }
        }

        /// <summary>
        /// Re-raised with this view as the sender so listeners never see the inner comment view.
        /// </summary>
        private void CommentView_CommentChanged(object sender, string comment) => CommentChanged?.Invoke(this, comment);

        /// <summary>
        /// The inner event's arguments are dropped and EventArgs.Empty is sent instead.
        /// </summary>
        private void CommentView_TextTemplateBtnClick(object sender, EventArgs e) => ShowTextTemplatesRequired?.Invoke(this, EventArgs.Empty);

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int width = size.Width;
            // The horizontal inset is applied on both sides; a width of 400 with an inset of 16
            // leaves 368 for the comment view.
            int contentWidth = width - InnerOffsetHorizontal * 2;
            int y = 0;

            if (HasCommentView)
            {
                // The layout pass only positions the view and relies on MeasuredHeight from a
                // previous measure pass, so measuring must come first.
                if (needLayout)
                    ViewUtil.Layout(CommentView, InnerOffsetHorizontal, y);
                else
                    ViewUtil.Measure(CommentView, contentWidth);

                // The running height includes the spacing below the comment; a measured height of
                // 120 plus 24 of spacing gives y = 144. Without a comment view the height stays 0.
                y += CommentView.MeasuredHeight + MarginBottom;
            }

            return new Size(width, y);
        }

        public void SetComment(string comment)
        {
            if (CommentView != null)
                CommentView.Comment = comment;
        }

        public void ShowKeyboardForCommentView()
        {
            CommentView?.ShowKeyboard();
        }

        /// <summary>
        /// The bounds come from the view's Left/Top/Right/Bottom, so they are relative to this
        /// panel, not the screen.
        /// </summary>
        public Rect GetCommentViewRect()
        {
            if (CommentView == null)
                return new Rect();

            return new Rect()
            {
                Left = CommentView.Left,
                Top = CommentView.Top,
                Right = CommentView.Right,
                Bottom = CommentView.Bottom
            };
        }

        public event EventHandler<string> CommentChanged;
        public event EventHandler ShowTextTemplatesRequired;

        /// <summary>
        /// Creates a detached separator line; callers must add it to the layout and size it
        /// themselves, for example with SeparatorThickness.
        /// </summary>
        protected View CreateSeparator()
        {
            View separator = new View(Context);
            separator.SetBackgroundResource(Resource.Drawable.view_separator_line);
            return separator;
        }

        protected View CreateBigSeparator()
        {
            View separator = new View(Context);
            separator.SetBackgroundResource(Resource.Drawable.view_big_separator_line);
            return separator;
        }

    }
}
