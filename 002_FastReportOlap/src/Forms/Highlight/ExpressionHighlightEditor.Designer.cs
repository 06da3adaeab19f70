namespace FastReport.Olap.Forms.Highlight 
{

    partial class ExpressionHighlightEditor 
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lblExample;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.PictureBox exampleBox;
        private System.Windows.Forms.Button btnEditStyle;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Label lblExpression;
        private System.Windows.Forms.Button btn;
        private System.Windows.Forms.TextBox edExpression;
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
            this.lblExpression = new System.Windows.Forms.Label();
            this.edExpression = new System.Windows.Forms.TextBox();
            this.btn = new System.Windows.Forms.Button();
            this.lblExample = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.exampleBox = new System.Windows.Forms.PictureBox();
            this.btnEditStyle = new System.Windows.Forms.Button();
            this.lineBox = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.exampleBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lineBox)).BeginInit();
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
            this.flowLayoutPanel1.Size = new System.Drawing.Size(474, 146);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.Controls.Add(this.lblExpression);
            this.flowLayoutPanel3.Controls.Add(this.edExpression);
            this.flowLayoutPanel3.Controls.Add(this.btn);
            this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(468, 26);
            this.flowLayoutPanel3.TabIndex = 7;
            // 
            // lblExpression
            // 
            this.lblExpression.AutoSize = true;
            this.lblExpression.Location = new System.Drawing.Point(3, 6);
            this.lblExpression.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lblExpression.Name = "lblExpression";
            this.lblExpression.Size = new System.Drawing.Size(58, 13);
            this.lblExpression.TabIndex = 0;
            this.lblExpression.Text = "Expression";
            // 
            // edExpression
            // 
            this.edExpression.Location = new System.Drawing.Point(67, 3);
            this.edExpression.Name = "edExpression";
            this.edExpression.Size = new System.Drawing.Size(371, 20);
            this.edExpression.TabIndex = 19;
            this.edExpression.TextChanged += new System.EventHandler(this.edExpression_TextChanged);
            // 
            // btn
            // 
            this.btn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn.Location = new System.Drawing.Point(441, 0);
            this.btn.Margin = new System.Windows.Forms.Padding(0);
            this.btn.Name = "btn";
            this.btn.Size = new System.Drawing.Size(27, 26);
            this.btn.TabIndex = 18;
            this.btn.Text = "...";
            this.btn.UseVisualStyleBackColor = true;
            this.btn.Click += new System.EventHandler(this.btn_Click);
            // 
            // lblExample
            // 
            this.lblExample.AutoSize = true;
            this.lblExample.Location = new System.Drawing.Point(3, 61);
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
            this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 77);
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
            this.lineBox.Location = new System.Drawing.Point(3, 35);
            this.lineBox.Name = "lineBox";
            this.lineBox.Size = new System.Drawing.Size(468, 23);
            this.lineBox.TabIndex = 21;
            this.lineBox.TabStop = false;
            this.lineBox.Paint += new System.Windows.Forms.PaintEventHandler(this.lineBox_Paint);
            // 
            // ExpressionHighlightEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "ExpressionHighlightEditor";
            this.Size = new System.Drawing.Size(477, 149);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.exampleBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lineBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
