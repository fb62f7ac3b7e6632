using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Utility.Core.Droid
{
	/// <summary>
	/// A tooltip: a popup with a text on a coloured background, shown under its anchor (pointing
	/// at it) or over a rectangle of a parent view; it dismisses itself after autoDismissMillis when
	/// that is given.
	/// </summary>
	public class TooltipPopupWindow : PopupWindow
	{
		private readonly int? autoDismissMillis;

		private TooltipPopupWindow(View contentView, int? autoDismissMillis)
			: base(contentView, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
		{
			this.autoDismissMillis = autoDismissMillis;
			OutsideTouchable = true;
		}

		public void ShowAsDropDownWithArrow(View anchor, int xOffset, int yOffset)
		{
			ShowAsDropDown(anchor, xOffset, yOffset);
			DismissLater(anchor);
		}

		public void Show(View parent, Rect rect)
		{
			ShowAtLocation(parent, GravityFlags.NoGravity, rect.Left, rect.Bottom);
			DismissLater(parent);
		}

		private void DismissLater(View view)
		{
			if (autoDismissMillis.HasValue)
				view.PostDelayed(Dismiss, autoDismissMillis.Value);
		}

		public static class Factory
		{
			public static TooltipPopupWindow CreateTextTooltip(Context context, string text, View parent, Color backgroundColor, Color textColor, int? autoDismissMillis = null)
			{
				var textView = new TextView(context) { Text = text };
				textView.SetTextColor(textColor);
				textView.SetBackgroundColor(backgroundColor);
				return new TooltipPopupWindow(textView, autoDismissMillis);
			}
		}
	}
}
