/*
 * Result carries a success flag and a message, fixed at construction. DBResult adds a Data object:
 * a DataTable from queries, or a result code from non-queries. It also adds an UpdateCount that
 * stays 0 unless the four-argument constructor or its setter sets it.
 */
namespace SqliteWrapper
{
    public class Result
    {
        private bool isSuccess;
        public bool IsSuccess
        {
            get { return isSuccess; }
        }

        private string strMessage;
        public string Message
        {
            get { return strMessage; }
        }

        public Result(bool issuccess, string message)
        {
            this.isSuccess = issuccess;
            this.strMessage = message;
        }

    }

    public class DBResult : Result
    {
        private object objData;

        public DBResult(bool issuccess, string message, object data)
            : base(issuccess, message)
        {
            this.objData = data;
        }

        public DBResult(bool issuccess, string message, object data, long updateCount)
            : base(issuccess, message)
        {
            this.objData = data;
            this.UpdateCount = updateCount;
        }

        public object Data
        {
            get { return objData; }
        }

        public long UpdateCount
        {
            get;
            set;
        }
    }
}
