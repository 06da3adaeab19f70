/*
 * Edits a TopHighlight through the Highlight property. cbTopType, udTopCount and cbPercent each
 * write one field (TopType, TopCount, TopPercent) back to the highlight when they change. Localize
 * and HighlightChanged copy those fields into the controls. Localize fills cbTopType before
 * selecting an index, because the index casts depend on the item order it sets up.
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
    public partial class TopHighlightEditor : BaseHighlightEditor
    {
        public TopHighlightEditor()
        {
            InitializeComponent();
        }

        public override Type GetHighlightClass()
        {
            return typeof(TopHighlight);
        }

        public override void Localize()
        {
            lblExample.Text = Res.Get("Strings,sExample");
            btnEditStyle.Text = Res.Get("Strings,sEditStyle");

            // Adds one item per TopType value in enum order, so while TopType values run 0, 1, 2
            // without gaps, an item's position equals Convert.ToInt32 of its value and
            // SelectedIndex converts to and from TopType directly.
            foreach (TopType v in Enum.GetValues(typeof(TopType)))
            {
                cbTopType.Items.Add(Res.Get(Constants.topTypeStr[Convert.ToInt32(v)]));
            }
            cbTopType.SelectedIndex = Convert.ToInt32(Highlight.TopType);
            // udTopCount keeps its default limits of 0 to 100, so a TopCount outside that range
            // makes this assignment throw ArgumentOutOfRangeException.
            udTopCount.Value = Highlight.TopCount;
            cbPercent.Checked = Highlight.TopPercent;
           

            base.Localize();
        }

        protected override void HighlightChanged(object sender, EventArgs e)
        {
            base.HighlightChanged(sender, e);
            // Each assignment fires the matching change handler, which writes the same value back
            // into the highlight.
            cbTopType.SelectedIndex = Convert.ToInt32(Highlight.TopType);
            udTopCount.Value = Highlight.TopCount;
            cbPercent.Checked = Highlight.TopPercent;
        }
        
        private void exampleBox_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = exampleBox.ClientRectangle;
            
            if (Highlight.Style.GradientType != GradientType.None ||
                !Highlight.Style.FillColor.IsEmpty)
                Drawer.DrawStyleBackground(e.Graphics, rect, Highlight.Style);

            // Uses the same one-pixel shrink as the expression editor, so the 170x60 sample is
            // bordered over 169x59.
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
        
        private void cbTopType_SelectedIndexChanged(object sender, EventArgs e)
        {
            Highlight.TopType = (TopType)cbTopType.SelectedIndex;
        }

        private void udTopCount_ValueChanged(object sender, EventArgs e)
        {
            Highlight.TopCount = (int)udTopCount.Value;
        }

        private void cbPercent_CheckedChanged(object sender, EventArgs e)
        {
            Highlight.TopPercent = cbPercent.Checked;
        }

        public override int PreferredIndex
        {
            get { return 20; }
        }

        public new TopHighlight Highlight
        {
            get { return (TopHighlight)base.Highlight; }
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
