using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SQLite;
using SQLitePCL;

namespace Utility
{
	/// <summary>
	/// What the storages need of SQLite beyond sqlite-net: SQL functions written in C# (with the
	/// C API's shape: context, argument count, argument array), limits and interrupting a query.
	/// </summary>
	public static class SQLiteExtension
	{
		private const string NativeLib = "e_sqlite3";
		private const int SQLITE_UTF8 = 1;
		private const int SQLITE_LIMIT_VARIABLE_NUMBER = 9;
		private static readonly IntPtr SQLITE_TRANSIENT = new IntPtr(-1);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void SqliteFunction(IntPtr context, int argc, IntPtr argv);

		[DllImport(NativeLib, CallingConvention = CallingConvention.Cdecl)]
		private static extern int sqlite3_create_function_v2(IntPtr db, byte[] name, int nArg, int eTextRep, IntPtr pApp, SqliteFunction xFunc, IntPtr xStep, IntPtr xFinal, IntPtr xDestroy);
		[DllImport(NativeLib, CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr sqlite3_value_text(IntPtr value);
		[DllImport(NativeLib, CallingConvention = CallingConvention.Cdecl)]
		private static extern void sqlite3_result_text(IntPtr context, byte[] text, int length, IntPtr destructor);
		[DllImport(NativeLib, CallingConvention = CallingConvention.Cdecl)]
		private static extern void sqlite3_result_null(IntPtr context);

		/// <summary>
		/// Native code keeps only a function pointer, so the delegates stay referenced here.
		/// </summary>
		private static readonly List<SqliteFunction> registered = new List<SqliteFunction>();

		public static void CreateFunction(this SQLiteConnection connection, string name, int argumentCount, SqliteFunction function)
		{
			lock (registered)
				registered.Add(function);
			int result = sqlite3_create_function_v2(connection.Handle.DangerousGetHandle(), System.Text.Encoding.UTF8.GetBytes(name + "\0"), argumentCount, SQLITE_UTF8, IntPtr.Zero, function, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
			if (result != raw.SQLITE_OK)
				throw SQLiteException.New((SQLite3.Result)result, $"Couldn't create function {name}");
		}

		/// <summary>
		/// The text of argument index; null for NULL.
		/// </summary>
		public static string GetTextParameter(this IntPtr argv, int index)
		{
			var value = Marshal.ReadIntPtr(argv, index * IntPtr.Size);
			return Marshal.PtrToStringUTF8(sqlite3_value_text(value));
		}

		/// <summary>
		/// tolower(text): lower case by the invariant culture's rules, which SQLite's own lower()
		/// does for ASCII only (e.g. "ИВАНОВ" gives "иванов").
		/// </summary>
		public static void ToLower(IntPtr context, int argc, IntPtr argv)
		{
			var text = argv.GetTextParameter(0);
			if (text == null)
			{
				sqlite3_result_null(context);
				return;
			}
			var bytes = System.Text.Encoding.UTF8.GetBytes(text.ToLowerInvariant());
			sqlite3_result_text(context, bytes, bytes.Length, SQLITE_TRANSIENT);
		}

		/// <summary>
		/// Sets the most ? parameters a statement may have and returns the value before; a negative
		/// newLimit changes nothing, so it just reads the limit.
		/// </summary>
		public static int SetVariableNumberLimit(this SQLiteConnection connection, int newLimit)
		{
			return raw.sqlite3_limit(connection.Handle, SQLITE_LIMIT_VARIABLE_NUMBER, newLimit);
		}

		/// <summary>
		/// Makes a query running on the connection (on another thread) stop with SQLITE_INTERRUPT.
		/// </summary>
		public static void Interrupt(this SQLiteConnection connection)
		{
			raw.sqlite3_interrupt(connection.Handle);
		}
	}
}
