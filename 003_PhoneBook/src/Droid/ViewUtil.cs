using System;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using ViewExtensions = Utility.Core.Droid.Utility.ViewExtensions;

namespace PhoneBook.Droid
{
	/// <summary>
	/// The app's view helpers: sizes in dp and sp, colours and drawables from resources, and the
	/// shorthands for measuring, placing, padding and showing views.
	/// </summary>
	public static class ViewUtil
	{
		private static Resources Resources => Android.App.Application.Context.Resources;

		public static float DpToPx(float dp)
		{
			return TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, Resources.DisplayMetrics);
		}

		public static int DpToPxInt(this float dp)
		{
			return (int)Math.Round(DpToPx(dp));
		}

		public static float SpToPx(float sp)
		{
			return TypedValue.ApplyDimension(ComplexUnitType.Sp, sp, Resources.DisplayMetrics);
		}

		/// <summary>
		/// The colour resource, with its alpha replaced when one is given (0 to 1).
		/// </summary>
		public static Color GetColor(this int colorId, float? alpha = null)
		{
			var color = Android.App.Application.Context.GetColor(colorId);
			return alpha.HasValue ? WithAlpha(color, alpha.Value) : color;
		}

		public static Color WithAlpha(this Color color, float alpha)
		{
			return new Color(color.R, color.G, color.B, (int)Math.Round(Math.Clamp(alpha, 0f, 1f) * 255));
		}

		public static ColorStateList GetColorStateList(int colorId)
		{
			return Android.App.Application.Context.GetColorStateList(colorId);
		}

		/// <summary>
		/// A copy of the drawable resource tinted with the colour.
		/// </summary>
		public static Drawable GetColoredDrawable(this int drawableId, Color color)
		{
			var drawable = Android.App.Application.Context.GetDrawable(drawableId).Mutate();
			drawable.SetTint(color);
			return drawable;
		}

		/// <summary>
		/// A copy of the drawable resource tinted with the colours of the state list.
		/// </summary>
		public static Drawable GetColoredDrawable(int drawableId, ColorStateList colors)
		{
			var drawable = Android.App.Application.Context.GetDrawable(drawableId).Mutate();
			drawable.SetTintList(colors);
			return drawable;
		}

		/// <summary>
		/// A copy of the drawable resource that can be sized or tinted without changing the shared
		/// one.
		/// </summary>
		public static Drawable GetWrappedDrawable(int drawableId)
		{
			return Android.App.Application.Context.GetDrawable(drawableId).Mutate();
		}

		/// <summary>
		/// A rectangle filled with the colour resource, its corners rounded by the radius in pixels.
		/// </summary>
		public static GradientDrawable GetRoundedBgDrawable(int colorId, int cornerRadius)
		{
			return GetRoundedBgDrawable(GetColor(colorId), cornerRadius);
		}

		/// <summary>
		/// Takes the view out of the group holding it, if any.
		/// </summary>
		public static void RemoveFromParent(this View view)
		{
			(view.Parent as ViewGroup)?.RemoveView(view);
		}

		/// <summary>
		/// A rectangle filled with the colour, its corners rounded by the radius in pixels.
		/// </summary>
		public static GradientDrawable GetRoundedBgDrawable(this Color color, int cornerRadius)
		{
			var drawable = new GradientDrawable();
			drawable.SetColor(color);
			drawable.SetCornerRadius(cornerRadius);
			return drawable;
		}

		/// <summary>
		/// How far a shadow of the elevation reaches out on each side of a view with the corner
		/// radius: as much as the elevation to the sides and the bottom, half of it to the top.
		/// </summary>
		public static Rect GetShadowOffsets(float elevation, float cornerRadius)
		{
			GetShadowOffsets(elevation, cornerRadius, out int xOffset, out int yOffset);
			return new Rect(xOffset, yOffset / 2, xOffset, yOffset);
		}

		public static void GetShadowOffsets(float shadowRadius1, float shadowRadius2, out int xOffset, out int yOffset)
		{
			xOffset = (int)Math.Ceiling(Math.Max(shadowRadius1, shadowRadius2 / 2));
			yOffset = (int)Math.Ceiling(Math.Max(shadowRadius1, shadowRadius2 / 2) * 1.5f);
		}

		/// <summary>
		/// The icon, then the separator and the text. With widthIsSize the icon keeps its own size;
		/// otherwise it is as tall as the text.
		/// </summary>
		public static SpannableString GetTextFormattedWithIcon(string text, Drawable icon, bool widthIsSize, string separator = " ")
		{
			const string iconPlaceholder = "\u00a0";
			var result = new SpannableString(iconPlaceholder + separator + text);
			if (icon != null)
			{
				int size = widthIsSize ? icon.IntrinsicWidth : DpToPxInt(16);
				icon.SetBounds(0, 0, size, widthIsSize ? icon.IntrinsicHeight : size);
				result.SetSpan(new ImageSpan(icon), 0, iconPlaceholder.Length, SpanTypes.ExclusiveExclusive);
			}
			return result;
		}

