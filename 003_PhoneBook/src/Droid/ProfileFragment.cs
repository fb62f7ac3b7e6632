/*
 * Shows the profile of one subscriber, whose server id arrives in the fragment arguments. UpdateUI
 * reloads the subscriber from dataManager and rebuilds infoItemList, which feeds both the adapter
 * rows and the callable numbers behind the toolbar call button. It also starts a photo download
 * when the local file is missing, and the DownloadPhotoSuccess event later triggers UpdateUI
 * again. A call goes through a confirmation dialog and a CALL_PHONE permission check before an
 * ACTION_CALL intent is sent and the call time is recorded. The add-contact button fills an
 * insert-or-edit contacts intent from the subscriber's fields.
 */
using Android;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using PhoneBook.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Utility;

namespace PhoneBook.Droid
{
	public class ProfileFragment : CustomizableFragment
	{
		const string SubscriberServerIdArgumentKey = "subscriberServerIdArgumentKey";
		/// <summary>
		/// Request code matched in OnRequestPermissionsResult to resume a pending call.
		/// </summary>
		private const int RequestCallPhonePermissionID = 1001;

		/// <summary>
		/// Rebuilt in place by UpdateDetailedProfileInfoItems; the same instance is handed to the
		/// adapter and read by GetAllPhones, so both reflect the last UpdateUI.
		/// </summary>
		readonly List<DetailedProfileInfo> infoItemList = new List<DetailedProfileInfo>();

		SwipeRefreshLayout swipeRefreshLayout;
		RecyclerView recyclerView;

		ProfileAdapter profileAdapter;

		private string currentSubscriberServerId;
		private bool isMe;

		/// <summary>
		/// Holds the number while a permission request is pending; cleared after the call is
		/// placed.
		/// </summary>
		string calledPhoneNumber;

		/// <summary>
		/// Set in OnStop and cleared in OnStart, so a photo that finishes loading after the screen
		/// stopped does not open the image viewer.
		/// </summary>
		private bool isStopped;
		private bool originalPhotoLoading;

		private ToolbarImageButtonItem callButtonItem;

		private MainActivity MainActivity => Activity as MainActivity;

		public override IEnumerable<ToolbarBaseItem> RightButtonItems => new[] { callButtonItem };

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Starts hidden; UpdateUI shows it when at least one callable number exists. One
			// number is confirmed directly; otherwise a picker lists all of them and args.Which
			// indexes the chosen one.
			callButtonItem = new ToolbarImageButtonItem(Resource.Drawable.ic_toolbar_call)
			{
				IsVisible = false,
				ClickAction = () =>
				{
					string[] phoneNumbers = GetAllPhones();

					if (phoneNumbers.Length == 1)
					{
						HandlePhoneNumberClicked(phoneNumbers[0]);
					}
					else
					{
						MainActivity.Alert(Activity.GetString(Resource.String.dialog_title_select_phone), Activity.GetString(Resource.String.dialog_text_select_phone),
							null, phoneNumbers, (s, args) =>
							{
								HandlePhoneNumberClicked(phoneNumbers[args.Which]);
							}
						);
					}
				}
			};
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (view == null)
			{
				view = inflater.Inflate(Resource.Layout.profile_fragment, container, false);

				swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.profileSwipeRefresh);
				// The UI is refreshed only when UpdateSubscriber returns non-null; the spinner is
				// stopped once the awaited call returns.
				swipeRefreshLayout.Refresh += async (_, __) =>
				{
					if (await dataManager.UpdateSubscriber(currentSubscriberServerId) != null)
					{
						UpdateUI();
					}

					swipeRefreshLayout.Refreshing = false;
				};

				recyclerView = view.FindViewById<RecyclerView>(Resource.Id.profile_recyclerView);
				recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

				profileAdapter = new ProfileAdapter();
				profileAdapter.PhotoClicked += ProfileAdapter_PhotoClicked;
				profileAdapter.EmailClicked += (_, emailAddress) =>
				{
					string message = string.Format(Activity.GetString(Resource.String.warning_send_mail), emailAddress);
					ConfirmAction(message, () =>
					{
						MailHelper.SendMail(this.MainActivity, emailAddress, null, null);
					});
				};
				profileAdapter.PhoneClicked += (_, phoneNumber) => 
				{ 
					HandlePhoneNumberClicked(phoneNumber); 
				};

