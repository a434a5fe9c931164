/*
 * Exercises CommonDB's data access class, its SQLite helper and its log writer on private copies
 * of the configuration and log databases. The constructor runs Init, saves the two database paths
 * held in the static CommonParameters, copies both files into a new temporary folder and points
 * CommonParameters at the copies. Every write in a test therefore lands in a copy, and Dispose
 * puts the saved paths back. Each test reads its writes back with a fresh query, so the assertions
 * check what was stored and not the in-memory tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using CommonDB;
using Xunit;
using static SDD_AAPN.Tests.TestEnv;

namespace SDD_AAPN.Tests
{
    /// <summary>CommonDB on copies of the databases beside the tests.</summary>
    public class CommonDbTests : IDisposable
    {
        /// <summary>
        /// copy is a random folder under the system temp path. xUnit builds a new class instance
        /// for each test, so no two tests share copied files.
        /// </summary>
        readonly string configPath, logPath, copy = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public CommonDbTests()
        {
            // Init runs before the paths are read, so the originals saved below are whatever it
            // leaves in CommonParameters.
            Init();
            configPath = CommonParameters.dbTypePath;
            logPath = CommonParameters.dbLogTypePath;
            Directory.CreateDirectory(copy);
            File.Copy(configPath, Path.Combine(copy, "config.db"));
            File.Copy(logPath, Path.Combine(copy, "log.db"));
            // From here on, any CommonDB code that reads these static paths opens the copies.
            CommonParameters.dbTypePath = Path.Combine(copy, "config.db");
            CommonParameters.dbLogTypePath = Path.Combine(copy, "log.db");
        }

        public void Dispose()
        {
            // Restoring the static paths keeps later tests from opening this instance's copies.
            CommonParameters.dbTypePath = configPath;
            CommonParameters.dbLogTypePath = logPath;
        }

        [Fact]
        public void DaoQueriesUpdatesAndDeletes()
        {
            var dao = new CommonDBDao();
            DataTable models = dao.GetDataTable("select * from LEDModel where LEDDriver='SDD-100W Series'");
            // Exactly two models belong to this driver series, compared in the order the query
            // returns them.
            Assert.Equal(new[] { "SDD-100W210", "SDD-100W175" }, models.Rows.Cast<DataRow>().Select(r => r["LEDModel"].ToString()));
            // A query on a missing table surfaces as an exception, not as an empty table.
            Assert.ThrowsAny<Exception>(() => dao.GetDataTable("select * from NoSuchTable"));

            // Row 1 is the second model, SDD-100W175. The update below has to write this change
            // and the added row together, which takes the series count from 2 to 3.
            models.Rows[1]["LEDModelValue"] = "170";
            DataRow added = models.NewRow();
            added["LEDDriver"] = "SDD-100W Series";
            added["LEDModel"] = "SDD-100W140";
            added["LEDModelValue"] = "140";
            added["IsEnable"] = "1";
            models.Rows.Add(added);
            Assert.True(dao.fnUpdateDataTable(models, "select * from LEDModel"));
            Assert.Equal("170", dao.GetDataTable("select * from LEDModel where LEDModel='SDD-100W175'").Rows[0]["LEDModelValue"]);
            Assert.Equal(3, dao.GetDataTable("select * from LEDModel where LEDDriver='SDD-100W Series'").Rows.Count);
            // An update through a bad select returns false instead of throwing, unlike
            // GetDataTable and fnDeleteData.
            Assert.False(dao.fnUpdateDataTable(models, "select * from NoSuchTable"));

            // Deleting the added model brings the series back to its two original rows.
            Assert.True(dao.fnDeleteData("delete from LEDModel where LEDModel='SDD-100W140'"));
            Assert.Equal(2, dao.GetDataTable("select * from LEDModel where LEDDriver='SDD-100W Series'").Rows.Count);
            Assert.ThrowsAny<Exception>(() => dao.fnDeleteData("delete from NoSuchTable"));
        }

        [Fact]
        public void HelperCreatesInsertsFindsAndDescribes()
        {
            string path = Path.Combine(copy, "new.db");
            SQLiteDBHelper.CreateDB(path);
            var helper = new SQLiteDBHelper(path);
            // Table creation changes no rows, so ExecuteNonQuery reports 0.
            Assert.Equal(0, helper.ExecuteNonQuery("create table T (ID integer primary key, Name text)", null));
            Assert.Equal(0, helper.ExecuteNonQuery("create table U (Code text)", null));

            var table = new DataTable("T");
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("Name");
            table.Rows.Add(1, "one");
            table.Rows.Add(2, "two");
            Assert.True(helper.Insert(table, "T"));
            // Inserting a table with no rows still counts as success.
            Assert.True(helper.Insert(new DataTable(), "T"));

            var set = new DataSet();
            set.Tables.Add(new DataTable("T2"));
            set.Tables[0].Columns.Add("ID", typeof(int));
            set.Tables[0].Columns.Add("Name");
            set.Tables[0].Rows.Add(3, "three");
            set.Tables.Add(new DataTable("U"));
            set.Tables[1].Columns.Add("Code");
            set.Tables[1].Rows.Add("A1");
            // The dictionary maps DataSet table names to database tables, so T2's row goes into T.
            // T then holds IDs 1, 2 and 3, and U holds A1.
            Assert.True(helper.Insert(set, new Dictionary<string, string> { { "T2", "T" }, { "U", "U" } }));
            Assert.False(helper.Insert(new DataSet(), new Dictionary<string, string>()));
            // Inserting IDs 1 and 2 a second time breaks T's primary key. Assert.Throws needs the
            // exact type, so the helper raises a plain Exception.
            Assert.Throws<Exception>(() => helper.Insert(table, "T"));

            // SQLite returns count(*) as a 64-bit integer, hence 3L.
            Assert.Equal(3L, helper.ExecuteScalar("select count(*) from T", null));
            Assert.True(helper.Exists("select Name from T where ID=@id", new SQLiteParameter("@id", 3)));
            Assert.False(helper.Exists("select Name from T where ID=@id", new SQLiteParameter("@id", 9)));
            Assert.Throws<Exception>(() => helper.Exists("select * from Missing"));
            // The names are sorted before comparing, so the order GetSchema uses does not matter.
            Assert.Equal(new[] { "sqlite_sequence", "T", "U" }, helper.GetSchema().Rows.Cast<DataRow>().Select(r => r["TABLE_NAME"].ToString()).OrderBy(n => n));

            // The overload without a parameter argument works on the connection ConnectDB opens.
            // It updates one row while that connection is open. After CloseDB it returns 0, and
            // the row keeps 'uno'.
            Assert.True(helper.ConnectDB());
            Assert.Equal(1, helper.ExecuteNonQuery("update T set Name='uno' where ID=1"));
            helper.CloseDB();
            Assert.Equal(0, helper.ExecuteNonQuery("update T set Name='x' where ID=1"));
            Assert.Equal("uno", helper.ExecuteScalar("select Name from T where ID=1"));
        }

        [Fact]
        public void SaveLogWritesARowToTheLogDatabase()
        {
            var log = new ClassSaveLog();
            Assert.True(log.FnSaveLog("insert into Log (LogTime, LogText) values ('2026-12-13 10:00', 'programmed')"));
            // An update that matches no row reports false, and so does a statement on a missing
            // table.
            Assert.False(log.FnSaveLog("update Log set LogText='x' where ID=-1"));
            Assert.False(log.FnSaveLog("insert into Missing values (1)"));
            // The log copy is opened with the configured password so the one stored log text can
            // be read back.
            var helper = new SQLiteDBHelper(CommonParameters.dbLogTypePath, CommonParameters.dbTypePassword);
            Assert.Equal("programmed", helper.ExecuteScalar("select LogText from Log", null));
        }
    }
}
