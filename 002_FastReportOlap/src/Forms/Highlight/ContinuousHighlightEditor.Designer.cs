namespace FastReport.Olap.Forms.Highlight
{
  partial class ContinuousHighlightEditor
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
      this.cbHighlightKind = new System.Windows.Forms.ComboBox();
      this.lblHighlightKind = new System.Windows.Forms.Label();
      this.cbShowCellValue = new System.Windows.Forms.CheckBox();
      this.tableControl = new System.Windows.Forms.TableLayoutPanel();
      this.lblValue = new System.Windows.Forms.Label();
      this.lblMinValue = new System.Windows.Forms.Label();
      this.lblMidValue = new System.Windows.Forms.Label();
      this.lblMaxValue = new System.Windows.Forms.Label();
      this.lblType = new System.Windows.Forms.Label();
      this.cbMinValueType = new System.Windows.Forms.ComboBox();
      this.cbMidValueType = new System.Windows.Forms.ComboBox();
      this.cbMaxValueType = new System.Windows.Forms.ComboBox();
      this.edMinValue = new System.Windows.Forms.TextBox();
      this.edMidValue = new System.Windows.Forms.TextBox();
      this.edMaxValue = new System.Windows.Forms.TextBox();
      this.cbMinValueColor = new FastReport.Olap.Controls.ColorCombo();
      this.lblColor = new System.Windows.Forms.Label();
      this.cbGradientDraw = new System.Windows.Forms.CheckBox();
      this.lblIconSet = new System.Windows.Forms.Label();
      this.cbFrameColor = new FastReport.Olap.Controls.ColorCombo();
      this.cbMidValueColor = new FastReport.Olap.Controls.ColorCombo();
      this.cbMaxValueColor = new FastReport.Olap.Controls.ColorCombo();
      this.lblFrameColor = new System.Windows.Forms.Label();
      this.cbIconSet = new System.Windows.Forms.ComboBox();
      this.btnReverseOrder = new System.Windows.Forms.Button();
      this.lblExample = new System.Windows.Forms.Label();
      this.pbExample = new System.Windows.Forms.PictureBox();
      this.examplePanel = new System.Windows.Forms.FlowLayoutPanel();
      this.outerPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.btnNegative = new System.Windows.Forms.Button();
      this.tableControl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbExample)).BeginInit();
      this.examplePanel.SuspendLayout();
      this.outerPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // cbHighlightKind
      // 
      this.cbHighlightKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbHighlightKind.FormattingEnabled = true;
      this.cbHighlightKind.Location = new System.Drawing.Point(93, 3);
      this.cbHighlightKind.Name = "cbHighlightKind";
      this.cbHighlightKind.Size = new System.Drawing.Size(145, 21);
      this.cbHighlightKind.TabIndex = 0;
      this.cbHighlightKind.SelectedIndexChanged += new System.EventHandler(this.cbHighlightKind_SelectedIndexChanged);
      // 
      // lblHighlightKind
      // 
      this.lblHighlightKind.AutoSize = true;
      this.lblHighlightKind.Location = new System.Drawing.Point(0, 6);
      this.lblHighlightKind.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
      this.lblHighlightKind.Name = "lblHighlightKind";
      this.lblHighlightKind.Size = new System.Drawing.Size(35, 13);
      this.lblHighlightKind.TabIndex = 1;
      this.lblHighlightKind.Text = "label1";
      // 
      // cbShowCellValue
      // 
      this.cbShowCellValue.AutoSize = true;
      this.cbShowCellValue.Location = new System.Drawing.Point(395, 5);
      this.cbShowCellValue.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
      this.cbShowCellValue.Name = "cbShowCellValue";
      this.cbShowCellValue.Size = new System.Drawing.Size(80, 17);
      this.cbShowCellValue.TabIndex = 2;
      this.cbShowCellValue.Text = "checkBox1";
      this.cbShowCellValue.UseVisualStyleBackColor = true;
      this.cbShowCellValue.CheckedChanged += new System.EventHandler(this.cbShowCellValue_CheckedChanged);
      // 
      // tableControl
      // 
      this.tableControl.AutoSize = true;
      this.tableControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tableControl.ColumnCount = 4;
      this.tableControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
      this.tableControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableControl.Controls.Add(this.lblValue, 0, 3);
      this.tableControl.Controls.Add(this.lblHighlightKind, 0, 0);
      this.tableControl.Controls.Add(this.cbHighlightKind, 1, 0);
      this.tableControl.Controls.Add(this.lblMinValue, 1, 1);
      this.tableControl.Controls.Add(this.lblMidValue, 2, 1);
      this.tableControl.Controls.Add(this.lblMaxValue, 3, 1);
      this.tableControl.Controls.Add(this.lblType, 0, 2);
      this.tableControl.Controls.Add(this.cbMinValueType, 1, 2);
      this.tableControl.Controls.Add(this.cbMidValueType, 2, 2);
      this.tableControl.Controls.Add(this.cbMaxValueType, 3, 2);
      this.tableControl.Controls.Add(this.cbShowCellValue, 3, 0);
      this.tableControl.Controls.Add(this.edMinValue, 1, 3);
      this.tableControl.Controls.Add(this.edMidValue, 2, 3);
      this.tableControl.Controls.Add(this.edMaxValue, 3, 3);
      this.tableControl.Controls.Add(this.cbMinValueColor, 1, 4);
      this.tableControl.Controls.Add(this.lblColor, 0, 4);
      this.tableControl.Controls.Add(this.cbGradientDraw, 2, 0);
      this.tableControl.Controls.Add(this.lblIconSet, 0, 7);
      this.tableControl.Controls.Add(this.cbFrameColor, 1, 6);
      this.tableControl.Controls.Add(this.cbMidValueColor, 2, 4);
      this.tableControl.Controls.Add(this.cbMaxValueColor, 3, 4);
      this.tableControl.Controls.Add(this.lblFrameColor, 0, 6);
      this.tableControl.Controls.Add(this.cbIconSet, 1, 7);
      this.tableControl.Controls.Add(this.btnReverseOrder, 2, 7);
      this.tableControl.Controls.Add(this.btnNegative, 3, 6);
      this.tableControl.Location = new System.Drawing.Point(3, 3);
      this.tableControl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.tableControl.Name = "tableControl";
      this.tableControl.RowCount = 8;
      this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableControl.Size = new System.Drawing.Size(543, 184);
      this.tableControl.TabIndex = 3;
      // 
      // lblValue
      // 
      this.lblValue.AutoSize = true;
      this.lblValue.Location = new System.Drawing.Point(0, 79);
      this.lblValue.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
      this.lblValue.Name = "lblValue";
      this.lblValue.Size = new System.Drawing.Size(35, 13);
      this.lblValue.TabIndex = 10;
      this.lblValue.Text = "label1";
      // 
      // lblMinValue
      // 
      this.lblMinValue.AutoSize = true;
      this.lblMinValue.Location = new System.Drawing.Point(93, 33);
      this.lblMinValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
      this.lblMinValue.Name = "lblMinValue";
      this.lblMinValue.Size = new System.Drawing.Size(35, 13);
      this.lblMinValue.TabIndex = 3;
      this.lblMinValue.Text = "label1";
      // 
      // lblMidValue
      // 
      this.lblMidValue.AutoSize = true;
      this.lblMidValue.Location = new System.Drawing.Point(244, 33);
      this.lblMidValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
      this.lblMidValue.Name = "lblMidValue";
      this.lblMidValue.Size = new System.Drawing.Size(35, 13);
      this.lblMidValue.TabIndex = 4;
      this.lblMidValue.Text = "label2";
      // 
      // lblMaxValue
      // 
      this.lblMaxValue.AutoSize = true;
      this.lblMaxValue.Location = new System.Drawing.Point(395, 33);
      this.lblMaxValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
      this.lblMaxValue.Name = "lblMaxValue";
      this.lblMaxValue.Size = new System.Drawing.Size(35, 13);
      this.lblMaxValue.TabIndex = 5;
      this.lblMaxValue.Text = "label3";
      // 
      // lblType
      // 
      this.lblType.AutoSize = true;
      this.lblType.Location = new System.Drawing.Point(0, 52);
      this.lblType.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
      this.lblType.Name = "lblType";
      this.lblType.Size = new System.Drawing.Size(35, 13);
      this.lblType.TabIndex = 6;
      this.lblType.Text = "label1";
      // 
      // cbMinValueType
      // 
      this.cbMinValueType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbMinValueType.FormattingEnabled = true;
      this.cbMinValueType.Location = new System.Drawing.Point(93, 49);
      this.cbMinValueType.Name = "cbMinValueType";
      this.cbMinValueType.Size = new System.Drawing.Size(145, 21);
      this.cbMinValueType.TabIndex = 7;
      this.cbMinValueType.SelectedIndexChanged += new System.EventHandler(this.cbMinValueType_SelectedIndexChanged);
      // 
      // cbMidValueType
      // 
      this.cbMidValueType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbMidValueType.FormattingEnabled = true;
      this.cbMidValueType.Location = new System.Drawing.Point(244, 49);
      this.cbMidValueType.Name = "cbMidValueType";
      this.cbMidValueType.Size = new System.Drawing.Size(145, 21);
      this.cbMidValueType.TabIndex = 8;
      this.cbMidValueType.SelectedIndexChanged += new System.EventHandler(this.cbMidValueType_SelectedIndexChanged);
      // 
      // cbMaxValueType
      // 
      this.cbMaxValueType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbMaxValueType.FormattingEnabled = true;
      this.cbMaxValueType.Location = new System.Drawing.Point(395, 49);
      this.cbMaxValueType.Name = "cbMaxValueType";
      this.cbMaxValueType.Size = new System.Drawing.Size(145, 21);
      this.cbMaxValueType.TabIndex = 9;
      this.cbMaxValueType.SelectedIndexChanged += new System.EventHandler(this.cbMaxValueType_SelectedIndexChanged);
      // 
      // edMinValue
      // 
      this.edMinValue.Location = new System.Drawing.Point(93, 76);
      this.edMinValue.Name = "edMinValue";
      this.edMinValue.Size = new System.Drawing.Size(145, 20);
      this.edMinValue.TabIndex = 11;
      this.edMinValue.TextChanged += new System.EventHandler(this.edMinValue_TextChanged);
      // 
      // edMidValue
      // 
      this.edMidValue.Location = new System.Drawing.Point(244, 76);
      this.edMidValue.Name = "edMidValue";
      this.edMidValue.Size = new System.Drawing.Size(145, 20);
      this.edMidValue.TabIndex = 12;
      this.edMidValue.TextChanged += new System.EventHandler(this.edMidValue_TextChanged);
      // 
      // edMaxValue
      // 
      this.edMaxValue.Location = new System.Drawing.Point(395, 76);
      this.edMaxValue.Name = "edMaxValue";
      this.edMaxValue.Size = new System.Drawing.Size(145, 20);
      this.edMaxValue.TabIndex = 13;
      this.edMaxValue.TextChanged += new System.EventHandler(this.edMaxValue_TextChanged);
      // 
      // cbMinValueColor
      // 
      this.cbMinValueColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbMinValueColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbMinValueColor.FormattingEnabled = true;
      this.cbMinValueColor.Location = new System.Drawing.Point(93, 102);
      this.cbMinValueColor.Name = "cbMinValueColor";
      this.cbMinValueColor.SelectedValue = System.Drawing.Color.White;
      this.cbMinValueColor.ShowEmpty = false;
      this.cbMinValueColor.Size = new System.Drawing.Size(145, 21);
      this.cbMinValueColor.TabIndex = 14;
      this.cbMinValueColor.SelectedValueChanged += new System.EventHandler(this.cbMinValueColor_SelectedValueChanged);
      // 
      // lblColor
      // 
      this.lblColor.AutoSize = true;
      this.lblColor.Location = new System.Drawing.Point(0, 105);
      this.lblColor.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
      this.lblColor.Name = "lblColor";
      this.lblColor.Size = new System.Drawing.Size(35, 13);
      this.lblColor.TabIndex = 17;
      this.lblColor.Text = "label1";
      // 
      // cbGradientDraw
      // 
      this.cbGradientDraw.AutoSize = true;
      this.cbGradientDraw.Location = new System.Drawing.Point(244, 5);
      this.cbGradientDraw.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
      this.cbGradientDraw.Name = "cbGradientDraw";
      this.cbGradientDraw.Size = new System.Drawing.Size(80, 17);
      this.cbGradientDraw.TabIndex = 20;
      this.cbGradientDraw.Text = "checkBox1";
      this.cbGradientDraw.UseVisualStyleBackColor = true;
      this.cbGradientDraw.CheckedChanged += new System.EventHandler(this.cbGradientDraw_CheckedChanged);
      // 
      // lblIconSet
      // 
      this.lblIconSet.AutoSize = true;
      this.lblIconSet.Location = new System.Drawing.Point(0, 161);
      this.lblIconSet.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
      this.lblIconSet.Name = "lblIconSet";
      this.lblIconSet.Size = new System.Drawing.Size(35, 13);
      this.lblIconSet.TabIndex = 23;
      this.lblIconSet.Text = "label1";
      // 
      // cbFrameColor
      // 
      this.cbFrameColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbFrameColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbFrameColor.FormattingEnabled = true;
      this.cbFrameColor.Location = new System.Drawing.Point(93, 129);
      this.cbFrameColor.Name = "cbFrameColor";
      this.cbFrameColor.SelectedValue = System.Drawing.Color.White;
      this.cbFrameColor.ShowEmpty = false;
      this.cbFrameColor.Size = new System.Drawing.Size(145, 21);
      this.cbFrameColor.TabIndex = 22;
      this.cbFrameColor.SelectedValueChanged += new System.EventHandler(this.cbFrameColor_SelectedValueChanged);
      // 
      // cbMidValueColor
      // 
      this.cbMidValueColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbMidValueColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbMidValueColor.FormattingEnabled = true;
      this.cbMidValueColor.Location = new System.Drawing.Point(244, 102);
      this.cbMidValueColor.Name = "cbMidValueColor";
      this.cbMidValueColor.SelectedValue = System.Drawing.Color.White;
      this.cbMidValueColor.ShowEmpty = false;
      this.cbMidValueColor.Size = new System.Drawing.Size(145, 21);
      this.cbMidValueColor.TabIndex = 15;
      this.cbMidValueColor.SelectedValueChanged += new System.EventHandler(this.cbMidValueColor_SelectedValueChanged);
      // 
      // cbMaxValueColor
      // 
      this.cbMaxValueColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbMaxValueColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbMaxValueColor.FormattingEnabled = true;
      this.cbMaxValueColor.Location = new System.Drawing.Point(395, 102);
      this.cbMaxValueColor.Name = "cbMaxValueColor";
      this.cbMaxValueColor.SelectedValue = System.Drawing.Color.White;
      this.cbMaxValueColor.ShowEmpty = false;
      this.cbMaxValueColor.Size = new System.Drawing.Size(145, 21);
      this.cbMaxValueColor.TabIndex = 16;
      this.cbMaxValueColor.SelectedValueChanged += new System.EventHandler(this.cbMaxValueColor_SelectedValueChanged);
      // 
      // lblFrameColor
      // 
      this.lblFrameColor.AutoSize = true;
      this.lblFrameColor.Location = new System.Drawing.Point(0, 132);
      this.lblFrameColor.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
      this.lblFrameColor.Name = "lblFrameColor";
      this.lblFrameColor.Size = new System.Drawing.Size(35, 13);
      this.lblFrameColor.TabIndex = 21;
      this.lblFrameColor.Text = "label1";
      // 
      // cbIconSet
      // 
      this.cbIconSet.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbIconSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbIconSet.FormattingEnabled = true;
      this.cbIconSet.Location = new System.Drawing.Point(93, 158);
      this.cbIconSet.Name = "cbIconSet";
      this.cbIconSet.Size = new System.Drawing.Size(145, 21);
      this.cbIconSet.TabIndex = 24;
      this.cbIconSet.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbIconSet_DrawItem);
      this.cbIconSet.SelectedIndexChanged += new System.EventHandler(this.cbIconSet_SelectedIndexChanged);
      // 
      // btnReverseOrder
      // 
      this.btnReverseOrder.Location = new System.Drawing.Point(244, 158);
      this.btnReverseOrder.Name = "btnReverseOrder";
      this.btnReverseOrder.Size = new System.Drawing.Size(100, 23);
      this.btnReverseOrder.TabIndex = 25;
      this.btnReverseOrder.Text = "button1";
      this.btnReverseOrder.UseVisualStyleBackColor = true;
      this.btnReverseOrder.Click += new System.EventHandler(this.btnReverseOrder_Click);
      // 
      // lblExample
      // 
      this.lblExample.AutoSize = true;
      this.lblExample.Location = new System.Drawing.Point(0, 6);
      this.lblExample.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
      this.lblExample.MaximumSize = new System.Drawing.Size(87, 0);
      this.lblExample.MinimumSize = new System.Drawing.Size(87, 0);
      this.lblExample.Name = "lblExample";
      this.lblExample.Size = new System.Drawing.Size(87, 13);
      this.lblExample.TabIndex = 18;
      this.lblExample.Text = "label1";
      // 
      // pbExample
      // 
      this.pbExample.Location = new System.Drawing.Point(93, 3);
      this.pbExample.MinimumSize = new System.Drawing.Size(145, 25);
      this.pbExample.Name = "pbExample";
      this.pbExample.Size = new System.Drawing.Size(296, 25);
      this.pbExample.TabIndex = 20;
      this.pbExample.TabStop = false;
      this.pbExample.Paint += new System.Windows.Forms.PaintEventHandler(this.pbExample_Paint);
      // 
      // examplePanel
      // 
      this.examplePanel.AutoSize = true;
      this.examplePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.examplePanel.Controls.Add(this.lblExample);
      this.examplePanel.Controls.Add(this.pbExample);
      this.examplePanel.Location = new System.Drawing.Point(3, 187);
      this.examplePanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.examplePanel.Name = "examplePanel";
      this.examplePanel.Size = new System.Drawing.Size(392, 31);
      this.examplePanel.TabIndex = 21;
      this.examplePanel.WrapContents = false;
      // 
      // outerPanel
      // 
      this.outerPanel.AutoSize = true;
      this.outerPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.outerPanel.Controls.Add(this.tableControl);
      this.outerPanel.Controls.Add(this.examplePanel);
      this.outerPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
      this.outerPanel.Location = new System.Drawing.Point(0, 0);
      this.outerPanel.Margin = new System.Windows.Forms.Padding(0);
      this.outerPanel.Name = "outerPanel";
      this.outerPanel.Size = new System.Drawing.Size(549, 218);
      this.outerPanel.TabIndex = 22;
      // 
      // btnNegative
      // 
      this.btnNegative.Location = new System.Drawing.Point(395, 129);
      this.btnNegative.Name = "btnNegative";
      this.btnNegative.Size = new System.Drawing.Size(145, 23);
      this.btnNegative.TabIndex = 26;
      this.btnNegative.Text = "Negative values...";
      this.btnNegative.UseVisualStyleBackColor = true;
      this.btnNegative.Click += new System.EventHandler(this.btnNegative_Click);
      // 
      // ContinuousHighlightEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.Controls.Add(this.outerPanel);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "ContinuousHighlightEditor";
      this.Size = new System.Drawing.Size(549, 218);
      this.tableControl.ResumeLayout(false);
      this.tableControl.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbExample)).EndInit();
      this.examplePanel.ResumeLayout(false);
      this.examplePanel.PerformLayout();
      this.outerPanel.ResumeLayout(false);
      this.outerPanel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.ComboBox cbHighlightKind;
    private System.Windows.Forms.Label lblHighlightKind;
    private System.Windows.Forms.CheckBox cbShowCellValue;
    private System.Windows.Forms.TableLayoutPanel tableControl;
    private System.Windows.Forms.Label lblMinValue;
    private System.Windows.Forms.Label lblMidValue;
    private System.Windows.Forms.Label lblMaxValue;
    private System.Windows.Forms.Label lblType;
    private System.Windows.Forms.ComboBox cbMinValueType;
    private System.Windows.Forms.ComboBox cbMidValueType;
    private System.Windows.Forms.ComboBox cbMaxValueType;
    private System.Windows.Forms.Label lblValue;
    private System.Windows.Forms.TextBox edMinValue;
    private System.Windows.Forms.TextBox edMidValue;
    private System.Windows.Forms.TextBox edMaxValue;
    private FastReport.Olap.Controls.ColorCombo cbMinValueColor;
    private FastReport.Olap.Controls.ColorCombo cbMidValueColor;
    private FastReport.Olap.Controls.ColorCombo cbMaxValueColor;
    private System.Windows.Forms.Label lblColor;
    private System.Windows.Forms.Label lblExample;
    private System.Windows.Forms.CheckBox cbGradientDraw;
    private System.Windows.Forms.PictureBox pbExample;
    private System.Windows.Forms.FlowLayoutPanel examplePanel;
    private System.Windows.Forms.FlowLayoutPanel outerPanel;
    private System.Windows.Forms.Label lblFrameColor;
    private FastReport.Olap.Controls.ColorCombo cbFrameColor;
    private System.Windows.Forms.Label lblIconSet;
    private System.Windows.Forms.ComboBox cbIconSet;
    private System.Windows.Forms.Button btnReverseOrder;
    private System.Windows.Forms.Button btnNegative;
  }
}
