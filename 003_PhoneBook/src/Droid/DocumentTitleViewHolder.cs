/*
 * Builds and drives the header of the documents list: a title, a transfer-rights filter strip, a
 * quick-filter strip, a calendar card, three alternative empty-state panels and an error view. The
 * two filter strips report choices back through HandleFilterSelected and
 * HandleTransferRightsFilterSelected, which update local state and raise FilterChanged or
 * TransferRightsFilterChanged. The calendar and the search-on-all button raise their own events
 * directly to subscribers through forwarding event accessors. Callers toggle visibility and item
 * height through the SetHasData, ShowNoDataPanel and HideNoDataPanel group, and the calendar data
 * manager pushes day-number refreshes in through OnDayNumbersUpdated.
 */
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Calendar;
using PhoneBook.Droid.Modules.TransferRights;
using System;
using System.Collections.Generic;
using Utility;
using Utility.Scalable;
using static Android.Util.Xml;

namespace PhoneBook.Droid
{
    public class DocumentTitleViewHolder : TitleViewHolder, Core.Calendar.DocumentsCalendarDataManager.ICallback
    {
        public event EventHandler<Filter> FilterChanged;
        /// <summary>
        /// The accessors hand subscribers straight to the calendar view, so this class never raises
        /// the event itself and the sender seen by handlers is the calendar view.
        /// </summary>
        public event EventHandler CalendarSelectedDateChanged
        {
            add { calendarView.SelectedDateChanged += value; }
            remove { calendarView.SelectedDateChanged -= value; }
        }
        public event EventHandler<Reference> TransferRightsFilterChanged;
        /// <summary>
        /// Subscribers are attached directly to the button's Click event, so the sender is the
        /// button rather than this holder.
        /// </summary>
        public event EventHandler SearchOnAllDocumentsClicked
        {
            add { searchOnAllDocumentsButton.Click += value; }
            remove { searchOnAllDocumentsButton.Click -= value; }
        }

        private readonly LinearLayout headerLayout;

        private readonly ScalableContainerLayout transferRightsFilterContainerLayout;
        private readonly TransferRightsFilterViewHolder transferRightsFilterViewHolder;

        private readonly ScalableContainerLayout filterContainerLayout;
        private readonly DocumentsFilterViewHolder filterViewHolder;

        private readonly CardCalendarView calendarView;

        /// <summary>
        /// Three mutually alternative empty-state panels follow; ShowNoDataPanel makes at most one
        /// of them visible at a time.
        /// </summary>
        private readonly View noDataWithImageView;
        private readonly ImageWithTextViewHolder noDataWithImageViewHolder;

        private readonly View noDataOnlyTextPanel;

        private readonly View noSearchResultPanel;
        private readonly TextView noSearchResultTextView;
        private readonly Button searchOnAllDocumentsButton;

        private readonly View errorView;
        private readonly ImageWithTextViewHolder errorViewHolder;

        /// <summary>
        /// Chooses which empty-state panel ShowNoDataPanel shows and whether the item wraps its
        /// content or fills its parent.
        /// </summary>
        public enum NoDataPanelMode
        {
            Default,
            Calendar,
            Search
        }

        public DateTime? SelectedDate => calendarView.SelectedDate;
        public Filter? SelectedFilter => filterViewHolder.SelectedFilter;

        public DateTime CurrentMonthInCalendar => calendarView.CurrentMonth;

