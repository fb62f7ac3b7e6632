// Stand-in for Android.Text.Method: movement and transformation methods and key listeners a text
// view keeps; the link movement method clicks the link a finger taps.
using Android.Runtime;

namespace Android.Text.Method
{
	[Register("android/text/method/MovementMethod", DoNotGenerateAcw = true)]
	public interface IMovementMethod : IJavaObject
	{
		bool OnTouchEvent(Android.Widget.TextView widget, ISpannable text, Android.Views.MotionEvent e) => false;
	}

	[Register("android/text/method/TransformationMethod", DoNotGenerateAcw = true)]
	public interface ITransformationMethod : IJavaObject
	{
	}

	[Register("android/text/method/KeyListener", DoNotGenerateAcw = true)]
	public interface IKeyListener : IJavaObject
	{
	}

	public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
	{
		public static LinkMovementMethod Instance { get; } = new LinkMovementMethod();

		/// <summary>A finger lifted on the text's link (the stand-in's touches have no place: its first link) clicks it.</summary>
		public bool OnTouchEvent(Android.Widget.TextView widget, ISpannable text, Android.Views.MotionEvent e)
		{
			var link = text.GetSpans(0, text.Length(), Java.Lang.Class.FromType(typeof(Android.Text.Style.ClickableSpan))).Cast<Android.Text.Style.ClickableSpan>().FirstOrDefault();
			if (link != null && e.Action == Android.Views.MotionEventActions.Up)
				link.OnClick(widget);
			return link != null;
		}
	}

	public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
	{
	}

	public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
	{
		public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
	}

	public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
	{
		public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
	}

	public class DigitsKeyListener : Java.Lang.Object, IKeyListener
	{
		public string Accepted { get; private set; }

		public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener { Accepted = accepted };
	}
}
