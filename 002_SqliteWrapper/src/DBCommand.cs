/*
 * Wraps a prepared SQLite statement that changes data, so callers can bind parameter values, run
 * it and then rewind it for another run. DBInterface.GetDBStatement builds a DBCommand when
 * IsQuery is false. DBInterface.ExecuteNonQuery steps it once, resets it and clears its bindings.
 * BindParameter and Reset catch exceptions and return them as failed Results instead of throwing.
 */
using System;
using System.Text;
using System.Data;

namespace SqliteWrapper
{
    public class DBCommand : DBStatement
    {
        public DBCommand(IntPtr dbpointer, IntPtr vmpointer)
            : base(dbpointer, vmpointer)
        { }

        /// <summary>
        /// The SQLite type is picked from type.Name, not from the value's runtime type, and the
        /// value is converted to match. For example, typeof(int) with the string "42" binds the
        /// integer 42, while "abc" makes Convert.ToInt32 throw and the catch returns the exception
        /// text. A null type or a null value binds SQL NULL. paramindex uses SQLite's numbering,
        /// where the first parameter is 1.
        /// </summary>
        public Result BindParameter(int paramindex, object value, Type type)
        {
            try
            {
                int ok = 0;

                if (type == null || value == null)
                {
                    ok = SqliteDefinitions.bind_null(VMPointer, paramindex);
                }
                else
                {
                    // Type names not listed bind nothing and report a failed bind.
                    switch (type.Name)
                    {
                        case "Int32":
                            ok = SqliteDefinitions.bind_int(VMPointer, paramindex, Convert.ToInt32(value));
                            break;
                        case "Int64":
                            ok = SqliteDefinitions.bind_int64(VMPointer, paramindex, Convert.ToInt64(value));
                            break;
                        case "String":
                            // Text is bound by its UTF-8 byte count, not its character count:
                            // "héllo" is five characters but six bytes. The -1 destructor argument
                            // is SQLITE_TRANSIENT, so SQLite takes its own copy during the call
                            // and the managed array need not outlive it.
                            byte[] stringdata = Encoding.UTF8.GetBytes(value.ToString());
                            int byteLength = Encoding.UTF8.GetByteCount(value.ToString());
                            ok = SqliteDefinitions.bind_text(VMPointer, paramindex, stringdata, byteLength, new IntPtr(-1));
                            break;
                        case "Double":
                            ok = SqliteDefinitions.bind_double(VMPointer, paramindex, Convert.ToDouble(value));
                            break;
                        case "blob":
                            UTF8Encoding utenc = new UTF8Encoding();
                            int byteLength1 = Encoding.UTF8.GetByteCount(value.ToString());
                            ok = SqliteDefinitions.bind_blob(VMPointer, paramindex, utenc.GetBytes(value.ToString()), byteLength1, new IntPtr(-1));
                            break;
                        case "Byte[]":
                            // The cast throws for any value that is not a byte array, and the
                            // catch turns that into a failed Result.
                            byte[] xmlbytedata = (byte[])value;
                            int count = xmlbytedata.Length;
                            ok = SqliteDefinitions.bind_blob(VMPointer, paramindex, xmlbytedata, count, new IntPtr(-1));
                            break;
                        default:
                            ok = (int)SqliteResult.MISMATCH;
                            break;
                    }
                }

                if (ok != (int)SqliteResult.OK)
                {
                    return new Result(false, "Error binding NULL param");
                }
            }
            catch (Exception ex)
            {
                return new Result(false, ex.ToString());
            }
            return new Result(true, string.Empty);
        }

        public Result BindParameter(int paramindex)
        {
            return BindParameter(paramindex, null, null);
        }

        /// <summary>
        /// Rewinds the statement so it can be stepped again. Bound values stay in place, since only
        /// sqlite3_clear_bindings removes them. The error text is read from the connection handle,
        /// which holds the message of its latest failed call.
        /// </summary>
        public Result Reset()
        {
            bool result = true;
            string message = string.Empty;
            try
            {
                if (SqliteDefinitions.sqlite3reset(VMPointer) != (int)SqliteResult.OK)
                {
                    result = false;
                    message = Util.PointerToString(SqliteDefinitions.sqlite3_errmsg(DBPointer));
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
