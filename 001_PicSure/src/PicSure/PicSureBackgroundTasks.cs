using System;
using System.Threading;

namespace CapSure
{
	/// <summary>
	/// Background task includes a task name, a reference to a worker and a progress and completion reference.
	/// Activated by call to BackgroundTaskServer.Run.
	/// </summary>
	struct BackgroundTask
	{
		internal string TaskName;
		internal readonly BackgroundTaskWorker TaskWorker;
		internal readonly SendOrPostCallback ProgressHandler;
		internal readonly SendOrPostCallback CompletionHandler;

		internal BackgroundTask(string taskName, BackgroundTaskWorker taskWorker)
		{
			this.TaskName = taskName;
			this.TaskWorker = taskWorker;
			this.ProgressHandler = null;
			this.CompletionHandler = null;
		}
		internal BackgroundTask(string taskName, BackgroundTaskWorker taskWorker, SendOrPostCallback progressHandler,
			SendOrPostCallback completionHandler)
		{
			this.TaskName = taskName;
			this.TaskWorker = taskWorker;
			this.ProgressHandler = progressHandler;
			this.CompletionHandler = completionHandler;
		}
	}

	/// <summary>
	/// Each enqueued backgound task instance is represented by one of these
	/// </summary>
	class BackgroundTaskItem
	{
		// private fields
		internal readonly string TaskName;
		private readonly BackgroundTaskWorker taskWorker;
		private readonly SendOrPostCallback progressHandler;
		private readonly SendOrPostCallback completionHandler;
		internal readonly InvokeType InvokeType;
		private readonly SynchronizationContext clientContext;
		private object[] parameters;
		private object returnData;
		private ManualResetEvent taskCompleteEvent;
		private Exception taskException;

		internal BackgroundTaskItem(BackgroundTask task, SynchronizationContext clientContext,
			InvokeType invokeType, object[] parameters)
		{
			this.TaskName = task.TaskName;
			this.taskWorker = task.TaskWorker;
			this.progressHandler = task.ProgressHandler;
			this.completionHandler = task.CompletionHandler;
			this.clientContext = clientContext;
			this.parameters = parameters;
			this.InvokeType = invokeType;
			this.taskCompleteEvent = new ManualResetEvent(false);
		}

		// public properties
		internal object ReturnData { get { return returnData; } }
		internal Exception TaskException { get { return taskException; } }
		internal bool ExceptionOccurred { get { return (taskException != null); } }
		internal WaitHandle TaskCompleteEvent { get { return taskCompleteEvent; } }

		// public methods
		internal void Run()
		{
			// No caller waits on an async task, so its return data is not recorded and its
			// completion event is never set; its exception is kept, so the thread runs on.
			switch (this.InvokeType)
			{
				case InvokeType.Async:
					try
					{
						taskWorker(parameters);
					}
					catch (Exception e)
					{
						taskException = e;
					}
					break;
				case InvokeType.Sync:
					// The finally block releases the waiting caller even when the worker throws.
					try
					{
						returnData = taskWorker(parameters);
					}
					catch (Exception e)
					{
						taskException = e;
					}
					finally
					{
						taskCompleteEvent.Set();
					}
					break;
			}
		}
		internal void ReportProgress(object data)
		{
			// Send blocks the background thread until the client context has run the handler.
			if (progressHandler == null) handlerError("progress");
			clientContext.Send(progressHandler, data);
		}
		internal void ReportCompletion(object data)
		{
			if (completionHandler == null) handlerError("completion");
			clientContext.Send(completionHandler, data);
		}

		// private methods
		private void handlerError(string eventName)
		{
			throw new ApplicationException("Handler to report background task \"" + TaskName +
				"\" " + eventName + " referenced but not provided.");
		}
	}

	/// <summary>
	/// BackgroundTaskServer manages a background thread to process enqueued tasks.  
	/// </summary>
	class BackgroundTaskServer
	{
		// private fields
		int taskInvocationNumber;
		BackgroundTaskItem currentBackgroundTask;		// only set when task is executing
		string currentBackgroundTaskState;
		int currentBackgroundTaskProgressCount;
		BlockingQueue<BackgroundTaskItem> taskQueue;
		ManualResetEvent requestStopEvent;
		Thread backgroundTaskThread;
		bool isBusy;

