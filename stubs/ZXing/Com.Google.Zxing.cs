// Stand-in for the C# peers of zxing's core (com.google.zxing) that 004, the app and the scanner
// name, in the binding's generated style; their Java side is JavaSide/Zxing.cs.
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Zxing {

	[global::Android.Runtime.Register ("com/google/zxing/BarcodeFormat", DoNotGenerateAcw=true)]
	public sealed partial class BarcodeFormat : global::Java.Lang.Object {

		/// <summary>
		/// Only QR_CODE is bound in this stub, unlike zxing's BarcodeFormat, which also has the
		/// other formats such as CODE_128, EAN_13 and DATA_MATRIX.
		/// </summary>
		[Register ("QR_CODE")]
		public static global::Com.Google.Zxing.BarcodeFormat QrCode {
			get {
				const string __id = "QR_CODE.Lcom/google/zxing/BarcodeFormat;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Google.Zxing.BarcodeFormat> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/zxing/BarcodeFormat", typeof (BarcodeFormat));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal BarcodeFormat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/google/zxing/DecodeHintType", DoNotGenerateAcw=true)]
	public sealed partial class DecodeHintType : global::Java.Lang.Object {

		/// <summary>
		/// Only TRY_HARDER is bound here, while zxing's DecodeHintType also has other hints, such
		/// as POSSIBLE_FORMATS and CHARACTER_SET.
		/// </summary>
		[Register ("TRY_HARDER")]
		public static global::Com.Google.Zxing.DecodeHintType TryHarder {
			get {
				const string __id = "TRY_HARDER.Lcom/google/zxing/DecodeHintType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Google.Zxing.DecodeHintType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/zxing/DecodeHintType", typeof (DecodeHintType));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal DecodeHintType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/google/zxing/ResultMetadataType", DoNotGenerateAcw=true)]
	public sealed partial class ResultMetadataType : global::Java.Lang.Object {

		internal ResultMetadataType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/google/zxing/Result", DoNotGenerateAcw=true)]
	public partial class Result : global::Java.Lang.Object {

		/// <summary>
		/// Result binds no members here, while zxing's Result gives the decoded text, raw bytes,
		/// result points and format.
		/// </summary>
		protected Result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/google/zxing/ResultPoint", DoNotGenerateAcw=true)]
	public partial class ResultPoint : global::Java.Lang.Object {

		protected ResultPoint (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/google/zxing/LuminanceSource", DoNotGenerateAcw=true)]
	public abstract partial class LuminanceSource : global::Java.Lang.Object {

		protected LuminanceSource (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/google/zxing/PlanarYUVLuminanceSource", DoNotGenerateAcw=true)]
	public sealed partial class PlanarYUVLuminanceSource : global::Com.Google.Zxing.LuminanceSource {

		internal PlanarYUVLuminanceSource (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/google/zxing/Reader", "", "")]
	public partial interface IReader : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable {
	}

	[global::Android.Runtime.Register ("com/google/zxing/MultiFormatReader", DoNotGenerateAcw=true)]
	public sealed partial class MultiFormatReader : global::Java.Lang.Object, global::Com.Google.Zxing.IReader {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/zxing/MultiFormatReader", typeof (MultiFormatReader));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		internal MultiFormatReader (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Only this constructor is bound, while zxing's MultiFormatReader also has decode and
		/// setHints, which this peer does not offer.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe MultiFormatReader () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";
			if (Handle != IntPtr.Zero)
				return;
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
