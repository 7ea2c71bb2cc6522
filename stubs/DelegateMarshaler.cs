// Stand-in for the maker's RALSABEX.Net3 library (not to be had): marshals a call onto the thread
// that created the marshaler when that is a Windows Forms thread (through a control of its own),
// or onto a queue thread of its own otherwise.
using System;
using System.Collections.Generic;
using System.Threading;

namespace RALSABEX.Net3
{
    public delegate void Action<T1, T2>(T1 arg1, T2 arg2);

    public interface IDelegateQueue
    {
        void Invoke<T1, T2>(Action<T1, T2> method, T1 arg1, T2 arg2);
        void BeginInvoke<T1, T2>(Action<T1, T2> method, T1 arg1, T2 arg2);
    }

    public class DelegateMarshaler : IDelegateQueue
    {
        private readonly System.Windows.Forms.Control control;
        private readonly Queue<System.Action> queue = new Queue<System.Action>();
        private Thread queueThread;

        private DelegateMarshaler(System.Windows.Forms.Control control)
        {
            this.control = control;
        }

        public static DelegateMarshaler Create()
        {
            System.Windows.Forms.Control control = null;
            if (SynchronizationContext.Current is System.Windows.Forms.WindowsFormsSynchronizationContext)
            {
                control = new System.Windows.Forms.Control();
                control.CreateControl();
                IntPtr handle = control.Handle;
            }
            return new DelegateMarshaler(control);
        }

        // Runs the call on the marshaler's thread and waits for it.
        public void Invoke(Delegate method, params object[] args)
        {
            Run(() => method.DynamicInvoke(args), true);
        }

        public void Invoke<T1, T2>(Action<T1, T2> method, T1 arg1, T2 arg2)
        {
            Run(() => method(arg1, arg2), true);
        }

        // Queues the call on the marshaler's thread and returns at once.
        public void BeginInvoke<T1, T2>(Action<T1, T2> method, T1 arg1, T2 arg2)
        {
            Run(() => method(arg1, arg2), false);
        }

        private void Run(System.Action call, bool wait)
        {
            if (control != null)
            {
                if (wait && !control.InvokeRequired)
                    call();
                else if (wait)
                    control.Invoke(call);
                else
                    control.BeginInvoke(call);
                return;
            }
            if (Thread.CurrentThread == queueThread)
            {
                call();
                return;
            }
            ManualResetEvent done = wait ? new ManualResetEvent(false) : null;
            lock (queue)
            {
                queue.Enqueue(() => { try { call(); } finally { if (done != null) done.Set(); } });
                if (queueThread == null)
                {
                    queueThread = new Thread(Work) { IsBackground = true, Name = "DelegateQueue" };
                    queueThread.Start();
                }
                Monitor.Pulse(queue);
            }
            if (done != null)
                done.WaitOne();
        }

        private void Work()
        {
            while (true)
            {
                System.Action call;
                lock (queue)
                {
                    while (queue.Count == 0)
                        Monitor.Wait(queue);
                    call = queue.Dequeue();
                }
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine("DelegateQueue: " + e);
                }
            }
        }
    }
}
