/*
 * Gives LiveData a typed API. Each value is stored inside a ValueWrapper<T>, so any .NET value,
 * null included, passes through the Java LiveData, and Value unwraps it again. The untyped
 * SetValue, Observe and ObserveForever are blocked at compile time and throw if reached.
 * Subclasses reach the real registration through ObserveBase and ObserveForeverBase. VMUtils
 * resolves a view model from its .NET type.
 */
using System.ComponentModel;
using AndroidX.Lifecycle;
using Java.Lang;

namespace PhoneBook.Droid.Utility.Lifecycle
{
    public class MutableLiveData<T> : AndroidX.Lifecycle.MutableLiveData
    {
        public MutableLiveData() : base()
        {
        }

        public MutableLiveData(T value)
            : base(new ValueWrapper<T>(value))
        {
        }

        public virtual T Value
        {
            get
            {
                // Returns default(T) when nothing has been set yet or the stored object is not a
                // wrapper.
                return base.Value is ValueWrapper<T> v
                    ? v.Value
                    : default;
            }
        }

        public virtual void SetValue(T value) => base.SetValue(new ValueWrapper<T>(value));

        public virtual void Observe(ILifecycleOwner owner, LiveDataObserver<T> observer)
            => this.ObserveBase(owner, observer);

        public virtual void ObserveForever(LiveDataObserver<T> observer)
            => this.ObserveForeverBase(observer);

        /// <summary>
        /// Protected routes to the base registration, needed because the public untyped overrides
        /// below throw.
        /// </summary>
        protected void ObserveBase(ILifecycleOwner owner, IObserver observer)
            => base.Observe(owner, observer);

        protected void ObserveForeverBase(IObserver observer)
            => base.ObserveForever(observer);

        /// <summary>
        /// The error flag on Obsolete turns direct calls into compile errors; calls made through
        /// the base type still reach this and throw.
        /// </summary>
        [System.Obsolete("Do not use this method directly", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetValue(Java.Lang.Object value)
            => throw new System.NotSupportedException("Do not use this method");

        [System.Obsolete("Do not use this method directly", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Observe(ILifecycleOwner owner, IObserver observer)
            => throw new System.NotSupportedException("Do not use this method");

        [System.Obsolete("Do not use this method directly", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ObserveForever(IObserver observer)
            => throw new System.NotSupportedException("Do not use this method");
    }

    public class ValueWrapper<T> : Java.Lang.Object
    {
        public T Value { get; }

        public ValueWrapper(T value)
        {
            this.Value = value;
        }
    }

    public static class VMUtils
    {
        /// <summary>
        /// The as cast yields null if the provider returns something that is not T.
        /// </summary>
        public static T Get<T>(this ViewModelProvider provider)
            where T : AndroidViewModel
            => provider.Get(Java.Lang.Class.FromType(typeof(T))) as T;
    }
}
