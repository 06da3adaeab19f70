using System.ComponentModel;
using System.Windows.Forms;

namespace FastReport.Olap.Forms.Highlight
{
    partial class AverageHighlightEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer

        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.flowLayoutPanel3 = new FlowLayoutPanel();
            this.lblValue = new Label();
            this.cbCondition = new ComboBox();
            this.lblAverage = new Label();
            this.lblBy = new Label();
            this.udStdDev = new NumericUpDown();
            this.lblStdDev = new Label();
            this.lblExample = new Label();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.exampleBox = new PictureBox();
            this.btnEditStyle = new Button();
            this.lineBox = new PictureBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            ((ISupportInitialize)(this.udStdDev)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            ((ISupportInitialize)(this.exampleBox)).BeginInit();
            ((ISupportInitialize)(this.lineBox)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel3);
            this.flowLayoutPanel1.Controls.Add(this.lineBox);
            this.flowLayoutPanel1.Controls.Add(this.lblExample);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel2);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(404, 147);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.Controls.Add(this.lblValue);
            this.flowLayoutPanel3.Controls.Add(this.cbCondition);
            this.flowLayoutPanel3.Controls.Add(this.lblAverage);
            this.flowLayoutPanel3.Controls.Add(this.lblBy);
            this.flowLayoutPanel3.Controls.Add(this.udStdDev);
            this.flowLayoutPanel3.Controls.Add(this.lblStdDev);
            this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(398, 27);
            this.flowLayoutPanel3.TabIndex = 7;
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.Location = new System.Drawing.Point(3, 6);
            this.lblValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(34, 13);
            this.lblValue.TabIndex = 0;
            this.lblValue.Text = "Value";
            // 
            // cbCondition
            // 
            this.cbCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCondition.FormattingEnabled = true;
            this.cbCondition.Location = new System.Drawing.Point(43, 3);
            this.cbCondition.Name = "cbCondition";
            this.cbCondition.Size = new System.Drawing.Size(121, 21);
            this.cbCondition.TabIndex = 1;
            this.cbCondition.SelectedIndexChanged += new System.EventHandler(this.cbCondition_SelectedIndexChanged);
            // 
            // lblAverage
            // 
            this.lblAverage.AutoSize = true;
            this.lblAverage.Location = new System.Drawing.Point(170, 6);
            this.lblAverage.Margin = new System.Windows.Forms.Padding(3, 6, 0, 3);
            this.lblAverage.Name = "lblAverage";
            this.lblAverage.Size = new System.Drawing.Size(46, 13);
            this.lblAverage.TabIndex = 2;
            this.lblAverage.Text = "average";
            // 
            // lblBy
            // 
            this.lblBy.AutoSize = true;
            this.lblBy.Location = new System.Drawing.Point(216, 6);
            this.lblBy.Margin = new System.Windows.Forms.Padding(0, 6, 3, 6);
            this.lblBy.Name = "lblBy";
            this.lblBy.Size = new System.Drawing.Size(18, 13);
            this.lblBy.TabIndex = 5;
            this.lblBy.Text = "by";
            // 
            // udStdDev
            // 
            this.udStdDev.DecimalPlaces = 2;
            this.udStdDev.Location = new System.Drawing.Point(240, 3);
            this.udStdDev.Name = "udStdDev";
            this.udStdDev.Size = new System.Drawing.Size(55, 20);
            this.udStdDev.TabIndex = 3;
            this.udStdDev.ValueChanged += new System.EventHandler(this.udStdDev_ValueChanged);
            // 
            // lblStdDev
            // 
            this.lblStdDev.AutoSize = true;
            this.lblStdDev.Location = new System.Drawing.Point(301, 6);
            this.lblStdDev.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.lblStdDev.Name = "lblStdDev";
            this.lblStdDev.Size = new System.Drawing.Size(94, 13);
            this.lblStdDev.TabIndex = 4;
            this.lblStdDev.Text = "standard deviation";
            // 
            // lblExample
            // 
            this.lblExample.AutoSize = true;
            this.lblExample.Location = new System.Drawing.Point(3, 62);
            this.lblExample.Name = "lblExample";
            this.lblExample.Size = new System.Drawing.Size(35, 13);
            this.lblExample.TabIndex = 2;
            this.lblExample.Text = "label1";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this.exampleBox);
            this.flowLayoutPanel2.Controls.Add(this.btnEditStyle);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 78);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(257, 66);
            this.flowLayoutPanel2.TabIndex = 5;
            // 
            // exampleBox
            // 
            this.exampleBox.Location = new System.Drawing.Point(3, 3);
            this.exampleBox.Name = "exampleBox";
            this.exampleBox.Size = new System.Drawing.Size(170, 60);
            this.exampleBox.TabIndex = 4;
            this.exampleBox.TabStop = false;
            this.exampleBox.Paint += new System.Windows.Forms.PaintEventHandler(this.exampleBox_Paint);
            // 
            // btnEditStyle
            // 
            this.btnEditStyle.Location = new System.Drawing.Point(179, 23);
            this.btnEditStyle.Margin = new System.Windows.Forms.Padding(3, 23, 3, 3);
            this.btnEditStyle.Name = "btnEditStyle";
            this.btnEditStyle.Size = new System.Drawing.Size(75, 23);
            this.btnEditStyle.TabIndex = 5;
            this.btnEditStyle.Text = "button1";
            this.btnEditStyle.UseVisualStyleBackColor = true;
            this.btnEditStyle.Click += new System.EventHandler(this.btnEditStyle_Click);
            // 
            // lineBox
            // 
            this.lineBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.lineBox.Location = new System.Drawing.Point(3, 36);
            this.lineBox.Name = "lineBox";
            this.lineBox.Size = new System.Drawing.Size(398, 23);
            this.lineBox.TabIndex = 8;
            this.lineBox.TabStop = false;
            this.lineBox.Paint += new System.Windows.Forms.PaintEventHandler(this.lineBox_Paint);
            // 
            // AverageHighlightEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "AverageHighlightEditor";
            this.Size = new System.Drawing.Size(407, 150);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udStdDev)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.exampleBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lineBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        #endregion
    }
}
