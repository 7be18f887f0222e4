/*
 * Holds items in first-in, first-out order for threads, with Dequeue blocking until an item
 * arrives or Stop is called. Enqueue adds under a lock and releases one semaphore count; Dequeue
 * waits on that semaphore or the stop event.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace PicSure
{
    class BlockingQueue<ItemType> : IDisposable
    {
        Queue<ItemType> queue;

        Semaphore itemQueuedEvent;
        /// <summary>
        /// Manual reset, so after Stop every later Dequeue returns at once instead of blocking.
        /// </summary>
        ManualResetEvent requestStopQueueEvent;
        WaitHandle[] queueEvents;

        internal BlockingQueue()
        {
            queue = new Queue<ItemType>();
            itemQueuedEvent = new Semaphore(0, Int32.MaxValue);
            requestStopQueueEvent = new ManualResetEvent(false);
            queueEvents = new WaitHandle[2] { itemQueuedEvent, requestStopQueueEvent };
        }

        internal bool IsEmpty
        {
            get { return queue.Count == 0; }
        }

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
            WaitHandle.WaitAny(queueEvents);

            lock (queue)
            {
                if (queue.Count > 0)
                {
                    return queue.Dequeue();
                }
            }
            // Reached when the stop event ended the wait and nothing is queued; callers get null
            // for reference types.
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

        /// <summary>
        /// Copies current items in queue order under the lock, leaving the queue unchanged.
        /// </summary>
        internal ItemType[] getQueueInfo()
        {
            ItemType[] queueArray;
            lock (queue)
            {
                queueArray = new ItemType[queue.Count];
                queue.CopyTo(queueArray, 0);
            }
            return queueArray;
        }
    }
}
