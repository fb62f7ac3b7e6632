/*
 * Implements ISettings on Android. Each property is backed by one SharedPreferences key through
 * the BaseSettings helpers, so every read goes to the store and every write is applied
 * immediately. A single instance is created lazily through Instance, and the private constructor
 * prevents any other instance. Two values are derived rather than stored: AutoSyncPeriodTimeSpan
 * parses the stored period string, and FontScale turns the stored integer correction into a
 * text-size multiplier.
 */
using System;
using Android.Runtime;
using PhoneBook.Core;
using System.Collections.Generic;

namespace PhoneBook.Droid
{
	public class Settings : BaseSettings, ISettings
	{
		/// <summary>
		/// Each unit of FontSizeCorrection changes the scale by 3.5 percent of normal size.
		/// </summary>
		private const float FontCorrectionFactor = 0.035f;
		/// <summary>
		/// Saved values are looked up by these strings, not by the constant names, and some strings
		/// differ from their names; changing a string leaves values saved under the old one
		/// unreachable.
		/// </summary>
		private const string AutoSyncPeriodKey = "AutoSyncPeriodKey";
		private const string FontSizeCorrectionKey = "FontSizeCorrection";
		private const string LastSelectedTabKey = "LastSelectedTab";
		private const string EdsKey = "Eds";
		private const string AuthCryptoContainerAliasKey = "AuthCryptoContainerAlias";
		private const string SignCryptoContainerAliasKey = "CryptoContainerAlias";
		private const string ConnectionTypeKey = "ConnectionType";
		private const string IgnoreSslErrorsKey = "IgnoreSslErrors";
		private const string ContentSwitchModeKey = "ContentSwitchMode";
		private const string TextScaleKey = "TextScale";
		private const string NeedToDeletePushServiceTokenKey = "NeedToDeleteFirebaseToken";
		private const string NotificationSettingBannerShownKey = "NotificationSettingBannerShown";
		private const string TextTooltipDocIdsKey = "TextTooltipDocIds";
		private const string TextModeAnimationDocIdsKey = "TextModeAnimationDocIds";
		private const string UserVisitedCryptoOTAImportPageKey = "UserVisitedCryptoOTAImportPage";
		private static Settings settings;

		/// <summary>
		/// Created on first access and kept for the rest of the process.
		/// </summary>
		public static Settings Instance
		{
			get
			{
				if (settings == null)
				{
					settings = new Settings();
				}

				return settings;
			}
		}

		private Settings()
		{

		}

		public string AutoSyncPeriod 
		{ 
			// Falls back to SyncValues.AutoSyncPeriodDefaultValue when nothing has been stored
			// yet.
			get => GetString(AutoSyncPeriodKey, SyncValues.AutoSyncPeriodDefaultValue); 
			set => SetString(AutoSyncPeriodKey, value); 
		}

		public TimeSpan AutoSyncPeriodTimeSpan
		{
			get
			{
				// Only strings of the form sync_H_M are recognised. For example, "sync_2_30" gives
				// 2 hours 30 minutes; any other shape gives a zero span.
				var valueParts = AutoSyncPeriod.Split('_');

				if (valueParts.Length == 3 &&
					valueParts[0] == "sync")
				{
					// A part that fails to parse leaves its value at 0, so "sync_x_15" yields 15
					// minutes.
					int.TryParse(valueParts[1], out var hours);
					int.TryParse(valueParts[2], out var minutes);
					return new TimeSpan(hours, minutes, 0);
				}

				return new TimeSpan(0);
			}
		}

		public int FontSizeCorrection
		{
			get => GetInt(FontSizeCorrectionKey);
			set => SetInt(FontSizeCorrectionKey, value);
		}

		/// <summary>
		/// Not stored; it is recomputed from FontSizeCorrection on every read.
		/// </summary>
		public float FontScale
		{
			get => GetFontScaleForCorrection(FontSizeCorrection);
		}

		public int LastSelectedTab
		{
			get => GetInt(LastSelectedTabKey);
			set => SetInt(LastSelectedTabKey, value);
		}

		public bool Eds
		{
			get => GetBool(EdsKey);
			set => SetBool(EdsKey, value);
		}

		public string AuthCryptoContainerAlias
		{
			get => GetString(AuthCryptoContainerAliasKey);
			set => SetString(AuthCryptoContainerAliasKey, value);
		}

		public string SignCryptoContainerAlias
		{
			get => GetString(SignCryptoContainerAliasKey);
			set => SetString(SignCryptoContainerAliasKey, value);
		}

		public int ConnectionType
		{
			get => GetInt(ConnectionTypeKey);
			set => SetInt(ConnectionTypeKey, value);
		}

		public bool IgnoreSslErrors
		{
			get => GetBool(IgnoreSslErrorsKey);
			set => SetBool(IgnoreSslErrorsKey, value);
		}

		public bool NotificationSettingBannerShown
		{
			get => GetBool(NotificationSettingBannerShownKey);
			set => SetBool(NotificationSettingBannerShownKey, value);
		}

		public bool UserVisitedCryptoImportOTAPage
		{
			get => GetBool(UserVisitedCryptoOTAImportPageKey);
			set => SetBool(UserVisitedCryptoOTAImportPageKey, value);
		}

		/// <summary>
		/// Always reads false, and the setter discards its value, so nothing is persisted for this
		/// setting.
		/// </summary>
		public bool IndicateFoldersLoadCompletion
		{
			get => false;
			set { }
		}

		public string ContentSwitchMode
		{
			get => GetString(ContentSwitchModeKey);
			set => SetString(ContentSwitchModeKey, value);
		}

		public float DefaultTextScale
		{
			get => 1f;
		}

		public float TextScale
		{
			// Returns 1 until a scale has been stored.
			get => GetFloat(TextScaleKey, DefaultTextScale);
			set => SetFloat(TextScaleKey, value);
		}

		public bool NeedToDeletePushServiceToken
		{
			get => GetBool(NeedToDeletePushServiceTokenKey);
			set => SetBool(NeedToDeletePushServiceTokenKey, value);
		}

		public ICollection<string> TextTooltipDocIds
		{
			// Returns null, not an empty collection, when nothing has been stored under this key.
			get => GetStringSet(TextTooltipDocIdsKey, null);
			set => SetStringSet(TextTooltipDocIdsKey, value);
		}

		public ICollection<string> TextModeAnimationDocIds
		{
			get => GetStringSet(TextModeAnimationDocIdsKey, null);
			set => SetStringSet(TextModeAnimationDocIdsKey, value);
		}

		/// <summary>
		/// Linear in the correction: 2 gives 1 + 0.035 × 2 = 1.07, -2 gives 0.93, and 0 gives
		/// exactly 1.
		/// </summary>
		public float GetFontScaleForCorrection(int correction)
		{
			return 1 + FontCorrectionFactor * correction;
		}

		/// <summary>
		/// Each setter already applies its own edit, so there is nothing pending for this method to
		/// write.
		/// </summary>
		public void Save()
		{
			
		}
	}
}
