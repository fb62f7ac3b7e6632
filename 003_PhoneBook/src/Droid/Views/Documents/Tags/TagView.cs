/*
 * Draws one document tag as a rounded chip: the tag's name on one line, truncated with an
 * ellipsis, followed by a tag icon whose tap raises Delete. SetData fills the text, background and
 * colors from the tag, and the Enabled property shows or hides the icon. MeasureAndLayout serves
 * both passes, sizing the children when needLayout is false and placing them when it is true, so
 * the layout pass relies on sizes from the preceding measure pass.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Droid.Extensions;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid.Views.Documents.Tags;

public class TagView : BaseViewGroup
{
    private TextView textView;
    private ImageView iconView;

    public event EventHandler Delete;

    public TagView(Context context) : base(context) { }
    public TagView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    public TagView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    public TagView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
    protected TagView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

    public override bool Enabled
    {
        get => base.Enabled;
        set
        {
            base.Enabled = value;
            // Disabling hides the icon, which also removes it from the width and height that
            // MeasureAndLayout computes.
            iconView.SetVisibility(value);
        }
    }

    protected override void Initialize()
    {
        base.Initialize();
        this.SetPaddingHorizontal(ViewUtil.DpToPxInt(6));
        this.SetPaddingVertical(ViewUtil.DpToPxInt(4));

        textView = new(Context) { Ellipsize = TextUtils.TruncateAt.End };
        textView.SetSingleLine();
        textView.SetTypeface(Font.Medium, TypefaceStyle.Normal);
        textView.SetTextSize(ComplexUnitType.Sp, 14);
        textView.SetIncludeFontPadding(false);
        AddView(textView);

        iconView = new(Context);
        iconView.SetPadding(0);
        iconView.Click += (_, _) => Delete?.Invoke(this, EventArgs.Empty);
        AddView(iconView);
    }

    protected override Size MeasureAndLayout(Size size, bool needLayout)
    {
        var marginX = ViewUtil.DpToPxInt(4);
        var isIconVisible = iconView.IsVisible();

        if (!needLayout)
        {
            if (isIconVisible)
                iconView.Measure();
            textView.Measure();

            var width = size.Width - PaddingLeft - PaddingRight;
            if (isIconVisible)
                width -= marginX + iconView.MeasuredWidth;

            // Shrinks the text only when it does not fit: with 200px offered, 12px padding on each
            // side, an 8px gap and a 40px icon, text wider than 128px is remeasured at 128px and
            // ellipsized.
            if (textView.MeasuredWidth > width)
                textView.Measure(width);
        }

        // Height is the taller of text and icon, and each child is centered vertically within it.
        var height = textView.MeasuredHeight;

        if (iconView.IsVisible())
            height = Math.Max(height, iconView.MeasuredHeight);

        var x = PaddingLeft;
        var y = PaddingTop;

        if (needLayout)
            textView.Layout(x, y + (height - textView.MeasuredHeight) / 2);
        x += textView.MeasuredWidth;
        if (isIconVisible)
        {
            x += marginX;
            if (needLayout)
                iconView.Layout(x, y + (height - iconView.MeasuredHeight) / 2);
            x += iconView.MeasuredWidth;
        }

        x += PaddingRight;
        y += height + PaddingBottom;

        // Returns the content size plus padding, not the offered size, so the chip wraps its
        // content.
        return new(x, y);
    }

    public void SetData(Core.DocumentTag tag)
    {
        textView.Text = tag.Name;
        // Both colors are strings parsed by Color.ParseColor; the text and the icon share the
        // foreground color.
        Background = Color.ParseColor(tag.BackgroundColor).GetRoundedBgDrawable(DpToPxInt(4));
        var color = Color.ParseColor(tag.Color);
        textView.SetTextColor(color);
        iconView.SetImageDrawable(ViewUtil.GetColoredDrawable(Resource.Drawable.ic_tag, color));
    }

    public void SetSingleLine(bool singleLine) => textView.SetSingleLine(singleLine);
}
