/*
 * Provides two settings screens. CryptoSettingsFragment lists signing settings: a switch bound to
 * Settings.Eds, a certificate item whose state comes from SignNative.HasCert and that switch, and
 * buttons that open a folder picker or push other fragments. An import goes from the folder picker
 * through OnActivityResult, which copies the chosen files to a temporary folder. ImportContainer
 * then runs on a background task, and the result comes back to the UI thread for an alert, a
 * refresh of the certificate item and erasing the temporary folder. FontSizeSettingsFragment is a
 * full-screen dialog that previews a sample order row at the font scale picked with a slider.
 */
using System;
using System.Collections.Generic;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.OS;
using Android.Content;
using PhoneBook.Core;
using PhoneBook.Core.API;
using PhoneBook.Core.Data;
using PhoneBook.Core.Orders;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Graphics.Drawables;
using Utility;
using Utility.Logger;
using System.Threading.Tasks;
using DocumentManager2.Common.Updater;
using static System.Net.Mime.MediaTypeNames;
using Android.Hardware.Camera2;
using System.IO;
using PhoneBook.Droid.Fragments.Dialog;
using AndroidX.DocumentFile.Provider;
using DocumentManager2.Common.Sign;
using Android.Runtime;
using PhoneBook.Core.CommonData;
using PhoneBook.Droid.Fragments;
using PhoneBook.Droid.Modules.CSPImportOTA.Fragments;
using PhoneBook.Droid.Wakanda.CSPImportOTA;
using Java.Util.Jar;
using PhoneBook.Droid.Wakanda.Utils;
using Android.Preferences;
using Integration.DiadocOS;
using Android.Net.Wifi;
using PhoneBook.Droid.SQL.Sources.Sync;
using PhoneBook.Droid.Wakanda.Models;
using Android.Widget;
using System.Net.Http.Headers;
using AndroidX.Fragment.App;
using static Android.Util.EventLogTags;
using PhotoGallery;

namespace PhoneBook.Droid
{
	public class CryptoSettingsFragment : BaseSettingsFragment<SettingsAdapter>
	{
		/// <summary>
		/// Request code sent by StartCryptoContainerSelectionActivity and matched again in
		/// OnActivityResult.
		/// </summary>
		private const int CryptoContainerSelectionActivityCode = 0;
		/// <summary>
		/// Filled in OnCreate and handed to SettingsAdapter by CreateAdapter; its order is the
		/// display order.
		/// </summary>
		private List<BaseSettingItem> items;
		private SwitchSettingItem cryptoSettingItem;
		private CertSettingItem certSettingItem;
		private ButtonSettingItem cryptoPanelSettingItem;
		private ButtonSettingItem importCertSettingItem;
		private ButtonSettingItem importCertOTAItem;

		public static CryptoSettingsFragment NewInstance() => new CryptoSettingsFragment();

		private Settings Settings => Settings.Instance;

		private SignNative SignNative => SignNative.Instance;

		private bool CryptoEnabled => Settings.Eds;

		private string LogTag => "CryptoSettingsFragment";

		private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

		public override int IconResId => Resource.Drawable.ic_action_key;

		public override string Title => GetText(Resource.String.crypto_settings_title);

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Toggling writes Settings.Eds and then refreshes the certificate item, because its
			// state depends on both the switch and the certificate.
			cryptoSettingItem = new SwitchSettingItem(null, GetText(Resource.String.crypto_settings_setting_title), CryptoEnabled);
			cryptoSettingItem.IsCheckedChange += (s, isChecked) =>
			{
				Settings.Eds = isChecked;
				UpdateCertSettingItem();
			};
			// Initial state only; UpdateCertSettingItem recomputes it after toggles, imports and
			// each resume.
			certSettingItem = new CertSettingItem(null, GetText(Resource.String.crypto_settings_certificate_title), GetCertState())
			{
				ClickHandler = HandleCertSettingItemClick
			};
			cryptoPanelSettingItem = new ButtonSettingItem(null, GetText(Resource.String.crypto_settings_panel_item_title))
			{ ClickHandler = HandleCryptoPanelClick };
			importCertSettingItem = new ButtonSettingItem(null, GetText(Resource.String.crypto_settings_import_certificate_title))
			{
				ClickHandler = HandleImportCertSettingItemClick
			};
			importCertOTAItem = new ButtonSettingItem(null, GetText(Resource.String.crypto_settings_import_certificate_ota_title))
			{ ClickHandler = HandleImportCertOTAItemClick };
			
			items = new List<BaseSettingItem>
			{
				(BaseSettingItem)GetGapItem(),
				(BaseSettingItem)cryptoSettingItem,
				(BaseSettingItem)certSettingItem,
				(BaseSettingItem)cryptoPanelSettingItem,
				(BaseSettingItem)importCertSettingItem
			};
		}

		public override void OnResume()
		{
			base.OnResume();
			// Re-reads Settings and SignNative on every resume, so the items show changes made
			// while another screen, such as the crypto panel, was on top.
			Update();
		}

