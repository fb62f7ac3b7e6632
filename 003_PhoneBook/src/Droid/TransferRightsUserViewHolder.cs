/*
 * Shows one TransferRightsUser as a list row: the constructor finds the three text views, tints
 * the icon and wires the row click, and SetData fills the views and remembers the user. The click
 * handler passes on whichever user SetData last stored.
 */
using System;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Color = Android.Graphics.Color;
using PhoneBook.Core.BusinessLayer.Model;

namespace PhoneBook.Droid
{
    public class TransferRightsUserViewHolder : BaseViewHolder
    {
        readonly TextView surnameTextView;
        readonly TextView nameAndPatronymicTextView;
        readonly TextView counterTextView;

        TransferRightsUser transferRightsUser;

        public TransferRightsUserViewHolder(View itemView, Action<TransferRightsUser> clickAction) : base(itemView)
        {
            surnameTextView = ItemView.FindViewById<TextView>(Resource.Id.surname_text_view);
            nameAndPatronymicTextView = ItemView.FindViewById<TextView>(Resource.Id.name_and_patronymic_text_view);
            counterTextView = ItemView.FindViewById<TextView>(Resource.Id.counter);
            ItemView.FindViewById<ImageView>(Resource.Id.icon).SetColorFilter(GetColor(Resource.Color.main_color));

            // The lambda reads the field when the click happens, so a reused holder reports the
            // user from its latest SetData call.
            ItemView.Click += (a, b) => clickAction?.Invoke(transferRightsUser);
        }

        public void SetData(TransferRightsUser user)
        {
            transferRightsUser = user;

            var fio = user.User.FullName;
            // ShortName is the fallback surname; when FullName is empty it stays the shown surname
            // and the second line is left empty.
            string surname = user.User.ShortName;
            string nameAndLastname = string.Empty;
            if (!string.IsNullOrEmpty(fio))
                UserHelper.ParseFio(fio, out nameAndLastname, out surname, out _);

            surnameTextView.Text = surname;
            nameAndPatronymicTextView.Text = nameAndLastname;
            // An empty name line is hidden rather than shown blank.
            ViewUtil.SetVisibility(nameAndPatronymicTextView, !string.IsNullOrEmpty(nameAndLastname));

            // A zero total gives empty text, which the next line turns into a hidden counter, so
            // only non-zero counts are shown.
            counterTextView.Text = user.Counters.All != 0 ? user.Counters.All.ToString() : string.Empty;
            ViewUtil.SetVisibility(counterTextView, !string.IsNullOrEmpty(counterTextView.Text));
        }
    }
}
