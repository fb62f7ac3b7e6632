/*
 * Builds and drives the settings screen for the extra PIN-code lock. OnCreate assembles a fixed
 * list of setting rows, the inherited OnCreateView hands that list to a SettingsAdapter, and every
 * OnResume re-reads AdditionalAuthentication.Instance to show or hide rows. Button rows launch
 * PinCodeActivity to set, change or turn off the code. The spinner row opens
 * SelectSettingValueFragment to pick an auto-lock interval, and the switch writes the biometrics
 * flag straight back to AdditionalAuthentication.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    public class AdditionalAuthSettingsFragment : BaseSettingsFragment<SettingsAdapter>
    {
        /// <summary>
        /// Every row in display order. The same list instance is given to the adapter, so Update
        /// only flips IsVisible on these items and then notifies the adapter.
        /// </summary>
        private List<BaseSettingItem>? items;

        private GapSettingItem? firstSectionTopGap;

        private ButtonSettingItem? onSettingItem;

        private ButtonSettingItem? offSettingItem;

        private SeparatorSettingItem? changeSettingItemTopSeparator;

        private ButtonSettingItem? changeSettingItem;

        private GapSettingItem? secondSectionTopGap;

        private SpinnerSettingItem? autoLockSettingItem;

        private SeparatorSettingItem? biometrySettingItemTopSeparator;

        private SwitchSettingItem? biometrySettingItem;

        private GapSettingItem? bottomGap;

        private AdditionalAuthentication AdditionalAuth
        {
            get
            {
                return AdditionalAuthentication.Instance;
            }
        }

        private BaseFragmentActivity? FragmentActivity
        {
            get
            {
                return Activity as BaseFragmentActivity;
            }
        }

        public static AdditionalAuthSettingsFragment NewInstance( )
        {
            return new AdditionalAuthSettingsFragment();
        }

        public override int IconResId
        {
            get
            {
                return Resource.Drawable.ic_CryptographicKey;
            }
        }

        public override string Title
        {
            get
            {
                return GetText(Resource.String.Settings_AdditionalAuth_Title);
            }
        }

        /// <summary>
        /// Runs before OnCreateView in the fragment lifecycle, so items is already populated when
        /// CreateAdapter reads it.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            firstSectionTopGap = GetGapItem();
            onSettingItem = new ButtonSettingItem(null, GetText(Resource.String.Settings_AdditionalAuth_Button_Enable))
            {
                TextColorResId = Resource.Color.primaryColor,
				ClickHandler = EnablePinCode,
            };
            offSettingItem = new ButtonSettingItem(null, GetText(Resource.String.Settings_AdditionalAuth_Button_Disable))
            {
                TextColorResId = Resource.Color.primaryColor,
				ClickHandler = DisablePinCode,
            };
            changeSettingItemTopSeparator = GetSeparatorItem();
            changeSettingItem = new ButtonSettingItem(null, GetText(Resource.String.Settings_AdditionalAuth_Button_ChangeCode))
            {
                TextColorResId = Resource.Color.primaryColor,
				ClickHandler = ChangePinCode,
            };
            secondSectionTopGap = GetGapItem();
            // The row offers the dictionary's values as choices. The starting index is the
            // position of the current interval among the keys. It is -1 when that interval is not
            // a key, and SelectedText then falls back to TextForNonExistentElement.
            autoLockSettingItem = new SpinnerSettingItem(
                null,
                GetText(Resource.String.Settings_AdditionalAuth_AutoLock_Caption),
                AutoLockIntervalValues.AutoLockIntervalDict.Values.ToList(),
                GetAutoLockIntervalDictSelectedItemIndex())
            {
				TextForNonExistentElement = "Неизвестное значение",
				ClickHandler = SelectAutoLockInterval,
			};
            biometrySettingItemTopSeparator = GetSeparatorItem();
            biometrySettingItem = new SwitchSettingItem(null, GetText(Resource.String.Settings_AdditionalAuth_Biometrics_Caption), AdditionalAuth.IsBiometricsEnabled);
            // Raised only for changes the user makes. Update resyncs the switch with raiseEvent
            // false, so a refresh does not write back through this handler.
            biometrySettingItem.IsCheckedChange += (s, isChecked) =>
            {
                AdditionalAuth.IsBiometricsEnabled = isChecked;
            };
            bottomGap = GetGapItem();
            items = new List<BaseSettingItem>
            {
				firstSectionTopGap,
				onSettingItem,
				offSettingItem,
                changeSettingItemTopSeparator,
                changeSettingItem,
				secondSectionTopGap,
				autoLockSettingItem,
				biometrySettingItemTopSeparator,
				biometrySettingItem,
				bottomGap,
			};
        }

        /// <summary>
        /// Refreshing on every resume picks up changes made in PinCodeActivity, which is started as
        /// a separate activity and returns here.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            Update();
        }

        protected override SettingsAdapter CreateAdapter( )
        {
            return new SettingsAdapter(items);
        }

        /// <summary>
        /// Shows every row, then hides the ones that do not apply. With the code disabled, only the
        /// two outer gaps and the enable button stay. With it enabled, the enable button is hidden
        /// and the disable button and the separator above the change button follow
        /// CodeCanBeDisabled. The biometrics separator and switch are hidden when biometrics are
        /// unavailable.
        /// </summary>
        private void Update()
        {
            var isAdditionalAuthEnabled = AdditionalAuth.IsEnabled;
            // raiseEvent false keeps this sync from invoking IsCheckedChange and assigning the
            // same value back to AdditionalAuth.
            biometrySettingItem.SetIsChecked(AdditionalAuth.IsBiometricsEnabled, false);

            // Resetting first lets rows hidden by an earlier call reappear after the state
            // changes.
            foreach (var item in items)
            {
                item.IsVisible = true;
            }
            if (isAdditionalAuthEnabled)
            {
                onSettingItem.IsVisible = false;
                offSettingItem.IsVisible = changeSettingItemTopSeparator.IsVisible = FeaturesList.Features.Security.CodeCanBeDisabled;
                if (!AdditionalAuth.IsBiometricsAvailable)
                {
                  biometrySettingItemTopSeparator.IsVisible = biometrySettingItem.IsVisible = false;
                }
            }
            else
            {
                offSettingItem.IsVisible = changeSettingItemTopSeparator.IsVisible = changeSettingItem.IsVisible = secondSectionTopGap.IsVisible = autoLockSettingItem.IsVisible = biometrySettingItemTopSeparator.IsVisible = biometrySettingItem.IsVisible = false;
            }

            // Adapter is created in OnCreateView, which runs before OnResume, so it exists by the
            // time Update is reached.
            Adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Maps the stored AutoLockInterval to a list position, returning -1 when the interval is
        /// not a key. This and the Values list given to the spinner rely on Keys and Values
        /// enumerating in matching order.
        /// </summary>
        private int GetAutoLockIntervalDictSelectedItemIndex()
        {
            return AutoLockIntervalValues.AutoLockIntervalDict.Keys.ToList().IndexOf(AdditionalAuth.AutoLockInterval);
        }

        private void EnablePinCode()
        {
            SettingPinCode();
        }

        /// <summary>
        /// Does not turn the code off itself. The confirmed alert opens PinCodeActivity with the
        /// turn-off intent, and Update shows the new state on resume. Cancelling does nothing.
        /// </summary>
        private void DisablePinCode()
        {
            FragmentActivity.Alert(
                Resource.String.Settings_AdditionalAuth_Alert_DisableCode_Title,
                Resource.String.Settings_AdditionalAuth_Alert_DisableCode_Text,
                Resource.String.Common_Delete,
                Resource.String.Common_Cancel,
                () =>
                {
                    var intent = PinCodeActivity.GetPinCodeOffIntent(Context);
                    Activity.StartActivity(intent);
                },
                null,
                cancelable: true);
        }

        private void ChangePinCode()
        {
            SettingPinCode();
        }

        /// <summary>
        /// Enabling and changing the code share this path, and both open PinCodeActivity with the
        /// same setting intent.
        /// </summary>
        private void SettingPinCode()
        {
            var intent = PinCodeActivity.GetPinCodeSettingIntent(Context, false, null);
            Activity.StartActivity(intent);
        }

        private void SelectAutoLockInterval()
        {
            var fr = SelectSettingValueFragment.NewInstance(autoLockSettingItem);
            fr.Saved += (a, b) =>
            {
                // Turns the chosen position back into a dictionary key by position, the reverse of
                // GetAutoLockIntervalDictSelectedItemIndex. It then stores the key and redraws
                // only this row.
                var key = AutoLockIntervalValues.AutoLockIntervalDict.ElementAt(autoLockSettingItem.SelectedItemPosition).Key;
                AdditionalAuth.SetAutoLockInterval(key);
                Adapter.UpdateItem(autoLockSettingItem);
            };
            FragmentActivity.AddFragment(fr);
        }
    }
}
