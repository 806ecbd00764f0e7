/*
 * Owns one SQLite connection handle and runs SQL through it in two ways: whole scripts through
 * sqlite3_exec, or prepared statements that GetDBStatement hands out as DBQuery or DBCommand
 * objects. OpenDataBase must run first, since the other methods use the handle it stores, and
 * CloseDatabase zeroes that handle once SQLite accepts the close. Queries are stepped into a
 * DataTable of strings and then finalized, while commands are stepped once, reset and unbound so
 * they can be reused. When a failure's SQLite message contains "unable to open database file",
 * ignoring case, OnUnableToOpenDBErrorEvent is raised as well as a failed result being returned.
 */
using System;
using System.Linq;
using System.Data;
using System.Runtime;



namespace SqliteWrapper
{
    public class DBInterface
    {
        /// <summary>
        /// Set by OpenDataBase even when the open fails, and exposed as Name.
        /// </summary>
        private string DBPath = string.Empty;
        /// <summary>
        /// Connection handle from sqlite3_open, zero before any open and after a successful close.
        /// </summary>
        private IntPtr dbPointer;

        public delegate void OnUnableToOpenDBError();
        public event OnUnableToOpenDBError OnUnableToOpenDBErrorEvent;
        private const string UnableToOpenDBError = "unable to open database file";

        public DBInterface()
        { 
        }

        public string Name
        {
            get { return DBPath; }
        }

        public IntPtr DBPointer
        {
            get
            {
                return dbPointer;
            }
        }

        public Result OpenDataBase(string databasePath)
        {
            bool result = true;
            string message = string.Empty;

            try
            {
                // SQLite receives the path as a zero-terminated UTF-8 buffer on the process heap,
                // which is freed as soon as sqlite3_open returns.
                IntPtr pPath = Util.StringToPointer(databasePath);
                int sqlresult = SqliteDefinitions.sqlite3_open(pPath, out dbPointer);
                SqliteDefinitions.HeapFree(SqliteDefinitions.GetProcessHeap(), 0, pPath);
                if (sqlresult != (int)SqliteResult.OK)
                {
                    string errmeg = string.Empty;
                    // sqlite3_open usually hands back a handle even on failure, so the error
                    // message is read from that handle.
                    errmeg = Util.PointerToString(SqliteDefinitions.sqlite3_errmsg(dbPointer));
                    result = false;
                    message = string.Format("[ERROR] Unable to open mdb: error string: {0} for path {1}", errmeg, databasePath);
                    if (errmeg != null && errmeg.ToLowerInvariant().Contains(UnableToOpenDBError))
                    {
                        if (OnUnableToOpenDBErrorEvent != null)
                        {
                            OnUnableToOpenDBErrorEvent();
                        }
                    }
                }

                this.DBPath = databasePath;
            }
            catch (Exception ex)
            {
                result = false;
                message = ex.ToString();
            }
            return new Result(result, message);
        }

        public Result CloseDatabase()
        {
            bool result = true;
            string message = string.Empty;
            try
            {
                // sqlite3_close fails, for instance with BUSY, while prepared statements on the
                // connection are still unfinalized. The handle is then kept so the close can be
                // retried after finalizing them.
                int sqliteresult = SqliteDefinitions.sqlite3_close(dbPointer);
                if (sqliteresult == (int)SqliteResult.OK)
                {
                    dbPointer = IntPtr.Zero;
                }
                else
                {
                    string errmeg = string.Empty;
                    errmeg = Util.PointerToString(SqliteDefinitions.sqlite3_errmsg(dbPointer));
                    if (errmeg != null && errmeg.ToLowerInvariant().Contains(UnableToOpenDBError))
                    {
                        if (OnUnableToOpenDBErrorEvent != null)
                        {
                            OnUnableToOpenDBErrorEvent();
                        }
                    }
                    result = false;
                    message = string.Format("[Failed]Error in CloseDatabase. Reason: {0}", errmeg);
                }
            }
            catch (Exception ex)
            {
                result = false;
                message = ex.ToString();
            }
            return new Result(result, message);
        }

