/*
 * Appends timestamped messages, with optional exception details, to a Shift-JIS log file on the
 * user's desktop whose name ends in the day of the month, so the files cycle by day number. Before
 * each write, the file for tomorrow's day number is cleared of its read-only flag and deleted, so
 * that when the date rolls over, messages start in a fresh file. Errors in either step are shown
 * in a message box and are not rethrown, so logging never stops the caller.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace FeeKiriToDotNetConvert.Cls
{
    public class ClsLog
    {
        /// <summary>
        /// Rebuilt from the current date on every call, so it only holds the path of the most
        /// recent write.
        /// </summary>
        private static string _logFile = "";


        /// <summary>
        /// Returns the path computed for today even when the write itself failed.
        /// </summary>
        public static string WriteTraceLog(string msg, Exception ex = null)
        {

            DateTime _now = DateTime.Now;

            string desktop = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            //dd:日 MM:月 yyyy:年
            _logFile = desktop + @"\授業料コンバートエラーLog" + _now.ToString("dd") + ".log";

            try
            {
                // On the 14th this targets the file ending in 15, and on the last day of a month
                // AddDays rolls over to the file ending in 01.
                string fname_DelTgt = desktop + @"\授業料コンバートエラーLog" + _now.AddDays(1).ToString("dd") + ".log";
                if (File.Exists(fname_DelTgt))
                {
                    //読み込み専用属性を外す処理。
                    FileInfo fi_DelTgt = new FileInfo(fname_DelTgt);
                    if ((fi_DelTgt.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        // FileInfo.Delete refuses a read-only file, so the flag is cleared first.
                        fi_DelTgt.IsReadOnly = false;
                    }

                    fi_DelTgt.Delete();
                }

            }
            catch (Exception ex2)
            {
                MessageBox.Show("過去のログを削除中にエラーが発生しました。\n" + ex2.Message, "ログ書き込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failed deletion does not stop today's message from being written below.
            }


            // Each entry starts with the timestamp, a tab and the message on one line, and any
            // exception text follows on later lines.
            string writeMsg = _now.ToString("yyyy/MM/dd HH:mm:ss") + "\t" + msg;

            //例外がnullでないかどうか
            if (ex != null)
            {
                writeMsg = writeMsg + Environment.NewLine + ex.ToString() + Environment.NewLine + ex.StackTrace;
            }

            StreamWriter sw = null;

            try
            {
                // true appends, so every message of a day stays in that day's file.
                sw = new StreamWriter(_logFile, true, System.Text.Encoding.GetEncoding("Shift-JIS"));
                sw.WriteLine(writeMsg);
            }
            catch (Exception ex2)
            {
                MessageBox.Show("ログ書き込み中にエラーが発生しました。\n" + ex2.Message, "ログ書き込みエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }


            return _logFile;
        }
    }
}
