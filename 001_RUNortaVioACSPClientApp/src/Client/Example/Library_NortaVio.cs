#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace RU.NortaVio.ACSPClientApp.Client.Example {
	/// <summary>
	/// Maps this managed type to the named Java class; DoNotGenerateAcw=true means no Android
	/// callable wrapper is produced for it, because the Java class already exists and is only being
	/// wrapped.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/TLSSimpleExample", DoNotGenerateAcw=true)]
	public class TLSSimpleExample : global::RU.NortaVio.ACSPClientApp.Client.Example.TLSExample {
		/// <summary>
		/// Per-type lookup table for the Java class's constructors and methods, resolved by the JNI
		/// class name; every member below goes through it, and each subclass keeps its own so that
		/// lookups resolve against this class rather than the base.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/TLSSimpleExample", typeof (TLSSimpleExample));

		/// <summary>
		/// Hides the base class's class_ref so code in this type gets the JNI class handle of this
		/// Java class, not of its parent.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this type's own members makes any base-class binding code that consults
		/// JniPeerMembers resolve methods against this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The Java class handle that the runtime's threshold checks use for this type; it has to
		/// match ThresholdType below.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type recorded in _members, paired with ThresholdClass so both describe the
		/// same class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists; transfer says whether
		/// this wrapper takes over the given JNI reference or leaves it to the caller.
		/// </summary>
		protected TLSSimpleExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='TLSSimpleExample']/constructor[@name='TLSSimpleExample' and count(parameter)=1 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.ContainerAdapter']]"
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		public unsafe TLSSimpleExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java peer is already attached, for example when the object
			// is being constructed on behalf of an existing Java instance, so creating a second
			// Java object here would orphan the first.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// One slot per constructor parameter, allocated on the stack for the duration of
				// the call; a null adapter is passed to Java as a null reference.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (adapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
				// Passing the runtime type rather than this class lets a managed subclass
				// instantiate its own Java class; the signature string must match the Java
				// constructor exactly or the lookup fails.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this.GetType (), __args);
				// Takes ownership of the returned local reference before FinishCreateInstance
				// runs, so the Java constructor already finds the managed peer bound to this
				// object if it calls back into overridden methods.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
			} finally {
				// Keeps the adapter wrapper reachable until the Java call has finished, since only
				// its raw handle sits in the argument buffer and the garbage collector cannot see
				// that use.
				global::System.GC.KeepAlive (adapter);
			}
		}

	}

	/// <summary>
	/// Java subclass of the enveloped CMS example; the binding adds only its single-adapter
	/// constructor and inherits all other behaviour from the base proxy.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/TransportEnvelopedCMSExample", DoNotGenerateAcw=true)]
	public class TransportEnvelopedCMSExample : global::RU.NortaVio.ACSPClientApp.Client.Example.EnvelopedCMSExample {
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/TransportEnvelopedCMSExample", typeof (TransportEnvelopedCMSExample));

		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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

		protected TransportEnvelopedCMSExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='TransportEnvelopedCMSExample']/constructor[@name='TransportEnvelopedCMSExample' and count(parameter)=1 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.ContainerAdapter']]"
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		public unsafe TransportEnvelopedCMSExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as in the other constructors: an attached handle means there is nothing
			// left to create.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Same null-to-null-reference mapping and two-step creation as TLSSimpleExample,
				// with this class's own _members and signature.
				__args [0] = new JniArgumentValue (adapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (adapter);
			}
		}

	}

	/// <summary>
	/// Proxy for a Java class derived from the SignData base; besides its constructor it binds
	/// getResult so that Java callers and managed overrides meet in the same method.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/VerifyExample", DoNotGenerateAcw=true)]
	public class VerifyExample : global::RU.NortaVio.ACSPClientApp.Client.Example.Base.SignData {
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/VerifyExample", typeof (VerifyExample));

		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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

		protected VerifyExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='VerifyExample']/constructor[@name='VerifyExample' and count(parameter)=1 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.ContainerAdapter']]"
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		public unsafe VerifyExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (adapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (adapter);
			}
		}

		/// <summary>
		/// Cached delegate for the getResult callback; it stays null until the runtime first asks
		/// for the handler.
		/// </summary>
		static Delegate cb_getResult;
