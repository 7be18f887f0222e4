using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections.Concurrent;
using System.Linq;

namespace PicSure {
 /// <summary>
 /// Blocking queue so that threads blocks when queue is empty
 /// </summary>
 /// <typeparam name="ItemType"></typeparam>
 class BlockingQueue<ItemType> : IDisposable {
     Queue<ItemType> queue;
     Semaphore itemQueuedEvent;
     ManualResetEvent requestStopQueueEvent;
     WaitHandle[] queueEvents;
     
     /// <summary>
     /// Constructor for blocking queue
     /// </summary>
     internal BlockingQueue() {
         queue = new Queue<ItemType>();
	 // The semaphore count tracks the number of queued items. Each Enqueue releases once, so each
	 // Dequeue wait consumes exactly one item.
	 itemQueuedEvent = new Semaphore(0,Int32.MaxValue);
	 requestStopQueueEvent = new ManualResetEvent(false);
	 queueEvents = new WaitHandle [] {itemQueuedEvent,requestStopQueueEvent};
     }

     internal bool IsEmpty {
	get { return queue.Count == 0; }
     }

     /// <summary>
     /// Add an item to the queue
     /// </summary>
     /// <param name="item"></param>
     internal void Enqueue(ItemType item) {
         lock (queue) {
             queue.Enqueue(item);
         }
	 // Released only after the item is in the queue, so a thread woken by it finds the item there.
	 itemQueuedEvent.Release();
     }

     /// <summary>
     /// Returns an item from the queue. Blocks when no item is in the queue.
     /// </summary>
     /// <returns></returns>
     internal ItemType Dequeue() {
	// Wakes on a queued item or on Stop. The stop event is manual-reset and stays set, so after
	// Stop every Dequeue returns without blocking.
	WaitHandle.WaitAny(queueEvents);
        lock (queue) {
           if (queue.Count > 0) return queue.Dequeue();
        }
        // Reached after Stop once the queue is empty. Callers get default(ItemType), which is null
        // for reference types.
        return default(ItemType);
     }

     /// <summary>
     /// Stops blocking queue and awakens any threads waiting in a Dequeue  operation
     /// </summary>
     internal void Stop() {
	requestStopQueueEvent.Set();
     }

     void IDisposable.Dispose() {
	itemQueuedEvent.Close();
	requestStopQueueEvent.Close();
	queue.Clear();
	itemQueuedEvent = null;
     }

     internal ItemType [] getQueueInfo() {
	ItemType [] items = new ItemType [queue.Count];
        lock (queue) {
	    queue.CopyTo(items,0);
	}

	return items;
     }
 }
}
