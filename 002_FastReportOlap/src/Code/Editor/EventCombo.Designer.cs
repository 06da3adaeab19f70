namespace FastReport.Olap.Code.Editor
{
  partial class EventCombo
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button btn;
    private System.Windows.Forms.ComboBox combo;

    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.btn = new System.Windows.Forms.Button();
      this.combo = new System.Windows.Forms.ComboBox();
      this.SuspendLayout();
      // 
      // btn
      // 
      this.btn.Dock = System.Windows.Forms.DockStyle.Right;
      this.btn.Location = new System.Drawing.Point(271, 0);
      this.btn.Margin = new System.Windows.Forms.Padding(0);
      this.btn.Name = "btn";
      this.btn.Size = new System.Drawing.Size(28, 21);
      this.btn.TabIndex = 14;
      this.btn.Text = "...";
      this.btn.UseVisualStyleBackColor = true;
      this.btn.Click += new System.EventHandler(this.btn_Click);
      // 
      // combo
      // 
      this.combo.Dock = System.Windows.Forms.DockStyle.Fill;
      this.combo.FormattingEnabled = true;
      this.combo.Location = new System.Drawing.Point(0, 0);
      this.combo.Margin = new System.Windows.Forms.Padding(9, 3, 3, 3);
      this.combo.Name = "combo";
      this.combo.Size = new System.Drawing.Size(271, 21);
      this.combo.TabIndex = 15;
      // 
      // EventCombo
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.combo);
      this.Controls.Add(this.btn);
      this.Name = "EventCombo";
      this.Size = new System.Drawing.Size(299, 21);
      this.ResumeLayout(false);
    }
  }
}
