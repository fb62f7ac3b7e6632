/*
 * Binds a Java callback interface so .NET code can implement it and return changed camera
 * parameters. The Register attribute links it to its Java name and to an invoker type that wraps
 * Java-side implementations.
 */
using Android.Runtime;
using System;
using Com.Journeyapps.Barcodescanner;
using Com.Journeyapps.Barcodescanner.Camera;
using Com.Google.Zxing;
using IJavaObject = Android.Runtime.IJavaObject;
using indexterm = Java.Interop.IJavaPeerable;

namespace Com.Journeyapps.Barcodescanner.Camera {
	/// <summary>
	/// Callback for a transformation to camera parameters before the camera is started.
	/// </summary>
	[global::Android.Runtime.Register ("com/journeyapps/barcodescanner/camera/CameraParametersCallback", "", "Com.Journeyapps.Barcodescanner.Camera.ICameraParametersCallbackInvoker")]
	public partial interface ICameraParametersCallback : global::Android.Runtime.IJavaObject, IDisposable, indexterm
	{
		/// <summary>
		/// The JNI signature takes and returns android.hardware.Camera$Parameters. The named
		/// handler routes Java calls to the .NET implementation, and both the argument and the
		/// result may be null.
		/// </summary>
		[Register ("changeCameraParameters", "(Landroid/hardware/Camera$Parameters;)Landroid/hardware/Camera$Parameters;", "GetChangeCameraParameters_Landroid_hardware_Camera_Parameters_Handler:Com.Journeyapps.Barcodescanner.Camera.ICameraParametersCallbackInvoker, ZxingAndroidEmbeddedBindingLibrary")]
		global::Android.Hardware.Camera.Parameters? ChangeCameraParameters (global::Android.Hardware.Camera.Parameters? parameters);
	}

	}
