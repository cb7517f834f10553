/*
 * Builds the DataTable that lists convertible tables for a grid. Its columns are a selection flag,
 * a display name, the table name used in SQL, a progress text, a row index and a result.
 */
using System;
using System.Data;
using FeeKiriToDotNetConvert.Lib;

namespace FeeKiriToDotNetConvert.Cls
{
    /// <summary>
    /// 科目保管庫DBの各テーブルを表すクラス
    /// </summary>
    public class ClsTable
    {
        /// <summary>
        /// listを作成するメソッド
        /// </summary>
        public DataTable CreateList()
        {
            DataTable retDt = new DataTable();

            //DataGridViewの列
            retDt.Columns.Add("選択", typeof(Boolean));
            retDt.Columns.Add("対象データ", typeof(String));
            retDt.Columns.Add("テーブル名",typeof(String));
            retDt.Columns.Add("処理件数/全体件数", typeof(String));
            retDt.Columns.Add("index", typeof(Int32));
            retDt.Columns.Add("結果", typeof(String));

            int index = 0;
            //DataGridViewの行
            retDt.Rows.Add(true, "卒業生台帳", "Sotugyo", "", index, "");

            

            return retDt;
        }

    }
}
