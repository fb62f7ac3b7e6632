/*
 * A clickable text span that runs a delegate when tapped and draws without the usual link
 * underline.
 */
using Android.Text;
using Android.Text.Style;
using Android.Views;
using System;

namespace PhoneBook.Droid
{
    public class CustomClickableSpan : ClickableSpan
    {
        public CustomClickableSpan(Action clickHandler)
        {
            this.clickHandler = clickHandler;
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            // The base method is not called, so the link colour is not applied either and the text
            // keeps its own paint colour.
            ds.UnderlineText = false;
        }

        public override void OnClick(View widget)
        {
            clickHandler?.Invoke();
        }

        private readonly Action clickHandler;
    }
}
