/*
 * Runs queued actions on a fixed set of long-running tasks that all pull from one shared blocking
 * queue. The constructor starts every worker at once, and QueueWorkItem only adds to the queue;
 * whichever worker is free takes the next item. An exception thrown by an action is caught for
 * that item alone and passed to the OnQueuedItemException subscribers, so the worker goes on to
 * the next item. Default lazily builds one shared pool with three workers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Utility
{
    public class CustomThreadPool
    {
        private static CustomThreadPool instance;
        private static object staticLocker = new object();

        public const int DefaultThreadPoolThreads = 3;

        public static CustomThreadPool Default
        {
            get
            {
                // The lock makes sure concurrent first reads of Default create only one pool.
                lock (staticLocker)
                {
                    if (instance == null)
                    {
                        instance = new CustomThreadPool(DefaultThreadPoolThreads);
                    }
                    return instance;
                }
            }
        }

        public event EventHandler<Exception> OnQueuedItemException;

        public int ThreadsCount => this.tasksCount;

        private readonly int tasksCount;
        private readonly BlockingCollection<Action> blockingCollection = new BlockingCollection<Action>();
        private readonly List<Task> tasks = new List<Task>();

        public CustomThreadPool(int tasksCount)
        {
            this.tasksCount = tasksCount;

            // A count of zero or less starts no workers, so queued actions would never run.
            for (int i = 0; i < tasksCount; i++)
            {
                this.tasks.Add(
                    Task.Factory.StartNew(
                        action: () =>
                        {
                            // The loop blocks while the queue is empty, and each queued action is
                            // handed to exactly one worker.
                            foreach (Action action in this.blockingCollection.GetConsumingEnumerable())
                            {
                                try
                                {
                                    action();
                                }
                                catch (Exception ex)
                                {
                                    // With no subscriber attached, the exception is dropped and
                                    // the worker keeps looping.
                                    this.RaiseOnQueuedItemException(ex);
                                }
                            }
                        },
                        cancellationToken: CancellationToken.None,
                        creationOptions: TaskCreationOptions.LongRunning,
                        scheduler: TaskScheduler.Default));
            }
        }

        public void QueueWorkItem(Action action)
        {
            this.blockingCollection.Add(action);
        }

        private void RaiseOnQueuedItemException(Exception ex)
        {
            this.OnQueuedItemException?.Invoke(this, ex);
        }
    }
}
