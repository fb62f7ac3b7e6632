/*
 * Builds a notification-settings screen in code, loads the user's push settings from the server
 * through dataManager, shows them on a main switch, three folder switches and a filter radio
 * group, and sends every user change back. Load and send share one CancellationTokenSource, so
 * starting either one cancels the request still in flight and its late result is dropped.
 * cachedPushSettings holds the last settings the server returned, and a failed send uses it to
 * roll the controls back. ignoreControlEvents is raised while code sets controls, so those changes
 * are not taken as user edits and sent again. OnCreateView must build every control before
 * UpdateData or the event subscriptions touch them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.BusinessLayer.Model.Documents.Push;
using PhoneBook.Core.BusinessLayer.UseCases.Organizations.Models;
using PhoneBook.Droid.Views;
using Utility;
using Utility.Logger;
using YandexMetricaPCL;

namespace PhoneBook.Droid
{
    public class NotificationsSettingsFragment : BaseUpdatableFragment
    {
        private ScrollView scrollView;
        private LinearLayout settingsLayout;

        /// <summary>
        /// Shown only when notifications are off at system level. Its visibility also decides
        /// whether the blocking overlay is shown.
        /// </summary>
        private BannerView systemSettingsBannerView;
        private TitledSwitch mainSwitch;

        /// <summary>
        /// Holds everything below the main switch. It is hidden whenever the main switch is off.
        /// </summary>
        private LinearLayout detailedSettingsLayout;
        private TitledSwitch considerationSwitch;
        private TitledSwitch approvalSwitch;
        private TitledSwitch signingSwitch;
        private RadioGroup filterRadioGroup;

        private LoaderView loader;
        private View dummyView;

        /// <summary>
        /// Parallel to filters by index: filterRadioButtons[i] stands for filters[i].
        /// GetSelectedFilter and SetPushSettingsToUI convert between the two through this shared
        /// index.
        /// </summary>
        private readonly RadioButton[] filterRadioButtons;
        /// <summary>
        /// Filled once in OnCreateView with the three folder switches. Its values are the set of
        /// switches used for subscriptions, detail text and the outgoing TextFolders.
        /// </summary>
        private readonly Dictionary<FolderType, TitledSwitch> switchForFolderDict = new();
        /// <summary>
        /// The order here fixes the order of the radio buttons. The first entry is also the default
        /// choice and the fallback.
        /// </summary>
        private readonly PushDocumentFilter[] filters = new[] { PushDocumentFilter.All, PushDocumentFilter.Urgent };
        /// <summary>
        /// Null until the first load or send succeeds. SetPushSettingsToUI returns early on null,
        /// so a rollback before that does nothing.
        /// </summary>
        private PushSettings cachedPushSettings;

        /// <summary>
        /// While true, all three control handlers return at once. Without it, each programmatic
        /// Checked or Check call would send the settings to the server again.
        /// </summary>
        private bool ignoreControlEvents;

        /// <summary>
        /// Replaced on every LoadSettings and SendSettings call after the old one is cancelled.
        /// Only the newest request applies its result.
        /// </summary>
        private CancellationTokenSource cts;

        private int HorizontalPadding => GetDimensionInt(Resource.Dimension.SettingsSectionPaddingHorizontal);

        private string LogTag => "NotificationsSettingsFragment";

        public override int IconResId => Resource.Drawable.ic_nav_notifications;
        public override string Title => "Уведомления";

        public NotificationsSettingsFragment()
        {
            // Sized here because a C# field initializer cannot read another instance field such as
            // filters.
            filterRadioButtons = new RadioButton[filters.Length];
        }

        public static NotificationsSettingsFragment NewInstance()
        {
            return new NotificationsSettingsFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Returns the tree built earlier instead of building a new one. A second build would
            // call switchForFolderDict.Add with keys that already exist, which throws.
            if (view != null)
            {
                return view;
            }

            var rootView = new LinearLayout(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Orientation = Orientation.Vertical
            };

            int bannerMarginHorizontal = ViewUtil.DpToPxInt(12);
            int bannerMarginVertical = ViewUtil.DpToPxInt(8);

            // This explanation banner appears only until the first successful load, because
            // OnSettingsShown sets the flag. It is not re-evaluated for a tree that is already
            // cached.
            if (!Settings.Instance.NotificationSettingBannerShown)
            {
                var settingsExplanationBannerView = new BannerView(Context)
                {
                    LayoutParameters = new Android.Views.ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
                    {
                        LeftMargin = bannerMarginHorizontal,
                        TopMargin = bannerMarginVertical,
                        RightMargin = bannerMarginHorizontal,
                        BottomMargin = bannerMarginVertical
                    }
                };

                settingsExplanationBannerView.SetTitle("Внимание!");
                settingsExplanationBannerView.SetMessage("Вам будут приходить push-уведомления о поступлении новых документов в СЭД.\nВы можете настроить тип уведомлений и их отображение на этой странице.");

                rootView.AddView(settingsExplanationBannerView);
            }

            // Always created. Its visibility is set in UpdateSystemSettingsBanner on each resume,
            // not here.
            systemSettingsBannerView = new BannerView(Context)
            {
                LayoutParameters = new Android.Views.ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
                {
                    LeftMargin = bannerMarginHorizontal,
                    TopMargin = bannerMarginVertical,
                    RightMargin = bannerMarginHorizontal,
                    BottomMargin = bannerMarginVertical
                }
            };
            systemSettingsBannerView.SetTitle("Включите уведомления");
            systemSettingsBannerView.SetMessage("Уведомления помогут не пропускать важные документы и задания");
            systemSettingsBannerView.ShowButton("Перейти в настройки");
            rootView.AddView(systemSettingsBannerView);

            // A FrameLayout stacks its children, so the dummy overlay and the loader added later
            // sit on top of the scroll view.
            var contentLayout = new FrameLayout(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };
            rootView.AddView(contentLayout);

            scrollView = new ScrollView(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };
            contentLayout.AddView(scrollView);

            settingsLayout = new LinearLayout(Context)
            {
                Orientation = Orientation.Vertical
            };
            scrollView.AddView(settingsLayout);

            // The main switch gets no detail line. Only the folder switches, built with
            // CreateDetailedSwitch, show the filter name.
            mainSwitch = CreateSwitch("Уведомления по документам");
            mainSwitch.LayoutParameters = new Android.Views.ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            {
                TopMargin = ViewUtil.DpToPxInt(8),
                BottomMargin = ViewUtil.DpToPxInt(8),
            };
            settingsLayout.AddView(mainSwitch);

            detailedSettingsLayout = new LinearLayout(Context)
            {
                Orientation = Orientation.Vertical
            };
            settingsLayout.AddView(detailedSettingsLayout);

            var counterLayout = new LinearLayout(Context)
            {
                Orientation = Orientation.Horizontal
            };
            counterLayout.SetPadding(HorizontalPadding, ViewUtil.DpToPxInt(8), HorizontalPadding, ViewUtil.DpToPxInt(8));
            detailedSettingsLayout.AddView(counterLayout);

            // The two tiles are static illustrations. No handlers are attached to them anywhere in
            // this class.
            Tile badgeTile = new Tile(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                {
                    Weight = 1
                }
            };
            badgeTile.SetImageResource(Resource.Drawable.ic_badge_counter);
            badgeTile.SetText("Счётчик\nуведомлений");
            counterLayout.AddView(badgeTile);

            var counterSpace = new Space(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewUtil.DpToPxInt(8), ViewGroup.LayoutParams.WrapContent)
            };
            counterLayout.AddView(counterSpace);

            var notificationTile = new Tile(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                {
                    Weight = 1
                }
            };
            notificationTile.SetImageResource(Resource.Drawable.ic_notification);
            notificationTile.SetText("Текстовые\nуведомления");
            counterLayout.AddView(notificationTile);

            var separatorView = CreateSeparator();
            detailedSettingsLayout.AddView(separatorView);

            var textNotificationsSectionHeader = new TextView(Context)
            {
                LayoutParameters = new Android.Views.ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                {
                    TopMargin = ViewUtil.DpToPxInt(19),
                    LeftMargin = HorizontalPadding,
                    BottomMargin = ViewUtil.DpToPxInt(10),
                    RightMargin = HorizontalPadding
                },
                Text = "Текстовые уведомления"
            };
            textNotificationsSectionHeader.SetAllCaps(true);
            textNotificationsSectionHeader.SetTextColor(GetColor(Resource.Color.SettingsSectionTintColor));
            textNotificationsSectionHeader.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            textNotificationsSectionHeader.SetTextSize(Android.Util.ComplexUnitType.Sp, 13f);
            detailedSettingsLayout.AddView(textNotificationsSectionHeader);

            considerationSwitch = CreateDetailedSwitch("На рассмотрение");
            detailedSettingsLayout.AddView(considerationSwitch);
            // Registering the switch under its folder type lets SetPushSettingsToUI find it by
            // TextFolderFilter.Type. It also lets GetPushSettingsInputFromUI send it back under
            // the same key.
            switchForFolderDict.Add(FolderType.ForConsideration, considerationSwitch);

            approvalSwitch = CreateDetailedSwitch("На согласование");
            detailedSettingsLayout.AddView(approvalSwitch);
            switchForFolderDict.Add(FolderType.ForApproval, approvalSwitch);

            signingSwitch = CreateDetailedSwitch("На утверждение");
            detailedSettingsLayout.AddView(signingSwitch);
            switchForFolderDict.Add(FolderType.ForSigning, signingSwitch);

            var separatorView2 = CreateSeparator();
            detailedSettingsLayout.AddView(separatorView2);

            filterRadioGroup = new RadioGroup(Context);

            filterRadioGroup.SetPadding(HorizontalPadding, ViewUtil.DpToPxInt(8), HorizontalPadding, ViewUtil.DpToPxInt(16));
            detailedSettingsLayout.AddView(filterRadioGroup);

            // Builds the buttons in filters order. Index 0 becomes the "All" button and index 1
            // the "Urgent" button, and each is stored at the same index in filterRadioButtons.
            for (int i = 0; i < filters.Length; i++)
            {
                PushDocumentFilter filter = filters[i];

                var filterRadioButton = filterRadioButtons[i] = CreateRadioButton(GetFilterName(filter));
                filterRadioGroup.AddView(filterRadioButton);
            }

            // Preselects the first filter, so the detail text and GetSelectedFilter have a value
            // before any server settings arrive.
            filterRadioGroup.Check(filterRadioButtons.First().Id);

            // A clickable full-size view swallows taps on the settings underneath.
            // UpdateDummyVisibility shows it while the loader or the system banner is visible.
            dummyView = new View(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Clickable = true
            };
            dummyView.SetBackgroundColor(GetColor(Resource.Color.DropdownDummyColor, 0.4f));
            ViewUtil.SetVisibility(dummyView, false);
            contentLayout.AddView(dummyView);

            loader = new LoaderView(Context);
            contentLayout.AddView(loader);

            // Brings the new controls into line with their initial state: the details follow the
            // main switch, and each folder switch shows the preselected filter name.
            UpdateTextSettingsVisibility();
            UpdateTextSwitchesDetailedText();

            // Stores the tree in view, so the early return at the top of this method reuses it
            // next time.
            return view = rootView;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Checked on every resume, because the user can change system notification settings
            // outside the app, for example through the banner's button, and then return.
            UpdateSystemSettingsBanner();
        }

        protected override void UpdateData()
        {
            // Hook invoked by the base class. The error alert's retry also reaches it through
            // SetNeedsUpdateData.
            LoadSettings();
        }

        private TitledSwitch CreateSwitch(string title)
        {
            var sw = new TitledSwitch(Context)
            {
                TitleText = title,
            };

            ConfigureSwitchControl(sw);

            return sw;
        }

        private TitledSwitch CreateDetailedSwitch(string title)
        {
            var sw = CreateSwitch(title);
            // Turns on the switch's second line, which UpdateTextSwitchesDetailedText fills with
            // the chosen filter's name.
            sw.SetDetailViewVisibility(true);

            return sw;
        }

        private TitledSwitch ConfigureSwitchControl(TitledSwitch sw)
        {
            sw.InnerOffsetVertical = ViewUtil.DpToPxInt(6f);
            return sw;
        }

        private View CreateSeparator()
        {
            // The value is in dp. DpToPxInt converts it to pixels for the top margin.
            float marginTop = 8.5f;
            int marginHorizontal = HorizontalPadding;
            int separatorHeight = GetDimensionInt(Resource.Dimension.SettingsSectionSeparatorHeight);

            var separatorView = new View(Context)
            {
                LayoutParameters = new Android.Views.ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, separatorHeight)
                {
                    TopMargin = ViewUtil.DpToPxInt(marginTop),
                    LeftMargin = marginHorizontal,
                    RightMargin = marginHorizontal
                }
            };
            separatorView.SetBackgroundColor(GetColor(Resource.Color.SettingsSectionSeparatorColor));
            return separatorView;
        }

        /// <summary>
        /// These dimensions give the left, vertical and right padding set on the button below.
        /// </summary>
        private RadioButton CreateRadioButton(string title)
        {
            int ds12 = GetDimensionInt(Resource.Dimension.Size12);
            int ds16 = GetDimensionInt(Resource.Dimension.Size16);
            int ds18 = GetDimensionInt(Resource.Dimension.Size18);

            var radioButton = new RadioButton(Context)
            {
                Text = title,
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            };
            radioButton.SetTextColor(GetColor(Resource.Color.TextPrimaryColor));
            radioButton.SetTextSize(Android.Util.ComplexUnitType.Sp, 17f);
            radioButton.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            radioButton.SetButtonDrawable(Resource.Drawable.custom_radio_button_selector);
            radioButton.SetPadding(ds12, ds18, ds16, ds18);

            return radioButton;
        }

        /// <summary>
        /// The default case returns null. filters only ever holds the two handled values, so this
        /// method never reaches it.
        /// </summary>
        private string GetFilterName(PushDocumentFilter filter)
        {
            switch (filter)
            {
                case PushDocumentFilter.All:
                    return "По всем";
                case PushDocumentFilter.Urgent:
                    return "Только по срочным";
                default:
                    return null;
            }
        }

        private void UpdateTextSettingsVisibility()
        {
            ViewUtil.SetVisibility(detailedSettingsLayout, mainSwitch.Checked);
        }

        private void UpdateTextSwitchesDetailedText()
        {
            // Takes the text of the checked button. If no button matches the checked id, the
            // result is null and every folder switch's detail text is set to null.
            string newDetailText = filterRadioButtons.FirstOrDefault(x => x.Id == filterRadioGroup.CheckedRadioButtonId)?.Text;

            foreach (TitledSwitch sw in GetFolderSwitches())
            {
                sw.DetailText = newDetailText;
            }
        }

        /// <summary>
        /// Converts the checked button back to a filter through its position in the parallel array.
        /// For example, if the second button is checked, index 1 gives PushDocumentFilter.Urgent.
        /// </summary>
        private PushDocumentFilter GetSelectedFilter()
        {
            var radioButton = filterRadioButtons.FirstOrDefault(x => x.Id == filterRadioGroup.CheckedRadioButtonId);
            int index = Array.IndexOf(filterRadioButtons, radioButton);

            // IndexOf returns -1 when no button is checked. In that case a warning is logged and
            // the first filter, All, is used.
            if (index < 0)
            {
                LogManager.LogWarning(LogTag,"No filter selected");
                return filters.First();
            }

            return filters[index];
        }

        private IEnumerable<TitledSwitch> GetFolderSwitches()
        {
            return switchForFolderDict.Values;
        }

        /// <summary>
        /// Lets callers skip folder types from the server that have no switch on this screen.
        /// </summary>
        private bool TryGetSwitchForFolder(FolderType folderType, out TitledSwitch sw)
        {
            if (switchForFolderDict.ContainsKey(folderType))
            {
                sw = switchForFolderDict[folderType];
                return true;
            }

            sw = null;
            return false;
        }

        private void ApplyPushSettings(PushSettings pushSettings)
        {
            // Cached before the UI update, so a later RestoreCachedPushSettings shows exactly what
            // the server last returned.
            cachedPushSettings = pushSettings;

            SetPushSettingsToUI(cachedPushSettings);

            // Cancel notifications if they are disabled in settings
            if (!cachedPushSettings.DocumentsEnabled)
            {
                NotificationUtil.CancelNotifications(Context);
            }
        }

        private void RestoreCachedPushSettings()
        {
            SetPushSettingsToUI(cachedPushSettings);
        }

        /// <summary>
        /// Folders missing from TextFolders keep their current switch state. A TextFilter that is
        /// not in filters leaves the radio selection unchanged.
        /// </summary>
        private void SetPushSettingsToUI(PushSettings pushSettings)
        {
            if (pushSettings == null)
            {
                return;
            }

            // Raised before any control is set, so none of the changes below reach the handlers or
            // trigger SendSettings.
            ignoreControlEvents = true;
            mainSwitch.Checked = pushSettings.DocumentsEnabled;

            UpdateTextSettingsVisibility();

            foreach (TextFolderFilter textFolder in pushSettings.TextFolders)
            {
                if (TryGetSwitchForFolder(textFolder.Type, out TitledSwitch sw))
                {
                    sw.Checked = textFolder.Enabled;
                }
            }

            // Finds the button by the filter's position. For example, TextFilter Urgent gives
            // index 1 and checks the second button. A value not in filters gives -1 and nothing is
            // checked.
            int filterIndex = Array.IndexOf(filters, pushSettings.TextFilter);
            if (filterIndex >= 0)
            {
                filterRadioGroup.Check(filterRadioButtons[filterIndex].Id);
            }

            // Called directly because the radio handler is suppressed and would not refresh the
            // detail text itself.
            UpdateTextSwitchesDetailedText();

            ignoreControlEvents = false;
        }

        private PushSettings GetPushSettingsInputFromUI()
        {
            // Reads the current state of the controls into a new PushSettings, which SendSettings
            // sends to the server.
            var pushSettings = new PushSettings
            {
                DocumentsEnabled = mainSwitch.Checked
            };
            // When the main switch is off, the radio selection is ignored and Urgent is sent. When
            // it is on, the checked filter is sent, with All as the fallback.
            pushSettings.TextFilter = pushSettings.DocumentsEnabled ? GetSelectedFilter() : PushDocumentFilter.Urgent;

            // Folder entries are added only when the settings' TextEnabled is true. Otherwise, no
            // folder entries are added.
            if (pushSettings.TextEnabled)
            {
                foreach (var (key, sw) in switchForFolderDict)
                {
                    pushSettings.TextFolders.Add(new TextFolderFilter
                    {
                        Type = key,
                        Enabled = sw.Checked
                    });
                }
            }

            return pushSettings;
        }

        /// <summary>
        /// The overlay is recomputed after every change to the loader, so it also stays in step
        /// with the banner.
        /// </summary>
        private void ShowLoader()
        {
            ViewUtil.SetVisibility(loader, true);
            UpdateDummyVisibility();
        }

        private void HideLoader()
        {
            ViewUtil.SetVisibility(loader, false);
            UpdateDummyVisibility();
        }

        /// <summary>
        /// Runs after the first successful load. It sets the flag that hides the explanation banner
        /// and makes LoadSettings read settings instead of sending them. The main activity's
        /// settings badge is then refreshed.
        /// </summary>
        private void OnSettingsShown()
        {
            if (!Settings.Instance.NotificationSettingBannerShown)
            {
                Settings.Instance.NotificationSettingBannerShown = true;
                var mainActivity = Activity as MainActivity;
                mainActivity?.UpdateSettingsBadge();
            }
        }

        private void UpdateSystemSettingsBanner()
        {
            // Notifications count as enabled only if the app may post them and, on Android 8 or
            // later, the basic channel's importance is not None. For example, if app notifications
            // are allowed but that channel is muted, the banner still shows.
            var manager = NotificationManagerCompat.From(Context);
            bool notificationsEnabled = manager.AreNotificationsEnabled();
            if (notificationsEnabled && Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                notificationsEnabled &= manager.GetNotificationChannel(NotificationUtil.ChannelId.GetBasic()).Importance != Android.App.NotificationImportance.None;
            }
            ViewUtil.SetVisibility(systemSettingsBannerView, !notificationsEnabled);
            UpdateDummyVisibility();
        }

        /// <summary>
        /// The overlay shows when the loader or the system banner is visible, and hides only when
        /// neither is.
        /// </summary>
        private void UpdateDummyVisibility()
        {
            bool loaderVisible = ViewUtil.IsVisible(loader);
            bool bannerVisible = ViewUtil.IsVisible(systemSettingsBannerView);
            bool dummyVisibile = loaderVisible || bannerVisible;

            ViewUtil.SetVisibility(dummyView, dummyVisibile);
        }

        /// <summary>
        /// Subscribes the same handlers that UnsubscribeEvents removes, so the two methods must
        /// stay in step.
        /// </summary>
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            mainSwitch.CheckedChange += MainSwitch_CheckedChange;
            foreach (TitledSwitch sw in GetFolderSwitches())
            {
                sw.CheckedChange += FolderSwitch_CheckedChange;
            }

            filterRadioGroup.CheckedChange += FilterRadioGroup_CheckedChange;

            systemSettingsBannerView.ButtonClick += SystemSettingsBannerView_ButtonClick;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            mainSwitch.CheckedChange -= MainSwitch_CheckedChange;
            foreach (TitledSwitch sw in GetFolderSwitches())
            {
                sw.CheckedChange -= FolderSwitch_CheckedChange;
            }

            filterRadioGroup.CheckedChange -= FilterRadioGroup_CheckedChange;

            systemSettingsBannerView.ButtonClick -= SystemSettingsBannerView_ButtonClick;
        }

        // Handlers

        private void MainSwitch_CheckedChange(object sender, bool isChecked)
        {
            // Skips changes made by code while it is updating the controls.
            if (ignoreControlEvents)
            {
                return;
            }

            // Turning the switch on is applied and sent at once. Turning it off is first undone on
            // screen and only takes effect if the user confirms in the dialog.
            if (mainSwitch.Checked)
            {
                YandexMetrica.Implementation.ReportEvent("Пуш-уведомления", "Действие", "Вкл");

                UpdateTextSettingsVisibility();
                SendSettings();
            }
            else
            {
                // Puts the switch back to on with the guard raised, so this revert does not call
                // the handler again.
                ignoreControlEvents = true;
                mainSwitch.Checked = true;
                ignoreControlEvents = false;

                // Only the positive action turns the switch off, reports the event, hides the
                // details and sends. With no negative action, cancelling just leaves the switch
                // on.
                var dialog = new IllustratedMessageDialogFragment(
                    Resource.Drawable.img_notifications_off_hand,
                    title: "Выключить уведомления полностью?",
                    message:
                    "Текстовые уведомления выключаются вместе со счетчиком на иконке.\nРекомендуем оставить настройку включенной, чтобы продолжать видеть количество новых документов.",
                    positiveBtn: "Выключить",
                    negativeBtn: "Отменить",
                    positiveAction: () => 
                    {
                        ignoreControlEvents = true;
                        mainSwitch.Checked = false;
                        ignoreControlEvents = false;

                        YandexMetrica.Implementation.ReportEvent("Пуш-уведомления", "Действие", "Выкл");

                        UpdateTextSettingsVisibility();
                        SendSettings();
                    }, negativeAction: null)
                {
                    // Not cancelable, so the dialog can be dismissed only through one of its two
                    // buttons.
                    Cancelable = false
                };
                (Activity as BaseFragmentActivity).ShowDialogFragment(dialog, "alertDialog");
            }
        }

        private void FolderSwitch_CheckedChange(object sender, bool isChecked)
        {
            if (ignoreControlEvents)
            {
                return;
            }

            // Reports an analytics event named after the switch's title, with its new on or off
            // state, then sends every setting.
            var folderSwitcher = sender as TitledSwitch;
            YandexMetrica.Implementation.ReportEvent("Уведомления по \"" + folderSwitcher.TitleText + "\"", "Действие", folderSwitcher.Checked ? "Вкл" : "Выкл");

            SendSettings();
        }

        private void FilterRadioGroup_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            if (ignoreControlEvents)
            {
                return;
            }

            // Refreshes the folder switches' detail text before sending, so it matches the new
            // filter.
            UpdateTextSwitchesDetailedText();
            SendSettings();
        }

        private void SystemSettingsBannerView_ButtonClick(object sender, EventArgs e)
        {
            LogManager.LogTrace(LogTag,"Going to app's settings");
            // Opens the system notification settings screen for this app. The package name and uid
            // go under several extra keys so the settings screen can identify the app.
            var intent = new Intent();
            intent.SetAction("android.settings.APP_NOTIFICATION_SETTINGS");
            intent.AddFlags(ActivityFlags.NewTask);
            intent.PutExtra("app_package", Context.PackageName);
            intent.PutExtra("app_uid", Context.ApplicationInfo.Uid);
            intent.PutExtra("android.provider.extra.APP_PACKAGE", Context.PackageName);
            Activity.StartActivity(intent);
        }

        private void LoadSettings()
        {
            LogManager.LogTrace(LogTag,"Load settings from server");

            // Cancels any load or send still in flight before starting this load.
            cts?.Cancel();
            cts = new CancellationTokenSource();
            // Started without awaiting. The async method catches its own exceptions and reports
            // them through logs and alerts.
            LoadSettings(cts.Token).DoNotAwait();
        }

        private async Task LoadSettings(CancellationToken ct)
        {
            try
            {
                ShowLoader();

                PushSettings pushSettings;
                // Until the first successful load, SendPushSettings is called with true and no
                // settings instead of reading the current ones, and an auto-enable event is
                // reported.
                if (!Settings.Instance.NotificationSettingBannerShown)
                {
                    YandexMetrica.Implementation.ReportEvent("Автовключение пуш-уведомлений");
                    pushSettings = await dataManager.DocumentsSynchronization.SendPushSettings(true, null);
                }
                else
                {
                    pushSettings = await dataManager.DocumentsSynchronization.GetPushSettings();
                }
                // The server call is not given the token, so cancellation is checked here after it
                // returns. A newer request makes this throw, and its stale result is not applied.
                ct.ThrowIfCancellationRequested();

                ApplyPushSettings(pushSettings);

                HideLoader();

                OnSettingsShown();
            }
            catch (TaskCanceledException ex)
            {
                LogManager.LogInfo(LogTag,$"LoadSettings canceled: {ex}");
            }
            catch (OperationCanceledException ex)
            {
                LogManager.LogInfo(LogTag,$"LoadSettings canceled: {ex}");
            }
            catch (Exception ex)
            {
                // On any other failure the loader is hidden and an alert appears. Retry calls
                // SetNeedsUpdateData, which leads back to UpdateData. The other button leaves the
                // screen by going back.
                LogManager.LogError(LogTag,$"LoadSettings: {ex}");

                HideLoader();

                (Activity as BaseFragmentActivity)?.Alert("Ошибка",
                    "Не удалось получить значения настроек с сервера",
                    "Повторить попытку", "Ок",
                    positiveAction: SetNeedsUpdateData,
                    negativeAction: () => Activity?.OnBackPressed(),
                    cancelable: false);
            }
        }

        private void SendSettings()
        {
            LogManager.LogTrace(LogTag,"Send settings to server");

            cts?.Cancel();
            cts = new CancellationTokenSource();
            // Hidden here because cancelling a load still in flight skips that load's own
            // HideLoader call.
            HideLoader();
            SendSettings(cts.Token).DoNotAwait();
        }

        private async Task SendSettings(CancellationToken ct)
        {
            try
            {
                // The UI is read before the await, so the request carries the state at the moment
                // of the change.
                PushSettings pushSettings = GetPushSettingsInputFromUI();
                pushSettings = await dataManager.DocumentsSynchronization.SendPushSettings(false, pushSettings);
                ct.ThrowIfCancellationRequested();

                // Shows the settings the server returned, which may differ from what was sent. It
                // also refreshes the cache used for rollbacks.
                ApplyPushSettings(pushSettings);
            }
            catch (TaskCanceledException ex)
            {
                LogManager.LogInfo(LogTag,$"SendSettings canceled: {ex}");
            }
            catch (OperationCanceledException ex)
            {
                LogManager.LogInfo(LogTag,$"SendSettings canceled: {ex}");
            }
            catch (Exception ex)
            {
                // Retry sends the current control state again. The other button rolls the controls
                // back to cachedPushSettings, the last state the server confirmed.
                LogManager.LogError(LogTag,$"SendSettings: {ex}");

                (Activity as BaseFragmentActivity)?.Alert("Ошибка",
                    "Не удалось применить настройки",
                    "Повторить попытку", "Ок",
                    positiveAction: SendSettings,
                    negativeAction: RestoreCachedPushSettings,
                    cancelable: false);
            }
        }
    }
}
