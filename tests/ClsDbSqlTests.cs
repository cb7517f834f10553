/*
 * Shows that ClsDbSql.Close drops an update that was never committed. It also shows that Close
 * still works after a failed Open, as a finally block would need.
 */
using System.Data.SQLite;
using FeeKiriToDotNetConvert.Lib;
using Xunit;

namespace FeeKiriToDotNetConvert.Tests
{
    public class ClsDbSqlTests
    {
        [Fact]
        public void CloseRollsBackWhatWasNotCommitted()
        {
            TestDb testDb = new TestDb();
            testDb.Run("kamoku.db", "CREATE TABLE Sotugyo (Katei TEXT)");
            testDb.Run("kamoku.db", "INSERT INTO Sotugyo VALUES (@p0)", "old");

            // The constructor SQL is never used, because UPDATE_Tran sets the command text itself.
            ClsDbSql db = new ClsDbSql("");
            db.pConn = new SQLiteConnection("Data Source=" + testDb.FilePath("kamoku.db"));
            db.Open();
            db.CreateCommand();
            db.Begin();
            Assert.Equal(1, db.UPDATE_Tran("UPDATE Sotugyo SET Katei = " + ClsDbSql.SqlEscape("new")));
            db.Close();
            Assert.Equal("old", testDb.Scalar("kamoku.db", "SELECT Katei FROM Sotugyo"));

            // Close runs in finally after an Open that failed.
            ClsDbSql failed = new ClsDbSql("");
            // The folder does not exist, so SQLite cannot create the file and Open throws.
            failed.pConn = new SQLiteConnection("Data Source=" + testDb.FilePath("missing/kamoku.db"));
            Assert.ThrowsAny<SQLiteException>(() => failed.Open());
            failed.Close();
        }
    }
}
