/*
 * Selectable row with a title, an optional secondary text below it, a radio-style icon at the
 * right edge and an optional bottom separator. MeasureAndLayout runs in two passes. The measuring
 * pass sizes the children against the width left beside the icon, and the layout pass places them
 * from those measured sizes, so measuring must come first. The title and text steps are virtual
 * and advance a shared y by reference, which keeps both passes at the same height.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid;
public class ChooseItemView : BaseViewGroup
{
    protected TextView TitleView { get; private set; }
    protected TextView TextView { get; private set; }
    protected ImageView ImageView { get; private set; }
    protected View Separator { get; private set; }

    public ChooseItemView(Context context) : base(context)
    {
    }

    public ChooseItemView(Context context, IAttributeSet? attrs) : base(context, attrs)
    {
    }

    public ChooseItemView(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
    {
    }

    public ChooseItemView(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
    {
    }

    protected ChooseItemView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    protected override void Initialize()
    {
        base.Initialize();

        TitleView = new TextView(Context)
        {
                Typeface = Font.Regular
        };
        TitleView.SetTextSize(ComplexUnitType.Dip, 17);
        TitleView.SetTextColor(GetColor(Resource.Color.textPrimary));

        AddView(TitleView);

        TextView = new TextView(Context)
        {
                Typeface = Font.Regular
        };
        TextView.SetTextSize(ComplexUnitType.Dip, 14);
        TextView.SetTextColor(GetColor(Resource.Color.textPrimary));

        AddView(TextView);

        ImageView = new ImageView(Context);
        AddView(ImageView);

        Separator = new View(Context);
        Separator.SetBackgroundColor(GetColor(Resource.Color.black6));
        AddView(Separator);

        // Gives the icon an unchecked image at creation, so it has a size to measure before any
        // outside SetSelected call.
        SetSelected(false);
    }

    protected override Size MeasureAndLayout(Size size, bool needLayout)
    {
        var xyOffset = (int) ViewUtil.DpToPx(12);

        var contentWidth = size.Width;
        var contentHeight = xyOffset;

        if (needLayout)
        {
            // The icon is pinned to the right inner edge, 12dp from the top, level with the
            // title's top.
            ViewUtil.Layout(ImageView, contentWidth - InnerOffsetHorizontal - ImageView.MeasuredWidth, contentHeight);
        }
        else
        {
            ViewUtil.Measure(ImageView);
        }

        // Width left for title and text: width 360, InnerOffsetHorizontal 16, an 8px gap and a
        // 24px icon give 360 - 32 - 8 - 24 = 296.
        var labelW = contentWidth - InnerOffsetHorizontal * 2 - (int) ViewUtil.DpToPx(8) - ImageView.MeasuredWidth;

        MeasureAndLayoutTitle(labelW, ref contentHeight, needLayout);

        // The 2dp gap and the text's height count only while the text view is visible.
        if (TextView.IsVisible())
        {
            contentHeight += (int) ViewUtil.DpToPx(2);
            MeasureAndLayoutText(labelW, ref contentHeight, needLayout);
        }

        contentHeight += xyOffset;

        if (Separator.IsVisible())
        {
            if (needLayout)
            {
                // The separator's top is the final height minus its own height, so it sits inside
                // the 12dp bottom padding instead of adding to the row height.
                ViewUtil.Layout(Separator, InnerOffsetHorizontal, contentHeight - Separator.MeasuredHeight);
            }
            else
            {
                // Sized directly rather than measured, spanning the width between both horizontal
                // insets.
                ViewUtil.SetMeasuredSize(Separator, contentWidth - InnerOffsetHorizontal * 2, GetDimensionInt(Resource.Dimension.separatorMigrateLib));
            }
        }

        return new Size(contentWidth, contentHeight);
    }

    public void SetTitle(string title)
    {
        TitleView.Text = title;
    }

    public void SetTitle(ISpannable title)
    {
        TitleView.TextFormatted = title;
    }

    public void SetText(string text)
    {
        TextView.Text = text;
    }

    public void SetText(ISpannable text)
    {
        TextView.TextFormatted = text;
    }

    public void SetTextVisibility(bool visible)
    {
        ViewUtil.SetVisibility(TextView, visible);
    }

    public void SetSelected(bool selected)
    {
        var iconRes = selected ? Resource.Drawable.ic_radio_checked : Resource.Drawable.ic_radio_unchecked;
        ImageView.SetImageResource(iconRes);
    }

    public void SetDisabled(bool disabled)
    {
        // The separator keeps full opacity; only the labels and the icon dim to 0.4.
        TitleView.Alpha = TextView.Alpha = ImageView.Alpha = disabled ? 0.4f : 1.0f;
    }

    public void SetSeparatorVisibility(bool visible)
    {
        ViewUtil.SetVisibility(Separator, visible);
    }

    /// <summary>
    /// Overrides must add the height they use to y in both passes, or the layout pass would place
    /// later children at a different offset than was measured.
    /// </summary>
    protected virtual void MeasureAndLayoutTitle(int labelW, ref int y, bool needLayout)
    {
        if (needLayout)
        {
            ViewUtil.Layout(TitleView, InnerOffsetHorizontal, y);
        }
        else
        {
            ViewUtil.Measure(TitleView, labelW);
        }

        y += TitleView.MeasuredHeight;
    }

    protected virtual void MeasureAndLayoutText(int labelW, ref int y, bool needLayout)
    {
        if (needLayout)
        {
            ViewUtil.Layout(TextView, InnerOffsetHorizontal, y);
        }
        else
        {
            ViewUtil.Measure(TextView, labelW);
        }

        y += TextView.MeasuredHeight;
    }
}
