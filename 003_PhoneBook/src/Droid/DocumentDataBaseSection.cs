/*
 * Lays out one titled block of a document card as a vertical stack: a top separator, a title text,
 * then a bottom separator, with a vertical gap above and below the title. Initialize creates the
 * child views and adds them to this group. MeasureAndLayout runs the same position arithmetic in
 * both modes: with needLayout false it measures the children, and with true it places them at the
 * offsets it computed. Subclasses supply IsEmpty and may change the spacing by overriding
 * VerticalOffset.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
#nullable enable

namespace PhoneBook.Droid 
{
	public abstract class DocumentDataBaseSection : BaseViewGroup 
	{
		public abstract bool IsEmpty { get; }

		protected TextView TitleView { get; private set; } = default!;
		protected View TopSeparator { get; private set; } = default!;
		protected View BottomSeparator { get; private set; } = default!;

		/// <summary>
		/// Public text for missing data, defaulting to a dash; this class never reads it.
		/// </summary>
		public string EmptyDataReplacement { get; set; } = "-";

		public DocumentDataBaseSection(Context context) : base(context) { }

		public DocumentDataBaseSection(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public DocumentDataBaseSection(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		public DocumentDataBaseSection(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

		protected DocumentDataBaseSection(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>
		/// Gap above and below the title; it is virtual so subclasses can change the spacing.
		/// </summary>
		protected virtual int VerticalOffset => GetDimensionInt(Resource.Dimension.document_card_inner_separator_thickness);
		protected int SeparatorThickness => GetDimensionInt(Resource.Dimension.separator_thickness);

		protected override void Initialize() 
		{
			base.Initialize();

			TitleView = new TextView(Context);
			TitleView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
			TitleView.SetTextColor(GetColor(Resource.Color.dark_blue, 0.6f));
			TitleView.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.card_layout_document_data_base_title_text_size));
			AddView(TitleView);

			TopSeparator = CreateSeparator();
			BottomSeparator = CreateSeparator();
			// The bottom separator stays hidden until SetBottomSeparatorVisibility(true) is
			// called.
			ViewUtil.SetVisibility(BottomSeparator, false);
		}

		protected override Size MeasureAndLayout(Size size, bool needLayout) 
		{
			var width = size.Width;
			var y = 0;
			var x = InnerOffsetHorizontal;
			// Children span the width minus the inset on both sides; for example, a width of 400
			// with an inset of 16 gives x = 16 and w = 368.
			var w = width - InnerOffsetHorizontal * 2;

			if (needLayout) ViewUtil.Layout(TopSeparator, x, y);
			else ViewUtil.Measure(TopSeparator, w, SeparatorThickness, true, true);

			y += VerticalOffset;

			if (needLayout) ViewUtil.Layout(TitleView, x, y);
			else ViewUtil.Measure(TitleView, w, int.MaxValue, true, false);
			y += TitleView.MeasuredHeight;
			y += VerticalOffset;

			// The bottom separator is placed so it ends exactly at y, inside the lower gap, so it
			// adds no height.
			if (needLayout) ViewUtil.Layout(BottomSeparator, x, y - BottomSeparator.MeasuredHeight);
			else ViewUtil.Measure(BottomSeparator, w, SeparatorThickness, true, true);

			// Height is two gaps plus the title height; with a gap of 8 and a title of 40, the
			// result is 56.
			return new Size(width, y);
		}

		public void SetTitle(string title) 
		{
			TitleView.Text = title;
		}

		public void SetTitleTypeface(Typeface? tf, TypefaceStyle style) 
		{
			TitleView.SetTypeface(tf, style);
		}

		public void SetTitleTextColor(ColorStateList? colors) 
		{
			TitleView.SetTextColor(colors!);
		}

		public void SetTitleSize(ComplexUnitType unitType, float size) 
		{
			TitleView.SetTextSize(unitType, size);
		}

		public void SetTopSeparatorVisibility(bool isVisible) 
		{
			ViewUtil.SetVisibility(TopSeparator, isVisible);
		}

		public void SetBottomSeparatorVisibility(bool isVisible) 
		{
			ViewUtil.SetVisibility(BottomSeparator, isVisible);
		}

		private View CreateSeparator() 
		{
			var color = GetColor(Resource.Color.dark_blue);
			// An alpha of 81 out of 255 makes the separators a translucent dark blue.
			color.A = 81;
			var separator = new View(Context);
			separator.SetBackgroundColor(color);
			AddView(separator);
			return separator;
		}

	}
}
