/*
 * Draws the header of the member sheet: a drag handle, the member's short name with an optional
 * project sticker beside it, and an optional replacement-user line, each centred horizontally.
 * SetData fills these from a Member. MeasureAndLayout measures them in one pass and places them in
 * a second pass that reuses the measured sizes.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Utility;
using Size = Android.Util.Size;

namespace PhoneBook.Droid
{
    public class CsdrUserInfoHeaderView : BaseViewGroup
    {
        private View dragView = null!;
        private TextView titleView = null!;
        private TextView projectStickerView = null!;
        private TextView replacementView = null!;

        public CsdrUserInfoHeaderView(Context context) : base(context) { }
        public CsdrUserInfoHeaderView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CsdrUserInfoHeaderView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public CsdrUserInfoHeaderView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected CsdrUserInfoHeaderView(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void Initialize()
        {
            base.Initialize();

            dragView = new View(Context);
            dragView.SetBackgroundResource(Resource.Drawable.drag);
            AddView(dragView);

            titleView = new TextView(Context);
            titleView.SetSingleLine();
            titleView.SetTextColor(Color.Black);
            titleView.SetTextSize(ComplexUnitType.Sp, 20f);
            titleView.SetTypeface(Font.Bold, default);
            AddView(titleView);

            var stickerPaddingHorizontal = GetDimensionInt(Resource.Dimension.list_user_status_padding_horizontal);
            var stickerPaddingVertical = GetDimensionInt(Resource.Dimension.list_user_status_padding_vertical);
            // Outlined sticker: the border uses the project back colour and the fill is
            // transparent.
            projectStickerView = new TextView(Context) {
                Background = CreateStickerBackground(GetColor(Resource.Color.member_status_project_back), Color.Transparent),
                Text = "Проект",
                TextAlignment = TextAlignment.Center,
            };
            projectStickerView.SetTextColor(GetColor(Resource.Color.status_project_text));
            projectStickerView.SetTextSize(ComplexUnitType.Sp, 12f);
            projectStickerView.SetTypeface(Font.Medium, 0);
            projectStickerView.SetPadding(stickerPaddingHorizontal, stickerPaddingVertical, stickerPaddingHorizontal, stickerPaddingVertical);
            AddView(projectStickerView);

            replacementView = new TextView(Context) {
                TextAlignment = TextAlignment.Center
            };
            replacementView.SetTextColor(GetColor(Resource.Color.task_info_header_subtitle_text));
            replacementView.SetSingleLine();
            replacementView.SetTextSize(ComplexUnitType.Sp, 16f);
            replacementView.SetTypeface(Font.Medium, default);
            AddView(replacementView);
        }

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int screenWidth = size.Width;
            int maxHeight = 0;

            int innerWidth = screenWidth - InnerOffsetHorizontal * 2;

            var projectViewSpacing = GetDimensionInt(Resource.Dimension.list_member_project_spacing);
            var dragTopOffset = GetDimensionInt(Resource.Dimension.bottom_sheet_drag_top_offset);
            // list_bottom_padding is used as the gap below the drag area and again after the last
            // line.
            var spacing = GetDimensionInt(Resource.Dimension.list_bottom_padding);

            // dragTopOffset is added both above and below the drag handle, giving it equal space
            // on each side.
            maxHeight += dragTopOffset;

            if (needLayout) {
                // The handle gets exact, dimension-based width and height in the measure pass and
                // is centred at (screenWidth − width) / 2.
                ViewUtil.Layout(dragView, (screenWidth - dragView.MeasuredWidth) / 2, maxHeight);
            } else {
                ViewUtil.Measure(dragView,
                    width: GetDimensionInt(Resource.Dimension.bottom_sheet_drag_width_margin),
                    height: GetDimensionInt(Resource.Dimension.bottom_sheet_drag_height_margin),
                    exactWidth: true, exactHeight: true
                );
            }
            maxHeight += dragView.MeasuredHeight + dragTopOffset;
            maxHeight += spacing;

            bool isProjectVisible = projectStickerView.IsVisible();

            if (needLayout) {
                // The title and sticker are centred as one group. With width 1080, title 400,
                // spacing 16 and sticker 120, the group is 536 wide, the title starts at x 272 and
                // the sticker at 688.
                int titleWidth = titleView.MeasuredWidth;
                if (isProjectVisible) {
                    titleWidth += projectViewSpacing + projectStickerView.MeasuredWidth;
                }

                int titleX = (screenWidth - titleWidth) / 2;
                ViewUtil.Layout(titleView, titleX, maxHeight);
                titleX += titleView.MeasuredWidth;

                if (isProjectVisible) {
                    titleX += projectViewSpacing;
                    // The sticker is vertically centred against the title's measured height.
                    ViewUtil.Layout(projectStickerView, titleX, maxHeight + (titleView.MeasuredHeight - projectStickerView.MeasuredHeight) / 2);
                }
            } else {
                // The sticker is measured even when hidden, but its width only reduces the title's
                // limit when it is visible.
                ViewUtil.Measure(projectStickerView);
                int titleMaxWidth = innerWidth;
                if (isProjectVisible) {
                    titleMaxWidth -= projectViewSpacing + projectStickerView.MeasuredWidth;
                }

                // The title is measured at its natural width first and re-measured at
                // titleMaxWidth only when too wide; being single-line, a long name stays on one
                // line.
                ViewUtil.Measure(titleView);
                if (titleView.MeasuredWidth > titleMaxWidth) {
                    ViewUtil.Measure(titleView, titleMaxWidth);
                }
            }

            maxHeight += titleView.MeasuredHeight;

            // The replacement line is measured at its natural width without a limit and centred
            // like the title.
            if (replacementView.IsVisible()) {
                if (needLayout) {
                    ViewUtil.Layout(replacementView, (screenWidth - replacementView.MeasuredWidth) / 2, maxHeight);
                } else {
                    ViewUtil.Measure(replacementView);
                }
                maxHeight += replacementView.MeasuredHeight;
            }

            maxHeight += spacing;

            return new Size(screenWidth, maxHeight);
        }

        public void SetData(Member member)
        {
            titleView.Text = member.User.ShortName;

            // The sticker shows only for project members; this changes the title's width limit and
            // the group's centring on the next measure.
            projectStickerView.SetVisibility(member.IsProject());

            // With no replacement user the line is cleared and hidden, so it adds no height.
            if (member.ReplacementUser is null) {
                replacementView.Text = null;
                replacementView.SetVisibility(false);
            } else {
                replacementView.Text = "И.О.: " + member.ReplacementUser.ShortName;
                replacementView.SetVisibility(true);
            }
        }

        /// <summary>
        /// Rounded, stroked background built from the shared user-status corner radius and stroke
        /// width, with the given border and fill colours.
        /// </summary>
        private Drawable CreateStickerBackground(Color borderColor, Color fillColor)
        {
            var cornerRadius = GetDimensionInt(Resource.Dimension.list_user_status_corner_radius);
            var borderThickness = GetDimensionInt(Resource.Dimension.list_user_status_stroke);
            var gradientDrawable = new GradientDrawable();
            gradientDrawable.SetColor((int)fillColor);
            gradientDrawable.SetCornerRadius(cornerRadius);
            gradientDrawable.SetStroke(borderThickness, borderColor);
            return gradientDrawable;
        }
    }
}
