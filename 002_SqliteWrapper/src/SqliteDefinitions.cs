/*
 * Declares the native side of the wrapper: enums mirroring SQLite's result codes, storage-class
 * codes and destructor markers; P/Invoke signatures for the SQLite C library and some Windows
 * kernel32 functions; and the Util helpers that move UTF-8 strings across the boundary. Strings
 * going into SQLite are copied into zero-terminated buffers on the process heap by
 * Util.StringToPointer, and callers release them with HeapFree on GetProcessHeap. Strings coming
 * out of SQLite are pointers into memory SQLite manages, which Util.PointerToString copies into
 * managed strings.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SqliteWrapper
{
    /// <summary>
    /// Values match SQLite's primary result codes. sqlite3_step returns ROW while rows remain and
    /// DONE once the statement has finished.
    /// </summary>
    public enum SqliteResult
    {
        OK = 0,
        ERROR = 1,
        INTERNAL = 2,
        PERM = 3,
        ABORT = 4,
        BUSY = 5,
        LOCKED = 6,
        NOMEM = 7,
        READONLY = 8,
        INTERRUPT = 9,
        IOERR = 10,
        CORRUPT = 11,
        NOTFOUND = 12,
        FULL = 13,
        CANTOPEN = 14,
        PROTOCOL = 15,
        EMPTY = 16,
        SCHEMA = 17,
        TOOBIG = 18,
        CONSTRAINT = 19,
        MISMATCH = 20,
        MISUSE = 21,
        NOLFS = 22,
        AUTH = 23,
        FORMAT = 24,
        RANGE = 25,
        NOTADB = 26,
        ROW = 100,
        DONE = 101,
        NULL_COLUMN = -2,
    }
    /// <summary>
    /// Holds the same names and values as SqliteResult, so a native code cast to either enum
    /// compares the same way.
    /// </summary>
    public enum SQLResult
    {
        OK = 0,
        ERROR = 1,
        INTERNAL = 2,
        PERM = 3,
        ABORT = 4,
        BUSY = 5,
        LOCKED = 6,
        NOMEM = 7,
        READONLY = 8,
        INTERRUPT = 9,
        IOERR = 10,
        CORRUPT = 11,
        NOTFOUND = 12,
        FULL = 13,
        CANTOPEN = 14,
        PROTOCOL = 15,
        EMPTY = 16,
        SCHEMA = 17,
        TOOBIG = 18,
        CONSTRAINT = 19,
        MISMATCH = 20,
        MISUSE = 21,
        NOLFS = 22,
        AUTH = 23,
        FORMAT = 24,
        RANGE = 25,
        NOTADB = 26,
        ROW = 100,
        DONE = 101,
        NULL_COLUMN = -2,
    }
    /// <summary>
    /// Match the destructor markers SQLite's bind calls accept. TRANSIENT makes SQLite copy the
    /// data, while STATIC makes it use the caller's buffer as is, so that buffer must outlive the
    /// statement's use of it. The bind calls in DBCommand and DBQuery pass new IntPtr(-1) directly
    /// instead of this enum.
    /// </summary>
    public enum Parameter
    {
        TRANSIENT = -1,
        STATIC = 0,
    }
    /// <summary>
    /// Match the codes sqlite3_column_type returns for a column's storage class.
    /// </summary>
    public enum DataType
    {
        INTEGER = 1,
        FLOAT = 2,
        TEXT = 3,
        BLOB = 4,
        NULL = 5,
    }
    public enum Access
    {
        EXISTS = 0,
        READWRITE = 1,
        READ = 2,
    }
    /// <summary>
    /// Each entry point is resolved in the native sqlite3 library or kernel32 on its first call.
    /// The SQLite handles passed around are raw connection and statement pointers.
    /// </summary>
    public class SqliteDefinitions
    {
        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_open")]
        public static extern int sqlite3_open(IntPtr filename, out IntPtr db);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_close")]
        public static extern int sqlite3_close(IntPtr db);

        /// <summary>
        /// Of the two sqlite3_prepare_v2 overloads, this one marshals zSql from a managed string
        /// and passes the tail pointer in. The one taking an IntPtr query, which returns the tail
        /// through an out parameter, is the one DBInterface calls.
        /// </summary>
        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_prepare_v2")]
        public static extern int sqlite3_prepare_v2(IntPtr db, string zSql, int nByte, out IntPtr ppStmpt, IntPtr pzTail);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_step")]
        public static extern int sqlite3_step(IntPtr stmHandle);

        /// <summary>
        /// Sets every parameter of the statement back to NULL, since sqlite3_reset alone leaves
        /// bound values in place.
        /// </summary>
        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_clear_bindings", CallingConvention = CallingConvention.Cdecl)]
        public static extern int clear_bindings(IntPtr hStm);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_finalize")]
        public static extern int sqlite3_finalize(IntPtr stmHandle);


        //Calls for retrieving results after sqlite3_step
        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_column_count")]
        public static extern int sqlite3_column_count(IntPtr stmHandle);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_column_origin_name")]
        public static extern IntPtr sqlite3_column_origin_name(IntPtr stmHandle, int iCol);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_column_type")]
        public static extern int sqlite3_column_type(IntPtr stmHandle, int iCol);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_column_int")]
        public static extern int sqlite3_column_int(IntPtr stmHandle, int iCol);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_column_text")]
        public static extern IntPtr sqlite3_column_text(IntPtr stmHandle, int iCol);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_column_double")]
        public static extern double sqlite3_column_double(IntPtr stmHandle, int iCol);

        //Calls for binding variables
        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_parameter_count")]
        public static extern int bind_parameter_count(IntPtr hStm);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_parameter_name")]
        public static extern IntPtr bind_parameter_name(IntPtr hStm, int n);

        /// <summary>
        /// length is a byte count, and freetype is a destructor marker as described by the
        /// Parameter enum.
        /// </summary>
        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_blob")]
        public static extern int bind_blob(IntPtr hStm, int n, byte[] blob, int length, IntPtr freetype);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_double")]
        public static extern int bind_double(IntPtr hStm, int n, double value);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_int")]
        public static extern int bind_int(IntPtr hStm, int n, int value);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_int64")]
        public static extern int bind_int64(IntPtr hStm, int n, long value);

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_null")]
        public static extern int bind_null(IntPtr hStm, int n);

        /// <summary>
        /// Same length and freetype rules as bind_blob; the bytes are taken as text.
        /// </summary>
        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_bind_text")]
        public static extern int bind_text(IntPtr hStm, int n, byte[] value, int length, IntPtr freetype);

        //Misc calls

        [DllImport("sqlite3.dll", EntryPoint = "sqlite3_changes")]
        public static extern int sqlite3_changes(IntPtr i);

        [DllImport("sqlite3", EntryPoint = "sqlite3_free")]
        public static extern IntPtr sqlite3_free(IntPtr error);


        [DllImport("Sqlite3.Dll", EntryPoint = "sqlite3_reset")]
        public static extern int sqlite3reset(IntPtr statementhandle);

        [DllImport("kernel32.dll", EntryPoint="GetLongPathName")]
        public static extern int GetLongPathName(
            [MarshalAs(UnmanagedType.LPTStr)] string path,
            [MarshalAs(UnmanagedType.LPTStr)] System.Text.StringBuilder longPath,
            int longPathLength);

        [DllImport("kernel32", EntryPoint = "HeapAlloc")]
        public static extern IntPtr HeapAlloc(IntPtr heap, System.UInt32 flags, System.UInt32 bytes);

        [DllImport("kernel32", EntryPoint = "HeapFree")]
        public static extern bool HeapFree(IntPtr heap, System.UInt32 flags, IntPtr block);

        [DllImport("kernel32", EntryPoint = "GetProcessHeap")]
        public static extern IntPtr GetProcessHeap();

        [DllImport("kernel32", EntryPoint = "lstrlen")]
        public static extern int lstrlen(IntPtr str);

        /// <summary>
        /// Runs each statement in query in turn. error receives a message that SQLite allocates and
        /// sqlite3_free releases.
        /// </summary>
        [DllImport("sqlite3", EntryPoint = "sqlite3_exec")]
        public static extern int sqlite3_exec(IntPtr database, IntPtr query, IntPtr callback, IntPtr arguments, out IntPtr error);

        /// <summary>
        /// Returns a pointer to the connection's latest error message, valid only until the next
        /// call on that connection, so PointerToString copies it at once.
        /// </summary>
        [DllImport("sqlite3", EntryPoint = "sqlite3_errmsg")]
        public static extern IntPtr sqlite3_errmsg(IntPtr database);

        [DllImport("sqlite3", EntryPoint = "sqlite3_prepare_v2")]
        public static extern int sqlite3_prepare_v2(IntPtr database, IntPtr query, int length, out IntPtr statement, out IntPtr tail);

        [DllImport("sqlite3", EntryPoint = "sqlite3_column_name")]
        private static extern IntPtr sqlite3_column_name(IntPtr statement, int columnNumber);

        [DllImport("sqlite3", EntryPoint = "sqlite3_column_table_name")]
        private static extern IntPtr sqlite3_column_table_name(IntPtr statement, int columnNumber);

        [DllImport("kernel32.dll", EntryPoint="WritePrivateProfileString")]
        public static extern int WritePrivateProfileString(string ApplicationName,string KeyName,string StrValue,string FileName);
    }

    class Util
    {
        /// <summary>
        /// Null gives IntPtr.Zero. Otherwise the UTF-8 bytes are copied into a heap block one byte
        /// longer, with a zero terminator written at the end: "abc" takes 4 bytes and an empty
        /// string takes 1. The caller owns the block and frees it with HeapFree on the process
        /// heap.
        /// </summary>
        public static IntPtr StringToPointer(string stringToConvert)
        {
            if (stringToConvert == null)
            {
                return IntPtr.Zero;
            }
            byte[] convertedBytes = System.Text.Encoding.UTF8.GetBytes(stringToConvert);
            int arraySize = convertedBytes.Length + 1;
            IntPtr outputPtr = IntPtr.Zero;
            outputPtr = SqliteDefinitions.HeapAlloc(SqliteDefinitions.GetProcessHeap(), 0, (uint)arraySize);
            Marshal.Copy(convertedBytes, 0, outputPtr, convertedBytes.Length);
            Marshal.WriteByte(outputPtr, convertedBytes.Length, 0);
            return outputPtr;
        }

        private static int GetPointerLength(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return 0;
            }
            return SqliteDefinitions.lstrlen(ptr);
        }

        /// <summary>
        /// Copies the bytes before the first zero, as counted by lstrlen, and decodes them as
        /// UTF-8. A zero pointer gives null rather than an empty string, which is why callers test
        /// the message for null before searching it.
        /// </summary>
        public static string PointerToString(IntPtr pointerToConvert)
        {
            if (pointerToConvert == IntPtr.Zero)
            {
                return null;
            }
            System.Text.Encoding e = System.Text.Encoding.UTF8;
            int len = GetPointerLength(pointerToConvert);
            byte[] buffer = new byte[len];
            Marshal.Copy(pointerToConvert, buffer, 0, len);
            return e.GetString(buffer, 0, len);
        }
    }
}
