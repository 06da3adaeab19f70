/*
 * A WinForms control that edits a Style object in place. Assigning Style copies the style's fill,
 * gradient, hatch, border and text settings into the combo boxes and the spinner. Every later
 * change in those controls goes through ParamChanged, which writes all of them back at once and
 * repaints the preview. The canChange flag stops that write-back while the code itself is loading
 * values into the controls. The static Edit hosts the control in a dialog, and double-clicking the
 * preview swaps the two fill colours.
 */
using FastReport.BG.Styling;
using FastReport.BG.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FastReport.BG.Forms
{
  [ToolboxItem(false)]
  public class StyleEditor : UserControl
  {
    private Style style;
    /// <summary>
    /// False while code pushes values into the controls, so the change events those assignments
    /// raise do not copy half-loaded control state back into the style.
    /// </summary>
    private bool canChange = true;
    private IContainer components;
    private Label lblFillStyle;
    private Label lblFillColor;
    private Label lblGradientColor;
    private Label lblTextColor;
    private Label lblExample;
    private ComboBox cbFillStyle;
    private ColorCombo cbFillColor;
    private ColorCombo cbGradientColor;
    private ColorCombo cbTextColor;
    private PictureBox exampleBox;
    private FontDialog fontDialog;
    private Button btnFont;
    private Label lblTextGlowColor;
    private ColorCombo cbTextGlowColor;
    private ComboBox cbGradientStyle;
    private Label lblGradientStyle;
    private ComboBox cbHatchStyle;
    private Label lblHatchStyle;
    private ColorCombo cbBorderColor;
    private Label lblBorderColor;
    private Label lblBorderWidth;
    private NumericUpDown edBorderWidth;

    public StyleEditor()
    {
      this.InitializeComponent();
      // Must follow InitializeComponent, because it fills controls created there.
      this.Localize();
    }

    public void Localize()
    {
      MyRes myRes = new MyRes("Forms,StyleEditor");
      this.Text = myRes.Get("");
      this.lblFillStyle.Text = myRes.Get("FillStyle") + ":";
      this.lblGradientStyle.Text = myRes.Get("GradientStyle") + ":";
      this.lblHatchStyle.Text = myRes.Get("HatchStyle") + ":";
      this.lblFillColor.Text = myRes.Get("FillColor") + ":";
      this.lblGradientColor.Text = myRes.Get("Color2") + ":";
      this.lblBorderWidth.Text = myRes.Get("BorderWidth") + ":";
      this.lblBorderColor.Text = myRes.Get("BorderColor") + ":";
      this.lblTextColor.Text = myRes.Get("TextColor") + ":";
      this.lblTextGlowColor.Text = myRes.Get("TextGlowColor") + ":";
      this.lblExample.Text = myRes.Get("Example") + ":";
      this.btnFont.Text = myRes.Get("Font") + "...";
      // Items are added in declaration order, and the Style setter and ParamChanged convert
      // between SelectedIndex and enum value by a plain cast, so this only matches when the values
      // run 0, 1, 2 and so on in that order.
      foreach (string name in Enum.GetNames(typeof (Styling.FillStyle)))
        this.cbFillStyle.Items.Add(Res.Get("FillStyle," + name));
      foreach (string name in Enum.GetNames(typeof (GradientStyle)))
        this.cbGradientStyle.Items.Add(Res.Get("GradientStyle," + name));
      // HatchStyle.Horizontal is 0 and SolidDiamond is the last value, so each item's index equals
      // its enum value, as the casts elsewhere expect.
      for (HatchStyle hatchStyle = HatchStyle.Horizontal; hatchStyle <= HatchStyle.SolidDiamond; ++hatchStyle)
        this.cbHatchStyle.Items.Add(Enum.GetName(typeof (HatchStyle), hatchStyle));
      // These override the ShowEmpty = false set in InitializeComponent.
      this.cbFillColor.ShowEmpty = true;
      this.cbGradientColor.ShowEmpty = true;
      this.cbBorderColor.ShowEmpty = true;
      this.cbTextColor.ShowEmpty = true;
      this.cbTextGlowColor.ShowEmpty = true;
    }

    public Style Style
    {
      get
      {
        return this.style;
      }
      set
      {
        this.style = value;
        // Without this, each assignment below would fire ParamChanged, which reads every control,
        // including ones not yet loaded, and overwrites the style with their old values.
        this.canChange = false;
        try
        {
          this.cbFillStyle.SelectedIndex = Convert.ToInt32(this.style.FillStyle);
          this.cbGradientStyle.SelectedIndex = Convert.ToInt32(this.style.GradientStyle);
          this.cbHatchStyle.SelectedIndex = Convert.ToInt32(this.style.HatchStyle);
          this.cbFillColor.SelectedValue = this.style.FillColor;
          this.cbGradientColor.SelectedValue = this.style.Color2;
          // A BorderWidth outside 0..10 (the spinner's default Minimum and the Maximum set in
          // InitializeComponent) makes this throw; the finally block still restores the flag.
          this.edBorderWidth.Value = this.style.BorderWidth;
          this.cbBorderColor.SelectedValue = this.style.BorderColor;
          this.cbTextColor.SelectedValue = this.style.TextColor;
          this.cbTextGlowColor.SelectedValue = this.style.TextGlowColor;
        }
        finally
        {
          this.canChange = true;
          this.exampleBox.Invalidate();
        }
      }
    }

    public static bool Edit(Style style)
    {
      // Changes are applied to the passed style as the user makes them; the return value only
      // reports whether the dialog closed with OK.
      Form form = new BaseDialogForm();
      form.Text = Res.Get("Forms,StyleEditor");
      StyleEditor styleEditor = new StyleEditor();
      styleEditor.Dock = DockStyle.Top;
      styleEditor.Style = style;
      form.ClientSize = new Size(styleEditor.Width + form.Padding.Horizontal, styleEditor.Height + 60);
      form.Controls.Add(styleEditor);
      form.StartPosition = FormStartPosition.CenterScreen;
      form.MinimizeBox = false;
      form.MaximizeBox = false;
      return form.ShowDialog() == DialogResult.OK;
    }

    private void exampleBox_Paint(object sender, PaintEventArgs e)
    {
      if (this.style == null)
        return;
      e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
      e.Graphics.CompositingMode = CompositingMode.SourceOver;
      e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
      // With the 302x61 box and its single-pixel border, the client area is 300x59, and 5-pixel
      // padding leaves (5, 5, 290, 49).
      Rectangle rect = e.ClipRectangle;
      rect.X += this.exampleBox.Padding.Left;
      rect.Y += this.exampleBox.Padding.Top;
      rect.Width -= this.exampleBox.Padding.Horizontal;
      rect.Height -= this.exampleBox.Padding.Vertical;
      using (Brush brush = this.Style.CreateBrush((RectangleF) rect))
        e.Graphics.FillRectangle(brush, rect);
      // GDI+ draws an outline one pixel wider and taller than the rectangle, so shrinking it keeps
      // the border on the filled area, for example 289x48 over a 290x49 fill.
      --rect.Width;
      --rect.Height;
      using (Pen pen = this.Style.CreatePen())
        e.Graphics.DrawRectangle(pen, rect);
      using (StringFormat format = new StringFormat())
      {
        format.Alignment = StringAlignment.Center;
        format.LineAlignment = StringAlignment.Center;
        Drawer.DrawText(e.Graphics, (RectangleF) rect, this.Style, Res.Get("Forms,StyleEditor,ExampleString"), format);
      }
    }

    private void ParamChanged(object sender, EventArgs e)
    {
      if (this.style == null || !this.canChange)
        return;
      // Any single change rewrites every property from the controls, so all controls must hold
      // current values, which is why canChange guards the loading paths.
      this.style.FillStyle = (Styling.FillStyle) this.cbFillStyle.SelectedIndex;
      this.style.GradientStyle = (GradientStyle) this.cbGradientStyle.SelectedIndex;
      this.style.HatchStyle = (HatchStyle) this.cbHatchStyle.SelectedIndex;
      this.style.FillColor = this.cbFillColor.SelectedValue;
      this.style.Color2 = this.cbGradientColor.SelectedValue;
      // The spinner shows whole numbers, so the cast loses nothing.
      this.style.BorderWidth = (int) this.edBorderWidth.Value;
      this.style.BorderColor = this.cbBorderColor.SelectedValue;
      this.style.TextColor = this.cbTextColor.SelectedValue;
      this.style.TextGlowColor = this.cbTextGlowColor.SelectedValue;
      this.exampleBox.Invalidate();
    }

    private void exampleBox_DoubleClick(object sender, EventArgs e)
    {
      if (this.style == null)
        return;
      // Setting the first combo with the flag on would run ParamChanged while the second combo
      // still holds the old Color2, and that old value would be written back over the swap.
      this.canChange = false;
      try
      {
        Color fillColor = this.style.FillColor;
        this.style.FillColor = this.style.Color2;
        this.style.Color2 = fillColor;
        this.cbFillColor.SelectedValue = this.style.FillColor;
        this.cbGradientColor.SelectedValue = this.style.Color2;
      }
      finally
      {
        this.canChange = true;
        this.exampleBox.Invalidate();
      }
    }

    private void btnFont_Click(object sender, EventArgs e)
    {
      if (this.style == null)
        return;
      // The dialog opens on the current font; Cancel leaves the style untouched.
      this.fontDialog.Font = this.style.Font;
      if (this.fontDialog.ShowDialog() != DialogResult.OK)
        return;
      this.style.Font = this.fontDialog.Font;
      this.exampleBox.Invalidate();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Places the controls at fixed positions in three columns at x 0, 154 and 308, and wires every
    /// combo and the spinner to ParamChanged; the Font button and the preview box have their own
    /// handlers.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblFillStyle = new Label();
      this.lblFillColor = new Label();
      this.lblGradientColor = new Label();
      this.lblTextColor = new Label();
      this.lblExample = new Label();
      this.cbFillStyle = new ComboBox();
      this.exampleBox = new PictureBox();
      this.fontDialog = new FontDialog();
      this.btnFont = new Button();
      this.lblTextGlowColor = new Label();
      this.cbGradientStyle = new ComboBox();
      this.lblGradientStyle = new Label();
      this.cbHatchStyle = new ComboBox();
      this.lblHatchStyle = new Label();
      this.lblBorderColor = new Label();
      this.cbBorderColor = new ColorCombo();
      this.cbTextGlowColor = new ColorCombo();
      this.cbTextColor = new ColorCombo();
      this.cbGradientColor = new ColorCombo();
      this.cbFillColor = new ColorCombo();
      this.lblBorderWidth = new Label();
      this.edBorderWidth = new NumericUpDown();
      ((ISupportInitialize) this.exampleBox).BeginInit();
      ((ISupportInitialize) this.edBorderWidth).BeginInit();
      this.SuspendLayout();
      this.lblFillStyle.AutoSize = true;
      this.lblFillStyle.Location = new Point(0, 0);
      this.lblFillStyle.Name = "lblFillStyle";
      this.lblFillStyle.Size = new Size(52, 13);
      this.lblFillStyle.TabIndex = 0;
      this.lblFillStyle.Text = "lblFillStyle";
      this.lblFillColor.AutoSize = true;
      this.lblFillColor.Location = new Point(0, 118);
      this.lblFillColor.Name = "lblFillColor";
      this.lblFillColor.Size = new Size(53, 13);
      this.lblFillColor.TabIndex = 1;
      this.lblFillColor.Text = "lblFillColor";
      this.lblGradientColor.AutoSize = true;
      this.lblGradientColor.Location = new Point(0, 158);
      this.lblGradientColor.Name = "lblGradientColor";
      this.lblGradientColor.Size = new Size(81, 13);
      this.lblGradientColor.TabIndex = 2;
      this.lblGradientColor.Text = "lblGradientColor";
      this.lblTextColor.AutoSize = true;
      this.lblTextColor.Location = new Point(154, 40);
      this.lblTextColor.Name = "lblTextColor";
      this.lblTextColor.Size = new Size(62, 13);
      this.lblTextColor.TabIndex = 3;
      this.lblTextColor.Text = "lblTextColor";
      this.lblExample.AutoSize = true;
      this.lblExample.Location = new Point(154, 118);
      this.lblExample.Name = "lblExample";
      this.lblExample.Size = new Size(35, 13);
      this.lblExample.TabIndex = 5;
      this.lblExample.Text = "label6";
      this.cbFillStyle.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbFillStyle.FormattingEnabled = true;
      this.cbFillStyle.Location = new Point(0, 16);
      this.cbFillStyle.Name = "cbFillStyle";
      this.cbFillStyle.Size = new Size(148, 21);
      this.cbFillStyle.TabIndex = 6;
      this.cbFillStyle.SelectedValueChanged += new EventHandler(this.ParamChanged);
      this.exampleBox.BorderStyle = BorderStyle.FixedSingle;
      this.exampleBox.Location = new Point(154, 134);
      this.exampleBox.Name = "exampleBox";
      this.exampleBox.Padding = new System.Windows.Forms.Padding(5);
      this.exampleBox.Size = new Size(302, 61);
      this.exampleBox.TabIndex = 10;
      this.exampleBox.TabStop = false;
      this.exampleBox.Paint += new PaintEventHandler(this.exampleBox_Paint);
      this.exampleBox.DoubleClick += new EventHandler(this.exampleBox_DoubleClick);
      this.btnFont.Location = new Point(154, 16);
      this.btnFont.Name = "btnFont";
      this.btnFont.Size = new Size(148, 21);
      this.btnFont.TabIndex = 11;
      this.btnFont.Text = "btnFont";
      this.btnFont.UseVisualStyleBackColor = true;
      this.btnFont.Click += new EventHandler(this.btnFont_Click);
      this.lblTextGlowColor.AutoSize = true;
      this.lblTextGlowColor.Location = new Point(154, 80);
      this.lblTextGlowColor.Name = "lblTextGlowColor";
      this.lblTextGlowColor.Size = new Size(86, 13);
      this.lblTextGlowColor.TabIndex = 12;
      this.lblTextGlowColor.Text = "lblTextGlowColor";
      this.cbGradientStyle.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbGradientStyle.FormattingEnabled = true;
      this.cbGradientStyle.Location = new Point(0, 56);
      this.cbGradientStyle.Name = "cbGradientStyle";
      this.cbGradientStyle.Size = new Size(148, 21);
      this.cbGradientStyle.TabIndex = 15;
      this.cbGradientStyle.SelectedValueChanged += new EventHandler(this.ParamChanged);
      this.lblGradientStyle.AutoSize = true;
      this.lblGradientStyle.Location = new Point(0, 40);
      this.lblGradientStyle.Name = "lblGradientStyle";
      this.lblGradientStyle.Size = new Size(80, 13);
      this.lblGradientStyle.TabIndex = 14;
      this.lblGradientStyle.Text = "lblGradientStyle";
      this.cbHatchStyle.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbHatchStyle.FormattingEnabled = true;
      this.cbHatchStyle.Location = new Point(0, 96);
      this.cbHatchStyle.Name = "cbHatchStyle";
      this.cbHatchStyle.Size = new Size(148, 21);
      this.cbHatchStyle.TabIndex = 17;
      this.cbHatchStyle.SelectedValueChanged += new EventHandler(this.ParamChanged);
      this.lblHatchStyle.AutoSize = true;
      this.lblHatchStyle.Location = new Point(0, 80);
      this.lblHatchStyle.Name = "lblHatchStyle";
      this.lblHatchStyle.Size = new Size(69, 13);
      this.lblHatchStyle.TabIndex = 16;
      this.lblHatchStyle.Text = "lblHatchStyle";
      this.lblBorderColor.AutoSize = true;
      this.lblBorderColor.Location = new Point(308, 40);
      this.lblBorderColor.Name = "lblBorderColor";
      this.lblBorderColor.Size = new Size(72, 13);
      this.lblBorderColor.TabIndex = 18;
      this.lblBorderColor.Text = "lblBorderColor";
      this.cbBorderColor.DrawMode = DrawMode.OwnerDrawFixed;
      this.cbBorderColor.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbBorderColor.FormattingEnabled = true;
      this.cbBorderColor.Location = new Point(308, 56);
      this.cbBorderColor.Name = "cbBorderColor";
      this.cbBorderColor.SelectedValue = Color.White;
      this.cbBorderColor.ShowEmpty = false;
      this.cbBorderColor.Size = new Size(148, 21);
      this.cbBorderColor.TabIndex = 19;
      this.cbBorderColor.SelectedValueChanged += new EventHandler(this.ParamChanged);
      this.cbTextGlowColor.DrawMode = DrawMode.OwnerDrawFixed;
      this.cbTextGlowColor.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbTextGlowColor.FormattingEnabled = true;
      this.cbTextGlowColor.Location = new Point(154, 96);
      this.cbTextGlowColor.Name = "cbTextGlowColor";
      this.cbTextGlowColor.SelectedValue = Color.White;
      this.cbTextGlowColor.ShowEmpty = false;
      this.cbTextGlowColor.Size = new Size(148, 21);
      this.cbTextGlowColor.TabIndex = 13;
      this.cbTextGlowColor.SelectedValueChanged += new EventHandler(this.ParamChanged);
      this.cbTextColor.DrawMode = DrawMode.OwnerDrawFixed;
      this.cbTextColor.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbTextColor.FormattingEnabled = true;
      this.cbTextColor.Location = new Point(154, 56);
      this.cbTextColor.Name = "cbTextColor";
      this.cbTextColor.SelectedValue = Color.White;
      this.cbTextColor.ShowEmpty = false;
      this.cbTextColor.Size = new Size(148, 21);
      this.cbTextColor.TabIndex = 9;
      this.cbTextColor.SelectedValueChanged += new EventHandler(this.ParamChanged);
      this.cbGradientColor.DrawMode = DrawMode.OwnerDrawFixed;
      this.cbGradientColor.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbGradientColor.FormattingEnabled = true;
      this.cbGradientColor.Location = new Point(0, 174);
      this.cbGradientColor.Name = "cbGradientColor";
      this.cbGradientColor.SelectedValue = Color.White;
      this.cbGradientColor.ShowEmpty = false;
      this.cbGradientColor.Size = new Size(148, 21);
      this.cbGradientColor.TabIndex = 8;
      this.cbGradientColor.SelectedValueChanged += new EventHandler(this.ParamChanged);
      this.cbFillColor.DrawMode = DrawMode.OwnerDrawFixed;
      this.cbFillColor.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbFillColor.FormattingEnabled = true;
      this.cbFillColor.Location = new Point(0, 134);
      this.cbFillColor.Name = "cbFillColor";
      this.cbFillColor.SelectedValue = Color.White;
      this.cbFillColor.ShowEmpty = false;
      this.cbFillColor.Size = new Size(148, 21);
      this.cbFillColor.TabIndex = 7;
      this.cbFillColor.SelectedValueChanged += new EventHandler(this.ParamChanged);
      this.lblBorderWidth.AutoSize = true;
      this.lblBorderWidth.Location = new Point(308, 0);
      this.lblBorderWidth.Name = "lblBorderWidth";
      this.lblBorderWidth.Size = new Size(76, 13);
      this.lblBorderWidth.TabIndex = 20;
      this.lblBorderWidth.Text = "lblBorderWidth";
      this.edBorderWidth.Location = new Point(308, 16);
      this.edBorderWidth.Maximum = new Decimal(new int[4]
      {
        10,
        0,
        0,
        0
      });
      this.edBorderWidth.Name = "edBorderWidth";
      this.edBorderWidth.Size = new Size(148, 20);
      this.edBorderWidth.TabIndex = 21;
      this.edBorderWidth.ValueChanged += new EventHandler(this.ParamChanged);
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.Controls.Add(this.edBorderWidth);
      this.Controls.Add(this.lblBorderWidth);
      this.Controls.Add(this.cbBorderColor);
      this.Controls.Add(this.lblBorderColor);
      this.Controls.Add(this.cbHatchStyle);
      this.Controls.Add(this.lblHatchStyle);
      this.Controls.Add(this.cbGradientStyle);
      this.Controls.Add(this.lblGradientStyle);
      this.Controls.Add(this.cbTextGlowColor);
      this.Controls.Add(this.lblTextGlowColor);
      this.Controls.Add(this.btnFont);
      this.Controls.Add(this.exampleBox);
      this.Controls.Add(this.cbTextColor);
      this.Controls.Add(this.cbGradientColor);
      this.Controls.Add(this.cbFillColor);
      this.Controls.Add(this.cbFillStyle);
      this.Controls.Add(this.lblExample);
      this.Controls.Add(this.lblTextColor);
      this.Controls.Add(this.lblGradientColor);
      this.Controls.Add(this.lblFillColor);
      this.Controls.Add(this.lblFillStyle);
      this.Name = nameof (StyleEditor);
      this.Size = new Size(459, 198);
      ((ISupportInitialize) this.exampleBox).EndInit();
      ((ISupportInitialize) this.edBorderWidth).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
