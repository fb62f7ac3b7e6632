/*
 * An abstract collapsible section that extends the text section with a chevron arrow, a
 * transparent click target over the header and a vertical content layout that subclasses fill
 * through InitializeContentSections. A click does not toggle anything itself: it raises
 * OpenOrCloseRequired, and the open state changes only when SetOpenMode is called, which swaps the
 * chevron and shows or hides the content. MeasureAndLayout serves both passes with the same
 * arithmetic. The measure pass (needLayout false) sizes the children, and the layout pass places
 * them using those stored sizes, so a measure must come before a layout.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
	public abstract class DocumentDataBaseExpandableSection : DocumentDataTextSection, IExpandableView
	{
		public DocumentDataBaseExpandableSection(Context context) : base(context)
		{
		}

		public DocumentDataBaseExpandableSection(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public DocumentDataBaseExpandableSection(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public DocumentDataBaseExpandableSection(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected DocumentDataBaseExpandableSection(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		protected ImageView ArrowView { get; private set; }

		protected View ClickableView { get; private set; }

		protected LinearLayout ContentLayout { get; private set; }

		private Drawable chevronDownImage;
		private Drawable chevronUpImage;
		private bool isOpen;

		/// <summary>
		/// Order matters here: ContentLayout must be added before InitializeContentSections,
		/// because CreateTextSection adds into it, and both chevrons must exist before
		/// SetOpenMode(false) picks one.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			// Both chevrons are tinted with this one colour, so swapping them changes only the
			// arrow direction.
			var colorExpandable = GetColor(Resource.Color.BlackWithOpacity, 0.4f);
			chevronDownImage = ViewUtil.GetColoredDrawable(Resource.Drawable.icon_chevron_down_small_gray, colorExpandable);
			chevronUpImage = ViewUtil.GetColoredDrawable(Resource.Drawable.icon_chevron_up_small_gray, colorExpandable);

			ArrowView = new ImageView(Context);
			AddView(ArrowView);

			ClickableView = new View(Context);
			// The handler only raises the request event; IsOpen and the content visibility stay as
			// they are until someone calls SetOpenMode.
			ClickableView.Click += (a, b) =>
			{
				OpenOrCloseRequired?.Invoke(this, EventArgs.Empty);
			};
			AddView(ClickableView);

			ContentLayout = new LinearLayout(Context) { Orientation = Orientation.Vertical, LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent) };
			AddView(ContentLayout);
			InitializeContentSections();
			// Every section starts closed, with the down chevron and the content hidden.
			SetOpenMode(false);
		}

		protected override Android.Util.Size MeasureAndLayout(Android.Util.Size size, bool needLayout)
		{
			if (!needLayout)
			{
				// The arrow is measured only in the measure pass; the layout pass relies on the
				// MeasuredWidth and MeasuredHeight stored then.
				ArrowView.Measure();
			}

			int width = size.Width;
			int arrowOffsetRight = InnerOffsetHorizontal;
			int titleMarginRight = DimensionExtension.GetDimensionInt(base.Context.Resources, Resource.Dimension.size_padding_2_5);
			// Worked example: width 1000, arrow 48 and margin 20 leave 932 for the base text
			// layout, so the title never runs under the arrow.
			int textViewWidth = width - ArrowView.MeasuredWidth - titleMarginRight;

			// The base section measures or lays out the header text; its height becomes the header
			// height, and the content is stacked below it.
			int height = base.MeasureAndLayout(new Android.Util.Size(textViewWidth, size.Height), needLayout).Height;
			var topSeparatorWidth = width - InnerOffsetHorizontal*2;
			var bottomSeparatorWidth = topSeparatorWidth;
			
			if (needLayout)
			{
				TopSeparator.Layout(InnerOffsetHorizontal, 0);
				ArrowView.Layout(width - ArrowView.MeasuredWidth - arrowOffsetRight, (height - ArrowView.MeasuredHeight) / 2);
				// The click target is sized to the full width but only to the header height,
				// because it is sized before the content height is added; taps on the content rows
				// therefore do not raise the request.
				ClickableView.Layout(0, 0);
			}
			else
			{
				ViewUtil.SetMeasuredSize(TopSeparator, topSeparatorWidth, SeparatorThickness);
				ViewUtil.SetMeasuredSize(ClickableView, width, height);
			}

			// A closed section adds no content height, so its total height is just the header.
			if (ContentLayout.IsVisible())
			{
				if (needLayout)
				{
					ContentLayout.Layout(0, height);
				}
				else
				{
					foreach (var section in GetContentSections())
					{
						// The section's own horizontal offset is pushed into each child section
						// before measuring, so the child rows line up with the header.
						section.InnerOffsetHorizontal = InnerOffsetHorizontal;
					}
					ContentLayout.Measure(width);	
				}
				height += ContentLayout.MeasuredHeight;
			}

			if (needLayout)
			{
				// The bottom separator is placed after the content height is added, so it sits
				// under the content when open and under the header when closed.
				BottomSeparator.Layout(InnerOffsetHorizontal, height - BottomSeparator.MeasuredHeight);
			}
			else
			{
				ViewUtil.SetMeasuredSize(BottomSeparator, bottomSeparatorWidth, SeparatorThickness);
			}

			Android.Util.Size rv = new Android.Util.Size(width, height);
			return rv;
		}

		public bool IsOpen
		{
			get { return isOpen; }
		}

		public void SetOpenMode(bool isOpen)
		{
			this.isOpen = isOpen;
			ArrowView.SetImageDrawable(isOpen ? chevronUpImage : chevronDownImage);
			ContentLayout.SetVisibility(isOpen);
		}

		public event EventHandler OpenOrCloseRequired;

		protected abstract void InitializeContentSections();

		protected abstract System.Collections.Generic.IEnumerable<DocumentDataBaseSection> GetContentSections();

		/// <summary>
		/// Both overloads add the new section to ContentLayout, so they only work once Initialize
		/// has created it, for example from InitializeContentSections.
		/// </summary>
		protected DocumentDataTextSection CreateTextSection(int titleResId)
		{
			return CreateTextSection(this.Context.GetText(titleResId));
		}

		protected DocumentDataTextSection CreateTextSection(string title)
		{
			var v = new DocumentDataTextSection(Context);
			v.SetTitle(title);
			ContentLayout.AddView(v);
			return v;
		}
	}
}
