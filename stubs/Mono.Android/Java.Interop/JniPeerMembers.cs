// Stand-in for Java.Interop's JniPeerMembers: the members of one bound Java class, called by JNI
// member string ("name.(signature)") through JavaClasses.
namespace Java.Interop
{
	public class JniType
	{
		public string Name { get; }
		public JniObjectReference PeerReference { get; }

		public JniType(string name)
		{
			Name = name;
			// Any name gets a class handle here, one per name, even a class that no stub
			// implements; JNI's class lookup fails for an unknown name.
			PeerReference = new JniObjectReference(JniHandles.Of(JavaClassObject.For(name)));
		}
	}

	public class JniPeerMembers
	{
		public string JniPeerTypeName { get; }
		public Type ManagedPeerType { get; }
		public JniType JniPeerType { get; }
		public JniInstanceMethods InstanceMethods { get; }
		public JniStaticMethods StaticMethods { get; }
		public JniInstanceFields InstanceFields { get; }
		public JniStaticFields StaticFields { get; }

		public JniPeerMembers(string jniPeerTypeName, Type managedPeerType, bool isInterface = false)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			JniPeerType = new JniType(jniPeerTypeName);
			InstanceMethods = new JniInstanceMethods(this);
			StaticMethods = new JniStaticMethods(this);
			InstanceFields = new JniInstanceFields(this);
			StaticFields = new JniStaticFields(this);
		}

		internal static object Target(IJavaPeerable self) => JniHandles.Get(self.PeerReference.Handle);

		/// <summary>
		/// The same object always yields the same handle, where JNI hands back a new local
		/// reference on each call.
		/// </summary>
		internal static JniObjectReference Ref(object value) => new JniObjectReference(JniHandles.Of(value));
	}

	public unsafe class JniInstanceMethods
	{
		readonly JniPeerMembers members;
		internal JniInstanceMethods(JniPeerMembers members) => this.members = members;

		object Call(string member, IJavaPeerable self, JniArgumentValue* args) =>
			JavaClasses.Invoke(members.JniPeerTypeName, JniPeerMembers.Target(self), member, args);

		/// <summary>
		/// Creates the Java object of the bound class. A managed subclass that no Java-side class
		/// stands behind gets no Java object: its peer stands for itself.
		/// </summary>
		public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
		{
			if (JavaClasses.Find(members.JniPeerTypeName) == null)
				return default;
			return JniPeerMembers.Ref(JavaClasses.New(members.JniPeerTypeName, constructorSignature, parameters));
		}

		/// <summary>
		/// Does nothing in this stub; Java.Interop runs the Java constructor here when
		/// StartCreateInstance only allocated the object.
		/// </summary>
		public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
		{
		}

		public void InvokeVirtualVoidMethod(string member, IJavaPeerable self, JniArgumentValue* parameters) => Call(member, self, parameters);
		public void InvokeAbstractVoidMethod(string member, IJavaPeerable self, JniArgumentValue* parameters) => Call(member, self, parameters);
		/// <summary>
		/// Nonvirtual calls find the member from the target's own class upward, as virtual ones do,
		/// where JNI runs the named class's own implementation.
		/// </summary>
		public void InvokeNonvirtualVoidMethod(string member, IJavaPeerable self, JniArgumentValue* parameters) => Call(member, self, parameters);
		public JniObjectReference InvokeVirtualObjectMethod(string member, IJavaPeerable self, JniArgumentValue* parameters) => JniPeerMembers.Ref(Call(member, self, parameters));
		public JniObjectReference InvokeAbstractObjectMethod(string member, IJavaPeerable self, JniArgumentValue* parameters) => JniPeerMembers.Ref(Call(member, self, parameters));
		public JniObjectReference InvokeNonvirtualObjectMethod(string member, IJavaPeerable self, JniArgumentValue* parameters) => JniPeerMembers.Ref(Call(member, self, parameters));
		public bool InvokeVirtualBooleanMethod(string member, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(member, self, parameters);
		public bool InvokeAbstractBooleanMethod(string member, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(member, self, parameters);
		public int InvokeVirtualInt32Method(string member, IJavaPeerable self, JniArgumentValue* parameters) => (int)Call(member, self, parameters);
		public int InvokeAbstractInt32Method(string member, IJavaPeerable self, JniArgumentValue* parameters) => (int)Call(member, self, parameters);
		public long InvokeVirtualInt64Method(string member, IJavaPeerable self, JniArgumentValue* parameters) => (long)Call(member, self, parameters);
		public float InvokeVirtualSingleMethod(string member, IJavaPeerable self, JniArgumentValue* parameters) => (float)Call(member, self, parameters);
		public double InvokeVirtualDoubleMethod(string member, IJavaPeerable self, JniArgumentValue* parameters) => (double)Call(member, self, parameters);
	}

	public unsafe class JniStaticMethods
	{
		readonly JniPeerMembers members;
		internal JniStaticMethods(JniPeerMembers members) => this.members = members;

		object Call(string member, JniArgumentValue* args) => JavaClasses.Invoke(members.JniPeerTypeName, null, member, args);

		public void InvokeVoidMethod(string member, JniArgumentValue* parameters) => Call(member, parameters);
		public JniObjectReference InvokeObjectMethod(string member, JniArgumentValue* parameters) => JniPeerMembers.Ref(Call(member, parameters));
		public bool InvokeBooleanMethod(string member, JniArgumentValue* parameters) => (bool)Call(member, parameters);
		public int InvokeInt32Method(string member, JniArgumentValue* parameters) => (int)Call(member, parameters);
		public long InvokeInt64Method(string member, JniArgumentValue* parameters) => (long)Call(member, parameters);
		public float InvokeSingleMethod(string member, JniArgumentValue* parameters) => (float)Call(member, parameters);
		public double InvokeDoubleMethod(string member, JniArgumentValue* parameters) => (double)Call(member, parameters);
	}

	public class JniInstanceFields
	{
		readonly JniPeerMembers members;
		internal JniInstanceFields(JniPeerMembers members) => this.members = members;

		object Get(string member, IJavaPeerable self) => JavaClasses.GetField(members.JniPeerTypeName, JniPeerMembers.Target(self), member);

		public JniObjectReference GetObjectValue(string member, IJavaPeerable self) => JniPeerMembers.Ref(Get(member, self));
		public bool GetBooleanValue(string member, IJavaPeerable self) => (bool)Get(member, self);
		public int GetInt32Value(string member, IJavaPeerable self) => (int)Get(member, self);
		public double GetDoubleValue(string member, IJavaPeerable self) => (double)Get(member, self);

		public void SetValue(string member, IJavaPeerable self, JniObjectReference value) =>
			JavaClasses.SetField(members.JniPeerTypeName, JniPeerMembers.Target(self), member, JniHandles.Get(value.Handle));
		public void SetValue(string member, IJavaPeerable self, bool value) =>
			JavaClasses.SetField(members.JniPeerTypeName, JniPeerMembers.Target(self), member, value);
		public void SetValue(string member, IJavaPeerable self, int value) =>
			JavaClasses.SetField(members.JniPeerTypeName, JniPeerMembers.Target(self), member, value);
	}

	public class JniStaticFields
	{
		readonly JniPeerMembers members;
		internal JniStaticFields(JniPeerMembers members) => this.members = members;

		object Get(string member) => JavaClasses.GetField(members.JniPeerTypeName, null, member);

		public JniObjectReference GetObjectValue(string member) => JniPeerMembers.Ref(Get(member));
		public int GetInt32Value(string member) => (int)Get(member);
		public bool GetBooleanValue(string member) => (bool)Get(member);
	}
}
