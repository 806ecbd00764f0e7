// Example host for the SqliteWrapper library: creates a table, inserts two rows through DBCommand and prints the query result.
using System;
using System.Data;
using SqliteWrapper;

namespace SqliteExample
{
    class Program
    {
        static int Main(string[] args)
        {
            // With no argument, the database file is example.db in the working directory.
            string path = args.Length > 0 ? args[0] : "example.db";
            DBInterface db = new DBInterface();
            Result open = db.OpenDataBase(path);
            if (!open.IsSuccess)
            {
                Console.WriteLine(open.Message);
                return 1;
            }
            // Dropping the table first means each run prints just the two rows inserted below, not
            // rows left from earlier runs.
            db.ExecuteDML("DROP TABLE IF EXISTS files; CREATE TABLE files (id INTEGER, name TEXT, size REAL);");
            // One prepared statement serves both inserts: positions 1 to 3 are rebound before each
            // ExecuteNonQuery.
            DBCommand insert = (DBCommand)db.GetDBStatement("INSERT INTO files VALUES (?, ?, ?)", false);
            insert.BindParameter(1, 1, typeof(int));
            insert.BindParameter(2, "report.docx", typeof(string));
            insert.BindParameter(3, 12.5, typeof(double));
            db.ExecuteNonQuery(insert);
            insert.BindParameter(1, 2, typeof(int));
            insert.BindParameter(2, "photo.jpg", typeof(string));
            insert.BindParameter(3, 2048.0, typeof(double));
            db.ExecuteNonQuery(insert);
            // The statement is finalized after its last use and before CloseDatabase.
            insert.Finalize();
            DBResult rows = db.ExecuteQuery("SELECT id, name, size FROM files ORDER BY id");
            foreach (DataRow row in ((DataTable)rows.Data).Rows)
            {
                // Each row prints its values joined by '|', such as 1|report.docx|12.5 in a
                // culture with '.' decimals.
                Console.WriteLine(string.Join("|", row.ItemArray));
            }
            db.CloseDatabase();
            return 0;
        }
    }
}
