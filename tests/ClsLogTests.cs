/*
 * Redirects the desktop folder to a temp folder and writes two log entries, one with an exception.
 * It checks that both entries land in one file named by today's day of month, written in
 * Shift-JIS, and that tomorrow's file is deleted.
 */
using System;
using System.IO;
using System.Text;
using FeeKiriToDotNetConvert.Cls;
using Xunit;

namespace FeeKiriToDotNetConvert.Tests
{
    public class ClsLogTests
    {
        [Fact]
        public void DayFileKeepsEveryMessageAndTomorrowsFileIsDeleted()
        {
            // Mono takes the desktop folder from XDG_DESKTOP_DIR.
            string desktop = new TestDb().Dir;
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            // Names carry only the day of month, so a file for tomorrow's day is one left from an
            // earlier month.
            string tomorrow = Path.Combine(desktop, "授業料コンバートエラーLog" + DateTime.Now.AddDays(1).ToString("dd") + ".log");
            File.WriteAllText(tomorrow, "old");

            ClsLog.WriteTraceLog("卒業生台帳 first");
            string logFile = ClsLog.WriteTraceLog("second", new InvalidOperationException("boom"));

            // Separators are normalised because the log path is built with backslashes.
            Assert.Equal(Path.Combine(desktop, "授業料コンバートエラーLog" + DateTime.Now.ToString("dd") + ".log"),
                logFile.Replace('\\', '/'));
            string text = File.ReadAllText(logFile, Encoding.GetEncoding("Shift-JIS"));
            Assert.Contains("\t卒業生台帳 first", text);
            Assert.Contains("\tsecond", text);
            Assert.Contains("boom", text);
            Assert.False(File.Exists(tomorrow));
        }
    }
}