		protected override SettingsAdapter CreateAdapter() => new SettingsAdapter(items);

		public override void OnActivityResult(int requestCode, int resultCode, Android.Content.Intent data)
		{
			// Only a successful picker result with data is handled; a cancelled pick returns
			// without doing anything.
			if (requestCode == CryptoContainerSelectionActivityCode && resultCode == (int)Android.App.Result.Ok && data != null)
			{

				DocumentFile documentFile = DocumentFile.FromTreeUri(this.Context, data.Data);
				// Each import gets its own subfolder named from the first 8 characters of a new
				// GUID, for example "3f2a9c1b".
				string destDir = System.IO.Path.Combine(dataManager.PathToTemp, Guid.NewGuid().ToString().Substring(0, 8));
				StorageHelper.CreateFolderIfNo(destDir);
				CopyFiles(documentFile, destDir);
				// The continuation runs whether the import returned, failed or threw; only a
				// completed task returning true counts as success. UI work is moved back with
				// RunOnUiThread, and the temporary folder is erased in both outcomes.
				Task.Run(() => ImportContainer(destDir)).ContinueWith((x)=> {
                    FragmentActivity.RunOnUiThread(() => {
                        if (x.Status == TaskStatus.RanToCompletion && x.Result)
						{
							FragmentActivity.Alert(GetText(Resource.String.common_title_attention), GetText(Resource.String.crypto_settings_new_certificate_successfully_imported), GetText(Resource.String.dialog_dismiss), true);
						}
						else
						{
							FragmentActivity.Alert(GetText(Resource.String.common_error_title), GetText(Resource.String.crypto_settings_new_certificate_hasnt_imported), GetText(Resource.String.dialog_dismiss), true);
						}
						UpdateCertSettingItem();
						StorageHelper.SafeEraseDirectory(destDir);
                    });
				});
			}
		}

		private void Update()
		{
			UpdateCryptoSettingItem();
			UpdateCertSettingItem();
		}

		/// <summary>
		/// Maps two booleans to four states; for example, a certificate present with Eds off gives
		/// HasCert_Disabled.
		/// </summary>
		private CertSettingItem.CertState GetCertState()
		{
			if (SignNative.HasCert)
			{
				return CryptoEnabled ? CertSettingItem.CertState.HasCert_Enabled : CertSettingItem.CertState.HasCert_Disabled;
			}
			else
			{
				return CryptoEnabled ? CertSettingItem.CertState.NoCert_Enabled : CertSettingItem.CertState.NoCert_Disabled;
			}
		}

		private void UpdateCryptoSettingItem()
		{
			cryptoSettingItem.SetIsChecked(CryptoEnabled);
			Adapter.UpdateItem(cryptoSettingItem);
		}

		private void UpdateCertSettingItem()
		{
			certSettingItem.State = GetCertState();
			Adapter.UpdateItem(certSettingItem);
		}

		private void StartCryptoContainerSelectionActivity()
		{
			var intent = new Intent(Intent.ActionOpenDocumentTree);
			intent.PutExtra(Android.Provider.DocumentsContract.ExtraInitialUri, "/mnt/sdcard/");
			StartActivityForResult(intent, CryptoContainerSelectionActivityCode); 
		}

		/// <summary>
		/// Returns false when the native import gives no alias, leaving the stored alias and the
		/// previous container as they were.
		/// </summary>
		private bool ImportContainer(string containerPath)
		{
			// Read before the import because the setting is overwritten with the new alias below.
			string oldAlias = Settings.SignCryptoContainerAlias;
            string newAlias = SignNative.ImportContainer(containerPath);
			if (string.IsNullOrEmpty(newAlias))
			{
				return false;
			}
            //удалить из хранилища предыдущий контейнер если он отличается от нового
            if (oldAlias != newAlias && !string.IsNullOrEmpty(oldAlias))
                try { SignNative.DeleteCert(oldAlias); } catch { }
            // The new alias is stored even if deleting the old container threw, since that failure
            // is swallowed.
            Settings.SignCryptoContainerAlias = newAlias;

            SignNative.InitCert(newAlias);
			return true;
		}

