/*
 * Tracks progress as a tree: a root hands out weighted child instances, each child reports its own
 * 0-to-1 value, and the parent folds every change into its total scaled by that child's weight,
 * then passes its total further up. Children notify parents through private events invoked
 * synchronously. The public ProgressChanged and ProgressMessageChanged events are posted to the
 * synchronization context captured when the root was built, or invoked directly when there is
 * none. Messages climb the same chain, with each parent prefixing its own current message. Each
 * instance has one lock guarding its counters, and events are raised outside it.
 */
using System;
using System.Collections.Generic;
using System.Threading;

// Фактически, мы будем создавать новый MultiProgress из MultiProgress как из прогресс-бара
// В итоге создаем дерево de facto и могим репортить состояние прогресса, потом пересчитать с учетом коэффициентов
namespace Utility
{
    public class MultiProgress : IMultiProgress, IProgress<double>
    {
        public event EventHandler<double> ProgressChanged;
        public event EventHandler<string> ProgressMessageChanged;

        private readonly object locker = new object();
        /// <summary>
        /// Weight of this instance within its parent's total, 1 for a root; it travels with every
        /// private progress event so the parent can scale the change.
        /// </summary>
        private readonly double coef = 1;
        private string currentMessage = string.Empty;
        private string totalMessage = string.Empty;

        /// <summary>
        /// Last value seen from each child, used to turn a child's absolute progress into a delta;
        /// only children listed here are counted.
        /// </summary>
        private Dictionary<MultiProgress, double> progressLastValDict = new Dictionary<MultiProgress, double>();

        private double currentProgress;
        private string messageDelimiter = Environment.NewLine;
        /// <summary>
        /// Sum of the weights given to children, kept at or below 1 by GetSubProgress; the residual
        /// part takes whatever is left.
        /// </summary>
        private double totalPartTaken;
        private bool allPartsTaken;

        private readonly SynchronizationContext syncContext;

        private event EventHandler<ProgressChangedWithCoefEventArgs> ProgressChangedPrivate;
        private event EventHandler<string> ProgressMessageChangedPrivate;

        private MultiProgress(double coef, SynchronizationContext syncContext)
        {
            this.coef = coef;
            this.syncContext = syncContext;

            if (this.syncContext == null)
            {
                Console.WriteLine("Synchronization context is null!");
            }
        }
        
        [Serializable]
        private sealed class ProgressChangedWithCoefEventArgs : EventArgs
        {
            public readonly double NewProgressZeroToOne;
            public readonly double Coef;

            public ProgressChangedWithCoefEventArgs(double newProgressZeroToOne, double coef)
            {
                NewProgressZeroToOne = newProgressZeroToOne;
                Coef = coef;
            }
        }
        
        private MultiProgress(double coef) : this(coef, SynchronizationContext.Current)
        {
        }

        public MultiProgress() : this(1.0)
        {
        }

        /// <summary>
        /// Children created before Clear stay subscribed, but their later reports are ignored
        /// because they are no longer in progressLastValDict; totalMessage is left unchanged.
        /// </summary>
        public void Clear()
        {
            lock (locker)
            {
                progressLastValDict.Clear();
                totalPartTaken = 0;
                allPartsTaken = false;
                currentProgress = 0;
                currentMessage = string.Empty;
            }
        }

        public object Tag { get; set; }

        public void ReportMessage(string message)
        {
            lock (locker)
            {
                currentMessage = message;
            }
            
            RaiseProgressMessageChangedEvent(message);
        }

        /// <summary>
        /// Sets this instance's value outright, clamped to 0..1, replacing any total built from
        /// children; the parent then adds the difference from the last value it recorded.
        /// </summary>
        public void Report(double value)
        {
            var rvalue = NormalizeProgress(value);
            lock (locker)
            {
                currentProgress = rvalue;
            }

            RaiseProgressChangedEvent(rvalue);
        }