		// constructor
		internal BackgroundTaskServer()
		{
			taskInvocationNumber = 0;
			taskQueue = new BlockingQueue<BackgroundTaskItem>();
			requestStopEvent = new ManualResetEvent(false);
			backgroundTaskThread = new Thread(new ThreadStart(taskRunner));
			backgroundTaskThread.Name = "STA Background Thread";
			// A background thread does not keep the process alive after the interface threads
			// exit.
			backgroundTaskThread.IsBackground = true;
			// The worker thread is STA so that apartment-threaded COM objects can be used from it.
			backgroundTaskThread.SetApartmentState(ApartmentState.STA);
			backgroundTaskThread.Priority = ThreadPriority.BelowNormal;
			backgroundTaskThread.Start();
		}
		// public properties
		internal bool IsBusy { get { return isBusy; } }
		internal int TaskInvocationNumber { get { return taskInvocationNumber; } }
		// public methods
		internal object Run(BackgroundTask task, InvokeType invokeType, params object[] parameters)
		{
			// A call from the background thread cannot queue a sync task, because the thread would
			// wait on itself. Such a call runs the worker inline instead. Handlers are rejected
			// here because the task is not queued, so they are never attached. Async calls without
			// handlers are still queued.
			if (Thread.CurrentThread.ManagedThreadId == backgroundTaskThread.ManagedThreadId &&
				(task.ProgressHandler != null || task.CompletionHandler != null || invokeType == InvokeType.Sync))
			{
				if (task.ProgressHandler != null || task.CompletionHandler != null)
					throw new ApplicationException("Background task requesting invalid new background task.");

				return task.TaskWorker(parameters);
			}

			// get the client thread context and create the asynchronous task item
			var clientContext = SynchronizationContext.Current;
			// Handlers are marshalled through the caller's context, so a caller thread with no
			// SynchronizationContext can only queue tasks without handlers.
			if (task.ProgressHandler != null || task.CompletionHandler != null)
				if (clientContext == null) throw new ApplicationException("Client synchronization context does not exist.");

			var taskItem = new BackgroundTaskItem(task, clientContext, invokeType, parameters);
			taskQueue.Enqueue(taskItem);

			switch (invokeType)
			{
				case InvokeType.Async:
					// don't wait before returning control to the client thread
					break;
				case InvokeType.Sync:
					// wait for the task to complete, then return the task return data
					while (!taskItem.TaskCompleteEvent.WaitOne(50))
						// process the windows message loop to enable user interface events while waiting.
						System.Windows.Forms.Application.DoEvents();
					// The worker's exception is rethrown on the caller's thread.
					if (taskItem.ExceptionOccurred) throw taskItem.TaskException;
					return taskItem.ReturnData;
			}
			// Async calls always return null; their results go through ReportCompletion.
			return null;
		}
		private void taskRunner()
		{
			// A stop request is checked only between tasks, so a running task finishes first.
			while (!requestStopEvent.WaitOne(0, false))
			{
				// While waiting for the next task, the state reads Completed and
				// currentBackgroundTask still refers to the previous task.
				currentBackgroundTaskState = "Completed";
				currentBackgroundTask = taskQueue.Dequeue();
				// The queue gives no task once it is stopped
				if (currentBackgroundTask == null) break;
				isBusy = true;
				taskInvocationNumber++;
				currentBackgroundTaskState = "Started";
				currentBackgroundTaskProgressCount = 0;
				currentBackgroundTask.Run();
				// isBusy stays true while further tasks are queued.
				if (taskQueue.IsEmpty) isBusy = false;
			}
		} 
		/// <summary>
		/// Only valid during a task's run, and before the first task starts currentBackgroundTask
		/// is null.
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

			// yield the background thread waiting for a queued task
			taskQueue.Stop();
			backgroundTaskThread.Join();
		}
		internal string GetBackgroundTaskInfo()
		{
			string bgTaskOutput = "";

			// display busy indicator, waiting tasks
			bgTaskOutput += "Background task server is busy = " + this.isBusy.ToString();
			var queueSnapshot = taskQueue.getQueueInfo();
			bgTaskOutput += "\nBackground task queue depth = " + queueSnapshot.Length.ToString();
			int taskCounter = 0;
			foreach (BackgroundTaskItem task in queueSnapshot)
			{
				taskCounter++;
				bgTaskOutput += "\nQueued background task #" + taskCounter.ToString() +
				" = " + task.TaskName + ", " + task.InvokeType.ToString();
			}

			bgTaskOutput += "\nBackground task invocation # = " + taskInvocationNumber.ToString();
			if (currentBackgroundTask == null)
				bgTaskOutput += "\nNo current background task";
			else
			{
				bgTaskOutput += "\nCurrent background task = " + currentBackgroundTask.TaskName +
				", " + currentBackgroundTask.InvokeType.ToString();
				bgTaskOutput += "\nCurrent bg task state = " + currentBackgroundTaskState;
				bgTaskOutput += "\nCurrent bg task progress count = " + currentBackgroundTaskProgressCount;
			}
			return(bgTaskOutput);
		}
	}
}
