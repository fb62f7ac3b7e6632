// Stand-in for the JVM's classes: a registry from JNI class name to the C# class in stubs/ that
// implements that Java class's members, and the calls into them by JNI member string.
using System.Reflection;
using System.Runtime.ExceptionServices;
using Android.Runtime;

namespace Java.Interop
{
	/// <summary>The Java class (JNI name, as "org/opencv/core/Mat") that a stubs class implements.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
	public class JavaClassAttribute : Attribute
	{
		public string Name { get; }
		public JavaClassAttribute(string name) => Name = name;
	}

	/// <summary>
	/// The Java member that a method, constructor or field implements, as the bindings name it:
	/// "cvtColor.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;I)V", "&lt;init&gt;.(II)V", "mResult.Lcom/google/zxing/Result;".
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
	public class JavaMemberAttribute : Attribute
	{
		public string Member { get; }
		public JavaMemberAttribute(string member) => Member = member;
	}

	/// <summary>The handle that stands for a Java class object.</summary>
	public sealed class JavaClassObject
	{
		public string Name { get; }
		JavaClassObject(string name) => Name = name;
		static readonly Dictionary<string, JavaClassObject> all = new();
		public static JavaClassObject For(string name)
		{
			lock (all) {
				if (!all.TryGetValue(name, out var c))
					all[name] = c = new JavaClassObject(name);
				return c;
			}
		}
	}

	public static class JavaClasses
	{
		static Dictionary<string, Type> classes;
		static readonly Dictionary<(Type, string), MemberInfo> members = new();

		static Dictionary<string, Type> Classes
		{
			get {
				if (classes != null)
					return classes;
				var found = new Dictionary<string, Type>();
				var dir = AppContext.BaseDirectory;
				foreach (var file in Directory.GetFiles(dir, "*.dll")) {
					try { Assembly.LoadFrom(file); } catch { }
				}
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
					Type[] types;
					try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
					foreach (var t in types)
						foreach (var a in t.GetCustomAttributes<JavaClassAttribute>(false))
							found[a.Name] = t;
				}
				return classes = found;
			}
		}

		public static Type Find(string jniName) => Classes.TryGetValue(jniName, out var t) ? t : null;

		/// <summary>The JNI name of the class an object on the Java side belongs to.</summary>
		public static string NameOf(object value)
		{
			for (var t = value.GetType(); t != null; t = t.BaseType) {
				var java = t.GetCustomAttribute<JavaClassAttribute>(false);
				if (java != null)
					return java.Name;
				var reg = t.GetCustomAttribute<RegisterAttribute>(false);
				if (reg != null)
					return reg.Name;
			}
			return value switch {
				string => "java/lang/String",
				System.Collections.IList => "java/util/ArrayList",
				_ => "java/lang/Object",
			};
		}

		/// <summary>Is the object an instance of the named Java class or interface?</summary>
		public static bool IsInstance(object value, string jniName)
		{
			if (value == null)
				return false;
			if (jniName == "java/lang/Object")
				return true;
			var type = Find(jniName);
			if (type != null && type.IsInstanceOfType(value))
				return true;
			foreach (var t in value.GetType().GetInterfaces().Concat(Ancestors(value.GetType())))
				if (t.GetCustomAttribute<JavaClassAttribute>(false)?.Name == jniName || t.GetCustomAttribute<RegisterAttribute>(false)?.Name == jniName)
					return true;
			return false;
		}

		static IEnumerable<Type> Ancestors(Type t)
		{
			for (; t != null; t = t.BaseType)
				yield return t;
		}

