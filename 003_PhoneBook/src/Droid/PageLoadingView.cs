/*
 * Shows a full-width loading placeholder for a page: an indeterminate spinner tinted with the red
 * colour, and a single-line centred label with the page number below it. The view takes the width
 * from its parent and sets its own height to 80% of the screen height. OnLayout centres the
 * spinner vertically and places the label just below it.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid;

public class PageLoadingView : ViewGroup
{
    private ProgressBar progressBar;
    private TextView textView;

    public PageLoadingView(Context context) : base(context) => Init();
    public PageLoadingView(Context context, IAttributeSet attrs) : base(context, attrs) => Init();
    public PageLoadingView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) => Init();
    public PageLoadingView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) => Init();
    public PageLoadingView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) => Init();

    private void Init()
    {
        SetBackgroundResource(Resource.Color.color_background);

        progressBar = new ProgressBar(Context)
        {
            Indeterminate = true,
            IndeterminateTintList = ViewUtil.GetColorStateList(Resource.Color.color_red),
            IndeterminateTintMode = PorterDuff.Mode.SrcAtop
        };
        AddView(progressBar);
        
        textView = new TextView(Context)
        {
            TextAlignment = TextAlignment.Center
        };
        textView.SetSingleLine(true);
        textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
        textView.SetTextSize(ComplexUnitType.Sp, 14);
        textView.SetTextColor(ViewUtil.GetColorStateList(Resource.Color.color_secondary));
        AddView(textView);
    }

    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        var width = GetDefaultSize(0, widthMeasureSpec);
        // The height ignores the parent's height spec. For example, a 2000px-tall display gives
        // 1600px.
        var height = (int)(Context.Resources.DisplayMetrics.HeightPixels * 0.8f);

        ViewUtil.Measure(progressBar, width, height, true, false);
        ViewUtil.Measure(textView, width, height, true, false);
        SetMeasuredDimension(width, height);
    }
    
    protected override void OnLayout(bool changed, int l, int t, int r, int b)
    {
        // The spinner is centred vertically within the laid-out height. The label sits 10 times
        // the display density (truncated to an int) below it, so a density of 3 gives 30px.
        var y = (b - t - progressBar.MeasuredHeight) / 2;
        ViewUtil.Layout(progressBar, 0, y);
        y += progressBar.MeasuredHeight;
        y += 10 * (int)Resources.DisplayMetrics.Density;
        ViewUtil.Layout(textView, 0, y);
    }

    public void SetAnimating(bool animating)
    {
        // Invisible rather than Gone, so the spinner keeps its space and the label does not move
        // when animation stops.
        progressBar.Visibility = animating ? ViewStates.Visible : ViewStates.Invisible;
    }

    public void SetPageNumber(int number)
    {
        // Replaces the label text with a page-number string built from the given number.
        textView.Text = $"стр. {number}";
    }
}
