/*
 * Raises a status event once a second carrying the current minute and second as text. Handlers are
 * kept in a private delegate field through explicit add and remove accessors. CallEvent loops
 * forever, so it blocks whichever thread calls it.
 */
using System;
using System.Threading;

namespace Sync
{
    class TestClass
    {
        public delegate void MyStatusUpdateHandler(object sender, MyEventArgs e);
        private MyStatusUpdateHandler myStatusUpdateEvent;
        public event MyStatusUpdateHandler MyEvent
        {
            add
            {
                // Delegate.Combine and Delegate.Remove return new delegates, so the field is
                // reassigned. Removing a handler that is not attached leaves the list as it was.
                myStatusUpdateEvent = (MyStatusUpdateHandler)
                                          Delegate.Combine(myStatusUpdateEvent, value);
            }
            remove
            {
                myStatusUpdateEvent = (MyStatusUpdateHandler)
                                          Delegate.Remove(myStatusUpdateEvent, value);
            }
        }

        public void CallEvent()
        {
            while (true)
            {
                Thread.Sleep(1000);
                // Minute and second are not zero-padded: 5 minutes and 7 seconds gives "5 : 7".
                UpdateEventStatus(DateTime.Now.Minute.ToString() + " : " + DateTime.Now.Second.ToString());
            }
        }

        private void UpdateEventStatus(string args)
        {
            // The field is null while no handler is attached, so raising the event is skipped
            // then.
            if (myStatusUpdateEvent != null)
            {
                MyEventArgs e = new MyEventArgs(args);
                myStatusUpdateEvent(this, e);
            }
        }
    }

    class MyEventArgs : EventArgs
    {
        public string Status { get; set; }
        public MyEventArgs(string status)
        {
            Status = status;
        }
    }
}
