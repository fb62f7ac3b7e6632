// The stand-in device's file picker (the system screen that answers ACTION_GET_CONTENT).
namespace Android.Host
{
	public sealed partial class Device
	{
		/// <summary>The device file the person picks when the app asks for one; null: the person cancels.</summary>
		public string PickedFile { get; set; }
	}
}
