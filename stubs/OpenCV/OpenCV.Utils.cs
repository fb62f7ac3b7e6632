// Stand-in for the C# peer of OpenCV's Java converters (org.opencv.utils.Converters), which the
// app's document scanner names in a using directive and calls nothing of.
using System;
using Android.Runtime;

namespace OpenCV.Utils {

	[global::Android.Runtime.Register ("org/opencv/utils/Converters", DoNotGenerateAcw=true)]
	public partial class Converters : global::Java.Lang.Object {

		protected Converters (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
