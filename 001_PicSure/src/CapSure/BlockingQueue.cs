/*
 * Passes items between threads: Enqueue adds under a lock and releases one semaphore count per
 * item, and Dequeue blocks until an item is counted or Stop is signalled. The stop event is
 * manual-reset, so once Stop is called no later Dequeue blocks.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace CapSure
{
    class BlockingQueue<ItemType> : IDisposable
    {
        private Queue<ItemType> queue;
        private Semaphore itemQueuedEvent;
        private ManualResetEvent requestStopQueueEvent;
        private WaitHandle[] queueEvents;

        internal BlockingQueue()
        {
            queue = new Queue<ItemType>();
            itemQueuedEvent = new Semaphore(0, int.MaxValue);
            requestStopQueueEvent = new ManualResetEvent(false);
            queueEvents = new WaitHandle[] { itemQueuedEvent, requestStopQueueEvent };
        }

        internal bool IsEmpty
        {
            get { return queue.Count == 0; }
        }

        internal void Enqueue(ItemType item)
        {
            lock (queue) { queue.Enqueue(item); }
            itemQueuedEvent.Release();
        }

        internal ItemType Dequeue()
        {
            // WaitAny reports the lowest signalled index, so a pending item count wins over the
            // stop event and queued items still drain after Stop; only an empty queue yields
            // default(ItemType).
            WaitHandle.WaitAny(queueEvents);
            lock (queue) { if (queue.Count > 0) return queue.Dequeue(); }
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

        internal ItemType[] getQueueInfo()
        {
            ItemType[] result;
            lock (queue) { result = new ItemType[queue.Count]; queue.CopyTo(result, 0); }
            return result;
        }
    }
}
