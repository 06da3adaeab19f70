using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FastReport.Olap.Slice;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Forms
{
    /// <summary>
    /// Edits the text of an expression. The list beside it holds the names of the slice's measures
    /// and, with UseFields, of its fields; a double click inserts a name at the caret, in brackets
    /// when it is no identifier.
    /// </summary>
    public class ExpressionEditorForm : BaseDialogForm
    {
        private Slice.Slice slice;
        private TextBox edExpression = new TextBox();
        private ListBox lbNames = new ListBox();

        public ExpressionEditorForm(Slice.Slice slice)
        {
            this.slice = slice;
            SuspendLayout();
            edExpression.Multiline = true;
            edExpression.ScrollBars = ScrollBars.Vertical;
            edExpression.AcceptsReturn = true;
            edExpression.SetBounds(7, 7, 300, 200);
            edExpression.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbNames.SetBounds(313, 7, 160, 200);
            lbNames.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            lbNames.IntegralHeight = false;
            lbNames.DoubleClick += lbNames_DoubleClick;
            ClientSize = new Size(480, 244);
            Controls.Add(edExpression);
            Controls.Add(lbNames);
            FormBorderStyle = FormBorderStyle.Sizable;
            Localize();
            ResumeLayout(true);
        }

        public override void Localize()
        {
            base.Localize();
            Text = Res.Get("Strings,sExpressionEditor");
        }

        /// <summary>
        /// Gets or sets whether the names of the slice fields are offered beside the measures.
        /// </summary>
        public bool UseFields { get; set; }

        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        public string ExpressionText
        {
            get { return edExpression.Text; }
            set { edExpression.Text = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lbNames.Items.Clear();
            if (slice == null)
                return;
            for (int i = 0; i < slice.MeasuresContainer.MeasuresCount; i++)
            {
                MeasureField mf = slice.MeasuresContainer.GetMeasureField(i);
                lbNames.Items.Add(mf.Name != "" ? mf.Name : mf.Caption);
            }
            if (UseFields)
                foreach (SliceField f in slice.SliceFields)
                    lbNames.Items.Add(f.Name);
        }

        private void lbNames_DoubleClick(object sender, EventArgs e)
        {
            if (lbNames.SelectedItem == null)
                return;
            string name = lbNames.SelectedItem.ToString();
            edExpression.SelectedText = Regex.IsMatch(name, @"^[A-Za-z_]\w*$") ? name : "[" + name + "]";
            edExpression.Focus();
        }
    }
}
