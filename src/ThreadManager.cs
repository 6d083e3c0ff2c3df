/*
 * Runs queued work on the thread pool and counts the items still outstanding, so callers can wait
 * for all of them or be told as each one finishes. Each QueueItem raises the shared counter before
 * queueing, and ExecuteItem runs the wrapped method through MethodContainer. ItemComplete then
 * lowers the counter and raises OnItemComplete with the remaining count, followed by
 * OnAllItemsComplete when the count reaches zero.
 */
using System;
using System.Threading;

namespace SimilarPagesFinder
{
    class ThreadManager
    {
        private int itemCount = 0;

        public delegate void AllItemsCompleteHandler();
        public delegate void ItemCompleteHandler(MethodContainer container, int itemsRemaining);

        public event AllItemsCompleteHandler OnAllItemsComplete;
        public event ItemCompleteHandler OnItemComplete;

        public void QueueItem(WaitCallback callback, object state)
        {
            // Incrementing before queueing keeps the count from reaching zero while an item is
            // queued but not yet started.
            Interlocked.Increment(ref itemCount);
            MethodContainer container = new MethodContainer(callback, state);
            ThreadPool.QueueUserWorkItem(new WaitCallback(ExecuteItem), container);
        }

        public void QueueItem(SimpleMethod method)
        {
            Interlocked.Increment(ref itemCount);
            MethodContainer container = new MethodContainer(method);
            ThreadPool.QueueUserWorkItem(new WaitCallback(ExecuteItem), container);
        }

        public void QueueItem(WaitCallback callback)
        {
            QueueItem(callback, null);
        }

        /// <summary>
        /// Spins on the counter without sleeping, keeping the calling thread busy until every
        /// queued item has counted down.
        /// </summary>
        public void WaitForItemsToComplete()
        {
            while (Volatile.Read(ref itemCount) != 0) ; 
        }
        private void ExecuteItem(object containerObject)
        {
            MethodContainer container = (MethodContainer)containerObject;
            // ExecuteMethod catches any exception the method throws, so ItemComplete still runs
            // and the count still drops.
            container.ExecuteMethod();
            ItemComplete(container);
        }

        private void ItemComplete(MethodContainer container)
        {
            int items = Interlocked.Decrement(ref itemCount);

            if (OnItemComplete != null)
            {
                OnItemComplete.Invoke(container, items);
            }

            // Tests items rather than the field, so only the item that counted down to zero raises
            // the all-complete event.
            if (items == 0 && OnAllItemsComplete != null)
                OnAllItemsComplete.Invoke();


        }
    }

class MethodContainer
{
    private WaitCallback _callback;
    private object _state;
    private SimpleMethod _simple;

    private Exception _exception = null;
    

    public MethodContainer(WaitCallback callback, object state)
    {
        Callback = callback;
        State = state;
    }

    public MethodContainer(SimpleMethod method)
    {
        Simple = method;
    }
    /// <summary>
    /// Callback takes precedence, and Simple runs only when no callback is set. A thrown exception
    /// is kept in Exception, where OnItemComplete handlers can inspect it, and does not escape onto
    /// the pool thread.
    /// </summary>
    public void ExecuteMethod()
    {
        try
        {
            if(Callback != null)
                Callback.Invoke(_state);
            else
                Simple.Invoke();
        }
        catch (Exception ex)
        {
            Exception = ex;
        }

        
    }
    public Exception Exception {
        get { return _exception; }
        set { _exception = value; }
    }
    public object State {
    get { return _state; }
    set { _state = value; }
}
    public WaitCallback Callback {
    get { return _callback; }
    set { _callback = value; }
}
    public SimpleMethod Simple {
    get { return _simple; }
    set { _simple = value; }
}


}
}
