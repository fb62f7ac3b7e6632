// Stand-in for Android.Text.Method: movement and transformation methods and key listeners a text
// view keeps.
using Android.Runtime;

namespace Android.Text.Method
{
	[Register("android/text/method/MovementMethod", DoNotGenerateAcw = true)]
	public interface IMovementMethod : IJavaObject
	{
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
