/*
 * Makes LiveData deliver each value once. Every observer is wrapped together with a pending flag.
 * SetValue raises every wrapper's flag before publishing, and a wrapper forwards a change only
 * while its flag is raised, clearing it as it does. A value therefore reaches each observer at
 * most once, and an observer added after a SetValue does not get the stored value that LiveData
 * would otherwise replay. The nongeneric LiveEvent with Invoke signals events that carry no
 * payload.
 */
using System.Collections.Generic;
using System.Linq;
using AndroidX.Lifecycle;
using Java.Lang;
using Java.Util.Concurrent.Atomic;
using Utility;

namespace PhoneBook.Droid.Utility.Lifecycle
{
    public class LiveEvent<T> : MutableLiveData<T>
    {
        /// <summary>
        /// One wrapper per Observe or ObserveForever call; RemoveObserver searches it to find the
        /// wrapper behind an original observer.
        /// </summary>
        private readonly List<EventObserverWrapper> observerWrappers = new List<EventObserverWrapper>();

        public override void SetValue(T value)
        {
            foreach (var wrapper in this.observerWrappers)
            {
                // Flags must be raised before the base call, because base SetValue dispatches to
                // active observers synchronously.
                wrapper.OnNewValue();
            }

            base.SetValue(value);
        }

        public override void Observe(ILifecycleOwner owner, LiveDataObserver<T> observer)
        {
            var wrapper = new EventObserverWrapper(observer);
            this.observerWrappers.Add(wrapper);
            this.ObserveBase(owner, wrapper);
        }

        public override void ObserveForever(LiveDataObserver<T> observer)
        {
            var wrapper = new EventObserverWrapper(observer);
            this.observerWrappers.Add(wrapper);
            this.ObserveForeverBase(wrapper);
        }

        /// <summary>
        /// Accepts either the wrapper or the original LiveDataObserver. In the second case the
        /// matching wrapper is dropped from the list and removed from the base.
        /// </summary>
        public override void RemoveObserver(IObserver observer)
        {
            if (observer is EventObserverWrapper targetWrapper && this.observerWrappers.Remove(targetWrapper))
            {
                base.RemoveObserver(observer);
                return;
            }

            // If the same observer was registered more than once, each call removes only the first
            // matching wrapper.
            targetWrapper = this.observerWrappers.FirstOrDefault(x => x.Observer == observer);
            if (targetWrapper != null)
            {
                this.observerWrappers.Remove(targetWrapper);
                base.RemoveObserver(targetWrapper);
                return;
            }

            // Observers that were not registered through this class go straight to the base.
            base.RemoveObserver(observer);
        }

        private class EventObserverWrapper : Java.Lang.Object, IObserver
        {
            public LiveDataObserver<T> Observer { get; }

            /// <summary>
            /// Starting false is what keeps a new observer from receiving the value already stored.
            /// </summary>
            private readonly AtomicBoolean pending = new AtomicBoolean(false);

            public EventObserverWrapper(LiveDataObserver<T> observer)
            {
                this.Observer = observer;
            }

            public void OnNewValue()
            {
                this.pending.Set(true);
            }

            public void OnChanged(Java.Lang.Object p0)
            {
                // CompareAndSet tests and clears the flag in one step, so a redelivery, such as
                // when the owner becomes active again, finds it false and is dropped.
                if (this.pending.CompareAndSet(true, false))
                {
                    this.Observer.OnChanged(p0);
                }
            }
        }
    }

    public class LiveEvent : LiveEvent<object> { }

    public static class LiveEventExtension
    {
        public static void Invoke(this LiveEvent liveEvent)
        {
            // A fresh object on each call, so every call counts as a new value.
            liveEvent.SetValue(new object());
        }
    }
}
