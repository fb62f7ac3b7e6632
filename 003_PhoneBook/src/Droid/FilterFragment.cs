/*
 * Lets the user edit an order search filter made of a from/to user and two optional date ranges,
 * deadline and creation, and hands the result back through the Applied event. Initial values are
 * copied from a passed request into five nullable fields. The view holders write picker and user
 * changes back into those fields, and each change re-checks whether the save button is enabled.
 * Saving builds a fresh request with dates widened to whole days, raises Applied and navigates
 * back. The toolbar reset clears everything, raises Applied with null and also navigates back.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;


namespace PhoneBook.Droid
{
    public class FilterFragment : CustomizableFragment
    {

        /// <summary>
        /// Filter state: each field stays null until set, and a null field means that criterion is
        /// left out of the built request.
        /// </summary>
        private Core.Orders.OrderUser fromTo;
        private DateTime? deadlineStartDate;
        private DateTime? deadlineEndDate;
        private DateTime? orderStartDate;
        private DateTime? orderEndDate;

        private Core.Orders.OrderSearchRequest searchRequest;

        private ToolbarTextButtonItem resetButtonItem;

        private OrderTitleSubtitleViewHolder headerViewHolder;
        private OrderTitleSubtitleViewHolder fromToViewHolder;
        private DatePeriodPickerViewHolder deadlinePeriodPickerViewHolder;
        private DatePeriodPickerViewHolder orderDatePeriodPickerViewHolder;

        private Button actionButton;

        /// <summary>
        /// Chooses which caption the from/to row shows. It is set only through the private
        /// constructor, so a fragment made by the parameterless constructor has it false.
        /// </summary>
        private readonly bool isTodoFilter;

        public static FilterFragment NewInstance(
            bool isTodoFilter,
            Core.Orders.OrderSearchRequest searchRequest

            )
        {
            // Routes to the private constructor, which takes the initial filter values from the
            // request.
            return new FilterFragment(
                isTodoFilter,
                searchRequest);
        }

        //Public parameterless constructor is required
        public FilterFragment() : base() { }

        private FilterFragment(
            bool isTodoFilter,
            Core.Orders.OrderSearchRequest searchRequest
            ) : base()
        {
            this.isTodoFilter = isTodoFilter;

            // A null request leaves every filter field null, so the screen opens with an empty
            // filter and a disabled save button.
            if (searchRequest != null)
            {
                fromTo = searchRequest.User;
                deadlineStartDate = searchRequest.DeadlineDateFrom;
                deadlineEndDate = searchRequest.DeadlineDateTo;
                orderStartDate = searchRequest.CreatedDateFrom;
                orderEndDate = searchRequest.CreatedDateTo;
            }
        }

        /// <summary>
        /// Null when the host activity is not a BaseFragmentActivity; the from/to click handler
        /// uses it to show the user search dialog.
        /// </summary>
        private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        //Filter values

        private bool IsFilterEmpty => fromTo == null
                            && deadlineStartDate == null
                            && deadlineEndDate == null
                            && orderStartDate == null
                            && orderEndDate == null;

        //CustomizableFragment's members

        public override int IconResId => Resource.Drawable.back_arrow;

        public override int StatusBarColorResId => AppBarColorResId;

        public override int AppBarColorResId => Resource.Color.white_2;

        //ToolbarItemChangeable's members
        public override IEnumerable<ToolbarBaseItem> RightButtonItems
        {
            get
            {
                return new ToolbarTextButtonItem[] { resetButtonItem };
            }
        }

        //Fragment's members

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The reset action clears all criteria, reports null to Applied rather than an empty
            // request, then leaves the screen.
            resetButtonItem = new ToolbarTextButtonItem(GetText(Resource.String.btn_reset_caption))
            {
                ClickAction = () =>
                {
                    Reset();

                    Applied?.Invoke(this, null);

                    GoBack();
                }
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Reuses the view already built for this instance, so the view holders and their event
            // handlers are wired only once.
            if (view != null)
                return view;

            view = inflater.Inflate(Resource.Layout.frag_filter, container, false);

            var backColor = Resource.Color.white_2;
            // One horizontal padding value is shared by the header and from/to rows.
            var horizontalPadding = Context.Resources.GetDimensionInt(Resource.Dimension.side_offset_large);

            headerViewHolder = new OrderTitleSubtitleViewHolder(view.FindViewById(Resource.Id.layout_header))
            {
                TitleText = GetString(Resource.String.title_frag_filter),
                NeedToHideSubtitleWhenNoText = true
            };
            headerViewHolder.TitleTextView.SetTextColor(GetColor(Resource.Color.naviy_blue, null));
            headerViewHolder.TitleTextView.SetTextSize(Android.Util.ComplexUnitType.Sp, 28);
            headerViewHolder.TitleTextView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            headerViewHolder.SetViewBackgroundResource(backColor);
            headerViewHolder.SetItemHorizontalPadding(horizontalPadding);
            headerViewHolder.SetItemPaddingTop(0);

            // The caption depends on the filter kind, and the same caption is later passed on as
            // the search dialog's title.
            fromToViewHolder = new OrderTitleSubtitleViewHolder(view.FindViewById(Resource.Id.layout_fromTo))
            {
                TitleText = GetText(
                    isTodoFilter
                    ? Resource.String.lbl_resolution_from_to
                    : Resource.String.lbl_assignment_from_to)
            };
            fromToViewHolder.TitleTextView.SetTextColor(GetColor(Resource.Color.black_tertiary, null));
            fromToViewHolder.TitleTextView.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
            fromToViewHolder.TitleTextView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            fromToViewHolder.SetViewBackgroundResource(backColor);
            fromToViewHolder.SetItemHorizontalPadding(horizontalPadding);
            fromToViewHolder.Click += HandleFromToViewHolderClick;

            deadlinePeriodPickerViewHolder = new DatePeriodPickerViewHolder(view.FindViewById(Resource.Id.layout_deadline_period));
            deadlinePeriodPickerViewHolder.SetViewBackgroundResource(backColor);
            deadlinePeriodPickerViewHolder.SetTitle(GetText(Resource.String.lbl_deadline_period));
            // Each picker change writes straight into its field and re-checks the save button, so
            // the fields track what the pickers show.
            deadlinePeriodPickerViewHolder.StartDateChanged += (_, startDate) => { deadlineStartDate = startDate; UpdateActionButtonState(); };
            deadlinePeriodPickerViewHolder.EndDateChanged += (_, endDate) => { deadlineEndDate = endDate; UpdateActionButtonState(); };

            orderDatePeriodPickerViewHolder = new DatePeriodPickerViewHolder(view.FindViewById(Resource.Id.layout_order_period));
            orderDatePeriodPickerViewHolder.SetViewBackgroundResource(backColor);
            orderDatePeriodPickerViewHolder.SetTitle(GetText(Resource.String.lbl_order_period));
            orderDatePeriodPickerViewHolder.StartDateChanged += (_, startDate) => { orderStartDate = startDate; UpdateActionButtonState(); };
            orderDatePeriodPickerViewHolder.EndDateChanged += (_, endDate) => { orderEndDate = endDate; UpdateActionButtonState(); };

            actionButton = view.FindViewById<Button>(Resource.Id.btn_action);
            actionButton.Text = GetText(Resource.String.btn_save_caption);
            actionButton.Click += (a, b) => ActionButtonClicked();

            // Pushes the field values copied from the request into the rows and pickers; it needs
            // every holder and the button created above.
            UpdateAll();

            return view;
        }

        private void UpdateAll()
        {
            UpdateFromToText();

            deadlinePeriodPickerViewHolder.StartDate = deadlineStartDate;
            deadlinePeriodPickerViewHolder.EndDate = deadlineEndDate;

            orderDatePeriodPickerViewHolder.StartDate = orderStartDate;
            orderDatePeriodPickerViewHolder.EndDate = orderEndDate;

            UpdateActionButtonState();
        }

        private void UpdateFromToText()
        {
            // With no selected user the subtitle is empty.
            fromToViewHolder.SubtitleText = fromTo?.ShortName ?? string.Empty;
        }

        private void UpdateActionButtonState()
        {
            // Save is enabled as soon as any one criterion is set, for example only a deadline
            // start date.
            actionButton.Enabled = !IsFilterEmpty;
        }

        //Internals
        private void Reset()
        {
            // Fields are cleared first, then each row is refreshed; the pickers need their own
            // Reset because UpdateFromToText only covers the from/to row.
            fromTo = null;
            deadlineStartDate = null;
            deadlineEndDate = null;
            orderStartDate = null;
            orderEndDate = null;

            UpdateFromToText();

            deadlinePeriodPickerViewHolder.Reset();
            orderDatePeriodPickerViewHolder.Reset();

            UpdateActionButtonState();
        }

        /// <summary>
        /// Closes this screen through the activity's back handling.
        /// </summary>
        private void GoBack() => Activity.OnBackPressed();

        //Publics

        public event EventHandler<Core.Orders.OrderSearchRequest> Applied;

        //Internals

        private void ActionButtonClicked()
        {
            // A new request is built each time, so criteria cleared since an earlier save are not
            // carried over.
            searchRequest = new Core.Orders.OrderSearchRequest();

            if (fromTo != null)
                searchRequest.User = fromTo;

            // Start dates are truncated to midnight: a pick at 14:30 becomes 00:00 of that day.
            if (deadlineStartDate != null)
                searchRequest.DeadlineDateFrom = deadlineStartDate.Value.Date;

            // End dates become the last minute of the chosen day: Date gives that day's midnight,
            // adding a day gives the next midnight, and subtracting a minute gives 23:59, so the
            // range covers the whole end day.
            if (deadlineEndDate != null)
                searchRequest.DeadlineDateTo = deadlineEndDate.Value.Date.AddDays(1).AddMinutes(-1);

            if (orderStartDate != null)
                searchRequest.CreatedDateFrom = orderStartDate.Value.Date;

            if (orderEndDate != null)
                searchRequest.CreatedDateTo = orderEndDate.Value.Date.AddDays(1).AddMinutes(-1);

            // Listeners get the built request here; the reset path sends null instead.
            Applied?.Invoke(this, searchRequest);

            GoBack();
        }

        private void HandleFromToViewHolderClick(object sender, EventArgs e)
        {
            // The sender's title, which is the from/to caption, becomes the search dialog's title.
            var fragment = OrderProfileSearchFragment.NewInstance((sender as OrderTitleSubtitleViewHolder).TitleText);
            // The chosen user replaces the filter's user, then the subtitle and save button are
            // refreshed.
            fragment.UserSelected += (_, user) =>
            {
                this.fromTo = user;
                UpdateFromToText();
                UpdateActionButtonState();
            };

            FragmentActivity.ShowDialogFragment(fragment, "alertDialog");
        }
    }
}
