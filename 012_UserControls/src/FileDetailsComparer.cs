using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace UserControls
{
    /// <summary>
    /// Implements IComparer
    /// </summary>
    public class FileDetailsComparer : IComparer<FileDetails>
    {
        /// <summary>
        /// Columnd name specifying the object to be compared.
        /// </summary>
        private string column_name;

        /// <summary>
        /// Sorting order
        /// </summary>
        private SortOrder sort_order;

        /// <summary>
        /// Initializes column name and  sorting order.
        /// </summary>
        /// <param name="col_name">Name of the column</param>
        /// <param name="sortorder">Sorting Order</param>
        public FileDetailsComparer(string col_name, SortOrder sortorder)
        {
            column_name = col_name;
            sort_order = sortorder;
        }

        /// <summary>
        /// Compare two FileDetails object.
        /// </summary>
        /// <param name="x">first fileDetails</param>
        /// <param name="y">second fileDetails</param>
        /// <returns>returns the result of the comparison</returns>
        public int Compare(FileDetails x, FileDetails y) 
        {
            // Stays 0 when the order is neither Ascending nor Descending; entries whose value in
            // the chosen column is null or empty sort after the others.
            int retVal = 0;

            // Null entries compare as equal to anything, so they keep no fixed place in the sort.
            if (x == null || y == null)
                return 0;

            // The column name must match exactly: "Size_Col" or "Date"; any other name, null
            // included, sorts by Path.
            switch (column_name)
            {
                case "Size_Col":

                    if (!string.IsNullOrEmpty(x.Size) && !string.IsNullOrEmpty(y.Size))
                    {
                        if (sort_order == SortOrder.Ascending)
                        {
                            // Size is kept as display text, so it is turned into a byte count
                            // first; comparing the raw strings would order "9 KB" after "10 KB".
                            long xSize = IDComponent.Utility.Util.GetSizeinBytes(x.Size);

                            retVal = xSize.CompareTo(IDComponent.Utility.Util.GetSizeinBytes(y.Size));
                        }
                        else if (sort_order == SortOrder.Descending)
                        {
                            // Descending swaps the operands instead of negating the result.
                            retVal = IDComponent.Utility.Util.GetSizeinBytes(y.Size).CompareTo(IDComponent.Utility.Util.GetSizeinBytes(x.Size));
                        }
                    }
                    else
                    {
                        retVal = string.IsNullOrEmpty(x.Size).CompareTo(string.IsNullOrEmpty(y.Size));
                    }

                    break;
                case "Date":

                    if (!string.IsNullOrEmpty(x.Date) && !string.IsNullOrEmpty(y.Date))
                    {
                        if (sort_order == SortOrder.Ascending)
                        {
                            // Convert.ToDateTime parses with the current culture, so a Date string
                            // that does not parse throws FormatException out of the sort.
                            DateTime dtx = Convert.ToDateTime(x.Date);

                            retVal = dtx.CompareTo(Convert.ToDateTime(y.Date));

                        }
                        else if (sort_order == SortOrder.Descending)
                        {
                            retVal = Convert.ToDateTime(y.Date).CompareTo(Convert.ToDateTime(x.Date));
                        }
                    }
                    else
                    {
                        retVal = string.IsNullOrEmpty(x.Date).CompareTo(string.IsNullOrEmpty(y.Date));
                    }

                    break;
                default:

                    if (!string.IsNullOrEmpty(x.Path) && !string.IsNullOrEmpty(y.Path))
                    {
                        if (sort_order == SortOrder.Ascending)
                        {
                            // String.CompareTo is culture-sensitive and case-insensitive at the
                            // first level, so "a.txt" and "A.txt" sort next to each other.
                            retVal = x.Path.CompareTo(y.Path);
                        }
                        else if (sort_order == SortOrder.Descending)
                        {
                            retVal = y.Path.CompareTo(x.Path);
                        }
                    }
                    else
                    {
                        retVal = string.IsNullOrEmpty(x.Path).CompareTo(string.IsNullOrEmpty(y.Path));
                    }

                    break;
            }

            return retVal;  
        }
    }
}
