/*
 * Builds a bottom-sheet style panel in code: a drag handle and a title form the header, and a
 * description with three side-by-side mark buttons form the body. Initialize creates and styles
 * the children once, then MeasureAndLayout runs in two modes: a measure pass that sizes each child
 * and a layout pass that places them using those stored sizes, so the two branches must walk the
 * children in the same order with the same spacing. Button clicks are re-raised as the view's own
 * events with this view as sender. The body starts hidden and is shown or hidden through
 * UpdateBodyVisibility.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
	public class OrderActionsDialogView : BaseViewGroup
	{
		View dragView;
		TextView titleView;
		/// <summary>
		/// Left false by default, so the SetBodyVisibility call at the end of Initialize hides the
		/// body until UpdateBodyVisibility(true) is called.
		/// </summary>
		bool isBodyVisible;
		TextView descriptionView;
		Button goodButton;
		Button badButton;
		Button withoutMarkButton;

		public OrderActionsDialogView(Context context) : base(context) { }

		public OrderActionsDialogView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public OrderActionsDialogView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		public OrderActionsDialogView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

		protected OrderActionsDialogView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>
		/// Height from the top of the view, including ShadowOffset, down to where the description
		/// starts; only updated during the layout pass.
		/// </summary>
		public int HeaderH { get; private set; }
		public int ShadowOffset { get; private set; }

		public event System.EventHandler HeaderHeightChanged;
		public event System.EventHandler GoodButtonClicked;
		public event System.EventHandler BadButtonClicked;
		public event System.EventHandler WithoutMarkButtonClicked;

		protected override void Initialize()
		{
			base.Initialize();

			ShadowOffset = GetDimensionInt(Resource.Dimension.px2);

			dragView = new View(Context);
			dragView.SetBackgroundResource(Resource.Drawable.draggable_dialog_drag_view_bg);
			AddView(dragView);

			titleView = new TextView(Context) { Text = Context.GetText(Resource.String.OrderActions_Title) };
			titleView.SetIncludeFontPadding(false);
			titleView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
			titleView.SetTextSize(ComplexUnitType.Sp, 19);
			titleView.SetTextColor(GetColor(Resource.Color.black_70));
			AddView(titleView);

			descriptionView = new TextView(Context) { TextAlignment = TextAlignment.Center, Text = Context.GetText(Resource.String.OrderActions_Description) };
			descriptionView.SetTextSize(ComplexUnitType.Sp, 14);
			descriptionView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
			descriptionView.SetTextColor(GetColor(Resource.Color.black_40));
			AddView(descriptionView);

			// Wrapping the context in ContextThemeWrapper makes each button take its attributes
			// from the DialogPositiveButton style; the icon goes in the top slot, so it is drawn
			// above the text.
			Button getMarkButton(Context context, int textResId, int backgroundResId, int iconResId)
			{
				var button = new Button(new ContextThemeWrapper(context, Resource.Style.DialogPositiveButton)) { Text = context.GetText(textResId) };
				button.SetCompoundDrawablesWithIntrinsicBounds(null, context.Resources.GetDrawable(iconResId, null), null, null);
				button.SetBackgroundResource(backgroundResId);
				return button;
			}
			goodButton = getMarkButton(Context, Resource.String.OrderActions_GoodButton_Text, Resource.Drawable.order_actions_good_button_bg, Resource.Drawable.order_actions_good_button_icon);
			goodButton.Click += (a, b) => GoodButtonClicked?.Invoke(this, System.EventArgs.Empty);
			AddView(goodButton);
			badButton = getMarkButton(Context, Resource.String.OrderActions_BadButton_Text, Resource.Drawable.order_actions_bad_button_bg, Resource.Drawable.order_actions_bad_button_icon);
			badButton.Click += (a, b) => BadButtonClicked?.Invoke(this, System.EventArgs.Empty);
			AddView(badButton);
			withoutMarkButton = getMarkButton(Context, Resource.String.OrderActions_WithoutMarkButton_Text, Resource.Drawable.order_actions_without_mark_button_bg, Resource.Drawable.order_actions_without_mark_button_icon);
			withoutMarkButton.Click += (a, b) => WithoutMarkButtonClicked?.Invoke(this, System.EventArgs.Empty);
			AddView(withoutMarkButton);

			// Spot shadow colors need API 28, so elevation and the per-button shadow tints are
			// only applied on those versions; older devices get no elevation from this block.
			if ((int)Build.VERSION.SdkInt >= 28)
			{
				goodButton.Elevation = badButton.Elevation = withoutMarkButton.Elevation = Context.Resources.GetDimension(Resource.Dimension.px8Elevation);
				goodButton.SetOutlineSpotShadowColor(GetColor(Resource.Color.green_50));
				badButton.SetOutlineSpotShadowColor(GetColor(Resource.Color.red_50));
				withoutMarkButton.SetOutlineSpotShadowColor(GetColor(Resource.Color.black_10));
			}

			SetBodyVisibility(isBodyVisible);
		}

		/// <summary>
		/// With needLayout false each child is measured; with needLayout true it is positioned from
		/// the MeasuredWidth and MeasuredHeight left by the measure pass. The top offset is
		/// accumulated the same way in both modes, and the returned height is the final top value.
		/// </summary>
		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			var boundaryW = size.Width;

			var top = ShadowOffset;

			top += GetDimensionInt(Resource.Dimension.px12);

			// dragView
			{
				if (needLayout)
					ViewUtil.Layout(dragView, (boundaryW - dragView.MeasuredWidth) / 2, top);

				else
					ViewUtil.Measure(dragView, GetDimensionInt(Resource.Dimension.px36), GetDimensionInt(Resource.Dimension.px4), true, true);
				top += dragView.MeasuredHeight;

				top += GetDimensionInt(Resource.Dimension.px12);
			}

			top += GetDimensionInt(Resource.Dimension.px20);

			// titleView
			{
				if (needLayout)
					ViewUtil.Layout(titleView, (boundaryW - titleView.MeasuredWidth) / 2, top);

				else
					ViewUtil.Measure(titleView);
				top += titleView.MeasuredHeight;

				top += GetDimensionInt(Resource.Dimension.px20);
			}

			// Computed in both passes, but HeaderHeightChanged fires only in the layout pass and
			// only when the value differs, so repeated layouts with the same size raise no event.
			var headerH = top + GetDimensionInt(Resource.Dimension.px16);
			if (needLayout && HeaderH != headerH)
			{
				HeaderH = headerH;
				HeaderHeightChanged?.Invoke(this, System.EventArgs.Empty);
			}

			top += GetDimensionInt(Resource.Dimension.px16);

			var l = GetDimensionInt(Resource.Dimension.px18);

			// descriptionView
			{
				if (needLayout)
					ViewUtil.Layout(descriptionView, l, top);

				else
					ViewUtil.Measure(descriptionView, boundaryW - l * 2);
				top += descriptionView.MeasuredHeight;

				top += GetDimensionInt(Resource.Dimension.px16);
			}

			// buttons
			{
				var buttons = new Button[] { goodButton, badButton, withoutMarkButton };
				// The three buttons share the width left after side insets and two gaps; for
				// example, with boundaryW 360, l 18 and a gap of 8 this gives (360 - 36 - 16) / 3
				// = 102, with the remainder dropped by integer division.
				var rowItemW = (boundaryW - l * 2 - GetDimensionInt(Resource.Dimension.px8) * (buttons.Length - 1)) / buttons.Length;

				var rowMaxH = 0;
				var left = l;
				foreach (var button in buttons)
				{
					if (needLayout)
						ViewUtil.Layout(button, left, top);

					if (!needLayout)
						ViewUtil.Measure(button, rowItemW);
					// Advancing by the measured width keeps the layout pass consistent with the
					// widths set in the measure pass; the row height becomes that of the tallest
					// button.
					left += button.MeasuredWidth + GetDimensionInt(Resource.Dimension.px8);
					if (rowMaxH < button.MeasuredHeight)
						rowMaxH = button.MeasuredHeight;
				}
				top += rowMaxH;

				top += GetDimensionInt(Resource.Dimension.px12);
			}

			return new Size(boundaryW, top);
		}

		public void UpdateBodyVisibility(bool isVisible)
		{
			// Skips the visibility update when the state is unchanged.
			if (isBodyVisible == isVisible)
				return;

			SetBodyVisibility(isBodyVisible = isVisible);
		}

		void SetBodyVisibility(bool isVisible)
		{
			// Buttons are TextView subclasses, so one array covers the description and all three
			// buttons; the header views stay visible.
			foreach (var view in new TextView[] { descriptionView, goodButton, badButton, withoutMarkButton })
				ViewUtil.SetVisibility(view, isVisible);
		}
	}
}
