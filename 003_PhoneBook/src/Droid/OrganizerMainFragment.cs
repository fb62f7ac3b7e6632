/*
 * Shows one week of daily stats as seven equal-height rows, with toolbar arrows that move the week
 * back or forward seven days and a subtitle showing the date range. DateFrom is the shared state:
 * each week change updates the subtitle, resets every row to its new date with ClearDays and calls
 * UpdateData. UpdateData cancels any running load and starts LoadData, which fetches document
 * stats in parallel with order stats when orders are enabled, fills the rows and shows the error
 * panel on failure. Taps on a row's cells open a list fragment for that date, and a tab-bar reset
 * returns to the week containing today.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Utility;
using PhoneBook.Droid.Views;
using Utility;
using Utility.Logger;
using YandexMetricaPCL;

namespace PhoneBook.Droid
{
    public class OrganizerMainFragment : BaseUpdatableFragment, ITabBarFragment
    {
        /// <summary>
        /// Number of rows and the step used by the week arrows.
        /// </summary>
        private const int daysInWeek = 7;

        private ToolbarImageButtonItem backBtnItem;
        private ToolbarTitleItem titleItem;
        private ToolbarImageButtonItem forwardBtnItem;

        private ScrollView contentScrollView;
        private View errorView;
        private FrameLayout loader;

        /// <summary>
        /// Row i shows DateFrom plus i days. The array is filled in OnCreateView, so anything that
        /// iterates it needs the view built first.
        /// </summary>
        private readonly OrganizerDayView[] dayViews = new OrganizerDayView[daysInWeek];

        /// <summary>
        /// Document stats from the last load that finished without cancellation or error; the
        /// control-cell handler looks days up in it by date.
        /// </summary>
        private List<DailyStats> docStatsList;

        /// <summary>
        /// First day of the shown week; DateTo is six days later, so the range covers seven days
        /// inclusive.
        /// </summary>
        private DateTime DateFrom { get; set; } = DateTime.Today.StartOfWeek(DayOfWeek.Monday);

        private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;
        private string LogTag => "OrganizerMainFragment";

        private DateTime DateTo => DateFrom.AddDays(6);

        /// <summary>
        /// Held by the newest load; cancelling it makes an older LoadData drop its results and
        /// leave the loader and error panel to the newer one.
        /// </summary>
        private CancellationTokenSource loadCts;

        public OrganizerMainFragment()
        {
        }

        public static OrganizerMainFragment NewInstance()
        {
            return new OrganizerMainFragment();
        }

        public override bool IsAppBarVisible => true;

        public override bool IsTabBarVisible => true;

        public override int StatusBarColorResId => AppBarColorResId;

        public override int AppBarColorResId => Resource.Color.organizer_color;

        public override bool IsToolbarFreeHeight => true;

        public override IEnumerable<ToolbarBaseItem> LeftButtonItems
        {
            get
            {
                yield return backBtnItem;
            }
        }

        public override ToolbarBaseItem TitleItem => titleItem;

        public override IEnumerable<ToolbarBaseItem> RightButtonItems
        {
            get
            {
                yield return forwardBtnItem;
            }
        }

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The toolbar items are created here; the Left, Title and Right item properties return
            // these fields, and UpdateSubtitle needs titleItem, so it has to come last.
            backBtnItem = new ToolbarImageButtonItem(Resource.Drawable.ic_arrow_left)
            {
                ClickAction = GoToPreviousWeek
            };

            titleItem = ToolbarTitleItem.CreateForOrganizer();
            titleItem.SetTitle("Контроль");

            forwardBtnItem = new ToolbarImageButtonItem(Resource.Drawable.ic_arrow_right)
            {
                ClickAction = GoToNextWeek
            };

            UpdateSubtitle();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            if (view != null)
            {
                return view;
            }

            FrameLayout rootView = new FrameLayout(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };
            view = rootView;

            // FillViewport stretches the content to the screen height, which the weighted
            // zero-height rows need in order to share it evenly.
            contentScrollView = new ScrollView(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                FillViewport = true
            };
            rootView.AddView(contentScrollView);

            LinearLayout mainLayout = new LinearLayout(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Orientation = Orientation.Vertical
            };
            contentScrollView.AddView(mainLayout);

            // One separator above the first row and one after each row gives eight separators for
            // seven rows.
            mainLayout.AddView(CreateSeparator());

            for (int i = 0; i < daysInWeek; i++)
            {
                OrganizerDayView oneView = CreateDayView();
                mainLayout.AddView(oneView);
                mainLayout.AddView(CreateSeparator());

                dayViews[i] = oneView;
            }

            // Gives each row its date before any stats arrive.
            ClearDays();

            // The error panel and loader lie over the scroll view in the frame; the loader is
            // added last, so it draws on top of both.
            errorView = inflater.Inflate(Resource.Layout.error_panel_no_orders, null);
            ViewUtil.SetVisibility(errorView, false);
            rootView.AddView(errorView, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            errorView.FindViewById<ImageView>(Resource.Id.imageView).SetImageResource(Resource.Drawable.ic_exclamation_box_big);
            TextView errHeaderView = errorView.FindViewById<TextView>(Resource.Id.textViewTitle);
            errHeaderView.Text = Context.GetText(Resource.String.error);
            TextViewCompat.SetTextAppearance(errHeaderView, Resource.Style.PhoneBook_H2_Secondary);
            TextView errMessageView = errorView.FindViewById<TextView>(Resource.Id.textViewText);
            errMessageView.Text = Context.GetText(Resource.String.connection_error);
            ViewUtil.SetVisibility(errMessageView, true);

            loader = new LoaderView(Context);
            rootView.AddView(loader);

            return view;
        }

        private View CreateSeparator()
        {
            var view = new View(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewUtil.DpToPxInt(1))
            };
            view.SetBackgroundColor(GetColor(Resource.Color.separator_light));
            return view;
        }

        private OrganizerDayView CreateDayView()
        {
            // Height 0 with weight 1 makes the seven rows split the height equally.
            OrganizerDayView view = new OrganizerDayView(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0)
                {
                    Weight = 1,
                }
            };

            view.SetPaddingHorizontal(GetDimensionInt(Resource.Dimension.organizer_hor_padding));
            view.SetPaddingVertical(ViewUtil.DpToPxInt(5));

            // The orders cell is shown only when orders are enabled, which matches LoadData
            // requesting order stats only in that case.
            view.SetOrderItemVisibility(dataManager.IsOrdersEnabled);

            return view;
        }

        protected override void UpdateData()
        {
            HideError();
            ShowLoader();

            // Cancelling before replacing lets only the newest load update the rows; the load is
            // not awaited, so this returns at once with the loader showing.
            loadCts?.Cancel();
            loadCts = new CancellationTokenSource();
            LoadData(loadCts.Token).DoNotAwait();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // Every entry must already exist, which holds only after OnCreateView.
            foreach (OrganizerDayView dayView in dayViews)
            {
                dayView.OrderClicked += DayView_OrderClicked;
                dayView.ControlClicked += DayView_ControlClicked;
                dayView.DocClicked += DayView_DocClicked;
            }
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            foreach (OrganizerDayView dayView in dayViews)
            {
                dayView.OrderClicked -= DayView_OrderClicked;
                dayView.ControlClicked -= DayView_ControlClicked;
                dayView.DocClicked -= DayView_DocClicked;
            }
        }

        private void UpdateSubtitle()
        {
            // d.MM.yyyy prints the day without a leading zero and the month with two digits, e.g.
            // 3.03.yyyy — 9.03.yyyy with the year filled in.
            string subtitle = $"{DateFrom:d.MM.yyyy} — {DateTo:d.MM.yyyy}";
            titleItem.SetSubtitle(subtitle);
        }

        private void GoToPreviousWeek()
        {
            LogManager.LogTrace(LogTag, nameof(GoToPreviousWeek));

            YandexMetrica.Implementation.ReportEvent("Переход на неделю назад в блоке Контроль");

            // The new DateFrom feeds both the subtitle and the row dates, and ClearDays takes the
            // old week's stats off the rows before the new load starts.
            DateFrom = DateFrom.AddDays(-daysInWeek);
            UpdateSubtitle();
            ClearDays();
            UpdateData();
        }

        private void GoToNextWeek()
        {
            LogManager.LogTrace(LogTag, nameof(GoToNextWeek));

            YandexMetrica.Implementation.ReportEvent("Переход на неделю вперед в блоке Контроль");

            DateFrom = DateFrom.AddDays(daysInWeek);
            UpdateSubtitle();
            ClearDays();
            UpdateData();
        }

        private void ShowLoader()
        {
            ViewUtil.SetVisibility(loader, true);
        }

        private void HideLoader()
        {
            ViewUtil.SetVisibility(loader, false);
        }

        private void ShowError()
        {
            ViewUtil.SetVisibility(errorView, true);
            ViewUtil.SetVisibility(contentScrollView, false);
        }

        private void HideError()
        {
            ViewUtil.SetVisibility(errorView, false);
            ViewUtil.SetVisibility(contentScrollView, true);
        }

        private void ClearDays()
        {
            DateTime date = DateFrom;
            for (int i = 0; i < daysInWeek; i++)
            {
                dayViews[i].Clear(date.AddDays(i));
            }
        }

        /// <summary>
        /// Maps a cell's mode to the state label in the analytics message; any other mode gives an
        /// empty label.
        /// </summary>
        private string GetStateName(OrganizerDayView.Mode mode)
        {
            return mode switch
            {
                OrganizerDayView.Mode.Failure => "просрочено",
                OrganizerDayView.Mode.Success => "выполнено",
                OrganizerDayView.Mode.Actual => "не выполнено",
                _ => string.Empty
            };
        }

        private void DayView_OrderClicked(object sender, (DateTime date, OrganizerDayView.Mode) e)
        {
            string yaMessage = "Нажатие на ячейку столбца Задания в блоке Контроль (Состояние:" + GetStateName(e.Item2) + ")";
            LogManager.LogTrace(LogTag, $"{yaMessage} ({e.date:dd.MM.yyyy})");
            YandexMetrica.Implementation.ReportEvent(yaMessage);

            OrganizerOrderListFragment fragment = OrganizerOrderListFragment.NewInstance(e.date);
            FragmentActivity.AddFragment(fragment);
        }

        private void DayView_ControlClicked(object sender, (DateTime date, OrganizerDayView.Mode) e)
        {
            string yaMessage = "Нажатие на ячейку столбца Контроль в блоке Контроль (Состояние:" + GetStateName(e.Item2) + ")";
            LogManager.LogTrace(LogTag, $"{yaMessage} ({e.date:dd.MM.yyyy})");
            YandexMetrica.Implementation.ReportEvent(yaMessage);

            // No stats entry may match the clicked date, for example before the week's stats have
            // loaded or after a failed load; the tap is then ignored.
            DailyStats dayStats = docStatsList?.FirstOrDefault(x => x.Date == e.date);
            if (dayStats == null)
            {
                return;
            }
            // True when the day's OnControlOrderCount is non-zero, e.g. 0 gives false and 3 gives
            // true.
            bool hasDeliveredOrders = dayStats.OnControlOrderCount != 0;
            OrganizerControlListFragment fragment = OrganizerControlListFragment.NewInstance(e.date, hasDeliveredOrders);
            FragmentActivity.AddFragment(fragment);
        }

        private void DayView_DocClicked(object sender, DateTime date)
        {
            string yaMessage = "Нажатие на ячейку столбца Документы в блоке Контроль";
            LogManager.LogTrace(LogTag, $"{yaMessage} ({date:dd.MM.yyyy})");
            YandexMetrica.Implementation.ReportEvent(yaMessage);

            OrganizerDocumentListFragment fragment = OrganizerDocumentListFragment.NewInstance(date);
            FragmentActivity.AddFragment(fragment);
        }

        void ITabBarFragment.Reset()
        {
            DateTime today = DateTime.Today;
            // Both ends are inclusive, so any day from DateFrom through DateFrom plus six counts
            // as the current week and nothing reloads.
            if (DateFrom <= today && today <= DateTo)
            {
                // Текущая неделя уже открыта
                return;
            }

            LogManager.LogTrace(LogTag, "Go to current week");

            DateFrom = today.StartOfWeek(DayOfWeek.Monday);
            UpdateSubtitle();
            ClearDays();
            UpdateData();
        }

        /// <summary>
        /// The inner catch handles failures of the fetch and fill, and the outer finally hides the
        /// loader in every outcome except cancellation.
        /// </summary>
        private async Task LoadData(CancellationToken ct)
        {
            try
            {
                try
                {
                    List<DailyStats> loadedDocStats = null;
                    // Each fetch runs through Task.Run and stores its result in a captured local;
                    // WhenAll waits for both and rethrows into the catch below if either fails.
                    List<Task> tasks = new List<Task>
                    {
                        Task.Run(async () => loadedDocStats = await dataManager.DocumentsSynchronization.GetDailyStats(DateFrom, DateTo))
                    };

                    List<Core.Orders.DailyStats> orderStatsList = null;
                    if (dataManager.IsOrdersEnabled)
                    {
                        tasks.Add(Task.Run(async () => orderStatsList = await dataManager.OrderSynchronization.GetDailyStats(DateFrom, DateTo)));
                    }

                    await Task.WhenAll(tasks);

                    // A newer UpdateData cancelled this load, so its results are dropped before
                    // they touch docStatsList or the rows.
                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }

                    docStatsList = loadedDocStats;

                    // Pairs stats with rows by position, not by date: entry i fills row i, and the
                    // order stats list is read with the same i. The loop stops at the shorter of
                    // the stats list and the seven rows, and a null order list passes null order
                    // stats to every row.
                    for (int i = 0; i < docStatsList.Count && i < dayViews.Length; i++)
                    {
                        DailyStats docStats = docStatsList[i];
                        Core.Orders.DailyStats orderStats = orderStatsList?[i];
                        dayViews[i].SetStats(docStats, orderStats);
                    }
                }
                catch (Exception ex)
                {
                    LogManager.LogError(LogTag, ex.ToString());

                    // A failure that was not cancelled puts the rows back to bare dates and swaps
                    // the scroll view for the error panel until the next UpdateData hides it.
                    if (!ct.IsCancellationRequested)
                    {
                        ClearDays();
                        ShowError();
                    }
                }
            }
            finally
            {
                // A cancelled load leaves the loader alone, because the newer load has shown it
                // and will hide it.
                if (!ct.IsCancellationRequested)
                {
                    HideLoader();
                }
            }
        }
    }
}
