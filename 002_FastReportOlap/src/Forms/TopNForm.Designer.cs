namespace FastReport.Olap.Forms
{
    partial class TopNForm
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblDimension = new System.Windows.Forms.Label();
            this.lblMeasure = new System.Windows.Forms.Label();
            this.lblShow = new System.Windows.Forms.Label();
            this.cbDimension = new System.Windows.Forms.ComboBox();
            this.cbMeasure = new System.Windows.Forms.ComboBox();
            this.cbTopType = new System.Windows.Forms.ComboBox();
            this.udTopCount = new System.Windows.Forms.NumericUpDown();
            this.cbCreateOthers = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udTopCount)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(240, 127);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(162, 127);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.lblDimension, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblMeasure, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblShow, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.cbDimension, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbMeasure, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.cbTopType, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.udTopCount, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.cbCreateOthers, 0, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(7, 7);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(308, 111);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // lblDimension
            // 
            this.lblDimension.AutoSize = true;
            this.lblDimension.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDimension.Location = new System.Drawing.Point(3, 0);
            this.lblDimension.Name = "lblDimension";
            this.lblDimension.Size = new System.Drawing.Size(86, 27);
            this.lblDimension.TabIndex = 0;
            this.lblDimension.Text = "label1";
            this.lblDimension.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMeasure
            // 
            this.lblMeasure.AutoSize = true;
            this.lblMeasure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMeasure.Location = new System.Drawing.Point(3, 27);
            this.lblMeasure.Name = "lblMeasure";
            this.lblMeasure.Size = new System.Drawing.Size(86, 27);
            this.lblMeasure.TabIndex = 1;
            this.lblMeasure.Text = "label2";
            this.lblMeasure.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblShow
            // 
            this.lblShow.AutoSize = true;
            this.lblShow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblShow.Location = new System.Drawing.Point(3, 54);
            this.lblShow.Name = "lblShow";
            this.lblShow.Size = new System.Drawing.Size(86, 27);
            this.lblShow.TabIndex = 2;
            this.lblShow.Text = "label3";
            this.lblShow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbDimension
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.cbDimension, 2);
            this.cbDimension.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbDimension.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDimension.FormattingEnabled = true;
            this.cbDimension.Location = new System.Drawing.Point(95, 3);
            this.cbDimension.Name = "cbDimension";
            this.cbDimension.Size = new System.Drawing.Size(210, 21);
            this.cbDimension.TabIndex = 3;
            // 
            // cbMeasure
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.cbMeasure, 2);
            this.cbMeasure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbMeasure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMeasure.FormattingEnabled = true;
            this.cbMeasure.Location = new System.Drawing.Point(95, 30);
            this.cbMeasure.Name = "cbMeasure";
            this.cbMeasure.Size = new System.Drawing.Size(210, 21);
            this.cbMeasure.TabIndex = 4;
            // 
            // cbTopType
            // 
            this.cbTopType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbTopType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTopType.FormattingEnabled = true;
            this.cbTopType.Location = new System.Drawing.Point(156, 57);
            this.cbTopType.Name = "cbTopType";
            this.cbTopType.Size = new System.Drawing.Size(149, 21);
            this.cbTopType.TabIndex = 5;
            // 
            // udTopCount
            // 
            this.udTopCount.Location = new System.Drawing.Point(95, 57);
            this.udTopCount.Name = "udTopCount";
            this.udTopCount.Size = new System.Drawing.Size(55, 20);
            this.udTopCount.TabIndex = 6;
            this.udTopCount.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // cbCreateOthers
            // 
            this.cbCreateOthers.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.cbCreateOthers, 3);
            this.cbCreateOthers.Location = new System.Drawing.Point(3, 84);
            this.cbCreateOthers.Name = "cbCreateOthers";
            this.cbCreateOthers.Size = new System.Drawing.Size(77, 17);
            this.cbCreateOthers.TabIndex = 7;
            this.cbCreateOthers.Text = "checkBox1";
            this.cbCreateOthers.UseVisualStyleBackColor = true;
            // 
            // TopNForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(322, 157);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TopNForm";
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udTopCount)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblDimension;
        private System.Windows.Forms.Label lblMeasure;
        private System.Windows.Forms.Label lblShow;
        private System.Windows.Forms.ComboBox cbDimension;
        private System.Windows.Forms.ComboBox cbMeasure;
        private System.Windows.Forms.ComboBox cbTopType;
        private System.Windows.Forms.NumericUpDown udTopCount;
        private System.Windows.Forms.CheckBox cbCreateOthers;
    }
}
