/*
 * Row view that shows either a group header (number and title) or one Member. A member row has a
 * number column, the name with an optional child arrow and project sticker, and a right-aligned
 * date, sign mark, internal mark and status icon. Below that come optional lines for a replacement
 * user, a decision comment and decision files. ConfigureAsGroupHeader and ConfigureAsItem fill in
 * text, colors and visibility. MeasureAndLayout reads only visibility and measured sizes, first in
 * a measuring pass and then in a layout pass that depends on those sizes.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Utility;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid;

public class CsdrUserView : BaseViewGroup
{
    private TextView numberView;
    private ImageView forwardIconView;
    private TextView fioView;
    private TextView projectStickerView;
    private ImageView iconView;
    private TextView dateView;
    private TextView signMarkView;
    private TextView isInternalMarkTextView;
    private TextView replacementView;
    private TextView commentView;
    private TextView fileView;

    /// <summary>
    /// Set by ConfigureAsItem and cleared by ConfigureAsGroupHeader, so callers can tell which
    /// member the row currently shows.
    /// </summary>
    public Member? Member { get; private set; }

    /// <summary>
    /// Read from resources on every access rather than cached.
    /// </summary>
    private int SignMarkViewPaddingHor => GetDimensionInt(Resource.Dimension.csdrSignMarkPaddingHor);
    private int SignMarkViewPaddingVert => GetDimensionInt(Resource.Dimension.csdrSignMarkPaddingVert);

    public CsdrUserView(Context context) : base(context)
    {
    }

    public CsdrUserView(Context context, IAttributeSet? attrs) : base(context, attrs)
    {
    }

    public CsdrUserView(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
    {
    }

    public CsdrUserView(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
    {
    }

    protected CsdrUserView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    /// <summary>
    /// Shared styling for both mark badges; each caller sets its own text and background
    /// afterwards.
    /// </summary>
    private TextView CreateMarkTextView()
    {
        var textView = new TextView(Context);
        textView.SetTypeface(MonoFont.Semibold, TypefaceStyle.Normal);
        textView.SetTextSize(ComplexUnitType.Dip, 11.5f);
        textView.SetPadding(SignMarkViewPaddingHor, SignMarkViewPaddingVert, SignMarkViewPaddingHor, SignMarkViewPaddingVert);
        textView.SetTextColor(GetColor(Resource.Color.backgroundPrimary));
        return textView;
    }

    /// <summary>
    /// Builds a new rounded badge on each call. The stroke uses the resource color as is, and the
    /// fill uses the same color id passed with 0.3, so both marks share one shape with different
    /// colors.
    /// </summary>
    private Drawable MarkViewBackground(int colorId)
    {
        var cornerRadius = GetDimensionInt(Resource.Dimension.standardCornerRadiuHalf);
        var strokeWidth = GetDimensionInt(Resource.Dimension.standardElementSizeDivider);
        var strokeColor = GetColor(colorId);
        var fillColor = GetColor(colorId, 0.3f);
        var background = new GradientDrawable();
        background.SetColor((int) fillColor);
        background.SetCornerRadius(cornerRadius);
        background.SetStroke(strokeWidth, strokeColor);

        return background;
    }

    protected override void Initialize()
    {
        base.Initialize();

        numberView = new TextView(Context);
        numberView.SetIncludeFontPadding(false);
        numberView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
        numberView.SetTextColor(GetColor(Resource.Color.labelPrimary));
        numberView.SetTextSize(ComplexUnitType.Dip, 15);
        numberView.SetSingleLine();
        AddView(numberView);

        forwardIconView = new ImageView(Context);
        forwardIconView.SetImageResource(Resource.Drawable.new_ic_table_tree_node_child_72);
        AddView(forwardIconView);

        // Typeface and size are set by each Configure method, since header and item rows use
        // different fonts.
        fioView = new TextView(Context);
        fioView.SetIncludeFontPadding(false);
        fioView.SetTextColor(GetColor(Resource.Color.textInput));
        AddView(fioView);

        var padding = GetDimensionInt(Resource.Dimension.csdrProjectStickerPaddingHor);
        var paddingVert = GetDimensionInt(Resource.Dimension.csdrProjectStickerPaddingVert);
        // Outlined sticker: a transparent fill with a divider-width stroke around a fixed label.
        var background = new GradientDrawable();
        background.SetColor((int) Color.Transparent);
        background.SetCornerRadius(GetDimensionInt(Resource.Dimension.standardCornerRadiuHalf));
        background.SetStroke(GetDimensionInt(Resource.Dimension.standardElementSizeDivider), GetColor(Resource.Color.iconButtonPrimarySoft));
        projectStickerView = new TextView(Context)
        {
                Background = background,
                Text = "Проект",
                TextAlignment = TextAlignment.Center
        };
        projectStickerView.SetTextColor(GetColor(Resource.Color.backgroundPrimary));
        projectStickerView.SetTextSize(ComplexUnitType.Dip, 12);
        projectStickerView.SetTypeface(Font.Medium, TypefaceStyle.Normal);
        projectStickerView.SetPadding(padding, paddingVert, padding, paddingVert);
        AddView(projectStickerView);

        replacementView = new TextView(Context);
        replacementView.SetTextColor(GetColor(Resource.Color.accentPrimary));
        replacementView.SetSingleLine();
        replacementView.SetTextSize(ComplexUnitType.Dip, 13);
        replacementView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
        AddView(replacementView);

        iconView = new ImageView(Context);
        AddView(iconView);

        dateView = new TextView(Context);
        dateView.SetIncludeFontPadding(false);
        dateView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
        dateView.SetTextSize(ComplexUnitType.Dip, 14);
        dateView.SetSingleLine();
        AddView(dateView);

        signMarkView = CreateMarkTextView();
        AddView(signMarkView);

        // Text is fixed at creation; later only its visibility changes, following
        // member.IsInternal.
        isInternalMarkTextView = CreateMarkTextView();
        isInternalMarkTextView.Text = "ВС";
        isInternalMarkTextView.Background = MarkViewBackground(Resource.Color.labelTechPersonal);
        AddView(isInternalMarkTextView);

        // Ellipsized at the end and capped at three lines, so a long comment cannot stretch the
        // row past that.
        commentView = new TextView(Context) { Ellipsize = TextUtils.TruncateAt.End };
        commentView.SetIncludeFontPadding(false);
        commentView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
        commentView.SetTextColor(GetColor(Resource.Color.labelPrimary60));
        commentView.SetTextSize(ComplexUnitType.Dip, 15);
        commentView.SetSingleLine(false);
        commentView.SetMaxLines(3);
        AddView(commentView);

        // Middle truncation keeps both ends of a long single-line file name visible. The draft
        // icon, tinted to the text color, sits at the text's left.
        fileView = new TextView(Context) { CompoundDrawablePadding = GetDimensionInt(Resource.Dimension.csdrUserFileIconPadding), Ellipsize = TextUtils.TruncateAt.Middle };
        fileView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
        fileView.SetTextSize(ComplexUnitType.Dip, 14);
        fileView.SetTextColor(GetColor(Resource.Color.backgroundPrimary));

        var coloredDrawable = ViewUtil.GetColoredDrawable(Resource.Drawable.ic_24_draft, GetColor(Resource.Color.backgroundPrimary));
        fileView.SetCompoundDrawablesWithIntrinsicBounds(coloredDrawable, null, null, null);
        fileView.SetSingleLine();
        AddView(fileView);
    }

    protected override Size MeasureAndLayout(Size size, bool needLayout)
    {
        var tagViewOffset = GetDimensionInt(Resource.Dimension.csdrUserTagOffset);
        var forwardOffset = GetDimensionInt(Resource.Dimension.csdrUserForwardIconOffset);
        var outerPaddingVert = GetDimensionInt(Resource.Dimension.csdrUserPaddingVertical);

        var contentWidth = size.Width;
        var y = outerPaddingVert;

        var forwardContentOffset = GetDimensionInt(Resource.Dimension.csdrUserForwardContentOffset);

        // Measuring pass: everything on the first row except the name is measured at natural size,
        // and the name then gets whatever width remains.
        if (!needLayout)
        {
            ViewUtil.Measure(numberView);
            // Starts from the row width minus both insets and the fixed number column.
            // numberView's own width is not subtracted, because the name always begins
            // forwardContentOffset from the left inset.
            var availableWidth = contentWidth - InnerOffsetHorizontal * 2 - forwardContentOffset;
            if (ViewUtil.IsVisible(forwardIconView))
            {
                ViewUtil.Measure(forwardIconView);
                availableWidth -= forwardOffset;
                availableWidth -= forwardIconView.MeasuredWidth;
            }

            if (ViewUtil.IsVisible(projectStickerView))
            {
                ViewUtil.Measure(projectStickerView);
                availableWidth -= tagViewOffset;
                availableWidth -= projectStickerView.MeasuredWidth;
            }

            if (ViewUtil.IsVisible(dateView))
            {
                ViewUtil.Measure(dateView);
                availableWidth -= tagViewOffset;
                availableWidth -= dateView.MeasuredWidth;
            }

            if (ViewUtil.IsVisible(signMarkView))
            {
                ViewUtil.Measure(signMarkView);
                availableWidth -= tagViewOffset;
                availableWidth -= signMarkView.MeasuredWidth;
            }

            if (ViewUtil.IsVisible(isInternalMarkTextView))
            {
                ViewUtil.Measure(isInternalMarkTextView);
                availableWidth -= tagViewOffset + isInternalMarkTextView.MeasuredWidth;
            }

            if (ViewUtil.IsVisible(iconView))
            {
                ViewUtil.Measure(iconView);
                availableWidth -= tagViewOffset;
                availableWidth -= iconView.MeasuredWidth;
            }

            ViewUtil.Measure(fioView);
            // Width 400, insets 16, number column 40, a visible 80px date and a 24px icon with 8px
            // tag offsets leave 400 - 32 - 40 - 88 - 32 = 208 for the name. Only a wider name is
            // re-measured to that width.
            if (fioView.MeasuredWidth > availableWidth)
            {
                ViewUtil.Measure(fioView, availableWidth);
            }
        }

        // Only the number and the name decide the first row's height; every other first-row view
        // is centered on it, in both passes.
        var firstRowHeight = Math.Max(numberView.MeasuredHeight, fioView.MeasuredHeight);

        if (needLayout)
        {
            // The left cluster runs left to right: the number, then the optional forward icon,
            // name and project sticker, starting at the number column's right edge.
            var x = InnerOffsetHorizontal;
            ViewUtil.Layout(numberView, x, y + (firstRowHeight - numberView.MeasuredHeight) / 2);
            x += forwardContentOffset;
            if (ViewUtil.IsVisible(forwardIconView))
            {
                ViewUtil.Layout(forwardIconView, x, y + (firstRowHeight - forwardIconView.MeasuredHeight) / 2);
                x += forwardIconView.MeasuredWidth + forwardOffset;
            }

            ViewUtil.Layout(fioView, x, y + (firstRowHeight - fioView.MeasuredHeight) / 2);
            x += fioView.MeasuredWidth;

            if (ViewUtil.IsVisible(projectStickerView))
            {
                x += tagViewOffset;
                ViewUtil.Layout(projectStickerView, x, y + (firstRowHeight - projectStickerView.MeasuredHeight) / 2);
                x += projectStickerView.MeasuredWidth;
            }

            // The right cluster is laid out right to left from the right inset, so the status icon
            // sits at the edge and the date ends up leftmost in the group.
            x = contentWidth - InnerOffsetHorizontal;
            if (ViewUtil.IsVisible(iconView))
            {
                x -= iconView.MeasuredWidth;
                ViewUtil.Layout(iconView, x, y + (firstRowHeight - iconView.MeasuredHeight) / 2);
                x -= tagViewOffset;
            }

            if (ViewUtil.IsVisible(isInternalMarkTextView))
            {
                x -= isInternalMarkTextView.MeasuredWidth;
                ViewUtil.Layout(isInternalMarkTextView, x, y + (firstRowHeight - isInternalMarkTextView.MeasuredHeight) / 2);
                x -= tagViewOffset;
            }

            if (ViewUtil.IsVisible(signMarkView))
            {
                x -= signMarkView.MeasuredWidth;
                ViewUtil.Layout(signMarkView, x, y + (firstRowHeight - signMarkView.MeasuredHeight) / 2);
                x -= tagViewOffset;
            }

            if (ViewUtil.IsVisible(dateView))
            {
                x -= dateView.MeasuredWidth;
                ViewUtil.Layout(dateView, x, y + (firstRowHeight - dateView.MeasuredHeight) / 2);
                x -= tagViewOffset;
            }
        }

        y += firstRowHeight;

        if (ViewUtil.IsVisible(replacementView))
        {
            y += GetDimensionInt(Resource.Dimension.csdrUserReplacementTopOffset);
            var x = InnerOffsetHorizontal + forwardContentOffset;
            // Reserves the status icon's measured width plus one tag offset on the right, so the
            // lower lines stay clear of the icon column.
            var rightOffset = InnerOffsetHorizontal + iconView.MeasuredWidth + tagViewOffset;

            if (needLayout)
            {
                ViewUtil.Layout(replacementView, x, y);
            }
            else
            {
                // Width runs from the name column to the reserved right edge.
                ViewUtil.Measure(replacementView, contentWidth - x - rightOffset, int.MaxValue);
            }

            y += replacementView.MeasuredHeight;
        }

        // Read once, so the bottom padding chosen below matches the blocks laid out above.
        var commentVisible = ViewUtil.IsVisible(commentView);
        var fileVisible = ViewUtil.IsVisible(fileView);

        if (commentVisible)
        {
            y += GetDimensionInt(Resource.Dimension.standardMarginHalf);
            var x = InnerOffsetHorizontal + forwardContentOffset;
            var rightOffset = InnerOffsetHorizontal + iconView.MeasuredWidth + tagViewOffset;

            if (needLayout)
            {
                ViewUtil.Layout(commentView, x, y);
            }
            else
            {
                ViewUtil.Measure(commentView, contentWidth - x - rightOffset, int.MaxValue);
            }

            y += commentView.MeasuredHeight;
        }

        if (fileVisible)
        {
            y += GetDimensionInt(Resource.Dimension.standardMarginHalf);
            var x = InnerOffsetHorizontal + forwardContentOffset;
            var rightOffset = InnerOffsetHorizontal + iconView.MeasuredWidth + tagViewOffset;

            if (needLayout)
            {
                ViewUtil.Layout(fileView, x, y);
            }
            else
            {
                ViewUtil.Measure(fileView, contentWidth - x - rightOffset, int.MaxValue);
            }

            y += fileView.MeasuredHeight;
        }

        // Rows with a comment or file line end with standardMarginHalfOffset; otherwise the bottom
        // matches the top padding, outerPaddingVert.
        if (commentVisible || fileVisible)
        {
            y += GetDimensionInt(Resource.Dimension.standardMarginHalfOffset);
        }
        else
        {
            y += outerPaddingVert;
        }

        return new Size(contentWidth, y);
    }

    /// <summary>
    /// Clears and hides every item-specific view, text and background, so nothing set by an earlier
    /// ConfigureAsItem on this instance remains. Only the number and title are shown, in regular
    /// 15dip type at full opacity.
    /// </summary>
    public void ConfigureAsGroupHeader(string number, string title)
    {
        Member = null;
        Alpha = 1.0f;
        ViewUtil.SetVisibility(forwardIconView, false);
        numberView.Text = number;
        fioView.Text = title;
        fioView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
        fioView.SetTextSize(ComplexUnitType.Dip, 15.0f);
        ViewUtil.SetVisibility(projectStickerView, false);
        iconView.SetImageBitmap(null);
        ViewUtil.SetVisibility(iconView, false);
        dateView.Text = null;
        ViewUtil.SetVisibility(dateView, false);
        replacementView.Text = null;
        ViewUtil.SetVisibility(replacementView, false);
        commentView.Text = null;
        ViewUtil.SetVisibility(commentView, false);
        fileView.Text = null;
        ViewUtil.SetVisibility(fileView, false);
        signMarkView.Text = null;
        signMarkView.Background = null;
        ViewUtil.SetVisibility(signMarkView, false);
        ViewUtil.SetVisibility(isInternalMarkTextView, false);
    }

    public void ConfigureAsItem(string number, Member member, bool shortContent = false, bool isFioBold = true, bool isChild = false)
{
    Member = member;
    // Excluded members and child rows are drawn at 0.6 opacity; the forward arrow appears only for
    // child rows.
    var isExcluded = member.Status == CsdrMemberStatus.Excluded;
    Alpha = isExcluded || isChild ? 0.6f : 1.0f;
    numberView.Text = number;
    ViewUtil.SetVisibility(forwardIconView, isChild);
    var fio = member.User.Name;

    // Excluded members get a strikethrough over the whole name, from 0 to fio.Length.
    if (isExcluded)
    {
        var s = new SpannableString(fio);
        s.SetSpan(new StrikethroughSpan(), 0, fio.Length, SpanTypes.ExclusiveExclusive);
        fioView.TextFormatted = s;
    }
    else
    {
        fioView.Text = fio;
    }

    // Bold names use 17dip and regular ones 15dip.
    var typeface = isFioBold ? Font.Bold : Font.Regular;
    fioView.SetTypeface(typeface, TypefaceStyle.Normal);
    fioView.SetTextSize(ComplexUnitType.Dip, isFioBold ? 17 : 15);
    ViewUtil.SetVisibility(projectStickerView, member.IsProject());
    // A null icon id clears the image as well as hiding the view, so an icon from an earlier
    // configuration does not remain.
    var statusIcon = PhoneBook.Droid.Utility.CsdrHelper.GetStatusIcon(member);

    if (statusIcon != null)
    {
        iconView.SetImageResource(statusIcon.Value);
        ViewUtil.SetVisibility(iconView, true);
    }
    else
    {
        iconView.SetImageBitmap(null);
        ViewUtil.SetVisibility(iconView, false);
    }

    // The date is always shown for items; deadlineRed comes out of the same call and affects only
    // the color below.
    dateView.Text = member.CsdrDeadlineToString(out bool deadlineRed);
    ViewUtil.SetVisibility(dateView, true);

            // Color rules: status None or AwaitingAcceptanceForWork always uses alertNotAttending.
            // Otherwise, with a DecisionDate, a red deadline uses alertAttended at 0.6 alpha and a
            // non-red one alertNotAttending. Without a DecisionDate, red gives alertAttended and
            // non-red gives alertNA.
            if (member.Status == CsdrMemberStatus.None || member.Status == CsdrMemberStatus.AwaitingAcceptanceForWork)
            {
                dateView.SetTextColor(GetColor(Resource.Color.alertNotAttending));
            }
            else if (member.DecisionDate != null)
            {
                var color = deadlineRed ? GetColor(Resource.Color.alertAttended).WithAlpha(0.6f) : GetColor(Resource.Color.alertNotAttending);
                dateView.SetTextColor(color);
            }
            else
            {
                dateView.SetTextColor(GetColor(deadlineRed ? Resource.Color.alertAttended : Resource.Color.alertNA));
            }

            if (member.ReplacementUser == null) {
                replacementView.Text = null;
                ViewUtil.SetVisibility(replacementView, false);
            }
            else {
                // Shows the replacement user's ShortName after a fixed prefix; with no replacement
                // the line is cleared and hidden.
                replacementView.Text = "И.О.: " + member.ReplacementUser.ShortName;
                ViewUtil.SetVisibility(replacementView, true);
            }

            // shortContent drops the comment, and a null or empty comment also hides the view.
            commentView.Text = shortContent ? null : member.DecisionComment;
            ViewUtil.SetVisibility(commentView, !string.IsNullOrEmpty(commentView.Text));
            // The null-conditional Any() treats a null file list like an empty one; shortContent
            // hides the file line as well.
            if (!shortContent && member.DecisionFiles?.Any() == true)
            {
                var count = member.DecisionFiles.Count;
                // Three files show as "3" followed by the form GetWordForm picks for 3 from the
                // three given; exactly one file shows its own Name.
                if (count > 1)
                {
                    var d = global::Utility.StringUtils.GetWordForm(count, "файл", "файла", "файлов");
                    fileView.Text = $"{count} {d}";
                }
                else
                {
                    fileView.Text = member.DecisionFiles[0].Name;
                }

                ViewUtil.SetVisibility(fileView, true);
            }
            else
            {
                fileView.Text = null;
                ViewUtil.SetVisibility(fileView, false);
            }

            ViewUtil.SetVisibility(isInternalMarkTextView, member.IsInternal);

            // Only the two requirements below show a badge, each with its own text and color. Any
            // other value clears the text and background and hides the mark.
            switch (member.DecisionRequirement)
            {
                case CsdrDecisionRequirementEnum.OwnSignature:
                    //Own signature
                    signMarkView.Text = "СП";
                    signMarkView.Background = MarkViewBackground(Resource.Color.labelStatusAgreement);
                    ViewUtil.SetVisibility(signMarkView, true);
                   break;

                case CsdrDecisionRequirementEnum.DigitalSignature:
                    //Digital signature
                    signMarkView.Text = "ЭП";
                    signMarkView.Background = MarkViewBackground(Resource.Color.labelTechStage);
                    ViewUtil.SetVisibility(signMarkView, true);
                    break;

                default:
                    signMarkView.Text = null;
                    signMarkView.Background = null;
                    ViewUtil.SetVisibility(signMarkView, false);
                    break;
            }
        }
}
