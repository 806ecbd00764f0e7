using System;
using System.Collections.Generic;

namespace UserControls
{
    /// <summary>
    /// Implements EventArgs
    /// </summary>
    /// <typeparam name="T">Type of the argument</typeparam>
    public class ListChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Item 
        /// </summary>
        public T item { get; set; }

        /// <summary>
        /// Collection of Items
        /// </summary>
        public IEnumerable<T> collection { get; set; }
    }
}
