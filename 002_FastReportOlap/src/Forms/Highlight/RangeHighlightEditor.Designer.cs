using System.ComponentModel;
using System.Windows.Forms;

namespace FastReport.Olap.Forms.Highlight {
    partial class RangeHighlightEditor {
        private global::System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private FastReport.Olap.Forms.RangeControl rangeControl;
        private System.Windows.Forms.Label lblExample;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.PictureBox exampleBox;
        private System.Windows.Forms.Button btnEditStyle;
        private System.Windows.Forms.PictureBox lineBox;

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            rangeControl = new RangeControl();
            lblExample = new System.Windows.Forms.Label();
            flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            exampleBox = new System.Windows.Forms.PictureBox();
            btnEditStyle = new System.Windows.Forms.Button();
            lineBox = new System.Windows.Forms.PictureBox();
            flowLayoutPanel1.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(exampleBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lineBox)).BeginInit();
            SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flowLayoutPanel1.Controls.Add(rangeControl);
            flowLayoutPanel1.Controls.Add(lineBox);
            flowLayoutPanel1.Controls.Add(lblExample);
            flowLayoutPanel1.Controls.Add(flowLayoutPanel2);
            flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(866, 141);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // rangeControl
            // 
            rangeControl.AutoSize = true;
            rangeControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            rangeControl.Location = new System.Drawing.Point(0, 0);
            rangeControl.Margin = new System.Windows.Forms.Padding(0);
            rangeControl.Name = "rangeControl";
            rangeControl.Range = null;
            rangeControl.Size = new System.Drawing.Size(866, 27);
            rangeControl.TabIndex = 0;
            // 
            // lblExample
            // 
            lblExample.AutoSize = true;
            lblExample.Location = new System.Drawing.Point(3, 56);
            lblExample.Name = "lblExample";
            lblExample.Size = new System.Drawing.Size(35, 13);
            lblExample.TabIndex = 2;
            lblExample.Text = "label1";
            // 
            // flowLayoutPanel2
            // 
            flowLayoutPanel2.AutoSize = true;
            flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flowLayoutPanel2.Controls.Add(exampleBox);
            flowLayoutPanel2.Controls.Add(btnEditStyle);
            flowLayoutPanel2.Location = new System.Drawing.Point(3, 72);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            flowLayoutPanel2.Size = new System.Drawing.Size(257, 66);
            flowLayoutPanel2.TabIndex = 5;
            // 
            // exampleBox
            // 
            exampleBox.Location = new System.Drawing.Point(3, 3);
            exampleBox.Name = "exampleBox";
            exampleBox.Size = new System.Drawing.Size(170, 60);
            exampleBox.TabIndex = 4;
            exampleBox.TabStop = false;
            exampleBox.Paint += exampleBox_Paint;
            // 
            // btnEditStyle
            // 
            btnEditStyle.Location = new System.Drawing.Point(179, 23);
            btnEditStyle.Margin = new System.Windows.Forms.Padding(3, 23, 3, 3);
            btnEditStyle.Name = "btnEditStyle";
            btnEditStyle.Size = new System.Drawing.Size(75, 23);
            btnEditStyle.TabIndex = 5;
            btnEditStyle.Text = "button1";
            btnEditStyle.UseVisualStyleBackColor = true;
            btnEditStyle.Click += btnEditStyle_Click;
            // 
            // lineBox
            // 
            lineBox.Dock = System.Windows.Forms.DockStyle.Top;
            lineBox.Location = new System.Drawing.Point(3, 30);
            lineBox.Name = "lineBox";
            lineBox.Size = new System.Drawing.Size(860, 23);
            lineBox.TabIndex = 22;
            lineBox.TabStop = false;
            lineBox.Paint += lineBox_Paint;
            // 
            // RangeHighlightEditor
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            Controls.Add(flowLayoutPanel1);
            Name = "RangeHighlightEditor";
            Size = new System.Drawing.Size(869, 144);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(exampleBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lineBox)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
