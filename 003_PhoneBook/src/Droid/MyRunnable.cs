using System;
using Java.Lang;

namespace PhoneBook.Droid
{
    /// <summary>
    /// An IRunnable that runs a .NET Action through a weak reference, so a pending Java callback
    /// does not keep that action alive.
    /// </summary>
    public class MyRunnable : Java.Lang.Object, IRunnable
    {
        #region Publics

        public MyRunnable(Action action)
        {
            // The caller must keep its own strong reference to the action. If the action has been
            // collected by the time Run is called, nothing happens.
            actionRef = new WeakReference<Action>(action);
        }

        #endregion


        #region IRunnable impl
        public void Run()
        {
            actionRef.TryGetTarget(out var action);
            action?.Invoke();
        }

        #endregion


        #region Internals

        private readonly WeakReference<Action> actionRef;

        #endregion
    }
}
