// The stand-in device's fingerprint sensor, with one finger enrolled (AndroidX.Biometric's prompt
// waits for it).
namespace Android.Host
{
	public sealed partial class Device
	{
		/// <summary>The enrolled finger on the sensor: the biometric prompt on the screen authenticates.</summary>
		public void Finger()
		{
			var prompt = AndroidX.Biometric.BiometricPrompt.Shown;
			if (prompt == null || !Windows.Contains(prompt.Dialog.Window))
				throw new ArgumentException("No biometric prompt on the screen.");
			prompt.Succeed();
			RunUntilIdle();
		}
	}
}
