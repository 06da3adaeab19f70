/*
 * A WinForms control that edits a Style object in place. Combo boxes pick the gradient type and
 * the fill, gradient and text colors, a button opens a font dialog, and a picture box previews the
 * result. Assigning Style copies its values into the combos while canChange is off, so their
 * change events do not write back. After that, any combo change writes all four values into the
 * same style and repaints the preview. Edit hosts a fresh editor in a BaseDialogForm and reports
 * whether it closed with OK, and the edits go to the passed style itself as they are made.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using FastReport.Olap.Utils;
using FastReport.Olap.Styling;
using FastReport.Olap.Types;

namespace FastReport.Olap.Forms
{
    /// <summary>
    /// Represents a component for editing a style.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class StyleEditor : System.Windows.Forms.UserControl
    {
        private Label lblFillStyle;
        private Label lblFillColor;
        private Label lblGradientColor;
        private Label lblTextColor;
        private Label lblExample;
        private ComboBox cbFillStyle;
        private Controls.ColorCombo cbFillColor;
        private Controls.ColorCombo cbGradientColor;
        private Controls.ColorCombo cbTextColor;
        private PictureBox exampleBox;
        private FontDialog fontDialog;
        private System.ComponentModel.IContainer components;
        private Button btnFont;
        private FastReport.Olap.Styling.Style style;

        /// <summary>
        /// Resource keys for the fill style list. Position n holds the text for the GradientType
        /// whose integer value the combo index maps to. The Style setter and ParamChanged convert
        /// between SelectedIndex and GradientType by plain casts, so reordering this table
        /// mislabels every style.
        /// </summary>
        private static string[] gradientTypeStr = new string[] {
      "Strings,sSolidColor",
      "Strings,sHorzGradient",
      "Strings,sVertGradient",
      "Strings,sHorzCenterGradient",
      "Strings,sVertCenterGradient",
      "Strings,sDiag1Gradient",
      "Strings,sDiag2Gradient",
      "Strings,sDiag1CenterGradient",
      "Strings,sDiag2CenterGradient",
      "Strings,sCorner1Gradient",
      "Strings,sCorner2Gradient",
      "Strings,sCorner3Gradient",
      "Strings,sCorner4Gradient",
      "Strings,sCenterGradient"
    };

        /// <summary>
        /// False while this class sets combo values itself, so that ParamChanged ignores the
        /// SelectedValueChanged events those assignments raise.
        /// </summary>
        private bool canChange = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleEditor"/> class.
        /// </summary>
        public StyleEditor()
        {
            InitializeComponent();
            Localize();
        }

        /// <summary>
        /// Localize component.
        /// </summary>
        public void Localize()
        {
            lblFillStyle.Text = Res.Get("Strings,sFillStyle") + ":";
            // The sFillColor text is a format string, and the numbers 1 and 2 tell the two fill
            // color labels apart.
            lblFillColor.Text = string.Format(Res.Get("Strings,sFillColor"), 1) + ":";
            lblGradientColor.Text = string.Format(Res.Get("Strings,sFillColor"), 2) + ":";
            lblTextColor.Text = Res.Get("Strings,sTextColor") + ":";
            lblExample.Text = Res.Get("Strings,sExample") + ":";
            btnFont.Text = Res.Get("Strings,sFont") + "...";
            // The loop starts at None and steps by integer value until the table ends. With 14
            // keys it appends 14 items in table order, so item n shows gradientTypeStr[n].
            for (GradientType i = GradientType.None; Convert.ToInt32(i) < gradientTypeStr.Length; i++)
                cbFillStyle.Items.Add(Res.Get(gradientTypeStr[Convert.ToInt32(i)]));
            cbFillColor.ShowEmpty = true;
            cbGradientColor.ShowEmpty = true;
            cbTextColor.ShowEmpty = true;
        }

        /// <summary>
        /// Gets or sets a style.
        /// </summary>
        public Style Style
        {
            get { return style; }
            set
            {
                style = value;
                // Without this guard, setting cbFillStyle first would fire ParamChanged. That
                // handler would copy the still-old colors in the other combos into the new style
                // and overwrite its FillColor, GradientColor and TextColor.
                canChange = false;
                try
                {
                    cbFillStyle.SelectedIndex = Convert.ToInt32(style.GradientType);
                    cbFillColor.SelectedValue = style.FillColor;
                    cbGradientColor.SelectedValue = style.GradientColor;
                    cbTextColor.SelectedValue = style.TextColor;
                }
                finally
                {
                    // Runs even if an assignment throws, so the editor never stays stuck ignoring
                    // user changes.
                    canChange = true;
                    exampleBox.Invalidate();
                }
            }
        }

        /// <summary>
        /// Edits the given style.
        /// </summary>
        /// <param name="style">The style to edit.</param>
        public static bool Edit(FastReport.Olap.Styling.Style style)
        {
            Form form = new BaseDialogForm();
            form.Text = Res.Get("Strings,sStyleEditor");
            StyleEditor editor = new StyleEditor();
            editor.Dock = DockStyle.Top;
            editor.Style = style;
            // The width adds the form's horizontal padding. The height leaves 40 pixels below the
            // editor, so the default 318x160 editor gives a client height of 200.
            form.ClientSize = new Size(editor.Width + form.Padding.Horizontal, editor.Height + 40);
            form.Controls.Add(editor);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            // By the time this returns, the style already holds every change made in the editor.
            return form.ShowDialog() == DialogResult.OK;
        }

        private void exampleBox_Paint(object sender, PaintEventArgs e)
        {
            if (style == null)
                return;
            Rectangle rect = exampleBox.ClientRectangle;
            // The background is painted only for a gradient or a non-empty fill color. A None
            // gradient with an empty fill leaves the box as it is behind the border and text.
            if (Style.GradientType != GradientType.None || !Style.FillColor.IsEmpty)
                Drawer.DrawStyleBackground(e.Graphics, rect, Style);
            // Shrinking by one pixel keeps the border's right and bottom edges inside the client
            // area.
            rect.Width--;
            rect.Height--;
            Drawer.DrawStyleBorder(e.Graphics, rect, Style);
            Drawer.DrawStyleText(e.Graphics, rect, Style, Res.Get("Strings,sExampleString"),
              TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
        }

        private void ParamChanged(object sender, EventArgs e)
        {
            if (style == null || !canChange)
                return;

            // All four values are rewritten whichever combo fired, so the style always mirrors the
            // whole form.
            style.GradientType = (GradientType)cbFillStyle.SelectedIndex;
            style.FillColor = cbFillColor.SelectedValue;
            style.GradientColor = cbGradientColor.SelectedValue;
            style.TextColor = cbTextColor.SelectedValue;
            exampleBox.Invalidate();
        }

        private void exampleBox_DoubleClick(object sender, EventArgs e)
        {
            if (style == null)
                return;

            // The guard stops ParamChanged from running between the two combo updates and writing
            // a half-swapped color pair back into the style.
            canChange = false;
            try
            {
                Color tempColor = style.FillColor;
                style.FillColor = style.GradientColor;
                style.GradientColor = tempColor;
                cbFillColor.SelectedValue = style.FillColor;
                cbGradientColor.SelectedValue = style.GradientColor;
            }
            finally
            {
                canChange = true;
                exampleBox.Invalidate();
            }
        }

        private void btnFont_Click(object sender, EventArgs e)
        {
            if (style == null)
                return;

            // The dialog starts from the current font, and the style changes only when the dialog
            // closes with OK.
            fontDialog.Font = style.Font;
            if (fontDialog.ShowDialog() == DialogResult.OK)
            {
                style.Font = fontDialog.Font;
                exampleBox.Invalidate();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.lblFillStyle = new System.Windows.Forms.Label();
            this.lblFillColor = new System.Windows.Forms.Label();
            this.lblGradientColor = new System.Windows.Forms.Label();
            this.lblTextColor = new System.Windows.Forms.Label();
            this.lblExample = new System.Windows.Forms.Label();
            this.cbFillStyle = new System.Windows.Forms.ComboBox();
            this.exampleBox = new System.Windows.Forms.PictureBox();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.btnFont = new System.Windows.Forms.Button();
            this.cbTextColor = new FastReport.Olap.Controls.ColorCombo();
            this.cbGradientColor = new FastReport.Olap.Controls.ColorCombo();
            this.cbFillColor = new FastReport.Olap.Controls.ColorCombo();
            ((System.ComponentModel.ISupportInitialize)(this.exampleBox)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFillStyle
            // 
            this.lblFillStyle.AutoSize = true;
            this.lblFillStyle.Location = new System.Drawing.Point(0, 0);
            this.lblFillStyle.Name = "lblFillStyle";
            this.lblFillStyle.Size = new System.Drawing.Size(35, 13);
            this.lblFillStyle.TabIndex = 0;
            this.lblFillStyle.Text = "label1";
            // 
            // lblFillColor
            // 
            this.lblFillColor.AutoSize = true;
            this.lblFillColor.Location = new System.Drawing.Point(0, 40);
            this.lblFillColor.Name = "lblFillColor";
            this.lblFillColor.Size = new System.Drawing.Size(35, 13);
            this.lblFillColor.TabIndex = 1;
            this.lblFillColor.Text = "label2";
            // 
            // lblGradientColor
            // 
            this.lblGradientColor.AutoSize = true;
            this.lblGradientColor.Location = new System.Drawing.Point(0, 80);
            this.lblGradientColor.Name = "lblGradientColor";
            this.lblGradientColor.Size = new System.Drawing.Size(35, 13);
            this.lblGradientColor.TabIndex = 2;
            this.lblGradientColor.Text = "label3";
            // 
            // lblTextColor
            // 
            this.lblTextColor.AutoSize = true;
            this.lblTextColor.Location = new System.Drawing.Point(0, 120);
            this.lblTextColor.Name = "lblTextColor";
            this.lblTextColor.Size = new System.Drawing.Size(35, 13);
            this.lblTextColor.TabIndex = 3;
            this.lblTextColor.Text = "label4";
            // 
            // lblExample
            // 
            this.lblExample.AutoSize = true;
            this.lblExample.Location = new System.Drawing.Point(159, 42);
            this.lblExample.Name = "lblExample";
            this.lblExample.Size = new System.Drawing.Size(35, 13);
            this.lblExample.TabIndex = 5;
            this.lblExample.Text = "label6";
            // 
            // cbFillStyle
            // 
            this.cbFillStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFillStyle.FormattingEnabled = true;
            this.cbFillStyle.Location = new System.Drawing.Point(0, 16);
            this.cbFillStyle.Name = "cbFillStyle";
            this.cbFillStyle.Size = new System.Drawing.Size(148, 21);
            this.cbFillStyle.TabIndex = 6;
            this.cbFillStyle.SelectedValueChanged += new System.EventHandler(this.ParamChanged);
            // 
            // exampleBox
            // 
            this.exampleBox.Location = new System.Drawing.Point(162, 58);
            this.exampleBox.Name = "exampleBox";
            this.exampleBox.Size = new System.Drawing.Size(153, 99);
            this.exampleBox.TabIndex = 10;
            this.exampleBox.TabStop = false;
            this.exampleBox.Paint += new System.Windows.Forms.PaintEventHandler(this.exampleBox_Paint);
            this.exampleBox.DoubleClick += new System.EventHandler(this.exampleBox_DoubleClick);
            // 
            // btnFont
            // 
            this.btnFont.Location = new System.Drawing.Point(162, 16);
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new System.Drawing.Size(153, 23);
            this.btnFont.TabIndex = 11;
            this.btnFont.Text = "button1";
            this.btnFont.UseVisualStyleBackColor = true;
            this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
            // 
            // cbTextColor
            // 
            this.cbTextColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbTextColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTextColor.FormattingEnabled = true;
            this.cbTextColor.Location = new System.Drawing.Point(0, 136);
            this.cbTextColor.Name = "cbTextColor";
            this.cbTextColor.SelectedValue = System.Drawing.Color.White;
            this.cbTextColor.Size = new System.Drawing.Size(148, 21);
            this.cbTextColor.TabIndex = 9;
            this.cbTextColor.SelectedValueChanged += new System.EventHandler(this.ParamChanged);
            // 
            // cbGradientColor
            // 
            this.cbGradientColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbGradientColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGradientColor.FormattingEnabled = true;
            this.cbGradientColor.Location = new System.Drawing.Point(0, 96);
            this.cbGradientColor.Name = "cbGradientColor";
            this.cbGradientColor.SelectedValue = System.Drawing.Color.White;
            this.cbGradientColor.Size = new System.Drawing.Size(148, 21);
            this.cbGradientColor.TabIndex = 8;
            this.cbGradientColor.SelectedValueChanged += new System.EventHandler(this.ParamChanged);
            // 
            // cbFillColor
            // 
            this.cbFillColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbFillColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFillColor.FormattingEnabled = true;
            this.cbFillColor.Location = new System.Drawing.Point(0, 56);
            this.cbFillColor.Name = "cbFillColor";
            this.cbFillColor.SelectedValue = System.Drawing.Color.White;
            this.cbFillColor.Size = new System.Drawing.Size(148, 21);
            this.cbFillColor.TabIndex = 7;
            this.cbFillColor.SelectedValueChanged += new System.EventHandler(this.ParamChanged);
            // 
            // StyleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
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
            this.Name = "StyleEditor";
            this.Size = new System.Drawing.Size(318, 160);
            ((System.ComponentModel.ISupportInitialize)(this.exampleBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
