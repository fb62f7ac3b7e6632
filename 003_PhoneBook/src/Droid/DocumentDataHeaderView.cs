/*
 * A header row with a title, an optional subtitle and a round open/close button whose chevron
 * reflects IsOpened. Pressing the button flips IsOpened through SetIsOpened and raises
 * OpenOrCloseButtonClicked with the new state. Setting the state in code can stay silent. The
 * title and subtitle start hidden and become visible only when they are given non-empty text.
 * MeasureAndLayout runs as a measure pass and a layout pass. The button height, the title width
 * and the subtitle width are all derived the same way in both passes, so the layout pass reuses
 * the sizes stored by the measure pass.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
	public class DocumentDataHeaderView : BaseViewGroup
	{
		/// <summary>
		/// Chevron resources for the two states: down while closed, up while opened.
		/// </summary>
		private const int ClosedIconId = Resource.Drawable.icon_chevron_down_small_gray;
		private const int OpenedIconId = Resource.Drawable.icon_chevron_up_small_gray;

		public DocumentDataHeaderView(Context context) : base(context)
		{
			
		}

		public DocumentDataHeaderView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public DocumentDataHeaderView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public DocumentDataHeaderView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected DocumentDataHeaderView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// Hiding the button also changes layout: MeasureAndLayout then gives the title the full
		/// width minus both inner offsets.
		/// </summary>
		public bool IsOpenOrCloseButtonVisible
		{
			get { return OpenOrCloseButton.IsVisible(); }
			set { OpenOrCloseButton.SetVisibility(value); }
		}

		public bool IsOpened { get; private set; }

		protected TextView TitleView { get; private set; }

		protected TextView SubtitleView { get; private set; }

		protected ImageButton OpenOrCloseButton { get; private set; }

		/// <summary>
		/// These spacings are loaded from dimension resources in Initialize. Because the setters
		/// are public, a caller can override them after that; a new value is used from the next
		/// measure onward.
		/// </summary>
		public int OffsetVertical { get; set; }

		public int TitleMarginRight { get; set; }

		public int ButtonMarginRight { get; set; }

		public int ButtonWidthHeight { get; set; }

		public int SubtitleMarginTop { get; set; }

		protected override void Initialize()
		{
			base.Initialize();

			OffsetVertical = GetDimensionInt(Resource.Dimension.size_padding_2);
			TitleMarginRight = GetDimensionInt(Resource.Dimension.size_padding_4);
			ButtonMarginRight = GetDimensionInt(Resource.Dimension.size_padding_1);
			ButtonWidthHeight = GetDimensionInt(Resource.Dimension.size_two_times_title);
			SubtitleMarginTop = GetDimensionInt(Resource.Dimension.size_padding_3);

			// The title is created before the subtitle, and both are created before the button is
			// added, which fixes the child order.
			TitleView = CreateTitleView();
			SubtitleView = CreateTitleView();

			OpenOrCloseButton = new ImageButton(Context)
			{
				Elevation = GetDimension(Resource.Dimension.size_four_times_title),
			};
			OpenOrCloseButton.SetBackgroundResource(Resource.Drawable.selector_oval);
			OpenOrCloseButton.Click += (a, b) =>
			{
				// A user press always raises the event, unlike programmatic calls that pass
				// raiseEvent false.
				SetIsOpened(!IsOpened, true);
			};
			// IsOpened is still false at this point, so the button starts with the closed chevron.
			UpdateButtonImage();
			AddView(OpenOrCloseButton);
		}

		protected override Android.Util.Size MeasureAndLayout(Android.Util.Size size, bool needLayout)
		{
			// The header height starts at the top offset, and the children's Y positions are
			// measured from it.
			bool measure = !needLayout;

			int width = size.Width;
			int height = OffsetVertical;
			
			if (measure)
			{
				// The button is measured as a ButtonWidthHeight square even when hidden, and
				// btnHeight below ignores visibility. The header therefore keeps at least the
				// button's height between the offsets.
				OpenOrCloseButton.Measure(ButtonWidthHeight, ButtonWidthHeight, true, true);			
			}

			bool isOpenOrCloseButtonVisible = OpenOrCloseButton.IsVisible();
			int btnWidth = isOpenOrCloseButtonVisible ? OpenOrCloseButton.MeasuredWidth : 0;
			int btnHeight = OpenOrCloseButton.MeasuredHeight;
			// Worked example: with width 1000, an inner offset of 32, a title margin of 64, a
			// button of 96 and a button margin of 16, the visible button leaves 1000-32-176 = 792
			// for the title. With the button hidden, the title gets 1000-64 = 936.
			int titleWidth = width - InnerOffsetHorizontal - (isOpenOrCloseButtonVisible ? (TitleMarginRight + btnWidth + ButtonMarginRight)
														: InnerOffsetHorizontal);
			if (measure)
			{
				// The title gets unbounded height, so it wraps to as many lines as its width
				// needs.
				TitleView.Measure(titleWidth, int.MaxValue, true, false);
			}

			int titleHeight = TitleView.MeasuredHeight;
			int btnY = height;
			int titleY = height;
			// A title shorter than the button is centred against it. For example, a title of 40
			// next to a button of 96 is moved down by 28.
			if (titleHeight < btnHeight)
			{
				titleY += (btnHeight - titleHeight) / 2;
			}

			if (needLayout)
			{
				TitleView.Layout(InnerOffsetHorizontal, titleY);

				if (isOpenOrCloseButtonVisible)
				{
					OpenOrCloseButton.Layout(width - ButtonMarginRight - btnWidth, btnY);
				}
			}

			int titleBottom = titleY + titleHeight;
			int btnBottom = btnY + btnHeight;
			height = Math.Max(titleBottom, btnBottom);
			if (SubtitleView.IsVisible())
			{
				int subtitleY = titleBottom + SubtitleMarginTop;
				// If the subtitle starts above the button's bottom edge, it shares the narrowed
				// title column. Otherwise nothing sits beside it, so it spans the width minus both
				// inner offsets.
				int subtitleWidth = subtitleY < btnBottom ? titleWidth : width - InnerOffsetHorizontal * 2;
				if (measure)
				{
					SubtitleView.Measure(subtitleWidth, int.MaxValue, true, false);
				}

				if (needLayout)
				{
					SubtitleView.Layout(InnerOffsetHorizontal, subtitleY);
				}

				int subtitleBottom = subtitleY + SubtitleView.MeasuredHeight;
			    // The subtitle only grows the height when it reaches below both the title and the
			    // button.
			    height = height < subtitleBottom ? subtitleBottom : height;
			}

			// The same offset is added at the bottom, keeping the vertical padding symmetric.
			height += OffsetVertical; // bottom offset

			return new Android.Util.Size(width, height);
		}

		public void SetTitleIcon(int iconId)
		{
			SetIcon(TitleView, iconId);
		}

		public void SetTitleIcon(Drawable icon)
		{
			SetIcon(TitleView, icon);
		}

		public void SetTitle(string text)
		{
			SetText(TitleView, text);
		}

		public void SetTitleFormatted(SpannableString textFormatted)
		{
			SetTextFormatted(TitleView, textFormatted);
		}

		public void SetTitleTypeFace(Typeface tf, TypefaceStyle style = TypefaceStyle.Normal)
		{
			SetTypeFace(TitleView, tf, style);
		}

		public void SetTitleTextColor(Color color)
		{
			SetTextColor(TitleView, color);
		}

		public void SetTitleTextSize(ComplexUnitType unitType, float size)
		{
			SetTextSize(TitleView, unitType, size);
		}
			
		public void SetSubtitleIcon(int iconId)
		{
			SetIcon(SubtitleView, iconId);
		}

		public void SetSubtitleIcon(Drawable icon)
		{
			SetIcon(SubtitleView, icon);
		}

		public void SetSubtitle(string text)
		{
			SetText(SubtitleView, text);
		}

		public void SetSubtitleFormatted(SpannableString textFormatted)
		{
			SetTextFormatted(SubtitleView, textFormatted);
		}

		public void SetSubtitleTypeFace(Typeface tf, TypefaceStyle style = TypefaceStyle.Normal)
		{
			SetTypeFace(SubtitleView, tf, style);
		}

		public void SetSubtitleTextColor(Color color)
		{
			SetTextColor(SubtitleView, color);
		}

		public void SetSubtitleTextSize(ComplexUnitType unitType, float size)
		{
			SetTextSize(SubtitleView, unitType, size);
		}


		public event EventHandler<bool> OpenOrCloseButtonClicked;

		/// <summary>
		/// Setting the current value again is a no-op with no event. Passing raiseEvent false syncs
		/// the chevron to external state without notifying listeners.
		/// </summary>
		public void SetIsOpened(bool value, bool raiseEvent)
		{
			if (IsOpened == value)
			{
				return;
			}

			IsOpened = value;
			UpdateButtonImage();
			if (raiseEvent)
			{
				OpenOrCloseButtonClicked?.Invoke(this, IsOpened);
			}
		}

		public void SetTitleTag(Java.Lang.Object tag)
		{
			TitleView.Tag = tag;
		}

		protected void UpdateButtonImage()
		{
			int resId = IsOpened ? OpenedIconId : ClosedIconId;
			// ReSharper disable once PossibleNullReferenceException
			OpenOrCloseButton.SetImageResource(resId);
		}

		/// <summary>
		/// The text view's minimum sizes, padding and font padding are cleared, so its measured
		/// size comes from the text alone. The view starts hidden and is added as a child here, so
		/// callers must not add it again.
		/// </summary>
		protected TextView CreateTitleView()
		{
			TextView titleView = new TextView(Context) { CompoundDrawablePadding = GetDimensionInt(Resource.Dimension.size_padding_2_5), TextAlignment = TextAlignment.Gravity };
			titleView.SetMinWidth(0);
			titleView.SetMinimumWidth(0);
			titleView.SetMinHeight(0);
			titleView.SetMinimumHeight(0);
			titleView.SetPadding(0, 0, 0, 0);
			titleView.SetAllCaps(false);
			titleView.SetIncludeFontPadding(false);
			titleView.SetBackgroundColor(Color.Transparent);
			titleView.SetVisibility(false);
			AddView(titleView);
			return titleView;
		}

		protected void SetIcon(TextView tv, int iconId)
		{
			// The drawable is resolved without a theme.
			SetIcon(tv, Context.Resources.GetDrawable(iconId, null));
		}

		protected void SetIcon(TextView tv, Drawable icon)
		{
			// The icon is placed to the left of the text at its intrinsic size; the other three
			// compound slots are cleared.
			tv.SetCompoundDrawablesWithIntrinsicBounds(icon, null, null, null);
		}

		protected void SetText(TextView tv, string text)
		{
			tv.Text = text;
			// Null or empty text hides the view, which also drops it from the height computed in
			// MeasureAndLayout.
			tv.SetVisibility(!string.IsNullOrEmpty(text));
		}

		protected void SetTextFormatted(TextView tv, SpannableString textFormatted)
		{
            tv.TextFormatted = textFormatted;
            // Visibility is decided from the plain-text content of the formatted string, the same
            // way as in SetText.
            tv.SetVisibility(!string.IsNullOrEmpty(textFormatted.ToString()));
		}

		protected void SetTypeFace(TextView tv, Typeface tf, TypefaceStyle style)
		{
			tv.SetTypeface(tf, style);
		}

		protected void SetTextColor(TextView tv, Color color)
		{
			tv.SetTextColor(color);
		}

		protected void SetTextSize(TextView tv, ComplexUnitType unitType, float size)
		{
			tv.SetTextSize(unitType, size);
		}
	}
}
