/*
 * Main window that runs the table fixes. On load it reads Settings.xml from the assembly's folder,
 * stores the two database locations in ClsStaticDB and binds the table list from ClsTable to the
 * grid. Clicking 実行 walks that list and builds a ClsParameter for each row. For every checked row
 * it asks ConvertFactory for a converter and runs it, then writes the returned count and result
 * back into the list and logs any message. The grid's CheckedChanged handler commits checkbox
 * edits, so the run reads what the user just chose.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using FeeKiriToDotNetConvert.Cls;
using FeeKiriToDotNetConvert.Convert;
using FeeKiriToDotNetConvert.Ini;

namespace FeeKiriToDotNetConvert
{
    /// <summary>
    /// 修正するテーブルを選んで実行するメイン画面
    /// </summary>
    public class FormMain : Form
    {
        private DataGridViewEx dataGridViewEx1 = new DataGridViewEx();
        private Button btnExecute = new Button();
        /// <summary>
        /// Grid data source and the only record of choices and results; kekka.Index values are row
        /// positions in this table.
        /// </summary>
        private DataTable _dtList;

        public FormMain()
        {
            this.Text = "卒業生台帳 課程修正";
            this.ClientSize = new Size(640, 240);

            dataGridViewEx1.Dock = DockStyle.Fill;
            dataGridViewEx1.AllowUserToAddRows = false;
            dataGridViewEx1.CheckedChanged += dataGridViewEx1_CheckedChanged;

            btnExecute.Text = "実行";
            btnExecute.Dock = DockStyle.Bottom;
            btnExecute.Height = 40;
            btnExecute.Click += btnExecute_Click;

            // Adding the Fill grid before the Bottom button makes the button dock first, so the
            // grid takes only the space above it.
            this.Controls.Add(dataGridViewEx1);
            this.Controls.Add(btnExecute);
            this.Load += FormMain_Load;
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // A failure only shows a message, so ClsStaticDB keeps whatever it held and the list
            // below is still built.
            try
            {
                // exeと同じフォルダの設定ファイルからDBの場所を読み込む
                string path = Path.Combine(Path.GetDirectoryName(typeof(FormMain).Assembly.Location), "Settings.xml");
                ClsIniSettings settings;
                using (StreamReader sr = new StreamReader(path))
                {
                    settings = (ClsIniSettings)new XmlSerializer(typeof(ClsIniSettings)).Deserialize(sr);
                }
                ClsStaticDB.StaticDB = settings.GetDataSource();
                ClsStaticDB.StaticKihonDB = settings.GetKihonDataSource();
            }
            catch (Exception ex)
            {
                MessageBox.Show("設定ファイルの読み込み中にエラーが発生しました" + "\n" + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs even when settings failed to load, so the grid is never left without a source.
            _dtList = new ClsTable().CreateList();
            dataGridViewEx1.DataSource = _dtList;
        }

        private void btnExecute_Click(object sender, EventArgs e)
        {
            // Each conversion runs synchronously on the UI thread, one row after another in list
            // order.
            foreach (DataRow row in _dtList.Rows)
            {
                ClsParameter param = new ClsParameter();
                // The unboxing casts here and for index need the exact column types (bool, int),
                // and they throw on DBNull.
                param.DoConvert = (Boolean)row["選択"];
                param.TableName = row["テーブル名"].ToString();
                param.TableNameAlias = row["対象データ"].ToString();
                param.Index = (int)row["index"];
                param.ParentForm = this;

                // Unchecked rows are skipped, so their result cells keep their previous values.
                if (!param.DoConvert)
                {
                    continue;
                }

                ClsKekka kekka = new ConvertFactory().CreateInstance(param).KiriToDotNetConvert();

                // Results go to the row kekka.Index names rather than the loop's row; the two
                // match when the converter returns param.Index.
                DataRow target = _dtList.Rows[kekka.Index];
                target["処理件数/全体件数"] = kekka.Total;
                target["結果"] = kekka.StrKekka;

                // An empty message means there is nothing to log.
                if (kekka.LogMsg != "")
                {
                    ClsLog.WriteTraceLog(kekka.LogMsg);
                }
            }
        }

        /// <summary>
        /// エンターキーで変更した選択をデータに確定させる
        /// </summary>
        private void dataGridViewEx1_CheckedChanged(object sender, EventArgs e)
        {
            // Pushes the pending checkbox value into the bound DataTable, so btnExecute_Click sees
            // it without the cell losing focus.
            dataGridViewEx1.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }
}
