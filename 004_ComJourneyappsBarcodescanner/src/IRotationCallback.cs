using Android.Runtime;
using System;
using Com.Journeyapps.Barcodescanner;
using Com.Journeyapps.Barcodescanner.Camera;
using Com.Google.Zxing;
using IJavaObject = Android.Runtime.IJavaObject;
using indexterm = Java.Interop.IJavaPeerable;

namespace Com.Journeyapps.Barcodescanner {
	/// <summary>
	/// Callback which returns the rotation value.
	/// A camera feed rotation value of 90 means the preview needs to be rotated by 90 degrees to the
	/// right to be upright.
	/// </summary>
	[global::Android.Runtime.Register ("com/journeyapps/barcodescanner/RotationCallback", "", "Com.Journeyapps.Barcodescanner.IRotationCallbackInvoker")]
	public partial interface IRotationCallback : global::Android.Runtime.IJavaObject, IDisposable, indexterm
	{
		/// <summary>
		/// Receives the camera feed rotation in degrees, the turn to the right that makes the
		/// preview upright. The Register attribute binds this method to the Java
		/// onRotationChanged(int) method, so its name and signature must stay matched.
		/// </summary>
		[Register ("onRotationChanged", "(I)V", "GetOnRotationChanged_IHandler:Com.Journeyapps.Barcodescanner.IRotationCallbackInvoker, ZxingAndroidEmbeddedBindingLibrary")]
		void OnRotationChanged (int rotation);
	}

	}
