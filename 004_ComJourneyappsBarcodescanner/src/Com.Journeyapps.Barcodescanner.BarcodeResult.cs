/*
 * Exposes a Java barcode scan result object to C# through JNI. Each property or method names a
 * Java member by name and signature, invokes it on the Java peer through the shared static
 * _members table, and wraps the returned local reference as a managed object, string, array or
 * dictionary. Two protected properties read and write Java instance fields directly instead of
 * going through getters. Each Java getter also has a cached static delegate and a static n_
 * callback, so Java can call back into managed overrides. All calls go through the peer handle,
 * which the public constructor creates or the protected constructor adopts.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Journeyapps.Barcodescanner {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.journeyapps.barcodescanner']/class[@name='BarcodeResult']"
[global::Android.Runtime.Register ("com/journeyapps/barcodescanner/BarcodeResult", DoNotGenerateAcw=true)]
public class BarcodeResult : global::Java.Lang.Object {
	
	/// <summary>
	/// Reads and writes the Java field directly by name and type descriptor, so no Java getter or
	/// setter logic runs on either path.
	/// </summary>
	[global::Android.Runtime.Register ("mResult")]
	protected global::Com.Google.Zxing.Result MResult {
		get {
			// The id has the form "fieldName.JNI type descriptor" and must match the Java field
			// exactly, or the field lookup fails at run time.
			const string __id = "mResult.Lcom/google/zxing/Result;";
			// The field read yields a local reference; passing TransferLocalRef on the next line
			// hands it to the wrapper so it is released after wrapping.
			var __v = _members.InstanceFields.GetObjectValue (__id, this);
			return global::Java.Lang.Object.GetObject<global::Com.Google.Zxing.Result> (__v.Handle, JniHandleOwnership.TransferLocalRef);
		}
		set {
			const string __id = "mResult.Lcom/google/zxing/Result;";
			// The managed value becomes a fresh local reference; a null value yields IntPtr.Zero,
			// which stores null in the Java field.
			IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
			try {
				// Java copies the reference into the field, so the local reference is no longer
				// needed once this call returns.
				_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
			} finally {
				// Deleting in finally releases the local reference even if SetValue throws, so
				// repeated failing writes do not fill the local reference table.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
			}
		}
	}
	
	/// <summary>
	/// Same direct field access as MResult, here for the sourceData field with its own descriptor.
	/// </summary>
	[global::Android.Runtime.Register ("sourceData")]
	protected global::Com.Journeyapps.Barcodescanner.SourceData SourceData {
		get {
			const string __id = "sourceData.Lcom/journeyapps/barcodescanner/SourceData;";
			var __v = _members.InstanceFields.GetObjectValue (__id, this);
			return global::Java.Lang.Object.GetObject<global::Com.Journeyapps.Barcodescanner.SourceData> (__v.Handle, JniHandleOwnership.TransferLocalRef);
		}
		set {
			const string __id = "sourceData.Lcom/journeyapps/barcodescanner/SourceData;";
			IntPtr native_value = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
			try {
				_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
			}
		}
	}
	/// <summary>
	/// One member table per class, shared by every instance and call in this file; it resolves the
	/// Java class named here and caches member IDs keyed by the id strings, so that name must match
	/// the Register attribute on the class.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/journeyapps/barcodescanner/BarcodeResult", typeof (BarcodeResult));

	/// <summary>
	/// Raw JNI class handle taken from the same cached peer type that _members resolved.
	/// </summary>
	internal static new IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:UnrecognizedReflectionPattern",
	                                                 Justification = "Trimmer-safe code has annotations they just aren't understood when analyzing JNI-related code.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
	                                                 Justification = "AOT-safe code uses statically generated JNI code. This suppress only applies to AOT-safe code paths.")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		// Hands the base object machinery this class's member table instead of the base class
		// table, so inherited calls resolve against BarcodeResult.
		get { return _members; }
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:UnrecognizedReflectionPattern",
	                                                 Justification = "Trimmer-safe code has annotations they just aren't understood when analyzing JNI-related code.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
	                                                 Justification = "AOT-safe code uses statically generated JNI code. This suppress only applies to AOT-safe code paths.")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		// Together with ThresholdType below, reports this class's Java class and managed type to
		// the base runtime, which compares them with the instance's actual type when choosing how
		// to dispatch.
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:UnrecognizedReflectionPattern",
	                                                 Justification = "Trimmer-safe code has annotations they just aren't understood when analyzing JNI-related code.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
	                                                 Justification = "AOT-safe code uses statically generated JNI code. This suppress only applies to AOT-safe code paths.")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps an existing Java reference instead of creating a new object; transfer tells the
	/// wrapper whether it now owns that reference. This is the path taken when a Java-side instance
	/// is wrapped for managed use.
	/// </summary>
	protected BarcodeResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.journeyapps.barcodescanner']/class[@name='BarcodeResult']/constructor[@name='BarcodeResult' and count(parameter)=2 and parameter[1][@type='com.google.zxing.Result'] and parameter[2][@type='com.journeyapps.barcodescanner.SourceData']]"
	[Register (".ctor", "(Lcom/google/zxing/Result;Lcom/journeyapps/barcodescanner/SourceData;)V", "")]
	public unsafe BarcodeResult (global::Com.Google.Zxing.Result result, global::Com.Journeyapps.Barcodescanner.SourceData sourceData) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// A nonzero handle means a Java instance is already bound to this peer, so creating a
		// second one would leave one of them unused; construction stops here.
		if (Handle != IntPtr.Zero)
			return;

		try {
			// Two argument slots on the stack, one per constructor parameter; a null argument is
			// sent as IntPtr.Zero, so Java receives null.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((result == null) ? IntPtr.Zero : ((global::Java.Lang.Object) result).Handle);
			__args [1] = new JniArgumentValue ((sourceData == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sourceData).Handle);
			// GetType() is passed rather than typeof(BarcodeResult), so the instance is created
			// for the runtime type, which differs when a managed subclass is being constructed.
			var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/google/zxing/Result;Lcom/journeyapps/barcodescanner/SourceData;)V", GetType (), __args);
			// The handle is bound before FinishCreateInstance, so that any call made back into
			// managed code during the Java constructor finds this peer already attached.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Lcom/google/zxing/Result;Lcom/journeyapps/barcodescanner/SourceData;)V", this, __args);
		} finally {
			// Only raw handles sit in __args; KeepAlive keeps both managed wrappers reachable
			// until the Java constructor has returned, so the GC cannot collect them while their
			// handles are still in use.
			global::System.GC.KeepAlive (result);
			global::System.GC.KeepAlive (sourceData);
		}
	}
	
	/// <summary>
	/// Delegate cache for the Java-to-managed callback; it stays null until the handler below is
	/// first requested.
	/// </summary>
	static Delegate? cb_getBarcodeFormat;
#pragma warning disable 0169
	/// <summary>
	/// The Register attribute on BarcodeFormat names this method; the runtime calls it when binding
	/// the Java method to a managed override, and the delegate is created on the first request and
	/// reused afterwards.
	/// </summary>
	static Delegate GetGetBarcodeFormatHandler ()
	{
		if (cb_getBarcodeFormat == null)
			cb_getBarcodeFormat = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBarcodeFormat);
		return cb_getBarcodeFormat;
	}

	/// <summary>
	/// Entry point from Java: finds the managed peer for native__this without taking ownership,
	/// because the caller still owns that reference, then reads the virtual property so a subclass
	/// override runs.
	/// </summary>
	static IntPtr n_GetBarcodeFormat (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Journeyapps.Barcodescanner.BarcodeResult __this = global::Java.Lang.Object.GetObject<global::Com.Journeyapps.Barcodescanner.BarcodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The managed result becomes a new local reference, which is what the Java caller receives
		// as the return value.
		return JNIEnv.ToLocalJniHandle (__this.BarcodeFormat);
	}
#pragma warning restore 0169

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:UnrecognizedReflectionPattern",
	                                                 Justification = "Trimmer-safe code has annotations they just aren't understood when analyzing JNI-related code.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
	                                                 Justification = "AOT-safe code uses statically generated JNI code. This suppress only applies to AOT-safe code paths.")]
	public virtual unsafe global::Com.Google.Zxing.BarcodeFormat BarcodeFormat {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.journeyapps.barcodescanner']/class[@name='BarcodeResult']/method[@name='getBarcodeFormat' and count(parameter)=0]"
		[Register ("getBarcodeFormat", "()Lcom/google/zxing/BarcodeFormat;", "GetGetBarcodeFormatHandler")]
		get {
			// The id has the form "methodName.JNI signature"; getBarcodeFormat takes no arguments
			// and returns a BarcodeFormat object.
			const string __id = "getBarcodeFormat.()Lcom/google/zxing/BarcodeFormat;";
			// Null is passed as the argument pointer because the Java method takes no parameters.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// TransferLocalRef gives the returned local reference to the wrapper; the
			// null-forgiving operator only silences the compiler and adds no run-time check.
			return global::Java.Lang.Object.GetObject<global::Com.Google.Zxing.BarcodeFormat> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}
	
	static Delegate? cb_getBitmap;
#pragma warning disable 0169
	static Delegate GetGetBitmapHandler ()
	{
		if (cb_getBitmap == null)
			cb_getBitmap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBitmap);
		return cb_getBitmap;
	}

	/// <summary>
	/// Same callback shape as n_GetBarcodeFormat: the peer is looked up without ownership and the
	/// Bitmap property is read virtually.
	/// </summary>
	static IntPtr n_GetBitmap (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Journeyapps.Barcodescanner.BarcodeResult __this = global::Java.Lang.Object.GetObject<global::Com.Journeyapps.Barcodescanner.BarcodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle (__this.Bitmap);
	}
#pragma warning restore 0169

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:UnrecognizedReflectionPattern",
	                                                 Justification = "Trimmer-safe code has annotations they just aren't understood when analyzing JNI-related code.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
	                                                 Justification = "AOT-safe code uses statically generated JNI code. This suppress only applies to AOT-safe code paths.")]
	public virtual unsafe global::Android.Graphics.Bitmap? Bitmap {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.journeyapps.barcodescanner']/class[@name='BarcodeResult']/method[@name='getBitmap' and count(parameter)=0]"
		[Register ("getBitmap", "()Landroid/graphics/Bitmap;", "GetGetBitmapHandler")]
		get {
			const string __id = "getBitmap.()Landroid/graphics/Bitmap;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// There is no null-forgiving operator here, matching the nullable Bitmap? type, so a
			// null Java return reaches the caller as null.
			return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
	
	static Delegate? cb_getBitmapScaleFactor;
#pragma warning disable 0169
	static Delegate GetGetBitmapScaleFactorHandler ()
	{
		if (cb_getBitmapScaleFactor == null)
			cb_getBitmapScaleFactor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBitmapScaleFactor);
		return cb_getBitmapScaleFactor;
	}

	/// <summary>
	/// An int return crosses JNI by value, so no handle conversion or reference cleanup is needed,
	/// unlike the object callbacks.
	/// </summary>
	static System.Int32 n_GetBitmapScaleFactor (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Journeyapps.Barcodescanner.BarcodeResult __this = global::Java.Lang.Object.GetObject<global::Com.Journeyapps.Barcodescanner.BarcodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.BitmapScaleFactor;
	}
#pragma warning restore 0169

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:UnrecognizedReflectionPattern",
	                                                 Justification = "Trimmer-safe code has annotations they just aren't understood when analyzing JNI-related code.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
	                                                 Justification = "AOT-safe code uses statically generated JNI code. This suppress only applies to AOT-safe code paths.")]
	public virtual unsafe int BitmapScaleFactor {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.journeyapps.barcodescanner']/class[@name='BarcodeResult']/method[@name='getBitmapScaleFactor' and count(parameter)=0]"
		[Register ("getBitmapScaleFactor", "()I", "GetGetBitmapScaleFactorHandler")]
		get {
			const string __id = "getBitmapScaleFactor.()I";
			// The "()I" signature selects the Int32 invoke path; the primitive result is returned
			// as is, with no reference to release.
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}
	}
	
	static Delegate? cb_getResult;
#pragma warning disable 0169
	static Delegate GetGetResultHandler ()
	{
		if (cb_getResult == null)
			cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetResult);
		return cb_getResult;
	}

	/// <summary>
	/// Java-to-managed callback for getResult; the Result property is read virtually, then
	/// converted to a local reference for Java.
	/// </summary>
	static IntPtr n_GetResult (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Journeyapps.Barcodescanner.BarcodeResult __this = global::Java.Lang.Object.GetObject<global::Com.Journeyapps.Barcodescanner.BarcodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle (__this.Result);
	}
#pragma warning restore 0169

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:UnrecognizedReflectionPattern",
	                                                 Justification = "Trimmer-safe code has annotations they just aren't understood when analyzing JNI-related code.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
	                                                 Justification = "AOT-safe code uses statically generated JNI code. This suppress only applies to AOT-safe code paths.")]
	public virtual unsafe global::Com.Google.Zxing.Result Result {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.journeyapps.barcodescanner']/class[@name='BarcodeResult']/method[@name='getResult' and count(parameter)=0]"
		[Register ("getResult", "()Lcom/google/zxing/Result;", "GetGetResultHandler")]
		get {
			const string __id = "getResult.()Lcom/google/zxing/Result;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// The wrapper takes ownership of the returned reference, and the same Result type is
			// also held in the protected MResult field above.
			return global::Java.Lang.Object.GetObject<global::Com.Google.Zxing.Result> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}
	
	static Delegate? cb_getResultMetadata;
#pragma warning disable 0169
	static Delegate GetGetResultMetadataHandler ()
	{
		if (cb_getResultMetadata == null)
			cb_getResultMetadata = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetResultMetadata);
		return cb_getResultMetadata;
	}

	static IntPtr n_GetResultMetadata (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Journeyapps.Barcodescanner.BarcodeResult __this = global::Java.Lang.Object.GetObject<global::Com.Journeyapps.Barcodescanner.BarcodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Converts the managed dictionary back into a Java Map local reference, so an override may
		// return any IDictionary with these key and value types.
		return global::Android.Runtime.JavaDictionary<global::Com.Google.Zxing.ResultMetadataType, global::Java.Lang.Object>.ToLocalJniHandle (__this.ResultMetadata);
	}
#pragma warning restore 0169

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:UnrecognizedReflectionPattern",
	                                                 Justification = "Trimmer-safe code has annotations they just aren't understood when analyzing JNI-related code.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
	                                                 Justification = "AOT-safe code uses statically generated JNI code. This suppress only applies to AOT-safe code paths.")]
	public virtual unsafe global::System.Collections.Generic.IDictionary<global::Com.Google.Zxing.ResultMetadataType, global::Java.Lang.Object>? ResultMetadata {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.journeyapps.barcodescanner']/class[@name='BarcodeResult']/method[@name='getResultMetadata' and count(parameter)=0]"
		[Register ("getResultMetadata", "()Ljava/util/Map;", "GetGetResultMetadataHandler")]
		get {
			const string __id = "getResultMetadata.()Ljava/util/Map;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Wraps the returned java.util.Map as an IDictionary keyed by ResultMetadataType,
			// taking ownership of the local reference.
			return global::Android.Runtime.JavaDictionary<global::Com.Google.Zxing.ResultMetadataType, global::Java.Lang.Object>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
	
	static Delegate? cb_getText;
#pragma warning disable 0169
	static Delegate GetGetTextHandler ()
	{
		if (cb_getText == null)
			cb_getText = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetText);
		return cb_getText;
	}

	/// <summary>
	/// Strings need their own conversion: NewString builds a Java string from the managed one, and
	/// that string is returned to the caller.
	/// </summary>
	static IntPtr n_GetText (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Journeyapps.Barcodescanner.BarcodeResult __this = global::Java.Lang.Object.GetObject<global::Com.Journeyapps.Barcodescanner.BarcodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.NewString (__this.Text);
	}
#pragma warning restore 0169

	public virtual unsafe string? Text {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.journeyapps.barcodescanner']/class[@name='BarcodeResult']/method[@name='getText' and count(parameter)=0]"
		[Register ("getText", "()Ljava/lang/String;", "GetGetTextHandler")]
		get {
			const string __id = "getText.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// GetString turns the Java string into a managed string and releases the local
			// reference.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
	
	static Delegate? cb_getTimestamp;
#pragma warning disable 0169
	static Delegate GetGetTimestampHandler ()
	{
		if (cb_getTimestamp == null)
			cb_getTimestamp = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetTimestamp);
		return cb_getTimestamp;
	}

	/// <summary>
	/// A Java long ("J") maps to Int64 and is returned by value, like the int callback above.
	/// </summary>
	static Int64 n_GetTimestamp (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Journeyapps.Barcodescanner.BarcodeResult __this = global::Java.Lang.Object.GetObject<global::Com.Journeyapps.Barcodescanner.BarcodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Timestamp;
	}
#pragma warning restore 0169

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:UnrecognizedReflectionPattern",
	                                                 Justification = "Trimmer-safe code has annotations they just aren't understood when analyzing JNI-related code.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
	                                                 Justification = "AOT-safe code uses statically generated JNI code. This suppress only applies to AOT-safe code paths.")]
	public virtual unsafe long Timestamp {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.journeyapps.barcodescanner']/class[@name='BarcodeResult']/method[@name='getTimestamp' and count(parameter)=0]"
		[Register ("getTimestamp", "()J", "GetGetTimestampHandler")]
		get {
			const string __id = "getTimestamp.()J";
			// Int64 invoke path matching the "()J" signature; the value is returned as is, and the
			// code gives no unit for it.
			var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			return __rm;
		}
	}
	
	static Delegate? cb_getBitmapWithResultPoints_I;
#pragma warning disable 0169
	static Delegate GetGetBitmapWithResultPoints_IHandler ()
	{
		if (cb_getBitmapWithResultPoints_I == null)
			cb_getBitmapWithResultPoints_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetBitmapWithResultPoints_I);
		return cb_getBitmapWithResultPoints_I;
	}

	/// <summary>
	/// The int argument from Java is passed through unchanged to the virtual method, so an override
	/// receives the same value.
	/// </summary>
	static IntPtr n_GetBitmapWithResultPoints_I (IntPtr jnienv, IntPtr native__this, int color)
	{
		global::Com.Journeyapps.Barcodescanner.BarcodeResult __this = global::Java.Lang.Object.GetObject<global::Com.Journeyapps.Barcodescanner.BarcodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The Bitmap returned by the managed method, which may be null, is converted to a local
		// reference for Java.
		return JNIEnv.ToLocalJniHandle (__this.GetBitmapWithResultPoints (color));
	}
#pragma warning restore 0169

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:UnrecognizedReflectionPattern",
	                                                 Justification = "Trimmer-safe code has annotations they just aren't understood when analyzing JNI-related code.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
	                                                 Justification = "AOT-safe code uses statically generated JNI code. This suppress only applies to AOT-safe code paths.")]
	// Metadata.xml XPath method reference: path="/api/package[@name='com.journeyapps.barcodescanner']/class[@name='BarcodeResult']/method[@name='getBitmapWithResultPoints' and count(parameter)=1 and parameter[1][@type='int']]"
	[Register ("getBitmapWithResultPoints", "(I)Landroid/graphics/Bitmap;", "GetGetBitmapWithResultPoints_IHandler")]
	public virtual unsafe global::Android.Graphics.Bitmap? GetBitmapWithResultPoints (int color)
	{
		const string __id = "getBitmapWithResultPoints.(I)Landroid/graphics/Bitmap;";
		// One stack slot carries the int argument; primitives go into JniArgumentValue by value,
		// so no handle or KeepAlive is involved.
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (color);
		// Virtual dispatch with the argument array; the signature "(I)Landroid/graphics/Bitmap;"
		// must match the Java method exactly.
		var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
		return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
	}
	
	static Delegate? cb_getRawBytes;
#pragma warning disable 0169
	static Delegate GetGetRawBytesHandler ()
	{
		if (cb_getRawBytes == null)
			cb_getRawBytes = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRawBytes);
		return cb_getRawBytes;
	}

	static IntPtr n_GetRawBytes (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Journeyapps.Barcodescanner.BarcodeResult __this = global::Java.Lang.Object.GetObject<global::Com.Journeyapps.Barcodescanner.BarcodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// NewArray builds a Java byte array from the managed array returned by GetRawBytes, and
		// that array goes back to the Java caller.
		return JNIEnv.NewArray (__this.GetRawBytes ());
	}
#pragma warning restore 0169

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:UnrecognizedReflectionPattern",
	                                                 Justification = "Trimmer-safe code has annotations they just aren't understood when analyzing JNI-related code.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
	                                                 Justification = "AOT-safe code uses statically generated JNI code. This suppress only applies to AOT-safe code paths.")]
	// Metadata.xml XPath method reference: path="/api/package[@name='com.journeyapps.barcodescanner']/class[@name='BarcodeResult']/method[@name='getRawBytes' and count(parameter)=0]"
	[Register ("getRawBytes", "()[B", "GetGetRawBytesHandler")]
	public virtual unsafe byte[] GetRawBytes ()
	{
		const string __id = "getRawBytes.()[B";
		// "()[B" is the JNI signature for a method returning byte[].
		var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
		// GetArray converts the Java byte array into a managed byte[], takes ownership of the
		// local reference, and is cast to the declared return type.
		return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
	}
	
	static Delegate? cb_getResultPoints;
#pragma warning disable 0169
	static Delegate GetGetResultPointsHandler ()
	{
		if (cb_getResultPoints == null)
			cb_getResultPoints = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetResultPoints);
		return cb_getResultPoints;
	}

	static IntPtr n_GetResultPoints (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Journeyapps.Barcodescanner.BarcodeResult __this = global::Java.Lang.Object.GetObject<global::Com.Journeyapps.Barcodescanner.BarcodeResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The managed ResultPoint array is turned into a Java array before returning, the same way
		// as in n_GetRawBytes.
		return JNIEnv.NewArray (__this.GetResultPoints ());
	}
#pragma warning restore 0169

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:UnrecognizedReflectionPattern",
	                                                 Justification = "Trimmer-safe code has annotations they just aren't understood when analyzing JNI-related code.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("AOT", "IL3050:RequiresDynamicCode",
	                                                 Justification = "AOT-safe code uses statically generated JNI code. This suppress only applies to AOT-safe code paths.")]
	// Metadata.xml XPath method reference: path="/api/package[@name='com.journeyapps.barcodescanner']/class[@name='BarcodeResult']/method[@name='getResultPoints' and count(parameter)=0]"
	[Register ("getResultPoints", "()[Lcom/google/zxing/ResultPoint;", "GetGetResultPointsHandler")]
	public virtual unsafe global::Com.Google.Zxing.ResultPoint[] GetResultPoints ()
	{
		const string __id = "getResultPoints.()[Lcom/google/zxing/ResultPoint;";
		var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
		// The element type passed to GetArray tells it to wrap each Java element as a ResultPoint,
		// so the cast to ResultPoint[] holds.
		return (global::Com.Google.Zxing.ResultPoint[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Google.Zxing.ResultPoint));
	}
	
}
}
