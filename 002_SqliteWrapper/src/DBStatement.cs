/*
 * Holds the two native handles a statement needs, the connection for error messages and the
 * prepared statement itself. It also offers a way to release the statement.
 */
using System;

namespace SqliteWrapper
{
    public class DBStatement
    {
        private IntPtr dbPointer;
        public IntPtr DBPointer
        {
            get { return dbPointer; }
            set { dbPointer = value; }
        }
        private IntPtr vmPointer;
        public IntPtr VMPointer
        {
            get { return vmPointer; }
            set { vmPointer = value; }
        }

        public DBStatement(IntPtr dbpointer, IntPtr vmpointer)
        {
            this.vmPointer = vmpointer;
            this.dbPointer = dbpointer;
        }

        /// <summary>
        /// Clean up the underlying SQLite resources.
        /// </summary>
        public virtual Result Finalize()
        {
            bool result = true;
            string message = string.Empty;
            try
            {
                // The statement pointer is zeroed after finalizing, even when SQLite reports an
                // error. A second call then returns the "Null Virtual Machine pointer" failure
                // instead of finalizing the same handle again.
                if (vmPointer != IntPtr.Zero)
                {
                    if (SqliteDefinitions.sqlite3_finalize(vmPointer) != (int)SqliteResult.OK)
                    {
                        result = false;
                        message = Util.PointerToString(SqliteDefinitions.sqlite3_errmsg(dbPointer));
                    }
                    vmPointer = IntPtr.Zero;
                }
                else
                {
                    result = false;
                    message = "Null Virtual Machine pointer";
                }
            }
            catch (Exception finalError)
            {
                result = false;
                message = finalError.ToString();
            }
            return new Result(result, message);
        }
    }
}
