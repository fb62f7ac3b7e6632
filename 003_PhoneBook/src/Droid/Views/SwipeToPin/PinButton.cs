/*
 * Renders the action revealed by swiping: an icon above a label, both switching between pin and
 * unpin states when IsPinned changes. Initialize sets the background color, a theme ripple as
 * foreground and the two children, then applies the current state once.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using PhoneBook.Droid.Extensions;

namespace PhoneBook.Droid.Views.SwipeToPin;

public class PinButton : BaseViewGroup
{
    private ImageView imageView;
    private TextView textView;

    public PinButton(Context context) : base(context) { }
    public PinButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    public PinButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    public PinButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
    protected PinButton(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

    private bool isPinned;
    public bool IsPinned
    {
        get => isPinned;
        set
        {
            isPinned = value;
            UpdateUI();
        }
    }

    private void UpdateUI()
    {
        var iconResId = IsPinned ? Resource.Drawable.ic_unpin : Resource.Drawable.ic_pin;
        imageView.SetImageResource(iconResId);

        // Like the icon, the label shows the opposite of the current state: unpin when pinned, pin
        // otherwise.
        textView.Text = IsPinned ? "Открепить" : "Закрепить";
    }

    protected override void Initialize()
    {
        base.Initialize();
        this.SetBackgroundColor(GetColor(Resource.Color.pin_button_background));

        var outValue = new TypedValue();
        // Resolves the theme's selectable item background so that taps show the platform's
        // standard press feedback over the content.
        Context.Theme.ResolveAttribute(Android.Resource.Attribute.SelectableItemBackground, outValue, true);
        this.Foreground = Context.GetDrawable(outValue.ResourceId);

        imageView = new(Context);
        AddView(imageView);
        textView = new(Context);
        textView.SetTypeface(Font.Medium, TypefaceStyle.Normal);
        textView.SetTextColor(GetColor(Resource.Color.pin_button_text));
        textView.SetTextSize(ComplexUnitType.Sp, 14);
        AddView(textView);

        UpdateUI();
    }
    protected override Size MeasureAndLayout(Size size, bool needLayout)
    {
        // The button always fills the size it is given; only the children are measured.
        var width = size.Width;
        var height = size.Height;
        if (needLayout)
        {
            var paddingY = DpToPxInt(4);
            // Icon, 4dp gap and text are centered as one block: with height 100, icon 24, gap 8
            // and text 20, the icon sits at y 24 and the text at 56.
            var y = (height - imageView.MeasuredHeight - paddingY - textView.MeasuredHeight) / 2;
            ViewUtil.Layout(imageView, (width - imageView.MeasuredWidth) / 2, y);
            y = imageView.Bottom + paddingY;
            ViewUtil.Layout(textView, (width - textView.MeasuredWidth) / 2, y);
        }
        else
        {
            ViewUtil.Measure(imageView);
            ViewUtil.Measure(textView);
        }
        return new(width, height);
    }
}
