// Stand-in for the C# peers of the zxing Android scanner library (com.journeyapps.barcodescanner)
// that 004 names and that are not in it, in the binding's generated style; their Java side is
// JavaSide/Barcodescanner.cs.
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Journeyapps.Barcodescanner {

	[global::Android.Runtime.Register ("com/journeyapps/barcodescanner/SourceData", DoNotGenerateAcw=true)]
	public partial class SourceData : global::Java.Lang.Object {

		/// <summary>
		/// This SourceData binds only the five-argument constructor and createSource, while the
		/// journeyapps SourceData also has setCropRect and getBitmap.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/journeyapps/barcodescanner/SourceData", typeof (SourceData));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected SourceData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "([BIIII)V", "")]
		public unsafe SourceData (byte[] data, int dataWidth, int dataHeight, int imageFormat, int rotation) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "([BIIII)V";
			if (Handle != IntPtr.Zero)
				return;
			IntPtr native_data = JNIEnv.NewArray (data);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_data);
				__args [1] = new JniArgumentValue (dataWidth);
				__args [2] = new JniArgumentValue (dataHeight);
				__args [3] = new JniArgumentValue (imageFormat);
				__args [4] = new JniArgumentValue (rotation);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_data);
			}
		}

		[Register ("createSource", "()Lcom/google/zxing/PlanarYUVLuminanceSource;", "")]
		public virtual unsafe global::Com.Google.Zxing.PlanarYUVLuminanceSource CreateSource ()
		{
			const string __id = "createSource.()Lcom/google/zxing/PlanarYUVLuminanceSource;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Google.Zxing.PlanarYUVLuminanceSource> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	[global::Android.Runtime.Register ("com/journeyapps/barcodescanner/Decoder", DoNotGenerateAcw=true)]
	public partial class Decoder : global::Java.Lang.Object {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/journeyapps/barcodescanner/Decoder", typeof (Decoder));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected Decoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(Lcom/google/zxing/Reader;)V", "")]
		public unsafe Decoder (global::Com.Google.Zxing.IReader reader) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Lcom/google/zxing/Reader;)V";
			if (Handle != IntPtr.Zero)
				return;
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((reader == null) ? IntPtr.Zero : ((global::Java.Lang.Object) reader).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (reader);
			}
		}

		/// <summary>
		/// Only the constructor and decode are bound, while the journeyapps Decoder also has
		/// getPossibleResultPoints, which this peer does not offer.
		/// </summary>
		[Register ("decode", "(Lcom/google/zxing/LuminanceSource;)Lcom/google/zxing/Result;", "")]
		public virtual unsafe global::Com.Google.Zxing.Result Decode (global::Com.Google.Zxing.LuminanceSource source)
		{
			const string __id = "decode.(Lcom/google/zxing/LuminanceSource;)Lcom/google/zxing/Result;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((source == null) ? IntPtr.Zero : ((global::Java.Lang.Object) source).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Google.Zxing.Result> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (source);
			}
		}
	}
}
