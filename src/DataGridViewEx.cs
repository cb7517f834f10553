/*
 * A DataGridView that raises CheckedChanged whenever Enter is pressed, then moves to the next cell
 * as Tab would. Enter can reach the grid through either key-processing route, so both overrides
 * handle it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;

namespace FeeKiriToDotNetConvert
{
    /// <summary>
    /// エンターキーを押したらイベントが発生するのを検出可能なDataGridViewのカスタムコントロール
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
        /// <summary>
        /// エンターキーを押すと発生するイベント
        /// </summary>
        public event EventHandler<EventArgs> CheckedChanged ;

        /// <summary>
        /// エンターキーを押されたらのイベントをOnCheckedChangeから発生させる
        /// </summary>
        [Description("チェック状態が変更されるときに発生するイベントです")]
        protected virtual void OnCheckedChanged( EventArgs e ,Keys key)
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot cause a null invocation.
            var h = CheckedChanged ;

            if (h != null) 
            {
                h( this, e );
            }
        }

        /// <summary>
        /// Enterキーが押された場合にCheckedChangedイベントを発生させ、
        /// Tabキーと同様に次のセルへ移動する。
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        [UIPermission( SecurityAction.Demand, Window = UIPermissionWindow.AllWindows )]
        protected override bool ProcessDialogKey(Keys keyData)
        {
            //キーコード部のみ比較し、
            //EnterというのはReturnと比較する。
            if ( ( keyData & Keys.KeyCode ) == Keys.Return )
            {


                OnCheckedChanged( EventArgs.Empty,keyData );

                return ProcessTabKey( keyData );
            }

            return base.ProcessDialogKey( keyData );
        }

        /// <summary>
        /// データグリッドビューのキー押下処理
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        [SecurityPermission( SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode )]
        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            //エンターが押されたらイベントを発生させる
            if ( e.KeyCode == Keys.Return )
            {
                OnCheckedChanged( EventArgs.Empty , e.KeyCode);//イベント発生
                // Only the bare key code is passed here, with no modifiers.
                return ProcessTabKey( e.KeyCode );
            }
            return base.ProcessDataGridViewKey( e );
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataGridViewEx() : base()
        {
            // Double buffering reduces flicker when the grid repaints.
            this.DoubleBuffered = true;
        }
    }
}
