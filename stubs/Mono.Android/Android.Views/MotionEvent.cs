// Stand-in for Android.Views.MotionEvent, KeyEvent and Keycode: input events the app reads.
using Android.Runtime;

namespace Android.Views
{
	[Register("android/view/InputEvent", DoNotGenerateAcw = true)]
	public abstract class InputEvent : Java.Lang.Object
	{
	}

	[Register("android/view/MotionEvent", DoNotGenerateAcw = true)]
	public sealed class MotionEvent : InputEvent
	{
		float x, y;

		MotionEvent()
		{
		}

		/// <summary>
		/// The metaState is dropped, and every event has one pointer, so the per-pointer getters
		/// ignore their index.
		/// </summary>
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) =>
			new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, x = x, y = y };

		public static MotionEvent Obtain(MotionEvent other) => Obtain(other.DownTime, other.EventTime, other.Action, other.x, other.y, 0);

		public MotionEventActions Action { get; set; }
		public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
		public int ActionIndex => 0;
		public long DownTime { get; private set; }
		public long EventTime { get; private set; }
		public int PointerCount => 1;
		/// <summary>
		/// Unlike Android, the raw coordinates follow SetLocation and OffsetLocation, since all of
		/// them read the same fields.
		/// </summary>
		public float RawX => x;
		public float RawY => y;
		public float GetX() => x;
		public float GetY() => y;
		public float GetX(int pointerIndex) => x;
		public float GetY(int pointerIndex) => y;
		public int GetPointerId(int pointerIndex) => 0;
		public void SetLocation(float x, float y) { this.x = x; this.y = y; }
		public void OffsetLocation(float deltaX, float deltaY) { x += deltaX; y += deltaY; }
		public void Recycle() { }
	}

	[Flags]
	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
		Outside = 4,
		PointerDown = 5,
		PointerUp = 6,
		Mask = 255,
	}

	[Register("android/view/KeyEvent", DoNotGenerateAcw = true)]
	public partial class KeyEvent : InputEvent
	{
		public KeyEvent(KeyEventActions action, Keycode code)
		{
			Action = action;
			KeyCode = code;
		}

		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
	}

	public enum KeyEventActions
	{
		Down = 0,
		Up = 1,
	}

	public enum Keycode
	{
		Unknown = 0,
		Back = 4,
		Num0 = 7,
		Num1 = 8,
		Num2 = 9,
		Num3 = 10,
		Num4 = 11,
		Num5 = 12,
		Num6 = 13,
		Num7 = 14,
		Num8 = 15,
		Num9 = 16,
		Enter = 66,
		Del = 67,
		Search = 84,
	}
}
