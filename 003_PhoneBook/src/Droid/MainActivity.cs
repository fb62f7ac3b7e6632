using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using PhoneBook.Core;
using Utility;
using Utility.Logger;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace PhoneBook.Droid
{
	/// <summary>
	/// The main screen of a signed-in user: the tab bar (documents, phone book, order control,
	/// settings, organizer, by the tab indexes of PhoneBookApplication) over the current tab's
	/// screens, which are stacked with AddFragment. The tab last chosen opens again. The intent it
	/// is started with (a push's data in its extras, a document link as its data) opens what it
	/// names, also when the screen is open already.
	/// </summary>
	[Activity(ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
	public class MainActivity : BaseFragmentActivity, OnBackPressedCallback.IHandler
	{
		private static string clientMessageShownFor;
		private Toolbar toolbar;
		private View tabBar;

		protected override int FragmentContainerId => Resource.Id.main_fragment_container;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.main_activity);

			toolbar = FindViewById<Toolbar>(Resource.Id.main_toolbar);
			SetSupportActionBar(toolbar);
			tabBar = FindViewById(Resource.Id.main_tab_bar);

			foreach (var (tabIndex, tabId) in Tabs)
			{
				var tab = FindViewById(tabId);
				tab.Click += (s, e) =>
				{
					if (tabIndex == Settings.Instance.LastSelectedTab && GetCurrentFragment() != null)
						ResetTab();
					else
						SelectTab(tabIndex);
				};
			}

			if (GetCurrentFragment() == null)
				SelectTab(Settings.Instance.LastSelectedTab);

			if (savedInstanceState == null)
			{
				Open(Intent);
				ShowClientMessage().DoNotAwait();
			}

			OnBackPressedDispatcher.AddCallback(this, new OnBackPressedCallback(this));
		}

		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			Open(intent);
		}

		/// <summary>
		/// A document link (DocumentItemFragment's share link, its "id") opens the document's card;
		/// a push's data (MyFirebaseMessagingService) opens its order ("orderId") or the documents
		/// tab ("folderIds").
		/// </summary>
		private void Open(Intent intent)
		{
			var documentServerId = intent?.Data?.GetQueryParameter("id");
			var orderServerId = intent?.GetStringExtra("orderId");
			if (!string.IsNullOrEmpty(documentServerId))
			{
				SelectTab(PhoneBookApplication.DocumentsTabIndex);
				AddFragment(DocumentItemFragment.Builder.Create().SetDocument(documentServerId).Build());
			}
			else if (intent?.HasExtra("folderIds") == true)
			{
				SelectTab(PhoneBookApplication.DocumentsTabIndex);
			}
			else if (!string.IsNullOrEmpty(orderServerId))
			{
				OpenOrder(orderServerId).DoNotAwait();
			}
		}

		private async Task OpenOrder(string orderServerId)
		{
			try
			{
				var order = await dataManager.OrderSynchronization.GetOrder(orderServerId);
				SelectTab(PhoneBookApplication.OrderControlTabIndex);
				AddFragment(order.Executor?.ServerId == dataManager.MyUserId
					? new TodoOrderInWorkFragment(order)
					: new MyOrderInWorkFragment(order));
			}
			catch (Exception e)
			{
				LogManager.LogError(nameof(MainActivity), e.ToString());
			}
		}

		/// <summary>
		/// The server's message for the main screen, shown as the login's is (LoginFragment); the
		/// one last received stands in while the server can't be reached. It is shown once a sign-in
		/// (its token) and start of the app, not again when the screen is restarted.
		/// </summary>
		private async Task ShowClientMessage()
		{
			var qrAuthReply = QrAuthReply.Load();
			if (qrAuthReply == null || qrAuthReply.Token == clientMessageShownFor)
				return;
			clientMessageShownFor = qrAuthReply.Token;
			var clientMessage = await PhoneBookApplication.GetClientMessage(HttpHelper.CreateNewHttpClientCurlTLS(), qrAuthReply,
				ClientMessageHelper.Action.Main, CancellationToken.None, cache: true);
			if (!clientMessage.IsEmpty && !IsFinishing)
				ShowDialogFragment(new ClientMessageDialogFragment(clientMessage), nameof(ClientMessageDialogFragment));
		}

		private static readonly (int TabIndex, int ViewId)[] Tabs =
		{
			(PhoneBookApplication.DocumentsTabIndex, Resource.Id.tab_documents),
			(PhoneBookApplication.PhonebookTabIndex, Resource.Id.tab_phonebook),
			(PhoneBookApplication.OrderControlTabIndex, Resource.Id.tab_order_control),
			(PhoneBookApplication.SettingsTabIndex, Resource.Id.tab_settings),
			(PhoneBookApplication.OrganizerTabIndex, Resource.Id.tab_organizer),
		};

		/// <summary>
		/// The first screen of a tab; null for an index that names no tab.
		/// </summary>
		private static Fragment CreateTabFragment(int tabIndex)
		{
			switch (tabIndex)
			{
				case PhoneBookApplication.DocumentsTabIndex:
					return DocumentFoldersFragment.NewInstance();
				case PhoneBookApplication.PhonebookTabIndex:
					return PhoneBookFragment.NewInstance();
				case PhoneBookApplication.OrderControlTabIndex:
					return OrderControlFragment.NewInstance();
				case PhoneBookApplication.SettingsTabIndex:
					return SettingsFragment.NewInstance();
				case PhoneBookApplication.OrganizerTabIndex:
					return OrganizerMainFragment.NewInstance();
				default:
					return null;
			}
		}

		/// <summary>
		/// Opens the tab's first screen in place of the current tab's screens; an index that names
		/// no tab opens the documents tab.
		/// </summary>
		public void SelectTab(int tabIndex)
		{
			var fragment = CreateTabFragment(tabIndex);
			if (fragment == null)
			{
				tabIndex = PhoneBookApplication.DocumentsTabIndex;
				fragment = CreateTabFragment(tabIndex);
			}

			Settings.Instance.LastSelectedTab = tabIndex;
			foreach (var (index, viewId) in Tabs)
				FindViewById(viewId).Selected = index == tabIndex;

			PopToRootFrag();
			ReplaceFragment(fragment);
		}

		/// <summary>
		/// A tap on the tab already shown goes back to its first screen, which resets itself
		/// (ITabBarFragment).
		/// </summary>
		private void ResetTab()
		{
			PopToRootFrag();
			(GetCurrentFragment() as ITabBarFragment)?.Reset();
		}

		public new Fragment GetCurrentFragment() => base.GetCurrentFragment();

		public void BackToRootFragment() => PopToRootFrag();

		/// <summary>
		/// The settings tab shows a dot while there is a settings banner the user has not seen.
		/// </summary>
		public void UpdateSettingsBadge()
		{
			FindViewById(Resource.Id.tab_settings).Activated = !Settings.Instance.NotificationSettingBannerShown;
		}

		public void Logout() => ExitAsync().DoNotAwait();

		/// <summary>
		/// A documents request answered 495 (the certificate revoked) signs the user out without
		/// asking the server; the launch screen then shows the revoked certificate's instruction.
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume();
			PhoneBook.Core.DataManager.Instance.ClearDataAndLogoutRequested += HandleClearDataAndLogoutRequested;
		}

		protected override void OnPause()
		{
			base.OnPause();
			PhoneBook.Core.DataManager.Instance.ClearDataAndLogoutRequested -= HandleClearDataAndLogoutRequested;
		}

		private void HandleClearDataAndLogoutRequested(object sender, EventArgs e) => ExitAsync(invokeLogOut: false).DoNotAwait();

		/// <summary>
		/// Once the user's documents are shown, the window may not be captured: no screenshots and
		/// no preview among the recent apps.
		/// </summary>
		public void UpdateScreenshotPermission() => Window.AddFlags(WindowManagerFlags.Secure);

		void OnBackPressedCallback.IHandler.OnBackPressed()
		{
			if (GetCurrentFragment() is BaseFragment fragment && !fragment.OnBackPressed())
				return;

			if (SupportFragmentManager.BackStackEntryCount > 0)
			{
				SupportFragmentManager.PopBackStackImmediate();
				UpdateUI();
			}
			else
			{
				Finish();
			}
		}

		/// <summary>
		/// The toolbar and the tab bar follow the current screen.
		/// </summary>
		protected override void UpdateUI()
		{
			toolbar.RemoveAllViews();
			var current = GetCurrentFragment();
			if (current is IOverrideActionBarFragment actionBar)
			{
				Title = actionBar.Title ?? string.Empty;
				if (actionBar.IconResId > 0)
					toolbar.SetNavigationIcon(actionBar.IconResId);
				else
					toolbar.NavigationIcon = actionBar.IconDrawable;
				toolbar.SetVisibility(actionBar.IsAppBarVisible);
				actionBar.AddViews(toolbar);
			}
			tabBar.SetVisibility(current is IOverrideTabBarFragment tabBarFragment ? tabBarFragment.IsTabBarVisible : true);
			UpdateSettingsBadge();
		}
	}
}
