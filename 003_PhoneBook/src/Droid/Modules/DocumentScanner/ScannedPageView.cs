/*
 * A grid cell that fits a scanned page thumbnail into a square area, with the page number below it
 * and an optional round checkbox over the image's top-right corner. MeasureAndLayout runs in two
 * passes: with needLayout false it sizes the children, and with needLayout true it positions them
 * using those sizes. While the checkbox is shown, top and right padding of half its size leaves
 * room for the overlapping part.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using static PhoneBook.Droid.Utility.GridItemMarginDecoration;
using System;
using Math = System.Math;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
	public class ScannedPageView: BaseViewGroup
	{
		private readonly int checkBoxWH = ViewUtil.DpToPxInt(24f);

		public ImageView ImageView { get; private set; }
		public TextView NumberView { get; private set; }
		public ImageView CheckBox { get; private set; }

		public ScannedPageView(Context context): base(context) { }
		public ScannedPageView(Context context, IAttributeSet attrs): base(context, attrs) { }
		public ScannedPageView(Context context, IAttributeSet attrs, int defStyleAttr): base(context, attrs, defStyleAttr) { }
		public ScannedPageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes): base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ScannedPageView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer): base(javaReference, transfer) { }

		protected override void Initialize()
		{
			base.Initialize();

			// Children are clipped to this view's bounds, which is why the checkbox padding is
			// needed for the overlapping checkbox to stay visible.
			SetClipChildren(true);

			ImageView = new ImageView(Context);
			AddView(ImageView);

			NumberView = new TextView(Context);
			NumberView.TextAlignment = TextAlignment.Center;
			NumberView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
			NumberView.SetTextSize(ComplexUnitType.Sp, 14f);
			NumberView.SetTextColor(GetColor(Library.Resource.Color.colorOnSecondary));
			ViewUtil.SetPaddingVertical(NumberView, ViewUtil.DpToPxInt(8f));
			AddView(NumberView);

			CheckBox = new ImageView(Context);
			// The checkbox starts gone, so measuring and layout skip it until
			// ShowCheckBoxAndSetValue runs.
			ViewUtil.MakeGone(CheckBox);
			AddView(CheckBox);
		}

		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			var totalWidth = size.Width;
			var totalHeight = totalWidth - PaddingLeft - PaddingRight; // This is the place where a square is made

			var x = PaddingLeft;
			var y = PaddingTop;

			// The square area is as tall as the content width.
			var w = totalHeight;
			var h = totalHeight;

			if (!needLayout)
			{
				ViewUtil.Measure(ImageView);

				int imageWidth, imageHeight;

				// A wide image fills the square's width and scales its height: with a 300 px
				// square and an image measured at 400x200, the width is 300 and the height is
				// ceil(300/400*200) = 150. A tall or square image fills the height instead, and an
				// unmeasured image becomes 0x0.
				if (ImageView.MeasuredWidth > ImageView.MeasuredHeight && ImageView.MeasuredWidth != 0)
				{
					imageWidth = w;
					imageHeight = (int)Math.Ceiling((float)imageWidth / ImageView.MeasuredWidth * ImageView.MeasuredHeight);
				}
				else if (ImageView.MeasuredHeight != 0)
				{
					imageHeight = h;
					imageWidth = (int)Math.Ceiling((float)imageHeight / ImageView.MeasuredHeight * ImageView.MeasuredWidth);
				}
				else
				{
					imageWidth = imageHeight = 0;
				}

				ViewUtil.SetMeasuredSize(ImageView, imageWidth, imageHeight);

				if (ViewUtil.IsVisible(CheckBox))
				{
					ViewUtil.SetMeasuredSize(CheckBox, checkBoxWH, checkBoxWH);
				}
			}

			if (needLayout)
			{
				// The image is centred in the square, so a 150 px high image in a 300 px square
				// starts 75 px below y.
				var ix = x + (w - ImageView.MeasuredWidth) / 2;
				var iy = y + (h - ImageView.MeasuredHeight) / 2;
				ViewUtil.Layout(ImageView, ix, iy);

				if (ViewUtil.IsVisible(CheckBox))
				{
					// The checkbox is centred on the image's top-right corner.
					ViewUtil.Layout(CheckBox, ix + ImageView.MeasuredWidth - CheckBox.MeasuredWidth / 2,
						iy - CheckBox.MeasuredHeight / 2);
				}

			}

			y += h;

			if (needLayout)
			{
				ViewUtil.Layout(NumberView, x, y);
			}
			else
			{
				// The number is measured at the square's width, so it spans the area above it.
				ViewUtil.Measure(NumberView, w);
			}
			y += NumberView.MeasuredHeight + PaddingBottom;

			// The returned height is the top padding, the square, the number's height and the
			// bottom padding.
			return new Size(totalWidth, y);
		}

		public void SetNumber(int? number)
		{
			NumberView.Text = number?.ToString();
		}

		public void SetData(ImageModel page)
		{
			// Only kept files are shown here, because the default call does not look at temp
			// files.
			var bitmap = page.GetActualBitmap();
			ImageView.SetImageBitmap(bitmap);
		}

		public void ShowCheckBoxAndSetValue(bool isChecked)
		{
			var offset = checkBoxWH / 2;
			// The padding offset is half the checkbox size, added on the top and right only.
			SetPadding(0, offset, offset, 0);

			CheckBox.SetImageResource(isChecked
				? Library.Resource.Drawable.checkbox_checked_round
				: Library.Resource.Drawable.checkbox_unchecked_round);

			ViewUtil.MakeVisible(CheckBox);
		}

		public void HideCheckBox()
		{
			// Padding returns to zero on all sides once the checkbox no longer overlaps.
			ViewUtil.SetPadding(this, 0);
			ViewUtil.MakeGone(CheckBox);
		}

	}
}
