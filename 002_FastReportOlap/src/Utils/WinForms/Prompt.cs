using System.Drawing;
using System.Windows.Forms;

namespace FastReport.Olap.Utils
{
  /// <summary>
  /// A small dialog that asks for one line of text.
  /// </summary>
  public static class Prompt
  {
    /// <summary>
    /// Shows a dialog with a caption, a prompt and an edit box that starts with value; on OK the
    /// edited text is returned in value.
    /// </summary>
    public static DialogResult InputBox(string caption, string prompt, ref string value)
    {
      using (Form form = new Form())
      {
        Label label = new Label() { Text = prompt, Left = 9, Top = 9, Width = 300, AutoSize = true };
        TextBox box = new TextBox() { Text = value, Left = 12, Top = 30, Width = 300 };
        Button ok = new Button() { Text = Res.Get("Strings,sOkBtn"), DialogResult = DialogResult.OK, Left = 156, Top = 62 };
        Button cancel = new Button() { Text = Res.Get("Strings,sCancelBtn"), DialogResult = DialogResult.Cancel, Left = 237, Top = 62 };
        form.Text = caption;
        form.FormBorderStyle = FormBorderStyle.FixedDialog;
        form.StartPosition = FormStartPosition.CenterScreen;
        form.MinimizeBox = false;
        form.MaximizeBox = false;
        form.ShowInTaskbar = false;
        form.ClientSize = new Size(324, 96);
        form.Controls.AddRange(new Control[] { label, box, ok, cancel });
        form.AcceptButton = ok;
        form.CancelButton = cancel;
        DialogResult result = form.ShowDialog();
        if (result == DialogResult.OK)
          value = box.Text;
        return result;
      }
    }
  }
}
