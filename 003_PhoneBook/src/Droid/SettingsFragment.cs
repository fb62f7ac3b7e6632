/*
 * Builds the main settings list and keeps its rows current. OnCreate creates one item object per
 * row and keeps it in a field. The auto-sync row is created only when the phonebook is enabled,
 * and the notifications row only when push settings are on. GetSettingItems lays the rows out in
 * order for the adapter. OnResume, and the data manager's profile-updated event, recompute row
 * text and state from Settings, AdditionalAuthentication and dataManager, then pass each changed
 * item back to the adapter. Row clicks open sub-screens through MainActivity. The auto-sync row's
 * screen stores the new period and reschedules or cancels background sync.
 */
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;
using Utility.Helpers;
using Utility.Logger;
using static Android.Content.ClipData;
using String = Java.Lang.String;

namespace PhoneBook.Droid
{
	public class SettingsFragment : BaseSettingsFragment<SettingsAdapter>
	{
		/// <summary>
		/// The Update methods change these same objects and then hand them to Adapter.UpdateItem,
		/// so each field must stay the instance the adapter was built with.
		/// </summary>
		private TitleSettingItem titleSettingItem;
		private ProfileSettingItem profileSettingItem;
		private ButtonSettingItem textSizeSettingItem;
		/// <summary>
		/// Null when the phonebook is disabled. OnResume and GetSettingItems check for null, and
		/// SelectAutoSyncPeriod is reachable only through this item's own click handler.
		/// </summary>
		private SpinnerSettingItem autoSyncPeriodSettingItem;
		private SectionButtonSettingItem additionalAuthSettingItem;
		private SectionButtonSettingItem notificationsSettingItem;
		private ButtonSettingItem supportButtonSettingItem;
		private SectionButtonSettingItem cryptoSettingItem;
		private ButtonSettingItem logoutSettingItem;

		public static SettingsFragment NewInstance()
		{
			return new SettingsFragment();
		}

		public SettingsFragment()
		{
		}

		private MainActivity MainActivity => Activity as MainActivity;

		public override int StatusBarColorResId => AppBarColorResId;

		public override int AppBarColorResId => Resource.Color.background;

		public override bool IsTabBarVisible => true;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			titleSettingItem = new TitleSettingItem(GetText(Resource.String.sv_settings));
			profileSettingItem = new ProfileSettingItem()
			{
				Subscriber = GetProfile()
			};
			textSizeSettingItem = new ButtonSettingItem(GetDrawable(Resource.Drawable.ic_setting_TextSize), GetText(Resource.String.settings_app_text))
			{
				ClickHandler = SettingTextSize
			};
			// The feature flags are read only here. The set of rows is fixed for the life of this
			// fragment instance.
			if (dataManager.IsPhonebookEnabled)
			{
				autoSyncPeriodSettingItem = new SpinnerSettingItem(GetDrawable(Resource.Drawable.ic_setting_AutoSync), GetText(Resource.String.sv_auto_update), SyncValues.AutoSyncPeriodDict.Values.ToList(), GetAutoSyncPeriodSelectedItemIndex())
				{
					ClickHandler = SelectAutoSyncPeriod
				};
			}
			additionalAuthSettingItem = new SectionButtonSettingItem(GetDrawable(Resource.Drawable.ic_setting_PinCode), GetAdditionalAuthSettingItemTitle(), GetAdditionalAuthSettingItemDetailedText())
			{
				ClickHandler = ShowPinCodeSettings
			};
			if (FeaturesList.Features.PushSettings)
			{
				notificationsSettingItem = new SectionButtonSettingItem(GetDrawable(Resource.Drawable.ic_setting_NotificationSetting), GetText(Resource.String.sv_notifications_settings), string.Empty)
				{
					ClickHandler = ShowNotificationsSettings
				};
			}
			supportButtonSettingItem = new ButtonSettingItem(GetDrawable(Resource.Drawable.ic_setting_SupportContact), GetText(Resource.String.sv_support_message))
			{
				ClickHandler = SendEmailToSupport
			};
			cryptoSettingItem = new SectionButtonSettingItem(GetDrawable(Resource.Drawable.ic_setting_EDS), GetText(Resource.String.hi_eds), GetCryptoSettingItemDetailedText())
			{
				ClickHandler = ShowCryptoSettings
			};
			logoutSettingItem = new ButtonSettingItem(GetDrawable(Resource.Drawable.ic_setting_ExitApp), GetText(Resource.String.sv_checkout))
			{
				ClickHandler = MainActivity.Logout
			};
		}

