using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Utility.Core.Droid.Utility
{
	/// <summary>
	/// A view group that builds its children in Initialize and measures and lays them out in one
	/// method: MeasureAndLayout gets the size to fill and returns the size taken, laying the
	/// children out only when needLayout is true.
	/// </summary>
	public abstract class BaseViewGroup : ViewGroup
	{
		protected BaseViewGroup(Context context) : base(context)
		{
			Initialize();
		}

		protected BaseViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		protected BaseViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			Initialize();
		}

		protected BaseViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			Initialize();
		}

		protected BaseViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		protected virtual void Initialize()
		{
		}

		protected virtual Size MeasureAndLayout(Size size, bool needLayout)
		{
			return size;
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			var size = MeasureAndLayout(new Size(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec)), false);
			SetMeasuredDimension(size.Width, size.Height);
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			MeasureAndLayout(new Size(r - l, b - t), true);
		}

		protected float DpToPx(float dp) => TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, Resources.DisplayMetrics);

		protected int DpToPxInt(float dp) => (int)Math.Round(DpToPx(dp));

		protected int GetDimensionInt(int id) => Resources.GetDimensionInt(id);

		protected float GetDimension(int id) => Resources.GetDimension(id);

		protected Color GetColor(int id, float? alpha = null) => PhoneBook.Droid.ViewUtil.GetColor(id, alpha);

		protected Android.Content.Res.ColorStateList GetColorStateList(int id) => Context.GetColorStateList(id);
	}
}
