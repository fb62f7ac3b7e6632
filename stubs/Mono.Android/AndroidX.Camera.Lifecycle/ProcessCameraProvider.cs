// Stand-in for AndroidX.Camera.Lifecycle.ProcessCameraProvider: binds CameraX use cases to the
// stand-in device's camera (Android.Host.Camera).
using Android.Content;
using Android.Runtime;
using AndroidX.Camera.Core;
using Google.Common.Util.Concurrent;

namespace AndroidX.Camera.Lifecycle
{
	[Register("androidx/camera/lifecycle/ProcessCameraProvider", DoNotGenerateAcw = true)]
	public sealed class ProcessCameraProvider : Java.Lang.Object
	{
		static Android.Host.Camera Camera => Android.Host.Device.Current.Camera;

		/// <summary>A future that is already done: the provider of the device's camera.</summary>
		public static IListenableFuture GetInstance(Context context) => new DoneFuture(new ProcessCameraProvider());

		public ICamera BindToLifecycle(AndroidX.Lifecycle.ILifecycleOwner lifecycleOwner, CameraSelector cameraSelector, params UseCase[] useCases)
		{
			foreach (var useCase in useCases)
				Camera.Bind(useCase);
			return new BoundCamera();
		}

		public bool IsBound(UseCase useCase) => Camera.IsBound(useCase);

		public void Unbind(params UseCase[] useCases)
		{
			foreach (var useCase in useCases)
				Camera.Unbind(useCase);
		}

		public void UnbindAll() => Camera.UnbindAll();

		sealed class BoundCamera : Java.Lang.Object, ICamera
		{
		}
	}
}
