/*
 * Draws one organizer row for a single day: a day-of-week label and a date label on the left, and
 * three icon buttons for orders, control and documents placed from the right edge. SetStats
 * chooses a Mode and a counter for each button from the day's statistics and from whether the date
 * is already past. Each ItemView passes these to its IconView, which reloads its drawables and
 * redraws them with a counter, a badge or a check mark. Clicks raise events carrying the stored
 * date, plus the button's mode for orders and control. Measuring and layout both run through
 * MeasureAndLayout, and needLayout selects the pass.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

using PhoneBook.Core;
using PhoneBook.Core.Orders;

using View = Android.Views.View;

namespace PhoneBook.Droid
{
	public class OrganizerDayView : BaseViewGroup
	{
		#region Subtypes
		/// <summary>
		/// Visual state shared by all three buttons. Empty dims the button and disables clicking in
		/// ItemView.SetData; each IconView subclass decides what the other values draw.
		/// </summary>
		public enum Mode
		{
			Empty,
			Failure,
			Success,
			Actual
		}

		private class OrderIconView : IconView
		{
			public OrderIconView (Context context) : base (context)
			{
			}

			protected override void UpdateResources ()
			{
				// Only Failure is gray; Empty, Success and Actual all use the blue tint.
				tintColor = Mode == Mode.Failure ? grayTintColor : blueTintColor;

				int strokeImgResId = Mode == Mode.Failure
					? Resource.Drawable.organizer_order_stroke_gray
					: Resource.Drawable.organizer_order_stroke_blue;
				
				// The stroke drawable is fetched again on every call and tinted, while the
				// background drawable is drawn untinted.
				strokeImg = Resources.GetDrawable (strokeImgResId, null);
				strokeImg.SetTint ((int)tintColor);
				
				int bgImgResId = Mode == Mode.Failure
					? Resource.Drawable.organizer_order_background_gray
					: Resource.Drawable.organizer_order_background_blue;
				
				bgImg = Resources.GetDrawable (bgImgResId, null);
			}

			/// <summary>
			/// The measured size follows the stroke drawable, so it is 0×0 until SetData has run
			/// UpdateResources once.
			/// </summary>
			protected override Size GetSize ()
			{
				return new Size (
					strokeImg?.IntrinsicWidth ?? 0,
					strokeImg?.IntrinsicHeight ?? 0);
			}

			/// <summary>
			/// Failure shows the in-work count in a badge. Actual shows the count inside the icon
			/// plus a check badge. Success and Empty show only the check badge.
			/// </summary>
			protected override void DrawData (Canvas canvas)
			{
				canvas.Save ();

				var boundsRect = new Rect (0, 0, canvas.Width, canvas.Height);

				if (bgImg != null)
					DrawImageInCenter (canvas, boundsRect, bgImg);

				if (strokeImg != null)
				{
					// This call sets strokeImg.Bounds, and the badge and counter below are
					// positioned from those bounds, so it must come first.
					DrawImageInCenter (canvas, boundsRect, strokeImg);

					if (Mode == Mode.Failure)
						DrawCounterInBadge (canvas, strokeImg.Bounds, tintColor);
					else
					{
						if (Mode == Mode.Actual)
							DrawCounter (canvas, strokeImg.Bounds);

						DrawCheckBadge (canvas, strokeImg.Bounds);
					}
				}

				canvas.Restore ();
			}

			/// <summary>
			/// The badge is a minimum-width, badgeH-tall rounded rect at the bottom-right corner of
			/// the stroke image, holding a check tinted like its outline.
			/// </summary>
			private void DrawCheckBadge (Canvas canvas, Rect imgRect)
			{
				Rect badgeRect = GetBadgeRect (imgRect);
				
				DrawBadgeBg (canvas, badgeRect, tintColor);

				var checkImg = Resources.GetDrawable (Resource.Drawable.organizer_day_check, null);
				checkImg.SetTint ((int)tintColor);
				
				DrawImageInCenter (canvas, badgeRect, checkImg);
			}

			private Drawable strokeImg;
			private Drawable bgImg;
			private Color tintColor;
		}

		private class ControlIconView : IconView
		{
			public ControlIconView (Context context) : base (context)
			{
			}

			protected override void UpdateResources ()
			{
				// Actual falls to the default arm and is drawn red.
				tintColor = Mode switch
				{
					Mode.Empty => blueTintColor,
					Mode.Failure => grayTintColor,
					Mode.Success => greenTintColor,
					_ => redTintColor,
				};

				// Every mode but Failure loads the red stroke image, which is then tinted with the
				// mode's color above.
				int strokeImgResId = Mode == Mode.Failure
					? Resource.Drawable.organizer_order_stroke_gray
					: Resource.Drawable.organizer_order_stroke_red;
				
				strokeImg = Resources.GetDrawable (strokeImgResId, null);
				strokeImg.SetTint ((int)tintColor);
				
				int bgImgResId = Mode == Mode.Failure
					? Resource.Drawable.organizer_order_background_gray
					: Resource.Drawable.organizer_order_background_red;
				
				bgImg = Resources.GetDrawable (bgImgResId, null);
			}

			protected override Size GetSize ()
			{
				return new Size (
					strokeImg?.IntrinsicWidth ?? 0,
					strokeImg?.IntrinsicHeight ?? 0);
			}

			protected override void DrawData (Canvas canvas)
			{
				canvas.Save ();

				var boundsRect = new Rect (0, 0, canvas.Width, canvas.Height);

				if (bgImg != null)
					DrawImageInCenter (canvas, boundsRect, bgImg);

				if (strokeImg != null)
				{
					DrawImageInCenter (canvas, boundsRect, strokeImg);

					// Empty adds nothing over the two base images.
					switch (Mode)
					{
						case Mode.Failure:
							DrawCounterInBadge (canvas, strokeImg.Bounds, tintColor);
							break;
						case Mode.Actual:
							DrawCounter (canvas, strokeImg.Bounds);
							break;
						case Mode.Success:
							DrawCheckImg (canvas, strokeImg.Bounds);
							break;
					}
				}

				canvas.Restore ();
			}

			/// <summary>
			/// The image is centered horizontally and sits 8 dp above the bottom of the stroke
			/// image. It is not tinted.
			/// </summary>
			private void DrawCheckImg (Canvas canvas, Rect imgRect)
			{
				var img = Resources.GetDrawable (Resource.Drawable.organizer_day_image, null);
				int w = img.IntrinsicWidth;
				int h = img.IntrinsicHeight;
				int l = imgRect.Left + (imgRect.Width () - w) / 2;
				int t = imgRect.Bottom - h - ViewUtil.DpToPxInt (8);
				int r = l + w;
				int b = t + h;
				
				img.SetBounds (l, t, r, b);
				img.Draw (canvas);
			}

			private Drawable strokeImg;
			private Drawable bgImg;
			private Color tintColor;
		}

		private class DocIconView : IconView
		{
			public DocIconView (Context context) : base (context)
			{
			}

			protected override void UpdateResources ()
			{
				// The tint and drawables do not depend on Mode here: a blue tint is applied to the
				// red stroke image.
				tintColor = blueTintColor;
				
				int strokeImgResId = Resource.Drawable.organizer_order_stroke_red;
				
				strokeImg = Resources.GetDrawable (strokeImgResId, null);
				strokeImg.SetTint ((int)tintColor);
				
				int bgImgResId = Resource.Drawable.organizer_order_background_red;
				
				bgImg = Resources.GetDrawable (bgImgResId, null);
			}

			protected override Size GetSize ()
			{
				return new Size (
					strokeImg?.IntrinsicWidth ?? 0,
					strokeImg?.IntrinsicHeight ?? 0);
			}

			protected override void DrawData (Canvas canvas)
			{
				canvas.Save ();

				var boundsRect = new Rect (0, 0, canvas.Width, canvas.Height);

				if (bgImg != null)
					DrawImageInCenter (canvas, boundsRect, bgImg);

				if (strokeImg != null)
				{
					DrawImageInCenter (canvas, boundsRect, strokeImg);

					// Documents never get a badge. Actual and Success both show the plain count,
					// and Empty and Failure show none.
					if (Mode == Mode.Actual || Mode == Mode.Success)
						DrawCounter (canvas, strokeImg.Bounds);
				}

				canvas.Restore ();
			}

			private Drawable strokeImg;
			private Drawable bgImg;
			private Color tintColor;
		}

		/// <summary>
		/// Base icon that holds the mode and counter and shares the drawing helpers. Subclasses
		/// load drawables in UpdateResources, report their size from them, and paint in DrawData.
		/// </summary>
		private abstract class IconView : View
		{
			protected Mode Mode { get; private set; }
			protected int Counter { get; private set; }

			public IconView (Context context) : base (context)
			{
			}

			protected abstract void UpdateResources ();
			protected abstract Size GetSize ();
			protected abstract void DrawData (Canvas canvas);

			protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
			{
				var size = GetSize ();
				SetMeasuredDimension (size.Width, size.Height);
			}

			protected override void OnDraw (Canvas canvas)
			{
				base.OnDraw (canvas);
				DrawData (canvas);
			}

			/// <summary>
			/// UpdateResources runs before Invalidate so the next OnDraw uses drawables that match
			/// the new mode.
			/// </summary>
			public void SetData (Mode state, int counter)
			{
				Mode = state;
				Counter = counter;
				UpdateResources ();
				Invalidate ();
			}

			protected void DrawImageInCenter (Canvas canvas, Rect parentRect, Drawable img)
			{
				var rect = GetCenteredRect (img.IntrinsicWidth, img.IntrinsicHeight, parentRect);
				img.SetBounds (rect.Left, rect.Top, rect.Right, rect.Bottom);
				img.Draw (canvas);
			}

			/// <summary>
			/// Centers a width×height box in parentRect with integer division. For a parent
			/// spanning 0..100 and width 60, left is 20 and right is 80. A box wider than the
			/// parent gets a left edge outside it.
			/// </summary>
			protected Rect GetCenteredRect (int width, int height, Rect parentRect)
			{
				int l = parentRect.Left + (parentRect.Width () - width) / 2;
				int t = parentRect.Top + (parentRect.Height () - height) / 2;
				int r = l + width;
				int b = t + height;
				
				return new Rect
				{
					Left = l,
					Top = t,
					Right = r,
					Bottom = b
				};
			}

			/// <summary>
			/// The width is never below badgeH, so short text still gets a circle-like badge. With
			/// badgeH 72 px, a preferred width of 50 gives 72, and 90 gives 90. The badge is
			/// anchored to imgRect's bottom-right corner.
			/// </summary>
			protected Rect GetBadgeRect (Rect imgRect, int? preferredBadgeW = null)
			{
				int defaultBadgeW = badgeH;
				int badgeW = preferredBadgeW == null
					? defaultBadgeW
					: Math.Max (defaultBadgeW, preferredBadgeW.Value);

				return new Rect ()
				{
					Left = imgRect.Right - badgeW,
					Top = imgRect.Bottom - badgeH,
					Right = imgRect.Right,
					Bottom = imgRect.Bottom
				};
			}

			protected void DrawCounterInBadge (Canvas canvas, Rect imgRect, Color strokeColor)
			{
				// A null badge text is replaced by "0", so a string is always drawn.
				string s = BadgeHelper.GetBadgeText (Counter, BadgeHelper.BadgeNumberLength.TwoDigits) ?? "0";
				using var paint = new Paint (PaintFlags.AntiAlias);
				paint.Color = badgeTextColor;
				paint.TextSize = counterTextSizeSmall;

				paint.SetTypeface (Font.Bold);
				paint.SetStyle (Paint.Style.Fill);

				var textRect = new Rect ();
				// The text bounds are measured first because they set both the badge width and the
				// centering offsets.
				paint.GetTextBounds (s, 0, s.Length, textRect);

				// The preferred width is the text width plus horizontal padding on both sides.
				var badgeRect = GetBadgeRect (imgRect, textRect.Width () + badgePaddingHorizontal * 2);

				DrawBadgeBg (canvas, badgeRect, strokeColor);

				// X centers the text box. Y is the baseline, raised by half the spare height. For
				// a 72 px badge and 30 px text, the baseline is 21 px above the badge bottom.
				canvas.DrawText (
					s,
					badgeRect.Left + (badgeRect.Width () - textRect.Width ()) / 2,
					badgeRect.Bottom - (badgeRect.Height () - textRect.Height ()) / 2,
					paint);
			}

			/// <summary>
			/// Paints the same rounded rect twice: a white fill, then an outline in strokeColor.
			/// The outline comes second so the fill does not cover it.
			/// </summary>
			protected void DrawBadgeBg (Canvas canvas, Rect badgeRect, Color strokeColor)
			{
				using var paint = new Paint (PaintFlags.AntiAlias) { Color = Color.White };

				void draw ()
				{
					canvas.DrawRoundRect (
						badgeRect.Left,
						badgeRect.Top,
						badgeRect.Right,
						badgeRect.Bottom,
						badgeCornerRadius,
						badgeCornerRadius,
						paint);
				}
					
				paint.SetStyle (Paint.Style.Fill);
				draw ();

				paint.Color = strokeColor;
				paint.StrokeWidth = badgeStrokeWidth;
				paint.SetStyle (Paint.Style.Stroke);
				draw ();
			}

			protected void DrawCounter (Canvas canvas, Rect imgRect)
			{
				// The isSmall flag from GetBadgeText picks the medium text size; otherwise the big
				// size is used.
				string s = BadgeHelper.GetBadgeText (Counter, BadgeHelper.BadgeNumberLength.TwoDigits, out bool isSmall) ?? "0";
				using var paint = new Paint (PaintFlags.AntiAlias) { Color = counterTextColor };
				paint.TextSize = isSmall ? counterTextSizeMedium : counterTextSizeBig;

				paint.SetTypeface (Font.Bold);
				paint.SetStyle (Paint.Style.Fill);

				var rect = new Rect ();
				paint.GetTextBounds (s, 0, s.Length, rect);

				// The text is centered horizontally over the stroke image, with its baseline
				// counterMarginBottom above the image's bottom edge.
				canvas.DrawText (
					s,
					imgRect.Left + (imgRect.Width () - rect.Width ()) / 2,
					imgRect.Bottom - counterMarginBottom,
					paint);
			}
		}

		private class OrderItemView : ItemView
		{
			public OrderItemView (Context context) : base (context)
			{
			}

			protected override IconView CreateIconView ()
			{
				return new OrderIconView (Context);
			}

			protected override string GetTitle ()
			{
				return "Задания";
			}
		}

		private class ControlItemView : ItemView
		{
			public ControlItemView (Context context) : base (context)
			{
			}

			protected override IconView CreateIconView ()
			{
				return new ControlIconView (Context);
			}

			protected override string GetTitle ()
			{
				return "Контроль";
			}
		}

		private class DocItemView : ItemView
		{
			public DocItemView (Context context) : base (context)
			{
			}

			protected override IconView CreateIconView ()
			{
				return new DocIconView (Context);
			}

			protected override string GetTitle ()
			{
				return "Документы";
			}
		}

		/// <summary>
		/// A fixed-width button with its icon on top and a one-line title under it. Subclasses
		/// supply the concrete icon and the title.
		/// </summary>
		private abstract class ItemView : BaseViewGroup
		{
			public ItemView (Context context) : base (context)
			{
			}

			protected abstract IconView CreateIconView ();
			protected abstract string GetTitle ();

			/// <summary>
			/// The icon is added before the label. The theme's selectable-item background gives
			/// touch feedback, and clicking starts disabled until SetData chooses a mode.
			/// </summary>
			protected override void Initialize ()
			{
				base.Initialize ();

				iconView = CreateIconView ();
				AddView (iconView);

				textView = new TextView (Context)
				{
					Ellipsize = Android.Text.TextUtils.TruncateAt.End,
					TextAlignment = Android.Views.TextAlignment.Center,
					Text = GetTitle ()
				};
				textView.SetTypeface (Font.Regular, TypefaceStyle.Normal);
				textView.SetTextSize (ComplexUnitType.Sp, 11);
				textView.SetTextColor (GetColor (Resource.Color.organizer_day_secondary_text));
				textView.SetSingleLine (true);
				AddView (textView);

				var outValue = new TypedValue ();
				Context.Theme.ResolveAttribute (Android.Resource.Attribute.SelectableItemBackground, outValue, true);
				SetBackgroundResource (outValue.ResourceId);
				Clickable = false;
			}

			/// <summary>
			/// The width is always 72 dp. The measure pass measures the icon freely and constrains
			/// the label to that width so it ellipsizes. The layout pass reuses those measurements
			/// and centers each child horizontally, stacking the label under the icon.
			/// </summary>
			protected override Size MeasureAndLayout (Size size, bool needLayout)
			{
				int w = ViewUtil.DpToPxInt (72), h = 0;
				if (needLayout)
					ViewUtil.Layout (iconView, (w - iconView.MeasuredWidth) / 2, 0);
				else
					ViewUtil.Measure (iconView);

				h += iconView.MeasuredHeight;

				if (needLayout)
					ViewUtil.Layout (textView, (w - textView.MeasuredWidth) / 2, h);
				else
					ViewUtil.Measure (textView, w);

				h += textView.MeasuredHeight;
				return new Size (w, h);
			}

			/// <summary>
			/// Empty turns clicking off and drops opacity to 40 %; any other mode restores both.
			/// The mode is kept so click handlers can report it.
			/// </summary>
			public void SetData (Mode mode, int counter)
			{
				Mode = mode;
				bool isEmpty = mode == Mode.Empty;
				Clickable = !isEmpty;
				Alpha = isEmpty ? .4f : 1f;
				iconView.SetData (mode, counter);
			}

			public Mode Mode { get; private set; }

			/// <summary>
			/// Same as SetData with Empty and a zero counter.
			/// </summary>
			public void Clear ()
			{
				SetData (Mode.Empty, 0);
			}

			private IconView iconView;
			private TextView textView;
		}
		#endregion

		public OrganizerDayView (Context context) : base (context)
		{
		}

		public OrganizerDayView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public OrganizerDayView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
		{
		}

		public OrganizerDayView (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected OrganizerDayView (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Builds the two date labels and the three buttons and subscribes to their clicks. The
		/// buttons keep their subscriptions for the view's lifetime.
		/// </summary>
		protected override void Initialize ()
		{
			base.Initialize ();

			dayOfWeekView = new TextView (Context);
			dayOfWeekView.SetTypeface (Font.Bold, TypefaceStyle.Normal);
			dayOfWeekView.SetTextSize (ComplexUnitType.Sp, 17);
			dayOfWeekView.SetSingleLine (true);
			AddView (dayOfWeekView);

			dateView = new TextView (Context);
			dateView.SetTypeface (Font.Regular, TypefaceStyle.Normal);
			dateView.SetTextSize (ComplexUnitType.Sp, 15);
			dateView.SetTextColor (GetColor (Resource.Color.choose_order_number_text));
			dateView.SetSingleLine (true);
			AddView (dateView);

			orderItemView = new OrderItemView (Context);
			orderItemView.Click += OrderItemView_Click;
			AddView (orderItemView);

			controlItemView = new ControlItemView (Context);
			controlItemView.Click += ControlItemView_Click;
			AddView (controlItemView);

			docItemView = new DocItemView (Context);
			docItemView.Click += DocItemView_Click;
			AddView (docItemView);
		}

		/// <summary>
		/// Reports the date last set by SetStats or Clear together with the clicked button's
		/// current mode.
		/// </summary>
		private void OrderItemView_Click (object sender, EventArgs e)
		{
			var view = sender as ItemView;
			OrderClicked?.Invoke (this, (date, view.Mode));
		}

		private void ControlItemView_Click (object sender, EventArgs e)
		{
			var view = sender as ItemView;
			ControlClicked?.Invoke (this, (date, view.Mode));
		}

		/// <summary>
		/// Documents report only the date, with no mode.
		/// </summary>
		private void DocItemView_Click (object sender, EventArgs e)
		{
			DocClicked?.Invoke (this, date);
		}

		/// <summary>
		/// The width is always the one offered. In the measure pass, the height grows to fit the
		/// taller of the two stacked labels or the tallest button, plus vertical padding. The
		/// layout pass places the labels at the left and the buttons at the right, all vertically
		/// centered.
		/// </summary>
		protected override Size MeasureAndLayout (Size size, bool needLayout)
		{
			int w = size.Width, h = size.Height;

			if (!needLayout)
			{
				ViewUtil.Measure (dayOfWeekView);
				ViewUtil.Measure (dateView);
				int minH = dayOfWeekView.MeasuredHeight + dateView.MeasuredHeight;

				// Hidden buttons are measured too, so they still count toward the minimum height.
				foreach (var view in GetItemViews ())
				{
					ViewUtil.Measure (view);
					
					if (minH < view.MeasuredHeight)
						minH = view.MeasuredHeight;
				}

				minH += PaddingTop + PaddingBottom;

				if (h < minH)
					h = minH;
			}

			if (needLayout)
			{
				int titlesH = dayOfWeekView.MeasuredHeight + dateView.MeasuredHeight;

				// Компоновка заголовков
				int curX = PaddingLeft, curY = (h - titlesH) / 2;
				ViewUtil.Layout (dayOfWeekView, curX, curY);

				// This uses the height just assigned by Layout, so it depends on the call above.
				curY += dayOfWeekView.Height;

				ViewUtil.Layout (dateView, curX, curY);

				// Компоновка кнопок
				int spaceBetweenBtns = DpToPxInt (10);
				int totalButtonWidth = 0;
				
				bool isPrevVisible = false;
				// Sums the widths of visible buttons plus one gap between each neighbouring pair.
				foreach (var itemView in GetItemViews ())
				{
					if (!ViewUtil.IsVisible (itemView))
						continue;

					if (isPrevVisible)
						totalButtonWidth += spaceBetweenBtns;

					isPrevVisible = true;
					totalButtonWidth += itemView.MeasuredWidth;
				}

				// Reversed so placement runs from the right edge leftward, putting the document
				// button rightmost.
				View[] visibleItemViews =
					GetItemViews ()
					.Where (x => ViewUtil.IsVisible (x))
					.Reverse ()
					.ToArray();

				// Strips the gaps back out and averages the widths of the visible buttons to get
				// one slot width. For three 216 px buttons with 30 px gaps: total 708, minus 60,
				// divided by 3 gives 216.
				int ivWidth = (totalButtonWidth - spaceBetweenBtns * Math.Max (visibleItemViews.Length - 1, 0)) / visibleItemViews.Length;

				curX = w - PaddingRight;

				isPrevVisible = false;
				foreach (var itemView in visibleItemViews)
				{
					if (isPrevVisible)
						curX -= spaceBetweenBtns;

					isPrevVisible = true;

					curX -= ivWidth;
					// Each button is centered inside its equal-width slot and centered vertically
					// in the row.
					ViewUtil.Layout (
						itemView,
						curX + (ivWidth - itemView.MeasuredWidth) / 2,
						(h - itemView.MeasuredHeight) / 2);
				}
			}

			return new Size (w, h);
		}

		/// <summary>
		/// The date comes from documentStats only. Each button's mode follows the same pattern: no
		/// relevant counts gives Empty, a past day with open items gives Failure, a current or
		/// future day with open items gives Actual, and otherwise Success.
		/// </summary>
		public void SetStats (PhoneBook.Core.BusinessLayer.Model.Documents.DailyStats documentStats, DailyStats orderStats)
		{
			date = documentStats.Date;

			ApplyDate (date);

			// Only the date part is compared, so today counts as not past.
			bool isPast = date.Date < DateTime.Today;

			// Order

			if (orderStats.InWork == 0 && orderStats.Completed == 0)
			{
				orderItemView.SetData (Mode.Empty, 0);
			}
			else if (isPast)
			{
				// On a past day, any order still in work marks it Failure with the in-work count.
				// Otherwise it is Success with the completed count.
				if (orderStats.InWork > 0)
					orderItemView.SetData (Mode.Failure, orderStats.InWork);
				else
					orderItemView.SetData (Mode.Success, orderStats.Completed);
			}
			else if (orderStats.InWork > 0)
			{
				orderItemView.SetData (Mode.Actual, orderStats.InWork);
			}
			else
			{
				orderItemView.SetData (Mode.Success, orderStats.Completed);
			}

			// Control

			if (documentStats.OnControlOrderCount == 0 && documentStats.OffControlOrderCount == 0)
			{
				controlItemView.SetData (Mode.Empty, 0);
			}
			else if (isPast)
			{
				// A past day with nothing left on control shows Success with a zero counter,
				// unlike the non-past branch below, which shows the off-control count.
				if (documentStats.OnControlOrderCount > 0)
					controlItemView.SetData (Mode.Failure, documentStats.OnControlOrderCount);
				else
					controlItemView.SetData (Mode.Success, 0);
			}
			else if (documentStats.OnControlOrderCount > 0)
			{
				controlItemView.SetData (Mode.Actual, documentStats.OnControlOrderCount);
			}
			else
			{
				controlItemView.SetData (Mode.Success, documentStats.OffControlOrderCount);
			}

			// Document

			if (documentStats.DeadlineDocumentCount > 0)
			{
				// Documents have no Failure state: deadlines on past days show as Success, and
				// others as Actual.
				var mode = isPast ? Mode.Success : Mode.Actual;
				docItemView.SetData (mode, documentStats.DeadlineDocumentCount);
			}
			else
			{
				docItemView.SetData (Mode.Empty, 0);
			}
		}

		/// <summary>
		/// Shows a day without stats: updates the date labels and stored date, and resets all three
		/// buttons to Empty.
		/// </summary>
		public void Clear (DateTime date)
		{
			this.date = date;
			ApplyDate (date);

			foreach (var itemView in GetItemViews ())
				itemView.Clear ();
		}

		/// <summary>
		/// A hidden order button is skipped when the layout pass computes slots and gaps.
		/// </summary>
		public void SetOrderItemVisibility (bool visible)
		{
			ViewUtil.SetVisibility (orderItemView, visible);
		}

		private IEnumerable<ItemView> GetItemViews ()
		{
			yield return orderItemView;
			yield return controlItemView;
			yield return docItemView;
		}

		/// <summary>
		/// The culture's abbreviated day name from the "ddd" format, title-cased with the current
		/// culture's rules.
		/// </summary>
		private string GetDayOfWeekShortName (DateTime date)
		{
			return CultureInfo.CurrentCulture.TextInfo.ToTitleCase (
				date.ToString ("ddd"));
		}

		private void ApplyDate (DateTime date)
		{
			// Today's day-of-week label gets its own color; every other date uses the regular one.
			int dayOfWeekTextColorResId = date.Date == DateTime.Today
				? Resource.Color.organizer_today_text
				: Resource.Color.order_text_audio_text;
			
			dayOfWeekView.Text = GetDayOfWeekShortName (date);
			dayOfWeekView.SetTextColor (GetColor (dayOfWeekTextColorResId));
			
			// The day number and full month name are formatted in the current culture.
			dateView.Text = date.ToString ("d MMMM");

			// Saturday and Sunday rows get a tinted background; all other days are transparent.
			var bgColor = date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday
				? new Color (245, 243, 231)
				: Color.Transparent;

			SetBackgroundColor (bgColor);
		}

		public event EventHandler<(DateTime date, Mode mode)> OrderClicked;
		public event EventHandler<(DateTime date, Mode mode)> ControlClicked;
		public event EventHandler<DateTime> DocClicked;

		private DateTime date;
		
		private TextView dayOfWeekView, dateView;
		private OrderItemView orderItemView;
		private ControlItemView controlItemView;
		private DocItemView docItemView;

		/// <summary>
		/// Static tints shared by every icon view, chosen per mode in each UpdateResources.
		/// </summary>
		private static readonly Color blueTintColor = new Color (137, 178, 227);
		private static readonly Color grayTintColor = new Color (184, 193, 204);
		private static readonly Color greenTintColor = new Color (51, 199, 66);
		private static readonly Color redTintColor = new Color (244, 44, 69);
		private static readonly Color badgeTextColor = Color.Black;
		private static readonly Color counterTextColor = ViewUtil.GetColor (Resource.Color.order_text_audio_text);

		/// <summary>
		/// Pixel sizes are converted from dp once, when the class is first used.
		/// </summary>
		private static readonly int badgeH = ViewUtil.DpToPxInt (24);
		/// <summary>
		/// Half the badge height, so a badge at its minimum width is drawn as a circle.
		/// </summary>
		private static readonly int badgeCornerRadius = badgeH / 2;
		private static readonly int badgeStrokeWidth = ViewUtil.DpToPxInt (2);
		private static readonly int badgePaddingHorizontal = ViewUtil.DpToPxInt (6);

		private static readonly int counterTextSizeSmall = ViewUtil.DpToPxInt (14);
		private static readonly int counterTextSizeMedium = ViewUtil.DpToPxInt (15);
		private static readonly int counterTextSizeBig = ViewUtil.DpToPxInt (20);

		private static readonly int counterMarginBottom = ViewUtil.DpToPxInt (12);
	}
}
