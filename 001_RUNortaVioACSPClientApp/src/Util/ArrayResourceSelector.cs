/*
 * Binds the Java class ru/NortaVio/ACSPClientApp/util/ArrayResourceSelector, which is built from
 * an Android Context and a name, with an optional list of strings. CurrentValue returns a string
 * and SaveValue stores one and returns a bool. Both are virtual, and the n_ methods let Java reach
 * a managed subclass's overrides. The protected ResourceAvailableValues property reads and writes
 * the Java object's String[] field directly, without calling any Java method.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Util
{
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='ArrayResourceSelector']"
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/util/ArrayResourceSelector", DoNotGenerateAcw=true)]
	public class ArrayResourceSelector : global::Java.Lang.Object {

		/// <summary>
		/// Binds a Java instance field, not a method, so each get reads the field afresh and each
		/// set replaces it.
		/// </summary>
		[global::Android.Runtime.Register ("resourceAvailableValues")]
		protected unsafe global::System.Collections.Generic.IList<string> ResourceAvailableValues {
			get {
				const string __id = "resourceAvailableValues.[Ljava/lang/String;";

				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// FromJniHandle takes over the local reference and returns a list wrapper. The !
				// only quiets the nullable warning, so a null field would still come back as null.
				return JavaArray<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			set  {
				const string __id = "resourceAvailableValues.[Ljava/lang/String;";

				// The list is turned into a Java String[] local reference, stored in the field and
				// then deleted. The field's own reference keeps the array alive on the Java side.
				var __v = JavaArray<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (__v));
				} finally {
					JNIEnv.DeleteLocalRef (__v);
				}
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/util/ArrayResourceSelector", typeof (ArrayResourceSelector));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected ArrayResourceSelector (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='ArrayResourceSelector']/constructor[@name='ArrayResourceSelector' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public unsafe ArrayResourceSelector (global::Android.Content.Context? context, string? name)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Signature key shared by both construction steps below.
			const string __id = "(Landroid/content/Context;Ljava/lang/String;)V";

			// A nonzero Handle means the Java object already exists and this peer is only being
			// bound to it, so no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			// Only the name needs a new local reference. context is passed by its existing handle
			// and is kept alive instead of deleted.
			var native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_name);
				// GetType() lets a subclass construct an instance of its own Java type;
				// TransferLocalRef then gives the new reference to this peer.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
				GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='ArrayResourceSelector']/constructor[@name='ArrayResourceSelector' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.util.List&lt;java.lang.String&gt;']]"
		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;Ljava/util/List;)V", "")]
		public unsafe ArrayResourceSelector (global::Android.Content.Context? context, string? name, global::System.Collections.Generic.IList<string>? keyStoreTypeList)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;Ljava/lang/String;Ljava/util/List;)V";

			if (Handle != IntPtr.Zero)
				return;

			var native_name = JNIEnv.NewString (name);
			// The managed list is converted to a java.util.List local reference for the call. It
			// is deleted in finally along with the name, while context and the list stay reachable
			// until construction ends.
			var native_keyStoreTypeList = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (keyStoreTypeList);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_name);
				__args [2] = new JniArgumentValue (native_keyStoreTypeList);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
				JNIEnv.DeleteLocalRef (native_keyStoreTypeList);
				GC.KeepAlive (context);
				GC.KeepAlive (keyStoreTypeList);
			}
		}

		static Delegate? cb_currentValue;
#pragma warning disable 0169
		/// <summary>
		/// Named in CurrentValue's Register attribute; builds and caches the delegate Java uses to
		/// call back into C#.
		/// </summary>
		static Delegate GetCurrentValueHandler ()
		{
			if (cb_currentValue is null)
				cb_currentValue = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CurrentValue);
			return cb_currentValue;
		}

		/// <summary>
		/// Runs when Java calls currentValue on an object backed by a managed subclass. The
		/// override's string goes back as a new local reference, or null.
		/// </summary>
		static IntPtr n_CurrentValue (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.ArrayResourceSelector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.CurrentValue ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='ArrayResourceSelector']/method[@name='currentValue' and count(parameter)=0]"
		[Register ("currentValue", "()Ljava/lang/String;", "GetCurrentValueHandler")]
		public virtual unsafe string? CurrentValue ()
		{
			// Nothing is cached: each call asks Java again, and a null from Java becomes null.
			return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("currentValue.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_saveValue_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSaveValue_Ljava_lang_String_Handler ()
		{
			if (cb_saveValue_Ljava_lang_String_ is null)
				cb_saveValue_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_SaveValue_Ljava_lang_String_);
			return cb_saveValue_Ljava_lang_String_;
		}

		/// <summary>
		/// Unlike the callbacks in the other files, the incoming string is not forced non-null, so
		/// the override may receive null. Its bool is returned to Java directly.
		/// </summary>
		static bool n_SaveValue_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Util.ArrayResourceSelector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var value = JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.SaveValue (value);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.util']/class[@name='ArrayResourceSelector']/method[@name='saveValue' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("saveValue", "(Ljava/lang/String;)Z", "GetSaveValue_Ljava_lang_String_Handler")]
		public virtual unsafe bool SaveValue (string? value)
		{
			// The local string is released in finally even if saveValue throws, and the Java
			// boolean is returned unchanged.
			var native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("saveValue.(Ljava/lang/String;)Z", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
	}
}
