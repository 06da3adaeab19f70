namespace FastReport.Olap.Forms.Highlight 
{

    partial class TopHighlightEditor 
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lblExample;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.PictureBox exampleBox;
        private System.Windows.Forms.Button btnEditStyle;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.ComboBox cbTopType;
        private System.Windows.Forms.NumericUpDown udTopCount;
        private System.Windows.Forms.CheckBox cbPercent;
        private System.Windows.Forms.PictureBox lineBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.cbTopType = new System.Windows.Forms.ComboBox();
            this.udTopCount = new System.Windows.Forms.NumericUpDown();
            this.cbPercent = new System.Windows.Forms.CheckBox();
            this.lineBox = new System.Windows.Forms.PictureBox();
            this.lblExample = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.exampleBox = new System.Windows.Forms.PictureBox();
            this.btnEditStyle = new System.Windows.Forms.Button();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udTopCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lineBox)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.exampleBox)).BeginInit();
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
            this.flowLayoutPanel1.Size = new System.Drawing.Size(263, 147);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.Controls.Add(this.cbTopType);
            this.flowLayoutPanel3.Controls.Add(this.udTopCount);
            this.flowLayoutPanel3.Controls.Add(this.cbPercent);
            this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(257, 27);
            this.flowLayoutPanel3.TabIndex = 7;
            // 
            // cbTopType
            // 
            this.cbTopType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTopType.FormattingEnabled = true;
            this.cbTopType.Location = new System.Drawing.Point(3, 3);
            this.cbTopType.Name = "cbTopType";
            this.cbTopType.Size = new System.Drawing.Size(121, 21);
            this.cbTopType.TabIndex = 1;
            this.cbTopType.SelectedIndexChanged += new System.EventHandler(this.cbTopType_SelectedIndexChanged);
            // 
            // udTopCount
            // 
            this.udTopCount.Location = new System.Drawing.Point(130, 3);
            this.udTopCount.Name = "udTopCount";
            this.udTopCount.Size = new System.Drawing.Size(55, 20);
            this.udTopCount.TabIndex = 2;
            this.udTopCount.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.udTopCount.ValueChanged += new System.EventHandler(this.udTopCount_ValueChanged);
            // 
            // cbPercent
            // 
            this.cbPercent.AutoSize = true;
            this.cbPercent.Location = new System.Drawing.Point(191, 5);
            this.cbPercent.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.cbPercent.Name = "cbPercent";
            this.cbPercent.Size = new System.Drawing.Size(34, 17);
            this.cbPercent.TabIndex = 3;
            this.cbPercent.Text = "&%";
            this.cbPercent.UseVisualStyleBackColor = true;
            this.cbPercent.CheckedChanged += new System.EventHandler(this.cbPercent_CheckedChanged);
            // 
            // lineBox
            // 
            this.lineBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.lineBox.Location = new System.Drawing.Point(3, 36);
            this.lineBox.Name = "lineBox";
            this.lineBox.Size = new System.Drawing.Size(257, 23);
            this.lineBox.TabIndex = 24;
            this.lineBox.TabStop = false;
            this.lineBox.Paint += new System.Windows.Forms.PaintEventHandler(this.lineBox_Paint);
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
            // TopHighlightEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "TopHighlightEditor";
            this.Size = new System.Drawing.Size(266, 150);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udTopCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lineBox)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.exampleBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
