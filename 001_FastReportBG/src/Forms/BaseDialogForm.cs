using System.Drawing;
using System.Windows.Forms;
using FastReport.BG.Utils;

namespace FastReport.BG.Forms
{
    /// <summary>
    /// Base of the library's dialogs: a fixed dialog with OK and Cancel buttons at the bottom
    /// right.
    /// </summary>
    public class BaseDialogForm : Form
    {
        protected Button btnOk;
        protected Button btnCancel;

        public BaseDialogForm()
        {
            btnOk = new Button();
            btnCancel = new Button();
            SuspendLayout();
            ClientSize = new Size(300, 200);
            btnOk.Size = btnCancel.Size = new Size(75, 23);
            btnOk.Anchor = btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Location = new Point(ClientSize.Width - btnCancel.Width - 8, ClientSize.Height - btnCancel.Height - 8);
            btnOk.Location = new Point(btnCancel.Left - btnOk.Width - 6, btnCancel.Top);
            btnOk.DialogResult = DialogResult.OK;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnOk.Name = "btnOk";
            btnCancel.Name = "btnCancel";
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Font = SystemFonts.MessageBoxFont;
            btnOk.Text = Res.Get("Buttons,Ok");
            btnCancel.Text = Res.Get("Buttons,Cancel");
            ResumeLayout(false);
        }

        /// <summary>
        /// Sets the texts of the controls from the resources; derived forms call it once their
        /// controls exist.
        /// </summary>
        public virtual void Localize()
        {
        }
    }
}
