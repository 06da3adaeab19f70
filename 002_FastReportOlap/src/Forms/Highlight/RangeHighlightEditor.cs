/*
 * Edits a highlight that applies to a value range. The constructor and HighlightChanged both pass
 * the current RangeHighlight's Range to the range control. The example box previews the
 * highlight's style with a sample string, and it repaints after the style editor reports a change.
 */
using System;
using System.Windows.Forms;
using FastReport.Olap.Highlight;
using FastReport.Olap.Utils;
using System.Drawing;

namespace FastReport.Olap.Forms.Highlight {
    public partial class RangeHighlightEditor : BaseHighlightEditor {
        public RangeHighlightEditor() {
            InitializeComponent();
            // The cast requires the Highlight held by the base to be a RangeHighlight already when
            // the editor is constructed.
            this.rangeControl.Range = ((RangeHighlight)this.Highlight).Range;
        }

        public override Type GetHighlightClass() {
            return typeof(RangeHighlight);
        }

        public override void Localize() {
            this.lblExample.Text = Res.Get("Strings,sExample");
            this.btnEditStyle.Text = Res.Get("Strings,sEditStyle");
            base.Localize();
        }

        protected override void HighlightChanged(object sender, EventArgs e) {
            base.HighlightChanged(sender, e);
            this.rangeControl.Range = ((RangeHighlight)this.Highlight).Range;
        }

        private void exampleBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
            Rectangle rect = exampleBox.ClientRectangle;
            // The background is skipped only when there is no gradient and the fill color is empty.
            if (this.Highlight.Style.GradientType != Types.GradientType.None || !this.Highlight.Style.FillColor.IsEmpty) {
                Styling.Drawer.DrawStyleBackground(e.Graphics, rect, this.Highlight.Style);
            }
            // Shrinking by one pixel keeps the border's right and bottom edges inside the box.
            rect.Width--;
            rect.Height--;
            Styling.Drawer.DrawStyleBorder(e.Graphics, rect, this.Highlight.Style);
            Styling.Drawer.DrawStyleText(e.Graphics, rect, this.Highlight.Style, Res.Get("Strings,sExampleString"), TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
        }

        private void btnEditStyle_Click(object sender, EventArgs e) {
            // The preview is invalidated only when Edit returns true.
            if (StyleEditor.Edit(this.Highlight.Style)) {
                exampleBox.Invalidate();
            }
        }

        public override int PreferredIndex {
            get {
                return 10;
            }
        }

        private void lineBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			Rectangle rect = e.ClipRectangle;
			// With a 23-pixel clip height, vCenter is 23 / 2 - 3 = 8, so the 3-pixel bar covers
			// rows 8 to 10 below the clip rectangle's top.
			int vCenter = rect.Height / 2 - 3;
			rect.Y += vCenter;
			rect.Height = 3;
			e.Graphics.FillRectangle(SystemBrushes.ButtonShadow, rect);
		}
    }
}
