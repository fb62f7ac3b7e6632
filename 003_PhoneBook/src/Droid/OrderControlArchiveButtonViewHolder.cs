/*
 * Wraps the Button used as the archive row. Its single Click subscription, made in the
 * constructor, calls whichever action SetButtonClickHandler stored last, so rebinding swaps the
 * action without stacking subscriptions.
 */
using System;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    public class OrderControlArchiveButtonViewHolder : BaseViewHolder
    {
        private Action buttonClickHandler;

        public OrderControlArchiveButtonViewHolder(View itemView) : base(itemView)
        {
            ArchiveButton.Click += (a, b) =>
            {
                buttonClickHandler?.Invoke();
            };
        }

        private Button ArchiveButton => ItemView as Button;

        public void SetText(string text)
        {
            ArchiveButton.Text = text;
        }

        public void SetButtonClickHandler(Action buttonClickHandler)
        {
            this.buttonClickHandler = buttonClickHandler;
        }
    }
}
