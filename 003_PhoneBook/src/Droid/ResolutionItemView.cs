/*
 * Renders one resolution as a card. A header shows a type sticker, the author, an optional "on
 * behalf of" line and a number/date line. Below it is a vertical stack of order views, then an
 * optional button that expands or collapses child projects, with up to three background bars under
 * everything. SetData must run first: it stores the resolution, rebuilds the order views and
 * paints the background, and the IsOpen setter and the colour helpers read that stored resolution.
 * MeasureAndLayout walks the children in the same order for both the measure pass and the layout
 * pass. Header open/close clicks and project-toggle clicks are forwarded to the owner as events.
 */
using Android.Runtime;
using Android.Content;
using Android.Util;
using Android.Animation;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;

using System;
using System.Linq;
using System.Collections.Generic;
using PhoneBook.Core.Utility;
using PhoneBook.Droid.Aapt;
using Utility;

namespace PhoneBook.Droid 
{
	public class ResolutionItemView : BaseViewGroup
	{
		/// <summary>
		/// Three plain views. Index 0 is the full-size card background; indices 1 and 2 are the
		/// offset bars that peek out below a folded card.
		/// </summary>
		readonly List<View> barViews = new List<View>();

		ResolutionHeaderView headerView;
		Button expandProjectsBtn;
		readonly List<ResolutionOrderView> orderViews = new List<ResolutionOrderView>();

		/// <summary>
		/// Stays null until SetData runs; the IsOpen setter and the background colour helpers
		/// dereference it.
		/// </summary>
		Resolution resolution;
		/// <summary>
		/// Copied from SetData's isPreview flag. GetBackgroundDrawable paints the highlight left
		/// panel only when it is true.
		/// </summary>
		bool isLeftPanelVisible;
		bool showBars;

		/// <summary>
		/// Carries the header button's new open state. This class does not change IsOpen itself;
		/// the owner is expected to set it.
		/// </summary>
		public event EventHandler<bool> OpenOrCloseButtonCliked;
		public event EventHandler ProjectsExpandedCollapsed;

		public ResolutionItemView(Context context) : base(context)
		{
		}

		public ResolutionItemView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public ResolutionItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public ResolutionItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected ResolutionItemView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// Stored in the header's button visibility rather than in a field. Setting it refreshes
		/// which folded bars show.
		/// </summary>
		public bool CanExpand
		{
			get => headerView.IsOpenOrCloseButtonVisible;
			set
			{
				headerView.IsOpenOrCloseButtonVisible = value;
				UpdateView();
			}
		}

		/// <summary>
		/// Passes raiseEvent: false to the header, so setting this property differs from the user
		/// pressing the header button.
		/// </summary>
		public bool IsOpen
		{
			get => headerView.IsOpened;
			set
			{
				headerView.SetIsOpened(value, raiseEvent: false);

				// With no order views the setter returns here, so the background, button and bars
				// are not refreshed in that case.
				if (!orderViews.Any())
				{
					return;
				}

				// Projects, CSDR subtypes and opened cards list every order. A closed card of any
				// other type shows a single order.
				if (resolution.Type == ResolutionType.PROJECT ||
				    resolution.Type.IsCsdrSubtype() ||
				    value)
				{
					// show all
					orderViews.ForEach(orderView => { ViewUtil.SetVisibility(orderView, true); });
				}
				else
				{
					// show only last visible to me
					var myServerId = DataManager.Instance.GetUserData()?.ServerId;
					// Picks the last order in the list with an executor whose server id matches
					// the current user. For example, with orders A (user 5), B (user 7) and C
					// (user 5), and the current user 5, the result is C at index 2.
					var visibleOrder = resolution.Orders?.LastOrDefault(order => order.Executors.Any(exec => exec.User?.ServerId == myServerId));

					// This index is into resolution.Orders but is used against orderViews. It
					// lines up because SetData creates one order view per order outside PROJECT
					// and CSDR_PROJECT. When no order names the current user, the last view is shown.
					var visibleIndex = visibleOrder == null ? orderViews.Count - 1 : resolution.Orders.IndexOf(visibleOrder);
					for (var i = 0; i < orderViews.Count; i++)
					{
						ViewUtil.SetVisibility(orderViews[i], i == visibleIndex);
					}
				}
				
				UpdateBackgroundColor();
				UpdateExpandProjectsBtnVisibility();
				UpdateView();
			}
		}