        public Result ExecuteDML(string query)
        {
            IntPtr pDLMQuery = IntPtr.Zero;
            IntPtr pQuery = Util.StringToPointer(query);
            Result rst = null;

            bool issuccess = false;
            string message = string.Empty;

            try
            {

                // Without an open connection the exec is skipped and control falls through to the
                // failure path.
                if (dbPointer != IntPtr.Zero)
                {
                    // sqlite3_exec runs each statement in the text in turn with no row callback,
                    // so rows a SELECT returns are dropped. Use ExecuteQuery to read rows.
                    int result = SqliteDefinitions.sqlite3_exec(dbPointer, pQuery, IntPtr.Zero, IntPtr.Zero, out pDLMQuery);
                    SqliteDefinitions.HeapFree(SqliteDefinitions.GetProcessHeap(), 0, pQuery);
                    pQuery = IntPtr.Zero;
                    if (result == (int)SqliteResult.OK)
                    {
                        issuccess = true;
                        SqliteDefinitions.sqlite3_changes(dbPointer);
                    }
                    else
                    {
                        issuccess = false;
                    }
                }
                else
                {
                    issuccess = false;
                }

                if (!issuccess)
                {
                    message = Util.PointerToString(SqliteDefinitions.sqlite3_errmsg(dbPointer));
                    if (message != null && message.ToLowerInvariant().Contains(UnableToOpenDBError))
                    {
                        if (OnUnableToOpenDBErrorEvent != null)
                        {
                            OnUnableToOpenDBErrorEvent();
                        }
                    }

                }

                rst = new Result(issuccess, message);
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this one reports only the exception's Message, without
                // its stack trace.
                rst = new Result(false, ex.Message);
            }
            finally
            {
                pDLMQuery = IntPtr.Zero;
                pQuery = IntPtr.Zero;
            }

            return rst;
        }

        /// <summary>
        /// Prepares query on the open connection, trying up to three times with a two-second pause
        /// before each retry, until SQLite returns a statement handle, so the worst case waits four
        /// seconds. The query is copied to a fresh heap buffer on each try, and its length from
        /// lstrlen is passed to sqlite3_prepare_v2. If every try fails, the returned object wraps a
        /// zero statement handle. Null is returned only when an exception occurs.
        /// </summary>
        public DBStatement GetDBStatement(string query, bool IsQuery)
        {
            IntPtr pSqlVm = IntPtr.Zero;
            IntPtr pQuery = IntPtr.Zero;
            IntPtr pSqliteDb = IntPtr.Zero;

            int len = 0;
            int loop = 0;

            try
            {
                while ((loop < 3) && (pSqliteDb == IntPtr.Zero))
                {
                    if (loop > 0)
                    {
                        System.Threading.Thread.Sleep(2000);

                    }
                    pQuery = Util.StringToPointer(query);
                    len = SqliteDefinitions.lstrlen(pQuery);
                    // The statement handle arrives in pSqliteDb and the unparsed tail in pSqlVm,
                    // so only the first statement in query is prepared.
                    SqliteDefinitions.sqlite3_prepare_v2(dbPointer, pQuery, len, out pSqliteDb, out pSqlVm);
                    SqliteDefinitions.HeapFree(SqliteDefinitions.GetProcessHeap(), 0, pQuery);
                    loop++;
                }
                // IsQuery only chooses the wrapper class; both wrappers get the same connection
                // and statement handle.
                if (!IsQuery)
                    return new DBCommand(dbPointer, pSqliteDb);
                else
                    return new DBQuery(dbPointer, pSqliteDb);
            }
            catch
            {
                return null;
            }
            finally
            {
                pQuery = IntPtr.Zero;
                pSqliteDb = IntPtr.Zero;
            }
        }

        /// <summary>
        /// If GetDBStatement returns null, that null is not a DBQuery, so a failed DBResult is
        /// returned. An exception escaping the rest of the method gives a null result.
        /// </summary>
        public DBResult ExecuteQuery(string query)
        {
            DBQuery dbquery = null;
            DBResult dbr = null;
            try
            {
                DBStatement dbstmt = GetDBStatement(query, true);
                if (dbstmt is DBQuery)
                {
                    dbquery = (dbstmt as DBQuery);
                    dbr = ExecuteQuery(dbquery);
                }
                else
                {
                    dbr = new DBResult(false, "not a valid query handle", null);
                }
            }
            catch (Exception)
            {
            }
            return dbr;
        }

        /// <summary>
        /// Runs the whole query only to learn its column count. It returns 0 when the query fails
        /// or any exception occurs, such as the cast of a null statement.
        /// </summary>
        public int GetColumnCount(string query)
        {
            try
            {
                int colcount = 0;

                DBQuery dbstmt = (DBQuery)GetDBStatement(query, true);
                // The count is read before ExecuteQuery finalizes the statement.
                int preparedcount = SqliteDefinitions.sqlite3_column_count(dbstmt.VMPointer);
                if (ExecuteQuery(dbstmt).IsSuccess)
                {
                    colcount = preparedcount;
                }
                return colcount;
            }
            catch 
            {
                return 0;
            }
        }