		public override void OnResume()
		{
			base.OnResume();
			// The profile row is refreshed from current data right below. It is refreshed again
			// through DataManager_UserProfileDataUpdated if the data manager raises
			// UserProfileDataUpdated.
			dataManager.UpdateUserProfileDataIfNeeded();
			UpdateProfileSettingItem();
			if (autoSyncPeriodSettingItem != null)
			{
				UpdateAutoSyncPeriodSettingItem();
			}
			UpdateAdditionalAuthSettingItem();
			if (notificationsSettingItem != null)
			{
				UpdateNotificationsSettingItem();
			}
			UpdateCryptoSettingItem();
		}

		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();
			// Paired with the removal in UnsubscribeEvents. Without that removal, the data manager
			// would keep calling into this fragment after it stops listening.
			dataManager.UserProfileDataUpdated += DataManager_UserProfileDataUpdated;
		}

		protected override void UnsubscribeEvents()
		{
			dataManager.UserProfileDataUpdated -= DataManager_UserProfileDataUpdated;
			base.UnsubscribeEvents();
		}

		protected override SettingsAdapter CreateAdapter()
		{
			// ToList runs the iterator once, so the row order and the optional rows are fixed when
			// the adapter is created.
			var adapter = new SettingsAdapter(GetSettingItems().ToList());
			adapter.ProfileClicked += Adapter_ProfileClicked;
			return adapter;
		}

		private void UpdateProfileSettingItem()
		{
			profileSettingItem.Subscriber = GetProfile();
			Adapter.UpdateItem(profileSettingItem);
		}

		private void UpdateAutoSyncPeriodSettingItem()
		{
			autoSyncPeriodSettingItem.SelectedItemPosition = GetAutoSyncPeriodSelectedItemIndex();
			Adapter.UpdateItem(autoSyncPeriodSettingItem);
		}

		private void UpdateAdditionalAuthSettingItem()
		{
			additionalAuthSettingItem.Title = GetAdditionalAuthSettingItemTitle();
			additionalAuthSettingItem.DetailedText = GetAdditionalAuthSettingItemDetailedText();
			Adapter.UpdateItem(additionalAuthSettingItem);
		}

		private void UpdateNotificationsSettingItem()
		{
			// The alert dot stays visible until Settings records that the notification settings
			// banner was shown.
			bool shouldShowAlertIndicator = !Settings.Instance.NotificationSettingBannerShown;
			notificationsSettingItem.MakeAlertIndicatorVisible(shouldShowAlertIndicator);
			Adapter.UpdateItem(notificationsSettingItem);
		}

		private void UpdateCryptoSettingItem()
		{
			cryptoSettingItem.DetailedText = GetCryptoSettingItemDetailedText();
			Adapter.UpdateItem(cryptoSettingItem);
		}

		private IEnumerable<BaseSettingItem> GetSettingItems()
		{
			yield return titleSettingItem;
			yield return profileSettingItem;
			// GetSectionSeparatorItem is called separately for each of the two separators. With
			// both optional rows absent the list has 9 items, and with both present it has 11.
			yield return GetSectionSeparatorItem();
			if (autoSyncPeriodSettingItem != null)
			{
				yield return autoSyncPeriodSettingItem;
			}
			yield return textSizeSettingItem;
			yield return additionalAuthSettingItem;
			if (notificationsSettingItem != null)
			{
				yield return notificationsSettingItem;
			}
			yield return supportButtonSettingItem;
			yield return cryptoSettingItem;
			yield return GetSectionSeparatorItem();
			yield return logoutSettingItem;
		}

		private string GetAdditionalAuthSettingItemTitle()
		{
			// Only the wording depends on biometrics availability. The enabled state is shown by
			// the detailed text from GetAdditionalAuthSettingItemDetailedText.
			int titleResId = AdditionalAuthentication.Instance.IsBiometricsAvailable
				? Resource.String.sv_change_auth
				: Resource.String.sv_change_code;
			return GetText(titleResId);
		}

		private string GetAdditionalAuthSettingItemDetailedText()
		{
			int detailedTextResId = AdditionalAuthentication.Instance.IsEnabled
				? Resource.String.setting_status_checked
				: Resource.String.setting_status_unchecked;
			return GetText(detailedTextResId);
		}

		private string GetCryptoSettingItemDetailedText()
		{
			int detailedTextResId = Settings.Instance.Eds
				? Resource.String.setting_status_checked
				: Resource.String.setting_status_unchecked;
			return GetText(detailedTextResId);
		}

		/// <summary>
		/// First looks for the stored subscriber with the user's ServerId. If none is found, it
		/// builds a minimal one from the user data's Fio and ShortName. With no user data at all,
		/// it returns a subscriber whose Fio is a single space.
		/// </summary>
		private Subscriber GetProfile()
		{
			Subscriber result;
			var userData = dataManager.GetUserData();
			if (userData != null)
			{
				Subscriber subscriber = dataManager.GetSubscriber(userData.ServerId);
				if (subscriber == null)
				{
					subscriber = new Subscriber()
					{
						Fio = userData.Fio,
						ShortName = userData.ShortName
					};
				}
				result = subscriber;
			}
			else
			{
				result = new Subscriber()
				{
					Fio = " "
				};
			}
			return result;
		}

		private int GetAutoSyncPeriodSelectedItemIndex()
		{
			// Keys and Values of the same dictionary are enumerated in matching order, so this
			// index lines up with the values list given to the spinner item. For example, if the
			// stored period equals the third key, the result is 2 and the third value is shown. A
			// stored period not among the keys gives -1.
			return SyncValues.AutoSyncPeriodDict.Keys.ToList().IndexOf(Settings.Instance.AutoSyncPeriod);
		}

		private void SettingTextSize()
		{
			var fragment = new FontSizeSettingsFragment();
			MainActivity.ShowDialogFragment(fragment, "FontSizeSettingsFragment");
		}

		private void SelectAutoSyncPeriod()
		{
			SelectSettingValueFragment fragment = SelectSettingValueFragment.NewInstance(autoSyncPeriodSettingItem);
			fragment.Saved += (object sender, SpinnerSettingItem item) =>
			{
				Settings settings = Settings.Instance;
				// Reads the position from the field rather than from the event argument. This
				// works because NewInstance was given that same object and OnBackPressed writes
				// into it. ElementAt maps the position back to a key in the same enumeration
				// order.
				string autoSyncPeriod = SyncValues.AutoSyncPeriodDict.ElementAt(autoSyncPeriodSettingItem.SelectedItemPosition).Key;
				string previousAutoSyncPeriod = settings.AutoSyncPeriod;
				settings.AutoSyncPeriod = autoSyncPeriod;
				// Sync is rescheduled only when the stored period actually changed.
				if (previousAutoSyncPeriod != settings.AutoSyncPeriod)
				{
					TimeSpan autoSyncPeriodTimeSpan = settings.AutoSyncPeriodTimeSpan;
					// A positive period calls Schedule with 0.0 and the period truncated to whole
					// seconds, so 30 minutes becomes 1800. A zero or negative period cancels
					// scheduled sync.
					if (autoSyncPeriodTimeSpan.Ticks > 0L)
					{
						dataManager.Schedule(0.0, (int)autoSyncPeriodTimeSpan.TotalSeconds);
					}
					else
					{
						dataManager.Unschedule();
					}
				}
				// The row is redrawn even when the period did not change, so it always reflects
				// the item's current position.
				Adapter.UpdateItem(autoSyncPeriodSettingItem);
			};
			MainActivity.AddFragment(fragment, null);
		}

		private void SendEmailToSupport()
		{
			MailHelper.SendMail(MainActivity, FeaturesList.Features.SupportMailAddress, GetText(Resource.String.m_support_default_subject), MailHelper.GetMailTemplate(Activity));
		}

		private void ShowPinCodeSettings()
		{
			AdditionalAuthSettingsFragment fragment = AdditionalAuthSettingsFragment.NewInstance();
			MainActivity.AddFragment(fragment);
		}

		private void ShowNotificationsSettings()
		{
			var fragment = NotificationsSettingsFragment.NewInstance();
			MainActivity.AddFragment(fragment);
		}

		private void ShowCryptoSettings()
		{
			var fragment = CryptoSettingsFragment.NewInstance();
			MainActivity.AddFragment(fragment);
		}

		private Drawable GetDrawable(int resId)
		{
			return ContextCompat.GetDrawable(Context, resId);
		}

		private void DataManager_UserProfileDataUpdated(object sender, EventArgs e)
		{
			UpdateProfileSettingItem();
		}

		private void Adapter_ProfileClicked(object sender, SubscriberBase subscriber)
		{
			MainActivity.AddFragment(ProfileFragment.NewInstance(subscriber.ServerId), null);
		}
	}
}
