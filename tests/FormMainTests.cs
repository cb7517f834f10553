/*
 * Drives FormMain end to end against SQLite files in a temp folder. Each test writes Settings.xml
 * beside the assembly and shows the form so Load runs, then clicks the only button and checks the
 * grid cells and database contents. The Settings.xml file and XDG_DESKTOP_DIR are shared
 * process-wide, which is why TestDb turns off parallel test runs.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FeeKiriToDotNetConvert.Ini;
using Xunit;

namespace FeeKiriToDotNetConvert.Tests
{
    public class FormMainTests
    {
        private readonly TestDb _db = new TestDb();

        /// <summary>
        /// Points the Settings.xml beside the program at this test's two SQLite files and opens FormMain.
        /// </summary>
        private FormMain OpenForm()
        {
            string exeDir = Path.GetDirectoryName(typeof(FormMain).Assembly.Location);
            // Overwrites any earlier test's file; both databases live in this test's folder.
            File.WriteAllText(Path.Combine(exeDir, "Settings.xml"),
                "<ClsIniSettings><xmlDBName>kamoku.db</xmlDBName><xmlDBPath>" + _db.Dir + "</xmlDBPath>" +
                "<xmlKihonDBName>kihon.db</xmlKihonDBName><xmlKihonDBPath>" + _db.Dir + "</xmlKihonDBPath></ClsIniSettings>");
            FormMain form = new FormMain();
            // Show raises Load, which reads the settings and binds the list.
            form.Show();
            return form;
        }

        private static DataGridViewEx Grid(FormMain form)
        {
            return form.Controls.OfType<DataGridViewEx>().Single();
        }

        private static void Run(FormMain form)
        {
            form.Controls.OfType<Button>().Single().PerformClick();
        }

        private void MakeDbs(string course)
        {
            _db.Run("kihon.db", "CREATE TABLE kihon (course TEXT)");
            // Two rows, so the run shows it takes the value from the first row only.
            _db.Run("kihon.db", "INSERT INTO kihon VALUES (@p0), (@p1)", course, "second row is not read");
            _db.Run("kamoku.db", "CREATE TABLE Sotugyo (id INTEGER, Katei TEXT)");
            // One text value, one empty string and one NULL, to show that every row is updated.
            _db.Run("kamoku.db", "INSERT INTO Sotugyo VALUES (1, @p0), (2, @p1), (3, NULL)", "old", "");
        }

        [Fact]
        public void StartReadsSettingsAndListsTheTable()
        {
            using (FormMain form = OpenForm())
            {
                // The stored paths join folder and file with a backslash on every platform.
                Assert.Equal(_db.Dir + @"\kamoku.db", ClsStaticDB.StaticDB);
                Assert.Equal(_db.Dir + @"\kihon.db", ClsStaticDB.StaticKihonDB);

                DataGridViewRow row = Grid(form).Rows.Cast<DataGridViewRow>().Single();
                Assert.Equal(true, row.Cells["選択"].Value);
                Assert.Equal("卒業生台帳", row.Cells["対象データ"].Value);
                Assert.Equal("Sotugyo", row.Cells["テーブル名"].Value);
            }
        }

        [Fact]
        public void RunSetsTheCourseOnEverySotugyoRow()
        {
            // The apostrophe checks that the value is quoted correctly in the UPDATE.
            MakeDbs("普通'科");
            using (FormMain form = OpenForm())
            {
                DataGridViewRow row = Grid(form).Rows[0];

                Run(form);
                Assert.Equal("普通'科|普通'科|普通'科", _db.Scalar("kamoku.db", "SELECT group_concat(Katei, '|') FROM Sotugyo"));
                // The count is written as updated/total rows.
                Assert.Equal("3/3", row.Cells["処理件数/全体件数"].Value);
                Assert.Equal("成功", row.Cells["結果"].Value);

                // An empty table still counts as success, with 0/0.
                _db.Run("kamoku.db", "DELETE FROM Sotugyo");
                Run(form);
                Assert.Equal("0/0", row.Cells["処理件数/全体件数"].Value);
                Assert.Equal("成功", row.Cells["結果"].Value);
            }
        }

        [Fact]
        public void MissingKihonTableFailsTheRowWithOneMessageAndNoUpdate()
        {
            MakeDbs("普通科");
            _db.Run("kihon.db", "DROP TABLE kihon");
            // The log goes to the desktop, redirected here to the test folder.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", _db.Dir);
            using (FormMain form = OpenForm())
            using (Timer closer = new Timer { Interval = 100 })
            {
                // Closes each error box as it appears, so the run goes on without waiting for a user.
                int boxes = 0;
                closer.Tick += (s, e) =>
                {
                    // Error boxes are found among open forms by their caption.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "エラー").ToList())
                    {
                        boxes++;
                        box.Close();
                    }
                };
                closer.Start();
                Run(form);

                Assert.Equal(1, boxes);
                Assert.Equal("失敗", Grid(form).Rows[0].Cells["結果"].Value);
                // ifnull makes the NULL row visible; "old||" means nothing was changed.
                Assert.Equal("old||", _db.Scalar("kamoku.db", "SELECT group_concat(ifnull(Katei, ''), '|') FROM Sotugyo"));
                string log = File.ReadAllText(_db.FilePath("授業料コンバートエラーLog" + DateTime.Now.ToString("dd") + ".log"),
                    System.Text.Encoding.GetEncoding("Shift-JIS"));
                Assert.Contains("no such table: kihon", log);
            }
        }

        [Fact]
        public void EnterTakesTheUncheckedRowOutOfTheRun()
        {
            MakeDbs("普通科");
            using (FormMain form = OpenForm())
            {
                DataGridViewEx grid = Grid(form);
                grid.CurrentCell = grid.Rows[0].Cells["選択"];
                // The next two lines uncheck the cell as an edit that is not yet committed to the
                // DataTable.
                grid.BeginEdit(false);
                ((IDataGridViewEditingCell)grid.CurrentCell).EditingCellFormattedValue = false;
                grid.NotifyCurrentCellDirty(true);
                object takenOnEnter = null;
                grid.CheckedChanged += (s, e) => takenOnEnter = ((DataTable)grid.DataSource).Rows[0]["選択"];
                // Invokes the grid's protected key handling to simulate pressing Enter.
                typeof(DataGridView).GetMethod("ProcessDataGridViewKey", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(grid, new object[] { new KeyEventArgs(Keys.Enter) });

                Assert.Equal(false, takenOnEnter);
                // Enter also moves the current cell to column 1.
                Assert.Equal(1, grid.CurrentCell.ColumnIndex);
                Run(form);
                Assert.Equal("old||", _db.Scalar("kamoku.db", "SELECT group_concat(ifnull(Katei, ''), '|') FROM Sotugyo"));
                // The skipped row's result stays empty.
                Assert.Equal("", grid.Rows[0].Cells["結果"].Value);
            }
        }
    }
}
