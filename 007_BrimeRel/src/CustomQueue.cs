using System;
using System.Collections.Generic;
using System.Linq;


namespace BrimeRel
{
    /// <summary>
    /// used to process File Watcher Messages
    /// </summary>
    internal class CustomQueue<T>
    {
        /// <summary>
        /// Customqueue instance used to hold file/folder which are changed frequently
        /// </summary>
        private Queue<T> customQueue = new Queue<T>();

        /// <summary>
        /// Raised each time the count reaches a multiple of 1000 and on a timer when a partial
        /// batch is waiting.
        /// </summary>
        public event EventHandler enqued;
        /// <summary>
        /// Static, so every CustomQueue of every T shares one lock.
        /// </summary>
        private static readonly object objLock = new object();
        /// <summary>
        /// function used to add object to customqueue
        /// </summary>
        /// <param name="item">file/folder</param>
        public virtual void EnQueue(T item)
        {
            lock (objLock)
            {
                customQueue.Enqueue(item);
                // With 2,500 items, the event fires at 1000 and 2000, and the last 500 wait for
                // EnqueueOnTimeElapsed.
                if (customQueue.Count % 1000 == 0)
                {
                    OnEnQueued();
                }
            }
        }


        /// <summary>
        /// To retreive data from custom queue while queu="CustomQueue"
        /// </summary>
        public virtual List<T> DeQueue()
        {
            List<T> lstDelObjs = new List<T>();
            lock (objLock)
            {
                // ToList takes a snapshot so the loop runs Count times while items are dequeued;
                // an empty queue returns an empty list.
                foreach (var item in customQueue.ToList())
                {
                    T obj = customQueue.Dequeue();
                    lstDelObjs.Add(obj);
                }
            }
            return lstDelObjs;
        }

        /// <summary>
        /// function used to process queue
        /// </summary>
        protected virtual void OnEnQueued()
        {
            // Called while objLock is held, so handlers that call DeQueue re-enter the same lock
            // on that thread.
            if (enqued != null)
            {
                enqued(this, EventArgs.Empty);
            }
        }

        public virtual void EnqueueOnTimeElapsed()
        {
            lock (objLock)
            {
                // Fires only for a leftover partial batch; an exact multiple of 1000 has already
                // been signalled.
                if (customQueue.Count != 0 && customQueue.Count % 1000 > 0)
                {
                    OnEnQueued();
                }
            }
        }

    }
}
