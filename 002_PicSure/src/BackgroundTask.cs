using System;
using System.Threading;

// BackgroundTask - Background Task Server Framework Classes...
// -----------------------------------------------------------------------------
//
namespace PicSure
{
    // BackgroundTask struct...
    //
    struct BackgroundTask
    {
        internal string TaskName;
        internal readonly BackgroundTaskWorker TaskWorker;

        internal readonly SendOrPostCallback ProgressHandler;
        internal readonly SendOrPostCallback CompletionHandler;

        internal BackgroundTask(string taskName, BackgroundTaskWorker taskWorker)
        {
            TaskName = taskName;
            TaskWorker = taskWorker;
            ProgressHandler = null;
            CompletionHandler = null;
        }

        /// <summary>
        /// With either handler set, Run requires the calling thread to have a
        /// SynchronizationContext and refuses the task when called from the background thread
        /// itself.
        /// </summary>
        internal BackgroundTask(string taskName, BackgroundTaskWorker taskWorker,
            SendOrPostCallback progressHandler,
            SendOrPostCallback completionHandler)
        {
            TaskName = taskName;
            TaskWorker = taskWorker;
            ProgressHandler = progressHandler;
            CompletionHandler = completionHandler;
        }
    }

    // BackgroundTaskItem...
    //
    class BackgroundTaskItem
    {
        internal readonly string TaskName;
        internal readonly InvokeType InvokeType;
        BackgroundTaskWorker taskWorker;
        SendOrPostCallback progressHandler;
        SendOrPostCallback completionHandler;
        SynchronizationContext clientContext;
        object[] parameters;

        object returnData;

        ManualResetEvent taskCompleteEvent;
        Exception taskException;

        /// <summary>
        /// One queued run of a task. It carries the caller's context so that handlers execute on
        /// the caller's thread.
        /// </summary>
        internal BackgroundTaskItem(BackgroundTask task, 
            SynchronizationContext clientContext, InvokeType invokeType,
            object[] parameters)
        {
            TaskName = task.TaskName;
            taskWorker = task.TaskWorker;
            progressHandler = task.ProgressHandler;
            completionHandler = task.CompletionHandler;
            this.clientContext = clientContext;
            this.parameters = parameters;

            InvokeType = invokeType;

            taskCompleteEvent = new ManualResetEvent(false);
        }

        internal object ReturnData
        {
            get { return returnData; }
        }

        internal Exception TaskException
        {
            get { return taskException; }
        }

        internal bool ExceptionOccurred
        {
            get { return taskException != null; }
        }

        internal WaitHandle TaskCompleteEvent
        {
            get { return taskCompleteEvent; }
        }

        /// <summary>
        /// An async worker's exception is kept in TaskException, so taskRunner goes on with the
        /// next task. Its return value is dropped.
        /// </summary>
        internal void Run()
        {
            switch (InvokeType)
            {
                case InvokeType.Async:
                    try
                    {
                        taskWorker(parameters);
                    }
                    catch (Exception ex)
                    {
                        taskException = ex;
                    }
                    break;

                case InvokeType.Sync:
                    // The event is set in finally so a waiting Sync caller wakes even when the
                    // worker throws. The exception is handed back through TaskException.
                    try
                    {
                        returnData = taskWorker(parameters);
                    }
                    catch (Exception ex)
                    {
                        taskException = ex;
                    }
                    finally
                    {
                        taskCompleteEvent.Set();
                    }
                    break;
            }
        }

        private void handlerError(string eventName)
        {
            throw new ApplicationException(
                "Handler to report background task \"" + TaskName + "\" " +
                eventName + " referenced but not provided.");
        }

        /// <summary>
        /// Send blocks the worker until the handler has run on the client's thread. A Sync caller's
        /// wait loop keeps pumping messages, which lets that handler run. This throws if the task
        /// has no progress handler.
        /// </summary>
        internal void ReportProgress(object data)
        {
            if (progressHandler == null)
            {
                handlerError("progress");
            }
            clientContext.Send(progressHandler, data);
        }

