/*
 * Builds, entirely in code, a centered, elevated white round badge that holds an indeterminate
 * gray spinner, and starts it hidden. Every constructor calls Initialize, so the view looks the
 * same whether it is inflated from XML or created directly.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Google.Android.Material.Tabs;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid.Views
{
	public class LoaderView : FrameLayout
	{
		private ProgressBar progressBar;

		public LoaderView(Context context) : base(context)
		{
			Initialize();
		}

		public LoaderView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public LoaderView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			Initialize();
		}

		public LoaderView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			Initialize();
		}

		public LoaderView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			Initialize();
		}

		private Android.Content.Res.ColorStateList GetColorStateList(int resId)
		{
			return ContextCompat.GetColorStateList(Context, resId);
		}

		protected void Initialize()
		{
			int size = ViewUtil.DpToPxInt(28);
			int padding = ViewUtil.DpToPxInt(10);
			// Half the total side length, so the background becomes a circle: a 28dp spinner plus
			// 10dp padding on each side gives 48dp and a 24dp radius.
			int radius = (size + padding * 2) / 2;

			// The layout params carry gravity so the badge is centered when the parent is a
			// FrameLayout.
			LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
			{
				Gravity = GravityFlags.Center
			};

			Elevation = ViewUtil.DpToPxInt(20);
			// Starts hidden; it appears only when its visibility is set elsewhere.
			ViewUtil.SetVisibility(this, false);
			SetPadding(padding, padding, padding, padding);

			var gradient = new GradientDrawable();
			gradient.SetColor((int)Color.White);
			gradient.SetCornerRadius(radius);

			Background = gradient;

			progressBar = new ProgressBar(Context)
			{
				Indeterminate = true,
				IndeterminateTintList = GetColorStateList(Resource.Color.medium_gray),
				IndeterminateTintMode = PorterDuff.Mode.SrcAtop,
				LayoutParameters = new LayoutParams(size, size)
			};

			AddView(progressBar);
		}
	}
}