        public IMultiProgress GetSubProgress(double part)
        {
            if (part < 0 || part > 1)
                throw new ArgumentOutOfRangeException(nameof(part), "Parameter 'part' must be from 0 to 1.");

            lock (locker)
            {
                // Example: after parts 0.5 and 0.3, asking for 0.3 throws because 1.1 exceeds 1;
                // once the residual is taken the total is 1, so only a part of 0 passes.
                if (totalPartTaken + part > 1)
                    throw new ArgumentOutOfRangeException(nameof(part), "Total progress taken is greater than 1.");

                return CreateSubProgress(part);
            }
        }

        public IMultiProgress GetResidualProgress()
        {
            lock (locker)
            {
                if (allPartsTaken)
                    throw new InvalidOperationException("Residual progress part is taken already.");

                allPartsTaken = true;
                // Example: with 0.25 and 0.5 handed out, the residual child gets weight 0.25; it
                // is 0 if the whole range was already given away.
                var resultpart = 1.0 - totalPartTaken;
                return CreateSubProgress(resultpart);
            }
        }

        public double CurrentValue
        {
            get
            {
                lock (locker)
                {
                    return currentProgress;
                }
            }
        }

        public string CurrentReportMessage
        {
            get
            {
                lock (locker)
                {
                    return currentMessage;
                }
            }
        }

        public string TotalReportMessage
        {
            get
            {
                lock (locker)
                {
                    return totalMessage;
                }
            }
        }
        private static double NormalizeProgress(double value)
        {
            return Math.Max(0.0, Math.Min(1.0, value));
        }

        private MultiProgress CreateSubProgress(double part)
        {
            // The child shares this instance's context, so every node in a tree posts its public
            // events to the root's context.
            var result = new MultiProgress(part, syncContext);
            totalPartTaken += part;

            progressLastValDict.Add(result, 0);
            result.ProgressChangedPrivate += HandleProgressChangedPrivate;
            result.ProgressMessageChangedPrivate += HandleProgressMessageChangedPrivate;

            return result;
        }

        private void HandleProgressChangedPrivate(object sender, ProgressChangedWithCoefEventArgs e)
        {
            var mils = sender as MultiProgress;
            var newProgress = NormalizeProgress(e.NewProgressZeroToOne);
            double coercedTotalProgress;
            lock (locker)
            {
                double oldProgress;
                if (!progressLastValDict.TryGetValue(mils, out oldProgress))
                    return;

                progressLastValDict[mils] = newProgress;
                // Example: a child of weight 0.3 moving from 0.2 to 0.6 adds 0.3 × 0.4 = 0.12
                // here; a move backwards subtracts.
                var delta = newProgress - oldProgress;
                var partOfDelta = e.Coef * delta;
                currentProgress += partOfDelta;
                // Only the upper bound is clamped; the next level up applies this instance's own
                // weight to the value passed on.
                coercedTotalProgress = Math.Min(1.0, currentProgress);
            }

            RaiseProgressChangedEvent(coercedTotalProgress);
        }

        private void HandleProgressMessageChangedPrivate(object sender, string e)
        {
            string fullMessage;
            lock (locker)
            {
                // Example: if this instance's message is "Sync" and a child reports "Contacts",
                // subscribers get both on two lines, and each higher level adds its own prefix.
                fullMessage = $"{currentMessage}{messageDelimiter}{e}";
            }

            RaiseProgressMessageChangedEvent(fullMessage);
        }

        private void RaiseProgressChangedEvent(double progress)
        {
            if (ProgressChanged != null)
            {
                PostToSyncContext(state =>
                {
                    ProgressChanged?.Invoke(this, (double)state);
                }, progress);
            }

            // Invoked on the current thread whether or not a context exists, so totals up the
            // chain are updated before this call returns.
            ProgressChangedPrivate?.Invoke(this, new ProgressChangedWithCoefEventArgs(progress, coef));
        }

        private void RaiseProgressMessageChangedEvent(string message)
        {
            totalMessage = message;
            if (ProgressMessageChanged != null)
            {
                PostToSyncContext(state =>
                {
                    ProgressMessageChanged?.Invoke(this, (string)state);
                }, message);
            }

            ProgressMessageChangedPrivate?.Invoke(this, message);
        }

        private void PostToSyncContext(SendOrPostCallback callback, object state)
        {
            if (syncContext != null)
            {
                syncContext.Post(callback, state);
            }
            else
            {
                callback(state);
            }
        }
    }
}