        /// <summary>
        /// Child views must be resolved before the filter holders and drawables are set up, because
        /// later calls such as SetSelectedFilter and SetFilterVisibility use these fields without
        /// null checks.
        /// </summary>
        public DocumentTitleViewHolder(View itemView, string title, bool isSmallTitleTextSize = false) : base(itemView, title, isSmallTitleTextSize)
        {
            headerLayout = itemView.FindViewById<LinearLayout>(Resource.Id.document_root_title_header_layout);

            transferRightsFilterContainerLayout = ItemView.FindViewById<ScalableContainerLayout>(Resource.Id.document_root_header_transfer_right_filter_container_layout);
            transferRightsFilterViewHolder = new TransferRightsFilterViewHolder(transferRightsFilterContainerLayout, HandleTransferRightsFilterSelected);

            filterContainerLayout = ItemView.FindViewById<ScalableContainerLayout>(Resource.Id.document_root_header_filter_quick_filter_container_layout);
            filterViewHolder = new DocumentsFilterViewHolder(filterContainerLayout, HandleFilterSelected);

            calendarView = ItemView.FindViewById<CardCalendarView>(Resource.Id.root_header_calendar_view);

            noDataWithImageView = itemView.FindViewById(Resource.Id.document_root_no_data_with_image_layout);
            noDataWithImageViewHolder = new ImageWithTextViewHolder(noDataWithImageView);
            TextViewCompat.SetTextAppearance(noDataWithImageViewHolder.TitleTextView, Resource.Style.BlackH3_Bold);

            // These defaults can be replaced later through SetNoDataImage and SetNoDataTitle.
            SetNoDataImage(Resource.Drawable.no_data_image);
            SetNoDataTitle(Context.GetText(Resource.String.list_of_documents_empty_list_text));

            noDataOnlyTextPanel = itemView.FindViewById(Resource.Id.document_root_no_data_only_text_panel_layout);

            noSearchResultPanel = itemView.FindViewById(Resource.Id.document_root_no_search_data_panel_layout);
            noSearchResultTextView = itemView.FindViewById<TextView>(Resource.Id.document_root_no_search_data_fragment_text);
            searchOnAllDocumentsButton = itemView.FindViewById<Button>(Resource.Id.document_root_no_search_data_fragment_button);
            searchOnAllDocumentsButton.Background = SearchOnAllDocumentsButtonBackground();

            errorView = itemView.FindViewById(Resource.Id.document_error_view);
            errorViewHolder = new ImageWithTextViewHolder(errorView);
            TextViewCompat.SetTextAppearance(errorViewHolder.TitleTextView, Resource.Style.BlackH3_Bold);
            // The error view reuses the image-with-text holder, but unlike the no-data view it
            // also shows its subtitle line.
            ViewUtil.SetVisibility(errorViewHolder.SubtitleTextView, true);

            SetDataToErrorViewHolder();
        }

        protected override int TitleTextViewId => Resource.Id.document_root_title_header_layout_title;
        protected override int TitleSmallTextSize => GetDimensionInt(Resource.Dimension.small_title_text_size);

        private void SetDataToErrorViewHolder()
        {
            errorViewHolder.ImageView.SetImageResource(Resource.Drawable.skykeeper_calendar);
            errorViewHolder.TitleTextView.Text = Context.GetText(Resource.String.document_root_header_no_data_title);
            errorViewHolder.SubtitleTextView.Text = Context.GetText(Resource.String.document_root_header_no_data_message);
        }

        /// <summary>
        /// Builds the button background in code: a white rectangle with rounded corners and a thin
        /// semi-transparent stroke. Each call returns a new drawable.
        /// </summary>
        private Drawable SearchOnAllDocumentsButtonBackground()
        {
            var drawable = new GradientDrawable();
            drawable.SetShape(ShapeType.Rectangle);

            drawable.SetColor(GetColor(Resource.Color.white_text_color));
            drawable.SetCornerRadius(GetDimensionInt(Resource.Dimension.dialog_button_margin));
            drawable.SetStroke(GetDimensionInt(Resource.Dimension.dialog_thin_frame_width), GetColor(Resource.Color.black_transparent_color));

            return drawable;
        }

        /// <summary>
        /// Keeps one rule: the calendar is shown only when the filter strip is visible and the
        /// Calendar filter is chosen. SetFilterVisibility enforces the same rule from the other
        /// side.
        /// </summary>
        public void SetSelectedFilter(Filter filter)
        {
            filterViewHolder.SetSelectedFilter(filter);

            var isCalendarVisible = ViewUtil.IsVisible(filterContainerLayout) && filter is Filter.Calendar;
            ViewUtil.SetVisibility(calendarView, isCalendarVisible);
        }

        public void ConfigureCalendar(DateTime startDate, DateTime? minDate, DateTime? maxDate)
        {
            calendarView.Configure(startDate, minDate, maxDate);
        }

        public bool SetSelectedDate(DateTime date)
        {
            return calendarView.SetSelectedDate(date);
        }

        public void SetCalendarDelegate(ICalendarDelegate calendarDelegate)
        {
            calendarView.SetDelegate(calendarDelegate);
        }

        public void SetHeaderVisibility(bool visible)
        {
            ViewUtil.SetVisibility(headerLayout, visible);
        }

        public void SetHeaderBackgroundResource(int backgroundResId)
        {
            headerLayout.SetBackgroundResource(backgroundResId);
        }

