/*
 * Wraps a typed .NET delegate as an AndroidX activity-result callback, so a registered launcher
 * can hand its Java result object straight to C# code.
 */
using AndroidX.Activity.Result;
using System;
using Java.Lang;

namespace PhoneBook.Droid
{
    public class ActivityResultCallback<ResultT> : Java.Lang.Object, IActivityResultCallback
    where ResultT : Java.Lang.Object
    {
        private readonly Action<ResultT> handler;

        public ActivityResultCallback(Action<ResultT> handler)
        {
            this.handler = handler;
        }

        public void OnActivityResult(Java.Lang.Object p0)
        {
            // A null result, a result of another Java type, or a missing handler means the result
            // is dropped and nothing is called.
            if (handler != null && p0 is ResultT result)
            {
                handler(result);
            }
        }
    }
}
