/*
 * Adapts a typed callback to the Java observer interface. Values arriving as ValueWrapper<T> are
 * unwrapped and passed on; anything else, including null, is ignored.
 */
using System;
using AndroidX.Lifecycle;
using Java.Lang;

namespace PhoneBook.Droid.Utility.Lifecycle
{
    public class LiveDataObserver<T> : Java.Lang.Object, IObserver
    {
        private readonly Action<T> handler;

        public LiveDataObserver(Action<T> handler)
        {
            this.handler = handler;
        }

        public void OnChanged(Java.Lang.Object p0)
        {
            if (p0 is ValueWrapper<T> vw)
            {
                handler?.Invoke(vw.Value);
            }
        }
    }
}
