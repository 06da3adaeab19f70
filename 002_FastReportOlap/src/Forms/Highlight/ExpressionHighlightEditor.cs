/*
 * Edits an ExpressionHighlight through the Highlight property. Every change to edExpression is
 * written straight into Highlight.Expression, and the "..." button fills that box from an
 * ExpressionEditorForm. The style button edits Highlight.Style and repaints the sample.
 * HighlightChanged runs the other way, pushing the expression back into the text box.
 */
using System;
using System.Windows.Forms;
using FastReport.Olap.Highlight;
using FastReport.Olap.Styling;
using FastReport.Olap.Utils;
using System.Drawing;
using FastReport.Olap.Types;

namespace FastReport.Olap.Forms.Highlight
{
    public partial class ExpressionHighlightEditor : BaseHighlightEditor
    {
        public ExpressionHighlightEditor()
        {
            InitializeComponent();
        }

        public override Type GetHighlightClass()
        {
            return typeof(ExpressionHighlight);
        }

        public override void Localize()
        {
            lblExample.Text = Res.Get("Strings,sExample");
            btnEditStyle.Text = Res.Get("Strings,sEditStyle");
            lblExpression.Text = Res.Get("Strings,sExpression");

            base.Localize();
        }

        protected override void HighlightChanged(object sender, EventArgs e)
        {
            // Setting the text raises TextChanged, which writes the same value back into
            // Highlight.Expression.
            base.HighlightChanged(sender, e);
            edExpression.Text = Highlight.Expression;
        }
        
        private void exampleBox_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = exampleBox.ClientRectangle;
            
            // The background is painted only when a gradient or a fill colour is set.
            if (Highlight.Style.GradientType != GradientType.None ||
                !Highlight.Style.FillColor.IsEmpty)
                Drawer.DrawStyleBackground(e.Graphics, rect, Highlight.Style);

            // Shrinks the rectangle by one pixel each way, e.g. 170x60 to 169x59, so the border
            // and text stay inside the right and bottom edges.
            rect.Width--;
            rect.Height--;
            Drawer.DrawStyleBorder(e.Graphics, rect, Highlight.Style);
            Drawer.DrawStyleText(e.Graphics, rect, Highlight.Style,
              Res.Get("Strings,sExampleString"),
              TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
        }
        
        private void btnEditStyle_Click(object sender, EventArgs e)
        {
            if (StyleEditor.Edit(Highlight.Style))
                exampleBox.Invalidate();
        }
        
        private void btn_Click(object sender, EventArgs e)
        {
            ExpressionEditorForm form = new ExpressionEditorForm(this.Slice);
            form.UseFields = false;
            form.ExpressionText = edExpression.Text;
            // Only an OK result replaces the text, and that change reaches the highlight through
            // edExpression_TextChanged.
            if (form.ShowDialog() == DialogResult.OK)
            {
                edExpression.Text = form.ExpressionText;
            }
        }
        
        private void edExpression_TextChanged(object sender, EventArgs e)
        {
            Highlight.Expression = edExpression.Text;
        }

        public override int PreferredIndex
        {
            get { return 50; }
        }

        public new ExpressionHighlight Highlight
        {
            get { return (ExpressionHighlight)base.Highlight; }
            // The setter passes value to Assign on the existing base highlight rather than
            // replacing the reference.
            set { base.Highlight.Assign(value); }
        }

        private void lineBox_Paint(object sender, PaintEventArgs e)
        {
            Rectangle r = e.ClipRectangle;
            // With the full 23-pixel-high box as the clip, offset is 23 / 2 - 3 = 8, so the
            // 3-pixel bar covers rows 8 to 10.
            int offset = r.Height / 2 - 3;
            r.Y += offset;
            r.Height = 3;
            e.Graphics.FillRectangle(SystemBrushes.ButtonShadow, r);
        }
    }
}
