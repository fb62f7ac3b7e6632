/*
 * Gives TypeManager the lookups from Java packages to managed types; both arrays here are empty,
 * so no package is registered.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Interop {
	internal class __TypeRegistrations {
		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages(new string[]{}, new System.Converter<string, System.Type>[]{});
		}
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2057")]
		private static System.Type? Lookup(string[] mappings, string javaType)
		{
			var nativeType = TypeManager.LookupTypeMapping (mappings, javaType);
			if (nativeType is null) {
				return null;
			}
			// This loads the managed type named by the mapping, or returns null above when
			// javaType has no entry.
			return Type.GetType (nativeType);
		}
	}
}
