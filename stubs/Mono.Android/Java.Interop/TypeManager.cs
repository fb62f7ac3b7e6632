// Stand-in for Java.Interop.TypeManager: the Java-to-managed type mappings that bindings register.
// The stand-in finds peers through their [Register] names, so it needs no package mappings.
namespace Java.Interop
{
	public static class TypeManager
	{
		public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
		{
		}

		/// <summary>The managed type name that a mapping list ("java/name", "Managed.Name", ...) gives a Java type.</summary>
		public static string LookupTypeMapping(string[] mappings, string javaType)
		{
			for (int i = 0; i + 1 < mappings.Length; i += 2)
				if (mappings[i] == javaType)
					return mappings[i + 1];
			return null;
		}
	}
}
