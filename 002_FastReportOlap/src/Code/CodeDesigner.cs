using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Forms;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Code
{
  /// <summary>
  /// The code editor of the slice script: a modal text editor with OK and Cancel.
  /// </summary>
  public class CodeDesigner
  {
    /// <summary>The empty script of the language: one class whose methods the slice calls.</summary>
    internal const string EmptyScript = "using System;\r\nusing FastReport.Olap.Slice;\r\nusing FastReport.Olap.Utils;\r\n" +
      "using FastReport.Olap.Code.Editor;\r\n\r\npublic class SliceScript\r\n{\r\n}\r\n";
    private readonly Slice.Slice slice;
    /// <summary>Where the caret stands when the editor opens (set by <see cref="CodeHelper.LocateHandler"/>).</summary>
    internal int caret;

    internal CodeDesigner(Slice.Slice slice)
    {
      this.slice = slice;
    }

    /// <summary>Prepares the script in the slice's language (C#): an empty slice script gets the empty class.</summary>
    public void UpdateLanguage()
    {
      if (slice.Script.Trim() == "")
        slice.Script = EmptyScript;
    }

    /// <summary>
    /// Shows the script in a modal editor. OK keeps the text and compiles it (the errors go to
    /// <see cref="Slice.Slice.CodeErrors"/>) and returns true; Cancel leaves the script as it was.
    /// </summary>
    public bool Execute()
    {
      using (BaseDialogForm form = new BaseDialogForm())
      {
        form.Text = Res.Get("Strings,sCode");
        form.FormBorderStyle = FormBorderStyle.Sizable;
        form.ClientSize = new Size(640, 480);
        TextBox text = new TextBox() { Multiline = true, AcceptsReturn = true, AcceptsTab = true, WordWrap = false, ScrollBars = ScrollBars.Both,
          Bounds = new Rectangle(7, 7, 626, 430), Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom,
          Font = new Font(FontFamily.GenericMonospace, 9), Text = slice.Script };
        form.Controls.Add(text);
        form.Shown += (s, e) =>
        {
          text.SelectionStart = System.Math.Min(caret, text.TextLength);
          text.ScrollToCaret();
        };
        if (form.ShowDialog() != DialogResult.OK)
          return false;
        slice.Script = text.Text;
        slice.CompileScript();
        return true;
      }
    }
  }
}
