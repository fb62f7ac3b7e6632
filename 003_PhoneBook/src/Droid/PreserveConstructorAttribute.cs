using System;

namespace PhoneBook.Droid
{
	/// <summary>
	/// Marks a constructor that only the runtime calls (a view made from its Java side), so that
	/// the linker keeps it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Constructor)]
	public sealed class PreserveConstructorAttribute : Attribute
	{
	}
}
