/*
 * A deadline control that takes a deadline either as a count of days or as a calendar date chosen
 * while the switch is on. In entry mode the count is typed into a text field; otherwise it is
 * picked from a horizontal list of preset chips. Initialize inflates the layout, wires the
 * handlers and limits the calendar to today onward. UpdateFromSwitch decides whether the picker is
 * active, dims or locks the unused inputs, and refreshes the date label. Edits from the field, the
 * chips, the switch or the calendar pass through HandleDaysCountChanged or
 * HandleCalendarDataChange, which update the public properties and raise DaysCountSelected,
 * DateSelected or DateUnset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Bottomsheet;
using Google.Android.Material.FloatingActionButton;
using Google.Android.Material.Switch;
using Utility;

namespace PhoneBook.Droid;

public class DeadlineView : RelativeLayout
{
	/// <summary>
	/// CalendarView works in milliseconds while the timestamp helpers work in seconds, so values
	/// are multiplied or divided by this when crossing between them.
	/// </summary>
	private const long MillisecondsPerSecond = 1000;

	/// <summary>
	/// An int, so it is used as alpha 1.0, which is full opacity.
	/// </summary>
	private const int VisibleAlpha = 1;

	private const float DisabledAlpha = 0.4f;
	/// <summary>
	/// True shows the typed days field; false shows the preset chip list instead.
	/// </summary>
	private bool isEntryMode = true;
	private LinearLayout headerLayout;
	private LinearLayout dateLayout;
	private TextView dateView;
	private RecyclerView recyclerView;
	private EditText daysInputField;
	private ImageButton tooltipButton;
	private ImageView iconView;
	private TextView captionView;
	private Switch chooseDateSwitch;
	private CalendarView calendarView;
	private View dummyView;
	private DaysCountChooseAdapter adapter;
	/// <summary>
	/// When set, the date row is hidden and IsFromPicker is forced to false whatever the switch
	/// says.
	/// </summary>
	private bool onlyDays;
	/// <summary>
	/// Remembered from the last SetEnabled call; DummyView_Click reads it to decide whether to
	/// raise the tooltip event.
	/// </summary>
	private bool isAllowedToShowTooltipBtn;
	private DateTime minDate;

	/// <summary>
	/// Refreshed only while the picker is active, so it can keep an older value after the switch is
	/// turned off.
	/// </summary>
	public DateTime? DateFromPicker { get; private set; }
	/// <summary>
	/// Null means no count is chosen, which includes an empty field and the chip at the default
	/// position.
	/// </summary>
	public int? EnteredDaysCount { get; private set; }
	public bool IsFromPicker { get; private set; }

	public event EventHandler<int> DaysCountSelected;
	public event EventHandler<DateTime> DateSelected;
	public event EventHandler DateUnset;
	public event EventHandler ShowDeadlineBlockedTooltip;
	public DeadlineView(Context context) : base(context)
	{
		this.Initialize();
	}

	public DeadlineView(Context context, IAttributeSet attrs) : base(context, attrs)
	{
		this.Initialize();
	}

	public DeadlineView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
	{
		this.Initialize();
	}

	public DeadlineView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
	{
		this.Initialize();
	}

	protected DeadlineView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
	{
		this.Initialize();
	}

	private void Initialize()
	{
		this.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
		Inflate(this.Context, Resource.Layout.deadline_view_layout, this);
		this.headerLayout = this.FindViewById<LinearLayout>(Resource.Id.headerLayout);
		this.dateLayout = this.FindViewById<LinearLayout>(Resource.Id.dateLayout);
		this.dateView = this.FindViewById<TextView>(Resource.Id.dateView);
		this.daysInputField = this.FindViewById<EditText>(Resource.Id.daysInputField);
		this.daysInputField.Background = ViewUtil.GetRoundedBgDrawable(Resource.Drawable.input_bg, ViewUtil.DpToPxInt(10));
		// The length cap of 3 plus the custom filter below mean the field holds either nothing or
		// text that parses to a positive number, at most 999.
		this.daysInputField.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(3), new InputFilter() });
		this.daysInputField.TextChanged += this.DaysInput_TextChanged;
		// AfterTextChanged is left attached in SetData too, because it only strips styling spans
		// and raises no events.
		this.daysInputField.AfterTextChanged += this.DaysInput_AfterTextChanged;
		this.recyclerView = this.FindViewById<RecyclerView>(Resource.Id.recyclerView);
		this.adapter = new DaysCountChooseAdapter(this.Context);
		this.adapter.ChangedDaysCountSelected += this.Adapter_ChangedDaysCountSelected;
		this.recyclerView.SetLayoutManager(new LinearLayoutManager(this.Context, LinearLayoutManager.Horizontal, false));
		this.recyclerView.SetAdapter(this.adapter);
		this.recyclerView.AddItemDecoration(new ItemMarginDecoration());
		this.iconView = this.FindViewById<ImageView>(Resource.Id.iconView);
		this.captionView = this.FindViewById<TextView>(Resource.Id.captionView);
		this.chooseDateSwitch = this.FindViewById<Switch>(Resource.Id.chooseDateSwitch);
		this.chooseDateSwitch.CheckedChange += this.SelectDateSwitch_CheckedChange;
		this.calendarView = this.FindViewById<CalendarView>(Resource.Id.calendarView);
		this.calendarView.Visibility = ViewStates.Gone;
		this.tooltipButton = this.FindViewById<ImageButton>(Resource.Id.tooltipButton);
		this.tooltipButton.DefaultFocusHighlightEnabled = false;
		this.dummyView = this.FindViewById(Resource.Id.dummyView);
		this.dummyView.Click += this.DummyView_Click;
		this.dummyView.Focusable = false;

		// Stored so SetMaxDate can reject maximums that are not after today.
		this.minDate = DateTime.Today;
		
		// The chained assignment sets both the lowest selectable date and the current selection to
		// today at midnight.
		this.calendarView.MinDate = this.calendarView.Date = (long)(this.minDate.DateTimeToUnixTimestamp() * MillisecondsPerSecond);
		this.calendarView.DateChange += this.CalendarView_DateChange;

		// Mode is applied first so the right days input is visible; UpdateFromSwitch then computes
		// IsFromPicker and the date label.
		this.UpdateFromMode();
		this.UpdateFromSwitch();
	}

	public void SetHorizontalOffset(int horizontalOffset)
	{
		// These rows are padded, while the days field below gets margins instead.
		foreach (var view in new View[] { this.headerLayout, this.recyclerView, this.dateLayout })
		{
			view.SetPaddingHorizontal(horizontalOffset);
		}

		foreach (var view in new View[] { this.daysInputField })
		{
			if (view.LayoutParameters is ViewGroup.MarginLayoutParams layoutParams)
			{
				layoutParams.LeftMargin = layoutParams.RightMargin = horizontalOffset;
			}
		}
	}

	public void SetVerticalOffset(int verticalOffset)
	{
		this.SetPaddingVertical(verticalOffset);
	}

	public void SetData(bool isFromPicker, DateTime? date, int? days)
	{
		// Handlers are detached so the programmatic changes below update state without raising
		// DaysCountSelected, DateSelected or DateUnset; they are reattached at the end.
		this.daysInputField.TextChanged -= this.DaysInput_TextChanged;
		this.chooseDateSwitch.CheckedChange -= this.SelectDateSwitch_CheckedChange;
		this.calendarView.DateChange -= this.CalendarView_DateChange;

		// The switch is set before UpdateFromSwitch so that IsFromPicker follows isFromPicker,
		// unless onlyDays overrides it.
		this.chooseDateSwitch.Checked = isFromPicker;
		this.SetDateToCalendar(date);
		// The outcome depends on isEntryMode, so SetMode should run before SetData. In chip mode a
		// count with no matching chip, such as 5, falls back to the default chip and leaves
		// EnteredDaysCount null.
		this.SetDays(days);
		this.UpdateFromSwitch();

		this.daysInputField.TextChanged += this.DaysInput_TextChanged;
		this.chooseDateSwitch.CheckedChange += this.SelectDateSwitch_CheckedChange;
		this.calendarView.DateChange += this.CalendarView_DateChange;
	}

	public Rect GetRect()
	{  
		// Builds the bounds from Left, Top, Right and Bottom, which are relative to the parent
		// view.
		return new Rect()
		{
			Left = this.Left,
			Top = this.Top,
			Right = this.Right,
			Bottom = this.Bottom
		};
	}

	public void SetEnabled(bool enabled, bool isAllowedToShowTooltipBtn = false)
	{
		this.isAllowedToShowTooltipBtn = isAllowedToShowTooltipBtn;

		// The days inputs stay dimmed while the picker is active, even when the control is
		// enabled.
		this.recyclerView.Alpha = enabled && !this.IsFromPicker ? VisibleAlpha : DisabledAlpha;
		this.daysInputField.Alpha = enabled && !this.IsFromPicker ? VisibleAlpha : DisabledAlpha;
		this.chooseDateSwitch.Alpha = enabled ? VisibleAlpha : DisabledAlpha;
		this.iconView.Alpha = enabled ? VisibleAlpha : DisabledAlpha;
		this.captionView.Alpha = enabled ? VisibleAlpha : DisabledAlpha;
		// The tooltip button appears only when the control is disabled and the caller allowed it.
		this.tooltipButton.SetVisibility(this.isAllowedToShowTooltipBtn && !enabled);
		// The dummy view is shown only while disabled, and its clicks are routed to
		// DummyView_Click.
		this.dummyView.SetVisibility(!enabled);
	}

	public void SetMaxDate(DateTime maxDate)
	{
		// A maximum on or before today is ignored, and the calendar keeps its previous maximum.
		if (maxDate <= this.minDate) return;

		this.calendarView.MaxDate = (long)(maxDate.DateTimeToUnixTimestamp() * MillisecondsPerSecond);
	}

	public void SetMode(bool isEntryMode)
	{
		this.isEntryMode = isEntryMode;
		this.UpdateFromMode();
	}

	public void SetOnlyDays(bool onlyDays)
	{
		this.onlyDays = onlyDays;
		this.dateLayout.SetVisibility(!onlyDays);
		this.UpdateFromSwitch();
		this.UpdateDateView();
	}

	private void SetDateToCalendar(DateTime? dt)
	{
		// A null date resets the calendar to today.
		this.calendarView.Date = (long)((dt ?? DateTime.Today).DateTimeToUnixTimestamp() * MillisecondsPerSecond);
	}

	private DateTime GetDateFromPicker()
	{
		// Integer division drops the milliseconds, and .Date removes the time of day.
		return (this.calendarView.Date / MillisecondsPerSecond).UnixTimestampToDateTime().Date;
	}

	private void SetDays(int? days)
	{
		if (this.isEntryMode)
		{
			this.daysInputField.Text = days?.ToString() ?? string.Empty;
			this.EnteredDaysCount = days;
		}
		else
		{
			this.adapter.SetSelectedDaysCount(days);
			this.EnteredDaysCount = this.adapter.SelectedDaysCount;
		}
	}

	private int? GetDays()
	{
		if (this.isEntryMode)
		{
			// uint.TryParse fails on empty, negative or non-numeric text, so each of these yields
			// null.
			if (!uint.TryParse(this.daysInputField.Text, out uint result))
			{
				return null;
			}
			else
			{
				return (int?)result;
			}
			
		}
		else
		{
			return this.adapter.SelectedDaysCount;
		}
	}

	private void UpdateFromSwitch()
	{
		// onlyDays takes priority over the switch state.
		this.IsFromPicker = !this.onlyDays && this.chooseDateSwitch.Checked;

		if (this.IsFromPicker)
		{
			// The date is read from the calendar only when the picker becomes the source.
			this.DateFromPicker = this.GetDateFromPicker();
		}

		if (this.isEntryMode)
		{
			this.daysInputField.Alpha = this.IsFromPicker ? DisabledAlpha : VisibleAlpha;
			this.daysInputField.Enabled = !this.IsFromPicker;
			this.daysInputField.Focusable = !this.IsFromPicker;
			this.daysInputField.FocusableInTouchMode = !this.IsFromPicker;
		}
		else
		{
			this.recyclerView.Alpha = this.IsFromPicker ? DisabledAlpha : VisibleAlpha;
			// SuppressLayout freezes the chip list, and IsItemClickable below makes chip taps do
			// nothing while the picker is active.
			this.recyclerView.SuppressLayout(this.IsFromPicker);
			this.adapter.IsItemClickable = !this.IsFromPicker;
		}
		
		this.calendarView.SetVisibility(this.IsFromPicker);

		this.UpdateDateView();
	}

	private void UpdateDateView()
	{
		DateTime? date = null;

		if (!this.onlyDays)
		{
			if (this.IsFromPicker)
			{
				if (this.DateFromPicker.HasValue)
				{
					date = this.DateFromPicker;
				}
			}
			else
			{
				if (this.EnteredDaysCount.HasValue)
				{
					// The date is derived from today; for example, 7 days shows the date one week
					// ahead.
					date = DateTime.Today.AddDays(this.EnteredDaysCount.Value);
				}
			}
		}

		if (date.HasValue)
		{
			// The year is shown only when the date falls outside the current year, for example
			// when 30 days from late December crosses into January.
			var format = date.Value.Year == DateTime.Today.Year ? "d MMMM" : "d MMMM yyyy";

			this.dateView.Text = date.Value.ToString(format);
			this.dateView.MakeVisible();
		}
		else
		{
			// Invisible keeps the label's space in the layout, so the rows do not shift when it
			// clears.
			this.dateView.Visibility = ViewStates.Invisible;
			this.dateView.Text = string.Empty;
		}
	}

	private void UpdateFromMode()
	{
		this.daysInputField.SetVisibility(this.isEntryMode);
		this.recyclerView.SetVisibility(!this.isEntryMode);
	}

	private void DummyView_Click(object sender, EventArgs e)
	{
		if (!this.isAllowedToShowTooltipBtn) return;

		// The tooltip button is passed as the sender so a subscriber has a view to anchor the
		// tooltip to.
		this.ShowDeadlineBlockedTooltip?.Invoke(this.tooltipButton, e);
	}

	private void HandleDaysCountChanged()
	{
		// The count is re-read from whichever input is active, rather than relying on the cached
		// value.
		this.EnteredDaysCount = this.GetDays();

		this.UpdateDateView();

		// While the picker is active, the label is still refreshed but day changes raise no
		// events.
		if (this.IsFromPicker)
		{
			return;
		}

		if (this.EnteredDaysCount.HasValue)
		{
			this.DaysCountSelected?.Invoke(this, this.EnteredDaysCount.Value);
		}
		else
		{
			this.DateUnset?.Invoke(this, EventArgs.Empty);
		}
	}

	private void HandleCalendarDataChange()
	{
		this.DateFromPicker = this.GetDateFromPicker();

		this.UpdateDateView();

		// Value is safe here because DateFromPicker was assigned just above.
		this.DateSelected?.Invoke(this, this.DateFromPicker.Value);
	}

	private void CalendarView_DateChange(object sender, CalendarView.DateChangeEventArgs e)
	{
		// CalendarView months are zero-based, so 0 becomes January. The date is written back so
		// GetDateFromPicker reads the day just chosen.
		this.SetDateToCalendar(new DateTime(e.Year, e.Month + 1, e.DayOfMonth));

		this.HandleCalendarDataChange();
	}

	private void SelectDateSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
	{
		this.UpdateFromSwitch();

		// Toggling the switch re-announces the value of the newly active source: a date through
		// DateSelected, or a count through DaysCountSelected or DateUnset.
		if (this.IsFromPicker)
		{
			this.HandleCalendarDataChange();
		}
		else
		{
			this.HandleDaysCountChanged();
		}
	}

	private void Adapter_ChangedDaysCountSelected(object sender, EventArgs e)
	{
		this.HandleDaysCountChanged();
	}

	private void DaysInput_TextChanged(object sender, TextChangedEventArgs e)
	{
		this.HandleDaysCountChanged();
	}

	private void DaysInput_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
	{
		var s = e.Editable;

		Java.Lang.Object[] spans = s.GetSpans(0, s.Length(), Java.Lang.Class.FromType(typeof(Java.Lang.Object)));
		foreach (Java.Lang.Object span in spans)
		{
			// Spans that change metrics, colour, alignment, images or links are removed, so pasted
			// text keeps only its characters.
			if (span is MetricAffectingSpan || span is ForegroundColorSpan || span is AlignmentSpanStandard || span is ImageSpan || span is URLSpan)
			{
				s.RemoveSpan(span);
			}
		}
	}

	/// <summary>
	/// Holds six fixed presets. Position 0 has a null count and is treated as no selection.
	/// </summary>
	private class DaysCountChooseAdapter : RecyclerView.Adapter, IItemMarginAdapter
	{
		private readonly Context context;
		private readonly List<DaysCountChooseItem> items;
		private readonly int defaultPosition;
		private int selectedPosition;

		public bool IsItemClickable { get; set; } = true;
		public event EventHandler ChangedDaysCountSelected;

		public DaysCountChooseAdapter(Context context)
		{
			this.context = context;
			this.items = new List<DaysCountChooseItem>
			{
				new DaysCountChooseItem(context.GetText(Resource.String.choose_days_count_button_dont_know), null),
				new DaysCountChooseItem(context.GetText(Resource.String.choose_days_count_button_1_month), 30),
				new DaysCountChooseItem(context.GetText(Resource.String.choose_days_count_button_2_weeks), 14),
				new DaysCountChooseItem(context.GetText(Resource.String.choose_days_count_button_1_week), 7),
				new DaysCountChooseItem(context.GetText(Resource.String.choose_days_count_button_3_days), 3),
				new DaysCountChooseItem(context.GetText(Resource.String.choose_days_count_button_tomorrow), 1),
			};
			this.defaultPosition = 0;
			this.selectedPosition = this.defaultPosition;
		}

		/// <summary>
		/// Any position other than the default counts as a selection.
		/// </summary>
		public bool IsDaysCountSelected => this.selectedPosition != this.defaultPosition;
		/// <summary>
		/// For example, selectedPosition 2 gives 14, and position 0 gives null.
		/// </summary>
		public int? SelectedDaysCount => this.IsDaysCountSelected ? this.items[this.selectedPosition].DaysCount : null;
		public override int ItemCount => (this.items?.Count) ?? 0;

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.days_count_choose_view_item, parent, false);
			// The click callback is ignored while IsItemClickable is false. Otherwise it toggles
			// the clicked item's position and notifies the view.
			return new DaysCountChooseItemViewHolder(view, item =>
			{
				if (!this.IsItemClickable)
				{
					return;
				}

				this.SelectOrUnselectPosition(this.items.IndexOf(item));
				this.ChangedDaysCountSelected?.Invoke(this, EventArgs.Empty);
			});
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var item = this.items[position];

			(holder as DaysCountChooseItemViewHolder).SetData(item, position == this.selectedPosition);
		}

		public void SetSelectedDaysCount(int? daysCount)
		{
			// A null count matches the default chip. A count without a preset falls back to that
			// chip.
			var item = this.items.FirstOrDefault(x => x.DaysCount == daysCount);
			if (item == null)
			{
				item = this.items[this.defaultPosition];
			}

			var position = this.items.IndexOf(item);
			// The guard is needed because SelectOrUnselectPosition would toggle the same position
			// back to the default.
			if (position != this.selectedPosition)
			{
				this.SelectOrUnselectPosition(position);
			}
		}

		private void SelectOrUnselectPosition(int newSelectedPosition)
		{
			// Selecting the current position again resets to the default; for example, with 3
			// selected, passing 3 selects 0 and redraws rows 3 and 0.
			if (this.selectedPosition == newSelectedPosition)
			{
				this.selectedPosition = this.defaultPosition;

				this.NotifyItemChanged(newSelectedPosition);
				this.NotifyItemChanged(this.selectedPosition);
			}
			else
			{
				// The old position is kept so both the previously selected row and the new row are
				// rebound.
				var currentSelectedPosition = this.selectedPosition;
				this.selectedPosition = newSelectedPosition;

				this.NotifyItemChanged(currentSelectedPosition);
				this.NotifyItemChanged(newSelectedPosition);
			}
		}

		public Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
		{
			var position = viewHolder.AbsoluteAdapterPosition;
			var margins = new Rect();

			// Every chip except the last gets right spacing, so there is no trailing gap after the
			// list.
			if (position != this.ItemCount - 1)
			{
				margins.Right = this.context.Resources.GetDimensionInt(Resource.Dimension.space_xs_10);
			}

			return margins;
		}
	}

	private class DaysCountChooseItemViewHolder : BaseViewHolder
	{
		private readonly TextView titleTextView;
		private DaysCountChooseItem item;

		public DaysCountChooseItemViewHolder(View itemView, Action<DaysCountChooseItem> viewClickHandler) : base(itemView)
		{
			this.titleTextView = this.ItemView.FindViewById<TextView>(Resource.Id.titleView);

			itemView.Click += (sender, e) =>
			{
				// item is null until the first bind, so an early tap is ignored.
				if (this.item == null) return;
				viewClickHandler?.Invoke(this.item);
			};
		}

		public void SetData(DaysCountChooseItem item, bool isSelected)
		{
			this.item = item;

			this.titleTextView.Text = item.Title;
			this.titleTextView.SetTextColor(this.GetColor(isSelected ? Resource.Color.blue : Resource.Color.gray));
			this.ItemView.SetBackgroundResource(isSelected ? Resource.Drawable.selected_border : Resource.Drawable.default_border);
			// The selected chip is marked non-clickable, while other chips stay clickable.
			this.ItemView.Clickable = !isSelected;
		}
	}

	private class DaysCountChooseItem
	{
		public string Title { get; private set; }
		public int? DaysCount { get; private set; }

		public DaysCountChooseItem(string title, int? daysCount)
		{
			this.Title = title;
			this.DaysCount = daysCount;
		}
	}

	class InputFilter : Java.Lang.Object, IInputFilter
	{
		/// <summary>
		/// Returning null accepts the edit as typed, while returning a sequence replaces the source
		/// text with it.
		/// </summary>
		public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
		{
			// For example, typing "3" at the end of "12" gives dstart = dend = 2, destLength 0,
			// newSourceLength 1 and resultLength 3. The rebuilt text "123" is then accepted.
			int destLength = dend - dstart;
			int newSourceLength = end - start;
			int resultLength = dest.Length() - destLength + newSourceLength;

			// An edit that empties the field is allowed, so the value can be cleared.
			if (resultLength == 0)
			{
				// Keep original
				return null;
			}

			// Replace
			var sb = new System.Text.StringBuilder(dest.ToString());
			// The text that would result from the edit is rebuilt so it can be checked as a whole.
			if (destLength > 0)
				sb.Remove(dstart, destLength); //Delete
			if (newSourceLength > 0)
				sb.Insert(dstart, source.ToString()); //Add

			//Check ranges
			if (int.TryParse(sb.ToString(), out int result) && result > 0)
			{
				//Keep original, source is acceptable
				return null;
			}
			//Reject source, keep dest
			return new Java.Lang.String(dest.SubSequence(dstart, dend));
		}
	}
}
