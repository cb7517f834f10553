/*
 * Carries one table conversion's outcome: row counts, a success or failure label, and text for
 * display and logging; a new instance starts as a success with zero counts.
 */
using System;

namespace FeeKiriToDotNetConvert.Cls
{
    /// <summary>
    /// 科目保管庫DBに存在する。
    /// どのテーブルに対しても同じ処理で動くメソッドの値オブジェクト
    /// </summary>
    public class ClsKekka
    {
        /// <summary>処理対象数</summary>
        public int TaisyoCnt { get; set; }
        /// <summary>処理結果数</summary>
        public int KekkaCnt { get; set; }
        /// <summary>処理結果 成功/失敗</summary>
        public string StrKekka { get; set; }
        /// <summary>処理スルー数</summary>
        public int ThroughCnt { get; set; }
        /// <summary>処理を加えたテーブルのindex</summary>
        public int Index { get; set; }

        /// <summary>
        /// AbstractPatch fills this as KekkaCnt + "/" + TaisyoCnt, so 120 updated rows out of 120
        /// give "120/120".
        /// </summary>
        public string Total { get; set; }

        /// <summary>
        /// Holds the exception text and stack trace after a failed step and stays empty otherwise.
        /// </summary>
        public string LogMsg { get; set; }



        public ClsKekka()
        {
            TaisyoCnt = 0;
            KekkaCnt = 0;
            StrKekka = "成功";
            Total = "";
            LogMsg = "";
            ThroughCnt = 0;
        }
    }
}
