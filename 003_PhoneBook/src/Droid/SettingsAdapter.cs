using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
	/// <summary>
	/// Settings list adapter: shows the visible items in their order, a switch row for switch items
	/// and a titled row for the rest; tapping a row runs its item's click handler.
	/// </summary>
	public class SettingsAdapter : RecyclerView.Adapter
	{
		private readonly List<BaseSettingItem> items;

		public SettingsAdapter(List<BaseSettingItem> items)
		{
			this.items = items;
		}

		public event EventHandler<SubscriberBase> ProfileClicked;

		private List<BaseSettingItem> VisibleItems => items.Where(x => x.IsVisible).ToList();

		public override int ItemCount => VisibleItems.Count;

		public override int GetItemViewType(int position) => (int)VisibleItems[position].Type;

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var inflater = LayoutInflater.From(parent.Context);
			if (viewType == (int)SettingItemType.Switch)
			{
				return new SettingsSwitchItemViewHolder(inflater.Inflate(Resource.Layout.item_setting_switch, parent, false));
			}
			var holder = new SettingsTitledItemViewHolder(inflater.Inflate(Resource.Layout.item_setting, parent, false));
			holder.ItemView.Click += (s, e) => OnItemClick(holder.Item);
			return holder;
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var item = VisibleItems[position];
			if (holder is SettingsSwitchItemViewHolder switchHolder)
				switchHolder.SetData((SwitchSettingItem)item);
			else
				((SettingsTitledItemViewHolder)holder).SetData(item);
		}

		/// <summary>
		/// Shows the item again at its place in the list.
		/// </summary>
		public void UpdateItem(BaseSettingItem item)
		{
			int position = VisibleItems.IndexOf(item);
			if (position != -1)
				NotifyItemChanged(position);
		}

		private void OnItemClick(BaseSettingItem item)
		{
			switch (item)
			{
				case ProfileSettingItem profile when profile.Subscriber != null:
					ProfileClicked?.Invoke(this, profile.Subscriber);
					break;
				case ButtonSettingItem button:
					button.ClickHandler?.Invoke();
					break;
				case SectionButtonSettingItem sectionButton:
					sectionButton.ClickHandler?.Invoke();
					break;
				case SpinnerSettingItem spinner:
					spinner.ClickHandler?.Invoke();
					break;
			}
		}
	}

	/// <summary>
	/// A settings row that shows the item's icon and title (the user's name for the profile) and,
	/// for a spinner or a section button, its value text, with the section button's alert dot; a
	/// selected radio row is shown selected. The certificate row tells whether the certificate is
	/// installed and is shown disabled while signing is off.
	/// </summary>
	public class SettingsTitledItemViewHolder : SettingsBaseItemViewHolder<BaseSettingItem>
	{
		private readonly ImageView iconView;
		private readonly TextView titleTextView;
		private readonly TextView detailTextView;
		private readonly View alertIndicatorView;

		public SettingsTitledItemViewHolder(View itemView)
			: base(itemView)
		{
			iconView = itemView.FindViewById<ImageView>(Resource.Id.iconView);
			titleTextView = itemView.FindViewById<TextView>(Resource.Id.titleTextView);
			detailTextView = itemView.FindViewById<TextView>(Resource.Id.detailTextView);
			alertIndicatorView = itemView.FindViewById(Resource.Id.alertIndicatorView);
		}

		protected override void OnSetData(BaseSettingItem item)
		{
			var icon = (item as BaseTitledSettingItemWithIcon)?.Icon;
			iconView.SetImageDrawable(icon);
			ViewUtil.SetVisibility(iconView, icon != null);
			titleTextView.Text = item is ProfileSettingItem profile ? profile.Subscriber?.Fio : (item as BaseTitledSettingItem)?.Title;
			ItemView.Selected = (item as RadioSettingItem)?.IsSelected == true;
			detailTextView.Text = item switch
			{
				SpinnerSettingItem spinner => spinner.SelectedText,
				SectionButtonSettingItem sectionButton => sectionButton.DetailedText,
				MultilineSettingItem multiline => multiline.DetailedText,
				CertSettingItem cert => cert.State is CertSettingItem.CertState.HasCert_Enabled or CertSettingItem.CertState.HasCert_Disabled
					? "Установлен" : "Не установлен",
				_ => null,
			};
			var disabled = (item as CertSettingItem)?.State is CertSettingItem.CertState.HasCert_Disabled or CertSettingItem.CertState.NoCert_Disabled;
			ItemView.Enabled = titleTextView.Enabled = detailTextView.Enabled = !disabled;
			ViewUtil.SetVisibility(alertIndicatorView, (item as SectionButtonSettingItem)?.NeedToShowAlertIndicator == true);
		}
	}
}
