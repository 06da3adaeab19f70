namespace FastReport.Olap.Forms.Highlight
{
    partial class BarChartNegativeEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cbAxisColor = new FastReport.Olap.Controls.ColorCombo();
            this.lblNegativeStyle = new System.Windows.Forms.Label();
            this.lblFillColor = new System.Windows.Forms.Label();
            this.cbFillColor = new FastReport.Olap.Controls.ColorCombo();
            this.cbSameFillColor = new System.Windows.Forms.CheckBox();
            this.lblFrameColor = new System.Windows.Forms.Label();
            this.cbFrameColor = new FastReport.Olap.Controls.ColorCombo();
            this.cbSameFrameColor = new System.Windows.Forms.CheckBox();
            this.lblAxisSettings = new System.Windows.Forms.Label();
            this.lblAxisPosition = new System.Windows.Forms.Label();
            this.cbAxisPosition = new System.Windows.Forms.ComboBox();
            this.lblAxisColor = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(428, 155);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(350, 155);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.cbAxisColor, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblNegativeStyle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblFillColor, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbFillColor, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbSameFillColor, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblFrameColor, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.cbFrameColor, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.cbSameFrameColor, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblAxisSettings, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblAxisPosition, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.cbAxisPosition, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblAxisColor, 0, 5);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(509, 146);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // cbAxisColor
            // 
            this.cbAxisColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbAxisColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAxisColor.FormattingEnabled = true;
            this.cbAxisColor.Location = new System.Drawing.Point(175, 122);
            this.cbAxisColor.Name = "cbAxisColor";
            this.cbAxisColor.SelectedValue = System.Drawing.Color.White;
            this.cbAxisColor.ShowEmpty = false;
            this.cbAxisColor.Size = new System.Drawing.Size(145, 21);
            this.cbAxisColor.TabIndex = 25;
            this.cbAxisColor.SelectedValueChanged += new System.EventHandler(this.cbAxisColor_SelectedValueChanged);
            // 
            // lblNegativeStyle
            // 
            this.lblNegativeStyle.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblNegativeStyle, 3);
            this.lblNegativeStyle.Location = new System.Drawing.Point(3, 3);
            this.lblNegativeStyle.Margin = new System.Windows.Forms.Padding(3);
            this.lblNegativeStyle.Name = "lblNegativeStyle";
            this.lblNegativeStyle.Size = new System.Drawing.Size(95, 13);
            this.lblNegativeStyle.TabIndex = 0;
            this.lblNegativeStyle.Text = "Negative bar style";
            // 
            // lblFillColor
            // 
            this.lblFillColor.AutoSize = true;
            this.lblFillColor.Location = new System.Drawing.Point(9, 25);
            this.lblFillColor.Margin = new System.Windows.Forms.Padding(9, 6, 3, 0);
            this.lblFillColor.Name = "lblFillColor";
            this.lblFillColor.Size = new System.Drawing.Size(51, 13);
            this.lblFillColor.TabIndex = 1;
            this.lblFillColor.Text = "Fill Color:";
            // 
            // cbFillColor
            // 
            this.cbFillColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbFillColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFillColor.FormattingEnabled = true;
            this.cbFillColor.Location = new System.Drawing.Point(175, 22);
            this.cbFillColor.Name = "cbFillColor";
            this.cbFillColor.SelectedValue = System.Drawing.Color.White;
            this.cbFillColor.ShowEmpty = false;
            this.cbFillColor.Size = new System.Drawing.Size(145, 21);
            this.cbFillColor.TabIndex = 15;
            this.cbFillColor.SelectedValueChanged += new System.EventHandler(this.cbFillColor_SelectedValueChanged);
            // 
            // cbSameFillColor
            // 
            this.cbSameFillColor.AutoSize = true;
            this.cbSameFillColor.Location = new System.Drawing.Point(326, 25);
            this.cbSameFillColor.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.cbSameFillColor.Name = "cbSameFillColor";
            this.cbSameFillColor.Size = new System.Drawing.Size(180, 17);
            this.cbSameFillColor.TabIndex = 16;
            this.cbSameFillColor.Text = "Apply same color as positive bar";
            this.cbSameFillColor.UseVisualStyleBackColor = true;
            this.cbSameFillColor.CheckedChanged += new System.EventHandler(this.cbSameFillColor_CheckedChanged);
            // 
            // lblFrameColor
            // 
            this.lblFrameColor.AutoSize = true;
            this.lblFrameColor.Location = new System.Drawing.Point(9, 52);
            this.lblFrameColor.Margin = new System.Windows.Forms.Padding(9, 6, 3, 0);
            this.lblFrameColor.Name = "lblFrameColor";
            this.lblFrameColor.Size = new System.Drawing.Size(69, 13);
            this.lblFrameColor.TabIndex = 23;
            this.lblFrameColor.Text = "Frame Color:";
            // 
            // cbFrameColor
            // 
            this.cbFrameColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbFrameColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFrameColor.FormattingEnabled = true;
            this.cbFrameColor.Location = new System.Drawing.Point(175, 49);
            this.cbFrameColor.Name = "cbFrameColor";
            this.cbFrameColor.SelectedValue = System.Drawing.Color.White;
            this.cbFrameColor.ShowEmpty = false;
            this.cbFrameColor.Size = new System.Drawing.Size(145, 21);
            this.cbFrameColor.TabIndex = 24;
            this.cbFrameColor.SelectedValueChanged += new System.EventHandler(this.cbFrameColor_SelectedValueChanged);
            // 
            // cbSameFrameColor
            // 
            this.cbSameFrameColor.AutoSize = true;
            this.cbSameFrameColor.Location = new System.Drawing.Point(326, 52);
            this.cbSameFrameColor.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.cbSameFrameColor.Name = "cbSameFrameColor";
            this.cbSameFrameColor.Size = new System.Drawing.Size(180, 17);
            this.cbSameFrameColor.TabIndex = 25;
            this.cbSameFrameColor.Text = "Apply same color as positive bar";
            this.cbSameFrameColor.UseVisualStyleBackColor = true;
            this.cbSameFrameColor.CheckedChanged += new System.EventHandler(this.cbSameFrameColor_CheckedChanged);
            // 
            // lblAxisSettings
            // 
            this.lblAxisSettings.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblAxisSettings, 3);
            this.lblAxisSettings.Location = new System.Drawing.Point(3, 76);
            this.lblAxisSettings.Margin = new System.Windows.Forms.Padding(3);
            this.lblAxisSettings.Name = "lblAxisSettings";
            this.lblAxisSettings.Size = new System.Drawing.Size(68, 13);
            this.lblAxisSettings.TabIndex = 26;
            this.lblAxisSettings.Text = "Axis settings";
            // 
            // lblAxisPosition
            // 
            this.lblAxisPosition.AutoSize = true;
            this.lblAxisPosition.Location = new System.Drawing.Point(9, 98);
            this.lblAxisPosition.Margin = new System.Windows.Forms.Padding(9, 6, 3, 0);
            this.lblAxisPosition.Name = "lblAxisPosition";
            this.lblAxisPosition.Size = new System.Drawing.Size(71, 13);
            this.lblAxisPosition.TabIndex = 27;
            this.lblAxisPosition.Text = "Axis position:";
            // 
            // cbAxisPosition
            // 
            this.cbAxisPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAxisPosition.FormattingEnabled = true;
            this.cbAxisPosition.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
            this.cbAxisPosition.Location = new System.Drawing.Point(175, 95);
            this.cbAxisPosition.Name = "cbAxisPosition";
            this.cbAxisPosition.Size = new System.Drawing.Size(145, 21);
            this.cbAxisPosition.TabIndex = 28;
            this.cbAxisPosition.SelectedIndexChanged += new System.EventHandler(this.cbAxisPosition_SelectedIndexChanged);
            // 
            // lblAxisColor
            // 
            this.lblAxisColor.AutoSize = true;
            this.lblAxisColor.Location = new System.Drawing.Point(9, 125);
            this.lblAxisColor.Margin = new System.Windows.Forms.Padding(9, 6, 3, 0);
            this.lblAxisColor.Name = "lblAxisColor";
            this.lblAxisColor.Size = new System.Drawing.Size(57, 13);
            this.lblAxisColor.TabIndex = 29;
            this.lblAxisColor.Text = "Axis color:";
            // 
            // BarChartNegativeEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(510, 185);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "BarChartNegativeEditor";
            this.Text = "Negative values and axis settings";
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

     
        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblNegativeStyle;
        private System.Windows.Forms.Label lblFillColor;
        private Controls.ColorCombo cbFillColor;
        private System.Windows.Forms.CheckBox cbSameFillColor;
        private System.Windows.Forms.Label lblFrameColor;
        private Controls.ColorCombo cbFrameColor;
        private System.Windows.Forms.CheckBox cbSameFrameColor;
        private System.Windows.Forms.Label lblAxisSettings;
        private System.Windows.Forms.Label lblAxisPosition;
        private System.Windows.Forms.ComboBox cbAxisPosition;
        private Controls.ColorCombo cbAxisColor;
        private System.Windows.Forms.Label lblAxisColor;
    }
}