		static MemberInfo Member(Type type, string member)
		{
			lock (members) {
				if (members.TryGetValue((type, member), out var found))
					return found;
				const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
				foreach (var t in Ancestors(type)) {
					found = t.GetMembers(all | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.GetCustomAttributes<JavaMemberAttribute>(false).Any(a => a.Member == member));
					if (found != null)
						break;
				}
				if (found == null) {
					// A managed implementation of a Java interface answers through its [Register] methods.
					int dot = member.IndexOf('.');
					string name = member.Substring(0, dot), sig = member.Substring(dot + 1);
					found = type.GetInterfaces().Concat(Ancestors(type))
						.SelectMany(t => t.GetMethods(all))
						.Where(m => m.GetCustomAttribute<RegisterAttribute>(false) is RegisterAttribute r && r.Name == name && r.Signature == sig)
						.Select(m => (MemberInfo)(m.DeclaringType.IsInterface ? type.GetMethod(m.Name, m.GetParameters().Select(p => p.ParameterType).ToArray()) ?? m : m))
						// A bound peer's method calls Java itself: answering with it would call it again.
						.FirstOrDefault(m => m.DeclaringType.GetCustomAttribute<RegisterAttribute>(false)?.DoNotGenerateAcw != true);
				}
				return members[(type, member)] = found ?? throw new MissingMethodException($"{type.FullName} implements no Java member {member}.");
			}
		}

		/// <summary>Splits "(Lx;I[B)V" into the type letters of its parameters and of its result.</summary>
		internal static (string parameters, char result) Signature(string signature)
		{
			var letters = new System.Text.StringBuilder();
			int i = signature.IndexOf('(') + 1;
			while (signature[i] != ')') {
				int start = i;
				while (signature[i] == '[')
					i++;
				if (signature[i] == 'L')
					i = signature.IndexOf(';', i);
				letters.Append(i > start || signature[i] == 'L' ? 'L' : signature[i]);
				i++;
			}
			char result = signature[i + 1];
			return (letters.ToString(), result == '[' ? 'L' : result);
		}

		static unsafe object[] Arguments(string letters, JniArgumentValue* args)
		{
			var values = new object[letters.Length];
			for (int i = 0; i < values.Length; i++)
				values[i] = args[i].Read(letters[i]);
			return values;
		}

		static object[] Fit(MethodBase method, object[] values)
		{
			var parameters = method.GetParameters();
			for (int i = 0; i < values.Length && i < parameters.Length; i++) {
				var want = parameters[i].ParameterType;
				if (values[i] == null || want.IsInstanceOfType(values[i]))
					continue;
				if (values[i] is Java.Lang.Object peer && want.IsInstanceOfType(peer))
					continue;
				if (want.IsInterface || typeof(Java.Lang.Object).IsAssignableFrom(want))
					values[i] = Java.Lang.Object.GetObject(JniHandles.Of(values[i]), JniHandleOwnership.DoNotTransfer, want);
			}
			return values;
		}

		static object Call(Func<object> call)
		{
			try {
				return call();
			} catch (TargetInvocationException e) when (e.InnerException != null) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>Calls a Java member; target is null for a static one. The result as the Java side gives it.</summary>
		public static unsafe object Invoke(string jniClass, object target, string member, JniArgumentValue* args)
		{
			var type = target?.GetType() ?? Find(jniClass) ?? throw new TypeLoadException($"No Java-side class {jniClass} in the stand-in.");
			int dot = member.IndexOf('.');
			var (letters, _) = Signature(member.Substring(dot + 1));
			var values = Arguments(letters, args);
			var m = Member(type, member);
			return Call(() => m switch {
				MethodInfo method => method.Invoke(method.IsStatic ? null : target, Fit(method, values)),
				_ => throw new MissingMethodException(member),
			});
		}

		/// <summary>Creates a Java object through the constructor "&lt;init&gt;.signature" of a class.</summary>
		public static unsafe object New(string jniClass, string signature, JniArgumentValue* args)
		{
			var type = Find(jniClass) ?? throw new TypeLoadException($"No Java-side class {jniClass} in the stand-in.");
			var member = "<init>." + signature;
			var values = Arguments(Signature(signature).parameters, args);
			var ctor = (ConstructorInfo)Member(type, member);
			return Call(() => ctor.Invoke(Fit(ctor, values)));
		}

		public static object GetField(string jniClass, object target, string member)
		{
			var m = Member(target?.GetType() ?? Find(jniClass), member);
			return m switch {
				FieldInfo f => f.GetValue(target),
				PropertyInfo p => p.GetValue(target),
				_ => throw new MissingFieldException(member),
			};
		}

		public static void SetField(string jniClass, object target, string member, object value)
		{
			var m = Member(target?.GetType() ?? Find(jniClass), member);
			if (m is FieldInfo f)
				f.SetValue(target, value);
			else if (m is PropertyInfo p)
				p.SetValue(target, value);
		}
	}
}
