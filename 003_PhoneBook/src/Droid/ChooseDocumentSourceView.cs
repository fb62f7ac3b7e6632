/*
 * Builds a bottom-sheet style panel with a centered drag bar, a bold centered title, a separator
 * and two icon buttons stacked top to bottom, and exposes the buttons' clicks as the
 * UploadFromFilesClicked and ScanDocButtonClicked events. Initialize creates and adds the child
 * views once. MeasureAndLayout then walks them in that same vertical order, measuring them in one
 * mode and positioning them in the other. While placing children it also records the header
 * height, which ends below the title, and raises HeaderHeightChanged when that height moves. Only
 * the separator and upload button can be hidden, through UpdateBodyVisibility.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid;

public class ChooseDocumentSourceView : BaseViewGroup
{
    View dragView;
    TextView titleView;
    /// <summary>
    /// Starts false, so Initialize hides the separator and upload button; it changes only through
    /// UpdateBodyVisibility.
    /// </summary>
    bool isBodyVisible;
    View separator;
    Button uploadFromFilesButton;

    /// <summary>
    /// Scan
    /// </summary>
    Button scanDocButton;

    public ChooseDocumentSourceView(Context context) : base(context)
    {
    }

    public ChooseDocumentSourceView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
    }

    public ChooseDocumentSourceView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
    {
    }

    public ChooseDocumentSourceView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
    {
    }

    protected ChooseDocumentSourceView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    /// <summary>
    /// Distance from the view's top to just below the title, including ShadowOffset; set only on a
    /// layout pass.
    /// </summary>
    public int HeaderH { get; private set; }
    public int ShadowOffset { get; private set; }

    public event EventHandler HeaderHeightChanged;
    public event EventHandler UploadFromFilesClicked;
    public event EventHandler ScanDocButtonClicked;

    /// <summary>
    /// Builds a flat, left-aligned, multi-line button with its icon on the left and side and
    /// vertical insets taken from dimension resources.
    /// </summary>
    Button CreateButton(string title, int leftIconId)
    {
        var sideInset = GetDimensionInt(Resource.Dimension.settings_list_item_side_inset);
        var verticalInset = GetDimensionInt(Resource.Dimension.settings_list_item_vertical_inset);

        return new Button(Context)
        {
            Background = null,
            Elevation = 0,
            StateListAnimator = null,
            Text = title,
            TextAlignment = TextAlignment.TextStart,
            Ellipsize = TextUtils.TruncateAt.End,
            CompoundDrawablePadding = GetDimensionInt(Resource.Dimension.buttons_compound_drawable_padding)
        }
        .With(v =>
        {
            // Zeroing both the TextView and View minimums lets the button shrink to its text plus
            // padding instead of the default button size.
            v.SetMinWidth(0);
            v.SetMinimumWidth(0);
            v.SetMinHeight(0);
            v.SetMinimumHeight(0);
            v.SetSingleLine(false);
            v.SetIncludeFontPadding(false);
            v.SetPadding(sideInset, verticalInset, sideInset, verticalInset);
            v.SetAllCaps(false);
            v.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            v.SetTextSize(ComplexUnitType.Dip, 17);
            v.SetTextColor(GetColor(Resource.Color.gray900));

            v.SetCompoundDrawablesWithIntrinsicBounds(Context.GetDrawable(leftIconId), null, null, null);
        });
    }

    /// <summary>
    /// Touches only the separator and upload button, so the scan button stays visible in every
    /// state.
    /// </summary>
    void SetBodyVisibility(bool isVisible)
    {
        var viewsToUpdate = new[] { separator, uploadFromFilesButton };

        foreach (var view in viewsToUpdate)
            ViewUtil.SetVisibility(view, isVisible);
    }

    protected override void Initialize()
    {
        base.Initialize();

        // Used as extra top space before the drag bar, so content starts below the header shadow.
        ShadowOffset = GetDimensionInt(Resource.Dimension.header_shadow_elevation);

        dragView = new View(Context);
        dragView.SetBackgroundResource(Resource.Drawable.rounded_bar);
        AddView(dragView);

        titleView = new TextView(Context)
        {
            Text = "Создать проект документа"
        }
        .With(v =>
        {
            v.SetIncludeFontPadding(false);
            v.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            v.SetTextSize(ComplexUnitType.Sp, 20);
            v.SetTextColor(GetColor(Resource.Color.gray900));
        });
        AddView(titleView);

        separator = new View(Context)
            .With(v => v.SetBackgroundResource(Resource.Color.gray200));
        AddView(separator);

        uploadFromFilesButton = CreateButton("Загрузить из файлов", Resource.Drawable.ic_attachment)
            .With(v => v.Click += (s, e) => UploadFromFilesClicked?.Invoke(this, EventArgs.Empty));
        AddView(uploadFromFilesButton);

        scanDocButton = CreateButton("Отсканировать документ", Resource.Drawable.ic_scanner)
            .With(v => v.Click += (s, e) => ScanDocButtonClicked?.Invoke(this, EventArgs.Empty));
        AddView(scanDocButton);

        // Applies the stored visibility once the views exist; before this line the fields are
        // still null.
        SetBodyVisibility(isBodyVisible);
    }

    /// <summary>
    /// With needLayout false each child is measured; with true each is placed from its measured
    /// size, so a layout pass relies on a prior measuring pass. Both modes add up the same offsets,
    /// and the returned height ends with the same bottom inset used inside the buttons.
    /// </summary>
    protected override Size MeasureAndLayout(Size size, bool needLayout)
    {
        var width = size.Width;
        var verticalOffset = ShadowOffset;

        var verticalInset = GetDimensionInt(Resource.Dimension.bar_vertical_inset);
        verticalOffset += verticalInset;
        // Drag view
        {
            // Centers horizontally: a 1080 px width with a 120 px bar puts its left edge at 480.
            if (needLayout)
                ViewUtil.Layout(dragView, (width - dragView.MeasuredWidth) / 2, verticalOffset);
            else
                ViewUtil.Measure(dragView, GetDimensionInt(Resource.Dimension.bar_drag_width), GetDimensionInt(Resource.Dimension.bar_drag_height), true, true);

            verticalOffset += dragView.MeasuredHeight + verticalInset;
        }

        var titleTopOffset = GetDimensionInt(Resource.Dimension.category_add_card_margin_top);
        verticalOffset += titleTopOffset;
        // Title
        {
            if (needLayout)
                ViewUtil.Layout(titleView, (width - titleView.MeasuredWidth) / 2, verticalOffset);
            else
                ViewUtil.Measure(titleView);

            verticalOffset += titleView.MeasuredHeight + GetDimensionInt(Resource.Dimension.folder_card_create_title_bottom_space);
        }

        {
            // The header height is published only on a layout pass and only when it differs from
            // the stored value, so repeated layouts with the same sizes raise no event.
            var changed = HeaderH != verticalOffset;
            var height = verticalOffset;

            if (needLayout && changed)
            {
                HeaderH = height;
                HeaderHeightChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        var separatorHeight = GetDimensionInt(Resource.Dimension.popup_menu_separator_height);
        var separatorTopOffset = GetDimensionInt(Resource.Dimension.popup_menu_separator_vertical_space);
        // Separator
        {
            // The separator spans the full width and has a fixed height from resources; the gap
            // after it comes from the popup menu separator spacing.
            if (needLayout)
                ViewUtil.Layout(separator, 0, verticalOffset);
            else
                ViewUtil.Measure(separator, width, separatorHeight, true, true);

            verticalOffset += separator.MeasuredHeight + separatorTopOffset;
        }

        // Upload from files button
        if (needLayout)
            ViewUtil.Layout(uploadFromFilesButton, 0, verticalOffset);
        else
            ViewUtil.Measure(uploadFromFilesButton, width);

        // The offset still grows by the upload button's measured height when it is hidden.
        verticalOffset += uploadFromFilesButton.MeasuredHeight;

        // Scan doc button
        if (needLayout)
            ViewUtil.Layout(scanDocButton, 0, verticalOffset);
        else
            ViewUtil.Measure(scanDocButton, width);

        verticalOffset += scanDocButton.MeasuredHeight;

        verticalOffset += GetDimensionInt(Resource.Dimension.settings_list_item_vertical_inset);
        return new Size(width, verticalOffset);
    }

    /// <summary>
    /// Returns early when the state is unchanged; otherwise it stores the new value and applies it
    /// in one step.
    /// </summary>
    public void UpdateBodyVisibility(bool isVisible)
    {
        if (isBodyVisible == isVisible)
            return;

        SetBodyVisibility(isBodyVisible = isVisible);
    }
}