#pragma warning disable 0169
		/// <summary>
		/// Named in the third argument of the Register attribute on GetResult; the runtime calls it
		/// when registering native methods for a managed subclass, and it builds the wrapper
		/// delegate just once and reuses it.
		/// </summary>
		static Delegate GetGetResultHandler ()
		{
			if (cb_getResult == null)
				cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
			return cb_getResult;
		}

		/// <summary>
		/// Entry point used when Java calls getResult on an object with a managed peer: it looks up
		/// the existing wrapper without taking ownership of the handle, then dispatches virtually
		/// so that a managed override runs.
		/// </summary>
		static void n_GetResult (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.VerifyExample __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.VerifyExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.GetResult ();
		}
#pragma warning restore 0169

		[Register ("getResult", "()V", "GetGetResultHandler")]
		public override unsafe void GetResult ()
		{
			// Calls Java's getResult; when this is a managed subclass, the invocation is made
			// non-virtually against this class, so a base.GetResult() call from an override
			// reaches the Java method instead of looping back into the override.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("getResult.()V", this, null);
		}

	}

	/// <summary>
	/// Proxy for the XAdES BES variant; its constructor takes only the adapter, while its base
	/// XAdESSignVerifyExample also takes an Integer.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/XAdESBESSignVerifyExample", DoNotGenerateAcw=true)]
	public class XAdESBESSignVerifyExample : global::RU.NortaVio.ACSPClientApp.Client.Example.XAdESSignVerifyExample {
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/XAdESBESSignVerifyExample", typeof (XAdESBESSignVerifyExample));

		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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

		protected XAdESBESSignVerifyExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='XAdESBESSignVerifyExample']/constructor[@name='XAdESBESSignVerifyExample' and count(parameter)=1 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.ContainerAdapter']]"
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		public unsafe XAdESBESSignVerifyExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a peer already exists, as in the other constructors.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (adapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (adapter);
			}
		}

	}

	/// <summary>
	/// Proxy for the XAdES example that extends the XMLDSig example; its constructor is the only
	/// one in this set that takes a second argument.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/XAdESSignVerifyExample", DoNotGenerateAcw=true)]
	public class XAdESSignVerifyExample : global::RU.NortaVio.ACSPClientApp.Client.Example.XMLDSigRISignVerifyExample {
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/XAdESSignVerifyExample", typeof (XAdESSignVerifyExample));

		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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

		protected XAdESSignVerifyExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='XAdESSignVerifyExample']/constructor[@name='XAdESSignVerifyExample' and count(parameter)=2 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.ContainerAdapter'] and parameter[2][@type='java.lang.Integer']]"
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Ljava/lang/Integer;)V", "")]
		public unsafe XAdESSignVerifyExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter, global::Java.Lang.Integer? type) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips Java object creation when the handle is already set.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Two slots, ordered to match the JNI signature: the adapter first, then the
				// Integer.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (adapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
				// type is a boxed Java Integer, not a managed int, so null is allowed and reaches
				// Java as a null reference.
				__args [1] = new JniArgumentValue (type == null ? IntPtr.Zero : ((global::Java.Lang.Object) type).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Ljava/lang/Integer;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;Ljava/lang/Integer;)V", this, __args);
			} finally {
				// Both wrappers are kept alive until the Java constructor has returned, because
				// only their raw handles were placed in the argument buffer.
				global::System.GC.KeepAlive (adapter);
				global::System.GC.KeepAlive (type);
			}
		}

	}

	/// <summary>
	/// Proxy for the XAdES XLT1 variant, built from the adapter alone like the BES variant.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/XAdESXLT1SignVerifyExample", DoNotGenerateAcw=true)]
	public class XAdESXLT1SignVerifyExample : global::RU.NortaVio.ACSPClientApp.Client.Example.XAdESSignVerifyExample {
		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/XAdESXLT1SignVerifyExample", typeof (XAdESXLT1SignVerifyExample));

		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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

		protected XAdESXLT1SignVerifyExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='XAdESXLT1SignVerifyExample']/constructor[@name='XAdESXLT1SignVerifyExample' and count(parameter)=1 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.ContainerAdapter']]"
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		public unsafe XAdESXLT1SignVerifyExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// No new Java object is created when one is already attached.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (adapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (adapter);
			}
		}

	}

	/// <summary>
	/// Proxy for the XMLDSig example built on the XMLData base; it binds the Java methods that
	/// create a sample document, sign it, verify it and report the result.
	/// </summary>
	[global::Android.Runtime.Register ("ru/NortaVio/ACSPClientApp/client/example/XMLDSigRISignVerifyExample", DoNotGenerateAcw=true)]
	public class XMLDSigRISignVerifyExample : global::RU.NortaVio.ACSPClientApp.Client.Example.Base.XMLData {

		/// <summary>
		/// Maps to the Java field ID; as a C# const its value is copied into callers at build time,
		/// so it must be kept equal to the Java value by hand.
		/// </summary>
		[global::Android.Runtime.Register ("ID")]
		protected const  string Id = "acct";
		/// <summary>
		/// Sample XML document whose Account element carries Id="acct", the same value as Id above,
		/// giving signing code an element it can address by that identifier; the cast and
		/// parentheses leave the string unchanged.
		/// </summary>
		[global::Android.Runtime.Register ("XML_DATA")]
		protected const  string XmlData = (string) (("<?xml version=\"1.0\"?>\n<PatientRecord>\n<Name>John Doe</Name>\n<Account Id=\"acct\">123456</Account>\n<Visit date=\"10pm March 10, 2002\">\n<Diagnosis>Broken second metacarpal</Diagnosis>\n</Visit>\n</PatientRecord>"));

		static readonly JniPeerMembers _members = new XAPeerMembers ("ru/NortaVio/ACSPClientApp/client/example/XMLDSigRISignVerifyExample", typeof (XMLDSigRISignVerifyExample));

		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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

		protected XMLDSigRISignVerifyExample (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.NortaVio.ACSPClientApp.client.example']/class[@name='XMLDSigRISignVerifyExample']/constructor[@name='XMLDSigRISignVerifyExample' and count(parameter)=1 and parameter[1][@type='ru.NortaVio.ACSPClientApp.util.ContainerAdapter']]"
		[Register (".ctor", "(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", "")]
		public unsafe XMLDSigRISignVerifyExample (global::RU.NortaVio.ACSPClientApp.Util.ContainerAdapter adapter) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (adapter == null ? IntPtr.Zero : ((global::Java.Lang.Object) adapter).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lru/NortaVio/ACSPClientApp/util/ContainerAdapter;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (adapter);
			}
		}

		/// <summary>
		/// Cached delegate for the createSampleDocument callback, created on first request.
		/// </summary>
		static Delegate cb_createSampleDocument;
#pragma warning disable 0169
		/// <summary>
		/// Looked up by name from the Register attribute on CreateSampleDocument; builds the
		/// wrapper once and then returns the cached one.
		/// </summary>
		static Delegate GetCreateSampleDocumentHandler ()
		{
			if (cb_createSampleDocument == null)
				cb_createSampleDocument = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CreateSampleDocument);
			return cb_createSampleDocument;
		}

		/// <summary>
		/// Java-to-managed path for createSampleDocument: resolves the managed instance, calls the
		/// possibly overridden method and hands the resulting document back to Java as a new local
		/// JNI reference.
		/// </summary>
		static IntPtr n_CreateSampleDocument (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.XMLDSigRISignVerifyExample __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.XMLDSigRISignVerifyExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.CreateSampleDocument ());
		}
