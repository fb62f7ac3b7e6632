/*
 * Builds a rounded orange notice card with an alert icon and a single-line title on the first row,
 * a wrapping message below it, and an optional red action button at the bottom. Initialize creates
 * and styles the four children once. MeasureAndLayout stacks them vertically inside a fixed inner
 * padding and returns the card's height for the given width. Callers fill the card through
 * SetTitle, SetMessage and ShowButton or HideButton, and hear taps through ButtonClick.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Utility;

namespace PhoneBook.Droid
{
    public class BannerView : BaseViewGroup
    {
        /// <summary>
        /// Raised with this view as sender and empty args when the inner button is clicked; the
        /// button starts hidden, so this can only fire after ShowButton.
        /// </summary>
        public event EventHandler ButtonClick;
        private ImageView imageView;
        private TextView titleView;
        private TextView messageView;
        private Button button;

        public BannerView(Context context) : base(context)
        {
        }

        public BannerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public BannerView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public BannerView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected BannerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Rounded solid fill for the whole card; the same helper styles the button below with
            // a smaller corner radius.
            Background = CreateBg(fillColor: GetColor(Resource.Color.g_text_orange_bg), cornerRadius: ViewUtil.DpToPxInt(16));

            imageView = new ImageView(Context);
            imageView.SetImageResource(Resource.Drawable.nav_alert);
            AddView(imageView);

            titleView = new TextView(Context);
            titleView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            titleView.SetTextSize(ComplexUnitType.Sp, 17);
            titleView.SetTextColor(GetColor(Resource.Color.g_text_orange));
            titleView.SetSingleLine();
            AddView(titleView);

            messageView = new TextView(Context);
            messageView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            messageView.SetTextSize(ComplexUnitType.Sp, 15);
            messageView.SetTextColor(GetColor(Resource.Color.g_text_orange));
            AddView(messageView);

            button = new Button(Context);
            button.Background = CreateBg(GetColor(Resource.Color.red), ViewUtil.DpToPxInt(10));
            button.TextAlignment = TextAlignment.Gravity;
            // Zeroing both kinds of minimum size lets the button shrink to its text plus the 16/12
            // dp padding instead of the platform's default minimum button size.
            button.SetMinWidth(0);
            button.SetMinimumWidth(0);
            button.SetMinHeight(0);
            button.SetMinimumHeight(0);
            button.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            button.SetTextSize(ComplexUnitType.Sp, 15);
            button.SetTextColor(GetColor(Resource.Color.t_btn_red));
            button.SetAllCaps(false);
            button.SetPadding(ViewUtil.DpToPxInt(16), ViewUtil.DpToPxInt(12), ViewUtil.DpToPxInt(16), ViewUtil.DpToPxInt(12));
            // Starts hidden, which also keeps the button out of measuring and out of the card's
            // height until ShowButton is called.
            ViewUtil.SetVisibility(button, false);
            button.Click += Button_Click;
            AddView(button);
        }

        /// <summary>
        /// Measures the children when needLayout is false and positions them when it is true, so
        /// the layout pass relies on sizes taken in an earlier measuring pass. The title's width is
        /// the full width minus both paddings, the icon width and the gap; the message and button
        /// get the full inner width.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int padding = ViewUtil.DpToPxInt(12);
            int space = ViewUtil.DpToPxInt(8);

            int width = size.Width;
            int height = padding;

            if (!needLayout)
            {
                ViewUtil.Measure(imageView);
                ViewUtil.Measure(titleView, width - padding * 2 - imageView.MeasuredWidth - space);
                ViewUtil.Measure(messageView, width - padding * 2);

                if (ViewUtil.IsVisible(button))
                    ViewUtil.Measure(button, width - padding * 2);
            }

            // Title

            int titleHeight = Math.Max(imageView.MeasuredHeight, titleView.MeasuredHeight);

            // Icon and title are each centred vertically in a row as tall as the taller of the
            // two: for example, an icon 48 px high and a title 40 px high give a 48 px row, with
            // the title placed (48 - 40) / 2 = 4 px below the row's top.
            if (needLayout)
            {
                int x = padding;
                ViewUtil.Layout(imageView, x, height + (titleHeight - imageView.MeasuredHeight) / 2);
                x += imageView.MeasuredWidth + space;
                ViewUtil.Layout(titleView, x, height + (titleHeight - titleView.MeasuredHeight) / 2);
            }

            // A 5 dp gap separates the title row from the message.
            height += titleHeight + ViewUtil.DpToPxInt(5);

            // Message

            if (needLayout)
            {
                ViewUtil.Layout(messageView, padding, height);
            }

            height += messageView.MeasuredHeight;

            // Button

            if (ViewUtil.IsVisible(button))
            {
                // Adds a 16 dp gap above the button; when the button is hidden nothing is added,
                // so the card ends right after the message plus the bottom padding.
                height += ViewUtil.DpToPxInt(16);
                ViewUtil.Layout(button, padding, height);
                height += button.MeasuredHeight;
            }

            height += padding;

            return new Size(width, height);
        }

        public void SetTitle(string title) => titleView.Text = title;

        public void SetMessage(string message) => messageView.Text = message;

        public void ShowButton(string title)
        {
            button.Text = title;

            ViewUtil.SetVisibility(button, true);
        }

        public void HideButton()
        {
            button.Text = string.Empty;

            ViewUtil.SetVisibility(button, false);
        }

        /// <summary>
        /// Returns a plain GradientDrawable with one solid colour and the same corner radius, in
        /// pixels, on every corner.
        /// </summary>
        private Drawable CreateBg(Color fillColor, int cornerRadius)
        {
            GradientDrawable drawable = new GradientDrawable();
            drawable.SetColor(fillColor);
            drawable.SetCornerRadius(cornerRadius);
            return drawable;
        }

        private void Button_Click(object sender, EventArgs e)
        {
            ButtonClick?.Invoke(this, EventArgs.Empty);
        }
    }

}