		/// <summary>
		/// Copies the direct children of the picked folder into destDir under their own names. Each
		/// file has its own try block, so one failed copy is logged and the remaining files are
		/// still copied.
		/// </summary>
		private void CopyFiles(DocumentFile sourceDir, string destDir)
		{
			foreach (DocumentFile file in sourceDir.ListFiles())
			{
				try
				{
					byte[] buffer = new byte[2048];
					int read = 0;
					using (var source = Context.ContentResolver.OpenInputStream(file.Uri))
					using (FileStream fileStream = System.IO.File.OpenWrite(System.IO.Path.Combine(destDir, file.Name)))
					{
						// Reads in 2048-byte chunks until Read returns zero or less, writing only
						// the bytes actually read.
						while ((read = source.Read(buffer)) > 0)
						{
							fileStream.Write(buffer, 0, read);
						}
					}
				}
				catch (Exception ex)
				{
					LogManager.LogError(LogTag, "CopyFiles " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Builds the alert from one of three cases: no certificate, the certificate's subject,
		/// issuer and validity dates in dd.MM.yyyy, or an exception, which is logged and shown with
		/// a different title and text.
		/// </summary>
		private void HandleCertSettingItemClick()
		{
			string text;
			string title;
			try
			{
				if(SignNative.Certificate == null)
				{
					text = "Сертификат для подписи отсутствует";
					title = "Сертификат";
				}
				else
				{
					MyCertInfo certInfo = SignNative.SpecialCertInfo;
					text = $"Кому выдан:\r\n{certInfo.Subject}\r\n\r\nКем выдан:\r\n{certInfo.Issuer}\r\n\r\nДействителен с {certInfo.NotBefore.ToString("dd.MM.yyyy")} по {certInfo.NotAfter.ToString("dd.MM.yyyy")}";
					title = "Сертификат";
				}
			}
			catch (Exception ex)
			{
				LogManager.LogError(LogTag, ex.ToString());
				text = "Сертификат не установлен";
				title = "Внимание";
			}

			FragmentActivity.Alert(title, text, GetText(Resource.String.dialog_dismiss), true);
		}

		private void HandleImportCertSettingItemClick()
		{
			StartCryptoContainerSelectionActivity();
		}

		private void HandleCryptoPanelClick()
		{
			FragmentActivity.AddFragment(CryptoPanelFragment.NewInstance());
		}

		private void HandleImportCertOTAItemClick()
		{
			FragmentActivity.AddFragment(CSPImportIntroFragment.NewInstance());
		}
	}


	/// <summary>
	/// Full-screen dialog that previews an order row at a chosen font scale. The choice is stored
	/// as a slider correction, and the activity restarts when the user confirms.
	/// </summary>
	public class FontSizeSettingsFragment : BaseModalFragment
	{
		/// <summary>
		/// Built once in the constructor and used only as data for the preview row.
		/// </summary>
		private readonly Order dummyOrder;

		public FontSizeSettingsFragment()
		{
			// The preview starts at the scale currently in effect.
			this.selectedFontScale = Settings.FontScale;
			dummyOrder = Order.CreateNewOrder();

			dummyOrder.Author = dummyOrder.Executor = new OrderUser
			{
				ShortName = "Толстой Л.Н."
			};
			dummyOrder.Text =
				"Нет, этот мир не шутка, не юдоль испытания только и перехода в мир лучший, вечный, " +
				"а это один из вечных миров, который прекрасен, радостен и который мы не только можем, но должны " +
				"сделать прекраснее и радостнее для живущих с нами и для тех, кто после нас будет жить в нем.";
			dummyOrder.DueDate = new DateTime(1894, 6, 14);
		}

		private Settings Settings => Settings.Instance;

		public override int Theme => Resource.Style.dialog_fillscreen;

		protected override bool InFullScreen => true;

		private float selectedFontScale;

		private FrameLayout sampleContainerLayout;

		protected override View OnCreateContentView(LayoutInflater inflater)
		{
			View view = inflater.Inflate(Resource.Layout.dialog_font_size_selector, null, false);

			sampleContainerLayout = view.FindViewById<FrameLayout>(Resource.Id.dialog_font_size_selector_sample_container);
			UpdateSample();

			var slider = view.FindViewById<SeekBar>(Resource.Id.dialog_font_size_selector_slider);
			// The slider works in correction steps; each change maps to a scale through
			// GetFontScaleForCorrection and redraws the preview. Nothing is stored until Done.
			slider.Progress = Settings.FontSizeCorrection;
			slider.ProgressChanged += (s, e) =>
			{
				selectedFontScale = Settings.GetFontScaleForCorrection(e.Progress);
				UpdateSample();
			};

			// Cancel closes the dialog without writing any setting.
			view.FindViewById<Button>(Resource.Id.dialog_font_size_selector_cancel_button).Click += (a, b) => Dismiss();

			view.FindViewById<Button>(Resource.Id.dialog_font_size_selector_done_button).Click += (a, b) =>
			{
				// Stores the slider position, not the scale. The activity is then finished and
				// started again with its own intent, so its views are rebuilt with the new
				// setting.
				Settings.FontSizeCorrection = slider.Progress;
				Dismiss();
				Activity.Finish();
				Activity.StartActivity(Activity.Intent);
			};

			return view;
		}

		private void UpdateSample()
		{
			// The inflater below comes from a context made from this configuration, so only the
			// sample row is sized by selectedFontScale.
			var configuration = Context.Resources.Configuration;
			configuration.FontScale = selectedFontScale;

			// Clears the previous sample first; otherwise each slider move would add another row
			// to the container.
			sampleContainerLayout.RemoveAllViews();
			OrderControlItemViewHolder viewHolder = new OrderControlItemViewHolder(
				LayoutInflater.From(Context.CreateConfigurationContext(configuration))
					.Inflate(Resource.Layout.order_control_list_item, sampleContainerLayout, true)
			);
			viewHolder.SetData(dummyOrder, false);
		}
	}

}
