using System;
#if true
namespace FastReport.BG.Forms
{
    partial class NodeEditorForm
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
            this.lblTaskName = new System.Windows.Forms.Label();
            this.tbTaskName = new System.Windows.Forms.TextBox();
            this.lblSD = new System.Windows.Forms.Label();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.lblED = new System.Windows.Forms.Label();
            this.lblIndex = new System.Windows.Forms.Label();
            this.cbResource = new System.Windows.Forms.ComboBox();
            this.tbAddNew = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnOkMain = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(110, 223);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(-200, 223);
            this.btnOk.Margin = new System.Windows.Forms.Padding(2);
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOk.Click += new System.EventHandler(this.btnOkMain_Click);
            // 
            // lblTaskName
            // 
            this.lblTaskName.AutoSize = true;
            this.lblTaskName.Location = new System.Drawing.Point(12, 10);
            this.lblTaskName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblTaskName.Name = "lblTaskName";
            this.lblTaskName.Size = new System.Drawing.Size(58, 13);
            this.lblTaskName.TabIndex = 5;
            this.lblTaskName.Text = "Task name";
            // 
            // tbTaskName
            // 
            this.tbTaskName.Location = new System.Drawing.Point(15, 25);
            this.tbTaskName.Margin = new System.Windows.Forms.Padding(2);
            this.tbTaskName.Name = "tbTaskName";
            this.tbTaskName.Size = new System.Drawing.Size(161, 20);
            this.tbTaskName.TabIndex = 6;
            this.tbTaskName.TextChanged += new System.EventHandler(this.tbTaskName_TextChanged);
            // 
            // lblSD
            // 
            this.lblSD.AutoSize = true;
            this.lblSD.Location = new System.Drawing.Point(12, 54);
            this.lblSD.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSD.Name = "lblSD";
            this.lblSD.Size = new System.Drawing.Size(56, 13);
            this.lblSD.TabIndex = 7;
            this.lblSD.Text = "Start date";
            // 
            // dtpStart
            // 
            this.dtpStart.CustomFormat = "dd MMMM yyyy HH:mm tt";
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStart.Location = new System.Drawing.Point(15, 69);
            this.dtpStart.Margin = new System.Windows.Forms.Padding(2);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.ShowUpDown = true;
            this.dtpStart.Size = new System.Drawing.Size(161, 20);
            this.dtpStart.TabIndex = 8;
            this.dtpStart.ValueChanged += new System.EventHandler(this.dtpStart_ValueChanged);
            // 
            // dtpEnd
            // 
            this.dtpEnd.CustomFormat = "dd MMMM yyyy HH:mm tt";
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEnd.Location = new System.Drawing.Point(15, 116);
            this.dtpEnd.Margin = new System.Windows.Forms.Padding(2);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.ShowUpDown = true;
            this.dtpEnd.Size = new System.Drawing.Size(161, 20);
            this.dtpEnd.TabIndex = 10;
            this.dtpEnd.ValueChanged += new System.EventHandler(this.dtpEnd_ValueChanged);
            // 
            // lblED
            // 
            this.lblED.AutoSize = true;
            this.lblED.Location = new System.Drawing.Point(12, 101);
            this.lblED.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblED.Name = "lblED";
            this.lblED.Size = new System.Drawing.Size(50, 13);
            this.lblED.TabIndex = 9;
            this.lblED.Text = "End date";
            // 
            // lblIndex
            // 
            this.lblIndex.AutoSize = true;
            this.lblIndex.Location = new System.Drawing.Point(12, 148);
            this.lblIndex.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblIndex.Name = "lblIndex";
            this.lblIndex.Size = new System.Drawing.Size(52, 13);
            this.lblIndex.TabIndex = 11;
            this.lblIndex.Text = "Resource";
            // 
            // cbResource
            // 
            this.cbResource.FormattingEnabled = true;
            this.cbResource.Location = new System.Drawing.Point(15, 164);
            this.cbResource.Name = "cbResource";
            this.cbResource.Size = new System.Drawing.Size(161, 21);
            this.cbResource.TabIndex = 13;
            this.cbResource.SelectedIndexChanged += new System.EventHandler(this.cbResource_SelectedIndexChanged);
            // 
            // tbAddNew
            // 
            this.tbAddNew.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbAddNew.Location = new System.Drawing.Point(15, 196);
            this.tbAddNew.Name = "tbAddNew";
            this.tbAddNew.Size = new System.Drawing.Size(133, 22);
            this.tbAddNew.TabIndex = 14;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(154, 196);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(22, 22);
            this.btnAdd.TabIndex = 15;
            this.btnAdd.Text = "+";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnOkMain
            // 
            this.btnOkMain.Location = new System.Drawing.Point(32, 223);
            this.btnOkMain.Name = "btnOkMain";
            this.btnOkMain.Size = new System.Drawing.Size(75, 23);
            this.btnOkMain.TabIndex = 16;
            this.btnOkMain.Tag = "";
            this.btnOkMain.Text = "Ok";
            this.btnOkMain.UseVisualStyleBackColor = true;
            this.btnOkMain.Click += new System.EventHandler(this.btnOkMain_Click);
            // 
            // NodeEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(194, 259);
            this.Controls.Add(this.btnOkMain);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.tbAddNew);
            this.Controls.Add(this.cbResource);
            this.Controls.Add(this.lblIndex);
            this.Controls.Add(this.dtpEnd);
            this.Controls.Add(this.lblED);
            this.Controls.Add(this.dtpStart);
            this.Controls.Add(this.lblSD);
            this.Controls.Add(this.tbTaskName);
            this.Controls.Add(this.lblTaskName);
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "NodeEditorForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Text = "NodeEditorForm";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NodeEditorForm_KeyDown);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.lblTaskName, 0);
            this.Controls.SetChildIndex(this.tbTaskName, 0);
            this.Controls.SetChildIndex(this.lblSD, 0);
            this.Controls.SetChildIndex(this.dtpStart, 0);
            this.Controls.SetChildIndex(this.lblED, 0);
            this.Controls.SetChildIndex(this.dtpEnd, 0);
            this.Controls.SetChildIndex(this.lblIndex, 0);
            this.Controls.SetChildIndex(this.cbResource, 0);
            this.Controls.SetChildIndex(this.tbAddNew, 0);
            this.Controls.SetChildIndex(this.btnAdd, 0);
            this.Controls.SetChildIndex(this.btnOkMain, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblTaskName;
        private System.Windows.Forms.TextBox tbTaskName;
        private System.Windows.Forms.Label lblSD;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private System.Windows.Forms.Label lblED;
        private System.Windows.Forms.Label lblIndex;
        private System.Windows.Forms.ComboBox cbResource;
        private System.Windows.Forms.TextBox tbAddNew;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnOkMain;
    }
}
#endif