				recyclerView.SetAdapter(profileAdapter);

				// Arguments must carry the id, as NewInstance sets it; the id is read before
				// UpdateUI, which depends on it.
				currentSubscriberServerId = Arguments.GetString(SubscriberServerIdArgumentKey);
				// Compares with the signed-in user's server id; on one's own profile the header
				// call action stays hidden.
				isMe = dataManager.GetUserData()?.ServerId == currentSubscriberServerId;

				profileAdapter.AddContactButtonClicked += AddContact_ButtonClicked;

				UpdateUI();
			}

			return view;
		}

		/// <summary>
		/// Only the first grant result is checked. A granted permission places the pending call
		/// once; a denial leaves the number stored.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
		{
			if (requestCode == RequestCallPhonePermissionID)
			{
				if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
				{
					if (string.IsNullOrEmpty(calledPhoneNumber))
					{
						return;
					}

					TryCallPhone(calledPhoneNumber);
					calledPhoneNumber = null;
				}
			}
		}

		protected override void SubscribeEvents()
		{
			// Each photo download completion reaches DataManager_DownloadPhotoSuccess while
			// subscribed; UnsubscribeEvents removes the same handler.
			dataManager.DownloadPhotoSuccess += DataManager_DownloadPhotoSuccess;
		}

		protected override void UnsubscribeEvents()
		{
			dataManager.DownloadPhotoSuccess -= DataManager_DownloadPhotoSuccess;
		}

		public override void OnStart()
		{
			base.OnStart();
			isStopped = false;
		}

		public override void OnStop()
		{
			base.OnStop();
			isStopped = true;
		}

		public static ProfileFragment NewInstance(string subscriberServerId)
		{
			var fragment = new ProfileFragment();

			Bundle arguments = new Bundle();
			arguments.PutString(SubscriberServerIdArgumentKey, subscriberServerId);
			fragment.Arguments = arguments;

			return fragment;
		}

		/// <summary>
		/// Info items are rebuilt before GetAllPhones runs, since button visibility depends on
		/// them. The name is parsed from Fio, or from ShortName when Fio is empty, and the photo
		/// path is set only for a Downloaded photo. A null subscriber yields empty header fields
		/// and no rows.
		/// </summary>
		public void UpdateUI()
		{
			string lastname = string.Empty;
			string firstname = string.Empty;
			string middlename = string.Empty;
			string post = string.Empty;
			string photoPath = string.Empty;

			var subscriber = dataManager.GetSubscriberBaseWithPhotoState(currentSubscriberServerId);
			UpdateDetailedProfileInfoItems(subscriber);
			DownloadSubscriberPhotoIfNeeded(subscriber);

			if (subscriber != null)
			{
				UserHelper.ParseFio(string.IsNullOrEmpty(subscriber.Fio) ? subscriber.ShortName : subscriber.Fio,
					out lastname, out firstname, out middlename);
				post = subscriber.Post;
				photoPath = subscriber.PhotoLoaded == DownloadState.Downloaded ? dataManager.GetPathPhotoBySubscriberServerId(subscriber.ServerId) : string.Empty;
			}

			callButtonItem.IsVisible = GetAllPhones().Any();

			// The header call action needs both a callable number and a profile other than the
			// user's own.
			profileAdapter.SetHeaderData(middlename, lastname, firstname, post, photoPath, !isMe && callButtonItem.IsVisible);
			profileAdapter.SetData(infoItemList);
			profileAdapter.NotifyDataSetChanged();
		}

		/// <summary>
		/// A download starts when the state is not Downloaded, or when it is Downloaded but the
		/// file is gone, in which case the state is reset to NotLoaded first. Once the file exists,
		/// the UpdateUI run by the success event finds it and does not download again.
		/// </summary>
		private void DownloadSubscriberPhotoIfNeeded(SubscriberBaseWithPhotoState subscriber)
		{
			if (subscriber == null)
			{
				return;
			}

			bool needToDownload = false;

			if (subscriber.PhotoLoaded == DownloadState.Downloaded)
			{
				if (!File.Exists(dataManager.GetPathPhotoBySubscriberServerId(subscriber.ServerId)))
				{
					subscriber.PhotoLoaded = DownloadState.NotLoaded;
					needToDownload = true;
				}
			}
			else
			{
				needToDownload = true;
			}

			if (needToDownload)
			{
				dataManager.DownloadPhotoBySubscriberAsync(subscriber).DoNotAwait();
			}
		}

		private void ConfirmAction(string message, Action action)
		{
			// A Yes/Cancel confirmation dialog; the given action is handed to MainActivity.Alert
			// together with the button labels.
			MainActivity.Alert(Activity.GetString(Resource.String.action_confirmation_title), message,
			Activity.GetString(Resource.String.yes), Activity.GetString(Resource.String.dialog_button_cancel), action, null, true);
		}

		private void TryCallPhone(string phoneNumber)
		{
			// Without permission, the request is made and the number stored, so
			// OnRequestPermissionsResult can call it after the grant.
			if (ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.CallPhone) != Android.Content.PM.Permission.Granted)
			{
				RequestPermissions(new[] { Manifest.Permission.CallPhone }, RequestCallPhonePermissionID);
				calledPhoneNumber = phoneNumber;
				return;
			}

			var callIntent = new Intent(Intent.ActionCall);
			callIntent.SetData(Android.Net.Uri.Parse("tel:" + phoneNumber));
			Activity.StartActivity(callIntent);

			// The subscriber is looked up again to record the call time against its Id.
			var subscriber = dataManager.GetSubscriberBaseWithPhotoState(currentSubscriberServerId);
			dataManager.UpdateLastCalled(subscriber.Id, DateTime.Now);
		}

		/// <summary>
		/// Row order: phones sorted by Type with blank numbers skipped, then address, email and
		/// cabinet when not blank. The final row is flagged IsLast, and a null subscriber leaves
		/// the list empty.
		/// </summary>
		private void UpdateDetailedProfileInfoItems(SubscriberBaseWithPhotoState subscriber)
		{
			string address = string.Empty;
			string email = string.Empty;
			string cabinetNum = string.Empty;
			List<SubscriberPhone> phoneList = null;

			if (subscriber != null)
			{
				address = subscriber.Address;
				email = subscriber.Email;
				cabinetNum = subscriber.CabinetNum;
				phoneList = subscriber.PhoneList;
			}

			infoItemList.Clear();

			if (phoneList != null)
			{
				var phoneTypes = dataManager.GetPhoneTypes();

				foreach (var phone in phoneList.OrderBy(x => x.Type))
				{
					if (!string.IsNullOrWhiteSpace(phone.Phone))
					{
						DetailedProfileInfoType type = DetailedProfileInfoType.None;
						string typeTitle = string.Empty;
						bool isAvailableForCall = false;

						// A type missing from the phone type list gives a row with an empty title,
						// type None and no call action.
						PhoneType pType = phoneTypes.FirstOrDefault(x => x.ServerId == phone.Type);
						if (pType != null)
						{
							typeTitle = pType.Title;
							isAvailableForCall = pType.IsAvailableForCall;

							// Server id "4" is shown as Fax but keeps that type's call flag; other
							// known types become Phone when callable, otherwise SwitchboardPhone.
							if (pType.ServerId == @"4")
							{
								type = DetailedProfileInfoType.Fax;

							}
							else
							{
								type = isAvailableForCall ? DetailedProfileInfoType.Phone : DetailedProfileInfoType.SwitchboardPhone;
							}
						}

						infoItemList.Add(new DetailedProfileInfo(typeTitle, phone.Phone, type, isAvailableForCall));
					}
				}
			}

			if (!string.IsNullOrWhiteSpace(address))
			{
				infoItemList.Add(new DetailedProfileInfo(Activity.GetString(Resource.String.label_store_address), address, DetailedProfileInfoType.Address, false));
			}

			if (!string.IsNullOrWhiteSpace(email))
			{
				infoItemList.Add(new DetailedProfileInfo(Activity.GetString(Resource.String.label_email), email, DetailedProfileInfoType.Email, false));
			}

			if (!string.IsNullOrWhiteSpace(cabinetNum))
			{
				infoItemList.Add(new DetailedProfileInfo(Activity.GetString(Resource.String.label_profile_cabinet), cabinetNum, DetailedProfileInfoType.Cabinet, false));
			}

			var last = infoItemList.LastOrDefault();
			if (last != null)
			{
				last.IsLast = true;
			}
		}

		private string[] GetAllPhones()
		{
			if (infoItemList == null || infoItemList.Count == 0)
			{
				return new string[0];
			}

			// Rows for fax, address and the like have the flag false unless their type allows
			// calls, so only numbers from callable types are returned.
			return infoItemList.Where(item => item.IsAvailableForCall).Select(phone => phone.Data).ToArray();
		}

		private async void ProfileAdapter_PhotoClicked(object sender, EventArgs e)
		{
			var subscriber = dataManager.GetSubscriberBaseWithPhotoState(currentSubscriberServerId);
			if (subscriber == null)
				return;

			// The lock and flag let only one original-photo load run at a time; extra taps return
			// at once, and finally clears the flag even when the load throws.
			lock (this)
			{
				if (originalPhotoLoading)
					return;

				originalPhotoLoading = true;
			}

			try
			{
				originalPhotoLoading = true;
				string filePath = await dataManager.GetOriginalPhotoBySubscriber(subscriber);
				// A null path means nothing is shown.
				if (filePath != null && !isStopped)
				{
					this.MainActivity.AddFragment(ImageViewerFragment.NewInstance(filePath, subscriber.Fio));
				}
			}
			finally
			{
				lock (this)
				{
					originalPhotoLoading = false;
				}
			}
		}

		#region DataManager Events

		private void DataManager_DownloadPhotoSuccess(object sender, string subscriberServerId)
		{
			// Downloads for other subscribers are ignored.
			if (subscriberServerId == currentSubscriberServerId)
			{
				UpdateUI();
			}
		}

		#endregion

		private void HandlePhoneNumberClicked(string phoneNumber)
		{
			// The number is formatted into the warning text, and the call starts only after
			// confirmation.
			string message = string.Format(Activity.GetString(Resource.String.warning_call_number), phoneNumber);
			ConfirmAction(message, () =>
			{
				TryCallPhone(phoneNumber);
			});
		}

		private void AddContact_ButtonClicked(object sender, EventArgs e)
		{
			var subscriber = dataManager.GetSubscriberBaseWithPhotoState(currentSubscriberServerId);
			var editContactWindow = new Intent(Intent.ActionInsertOrEdit);
			editContactWindow.SetType(ContactsContract.Contacts.ContentItemType);
			var contactCollection = new Java.Util.ArrayList();

			// Ф.И.О
			string[] fioParts = null;
			// Only a name that splits into exactly three words is reordered, so "A B C" becomes "B
			// C A"; any other word count is passed on unchanged.
			if (!string.IsNullOrEmpty(subscriber.Fio)
				&& (fioParts = subscriber.Fio.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).Length == 3)
			{
				// Переставляем местами Фамилию и Имя
				var fio = $"{fioParts[1]} {fioParts[2]} {fioParts[0]}";
				editContactWindow.PutExtra(ContactsContract.Intents.Insert.Name, fio);
			}
			else
			{
				editContactWindow.PutExtra(ContactsContract.Intents.Insert.Name, subscriber.Fio);
			}

			// Должность + Подразделение
			var departmentName = dataManager.GetDepartmentByServerId(subscriber.DepartmentServerId)?.Name ?? string.Empty;
			// The organization row is added when the post or department name is present, and holds
			// only the fields that are non-empty.
			if (!string.IsNullOrEmpty(subscriber.Post) || !string.IsNullOrEmpty(departmentName))
			{
				var organization = new Android.Content.ContentValues();
				organization.Put(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Organization.ContentItemType);
				if (!string.IsNullOrEmpty(subscriber.Post))
				{
					// Должность
					organization.Put(ContactsContract.CommonDataKinds.Organization.Title, subscriber.Post);
				}
				if (!string.IsNullOrEmpty(departmentName))
				{
					// Подразделение
					organization.Put(ContactsContract.CommonDataKinds.Organization.Company, departmentName);
				}
				contactCollection.Add(organization);
			}

			// Адрес
			if (!string.IsNullOrEmpty(subscriber.Address))
			{
				var postalAddress = new Android.Content.ContentValues();
				postalAddress.Put(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.StructuredPostal.ContentItemType);
				postalAddress.Put(ContactsContract.CommonDataKinds.StructuredPostal.FormattedAddress, subscriber.Address);
				postalAddress.Put(ContactsContract.CommonDataKinds.StructuredPostal.InterfaceConsts.Type, (int)ContactsContract.CommonDataKinds.PostalAddressType.Work);
				contactCollection.Add(postalAddress);
			}

			// Номера телефонов
			var phoneNumbers = subscriber.PhoneList.Where(x => x.Type != @"4").ToList();
			if (phoneNumbers.Count > 0)
			{
				foreach (SubscriberPhone phoneItem in phoneNumbers)
				{
					var phone = new Android.Content.ContentValues();
					phone.Put(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Phone.ContentItemType);
					phone.Put(ContactsContract.CommonDataKinds.Phone.Number, phoneItem.Phone);
					phone.Put(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Type, (int)ContactsContract.CommonDataKinds.PhoneDataKind.Work);
					contactCollection.Add(phone);
				}
			}

			// Факс
			phoneNumbers = subscriber.PhoneList.Where(x => x.Type == @"4").ToList();
			if (phoneNumbers.Count > 0)
			{
				foreach (SubscriberPhone phoneItem in phoneNumbers)
				{
					var phone = new Android.Content.ContentValues();
					phone.Put(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Phone.ContentItemType);
					phone.Put(ContactsContract.CommonDataKinds.Phone.Number, phoneItem.Phone);
					phone.Put(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Type, (int)ContactsContract.CommonDataKinds.PhoneDataKind.FaxWork);
					contactCollection.Add(phone);
				}
			}

			// Адрес Email
			if (!string.IsNullOrEmpty(subscriber.Email))
			{
				var email = new Android.Content.ContentValues();
				email.Put(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Email.ContentItemType);
				email.Put(ContactsContract.CommonDataKinds.Email.Address, subscriber.Email);
				email.Put(ContactsContract.CommonDataKinds.Email.InterfaceConsts.Type, (int)ContactsContract.CommonDataKinds.EmailDataKind.Work);
				contactCollection.Add(email);
			}

			// Аватар
			if (subscriber.PhotoLoaded == DownloadState.Downloaded)
			{
				byte[] photo = null;
				// A failed photo read is ignored and the contact is sent without a photo.
				try
				{
					photo = File.ReadAllBytes(dataManager.GetPathPhotoBySubscriberServerId(subscriber.ServerId));
				}
				catch
				{
				}

				if (photo != null)
				{
					var image = new Android.Content.ContentValues();
					image.Put(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Photo.ContentItemType);
					// The raw image bytes go under the "data15" column key.
					image.Put("data15", photo);
					contactCollection.Add(image);
				}
			}

			// Кабинет
			string notes = null;
			// Appending to null yields just the label and number; with no cabinet the Notes extra
			// stays null.
			if (!string.IsNullOrEmpty(subscriber.CabinetNum))
			{
				notes += "Кабинет: " + subscriber.CabinetNum;
			}

			editContactWindow.PutExtra(ContactsContract.Intents.Insert.Data, contactCollection);
			editContactWindow.PutExtra(ContactsContract.Intents.Insert.Notes, notes);

			StartActivity(editContactWindow);
		}

		/// <summary>
		/// Toolbar icon and midnight blue bar colors for this screen.
		/// </summary>
		public override int IconResId => Resource.Drawable.ic_toolbar_person;
		public override int AppBarColorResId => Resource.Color.midnight_blue;
		public override int StatusBarColorResId => Resource.Color.midnight_blue;
	}
}
