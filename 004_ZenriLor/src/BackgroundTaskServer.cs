using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZenriLor
{
    /// <summary>
    /// BackgroundTaskServer runs any submitted BackgroundTasks in a background thread
    /// </summary>
    class BackgroundTaskServer
    {
        // The ThreadPool is provided for this purpose. However, it doesn't honor nested apartment threads
        // So we just roll our own background task server in order to get apartment threading to make a difference.

        #region Server/client support

        // This stuff is so that the server thread we are running in only has to block once on a blocking queue to wait for work to arrive in the queue.
        BackgroundTaskInvocation currentInvocation;
        string currentBackgroundTaskState;
        /// <summary>
        /// Reset to 0 by the runner at the start of each job.
        /// </summary>
        int currentBackgroundTaskProgressCount;

        // BlockingQueue synchronizes the server thread and its clients so the server can block waiting for work to arrive.
        BlockingQueue<BackgroundTaskInvocation> taskQueue;

        // This lets the server tell it's client threads that its time to go away
        ManualResetEvent requestStopEvent;

        // This is the background thread we are running in
        Thread backgroundTaskThread;
        Thread backgroundTaskAsyncThread;

        // This is so clients can query to see if we are doing something besides waiting for work
        bool isBusy;

        // This lets clients ask whether we are busy
        internal bool IsBusy => isBusy;
        #endregion

        #region Creation and Run
        /// <summary>
        /// Create a BackgroundTaskServer
        /// </summary>
        internal BackgroundTaskServer()
        {
            // Create blocking queue and event to tell child thread(s) to stop running
            taskQueue = new BlockingQueue<BackgroundTaskInvocation>();
            // Manual reset means that once Set, the event stays signaled for every later check of
            // the loop.
            requestStopEvent = new ManualResetEvent(false);

            // A dedicated thread is used instead of the ThreadPool so that it can run as STA. It
            // is a background thread, so it never keeps the process alive on exit. BelowNormal
            // priority keeps jobs from competing with the UI thread.
            backgroundTaskAsyncThread = new Thread(new ThreadStart(taskRunnerAsync));
            backgroundTaskAsyncThread.Name = "STA Background Thread Async";
            backgroundTaskAsyncThread.IsBackground = true;
            // Apartment state must be set before Start, or it has no effect on the new thread.
            backgroundTaskAsyncThread.SetApartmentState(ApartmentState.STA);
            backgroundTaskAsyncThread.Priority = ThreadPriority.BelowNormal;
            backgroundTaskAsyncThread.Start();
        }

        /// <summary>
        /// Queue a background task to be run by the background thread
        /// </summary>
        /// <param name="task">Requested background task to run</param>
        /// <param name="parameters">Parameters to the requested background task</param>
        /// <returns>Always null</returns>
        internal object Run(BackgroundTask task, params object[] parameters)
        {
            // The parameters are bound to the task here, so the runner needs nothing but the
            // invocation.
            BackgroundTaskInvocation invocation = new BackgroundTaskInvocation(task, parameters);
            // Enqueue the background task
            taskQueue.Enqueue(invocation);

            // Jobs run later on the STA thread, so there is no result to return and callers get no
            // handle to the job.
            return null;
        }
        #endregion

        /// <summary>
        /// Task which is run by child (non-UI) STA threads in which core work is done.
        /// It (a) dequeues a BackgroundTask and Invocation, (b) invokes the BackgroundTask
        /// </summary>
        private void taskRunnerAsync()
        {
            // WaitOne(0) only polls and never blocks. The stop request is therefore seen only
            // between jobs, after RunAsync returns and before the next Dequeue.
            while (!requestStopEvent.WaitOne(0, false))
            {
                // OK, we're done with the previous background task
                currentBackgroundTaskState = "Completed";

                // Potentially block awaiting the next background task
                currentInvocation = taskQueue.Dequeue();
                // The queue gives no task once it is stopped
                if (currentInvocation == null)
                    break;
                // Set the state to be busy
                isBusy = true;
                // Reset the task's progress state to not-completed
                currentBackgroundTaskState = "Started";
                // Reset progress count
                currentBackgroundTaskProgressCount = 0;
                // Run the requested background task
                currentInvocation.Task.RunAsync(currentInvocation);
                // If nothing else in the queue, we're ready to accept another task
                if (taskQueue.IsEmpty)
                {
                    // Busy is cleared only when the queue is empty after a job, so it stays true
                    // across back-to-back jobs. Clearing currentInvocation makes the status report
                    // show no current task.
                    isBusy = false;
                    currentInvocation = null;
                }
            }
        }

        /// <summary>
        /// Utility to establish state of current background task. This is called by
        /// tasks as they pass significant events.
        /// </summary>
        /// <param name="stateInfo">Textual description of state (e.g. Started, Completed, etc.)</param>
        internal void SetTaskState(string stateInfo)
        {
            // Overwrites whatever the task last reported. The runner itself writes "Started"
            // before each job and "Completed" after it.
            currentBackgroundTaskState = stateInfo;
        }

        /// <summary>
        /// Stop the background task server thread, wait for it to complete. Called by program
        /// as it prepares for shutdown.
        /// </summary>
        internal void Stop()
        {
            requestStopEvent.Set();
            // A stopped queue wakes the runner waiting for its next task
            taskQueue.Stop();
            backgroundTaskAsyncThread.Join();
        }

        internal string GetBackgroundTaskInfo()
        {
            string result = "";
            result += "Background task server is busy = " + isBusy;
            // This is a snapshot of waiting jobs only. The job being run has already been dequeued
            // and is reported separately below.
            BackgroundTaskInvocation[] queued = taskQueue.getQueueInfo();
            result += "\nBackground task queue depth = " + queued.Length;
            int count = 0;
            foreach (BackgroundTaskInvocation backgroundTaskInvocation in queued)
            {
                // Numbering starts at 1 in queue order, e.g. three waiting jobs give #1, #2, #3.
                count++;
                result += "\nQueued background task #" + count + " = " + backgroundTaskInvocation.Task.TaskName;
            }

            result += "\nBackground task invocation # = " + (currentInvocation == null ? "(none)" : currentInvocation.InvocationNumber.ToString());
            // State and progress are printed only with a current invocation, since they describe
            // that job.
            if (currentInvocation == null) result += "\nNo current background task";
            else
            {
                result += "\nCurrent background task = " + currentInvocation.Task.TaskName;
                result += "\nCurrent bg task state = " + currentBackgroundTaskState;
                result += "\nCurrent bg task progress count = " + currentBackgroundTaskProgressCount;
            }

            return result;
        }
    }
}
