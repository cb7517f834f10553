/*
 * Holds the folder and file names of the main and kihon databases and joins each pair into a full
 * path.
 */
namespace FeeKiriToDotNetConvert.Ini
{
    /// <summary>
    /// iniファイル読み込みクラス。
    /// フィールドとして確保しておいて不必要に読み込まなくする
    /// </summary>
    public class ClsIniSettings
    {
        public string xmlDBName { get; set; } // 科目保管庫
        public string xmlDBPath { get; set; } // 科目保管庫
        public string xmlKihonDBName { get; set; } // 基本情報
        public string xmlKihonDBPath { get; set; } // 基本情報

        public bool flg = false;

        public string GetDataSource()
        {
            // Joins with a backslash, so a path "C:\db" and a name "a.sqlite" give
            // "C:\db\a.sqlite".
            return xmlDBPath + @"\" + xmlDBName;
        }

        public string GetKihonDataSource()
        {
            return xmlKihonDBPath + @"\" + xmlKihonDBName;
        }
    }
}
