/*
 * Edits the negative-bar and axis settings of a continuous highlight in a modal dialog. Edit
 * copies the caller's highlight into a private working copy, and the control handlers write each
 * change straight into that copy. The copy's Changed event runs HighlightChanged, which reloads
 * every control from it. An empty negative color stands for "same as the positive bar" and shows
 * as a checked box.
 */
using FastReport.Olap.Highlight;
using FastReport.Olap.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FastReport.Olap.Forms.Highlight
{
    public partial class BarChartNegativeEditor : BaseDialogForm
    {
        /// <summary>
        /// Working copy that all controls edit; the caller's object is touched only in Edit, and
        /// only after OK.
        /// </summary>
        private ContinuousHighlight highlight = new ContinuousHighlight(null);
        /// <summary>
        /// Set by the checkbox handlers so HighlightChanged does not reload the controls while they
        /// are writing into the highlight.
        /// </summary>
        private bool inUpdate;

      

        /// <summary>
        /// Resource keys indexed by the integer value of ContinuousHighlightBarAxisPosition, so
        /// their order must match the enum and the combo items.
        /// </summary>
        private static string[] axisPositionStr = new string[] 
        {
            "Highlight,Continuous,BarAxisPosition,Auto",
            "Highlight,Continuous,BarAxisPosition,Middle",
            "Highlight,Continuous,BarAxisPosition,None"
        };

        public BarChartNegativeEditor()
		{
			InitializeComponent();
			Localize();

            // Subscribed only after the controls exist, so HighlightChanged can fill them.
            highlight.Changed += HighlightChanged;
		}

		public override void Localize()
        {
            base.Localize();
            MyRes res = new MyRes("Forms,BarCharNegativeEditor");        
            Text = res.Get("");          
            lblNegativeStyle.Text = res.Get("NegativeStyle");
            lblFillColor.Text = res.Get("FillColor") + ":";
            lblFrameColor.Text = res.Get("FrameColor") + ":";
            cbSameFillColor.Text = res.Get("UseSameColor");
            cbSameFrameColor.Text = res.Get("UseSameColor");

            lblAxisSettings.Text = res.Get("AxisSettings");
            lblAxisPosition.Text = res.Get("AxisPosition") + ":";
            lblAxisColor.Text = res.Get("AxisColor") + ":";

            // Replaces the designer's three items in place by index, assuming Auto through None
            // map to 0 through 2.
            for (ContinuousHighlightBarAxisPosition item = ContinuousHighlightBarAxisPosition.Auto;item <= ContinuousHighlightBarAxisPosition.None;item++)
            {
                cbAxisPosition.Items[Convert.ToInt32(item)] = Res.Get(axisPositionStr[Convert.ToInt32(item)]);
            } 
        }

        public static void Edit(ContinuousHighlight highlight)
        {
            BarChartNegativeEditor editor = new BarChartNegativeEditor();
            editor.Highlight = highlight;

            if (editor.ShowDialog() == DialogResult.OK)
            {
                // Cancel leaves the caller's highlight unchanged.
                highlight.Assign(editor.Highlight); 
            }
        }

        private void HighlightChanged(object sender, EventArgs e)
        {
            if (inUpdate)
                return;

            // An empty color still shows a color in the disabled combo: red, for example.
            cbFillColor.SelectedValue = highlight.NegativeBarColorIsEmpty ? Color.Red : highlight.NegativeBarColor;
            cbFrameColor.SelectedValue = highlight.NegativeFrameColorIsEmpty ? Color.Red : highlight.NegativeFrameColor;
            cbSameFillColor.Checked = highlight.NegativeBarColorIsEmpty;
            cbSameFrameColor.Checked = highlight.NegativeFrameColorIsEmpty;
            // Uses the same enum-to-index mapping as the Localize loop.
            cbAxisPosition.SelectedIndex = Convert.ToInt32(highlight.BarAxisPosition);
            cbAxisColor.SelectedValue = highlight.BarAxisColor;            
        }

        #region public properties
        public ContinuousHighlight Highlight
        {
            get  { return highlight; }
            // Copies values into the existing object instead of replacing it, so the Changed
            // subscription stays attached.
            set { highlight.Assign(value); }
        }
  
        #endregion

        private void cbFrameColor_SelectedValueChanged(object sender, EventArgs e)
        {
            Highlight.NegativeFrameColor = cbFrameColor.SelectedValue;        
        }

        private void cbFillColor_SelectedValueChanged(object sender, EventArgs e)
        {
            Highlight.NegativeBarColor = cbFillColor.SelectedValue;
        }

        private void cbSameFillColor_CheckedChanged(object sender, EventArgs e)
        {
            inUpdate = true;
            cbFillColor.Enabled = !cbSameFillColor.Checked;
            // Checking stores Color.Empty; unchecking stores the combo's current color, e.g. red
            // if it still shows the placeholder.
            Highlight.NegativeBarColor = cbSameFillColor.Checked ? Color.Empty : cbFillColor.SelectedValue;
            inUpdate = false;
        }

        private void cbSameFrameColor_CheckedChanged(object sender, EventArgs e)
        {
            inUpdate = true;
            cbFrameColor.Enabled = !cbSameFrameColor.Checked;
            Highlight.NegativeFrameColor = cbSameFrameColor.Checked ? Color.Empty :cbFrameColor.SelectedValue;
            inUpdate = false;
        }

        private void cbAxisPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            Highlight.BarAxisPosition = (ContinuousHighlightBarAxisPosition)cbAxisPosition.SelectedIndex;
        }

        private void cbAxisColor_SelectedValueChanged(object sender, EventArgs e)
        {
            Highlight.BarAxisColor = cbAxisColor.SelectedValue;
        }

    }
}