		/// <summary>
		/// The bounds of the view in the coordinates of the ancestor.
		/// </summary>
		public static Rect GetRelativeBounds(View view, View ancestor)
		{
			int left = 0, top = 0;
			for (var v = view; v != null && v != ancestor; v = v.Parent as View)
			{
				left += (int)v.GetX() - v.ScrollX;
				top += (int)v.GetY() - v.ScrollY;
			}
			return new Rect(left, top, left + view.Width, top + view.Height);
		}

		public static int GetRelativeTop(this View view, View ancestor = null)
		{
			return GetRelativeBounds(view, ancestor).Top;
		}

		public static bool IsVisible(this View view) => ViewExtensions.IsVisible(view);

		public static void SetVisibility(this View view, bool visible) => ViewExtensions.SetVisibility(view, visible);

		public static void MakeVisible(this View view) => view.Visibility = ViewStates.Visible;

		public static void MakeGone(this View view) => view.Visibility = ViewStates.Gone;

		public static void Measure(this View view) => ViewExtensions.Measure(view);

		public static void Measure(this View view, int width) => ViewExtensions.Measure(view, width);

		public static void Measure(this View view, int width, int height) => ViewExtensions.Measure(view, width, height);

		/// <summary>
		/// As ViewExtensions.Measure; needMinusBorderWidth measures within width less the view's
		/// horizontal padding, ignoreMode measures exactly at width and height.
		/// </summary>
		public static void Measure(this View view, int width, int height, bool exactWidth = false, bool exactHeight = false, bool needMinusBorderWidth = false, bool ignoreMode = false)
		{
			if (needMinusBorderWidth && width != int.MaxValue)
				width -= view.PaddingLeft + view.PaddingRight;
			ViewExtensions.Measure(view, width, height, exactWidth || ignoreMode, exactHeight || ignoreMode);
		}

		/// <summary>
		/// Measures the view to exactly this size.
		/// </summary>
		public static void SetMeasuredSize(this View view, int width, int height) => ViewExtensions.Measure(view, width, height, true, true);

		public static void Layout(this View view, int x, int y) => ViewExtensions.Layout(view, x, y);

		/// <summary>
		/// Moves a laid out view to (x, y), keeping its size.
		/// </summary>
		public static void Move(this View view, int x, int y) => view.Layout(x, y, x + view.Width, y + view.Height);

		/// <summary>
		/// Measures and lays the view out to this size where it stands.
		/// </summary>
		public static void SetSize(this View view, int width, int height)
		{
			view.SetMeasuredSize(width, height);
			view.Layout(view.Left, view.Top, view.Left + width, view.Top + height);
		}

		public static void SetWidth(this View view, int width) => view.SetSize(width, view.MeasuredHeight);

		public static void SetPadding(this View view, int padding) => ViewExtensions.SetPadding(view, padding);

		public static void SetPadding(this View view, int horizontal, int vertical) => view.SetPadding(horizontal, vertical, horizontal, vertical);

		public static void SetPaddingHorizontal(this View view, int padding) => view.SetPadding(padding, view.PaddingTop, padding, view.PaddingBottom);

		public static void SetPaddingVertical(this View view, int padding) => view.SetPaddingVertical(padding, padding);

		public static void SetPaddingVertical(this View view, int top, int bottom) => view.SetPadding(view.PaddingLeft, top, view.PaddingRight, bottom);

		public static void SetPaddingLeft(this View view, int padding) => view.SetPadding(padding, view.PaddingTop, view.PaddingRight, view.PaddingBottom);

		public static void SetPaddingTop(this View view, int padding) => view.SetPadding(view.PaddingLeft, padding, view.PaddingRight, view.PaddingBottom);

		public static void SetPaddingBottom(this View view, int padding) => view.SetPadding(view.PaddingLeft, view.PaddingTop, view.PaddingRight, padding);

		/// <summary>
		/// The text with the icon drawn before it, the icon iconSize pixels square.
		/// </summary>
		public static void SetIconAndText(this TextView textView, int iconId, string text, int iconSize)
		{
			var icon = Android.App.Application.Context.GetDrawable(iconId);
			icon.SetBounds(0, 0, iconSize, iconSize);
			textView.SetCompoundDrawables(icon, null, null, null);
			textView.Text = text;
		}

		/// <summary>
		/// The text with the icon drawn before it, iconOffset pixels apart.
		/// </summary>
		public static void SetIconAndText(this TextView textView, Drawable icon, string text, int iconOffset)
		{
			textView.SetCompoundDrawablesWithIntrinsicBounds(icon, null, null, null);
			textView.CompoundDrawablePadding = iconOffset;
			textView.Text = text;
		}
	}
}
