/*
 * Modal dialog that lets the user choose a color palette for a hierarchical chart and shows a
 * preview of it. Localize fills the combo box with the PaletteType names in declaration order.
 * Setup selects the chart's current palette by its integer value, and Apply casts the selected
 * index back to the enum. Execute runs Setup, shows the dialog and writes the choice to the chart
 * only when the user clicks OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FastReport.BG.Sunburst;
using FastReport.BG.Styling;
using FastReport.BG.Utils;

namespace FastReport.BG.Forms
{
    public class SunburstEditorForm : BaseDialogForm
    {
    /// <summary>
    /// The chart being edited; Setup reads it and only Apply writes it, so Cancel leaves it
    /// unchanged.
    /// </summary>
    Common.HierarchicalChartBase chart;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.PictureBox paletteBox;
    private System.Windows.Forms.ComboBox cbPalette;
    private System.Windows.Forms.Label lblColorPalette;

        public SunburstEditorForm(Common.HierarchicalChartBase Sunburst)
        {
            chart = Sunburst;

            this.SuspendLayout();
            InitializeComponent();
            Localize();
            this.ResumeLayout(true);
        }

        public override void Localize()
        {
            base.Localize();
            lblColorPalette.Text = Res.Get("Strings,ColorPalette");

            cbPalette.Items.Clear();
            foreach (string item in Enum.GetNames(typeof(PaletteType)))
            {
                cbPalette.Items.Add(item);
            }
        }

        private void Setup()
        {
            // The combo index is taken to equal the enum value, so enum values must run 0, 1, 2 in
            // the order Localize added the names; for example, a palette with value 2 selects the
            // third item.
            cbPalette.SelectedIndex = Convert.ToInt32(chart.Palette.PaletteType);
        }

        private void Apply()
        {
            chart.Palette.PaletteType = (PaletteType)cbPalette.SelectedIndex;
        }

        private void paletteBox_Paint(object sender, PaintEventArgs e)
        {
            // Draws the palette currently selected in the combo box, so the preview shows the
            // choice before OK applies it.
            PaletteControl.DrawPalette(e.Graphics, paletteBox.ClientRectangle,
                PaletteColors.GetPaletteColors((PaletteType)cbPalette.SelectedIndex));
        }

        public static bool Edit(Common.HierarchicalChartBase Sunburst)
        {
            return new SunburstEditorForm(Sunburst).Execute();
        }

        public bool Execute()
        {
            Setup();
            bool result = ShowDialog() == DialogResult.OK;
            if (result)
            {
                Apply();
            }

            return result;
        }

        private void cbPalette_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Forces paletteBox_Paint to run again, so the preview follows each change of
            // selection.
            paletteBox.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.panel2 = new System.Windows.Forms.Panel();
            this.paletteBox = new System.Windows.Forms.PictureBox();
            this.cbPalette = new System.Windows.Forms.ComboBox();
            this.lblColorPalette = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.paletteBox)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(187, 273);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(109, 273);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.paletteBox);
            this.panel2.Controls.Add(this.cbPalette);
            this.panel2.Controls.Add(this.lblColorPalette);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(9, 9);
            this.panel2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 30);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.panel2.Size = new System.Drawing.Size(251, 260);
            this.panel2.TabIndex = 12;
            // 
            // paletteBox
            // 
            this.paletteBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.paletteBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.paletteBox.Location = new System.Drawing.Point(6, 52);
            this.paletteBox.Name = "paletteBox";
            this.paletteBox.Size = new System.Drawing.Size(239, 202);
            this.paletteBox.TabIndex = 10;
            this.paletteBox.TabStop = false;
            this.paletteBox.Paint += new System.Windows.Forms.PaintEventHandler(this.paletteBox_Paint);
            // 
            // cbPalette
            // 
            this.cbPalette.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbPalette.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPalette.FormattingEnabled = true;
            this.cbPalette.Location = new System.Drawing.Point(6, 25);
            this.cbPalette.Name = "cbPalette";
            this.cbPalette.Size = new System.Drawing.Size(239, 21);
            this.cbPalette.TabIndex = 9;
            this.cbPalette.SelectedIndexChanged += new System.EventHandler(this.cbPalette_SelectedIndexChanged);
            // 
            // lblColorPalette
            // 
            this.lblColorPalette.AutoSize = true;
            this.lblColorPalette.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblColorPalette.Location = new System.Drawing.Point(6, 6);
            this.lblColorPalette.Name = "lblColorPalette";
            this.lblColorPalette.Padding = new System.Windows.Forms.Padding(0, 0, 0, 6);
            this.lblColorPalette.Size = new System.Drawing.Size(69, 19);
            this.lblColorPalette.TabIndex = 8;
            this.lblColorPalette.Text = "Color Palette";
            // 
            // SunburstEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(269, 303);
            this.Controls.Add(this.panel2);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "SunburstEditorForm";
            this.Padding = new System.Windows.Forms.Padding(9, 9, 9, 9);
            this.Text = "Sunburst editor";
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.paletteBox)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
