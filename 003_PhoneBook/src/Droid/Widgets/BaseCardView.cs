using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace PhoneBook.Droid.Widgets
{
	/// <summary>
	/// A card: a view group with rounded corners and a background colour, which its subclasses fill
	/// in Initialize and lay out in MeasureAndLayout.
	/// </summary>
	public abstract class BaseCardView : BaseViewGroup
	{
		private readonly GradientDrawable background = new GradientDrawable();

		protected BaseCardView(Context context) : base(context)
		{
		}

		protected BaseCardView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected BaseCardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		protected BaseCardView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public float Radius
		{
			get => background.CornerRadius;
			set => background.SetCornerRadius(value);
		}

		public ColorStateList CardBackgroundColor
		{
			get => background.Color;
			set => background.SetColor(value);
		}

		protected override void Initialize()
		{
			base.Initialize();
			Background = background;
		}

		protected ColorStateList GetColorStateList(int id)
		{
			return Context.GetColorStateList(id);
		}
	}
}
