// The stand-in device's camera (see Camera.cs).
namespace Android.Host
{
	public sealed partial class Device
	{
		/// <summary>The device's back camera: it shows what a test puts in front of it.</summary>
		public Camera Camera { get; } = new Camera();
	}
}
