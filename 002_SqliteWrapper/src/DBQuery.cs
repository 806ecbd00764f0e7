/*
 * Wraps a prepared SQLite statement that returns rows, giving string access to the current row's
 * columns plus the reset and binding calls a query needs. DBInterface.GetDBStatement builds it
 * when IsQuery is true. DBInterface.ExecuteQuery then steps it, calls GetFieldValue for each
 * column of each row, and finalizes it.
 */
using System;
using System.Text;

namespace SqliteWrapper
{
    public class DBQuery : DBStatement
    {
        public DBQuery(IntPtr dbpointer, IntPtr vmpointer)
            : base(dbpointer, vmpointer)
        { }

        /// <summary>
        /// Meant for use after a step has returned a row. Each value comes back as a string:
        /// integers in SQLite's own text rendering, text decoded as UTF-8, and doubles through
        /// double.ToString, which follows the current culture, so 2.5 may read "2,5". BLOB and NULL
        /// columns, and any exception, give an empty string.
        /// </summary>
        public string GetFieldValue(int index)
        {
            string value = string.Empty;
            try
            {
                // sqlite3_column_type reports SQLite's storage-class codes, which the DataType
                // enum mirrors.
                switch (SqliteDefinitions.sqlite3_column_type(VMPointer, index))
                {
                    case (int)DataType.INTEGER:
                        value = Util.PointerToString(SqliteDefinitions.sqlite3_column_text(VMPointer, index));
                        break;
                    case (int)DataType.FLOAT:
                        value = SqliteDefinitions.sqlite3_column_double(VMPointer, index).ToString();
                        break;
                    case (int)DataType.TEXT:
                        value = Util.PointerToString(SqliteDefinitions.sqlite3_column_text(VMPointer, index));
                        break;
                }
            }
            catch{}
            return value;
        }

        /// <summary>
        /// Works like DBCommand.Reset: it rewinds the statement for another run, keeps bound
        /// values, and reads any error text from the connection handle.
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

        /// <summary>
        /// Same binding rules as DBCommand.BindParameter, but only Int32, Int64, String and Double
        /// are bound; other types report a failed bind.
        /// </summary>
        public Result BindParameter(int paramindex, object value, Type type)
        {
            try
            {
                int ok = 0;

                // NULL is bound when either argument is null, so a value of 5 with a null type
                // still binds NULL.
                if (type == null || value == null)
                {
                    ok = SqliteDefinitions.bind_null(VMPointer, paramindex);
                }
                else
                {
                    switch (type.Name)
                    {
                        case "Int32":
                            ok = SqliteDefinitions.bind_int(VMPointer, paramindex, Convert.ToInt32(value));
                            break;
                        case "Int64":
                            ok = SqliteDefinitions.bind_int64(VMPointer, paramindex, Convert.ToInt64(value));
                            break;
                        case "String":
                            // As in DBCommand, text goes in by its UTF-8 byte count with the
                            // SQLITE_TRANSIENT marker -1, so SQLite copies it.
                            byte[] stringdata = Encoding.UTF8.GetBytes(value.ToString());
                            int byteLength = Encoding.UTF8.GetByteCount(value.ToString());
                            ok = SqliteDefinitions.bind_text(VMPointer, paramindex, stringdata, byteLength, new IntPtr(-1));
                            break;
                        case "Double":
                            ok = SqliteDefinitions.bind_double(VMPointer, paramindex, Convert.ToDouble(value));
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
    }
}