        internal void ReportCompletion(object data)
        {
            if (completionHandler == null)
            {
                handlerError("completion");
            }
            clientContext.Send(completionHandler, data);
        }
    }

    // BackgroundTaskServer...
    //
    class BackgroundTaskServer
    {
        BackgroundTaskItem currentBackgroundTask;
        string currentBackgroundTaskState;
        int currentBackgroundTaskProgressCount;

        BlockingQueue<BackgroundTaskItem> taskQueue;
        ManualResetEvent requestStopEvent;
        Thread backgroundTaskThread;

        bool isBusy;
        int taskInvocationNumber;

        internal BackgroundTaskServer()
        {
            taskQueue = new BlockingQueue<BackgroundTaskItem>();
            requestStopEvent = new ManualResetEvent(false);
            // The apartment state must be set before Start. IsBackground lets the process exit
            // while this thread is still running.
            backgroundTaskThread = new Thread(taskRunner);
            backgroundTaskThread.Name = "STA Background Thread";
            backgroundTaskThread.IsBackground = true;
            backgroundTaskThread.SetApartmentState(ApartmentState.STA);
            backgroundTaskThread.Priority = ThreadPriority.BelowNormal;
            backgroundTaskThread.Start();
        }

        internal bool IsBusy
        {
            get { return isBusy; }
        }

        internal int TaskInvocationNumber
        {
            get { return taskInvocationNumber; }
        }

        // Public method available to clients of the background server
        // to run task and/or await results...
        //
        // Clients of the background server can run a task, asynchronously,
        // which means they will not wait for the task to complete.
        //
        // Clients may also await the completion of the task (synchronous).
        //
        // Regardless, it's useful to know when the task is complete.
        // If the task has a completion event, then the client must be
        // prepared to accept the completion event when it occurs.
        //
        // If the client prefers to use a completion event, but chooses to await
        // the completion of the task, the client can 
        //   1) omit the completion event, or
        //   2) split into two tasks and use the completion event of the first
        //      task to queue the second task, asynchronously.
        //
        // The issue is that events cannot come through while the background
        // task is doing a sychronous call to the main UI thread, which is taking
        // care of both the UI mouse/keyboard messages and is also handling the
        // messages from the background thread.
        //
        // In addition, the "client" of the background task may itself be a
        // synchronous task running on the main UI thread, queueing up a second
        // task that requires a synchronous method on the client.
        // Simply waiting for the background server to complete its current task
        // always results in an apparent system "hang", and a "Not Responding"
        // message in Windows Task Manager.
        //
        // Therefore, the wait for a synchronous result keeps processing
        // the client's events.
        //
        internal object Run(BackgroundTask task, InvokeType invokeType,
            params object[] parameters)
        {
            bool hasEvents = task.ProgressHandler != null ||
                             task.CompletionHandler != null;

            // Let the background thread call our synchronous methods...
            //
            if (Thread.CurrentThread.ManagedThreadId ==
                backgroundTaskThread.ManagedThreadId)
            {
                // We have a hybrid task running synchronously on
                // the background thread. We do not queue new tasks
                // from a synchronous task on the background thread.
                // Synchronous methods on the background thread simply
                // call other synchronous methods on the background thread.
                //
                // This defeats the purpose of a background thread,
                // so defensive code to prevent writing bad code...
                //
                if (hasEvents || invokeType == InvokeType.Sync)
                {
                    // Reached only on the server's own thread. Queuing a Sync task here would wait
                    // on the one thread that could run it, so Sync work runs inline and tasks with
                    // handlers are refused.
                    if (hasEvents)
                    {
                        throw new ApplicationException(
                            "Background task requesting invalid new background task.");
                    }
                    return task.TaskWorker(parameters);
                }
            }

            // Get client synchronization context...
            //
            // Does this thread have a synchronization context?
            // The background "client" might not be using this mechanism.
            // We can always run the task synchronously to compensate.
            SynchronizationContext clientContext =
                SynchronizationContext.Current;

            // We expect to use events from a background task server thread,
            // but the client may not be providing an event synchronization context.
            if (hasEvents)
            {
                // Handlers are delivered through the caller's context, so without one the task
                // could not report back.
                if (clientContext == null)
                {
                    throw new ApplicationException(
                        "Client synchronization context does not exist.");
                }
            }

            // An Async task without handlers called from the background thread also reaches this
            // point and is queued behind the current task.
            BackgroundTaskItem taskItem =
                new BackgroundTaskItem(task, clientContext, invokeType, parameters);

            // whether asynchronous or synchronous, queue up the task item...
            //
            taskQueue.Enqueue(taskItem);

            // If asynchronous, let the task run without further waiting...
            //
            switch (invokeType)
            {
                case InvokeType.Async:
                    return null;
                case InvokeType.Sync:
                    // otherwise, simulate synchronous method call to background thread...
                    for (;;)
                    {
                        // Polls every 50 ms and pumps messages between waits, so the UI stays
                        // responsive and handler calls sent by the worker can complete. Event
                        // handlers may re-enter Run during DoEvents.
                        if (taskItem.TaskCompleteEvent.WaitOne(50, false))
                        {
                            break;
                        }
                        // this thread continues to loop...
                        //
                        System.Windows.Forms.Application.DoEvents();
                    }

                    // task complete...
                    if (taskItem.ExceptionOccurred)
                    {
                        // The worker's exception is rethrown on the calling thread.
                        throw taskItem.TaskException;
                    }

                    return taskItem.ReturnData;

                default:
                    return null;
            }     // end switch...
        }

