/*
 * Builds one member row: an optional reorder handle, a group icon and a single-line title on the
 * first line, then a deadline date and two stickers on a second line. An edit button sits at the
 * right and a separator at the bottom. SetData fills the child views from a MemberModel, and
 * MeasureAndLayout sizes them when needLayout is false and places them when it is true, reading
 * the sizes the measuring call stored. Clicks on the title or the edit button raise EditClick, and
 * touches on the handle raise ReorderRequired.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Directories;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Proxy;

namespace PhoneBook.Droid
{
    public class MemberView : BaseViewGroup
    {
        public MemberView(Context context) : base(context)
        {
        }

        public MemberView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MemberView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public MemberView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs,
            defStyleAttr, defStyleRes)
        {
        }

        protected MemberView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(
            javaReference, transfer)
        {
        }

        #region UI

        public bool SeparatorVisible
        {
            get { return ViewUtil.IsVisible(separator); }
            set { ViewUtil.SetVisibility(separator, value); }
        }

        /// <summary>
        /// Backed by the handle's visibility; MeasureAndLayout reads it to decide whether to shift
        /// the content right.
        /// </summary>
        public bool SupportsReorder
        {
            get { return ViewUtil.IsVisible(reorerButton); }
            set { ViewUtil.SetVisibility(reorerButton, value); }
        }

        private ImageButton reorerButton;
        private ImageView groupIconView;
        private TextView titleView;
        private TextView dateView;
        private TextView controlSticker;
        private TextView respSticker;
        private ImageButton editButton;
        private View separator;

        #endregion

        protected override void Initialize()
        {
            base.Initialize();

            var p = GetDimensionInt(Resource.Dimension.margin_small);

            reorerButton = new ImageButton(Context) {Background = null};
            ViewUtil.SetVisibility(reorerButton, false);
            reorerButton.SetImageResource(Resource.Drawable.ic_move);
            reorerButton.SetPadding(p, p, p, p);
            // Raised from Touch rather than Click, so the event fires as soon as the handle is
            // touched, not after a full tap.
            reorerButton.Touch += (a, b) => ReorderRequired?.Invoke(this, EventArgs.Empty);
            AddView(reorerButton);

            groupIconView = new ImageView(Context);
            groupIconView.SetImageResource(Resource.Drawable.ic_group);
            AddView(groupIconView);

            // Clickable lets the title take taps and raise EditClick, and TruncateAt.End cuts a
            // long name with an ellipsis on its single line.
            titleView = new TextView(Context) {Clickable = true, Ellipsize = global::Android.Text.TextUtils.TruncateAt.End};
            titleView.SetIncludeFontPadding(false);
            titleView.SetSingleLine();
            titleView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            titleView.SetTextSize(ComplexUnitType.Sp, 17);
            titleView.SetTextColor(GetColor(Resource.Color.text_primary));
            titleView.Click += (a, b) => FireEditMemberEvent();
            AddView(titleView);

            dateView = new TextView(Context);
            dateView.SetIncludeFontPadding(false);
            dateView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            dateView.SetTextSize(ComplexUnitType.Sp, 14);
            dateView.SetTextColor(GetColor(Resource.Color.text_primary, 0.64f));
            AddView(dateView);

            controlSticker = new TextView(Context);
            StickerHelper.SetControlStickerStyle(controlSticker, false);
            AddView(controlSticker);

            respSticker = new TextView(Context);
            StickerHelper.SetResponsibleStickerStyle(respSticker);
            AddView(respSticker);

            editButton = new ImageButton(Context) {Background = null};
            editButton.SetImageResource(Resource.Drawable.ic_create);
            editButton.SetPadding(p, p, p, p);
            editButton.Click += (a, b) => FireEditMemberEvent();
            AddView(editButton);

            separator = new View(Context);
            separator.SetBackgroundResource(Resource.Color.divider_light);
            AddView(separator);
        }

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            var topPadding = GetDimensionInt(Resource.Dimension.margin_normal);
            var separatorHeight = GetDimensionInt(Resource.Dimension.divider);
            var marginSmall = GetDimensionInt(Resource.Dimension.margin_small);
            var margin = GetDimensionInt(Resource.Dimension.margin_medium);

            var w = size.Width;
            // The separator is drawn across this inner width.
            var workWidth = w - InnerOffsetHorizontal * 2;
            var y = topPadding;

            // x1 is where content starts on the left, and x2 is the space reserved on the right,
            // both starting at the inner offset.
            var x1 = InnerOffsetHorizontal;
            var x2 = InnerOffsetHorizontal;

            // The edit button is measured up front because x2 needs its width in both passes.
            if (!needLayout)
                ViewUtil.Measure(editButton);

            if (SupportsReorder)
            {
                if (!needLayout)
                    ViewUtil.Measure(reorerButton);

                // The handle's paddings are subtracted, so only its icon width plus margin_small
                // pushes the content right. Example: offset 40, handle 96 wide with 24 padding on
                // each side, margin_small 16 gives x1 = 40 + 96 - 48 + 16 = 104.
                x1 += reorerButton.MeasuredWidth - reorerButton.PaddingLeft - reorerButton.PaddingRight + marginSmall;
            }

            x2 += marginSmall + editButton.MeasuredWidth - editButton.PaddingRight;
            // max is the width both text rows may use. Example: with x1 104, and x2 = 40 + 16 + 96
            // - 24 = 128 for a 96-wide edit button, w 1000 gives 768.
            var max = w - x1 - x2;

            if (needLayout)
            {
                var x = x1;

                if (ViewUtil.IsVisible(groupIconView))
                {
                    // The group icon is centred vertically against the title, and the title starts
                    // after it.
                    ViewUtil.Layout(groupIconView, x, y + (titleView.MeasuredHeight - groupIconView.MeasuredHeight) / 2);
                    x += groupIconView.MeasuredWidth + marginSmall;
                }

                ViewUtil.Layout(titleView, x, y);
            }
            else
            {
                var maxW = max;

                if (ViewUtil.IsVisible(groupIconView))
                {
                    ViewUtil.Measure(groupIconView);
                    // A visible group icon takes its width plus a margin from the title's limit.
                    maxW -= groupIconView.MeasuredWidth + marginSmall;
                }

                ViewUtil.Measure(titleView, maxW);
            }

            y += titleView.MeasuredHeight;
            // The second row starts a small gap below the title.
            y += GetDimensionInt(Resource.Dimension.margin_tiny);

            var hasResp = ViewUtil.IsVisible(respSticker);
            var hasControl = ViewUtil.IsVisible(controlSticker);
            var hasDate = ViewUtil.IsVisible(dateView);

            if (hasResp || hasControl || hasDate)
            {
                // считаем сумму длин "маленьких" элементов, чтобы понять, хватит ли длины, чтобы выводить "дату" целиком
                var childrenWidth = 0;
                if (!needLayout)
                {
                    // Both stickers are measured whatever their visibility, because their heights
                    // feed lastRowHeight below.
                    ViewUtil.Measure(respSticker);
                    ViewUtil.Measure(controlSticker);
                }

                if (hasResp)
                    childrenWidth += respSticker.MeasuredWidth + margin;
                if (hasControl)
                    childrenWidth += controlSticker.MeasuredWidth + margin;

                if (!needLayout)
                {
                    // The date is first measured at its natural width and is squeezed only when it
                    // does not fit beside the stickers. Example: max 768, resp 200, control 180,
                    // margin 24 give childrenWidth 448 and dateMaxW 320; a date 400 wide is
                    // remeasured to 320.
                    var dateMaxW = max - childrenWidth;
                    ViewUtil.Measure(dateView);
                    if (dateView.MeasuredWidth > dateMaxW)
                        ViewUtil.Measure(dateView, dateMaxW);
                }

                // The row height is the tallest of the three measured heights, and each visible
                // item is centred in it.
                var lastRowHeight = new[] {respSticker.MeasuredHeight, controlSticker.MeasuredHeight, dateView.MeasuredHeight}.Max();
                var x = x1;

                // Items run left to right from x1 as date, responsible sticker, then control
                // sticker, each followed by a margin.
                if (hasDate)
                {
                    if (needLayout)
                        ViewUtil.Layout(dateView, x, y + (lastRowHeight - dateView.MeasuredHeight) / 2);
                    x += dateView.MeasuredWidth + margin;
                }

                if (hasResp)
                {
                    if (needLayout)
                        ViewUtil.Layout(respSticker, x, y + (lastRowHeight - respSticker.MeasuredHeight) / 2);
                    x += respSticker.MeasuredWidth + margin;
                }

                if (hasControl)
                {
                    if (needLayout)
                        ViewUtil.Layout(controlSticker, x, y + (lastRowHeight - controlSticker.MeasuredHeight) / 2);
                    x += controlSticker.MeasuredWidth + margin;
                }

                y += lastRowHeight;
            }

            // The bottom padding equals the top one.
            y += topPadding;
            if (needLayout)
                ViewUtil.Layout(separator, InnerOffsetHorizontal, y - separatorHeight);
            else
                ViewUtil.Measure(separator, workWidth, separatorHeight, true, true);

            // Adding PaddingRight aligns the edit icon, not the button's padded edge, with the
            // right inner offset. The edit button and the handle are both centred on the full row
            // height.
            var x3 = w - InnerOffsetHorizontal - editButton.MeasuredWidth + editButton.PaddingRight;
            if (needLayout)
                ViewUtil.Layout(editButton, x3, (y - editButton.MeasuredHeight) / 2);

            if (needLayout)
                ViewUtil.Layout(reorerButton, InnerOffsetHorizontal - reorerButton.PaddingLeft, (y - reorerButton.MeasuredHeight) / 2);

            return new Size(w, y);
        }

        public void SetData(MemberModel member, bool isCsdr)
        {
            // The group icon shows only when the member's user is a JoinAgreementGroup.
            ViewUtil.SetVisibility(groupIconView, member.User is JoinAgreementGroup);
            // The title falls back from ShortName to Name to an empty string, also when User is
            // null.
            titleView.Text = member.User?.ShortName ?? member.User?.Name ?? string.Empty;
            dateView.Text = member.GetDeadlineText(isCsdr);
            ViewUtil.SetVisibility(controlSticker, member.IsControl);
            ViewUtil.SetVisibility(respSticker, member.IsResp);
        }

        private void FireEditMemberEvent()
        {
            EditClick?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler EditClick;
        public event EventHandler ReorderRequired;
    }
}
