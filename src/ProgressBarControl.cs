/*
 * Fixed progress dialog with no close box, centred on its parent. It shows a message label above a
 * progress bar. Maximum and Value pass straight through to the bar, so Value must stay within the
 * bar's range or the bar throws; set Maximum first.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FeeKiriToDotNetConvert
{
    /// <summary>
    /// 処理の進み具合を表示するフォーム
    /// </summary>
    public class ProgressBarControl : Form
    {
        private ProgressBar progressBar1 = new ProgressBar();
        private Label lblMessage = new Label();

        public ProgressBarControl()
        {
            this.Text = "処理中";
            this.ClientSize = new Size(360, 80);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ControlBox = false;

            lblMessage.SetBounds(12, 12, 336, 20);
            progressBar1.SetBounds(12, 40, 336, 24);
            this.Controls.Add(lblMessage);
            this.Controls.Add(progressBar1);
        }

        public int Maximum
        {
            get { return progressBar1.Maximum; }
            set { progressBar1.Maximum = value; }
        }

        public int Value
        {
            get { return progressBar1.Value; }
            set { progressBar1.Value = value; }
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set
            {
                lblMessage.Text = value;
                // Repaints at once, so the text shows even while the UI thread is busy in a loop.
                this.Refresh();
            }
        }
    }
}
