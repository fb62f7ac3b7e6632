using System;

namespace PhoneBook.Droid
{
	/// <summary>
	/// Sets an object up in place: With and Apply run the action on the object and return it.
	/// </summary>
	public static class ObjectExtensions
	{
		public static T With<T>(this T obj, Action<T> action)
		{
			action(obj);
			return obj;
		}

		public static T Apply<T>(this T obj, Action<T> action) => obj.With(action);
	}
}
