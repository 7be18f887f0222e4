/*
 * Runs background work whose progress and completion callbacks are delivered on the
 * synchronization context of the thread that built each invocation. A BackgroundTaskInvocation
 * holds a task, its parameters and that context. BackgroundTask.RunAsync stores the invocation and
 * starts the subclass worker, which calls ReportProgress and ReportCompletion to pass data to the
 * handlers through that context.
 */
using System.Threading;
using System.Threading.Tasks;
using System;

#pragma warning disable CS1998		//  Async method lacks 'await' operators and will run synchronously

namespace ZenriLor
{
    // Simple queue handler for running multiple background tasks
    internal class BackgroundTaskInvocation
	{
		internal BackgroundTask Task;
		internal SynchronizationContext ClientContext;
		internal object[] Parameters;

		internal int InvocationNumber;
		private static int invocationCount;
		internal BackgroundTaskInvocation(BackgroundTask task, object[] parameters)
		{
			Task = task;
            // Captured at construction, so the invocation must be created on the thread meant to
            // receive callbacks; on a thread without a context this is null.
            ClientContext = SynchronizationContext.Current;
			Parameters = parameters;
			// One static counter shared by all invocations supplies the numbers, starting at 0.
			InvocationNumber = invocationCount++;
		}
	}
	
	internal abstract class BackgroundTask
	{
		private readonly SendOrPostCallback progressHandler;
		private readonly SendOrPostCallback completionHandler;

		private BackgroundTaskInvocation invocation;
		private object returnData;
		private Exception taskException;

		internal BackgroundTask(SendOrPostCallback progressHandler, SendOrPostCallback completionHandler)
		{
			this.progressHandler = progressHandler;
			this.completionHandler = completionHandler;
		}

		internal abstract string TaskName { get; }
		internal abstract Task<object> TaskWorkerAsync(params object[] parameters);

		internal object ReturnData { get { return returnData; } }
		internal Exception TaskException { get { return taskException; } }
		internal bool ExceptionOccurred { get { return taskException != null; } }

		/// <summary>
		/// Starts the worker without awaiting it; a worker's exception is kept in TaskException.
		/// The invocation is stored first because ReportProgress and ReportCompletion read its context.
		/// </summary>
		internal void RunAsync(BackgroundTaskInvocation invocation)
		{
			this.invocation = invocation;
			// Only a faulted worker reaches the continuation, which keeps the first inner
			// exception of the AggregateException; a worker that succeeds leaves TaskException
			// null.
			TaskWorkerAsync(invocation.Parameters).ContinueWith(worker => taskException = worker.Exception.InnerException, TaskContinuationOptions.OnlyOnFaulted);
		}

		internal void ReportProgress (object data)
		{
			// Send blocks the worker until the handler has finished on the client context.
			invocation.ClientContext.Send(progressHandler, data);
		}

		internal void ReportCompletion (object data)
		{
			invocation.ClientContext.Send(completionHandler, data);
		}

		private void handlerError(string eventName)
		{
			throw new System.ApplicationException("Handler to report background task \"" + TaskName + "\" " + eventName + " referenced but not provided.");
		}
	}
}
