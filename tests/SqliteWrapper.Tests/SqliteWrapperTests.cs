// Tests of 002 SqliteWrapper: each job through DBInterface on a database file in a fresh folder.
using System;
using System.Data;
using System.IO;
using SqliteWrapper;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder and DBInterface,
    /// and Dispose closes the database afterwards.
    /// </summary>
    public class SqliteWrapperTests : IDisposable
    {
        readonly string dir = TestPaths.NewFolder("sqlite");
        readonly DBInterface db = new DBInterface();

        public void Dispose() { db.CloseDatabase(); }

        DBInterface Open()
        {
            // Opening a path that does not exist yet creates t.db.
            Result r = db.OpenDataBase(Path.Combine(dir, "t.db"));
            Assert.True(r.IsSuccess, r.Message);
            return db;
        }

        [Fact]
        public void OpenAndCloseCreatesTheFile()
        {
            Open();
            // DBPointer is nonzero while the database is open and zero after closing.
            Assert.NotEqual(IntPtr.Zero, db.DBPointer);
            Assert.True(db.CloseDatabase().IsSuccess);
            Assert.Equal(IntPtr.Zero, db.DBPointer);
            Assert.True(File.Exists(Path.Combine(dir, "t.db")));
        }

        [Fact]
        public void DmlRunsSeveralStatementsAndReportsErrors()
        {
            Open();
            // One call runs several statements separated by semicolons.
            Assert.True(db.ExecuteDML("CREATE TABLE a(x INTEGER); INSERT INTO a VALUES (1); INSERT INTO a VALUES (2);").IsSuccess);
            Result bad = db.ExecuteDML("INSERT INTO missing VALUES (1)");
            Assert.False(bad.IsSuccess);
            // The message carries SQLite's own error text.
            Assert.Contains("no such table", bad.Message);
        }

        [Fact]
        public void QueryFillsATableOfStringsWithNullAsEmpty()
        {
            Open();
            db.ExecuteDML("CREATE TABLE a(x INTEGER, y TEXT); INSERT INTO a VALUES (1, 'one'); INSERT INTO a VALUES (2, NULL);");
            DBResult r = db.ExecuteQuery("SELECT x, y FROM a ORDER BY x");
            Assert.True(r.IsSuccess, r.Message);
            DataTable t = (DataTable)r.Data;
            Assert.Equal(2, t.Rows.Count);
            Assert.Equal("one", t.Rows[0][1]);
            // Every value comes back as a string, with NULL as an empty string.
            Assert.Equal("", t.Rows[1][1]);
            Assert.Equal(2, db.GetColumnCount("SELECT x, y FROM a"));
        }

        [Fact]
        public void PreparedCommandBindsEachTypeAndIsReusable()
        {
            Open();
            db.ExecuteDML("CREATE TABLE a(i INTEGER, s TEXT, d REAL, n TEXT, l INTEGER)");
            // false gives a DBCommand and true a DBQuery; parameter indexes start at 1.
            DBCommand cmd = (DBCommand)db.GetDBStatement("INSERT INTO a VALUES (?, ?, ?, ?, ?)", false);
            Assert.True(cmd.BindParameter(1, 7, typeof(int)).IsSuccess);
            Assert.True(cmd.BindParameter(2, "héllo", typeof(string)).IsSuccess);
            Assert.True(cmd.BindParameter(3, 1.5, typeof(double)).IsSuccess);
            // With no value, BindParameter binds NULL.
            Assert.True(cmd.BindParameter(4).IsSuccess);
            // A value beyond the int range checks that long is bound whole.
            Assert.True(cmd.BindParameter(5, 5000000000L, typeof(long)).IsSuccess);
            Assert.Equal(1, db.ExecuteNonQuery(cmd).UpdateCount);
            // Only parameter 1 is rebound before the second run; the last query shows that row's s
            // comes back empty.
            cmd.BindParameter(1, 8, typeof(int));
            Assert.Equal(1, db.ExecuteNonQuery(cmd).UpdateCount);
            Assert.True(cmd.Finalize().IsSuccess);

            DBQuery q = (DBQuery)db.GetDBStatement("SELECT i, s, d, n IS NULL, l FROM a WHERE i = ?", true);
            q.BindParameter(1, 7, typeof(int));
            DataTable t = (DataTable)db.ExecuteQuery(q).Data;
            // n IS NULL gives "1", the double reads "1.5" and the long keeps all its digits.
            Assert.Equal(new object[] { "7", "héllo", "1.5", "1", "5000000000" }, t.Rows[0].ItemArray);
            Assert.Equal("", ((DataTable)db.ExecuteQuery("SELECT s FROM a WHERE i = 8").Data).Rows[0][0]);
        }

        [Fact]
        public void UnopenablePathRaisesTheEvent()
        {
            bool raised = false;
            db.OnUnableToOpenDBErrorEvent += () => raised = true;
            // The folders on this path do not exist, so opening fails and raises the event.
            Result r = db.OpenDataBase(Path.Combine(dir, "no", "such", "dir", "t.db"));
            Assert.False(r.IsSuccess);
            Assert.True(raised);
        }
    }
}
