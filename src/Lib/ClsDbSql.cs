/*
 * Wraps one SQLiteConnection that the caller assigns to pConn. The expected order is Open, then
 * CreateCommand, then optionally Begin and UPDATE_Tran calls, then Commit, and finally Close. read
 * and UPDATE_Tran share the single command made by CreateCommand, and UPDATE_Tran replaces its
 * text, so CreateCommand must come first.
 */
using System.Data;
using System.Data.SQLite;

namespace FeeKiriToDotNetConvert.Lib
{
    /// <summary>
    /// SQLiteの接続に対してSQLを実行するクラス
    /// </summary>
    public class ClsDbSql
    {
        /// <summary>SQLを実行する接続</summary>
        public SQLiteConnection pConn { get; set; }

        /// <summary>
        /// Used only when CreateCommand builds the command.
        /// </summary>
        private string _sql;
        private SQLiteCommand _cmd;
        /// <summary>
        /// Null whenever no transaction is open; Commit and Close reset it.
        /// </summary>
        private SQLiteTransaction _tran;

        public ClsDbSql(string sql)
        {
            this._sql = sql;
        }

        public void Open()
        {
            // Throws if the file cannot be opened; Close may still be called afterwards.
            pConn.Open();
        }

        /// <summary>
        /// コンストラクタのSQLを持つコマンドを作成する
        /// </summary>
        public void CreateCommand()
        {
            _cmd = pConn.CreateCommand();
            _cmd.CommandText = this._sql;
        }

        /// <summary>
        /// コンストラクタのSQLの結果を返す
        /// </summary>
        public DataTable read()
        {
            DataTable dt = new DataTable();
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(_cmd))
            {
                // Fill opens and closes the connection itself when it is closed.
                adapter.Fill(dt);
            }
            return dt;
        }

        public void Begin()
        {
            _tran = pConn.BeginTransaction();
        }

        /// <summary>
        /// トランザクション内でSQLを実行し、変更した行数を返す
        /// </summary>
        public int UPDATE_Tran(string sql)
        {
            _cmd.CommandText = sql;
            // Without Begin, _tran is null and each statement commits on its own.
            _cmd.Transaction = _tran;
            return _cmd.ExecuteNonQuery();
        }

        public void Commit()
        {
            _tran.Commit();
            // Cleared so that Close does not roll back work that is already committed.
            _tran = null;
        }

        /// <summary>
        /// 接続を閉じる。コミットされていないトランザクションはロールバックする
        /// </summary>
        public void Close()
        {
            if (_tran != null)
            {
                // Disposing a transaction that was never committed rolls it back.
                _tran.Dispose();
                _tran = null;
            }
            if (_cmd != null)
            {
                _cmd.Dispose();
            }
            if (pConn != null)
            {
                pConn.Close();
            }
        }

        /// <summary>
        /// 値をSQLの文字列リテラルにする。'は''にする
        /// </summary>
        public static string SqlEscape(string val)
        {
            // Example: a'b becomes 'a''b'. A null val throws at Replace.
            return "'" + val.Replace("'", "''") + "'";
        }
    }
}
