// Stand-in for Android.OS's vibration: Vibrator, VibratorManager and VibrationEffect. The device
// offers no vibrator service, so the app never gets one; the types are here for its calls.
using Android.Runtime;

namespace Android.OS
{
	[Register("android/os/Vibrator", DoNotGenerateAcw = true)]
	public abstract class Vibrator : Java.Lang.Object
	{
		public abstract void Vibrate(VibrationEffect vibe);
	}

	[Register("android/os/VibratorManager", DoNotGenerateAcw = true)]
	public abstract class VibratorManager : Java.Lang.Object
	{
		public abstract Vibrator DefaultVibrator { get; }
	}

	[Register("android/os/VibrationEffect", DoNotGenerateAcw = true)]
	public sealed class VibrationEffect : Java.Lang.Object
	{
		public const int DefaultAmplitude = -1;

		VibrationEffect() { }

		public static VibrationEffect CreateOneShot(long milliseconds, int amplitude) => new VibrationEffect();
	}
}