		public bool ShowBars
		{
			get => showBars;
			set
			{
				showBars = value;
				UpdateView();
			}
		}

		/// <summary>
		/// Changed only by SetData and the expand button. The card does not show projects itself;
		/// the owner reacts to ProjectsExpandedCollapsed.
		/// </summary>
		public bool AreProjectsExpanded { get; private set; }

		bool IsCsdr => resolution?.Type == ResolutionType.CSDR;
		bool HasProjects => resolution != null && resolution.Childs.Any();

		protected override void Initialize()
		{
			base.Initialize();

			// Because each bar is inserted at index 0 but added to the view group in creation
			// order, barViews[0] is the last bar added. It therefore draws above bars 1 and 2 but
			// below the header and the button added afterwards.
			for (var index = 0; index < 3; index++)
			{
				var barView = new View(Context);
				barViews.Insert(0, barView);
				AddView(barView);
			}

			headerView = new ResolutionHeaderView(Context);
			headerView.SetTitleTextColor(GetColor(R.color.white));
			headerView.SetTitleTypeFace(Font.Bold);
			headerView.SetTitleIcon(R.drawable.res_header_deal);
			headerView.SetTitleTextSize(ComplexUnitType.Px, GetDimensionInt(R.dimen.res_item_author_title));
			headerView.SetSubtitleTextColor(GetColor(R.color.white));
			headerView.SetSubtitleTypeFace(Font.Regular);
			headerView.SetSubtitleIcon(R.drawable.res_header_calendar);
			headerView.SetSubtitleTextSize(ComplexUnitType.Px, GetDimensionInt(R.dimen.res_item_author_subtitle));
			headerView.SetSecondSubtitleTextColor(GetColor(R.color.white));
			headerView.SetSecondSubtitleTypeFace(Font.Regular);
			headerView.SetSecondSubtitleIcon(R.drawable.res_header_qr);
			headerView.SetSecondSubtitleTextSize(ComplexUnitType.Px, GetDimensionInt(R.dimen.res_item_author_subtitle));
			headerView.OpenOrCloseButtonClicked += HandleOpenOrCloseButtonClicked;
			AddView(headerView);

			// The button's vertical padding reuses the folded-bar dimension, and its right padding
			// reuses the drawable padding.
			var padding = GetDimensionInt(R.dimen.res_item_folded_bar);
			var paddingHorizontal = GetDimensionInt(R.dimen.res_item_header_padding_horizontal);
			var drawablePadding = GetDimensionInt(R.dimen.res_item_header_drawable_padding);
			expandProjectsBtn = new Button(Context)
			{
				CompoundDrawablePadding = drawablePadding,
				StateListAnimator = null
			};
			// Both the TextView minimums and the View minimums are zeroed so the button can shrink
			// to its text and padding.
			expandProjectsBtn.SetMinWidth(0);
			expandProjectsBtn.SetMinimumWidth(0);
			expandProjectsBtn.SetMinHeight(0);
			expandProjectsBtn.SetMinimumHeight(0);
			expandProjectsBtn.SetPadding(paddingHorizontal, padding, drawablePadding, padding);
			expandProjectsBtn.SetTypeface(Font.Medium, TypefaceStyle.Normal);
			expandProjectsBtn.SetTextSize(ComplexUnitType.Sp, 15f);
			expandProjectsBtn.SetTextColor(GetColorStateList(R.color.res_item_expand_projects_text));
			expandProjectsBtn.SetBackgroundResource(R.drawable.res_item_expand_projects_background);
			expandProjectsBtn.SetAllCaps(false);
			expandProjectsBtn.Click += HandleExpandProjectsBtnClicked;
			AddView(expandProjectsBtn);
		}

