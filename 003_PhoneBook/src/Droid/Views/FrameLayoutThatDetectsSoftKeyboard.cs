/*
 * Judges whether the soft keyboard is open on every measure pass. It compares this layout's
 * measured height with the screen height below the top of the window's visible frame. The result
 * goes to the listener set through SetListner before normal measuring continues.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Activity;
using PhoneBook.Droid.Activities;

namespace PhoneBook.Droid.Views
{
	public class FrameLayoutThatDetectsSoftKeyboard : FrameLayout
	{        
		private IKeyboardListner keyboardListner;

		public FrameLayoutThatDetectsSoftKeyboard(Context context) : base(context) { }

		public FrameLayoutThatDetectsSoftKeyboard(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public FrameLayoutThatDetectsSoftKeyboard(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		public FrameLayoutThatDetectsSoftKeyboard(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

		protected FrameLayoutThatDetectsSoftKeyboard(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			var height = MeasureSpec.GetSize(heightMeasureSpec);
            // The view's Context must be an Activity; otherwise this cast throws.
            var activity = (Activity)Context;
            Rect rect = new Rect();
            activity.Window.DecorView.GetWindowVisibleDisplayFrame(rect);
            var visibleTop = rect.Top;

            // Screen pixels left over after the top offset and this layout's height. For example,
            // a 2000 px screen, an 80 px top and a 1200 px layout leave 720, which counts as the
            // keyboard being shown.
            var screenBottom = activity.WindowManager.DefaultDisplay.Height - visibleTop - height;

            if (keyboardListner != null)
			{
				// A gap of 128 pixels or less counts as hidden; the threshold is in raw pixels,
				// not dp.
				keyboardListner.OnSoftKeyboardShown(screenBottom > 128);
			}

			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
		}

		public void SetListner(IKeyboardListner keyboardListner)
		{
			this.keyboardListner = keyboardListner;
		}
	}
}
