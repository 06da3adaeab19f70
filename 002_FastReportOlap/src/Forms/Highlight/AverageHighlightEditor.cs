/*
 * Edits an AverageHighlight: the condition combo box and the standard-deviation spinner write each
 * change straight into the highlight, and HighlightChanged pushes the highlight's values back into
 * them. The combo is filled in enum order, so its SelectedIndex and an AverageValueCondition
 * convert by a plain cast; this holds only while the enum values run 0, 1, 2… in that order. Two
 * picture boxes are painted by hand: a separator line, and a preview of the highlight's style that
 * is repainted after the style is edited.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Highlight;
using FastReport.Olap.Styling;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Forms.Highlight
{
    /// <summary>
    /// A highlight editor for the <b>AverageHighlight</b>.
    /// </summary>
    public partial class AverageHighlightEditor : BaseHighlightEditor
    {
        private FlowLayoutPanel flowLayoutPanel1;
        private Label lblExample;
        private FlowLayoutPanel flowLayoutPanel2;
        private PictureBox exampleBox;
        private Button btnEditStyle;
        private FlowLayoutPanel flowLayoutPanel3;
        private Label lblValue;
        private ComboBox cbCondition;
        private Label lblAverage;
        private Label lblBy;
        private NumericUpDown udStdDev;
        private Label lblStdDev;
        private PictureBox lineBox;

        /// <summary>
        /// Creates a new instance of the <b>AverageHighlightEditor</b> class.
        /// </summary>
        public AverageHighlightEditor()
        {
            InitializeComponent();
        }

        /// <inheritdoc/>
        public override Type GetHighlightClass()
        {
            return typeof(AverageHighlight);
        }

        /// <inheritdoc/>
        public override void Localize()
        {
            lblExample.Text = Res.Get("Strings,sExample");
            
            btnEditStyle.Text = Res.Get("Strings,sEditStyle");

            lblValue.Text = Res.Get("Strings,sValue");

            // Each enum value also indexes ValueConditionStr, so that array must list its keys in
            // the same order as the enum.
            foreach(AverageValueCondition c in Enum.GetValues(typeof(AverageValueCondition)))
                cbCondition.Items.Add(Res.Get(AverageHighlight.ValueConditionStr[(int)c]));
                
            // Setting SelectedIndex raises SelectedIndexChanged, which writes the same condition
            // back to the highlight.
            cbCondition.SelectedIndex = (int)Highlight.Condition;
            
            lblAverage.Text = Res.Get("Highlight,Average,Average");
            lblBy.Text = Res.Get("Highlight,Average,By");            
            lblStdDev.Text = Res.Get("Highlight,Average,StdDev");            

            base.Localize();
        }

        /// <inheritdoc/>
        protected override void HighlightChanged(object sender, EventArgs e)
        {
            base.HighlightChanged(sender, e);
            cbCondition.SelectedIndex = (int)Highlight.Condition;
            // NumericUpDown throws if StdDev lies outside the spinner's Minimum..Maximum range.
            udStdDev.Value = Highlight.StdDev;
        }

        private void exampleBox_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = exampleBox.ClientRectangle;
            // The background is filled only when the style has a gradient or a fill color, so
            // otherwise the box keeps its own background.
            if (Highlight.Style.GradientType != GradientType.None || !Highlight.Style.FillColor.IsEmpty)
                Drawer.DrawStyleBackground(e.Graphics, rect, Highlight.Style);
            // Shrinking by one pixel keeps the border's right and bottom edges inside the box: a
            // 170x60 box gets a 169x59 border.
            rect.Width--;
            rect.Height--;
            Drawer.DrawStyleBorder(e.Graphics, rect, Highlight.Style);
            Drawer.DrawStyleText(
                e.Graphics,
                rect,
                Highlight.Style,
                Res.Get("Strings,sExampleString"),
                TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter
                );
        }

        private void btnEditStyle_Click(object sender, EventArgs e)
        {
            // The preview is repainted only when the style editor reports a change.
            if (StyleEditor.Edit(Highlight.Style))
                exampleBox.Invalidate();
        }       

        private void cbCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            Highlight.Condition = (AverageValueCondition)cbCondition.SelectedIndex;
        }

        private void udStdDev_ValueChanged(object sender, EventArgs e)
        {
            Highlight.StdDev = udStdDev.Value;
        }
        
        private void lineBox_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = e.ClipRectangle;
            // Centres a 3-pixel bar: with a 23-pixel-high clip rectangle, d = 23/2 - 3 = 8, so the
            // bar covers rows 8 to 10.
            int d = rect.Height / 2 - 3;
            rect.Y += d;
            rect.Height = 3;
            e.Graphics.FillRectangle(SystemBrushes.ButtonShadow, rect);
        }
        
        /// <inheritdoc/>
        public override int PreferredIndex { get { return 30; } }
        /// <summary>
        /// Gets or sets the highlight instance that this editor represents.
        /// </summary>
        public new AverageHighlight Highlight { get { return (AverageHighlight)base.Highlight; } set { base.Highlight.Assign(value); } }
    }
}