		/// <summary>
		/// Height grows in this order: header, then a top margin if any order is visible, then each
		/// visible order plus its padding, then the button plus its bottom padding, then the offset
		/// of each visible extra bar. The layout pass reads MeasuredHeight, so it depends on a
		/// prior measure pass with the same visibility.
		/// </summary>
		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			var width = size.Width;
			var height = 0;

			headerView.InnerOffsetHorizontal = InnerOffsetHorizontal;
			if (needLayout)
			{
				ViewUtil.Layout(headerView, 0, height);
			}
			else
			{
				// Measured against an unbounded height, so the header takes its natural height.
				ViewUtil.Measure(headerView, width, int.MaxValue, true);
			}
			height += headerView.MeasuredHeight;

			var visibleOrderViews = orderViews
				.Where(x => ViewUtil.IsVisible(x))
				.ToList();

			var orderCount = visibleOrderViews.Count;
			
			if (orderCount > 0)
			{
				height += GetDimensionInt(R.dimen.res_item_explanation_top_margin);
			}
			// The order padding is added after every order, including the last one.
			for (var index = 0; index < orderCount; index++)
			{
				var view = visibleOrderViews[index];
				view.InnerOffsetHorizontal = InnerOffsetHorizontal;
				if (needLayout)
				{
					ViewUtil.Layout(view, 0, height);
				}
				else
				{
					ViewUtil.Measure(view, width, int.MaxValue, true);
				}
				height += view.MeasuredHeight;

				height += GetDimensionInt(R.dimen.res_item_order_padding);
			}

			if (ViewUtil.IsVisible(expandProjectsBtn))
			{
				if (needLayout)
				{
					ViewUtil.Layout(expandProjectsBtn, InnerOffsetHorizontal, height);
				}
				else
				{
					// Measured at its own size rather than the full width, and placed at the inner
					// horizontal offset.
					ViewUtil.Measure(expandProjectsBtn);
				}
				height += expandProjectsBtn.MeasuredHeight + GetDimensionInt(R.dimen.res_item_expand_projects_bottom_padding);
			}

			var offsetHorizontal = 0;
			var offsetVertical = 0;
			var barHeight = GetDimensionInt(R.dimen.res_item_folded_bar);

			// The main background bar spans the full width and the full content height accumulated
			// so far, at the card's origin.
			var barView = barViews.First();
			if (needLayout)
			{
				ViewUtil.Layout(barView, 0, 0);
			}
			else
			{
				ViewUtil.Measure(barView, width, height, true, true);
			}

			// Each visible extra bar shifts right and down by barHeight and narrows by twice that,
			// so it shows beneath the previous one. With barHeight 8, width 300 and content height
			// 200, bar 1 is at (8,8) and 284 wide, bar 2 is at (16,16) and 268 wide, and the card
			// becomes 216 tall.
			for (var index = 1; index < barViews.Count; index++)
			{
				var bar = barViews[index];
				if (!ViewUtil.IsVisible(bar))
				{
					continue;
				}

				offsetHorizontal += barHeight;
				offsetVertical += barHeight;

				if (needLayout)
				{
					ViewUtil.Layout(bar, offsetHorizontal, offsetVertical);
				}
				else
				{
					ViewUtil.Measure(bar, width - (offsetHorizontal * 2), height, true, true);
				}
			}
			// Hidden bars add nothing, so an unfolded card is exactly as tall as its content.
			height += offsetVertical;

			return new Size(width, height);
		}

