using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace BrilaTor.Helpers
{
    /// <summary>
    /// Helpers to use async methods in synchron context
    /// Code is base on https://blogs.msdn.microsoft.com/pfxteam/2012/01/20/await-synchronizationcontext-and-console-apps-part-3/
    /// </summary>
    public static class AsyncHelpers
    {
        /// <summary>
        /// Execute's an async Task method which has a void return value synchronously
        /// </summary>
        /// <param name="task">Task method to execute</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationTokenSource">Source of optional cancellation token</param>
        public static void RunSync(Func<Task> task, int timeout = 0, CancellationTokenSource cancellationTokenSource = null)
        {
            // The token source doubles as the completion signal: the caller waits on its handle,
            // and the worker cancels it when the task finishes.
            if (cancellationTokenSource == null)
                cancellationTokenSource = new CancellationTokenSource();

            // A timeout of zero or less means wait without limit; otherwise the wait ends after
            // that many milliseconds even if the task is still running.
            if(timeout>0)
                cancellationTokenSource.CancelAfter(timeout);

            // The async lambda becomes an async void delegate, so the thread's start routine
            // returns at the first await; an exception from the task is captured and rethrown
            // to the caller after the wait.
            Exception exception = null;
            Thread thread = new Thread((async () =>
            {
                try
                {
                    //CALL TASK
                    await task();
                }
                catch (Exception e)
                {
                    exception = e;
                }
                finally
                {
                    //CANCEL WAITING
                    cancellationTokenSource.Cancel();
                }
            }));

            thread.Start();

            // Returns on completion, on timeout, or when the caller cancels the supplied source;
            // which of these happened cannot be told from here.
            WaitHandle.WaitAny(new[] { cancellationTokenSource.Token.WaitHandle });

            try
            {
                // Interrupt has an effect only if the thread is still blocked in a wait, sleep or
                // join; any exception from it is discarded.
                thread.Interrupt();
            }
            catch (Exception) { }

            if (exception != null)
                ExceptionDispatchInfo.Capture(exception).Throw();
        }

        /// <summary>
        /// Execute's an async Task method which has a void return value synchronously
        /// </summary>
        /// <param name="task">Task method to execute</param>
        public static void RunSync_old(Func<Task> task)
        {
            // The previous context is restored after the loop so the calling thread's context is
            // unchanged on return.
            var oldContext = SynchronizationContext.Current;
            var synch = new ExclusiveSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(synch);
            // Post queues the work on this context, so every continuation of the awaited task also
            // runs on the calling thread inside BeginMessageLoop.
            synch.Post(async _ =>
            {
                try
                {
                    await task();
                }
                catch (Exception e)
                {
                    // The exception is stored so the loop can stop, and it is rethrown to the
                    // caller after the loop ends.
                    synch.InnerException = e;
                }
                finally
                {
                    // Runs in finally so the loop ends on both success and failure; done is set as
                    // a queued item, after earlier queued work.
                    synch.EndMessageLoop();
                }
            }, null);
            synch.BeginMessageLoop();

            SynchronizationContext.SetSynchronizationContext(oldContext);
            if (synch.InnerException != null)
                ExceptionDispatchInfo.Capture(synch.InnerException).Throw();
        }

        /// <summary>
        /// Execute's an async Task<T> method which has a T return type synchronously
        /// </summary>
        /// <typeparam name="T">Return Type</typeparam>
        /// <param name="task">Task<T> method to execute</param>
        /// <param name="timeout">Timeout in ms</param>
        /// <param name="cancellationTokenSource">Source of optional cancellation token</param>
        /// <returns></returns>
        public static T RunSync<T>(Func<Task<T>> task, int timeout = 0, CancellationTokenSource cancellationTokenSource = null)
        {
            // Stays default(T) if the wait ends by timeout or cancellation before the task
            // completes.
            T response = default(T);

            if (cancellationTokenSource == null)
                cancellationTokenSource = new CancellationTokenSource();

            if (timeout > 0)
                cancellationTokenSource.CancelAfter(timeout);

            // The lambda writes response from another thread, and no synchronization orders that
            // write before the read at the end of this method.
            Exception exception = null;
            Thread thread = new Thread((async () =>
            {
                try
                {
                    //CALL TASK
                    response = await task();
                }
                catch (Exception e)
                {
                    exception = e;
                }
                finally
                {
                    //CANCEL WAITING
                    cancellationTokenSource.Cancel();
                }
            }));

            thread.Start();

            WaitHandle.WaitAny(new[] { cancellationTokenSource.Token.WaitHandle });

            try
            {
                thread.Interrupt();
            }
            catch(Exception) { }

            if (exception != null)
                ExceptionDispatchInfo.Capture(exception).Throw();
            return response;
        }

        /// <summary>
        /// Execute's an async Task<T> method which has a T return type synchronously
        /// </summary>
        /// <typeparam name="T">Return Type</typeparam>
        /// <param name="task">Task<T> method to execute</param>
        /// <returns></returns>
        public static T RunSync_old<T>(Func<Task<T>> task)
        {
            var oldContext = SynchronizationContext.Current;
            var synch = new ExclusiveSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(synch);
            T ret = default(T);
            synch.Post(async _ =>
            {
                try
                {
                    ret = await task();
                }
                catch (Exception e)
                {
                    // The rethrow happens inside an async void lambda on this context, so it is
                    // posted back here and not returned to the caller.
                    synch.InnerException = e;
                    throw;
                }
                finally
                {
                    synch.EndMessageLoop();
                }
            }, null);
            synch.BeginMessageLoop();
            SynchronizationContext.SetSynchronizationContext(oldContext);
            if (synch.InnerException != null)
                ExceptionDispatchInfo.Capture(synch.InnerException).Throw();
            return ret;
        }

        /// <summary>
        /// Delay but faster than Task.Delay()
        /// </summary>
        /// <param name="delay">Delay in ms</param>
        /// <returns>Task</returns>
        public static async Task Delay(double delay)
        {
            // Uses the wall clock, so a change of system time alters the wait; a delay of zero or
            // less still waits at least one Task.Delay(1).
            DateTime stop = DateTime.Now.AddMilliseconds(delay);

            do
            {
                await Task.Delay(1);

            } while (DateTime.Now <= stop);


        }
            /// <summary>
            /// A single-thread message loop: Post may be called from any thread, and the items run
            /// in queue order only on the thread that calls BeginMessageLoop.
            /// </summary>
            private class ExclusiveSynchronizationContext : SynchronizationContext
        {
            private bool done;
            public Exception InnerException { get; set; }
            readonly AutoResetEvent _workItemsWaiting = new AutoResetEvent(false);
            readonly Queue<Tuple<SendOrPostCallback, object>> _items =
                new Queue<Tuple<SendOrPostCallback, object>>();

            public override void Send(SendOrPostCallback d, object state)
            {
                // Send would have to block until the item runs on the loop thread, which deadlocks
                // when called from that same thread.
                throw new NotSupportedException("We cannot send to our same thread");
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (_items)
                {
                    _items.Enqueue(Tuple.Create(d, state));
                }
                // Set after the enqueue so a loop waiting in WaitOne wakes up and sees the item.
                _workItemsWaiting.Set();
            }

            public void EndMessageLoop()
            {
                // The flag is set through the queue, so items posted before this call still run
                // before the loop exits.
                Post(_ => done = true, null);
            }

            public void BeginMessageLoop()
            {
                while (!done)
                {
                    Tuple<SendOrPostCallback, object> task = null;
                    lock (_items)
                    {
                        if (_items.Count > 0)
                        {
                            task = _items.Dequeue();
                        }
                    }
                    if (task != null)
                    {
                        task.Item1(task.Item2);
                        // After the posted work records an exception, the loop stops and any items
                        // still queued are not run.
                        if (InnerException != null) // the method threw an exeption
                        {
                            done = true;
                        }
                    }
                    else
                    {
                        _workItemsWaiting.WaitOne();
                    }
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                // Copies return this instance so captured continuations keep posting to the same
                // queue.
                return this;
            }
        }
    }
}
