/*
 * Shows a titled block of up to three linked-document rows under a thin separator, with ItemsCount
 * limiting how many rows are shown. SetData fills the pre-built rows and keeps the full document
 * count, then UpdateLinkedDocumentsViews sets which rows are visible and which one offers more
 * items. A later ItemsCount change takes effect only when that method runs again. MeasureAndLayout
 * sizes the children when needLayout is false and places them when it is true. Once enabled, a
 * click anywhere on the block raises ItemClicked with the stored type.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;

namespace PhoneBook.Droid
{
	public class MetaDataLinkedDocumentsView : BaseViewGroup
	{
		public const int MaxItemsCount = 3;
		public const int ItemsCountIfMetaDataClosed = 3;
		public const int ItemsCountIfMetaDataOpened = 1;

		/// <summary>
		/// Rows at or past this index are hidden; the default shows every pre-built row.
		/// </summary>
		public int ItemsCount { get; set; } = MaxItemsCount;

		/// <summary>
		/// Full count from the last SetData, which can exceed the three rows; it drives the
		/// more-items flag.
		/// </summary>
		private int documentsCount;
		private LinkedDocumentsType linkedDocumentsType;

		private readonly List<MetaDataLinkedDocumentView> linkedDocumentViews = new List<MetaDataLinkedDocumentView>();

		private View topSeparator;
		private TextView titleTextView;

		public MetaDataLinkedDocumentsView(Context context) : base(context)
		{
		}

		public MetaDataLinkedDocumentsView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public MetaDataLinkedDocumentsView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public MetaDataLinkedDocumentsView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected MetaDataLinkedDocumentsView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			topSeparator = new View(Context);
			topSeparator.SetBackgroundColor(GetColor(Resource.Color.main_text_color, 0.32f));
			AddView(topSeparator);

			titleTextView = new TextView(Context);
			titleTextView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
			titleTextView.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.meta_linked_documents_title_size));
			titleTextView.SetSingleLine();
			titleTextView.SetIncludeFontPadding(false);
			titleTextView.SetTextColor(GetColor(Resource.Color.main_text_color, 0.6f));
			AddView(titleTextView);

			// Builds the fixed set of rows once; later data only refills them, so more than
			// MaxItemsCount documents never adds rows.
			while (linkedDocumentViews.Count < MaxItemsCount)
			{
				var linkedDocumentView = new MetaDataLinkedDocumentView(Context);
				AddView(linkedDocumentView);
				linkedDocumentViews.Add(linkedDocumentView);
			}
		}

		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			var topSeparatorHeight = GetDimensionInt(Resource.Dimension.default_separator_size);
			var titleTopOffset = GetDimensionInt(Resource.Dimension.meta_linked_documents_title_top_offset);
			var linkedDocumentsSpacing = GetDimensionInt(Resource.Dimension.meta_linked_documents_spacing);

			var width = size.Width;
			var leftOffset = 0;
			var y = 0;

			// The layout branch places children using sizes from an earlier measure call, so a
			// measure pass must run first.
			if (needLayout)
				ViewUtil.Layout(topSeparator, InnerOffsetHorizontal, y);
			else
				ViewUtil.Measure(topSeparator, width - InnerOffsetHorizontal * 2, topSeparatorHeight);

			y = titleTopOffset;

			if (needLayout)
			{
				ViewUtil.Layout(titleTextView, InnerOffsetHorizontal, y);
			}
			else
			{
				// Measures the title at its natural width and re-measures it capped to the inner
				// width only when it would overflow.
				ViewUtil.Measure(titleTextView);
				var maxWidth = width - InnerOffsetHorizontal * 2 - leftOffset;
				if (titleTextView.MeasuredWidth > maxWidth)
					ViewUtil.Measure(titleTextView, maxWidth);
			}

			y += titleTextView.MeasuredHeight;

			y += linkedDocumentsSpacing;

			var itemsY = y;

			// Each counted row adds its height plus one spacing, so the last row is also followed
			// by a spacing before the bottom offset. With offset 16, title 20, spacing 8 and two
			// rows of 40, the height is 16+20+8+48+48+16 = 156.
			for (int index = 0; index < linkedDocumentViews.Count; index++)
			{
				var view = linkedDocumentViews[index];

				if (ViewUtil.IsVisible(view))
				{
					view.InnerOffsetHorizontal = InnerOffsetHorizontal;

					if (needLayout)
						ViewUtil.Layout(view, 0, itemsY);
					else
						ViewUtil.Measure(view, width);

					itemsY += view.MeasuredHeight + linkedDocumentsSpacing;

					// A visible row at or past ItemsCount is still placed but does not grow the
					// returned height.
					if (index < ItemsCount)
						y = itemsY;
				}
			}

			y += titleTopOffset;

			return new Size(width, y);
		}

		public void SetTitle(string title)
		{
			titleTextView.Text = title;
		}

		public void SetLinkedDoocumentsType(LinkedDocumentsType linkedDocumentsType)
		{
			this.linkedDocumentsType = linkedDocumentsType;
		}

		public void SetData(List<LinkedDocument> linkedDocuments)
		{
			documentsCount = linkedDocuments.Count;

			// Rows beyond the list keep their old data, and the visibility update hides them.
			for (int index = 0; index < linkedDocuments.Count && index < linkedDocumentViews.Count; index++)
			{
				linkedDocumentViews[index].SetData(linkedDocuments[index]);
			}

			UpdateLinkedDocumentsViews();
		}

		public void UpdateLinkedDocumentsViews()
		{
			for (int index = 0; index < linkedDocumentViews.Count; index++)
			{
				var linkedDocumentView = linkedDocumentViews[index];
				// With ItemsCount 1 and four documents, row 0 is shown and flagged as having more,
				// while rows 1 and 2 are hidden.
				linkedDocumentView.CanShowMoreItems = index == ItemsCount - 1 && documentsCount > ItemsCount;
				ViewUtil.SetVisibility(linkedDocumentView, index <= ItemsCount -1 && index < documentsCount);
			}
		}

		public void SetCanOpenLinkedDocuments(bool canOpen)
		{
			// Unsubscribing first stops repeated calls from attaching the handler twice, so one
			// click raises ItemClicked once.
			Click -= MetaDataLinkedDocumentsView_Click;

			if (canOpen)
				Click += MetaDataLinkedDocumentsView_Click;
		}

		private void MetaDataLinkedDocumentsView_Click(object sender, EventArgs e)
		{
			ItemClicked?.Invoke(this, linkedDocumentsType);
		}

		public event EventHandler<LinkedDocumentsType> ItemClicked;
	}
}
