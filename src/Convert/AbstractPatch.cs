/*
 * Base for a conversion that copies the course value from the kihon database into the Katei column
 * of one table in the main SQLite database. KiriToDotNetConvert drives the steps in order:
 * KihonDBSelect reads the course into _katei, and DBSelect counts the target rows into TaisyoCnt.
 * When there are rows and the course was read, DBUpdate runs one UPDATE in a transaction and adds
 * the affected count to KekkaCnt. Every step records into the shared _objKekka, which is returned.
 * A failure sets 失敗, stores the exception in LogMsg and shows a message box instead of throwing.
 * Subclasses supply CreateColumn and may override the virtual steps.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Collections;
using System.Windows.Forms;

using FeeKiriToDotNetConvert.Cls;
using FeeKiriToDotNetConvert.Lib;
using FeeKiriToDotNetConvert.Ini;

namespace FeeKiriToDotNetConvert.Convert
{
    public abstract class AbstractPatch
    {
        protected string throughMsg = "";
        /// <summary>
        /// Created once per instance, so counts accumulate across calls on the same object; the
        /// constructor stamps it with the grid index from the parameter.
        /// </summary>
        protected ClsKekka _objKekka = new ClsKekka();

        protected long _maxId = 0;

        /// <summary>
        /// Filled by the subclass's CreateColumn, which CreateMsg calls before reading it.
        /// </summary>
        protected string[] columns;
        /// <summary>
        /// Row count returned by DBSelect; it also sets the progress bar's maximum.
        /// </summary>
        protected int _kiriInputCount;
        /// <summary>
        /// Reused as a scratch count: it holds the selected row count in DBSelect, then the rows
        /// changed by the UPDATE in DBUpdate.
        /// </summary>
        protected int _insertCnt = 0;

        protected ArrayList _dataList;
        protected FormMain ParentForm;

        protected ProgressBarControl _prg;

        /// <summary>
        /// Course read from the first kihon row. It stays null if that read failed and is empty
        /// when kihon has no rows; in the empty case the update still runs with that value.
        /// </summary>
        protected string _katei;

        protected ClsParameter _param { get; set; }

        protected abstract void CreateColumn();

        /// <summary>
        /// param must be non-null. Its Index and ParentForm are copied here, while TableName and
        /// TableNameAlias are read again at each use.
        /// </summary>
        public AbstractPatch(ClsParameter param)
        {
            this._param = param;
            this._objKekka.Index = this._param.Index;

            ParentForm = this._param.ParentForm;
        }

        public ClsKekka KiriToDotNetConvert()
        {
            // Must run before CreateSQL so _katei is filled. A failure here sets StrKekka, shows a
            // message and leaves _katei null; the count still runs, but the update is skipped.
            KihonDBSelect();
            this._kiriInputCount = DBSelect();

            _objKekka.TaisyoCnt = _kiriInputCount;

            // No rows, a failed count (DBSelect returns 0) or a failed kihon read skips the
            // progress bar and the update, leaving Total as "0/" + the count.
            if (this._kiriInputCount == 0 || this._katei == null)
            {
                _objKekka.Total = _objKekka.KekkaCnt + @"/" + _objKekka.TaisyoCnt;
                return _objKekka;
            }

            // The bar gets the row count as its maximum, so a full update of 120 rows takes it
            // from 0 to 120 in DBUpdate, which also closes it.
            _prg = new ProgressBarControl();
            _prg.Maximum = _kiriInputCount;
            _prg.Show(ParentForm);
            _prg.Message = this._param.TableNameAlias + "を修正しています。";

            DBUpdate();

            return _objKekka;
        }

        /// <summary>
        /// SQLiteのSelect文
        /// </summary>
        protected virtual int DBSelect()
        {
            string val = "";

            using (SQLiteConnection con = new SQLiteConnection())
            {
                // Reads every row only to count them; the DataTable is dropped after Rows.Count is
                // taken.
                ClsDbSql db = new ClsDbSql(" Select * from " + this._param.TableName); 
                try
                {
                    // DB接続設定
                    con.ConnectionString = "Data Source=" + ClsStaticDB.StaticDB;
                    db.pConn = con; 
                    db.Open(); 
                    db.CreateCommand();

                    DataTable dt = db.read();

                    _objKekka.TaisyoCnt = dt.Rows.Count;

                    this._insertCnt = this._objKekka.TaisyoCnt;
                    // When called from KiriToDotNetConvert, _prg is still null here because the
                    // bar is created after this method returns, so the progress line is skipped.
                    if(this._prg != null) this._prg.Value += this._insertCnt;

                }
                catch (Exception ex)
                {
                    if (this._prg != null)
                    {
                        this._prg.Close();
                        this._prg = null;
                    }

                    this._objKekka.StrKekka = "失敗";                    
                    this._objKekka.LogMsg = "エラー対象データ" + val + Environment.NewLine + ex.ToString() + Environment.NewLine + ex.StackTrace;

                    #region メッセージ部

                    // デバック用にMSG表示
                    MessageBox.Show(this._param.TableNameAlias + @"データ抽出中にエラーが発生しました" + "\n" + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    #endregion

                    // Returning 0 makes KiriToDotNetConvert skip the update; the finally block
                    // still runs, closes the connection and sets Total.
                    return 0;

                }
                finally
                {
                    db.Close();

                    //単に処理終了だけして呼び出し元に返したいのでprgだけcloseさせる
                    if(this._prg != null)
                        this._prg.Close();

                    // Written on both success and failure, so counting 120 rows before any update
                    // gives "0/120".
                    _objKekka.Total = _objKekka.KekkaCnt + @"/" + _objKekka.TaisyoCnt;

                }
            }


            return _objKekka.TaisyoCnt;
        }

        protected virtual bool DBUpdate()
        {

            bool b_ret = true;
            string val = "";

            using (SQLiteConnection con = new SQLiteConnection())
            {
                ClsDbSql db = new ClsDbSql(""); //db null:異常終了時 確認用
                string crSql = "";
                
                try
                {
                    // DB接続設定
                    con.ConnectionString = "Data Source=" + ClsStaticDB.StaticDB;
                    db.pConn = con; 
                    db.Open();
                    db.CreateCommand();

                    _insertCnt = 0;

                    //update処理
                    crSql = CreateSQL(this._katei); // create sql
                    

                    // Begin, update and commit run in sequence. An exception from any of them
                    // skips the counting below and goes to the catch, leaving KekkaCnt unchanged.
                    db.Begin();
                    _insertCnt = db.UPDATE_Tran(crSql);
                    db.Commit();
                    
                    // Added rather than assigned, so KekkaCnt covers every successful DBUpdate on
                    // this instance; after one call that updates 120 of 120 rows, Total becomes
                    // "120/120".
                    _objKekka.KekkaCnt += _insertCnt;
                    if(this._prg != null) this._prg.Value += this._insertCnt;

                    _objKekka.StrKekka = "成功";
                }
                catch (Exception ex)
                {
                    if (this._prg != null)
                    {
                        this._prg.Close();
                        this._prg = null;
                    }

                    _objKekka.StrKekka = "失敗";                    
                    _objKekka.LogMsg = "エラー対象データ" + val + Environment.NewLine + ex.ToString() + Environment.NewLine + ex.StackTrace;

                    #region メッセージ部

                    // デバック用にMSG表示
                    MessageBox.Show(this._param.TableNameAlias + @"修正中にエラーが発生しました" + "\n" + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    #endregion

                    // The finally block still closes the connection and sets Total from the
                    // unchanged KekkaCnt, for example "0/120".
                    return false;
                }
                finally
                {
                    db.Close();

                    //単に処理終了だけして呼び出し元に返したいのでprgだけcloseさせる
                    if (this._prg != null)
                        this._prg.Close();

                    _objKekka.Total = _objKekka.KekkaCnt + @"/" + _objKekka.TaisyoCnt;

                }
            }


            return b_ret;
        }

        /// <summary>
        /// Builds two tab-separated lines: the column names from CreateColumn, then the given
        /// values, with each item followed by a tab. Columns {"A","B"} and values {"1","2"} give
        /// "A\tB\t", a newline, then "1\t2\t" and a newline.
        /// </summary>
        protected virtual string CreateMsg(string[] obj)
        {
            System.Text.StringBuilder msg = new System.Text.StringBuilder();
            this.CreateColumn();
            for (int i = 0; i < this.columns.Length; i++)
            {
                msg.Append(this.columns[i] + "\t");
            }
            msg.Append(Environment.NewLine);
            foreach (string line in obj)
            {
                msg.Append(line + "\t");
            }
            msg.Append(Environment.NewLine);
            return msg.ToString();
        }

        /// <summary>
        /// There is no WHERE clause, so every row gets the same Katei. Only the value goes through
        /// SqlEscape.
        /// </summary>
        protected virtual string CreateSQL(string val)
        {
            return @"   UPDATE " + this._param.TableName +
                   @" SET Katei = " + ClsDbSql.SqlEscape(val);
        }

        /// <summary>
        /// 特殊条件で対象外にするメソッド
        /// </summary>
        /// <param name="line"></param>
        /// <returns>対象外ならtrue</returns>
        protected virtual bool ThroughCondition(string[] line)
        {
            // The base keeps every row; subclasses return true for rows they want to skip.
            return false;
        }
        
        protected virtual void KihonDBSelect()
        {
            using (SQLiteConnection con = new SQLiteConnection())
            {
                // Uses the separate kihon database path and reads only the first row's course
                // column; any other rows are ignored.
                ClsDbSql db = new ClsDbSql(" Select * from kihon"); //db null:異常終了時 確認用
                try
                {
                    // DB接続設定
                    con.ConnectionString = "Data Source=" + ClsStaticDB.StaticKihonDB;
                    db.pConn = con; 
                    db.Open(); 
                    db.CreateCommand();

                    DataTable dt = db.read();

                    if (dt.Rows.Count > 0)
                    {
                        this._katei = dt.Rows[0]["course"].ToString();
                    }
                    else
                    {
                        this._katei = string.Empty;
                    }

                }
                catch (Exception ex)
                {
                    // _katei stays null here, and KiriToDotNetConvert checks for that to skip the
                    // update.
                    this._objKekka.StrKekka = "失敗";
                    this._objKekka.LogMsg = ex.ToString() + Environment.NewLine + ex.StackTrace;

                    #region メッセージ部

                    // デバック用にMSG表示
                    MessageBox.Show("基本情報のデータ抽出中にエラーが発生しました" + "\n" + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    #endregion
                }
                finally
                {
                    db.Close();
                }
            }
        }
    }
}
