using System;
using System.Collections.Generic;
using System.Threading;

namespace DalsaVo
{
    /// <summary>
    /// Runs queued items one at a time on a single background thread, in the order they were
    /// queued.
    /// </summary>
    public class SingleThreadHandler<T>
    {
       
        private Thread _ThreadHandler;
        private Queue<T> _Queue;
        private AutoResetEvent _signal;
        private bool end = false;
        private readonly object _lockQueue;
         

        public int DEFAULT_WAIT_TIMEOUT {get; set;}

        public Action<T> doHandlerAction { get; set; }

        public SingleThreadHandler()
        {
            _lockQueue = new object();

            _Queue = new Queue<T>();
            _signal = new AutoResetEvent(false);
            // As a background thread, it does not keep the process alive at exit.
            _ThreadHandler = new Thread(new ThreadStart(threadHandler));
            _ThreadHandler.IsBackground = true;
            // -1 waits without limit. A positive value makes the loop also wake and check the
            // queue on timeout.
            this.DEFAULT_WAIT_TIMEOUT = -1;
            _ThreadHandler.Start();  
        }

        public void handleOjbect(T t)
        {
            // Null items are ignored.
            if (t != null)
            {
                lock (_lockQueue)
                {
                    _Queue.Enqueue(t);
                }
                _signal.Set();    
            }
             
        }
         
        private void threadHandler()
        {
            while (!end)
            {
                // Several Set calls before a wait wake it only once, so the whole queue is drained
                // on each wake.
                _signal.WaitOne(DEFAULT_WAIT_TIMEOUT, false);
                var list = new List<T>();
                lock (_lockQueue)
                {
                    while (_Queue.Count > 0)
                    {
                        list.Add(_Queue.Dequeue());
                    }  
                }
                // Items drained while no action is set are discarded.
                if (doHandlerAction != null)
                {
                    // The action runs outside the lock, so callers can keep queueing while an item
                    // is handled.
                    foreach (var item in list)
                    {
                        doHandlerAction(item);
                    } 
                }
                list.Clear();
            } 
        } 
    }
}
