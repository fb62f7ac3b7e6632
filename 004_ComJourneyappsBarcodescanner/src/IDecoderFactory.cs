using Android.Runtime;
using System;
using Com.Journeyapps.Barcodescanner;
using Com.Journeyapps.Barcodescanner.Camera;
using Com.Google.Zxing;
using System.Collections.Generic;
using IJavaObject = Android.Runtime.IJavaObject;
using indexterm = Java.Interop.IJavaPeerable;

namespace Com.Journeyapps.Barcodescanner {

	/// <summary>
	/// Interface for creating [Decoder] instances.
	/// </summary>
	[global::Android.Runtime.Register ("com/journeyapps/barcodescanner/DecoderFactory", "", "Com.Journeyapps.Barcodescanner.IDecoderFactoryInvoker")]
	public partial interface IDecoderFactory : global::Android.Runtime.IJavaObject, IDisposable, indexterm
	{
		/// <summary>
		/// Allows for different Decoder implementations to be used for different scanner configurations, such as with/without cropping
		/// </summary>
		/// <param name="hints">The decode hints.</param>
		/// <returns>The new decoder.</returns>
		[Register ("createDecoder", "(Ljava/util/Map;)Lcom/journeyapps/barcodescanner/Decoder;", "GetCreateDecoder_Ljava_util_Map_Handler:Com.Journeyapps.Barcodescanner.IDecoderFactoryInvoker, ZxingAndroidEmbeddedBindingLibrary")]
		Decoder CreateDecoder (IDictionary<DecodeHintType, object> hints);
	}

	}