        /// <summary>
        /// Steps the statement to its end and copies each row into a DataTable. The columns are
        /// added unnamed, so DataTable names them Column1, Column2 and so on, and every cell holds
        /// the string from DBQuery.GetFieldValue. The statement is finalized in the finally block,
        /// so the DBQuery must not be stepped or reset afterwards.
        /// </summary>
        public DBResult ExecuteQuery(DBQuery dbquery)
        {
            int result = -1;
            bool issuccess = true;
            string message = string.Empty;
            DataTable datatable = new DataTable();
            try
            {
                int cols = -1;
                do
                {
                    result = SqliteDefinitions.sqlite3_step(dbquery.VMPointer);

                    // The column count is taken once, after the first step. A query that fails on
                    // its first step therefore still yields a table with its columns but no rows.
                    if (cols == -1)
                    {
                        cols = SqliteDefinitions.sqlite3_column_count(dbquery.VMPointer);
                        if (cols > 0)
                        {
                            for (int i = 0; i < cols; i++)
                            {
                                datatable.Columns.Add(new DataColumn());
                            }
                        }
                    }
                    if (result == (int)SqliteResult.ROW)
                    {
                        DataRow row = datatable.NewRow();
                        for (int i = 0; i < cols; i++)
                        {
                            row[i] = dbquery.GetFieldValue(i);
                        }
                        datatable.Rows.Add(row);
                    }
                }
                while (result == (int)SqliteResult.ROW);
                // The loop only ends on a code other than ROW, so any end but DONE, such as BUSY
                // or a constraint error, marks failure. The rows read before that point stay in
                // the table.
                if (result != (int)SqliteResult.DONE && result != (int)SqliteResult.ROW)
                {
                    issuccess = false;
                    message = Util.PointerToString(SqliteDefinitions.sqlite3_errmsg(dbPointer));
                    if (message != null && message.ToLowerInvariant().Contains(UnableToOpenDBError))
                    {
                        if (OnUnableToOpenDBErrorEvent != null)
                        {
                            OnUnableToOpenDBErrorEvent();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                issuccess = false;
                message = ex.ToString();
            }
            finally
            {
                SqliteDefinitions.sqlite3_finalize(dbquery.VMPointer);
            }

            return new DBResult(issuccess, message, datatable);
        }

        /// <summary>
        /// Steps the command once. On DONE it reads the change count of the connection's latest
        /// INSERT, UPDATE or DELETE, then resets the statement and clears its bindings so the same
        /// DBCommand can be bound and run again. On DONE, Data holds the reset's return code and
        /// UpdateCount holds the change count. On any other step result, Data holds that code and
        /// the statement is left unreset. There is no try block, so exceptions from these calls
        /// reach the caller.
        /// </summary>
        public DBResult ExecuteNonQuery(DBCommand dbCommand)
        {
            int result = -1;
            string message = string.Empty;
            result = SqliteDefinitions.sqlite3_step(dbCommand.VMPointer);
            long updatecount = 0;
            if (result == (int)SqliteResult.DONE)
            {
                updatecount = SqliteDefinitions.sqlite3_changes(dbCommand.DBPointer);
                result = SqliteDefinitions.sqlite3reset(dbCommand.VMPointer);
                if (result != 0)
                {
                    message = Util.PointerToString(SqliteDefinitions.sqlite3_errmsg(dbPointer));
                    if (message != null && message.ToLowerInvariant().Contains(UnableToOpenDBError))
                    {
                        if (OnUnableToOpenDBErrorEvent != null)
                        {
                            OnUnableToOpenDBErrorEvent();
                        }
                    }
                }
                SqliteDefinitions.clear_bindings(dbCommand.VMPointer);
            }
            else
            {
                message = Util.PointerToString(SqliteDefinitions.sqlite3_errmsg(dbPointer));
                if (message != null && message.ToLowerInvariant().Contains(UnableToOpenDBError))
                {
                    if (OnUnableToOpenDBErrorEvent != null)
                    {
                        OnUnableToOpenDBErrorEvent();
                    }
                }
                return new DBResult(false, message, result);
            }
            return new DBResult(true, string.Empty, result, updatecount);
        }
    }
}
