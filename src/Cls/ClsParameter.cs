using System;

namespace FeeKiriToDotNetConvert.Cls
{
    /// <summary>
    /// パラメータクラス
    /// </summary>
    public class ClsParameter
    {
        /// <summary>チェックがついているならtrue</summary>
        public Boolean DoConvert { get;set;}
        /// <summary>選択したCSVファイルのパスとファイル名</summary>
        public string CsvPathAndFileName { get; set; }
        /// <summary>親のフォーム</summary>
        public FormMain ParentForm { get; set; }
        /// <summary>テーブル名　sqlに使う</summary>
        public string TableName { get; set; }
        /// <summary>データグリッドビューのindex</summary>
        public int Index { get; set; }
        /// <summary>テーブルの別名　ボタン等に使う</summary>
        public string TableNameAlias { get; set; }
    }
}