#pragma warning restore 0169

		[Register ("createSampleDocument", "()Lorg/w3c/dom/Document;", "GetCreateSampleDocumentHandler")]
		protected override unsafe global::Org.W3c.Dom.IDocument? CreateSampleDocument ()
		{
			// Invokes Java's createSampleDocument and wraps the returned local reference with
			// TransferLocalRef, so the wrapper takes over that reference instead of leaving it in
			// the local reference table.
			return global::Java.Lang.Object.GetObject<global::Org.W3c.Dom.IDocument> (_members.InstanceMethods.InvokeVirtualObjectMethod ("createSampleDocument.()Lorg/w3c/dom/Document;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for this class's own getResult callback, separate from the one in
		/// VerifyExample because each class registers its own handlers.
		/// </summary>
		static Delegate cb_getResult;
#pragma warning disable 0169
		static Delegate GetGetResultHandler ()
		{
			if (cb_getResult == null)
				cb_getResult = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_GetResult);
			return cb_getResult;
		}

		/// <summary>
		/// Resolves the managed peer for the Java object and runs GetResult virtually, so managed
		/// subclasses can intercept calls made from Java.
		/// </summary>
		static void n_GetResult (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.XMLDSigRISignVerifyExample __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.XMLDSigRISignVerifyExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.GetResult ();
		}
#pragma warning restore 0169

		[Register ("getResult", "()V", "GetGetResultHandler")]
		public override unsafe void GetResult ()
		{
			// Forwards to Java getResult, using a non-virtual call when invoked from a managed
			// subclass so that base calls do not recurse.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("getResult.()V", this, null);
		}

		/// <summary>
		/// Cached delegate for the five-argument signDoc callback; its long name encodes the JNI
		/// parameter types so that it cannot clash with other overloads.
		/// </summary>
		static Delegate cb_signDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the signDoc wrapper, creating it on first use; the delegate type PPLLLLL_V
		/// stands for environment, this and five object references returning void.
		/// </summary>
		static Delegate GetSignDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_signDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_signDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLL_V) n_SignDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_);
			return cb_signDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed path for signDoc: each reference argument is wrapped without taking
		/// ownership, because the JNI call frame owns those references, and the two strings are
		/// copied into managed strings before the override is called.
		/// </summary>
		static void n_SignDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_doc, IntPtr native_privateKey, IntPtr native_cert, IntPtr native_signMethod, IntPtr native_digestMethod)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.XMLDSigRISignVerifyExample __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.XMLDSigRISignVerifyExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.W3c.Dom.IDocument? doc = global::Java.Lang.Object.GetObject<global::Org.W3c.Dom.IDocument> (native_doc, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Security.IPrivateKey? privateKey = global::Java.Lang.Object.GetObject<global::Java.Security.IPrivateKey> (native_privateKey, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Security.Cert.X509Certificate? cert = global::Java.Lang.Object.GetObject<global::Java.Security.Cert.X509Certificate> (native_cert, JniHandleOwnership.DoNotTransfer)!;
			string? signMethod = JNIEnv.GetString (native_signMethod, JniHandleOwnership.DoNotTransfer);
			string? digestMethod = JNIEnv.GetString (native_digestMethod, JniHandleOwnership.DoNotTransfer);
			// The null-forgiving operators only silence nullability warnings; a null Java string
			// still arrives here as null.
			__this.SignDoc (doc, privateKey, cert, signMethod!, digestMethod!);
		}
#pragma warning restore 0169

		[Register ("signDoc", "(Lorg/w3c/dom/Document;Ljava/security/PrivateKey;Ljava/security/cert/X509Certificate;Ljava/lang/String;Ljava/lang/String;)V", "GetSignDoc_Lorg_w3c_dom_Document_Ljava_security_PrivateKey_Ljava_security_cert_X509Certificate_Ljava_lang_String_Ljava_lang_String_Handler")]
		protected override unsafe void SignDoc (global::Org.W3c.Dom.IDocument? doc, global::Java.Security.IPrivateKey? privateKey, global::Java.Security.Cert.X509Certificate? cert, string? signMethod, string? digestMethod)
		{
			// Creates Java strings for the method names; each is a local reference that must be
			// freed in the finally block, or repeated calls on one thread fill the JNI local
			// reference table.
			IntPtr native_signMethod = JNIEnv.NewString (signMethod);
			IntPtr native_digestMethod = JNIEnv.NewString (digestMethod);
			try {
				// Five slots in the order doc, private key, certificate, signature method, digest
				// method, which must match the JNI signature string passed to the invoke call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (doc == null ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				__args [1] = new JniArgumentValue (privateKey == null ? IntPtr.Zero : ((global::Java.Lang.Object) privateKey).Handle);
				__args [2] = new JniArgumentValue (cert == null ? IntPtr.Zero : ((global::Java.Lang.Object) cert).Handle);
				__args [3] = new JniArgumentValue (native_signMethod);
				__args [4] = new JniArgumentValue (native_digestMethod);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("signDoc.(Lorg/w3c/dom/Document;Ljava/security/PrivateKey;Ljava/security/cert/X509Certificate;Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				// Releases both string references even when the Java call throws, then keeps the
				// wrapped arguments alive until after the call, since only their raw handles were
				// passed.
				JNIEnv.DeleteLocalRef (native_signMethod);
				JNIEnv.DeleteLocalRef (native_digestMethod);
				global::System.GC.KeepAlive (doc);
				global::System.GC.KeepAlive (privateKey);
				global::System.GC.KeepAlive (cert);
			}
		}

		/// <summary>
		/// Cached delegate for the verifyDoc callback, which returns a JNI boolean.
		/// </summary>
		static Delegate cb_verifyDoc_Lorg_w3c_dom_Document_;
#pragma warning disable 0169
		static Delegate GetVerifyDoc_Lorg_w3c_dom_Document_Handler ()
		{
			if (cb_verifyDoc_Lorg_w3c_dom_Document_ == null)
				cb_verifyDoc_Lorg_w3c_dom_Document_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_VerifyDoc_Lorg_w3c_dom_Document_);
			return cb_verifyDoc_Lorg_w3c_dom_Document_;
		}

		/// <summary>
		/// Java-to-managed path for verifyDoc: wraps the document without taking ownership and
		/// returns the override's answer straight back to Java.
		/// </summary>
		static bool n_VerifyDoc_Lorg_w3c_dom_Document_ (IntPtr jnienv, IntPtr native__this, IntPtr native_doc)
		{
			global::RU.NortaVio.ACSPClientApp.Client.Example.XMLDSigRISignVerifyExample __this = global::Java.Lang.Object.GetObject<global::RU.NortaVio.ACSPClientApp.Client.Example.XMLDSigRISignVerifyExample> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.W3c.Dom.IDocument? doc = global::Java.Lang.Object.GetObject<global::Org.W3c.Dom.IDocument> (native_doc, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.VerifyDoc (doc);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds Java's verifyDoc; the Z at the end of the signature marks a boolean result, read
		/// here through InvokeVirtualBooleanMethod.
		/// </summary>
		[Register ("verifyDoc", "(Lorg/w3c/dom/Document;)Z", "GetVerifyDoc_Lorg_w3c_dom_Document_Handler")]
		protected override unsafe bool VerifyDoc (global::Org.W3c.Dom.IDocument? doc)
		{
			// Passes the document handle, or a null reference when doc is null, and returns Java's
			// verdict as a managed bool.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (doc == null ? IntPtr.Zero : ((global::Java.Lang.Object) doc).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("verifyDoc.(Lorg/w3c/dom/Document;)Z", this, __args);
				return __rm;
			} finally {
				// Keeps the document wrapper alive until Java has finished reading the handle.
				global::System.GC.KeepAlive (doc);
			}
		}

	}
}
#pragma warning restore 1591
