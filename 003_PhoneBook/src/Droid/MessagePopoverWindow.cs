using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// A focusable popup that shows one text message inside the communication_status_popup layout.
    /// The window background is transparent, so only the inflated card is seen. After construction,
    /// callers can change the text, text colour, card background and text padding.
    /// </summary>
    public class MessagePopoverWindow : PopupWindow
    {
        public MessagePopoverWindow(Context context) : base(context)
        {
            this.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
            // Focusable lets the popup take input focus, including key events such as Back.
            Focusable = true;

            ContentView = LayoutInflater.From(context).Inflate(Resource.Layout.communication_status_popup, null);
            // The text view is looked up once here; all message, colour and padding setters act on
            // it.
            textView = ContentView.FindViewById<TextView>(Resource.Id.communication_status_popup_text);
        }


        public void SetMessage(string message)
        {
            textView.Text = message;
        }

        public void SetTextColor(Color color)
        {
            textView.SetTextColor(color);
        }
        /// <summary>
        /// Has an effect only when the root of the inflated layout is a CardView; for any other
        /// root the call does nothing.
        /// </summary>
        public void SetBgColor(Color color)
        {
            (ContentView as CardView)?.SetCardBackgroundColor((int)color);
        }

        /// <summary>
        /// The one- and two-argument padding overloads pass their values to ViewUtil. The
        /// four-argument overload sets each side directly on the text view.
        /// </summary>
        public void SetPadding(int padding)
        {
            ViewUtil.SetPadding(textView, padding);
        }

        public void SetPadding(int paddingHor, int paddingVer)
        {
            ViewUtil.SetPadding(textView, paddingHor, paddingVer);
        }

        public void SetPadding(int paddingLeft, int paddingTop, int paddingRight, int paddingBottom)
        {
            textView.SetPadding(paddingLeft, paddingTop, paddingRight, paddingBottom);
        }

        private readonly TextView textView;
    }
}