        // taskRunner()...
        //
        // Background task processing thread...
        //
        void taskRunner()
        {
            // The stop event is checked only between tasks, so a running task always finishes
            // first.
            while (!requestStopEvent.WaitOne(0, false))
            {
                currentBackgroundTaskState = "Completed";
                currentBackgroundTask = taskQueue.Dequeue();
                // The queue gives no task once it is stopped
                if (currentBackgroundTask == null)
                {
                    break;
                }
                isBusy = true;
                taskInvocationNumber++;
                currentBackgroundTaskState = "Started";
                currentBackgroundTaskProgressCount = 0;

                currentBackgroundTask.Run();

                // isBusy clears only when the queue is empty after a task, so it stays true across
                // back-to-back tasks.
                if (taskQueue.IsEmpty)
                {
                    isBusy = false;
                }
            }
        }

        /// <summary>
        /// Forwards to whichever task the runner took last, so call it from inside the running
        /// worker.
        /// </summary>
        internal void ReportProgress(object data)
        {
            currentBackgroundTask.ReportProgress(data);
        }

        internal void ReportCompletion(object data)
        {
            currentBackgroundTask.ReportCompletion(data);
        }

        internal void SetTaskState(string stateInfo)
        {
            currentBackgroundTaskState = stateInfo;
        }

        internal void Stop()
        {
            requestStopEvent.Set();
            // wakes the runner waiting for a queued task
            taskQueue.Stop();
            backgroundTaskThread.Join();
        }

        // Get queue and processing info...
        //
        internal string GetBackgroundTaskInfo()
        {
            string info = "";
            info += "Background task server is busy = " + isBusy.ToString();

            BackgroundTaskItem[] queueInfo = taskQueue.getQueueInfo();
            info += "\nBackground task queue depth = " + queueInfo.Length;
            int index = 0;
            foreach (BackgroundTaskItem taskItem in queueInfo)
            {
                index++;
                info += "\nQueued background task #" + index +
                    " = " + taskItem.TaskName + ", " + taskItem.InvokeType;
            }

            info += "\nBackground task invocation # = " + taskInvocationNumber;

            if (currentBackgroundTask == null)
            {
                info += "\nNo current background task";
            }
            else
            {
                info += "\nCurrent background task = " + currentBackgroundTask.TaskName +
                    ", " + currentBackgroundTask.InvokeType;
                info += "\nCurrent bg task state = " + currentBackgroundTaskState;
                info += "\nCurrent bg task progress count = " + currentBackgroundTaskProgressCount;
            }

            return info;
        }
    }
}