        /// <summary>
        /// With data, or when alwaysWrapContent is set, the item wraps its content. With no data
        /// and alwaysWrapContent false, it fills the parent so the image panel takes the whole list
        /// area.
        /// </summary>
        public void SetHasData(bool hasData, bool alwaysWrapContent)
        {
            noDataWithImageView.Visibility = hasData ? ViewStates.Gone : ViewStates.Visible;
            ItemView.LayoutParameters.Height = hasData || alwaysWrapContent ? ViewGroup.LayoutParams.WrapContent : ViewGroup.LayoutParams.MatchParent;
        }

        public void ShowNoDataPanel(NoDataPanelMode mode)
        {
            switch (mode)
            {
                case NoDataPanelMode.Calendar:
                    ViewUtil.SetVisibility(noDataWithImageView, false);
                    ViewUtil.SetVisibility(noDataOnlyTextPanel, true);
                    ViewUtil.SetVisibility(noSearchResultPanel, false);
                    ItemView.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                    break;
                case NoDataPanelMode.Search:
                    ViewUtil.SetVisibility(noDataWithImageView, false);
                    ViewUtil.SetVisibility(noDataOnlyTextPanel, false);
                    ViewUtil.SetVisibility(noSearchResultPanel, true);
                    ItemView.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                    break;
                default:
                    // The image panel appears only while the error view is hidden, so the two
                    // never show at once through this path.
                    ViewUtil.SetVisibility(noDataWithImageView, !ViewUtil.IsVisible(errorView));
                    ViewUtil.SetVisibility(noDataOnlyTextPanel, false);
                    ViewUtil.SetVisibility(noSearchResultPanel, false);
                    ItemView.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                    break;
            }
        }

        public void HideNoDataPanel()
        {
            ViewUtil.SetVisibility(noDataWithImageView, false);
            ViewUtil.SetVisibility(noDataOnlyTextPanel, false);
            ItemView.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
        }

        public void SetTitleAttrs(int titleBottomOffset)
        {
            TitleTextView.SetPadding(TitleTextView.PaddingLeft, TitleTextView.PaddingTop, TitleTextView.PaddingRight, titleBottomOffset);
        }

        public void SetNoDataImage(int imageResId)
        {
            noDataWithImageViewHolder.ImageView.SetImageResource(imageResId);
        }

        public void SetNoDataTitle(string title)
        {
            noDataWithImageViewHolder.TitleTextView.Text = title;
        }

        public void SetFilterVisibility(bool isVisible)
        {
            ViewUtil.SetVisibility(filterContainerLayout, isVisible);
            ViewUtil.SetVisibility(calendarView, isVisible && filterViewHolder.SelectedFilter == Filter.Calendar);
        }

        /// <summary>
        /// GetRelativeTop's result is negated before comparing. For example, a result of -120 gives
        /// 120, and a header bottom of 80 then returns true because the header's bottom edge lies
        /// above that offset.
        /// </summary>
        public bool CheckHeaderVisible(View parentView)
        {
            var relativeTop = -ViewUtil.GetRelativeTop(ItemView, parentView);
            return headerLayout.Bottom < relativeTop;
        }

        public void SetErrorViewVisibility(bool isVisible)
        {
            ViewUtil.SetVisibility(errorView, isVisible);
        }

        /// <summary>
        /// Selection and calendar visibility are updated before FilterChanged fires, so handlers
        /// that read SelectedFilter or the calendar state see the new filter.
        /// </summary>
        private void HandleFilterSelected(Filter filter)
        {
            SetSelectedFilter(filter);
            FilterChanged?.Invoke(this, filter);
        }

        public void SetTransferRightsFilterVisibility(bool isVisible)
        {
            ViewUtil.SetVisibility(transferRightsFilterContainerLayout, isVisible);
        }

        public void SetTransferRightsFilters(List<Reference> transferRightsFolders)
        {
            transferRightsFilterViewHolder.SetData(transferRightsFolders);
        }

        private void HandleTransferRightsFilterSelected(Reference reference)
        {
            TransferRightsFilterChanged?.Invoke(this, reference);
        }

        public void SetNoSearchResultText(string text)
        {
            noSearchResultTextView.Text = text;
        }

        public void SetNoSearchResultButtonVisibility(bool isVisibility)
        {
            ViewUtil.SetVisibility(searchOnAllDocumentsButton, isVisibility);
        }

        /// <summary>
        /// Callback from the documents calendar data manager; it passes the month straight to the
        /// calendar view so that view can refresh its day numbers.
        /// </summary>
        public void OnDayNumbersUpdated(DateTime month)
        {
            calendarView.NotifyDayNumbersUpdated(month);
        }
    }
}