		public void SetData(Resolution resolution, bool isPreview)
		{
			this.resolution = resolution;
			isLeftPanelVisible = isPreview;

			// AreProjectsExpanded must be set before UpdateExpandProjectsBtnTitle, which reads it.
			// Previews of a CSDR with children start expanded.
			AreProjectsExpanded = isPreview && IsCsdr && HasProjects;

			UpdateExpandProjectsBtnTitle();

			// Types not listed hide the sticker, so a reused view does not keep the previous
			// resolution's sticker.
			switch (resolution.Type)
			{
				case ResolutionType.FORWARD:
					headerView.ShowSticker("НАПР", GetColor(R.color.res_type_forward_sticker_text), GetColor(R.color.res_type_forward_sticker_background));
					break;
				case ResolutionType.PROJECT:
				case ResolutionType.CSDR_PROJECT:
					headerView.ShowSticker("Проект резолюции", GetColor(R.color.res_type_forward_sticker_text), GetColor(R.color.res_type_forward_sticker_background));
					break;
				case ResolutionType.SP_PROJECT:
					headerView.ShowSticker("Проект СП", GetColor(R.color.res_type_forward_sticker_text), GetColor(R.color.res_type_forward_sticker_background));
					break;
				case ResolutionType.EXECUTION:
				case ResolutionType.INTERMEDIATE_EXECUTION:
					headerView.ShowSticker(
						resolution.Type == ResolutionType.EXECUTION ? "ИСП" : "ПР. ИСП",
						GetColor(R.color.res_type_exec_sticker_text),
						GetColor(R.color.res_type_exec_sticker_background));
					break;
				default:
					headerView.HideSticker();
					break;
			}

			var title = string.Empty;
			var secondSubtitle = string.Empty;

			var author = resolution.Author?.ShortName ?? string.Empty;

			// A digitally signed resolution shows the author name with the signature icon next to
			// it; otherwise the title is plain text.
			if (resolution.HasDigitalSign)
			{
				var icon = ViewUtil.GetWrappedDrawable(R.drawable.ic_digital_sign);
				var titleFormatted = ViewUtil.GetTextFormattedWithIcon(author, icon,
					widthIsSize: true, separator: " ");
				headerView.SetTitleFormatted(titleFormatted);
			}
			else
			{
				headerView.SetTitle(author);
			}

			var behalf = resolution.BehalfUser?.ShortName;
			if (string.IsNullOrEmpty(behalf))
			{
				headerView.SetSubtitle(null);
			}
			else
			{
				// Both spans cover only the trailing name, from Length - behalf.Length to the end,
				// so the prefix keeps the header's subtitle style.
				var subTitleSpan = new SpannableString("От имени " + behalf);
				var spans = new List<Java.Lang.Object>
				{
					new CustomTypefaceSpan(Font.Regular),
					new Android.Text.Style.ForegroundColorSpan(GetColor(R.color.white))
				};
				foreach (var span in spans)
				{
					subTitleSpan.SetSpan(span,
						subTitleSpan.Length() - behalf.Length,
						subTitleSpan.Length(),
						SpanTypes.ExclusiveExclusive);
				}
				headerView.SetSubtitleFormatted(subTitleSpan);
			}

			// Here title is only a prefix for the second subtitle line, not the header title.
			// PROJECT, APPROVED and SP get the QR icon and the number; other types get the
			// calendar icon.
			if (resolution.Type == ResolutionType.PROJECT ||
			    resolution.Type == ResolutionType.APPROVED ||
			    resolution.Type == ResolutionType.SP)
			{
				headerView.SetSecondSubtitleIcon(R.drawable.res_header_qr);
				if (!string.IsNullOrEmpty(resolution.Number))
				{
					title = $"{resolution.Number} ";
				}
			}
			else
			{
				headerView.SetSecondSubtitleIcon(R.drawable.res_header_calendar);
			}
			// PROJECT never gets a date, so its line is the number alone.
			if (resolution.Date.HasValue)
			{
				if (resolution.Type == ResolutionType.APPROVED ||
				    resolution.Type == ResolutionType.FORWARD ||
				    resolution.Type == ResolutionType.EXECUTION ||
				    resolution.Type == ResolutionType.INTERMEDIATE_EXECUTION ||
				    resolution.Type == ResolutionType.CSDR ||
				    resolution.Type == ResolutionType.SP)
				{
					secondSubtitle = resolution.Date.Value.ToString("от dd.MM.yyyy");
				}
			}
			// The dimmed colour span covers only the date part. With number "12" and no date, the
			// span is empty and "12 " keeps its default colour.
			var secondSubtitleFormatted = new SpannableString(title + secondSubtitle);
			secondSubtitleFormatted.SetSpan(new Android.Text.Style.ForegroundColorSpan(GetColor(R.color.white, 0.64f)),
				secondSubtitleFormatted.Length() - secondSubtitle.Length,
				secondSubtitleFormatted.Length(),
				SpanTypes.ExclusiveExclusive);
			headerView.SetSecondSubtitleFormatted(secondSubtitleFormatted);

			// PROJECT and CSDR_PROJECT always use exactly one order view, filled from the description
			// and the executive document numbers. Other types get one view per order, and none
			// when Orders is null.
			var orders = resolution.Orders;
			var orderCount = orders?.Count ?? 0;
			switch (resolution.Type)
			{
				case ResolutionType.PROJECT:
				case ResolutionType.CSDR_PROJECT:
					orderCount = 1;
					UpdateOrderViews(orderCount);

					var text = resolution.Description;
					if (!string.IsNullOrEmpty(resolution.NumbersOfExecutiveDocuments))
					{
						text += " " + resolution.NumbersOfExecutiveDocuments;
					}
					orderViews[0].SetData(resolution.Type, null, text);
					break;
				default:
					// Here orderCount comes from Orders itself, so orders[index] stays in range. A
					// null Orders gives zero views and no loop.
					UpdateOrderViews(orderCount);
					for (var index = 0; index < orderCount; index++)
					{
						orderViews[index].SetData(resolution.Type, orders[index]);
					}
					break;
			}

			// These calls run last because they depend on the resolution, the order views and the
			// projects state set above.
			UpdateBackgroundColor();
			UpdateExpandProjectsBtnVisibility();
			UpdateView();
		}

