/*
 * Settings row with an icon, a title and a switch bound to a SwitchSettingItem. Tapping either the
 * row or the switch writes the new state into the item. The file also holds a RecyclerView data
 * observer that turns OnChanged into a Changed event.
 */
using System;
using Android.Graphics.Drawables;
using Android.Widget;

using PhoneBook.Core;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Вью-холдер для настройки с переключателем.
    /// </summary>
    public class SettingsSwitchItemViewHolder : SettingsBaseItemViewHolder<SwitchSettingItem>
    {
        private readonly ImageView iconView;
        private readonly TextView titleTextView;
        private readonly Switch switchView;

        /// <summary>
        /// Conctructor
        /// </summary>
        public SettingsSwitchItemViewHolder(Android.Views.View itemView)
            : base(itemView)
        {
            ItemView.Click += (a, b) =>
            {
                if (Item != null)
                {
                    // A row tap flips the item's state and moves the switch to it. Changing the
                    // switch raises CheckedChange, so SetIsChecked receives the same value twice.
                    var newIsChecked = !Item.IsChecked;
                    switchView.Checked = newIsChecked;
                    Item.SetIsChecked(newIsChecked, true);
                }
            };

            iconView = itemView.FindViewById<ImageView>(Resource.Id.iconView);
            titleTextView = itemView.FindViewById<TextView>(Resource.Id.settings_switch_item_title);
            switchView = itemView.FindViewById<Switch>(Resource.Id.switchView);
            switchView.CheckedChange += SwitchView_CheckedChange;
        }

        protected override void OnSetData(SwitchSettingItem item)
        {
            iconView.SetImageDrawable(item.Icon);
            // The icon view is hidden when the item has no icon.
            ViewUtil.SetVisibility(iconView, item.Icon != null);
            titleTextView.Text = item.Title;
            // Removes any compound drawables left on the title by earlier use of this view.
            titleTextView.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, null, null);
            switchView.Checked = item.IsChecked;
        }

        private void SwitchView_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (Item != null)
                Item.SetIsChecked(e.IsChecked, true);
        }
    }

    /// <summary>
    /// Forwards only the whole-data OnChanged callback as a Changed event with empty arguments.
    /// </summary>
    internal class SimpleAdapterDataObserver : AndroidX.RecyclerView.Widget.RecyclerView.AdapterDataObserver
    {
        public override void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler Changed;
    }
}
