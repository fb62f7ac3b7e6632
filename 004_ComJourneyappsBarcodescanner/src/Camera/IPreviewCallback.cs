/*
 * Binds a Java preview callback interface so .NET code can receive camera preview data as
 * SourceData, or a Java exception in its place. Register links it to its Java name and to an
 * invoker type for Java-side implementations.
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
	/// Callback for camera previews.
	/// </summary>
	[global::Android.Runtime.Register ("com/journeyapps/barcodescanner/camera/PreviewCallback", "", "Com.Journeyapps.Barcodescanner.Camera.IPreviewCallbackInvoker")]
	public partial interface IPreviewCallback : global::Android.Runtime.IJavaObject, IDisposable, indexterm
	{
		/// <summary>
		/// The JNI signature returns void, so the callback passes nothing back. The SourceData
		/// argument is marked nullable.
		/// </summary>
		[Register ("onPreview", "(Lcom/journeyapps/barcodescanner/SourceData;)V", "GetOnPreview_Lcom_journeyapps_barcodescanner_SourceData_Handler:Com.Journeyapps.Barcodescanner.Camera.IPreviewCallbackInvoker, ZxingAndroidEmbeddedBindingLibrary")]
		void OnPreview (global::Com.Journeyapps.Barcodescanner.SourceData? sourceData);

		/// <summary>
		/// Takes a java.lang.Exception, marked nullable, in place of preview data.
		/// </summary>
		[Register ("onPreviewError", "(Ljava/lang/Exception;)V", "GetOnPreviewError_Ljava_lang_Exception_Handler:Com.Journeyapps.Barcodescanner.Camera.IPreviewCallbackInvoker, ZxingAndroidEmbeddedBindingLibrary")]
		void OnPreviewError (global::Java.Lang.Exception? exception);
	}

	}