		/// <summary>
		/// Reuses existing order views and only adds new views at the end or removes views from the
		/// end. This keeps orderViews[i] aligned with Orders[i], which the IsOpen setter relies on.
		/// </summary>
		void UpdateOrderViews(int count)
		{
			var viewCount = orderViews.Count;
			if (viewCount == count)
			{
				return;
			}

			if (viewCount < count)
			{
				for (var index = 0; index < count - viewCount; index++)
				{
					var orderView = new ResolutionOrderView(Context);
					orderView.SetStyle(false);
					AddView(orderView);
					orderViews.Add(orderView);
				}
			}
			else
			{
				for (var index = viewCount - 1; index >= count; index--)
				{
					var orderView = orderViews[index];
					RemoveView(orderView);
					orderViews.Remove(orderView);
				}
			}
		}

		/// <summary>
		/// There is one alpha per bar, so the array must grow if more bars are created. Only bar 0
		/// receives the left-panel colour.
		/// </summary>
		void UpdateBackgroundColor()
		{
			var backgroundColor = GetBackgroundColor();
			var leftPanelBackgroundColor = GetLeftPanelBackgroundColor();
			var alphas = new[] { 1f, 0.5f, 0.3f };

			for (var index = 0; index < barViews.Count; index++)
			{
				var barView = barViews[index];
				barView.Background = GetBackgroundDrawable(backgroundColor, index == 0 ? leftPanelBackgroundColor : null, alphas[index]);
			}
		}

		/// <summary>
		/// The button is visible only for a CSDR resolution that has child resolutions.
		/// </summary>
		void UpdateExpandProjectsBtnVisibility()
		{
			ViewUtil.SetVisibility(expandProjectsBtn, IsCsdr && HasProjects);
		}

		/// <summary>
		/// The extra bars appear only when bars are enabled, the card can expand and it is
		/// currently closed. Bar 0 is always left visible.
		/// </summary>
		void UpdateView()
		{
			for (var index = 1; index < barViews.Count; index++)
			{
				ViewUtil.SetVisibility(barViews[index], ShowBars && CanExpand && !IsOpen);
			}
		}

