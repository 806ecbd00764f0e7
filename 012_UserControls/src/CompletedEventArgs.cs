using System;

namespace UserControls
{
    /// <summary>
    /// Encapsulates a bool value to specify if the event completed successfully.
    /// </summary>
    public class CompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Bool value to specify whether the event raised successfully or not.
        /// </summary>
        private bool _status;

        /// <summary>
        /// Initializes a bool type.
        /// </summary>
        /// <param name="status">Succes or failure.</param>
        public CompletedEventArgs(bool status)
        {
            // Fixed at construction; no property can change the outcome once the event is raised.
            _status = status;
        }

        /// <summary>
        /// Gets the status of the completed event.
        /// </summary>
        public bool Status
        {
            get
            {
                // True means the task succeeded; false covers every failure, with no further
                // detail.
                return _status;
            }
        }

    }
}
