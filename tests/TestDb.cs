/*
 * Test helper that gives each instance its own new temp folder for SQLite files. Run executes one
 * statement and binds extra values to @p0, @p1 and so on by position. Scalar returns the first
 * column of the first row as a string. The assembly attribute turns off parallel test runs because
 * tests share Settings.xml and environment variables.
 */
using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FeeKiriToDotNetConvert.Tests
{
    /// <summary>
    /// Makes SQLite files in a new temporary folder; values are inserted as parameters.
    /// </summary>
    public class TestDb
    {
        /// <summary>
        /// A random name gives each instance a separate folder.
        /// </summary>
        public string Dir { get; } = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public TestDb()
        {
            Directory.CreateDirectory(Dir);
        }

        public string FilePath(string name)
        {
            return Path.Combine(Dir, name);
        }

        public void Run(string name, string sql, params object[] values)
        {
            // SQLite creates the file on first open if it does not exist.
            using (SQLiteConnection con = new SQLiteConnection("Data Source=" + FilePath(name)))
            {
                con.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, con))
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Values are bound by position: the first is @p0, the second @p1.
                        cmd.Parameters.AddWithValue("@p" + i, values[i]);
                    }
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public string Scalar(string name, string sql)
        {
            using (SQLiteConnection con = new SQLiteConnection("Data Source=" + FilePath(name)))
            {
                con.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, con))
                {
                    // A null or DBNull result becomes an empty string.
                    return System.Convert.ToString(cmd.ExecuteScalar());
                }
            }
        }
    }
}
