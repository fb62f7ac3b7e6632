/*
 * Placeholder row that shows an icon beside a single label, centered as a pair horizontally, with
 * 14dp above and below the text. MeasureAndLayout has two modes. With needLayout false it measures
 * both children; with needLayout true it places them from those measured sizes, so the measuring
 * call has to come first.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid;

public class ChooseItemEmptyView : BaseViewGroup
{
    private ImageView imageView;
    private TextView tv;

    public ChooseItemEmptyView(Context context) : base(context)
    {
    }

    public ChooseItemEmptyView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
    }

    public ChooseItemEmptyView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
    {
    }

    public ChooseItemEmptyView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
    {
    }

    protected ChooseItemEmptyView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }
    
    protected override void Initialize()
    {
        base.Initialize();

        imageView = new ImageView(Context);
        imageView.SetImageResource(Resource.Drawable.icSubject_120);
        AddView(imageView);

        tv = new TextView(Context)
        {
            Typeface = Font.Regular
        };
        tv.SetTextColor(GetColor(Resource.Color.labelPrimary60));
        tv.SetTextSize(ComplexUnitType.Dip, 16.0f);
        AddView(tv);
    }

    protected override Size MeasureAndLayout(Size size, bool needLayout) {
    int inOffsetV = (int) ViewUtil.DpToPx(14);
    int betweenPadding = (int) ViewUtil.DpToPx(8);

    int contentWidth = size.Width;
    int contentHeight = inOffsetV;

    if (needLayout) {
        // Centers image, gap and text as one block: width 360, image 24, gap 8 and text 200 give x
        // = (360 - 24 - 8 - 200) / 2 = 64.
        int x = (contentWidth - imageView.MeasuredWidth - betweenPadding - tv.MeasuredWidth) / 2;
        var textHeight = tv.Paint.GetFontMetrics().Bottom - tv.Paint.GetFontMetrics().Top;
        // Centers the image on the text's font-metric height rather than its measured height: a
        // text height of 20.4 and an image of 16 give Round(4.4) = 4, then 4 / 2 = 2 below the top
        // offset.
        ViewUtil.Layout(imageView, x, contentHeight + (int) Math.Round(textHeight - imageView.MeasuredHeight) / 2);
        x += imageView.MeasuredWidth + betweenPadding;
        ViewUtil.Layout(tv, x, contentHeight);
    } else {
        ViewUtil.Measure(imageView);
        ViewUtil.Measure(tv);

        // The label is narrowed only when it would not fit beside the image within the horizontal
        // insets.
        int labelW = contentWidth - InnerOffsetHorizontal * 2 - imageView.MeasuredWidth - betweenPadding;
        if (tv.MeasuredWidth > labelW) {
            ViewUtil.Measure(tv, labelW);
        }
    }
    contentHeight += tv.MeasuredHeight + inOffsetV;

    return new Size(contentWidth, contentHeight);
}

    public void SetTitle(string title) {
        tv.Text = title;
    }
    
}
