using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Forms
{
    /// <summary>
    /// The base of the library's dialogs: a fixed frame with OK and Cancel buttons in its bottom
    /// right corner, which close it with their results.
    /// </summary>
    public class BaseDialogForm : Form
    {
        /// <summary>Closes the dialog with DialogResult.OK.</summary>
        protected Button btnOk;
        /// <summary>Closes the dialog with DialogResult.Cancel.</summary>
        protected Button btnCancel;

        public BaseDialogForm()
        {
            btnOk = new Button();
            btnCancel = new Button();
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(300, 150);
            Padding = new Padding(7);
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Size = new Size(75, 23);
            btnCancel.Location = new Point(218, 120);
            btnCancel.TabIndex = 101;
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Size = new Size(75, 23);
            btnOk.Location = new Point(140, 120);
            btnOk.TabIndex = 100;
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            btnOk.Text = Res.Get("Strings,sOkBtn");
            btnCancel.Text = Res.Get("Strings,sCancelBtn");
            ResumeLayout(false);
        }

        /// <summary>
        /// Puts the buttons that the dialog itself holds into its bottom right corner, where they stay
        /// when it is resized; the size of a derived dialog is known only now.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            if (btnOk.Parent == this)
            {
                btnCancel.Location = new Point(ClientSize.Width - 82, ClientSize.Height - 30);
                btnOk.Location = new Point(btnCancel.Left - 78, btnCancel.Top);
                btnOk.Anchor = btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Sets the texts of the dialog; the derived dialogs call it from their constructors.
        /// </summary>
        public virtual void Localize()
        {
            btnOk.Text = Res.Get("Strings,sOkBtn");
            btnCancel.Text = Res.Get("Strings,sCancelBtn");
        }
    }
}
