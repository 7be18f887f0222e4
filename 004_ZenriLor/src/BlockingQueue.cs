/*
 * Passes items from producer threads to a consumer that blocks until an item arrives or a stop is
 * requested. Each Enqueue adds one to the semaphore count. Dequeue waits on either the semaphore
 * or the stop event, then takes an item under the lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;

#pragma warning disable CS1998		//  Async method lacks 'await' operators and will run synchronously

namespace ZenriLor
{
	// Simple thread-safe queue
    internal class BlockingQueue<ItemType> : IDisposable
	{
		private Queue<ItemType> queue;
		private Semaphore itemQueuedEvent;
		private ManualResetEvent requestStopQueueEvent;
		private WaitHandle[] queueEvents;

		internal BlockingQueue()
		{
			queue				= new Queue<ItemType>();
			itemQueuedEvent		= new Semaphore(0, int.MaxValue);	// initially nothing in queue
			requestStopQueueEvent	= new ManualResetEvent(false);		// initially not stopping
			queueEvents			= new WaitHandle[] { itemQueuedEvent, requestStopQueueEvent };
		}

		
		internal bool IsEmpty { get { return queue.Count == 0; } }

		internal void Enqueue(ItemType item)
		{
			lock (queue)
			{
				queue.Enqueue(item);
			}
			itemQueuedEvent.Release();
		}

		internal ItemType Dequeue()
		{
			// After Stop the manual-reset event stays set, so every later wait returns at once;
			// with the queue empty Dequeue then gives default(ItemType), which callers see as the
			// stop result.
			WaitHandle.WaitAny(queueEvents);
			lock (queue)
			{
				if (queue.Count > 0)
					return queue.Dequeue();
			}
			return default(ItemType);
		}

		internal void Stop()
		{
		    requestStopQueueEvent.Set();
		}

		void IDisposable.Dispose()
		{
			itemQueuedEvent.Close();
			requestStopQueueEvent.Close();
			queue.Clear();
			itemQueuedEvent = null;
		}

// For printing backend queue information window
		internal ItemType[] getQueueInfo()
		{
			ItemType[] queueInfo;

			lock (queue)
			{
				queueInfo = new ItemType[queue.Count];
				queue.CopyTo(queueInfo, 0);
			}
			return queueInfo;
		}
	}
}
