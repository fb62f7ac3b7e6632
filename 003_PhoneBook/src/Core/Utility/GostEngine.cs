/*
 * Exposes the native GOST engine loader; the static constructor loads the gost library through
 * Java's loader before ENGINE_load_gost first runs.
 */
using System.Runtime.InteropServices;
using Java.Interop;

namespace PhoneBook.Core.Utility
{
    public class GostEngine
    {
        private const string libName = "gost";

        [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void ENGINE_load_gost();

        static GostEngine()
        {
            Java.Lang.JavaSystem.LoadLibrary(libName);
        }
    }
}
