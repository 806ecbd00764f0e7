using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UserControls
{
    /// <summary>
    /// Extends the capability of the existing List class in C#.
    /// </summary>
    /// <typeparam name="T">Type of collection</typeparam>
    public class ExtendedList<T>: IList<T>, IEnumerable<T>,IEnumerable
    {
        /// <summary>
        /// Encapsulates a list.
        /// </summary>
        private List<T> items;

        /// <summary>
        /// Occurs when item is added.
        /// </summary>
        public event EventHandler<ListChangedEventArgs<T>> ItemAdded;

        /// <summary>
        /// Occurs when item is removed.
        /// </summary>
        public event EventHandler<ListChangedEventArgs<T>> ItemRemoved;

        /// <summary>
        /// Occurs when collection is added to the list.
        /// </summary>
        public event EventHandler<ListChangedEventArgs<T>> ItemRangeAdded;

        /// <summary>
        /// Occurs when collection is removed from the list.
        /// </summary>
        public event EventHandler<ListChangedEventArgs<T>> ItemRangeRemoved;

        /// <summary>
        /// Occurs when collection is cleared..
        /// </summary>
        public event EventHandler<EventArgs> ItemsCleared;

        /// <summary>
        /// Initializes a new instance of the ExtendedList class that contains the elements copied from the specified list.
        /// </summary>
        /// <param name="list">List whose elements are copied.</param>
        public ExtendedList(List<T> list)
        {
            // Copies the given list, so later changes to either list do not affect the other; a
            // null list throws.
            items = new List<T>(list);
        }
        
        /// <summary>
        /// Initializes a new instance of the ExtendedList class that contains the elements copied from the specified list.
        /// </summary>
        /// <param name="list">ExtendedList whose elements are copied.</param>
        public ExtendedList(ExtendedList<T> list)
        {
            // Copies only the items; handlers subscribed to the source list are not carried over.
            items = new List<T>(list.items);
        }

        /// <summary>
        /// Initializes a new instance of the ExtendedList class that is empty and has the default capacity.
        /// </summary>
        public ExtendedList()
        {
            items = new List<T>();
        }

        /// <summary>
        /// Searches for the specified object and returns the zero-based index of the first occurrence within the entire ExtendedList
        /// </summary>
        /// <param name="item">The object to locate in the List</param>
        /// <returns>The zero-based index of the first occurrence of item within the entire System.Collections.Generic.List<T>, 
        /// if found; otherwise, –1</returns>
        public int IndexOf(T item)
        {
            return items.IndexOf(item);
        }

        /// <summary>
        /// Inserts the item to the end of the list on calling the insert.
        /// </summary>
        /// <param name="index">index parameter</param>
        /// <param name="item">Item to be inserted.</param>
        public void Insert(int index, T item)
        {
            // The index is ignored and the item is always appended, so IList callers that insert
            // at a position get it at the end.
            if (ItemAdded != null)
            {
                // ItemAdded fires before the item is stored, so handlers still see the old Count
                // and contents.
                ItemAdded(this, new ListChangedEventArgs<T> { item = item });
            }

            items.Add(item);
        }

        /// <summary>
        /// Remove the item at the zero-based index
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            // No ItemRemoved is raised here, unlike Remove(T); listeners do not hear about
            // removals by index.
            items.RemoveAt(index);
        }

        /// <summary>
        /// Gets the index at the particular location.
        /// </summary>
        /// <param name="index">Index at a particular location.</param>
        /// <returns>Item in the list.</returns>
        public T this[int index]
        {
            get
            {
                return items[index];
            }

            set
            {
                // Replacing an item by index raises no event.
                items[index] = value;
            }
        }

        /// <summary>
        /// Add items to the tiail of the Extended list.
        /// </summary>
        /// <param name="item">Item to add.</param>
        public void Add(T item)
        {
            if (ItemAdded != null)
            {
                // Raised before the item is stored, same as in Insert.
                ItemAdded(this, new ListChangedEventArgs<T> { item = item });
            }

            items.Add(item);
        }
        
        /// <summary>
        /// Removes all items from the ExtendedList<T>.
        /// </summary>
        public void Clear()
        {
            // ItemsCleared fires after the list is emptied, and it fires even when the list was
            // already empty.
            items.Clear();

            if (ItemsCleared != null)
            {
                ItemsCleared(this, new EventArgs());
            }
        }

        /// <summary>
        /// Determines whether an element is in the ExtendedList<T>
        /// </summary>
        /// <param name="item">The object to locate in the List.</param>
        /// <returns>true if item is found in the List<T>; otherwise, false.</returns>
        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        /// <summary>
        /// Copies the entire List<T> to a compatible one-dimensional array, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">one-dimensional Array that is the destination of the elements copied from List<T>. The Array must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of elements contained in the List<T>.
        /// </summary>
        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the List.
        /// </summary>
        /// <param name="item">The object to remove from the List.</param>
        /// <returns>true if item is successfully removed; otherwise, false. 
        /// This method also returns false if item was not found in the List.</returns>
        public bool Remove(T item)
        {
            // The extra Contains check means ItemRemoved fires only when something was actually
            // removed.
            if (items.Contains(item))
            {
                // Only the first matching item goes; duplicates stay in the list.
                bool retVal =  items.Remove(item);

                if (ItemRemoved != null)
                {
                    // Raised after the removal, the reverse of the add events.
                    ItemRemoved(this, new ListChangedEventArgs<T> { item = item });
                }

                return retVal;
            }

            return false;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the List<T>.
        /// </summary>
        /// <returns>A List<T>.Enumerator for the List<T>.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>A System.Collections.IEnumerator that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
        
        /// <summary>
        /// Returns an enumerator that iterates through a collection.    
        /// </summary>
        /// <returns>An System.Collections.Generic.IEnumerator<T> that can be used to iterate through the collection.</returns>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>
        /// Gets a value indicating whether the ExtendedList<T> is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Adds the elements of the specified collection to the end of the ExtendedList<T>.
        /// </summary>
        /// <param name="collection">The collection whose elements should be added to the end of the ExtendedList<T>. 
        /// The collection itself cannot be null, but it can contain elements that are null, if type T is a reference type.</param>
        public void AddRange(List<T> collection)
        {
            // A copy of the collection is added, so changes to the argument after this call do not
            // reach the list.
            items.AddRange(collection.ToList());

            if (ItemRangeAdded!= null)
            {
                // Handlers get the caller's list itself, not a copy; ItemAdded is not raised for
                // each element.
                ItemRangeAdded(this, new ListChangedEventArgs<T> { collection = collection });
            }

        }

        /// <summary>
        /// Removes the elements of the specified collection from the ExtendedList<T>.
        /// </summary>
        /// <param name="collection">The collection whose elements should be removed from the ExtendedList<T>. 
        /// The collection itself cannot be null, but it can contain elements that are null, if type T is a reference type.</param>
        public void RemoveRange(List<T> collection)
        {
            // Every copy of each given item is removed; the remaining items keep their order and
            // duplicates. The list is replaced with a new instance.
            HashSet<T> toRemove = new HashSet<T>(collection);
            items= items.Where(i => !toRemove.Contains(i)).ToList();

            if (ItemRangeRemoved != null)
            {
                // Raised even if none of the given items was in the list.
                ItemRangeRemoved(this, new ListChangedEventArgs<T> { collection = collection });
            }
        }
    }
}
