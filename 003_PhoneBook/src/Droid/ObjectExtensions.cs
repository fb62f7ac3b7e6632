using System;

namespace PhoneBook.Droid
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Runs the action on the object and returns the object, so a new view can be set up where it is created.
        /// </summary>
        public static T Apply<T>(this T obj, Action<T> action)
        {
            action(obj);
            return obj;
        }
    }
}