		/// <summary>
		/// Loads the layered background resource on each call and recolours two of its layers by
		/// id. The alpha maps 0..1 to 0..255, so 0.5 becomes 127.
		/// </summary>
		LayerDrawable GetBackgroundDrawable(Color backgroundColor, Color? leftPanelBackgroundColor, float backgroundColorAlpha)
		{
			var drawable = (LayerDrawable)Context.GetDrawable(R.drawable.item_res_background);
			var background = (GradientDrawable)drawable.FindDrawableByLayerId(R.id.res_item_background_background);
			background.SetColor(backgroundColor);
			background.SetAlpha((int)(backgroundColorAlpha * 255f));

			var leftPanel = (GradientDrawable)drawable.FindDrawableByLayerId(R.id.res_item_background_left_panel);
			// When it is not a preview or no colour is given, the left panel is hidden by setting
			// its alpha to 0.
			if (isLeftPanelVisible && leftPanelBackgroundColor.HasValue)
			{
				leftPanel.SetColor(leftPanelBackgroundColor.Value);
			}
			else
			{
				leftPanel.SetAlpha(0);
			}

			return drawable;
		}

		/// <summary>
		/// Looks up a display setting by name. A missing setting, or a value the converter cannot
		/// parse, falls back to transparent.
		/// </summary>
		Color GetBackgroundColor()
		{
			var property = resolution.DisplaySettings.FirstOrDefault(x => x.Name == "backgroundColor");
			if (property == null)
			{
				return Color.Transparent;
			}

			return global::Utility.ColorConverter.GetColorFromHtml(property.Value, Color.Transparent);
		}

		Color? GetLeftPanelBackgroundColor()
		{
			var property = resolution.DisplaySettings.FirstOrDefault(x => x.Name == "highlightColor");
			if (property == null)
			{
				return Color.Transparent;
			}

			return global::Utility.ColorConverter.GetColorFromHtml(property.Value, Color.Transparent);
		}

		/// <summary>
		/// Collapsed, the button shows a count of child resolutions of CSDR subtypes with a down
		/// arrow. Expanded, it shows the hide text with an up arrow.
		/// </summary>
		void UpdateExpandProjectsBtnTitle()
		{
			string title;
			Drawable drawable;
			if (AreProjectsExpanded)
			{
				title = Context.GetText(R.@string.hide_projects);
				drawable = ViewUtil.GetColoredDrawable(R.drawable.ic_res_arrow_up, GetColor(R.color.white, 0.4f));
			}
			else
			{
				// When resolution is null, the count falls back to zero.
				var count = resolution?.Childs.Count(x => x.Type.IsCsdrSubtype()) ?? 0;
				var itemWord = global::Utility.StringUtils.GetWordForm(count, "проект", "проекта", "проектов");
				title = $"{Context.GetText(R.@string.show_projects)} {count} {itemWord}";
				drawable = ViewUtil.GetColoredDrawable(R.drawable.ic_res_arrow_down, GetColor(R.color.white, 0.4f));
			}
			expandProjectsBtn.Text = title;
			expandProjectsBtn.SetCompoundDrawablesWithIntrinsicBounds(null, null, drawable, null);
		}

		void HandleOpenOrCloseButtonClicked(object sender, bool isOpen)
		{
			OpenOrCloseButtonCliked?.Invoke(this, isOpen);
		}

		/// <summary>
		/// Flips the state and updates the button before notifying, so handlers of
		/// ProjectsExpandedCollapsed read the new AreProjectsExpanded value.
		/// </summary>
		void HandleExpandProjectsBtnClicked(object sender, EventArgs e)
		{
			AreProjectsExpanded = !AreProjectsExpanded;
			UpdateExpandProjectsBtnTitle();
			ProjectsExpandedCollapsed?.Invoke(this, EventArgs.Empty);
		}
	}
}
