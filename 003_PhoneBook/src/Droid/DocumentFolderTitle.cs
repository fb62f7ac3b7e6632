/*
 * A custom Android view group lays out one row holding a title, a secure-connection badge inflated
 * from a layout, and a search image button. Initialize creates and adds the three children.
 * MeasureAndLayout measures them, shrinks the title and badge text until the title fits, and then
 * places each child centred vertically. Update reads the badge's inner views, so it needs
 * Initialize to have run first; it sets the badge text, icon, tint and background and shows or
 * hides the indicator and search button. The events attach handlers straight to child views, so
 * subscribing before those views exist would hit null fields.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
	public class DocumentFolderTitle : BaseViewGroup
	{
		const int BaseTitleFontSize = 30;
		const int MinTitleFontSize = 16;
		const int BaseSecureConnectViewFontSize = 15;

		DataManager dataManager => DataManager.Instance;

		TextView titleTextView;
		LinearLayout secureConnectView;
		ImageView imageView;
		TextView secureConnectTitleLabel;
		View indicatorView;
		ImageButton searchButton;

		/// <summary>
		/// Handlers go straight onto the badge view's Click, so there is no separate invocation
		/// list and removing a handler detaches it from the view.
		/// </summary>
		public event EventHandler SecureConnectionClicked
		{
			add
			{
				secureConnectView.Click += value;
			}
			remove
			{
				secureConnectView.Click -= value;
			}
		}

		public event EventHandler SearchButtonClicked
		{
			add => searchButton.Click += value;
			remove => searchButton.Click -= value;
		}

		public DocumentFolderTitle(Context context) : base(context)
		{
		}

		public DocumentFolderTitle(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public DocumentFolderTitle(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public DocumentFolderTitle(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected DocumentFolderTitle(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			titleTextView = new TextView(Context);
			titleTextView.SetText(Resource.String.all_DocFlowAreaTitle);
			titleTextView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
			titleTextView.SetIncludeFontPadding(false);
			titleTextView.SetTextColor(GetColor(Resource.Color.textPrimary));
			AddView(titleTextView);

			// Inflated with no root and not attached, then added by hand; if the layout's root is
			// not a LinearLayout, the cast yields null and the lookups below fail.
			secureConnectView = LayoutInflater.From(Context).Inflate(Resource.Layout.docflow_secure_connection_button, null, false) as LinearLayout;
			AddView(secureConnectView);

			imageView = secureConnectView.FindViewById<ImageView>(Resource.Id.image);
			secureConnectTitleLabel = secureConnectView.FindViewById<TextView>(Resource.Id.titleLabel);
			indicatorView = secureConnectView.FindViewById(Resource.Id.indicatorView);

			searchButton = new ImageButton(Context);
			searchButton.SetPadding(3, 3, 3, 3);
			searchButton.SetBackgroundResource(Resource.Drawable.touchable);
			AddView(searchButton);
		}

		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			var width = size.Width;

			var leftSpace = GetDimensionInt(Resource.Dimension.operation_touchable_rounded_size);
			var secureButtonRightMargin = GetDimensionInt(Resource.Dimension.std_margin);
			var rightSpace = GetDimensionInt(Resource.Dimension.std_padding);

			// Measured first because its width feeds rightMargin below.
			ViewUtil.Measure(searchButton);

			var titleFontSize = BaseTitleFontSize;
			SetTitleFontSize(titleFontSize);
			ViewUtil.Measure(titleTextView);

			var secureConnectionViewFontSize = BaseSecureConnectViewFontSize;
			SetSecureConnectViewTitleFontSize(secureConnectionViewFontSize);
			ViewUtil.Measure(secureConnectView);

			// When the search button is visible, space is reserved for its width plus the standard
			// margin; otherwise a fixed touchable size is reserved.
			var rightMargin = ViewUtil.IsVisible(searchButton) ? searchButton.MeasuredWidth + secureButtonRightMargin : GetDimensionInt(Resource.Dimension.secureconnect_touchable_rounded_size);

			var remainingSize = width - leftSpace - rightSpace - secureConnectView.MeasuredWidth - rightMargin;
			// Each pass lowers the title by 2sp and the badge by 1sp. The size check runs before
			// the decrement, so from 30 the loop can run eight passes and end at a title of 14sp
			// and a badge of 7sp. If the title is still too wide, it is left overflowing.
			while (remainingSize < titleTextView.MeasuredWidth && titleFontSize >= MinTitleFontSize)
			{
				titleFontSize -= 2;
				SetTitleFontSize(titleFontSize);
				ViewUtil.Measure(titleTextView);

				secureConnectionViewFontSize -= 1;
				SetSecureConnectViewTitleFontSize(secureConnectionViewFontSize);
				ViewUtil.Measure(secureConnectView);

				remainingSize = width - leftSpace - rightSpace - secureConnectView.MeasuredWidth - rightMargin;
			}

			// The row height is the tallest child, and each child gets y = (height - its height) /
			// 2; for example, height 48 and a title of 36 gives y 6.
			var height = new int[] { titleTextView.MeasuredHeight, secureConnectView.MeasuredHeight, searchButton.MeasuredHeight }.Max();

			if (needLayout)
			{
				var x = leftSpace;
				ViewUtil.Layout(titleTextView, x, (height - titleTextView.MeasuredHeight) / 2);

				x += titleTextView.MeasuredWidth;

				// With search visible, the badge follows the title after a gap of rightSpace;
				// otherwise it is right-aligned, leaving rightMargin free.
				var secureViewX = ViewUtil.IsVisible(searchButton) ? x + rightSpace : width - rightMargin - secureConnectView.MeasuredWidth;
				ViewUtil.Layout(secureConnectView, secureViewX, (height - secureConnectView.MeasuredHeight) / 2);

				if (ViewUtil.IsVisible(searchButton))
				{
					ViewUtil.Layout(searchButton, width - secureButtonRightMargin - searchButton.MeasuredWidth, (height - searchButton.MeasuredHeight) / 2);
				}
			}

			// The given width is returned unchanged; only the height is derived from the children.
			return new Size(width, height);
		}

		void SetIndicatorVisibility(bool isVisible)
		{
			ViewUtil.SetVisibility(indicatorView, isVisible);
		}

		void SetTitleFontSize(int fontSize)
		{
			titleTextView.SetTextSize(ComplexUnitType.Sp, fontSize);
		}
		void SetSecureConnectViewTitleFontSize(int fontSize)
		{
			secureConnectTitleLabel.SetTextSize(ComplexUnitType.Sp, fontSize);
		}

		void SetSearchButtonVisibility(bool isVisible)
		{
			ViewUtil.SetVisibility(searchButton, isVisible);
		}

		public void Update()
		{
			// ccolorId is the badge background and colorId is the icon tint; these defaults hold
			// for the TLS case.
			var ccolorId = Resource.Color.buttonBackgroundPrimary;
			var colorId = Resource.Color.background;

			if (DataManager.UseNortaVioTLS)
			{
				secureConnectTitleLabel.Text = Context.GetString(Resource.String.all_SecureConnection);
			}
			else
			{
				secureConnectTitleLabel.Text = Context.GetString(Resource.String.all_UnsecureConnection);
				ccolorId = Resource.Color.backqroundButton;
				colorId = Resource.Color.error;
			}

			var imageResource = Resource.Drawable.secureconnect_lock;
			// Checked after the TLS branch, so ignoring SSL errors overrides its colours whatever
			// UseNortaVioTLS is.
			if (dataManager.IgnoreSslErrors)
			{
				ccolorId = Resource.Color.redtext;
				colorId = Resource.Color.backqroundButton;
				imageResource = Resource.Drawable.secureconnect_unlock;
			}

			imageView.SetImageResource(imageResource);
			imageView.SetColorFilter(GetColor(colorId));

			// The indicator is shown only when the foreign-certificate feature is enabled.
			SetIndicatorVisibility(FeaturesList.Features.CanUseForeignCertificateAuthentication);

			// Each call builds a fresh rounded rectangle and replaces the badge background with
			// it.
			var circle = new GradientDrawable();
			circle.SetCornerRadius(Context.Resources.GetDimension(Resource.Dimension.small_gui_border_radius));
			circle.SetColor(GetColor(ccolorId));
			secureConnectView.Background = circle;

			// This visibility decides which placement branch MeasureAndLayout takes and how much
			// right space it reserves.
			SetSearchButtonVisibility(FeaturesList.Features.DocumentSearchSupported);
		}
	}
}
