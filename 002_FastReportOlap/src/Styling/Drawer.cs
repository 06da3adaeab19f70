using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace FastReport.Olap.Styling
{
    public class Drawer
    {
        #region Private Fields

        /// <summary>
        /// UIStyle
        /// </summary>
        protected UIStyle uiStyle = UIStyle.Office2007Blue;

        /// <summary>
        /// BackgroundColor
        /// </summary>
        protected Color BackgroundColor = SystemColors.Control;

        /// <summary>
        /// SortIndicatorColor
        /// </summary>
        protected Color SortIndicatorColor = Color.Gray;

        /// <summary>
        /// ExpandBorderColor
        /// </summary>
        protected Color ExpandBorderColor = Color.FromArgb(150, 150, 150);

        protected Color ExpandLineColor = Color.Empty;

        protected Color SplitterColor = SystemColors.ControlDarkDark;

        protected Color SelectedCellBackground = SystemColors.Highlight;

        protected Color DefaultCellBackground = SystemColors.Window;

        protected Color DefaultCellBorder = Color.FromArgb(208, 215, 229);

        protected Color DefaultCellText = SystemColors.WindowText;

        protected int sortSize = 9;

        protected Size sortPolygonSize = new Size(5, 8);

        protected Size fuelPolygonSize = new Size(9, 8);

        protected Size dropPolygonSize = new Size(7, 4);

        /// <summary>
        /// itemButtonMinTextRect The item button minimum text rect
        /// </summary>
        protected static readonly int itemButtonMinTextRect = 46;

        /// <summary>
        /// ItemButtonThemeSpacing
        /// </summary>
        public static readonly Size ItemButtonThemeSpacing = new Size(2, 2);

        /// <summary>
        /// TreeButtonSize
        /// </summary>
        public static readonly Size TreeButtonSize = new Size(8, 8);

        /// <summary>
        /// axisCellSpacing
        /// </summary>
        protected static readonly int axisCellSpacing = 3;
        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Drawer"/> class.
        /// </summary>
        public Drawer() {
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the UI style.
        /// </summary>
        /// <value>The UI style.</value>
        public virtual UIStyle UIStyle {get { return uiStyle; } set { uiStyle = value; }}

        /// <summary>
        /// Gets or sets the name of the UI style.
        /// </summary>
        /// <value>The name of the UI style.</value>
        public virtual string UIStyleName { get { return ""; } set {} }

        /// <summary>
        /// Gets the UI style names.
        /// </summary>
        /// <value>The UI style names.</value>
        public virtual string[] UIStyleNames { get { return null; } }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Sets the control style.
        /// </summary>
        /// <param name="control">The control.</param>
        public virtual void SetControlStyle(Control control) {
            
        }

        /// <summary>
        /// Gets the color of the control.
        /// </summary>
        /// <returns>Color</returns>
        public virtual Color GetControlColor() {
			return Color.FromArgb(101, 145, 205);
		}

        /// <summary>
        /// Gets the color of the header text.
        /// </summary>
        /// <param name="Selected">if set to <c></c> [selected].</param>
        /// <returns>Color</returns>
        public virtual Color GetHeaderTextColor(bool Selected) {
			return SystemColors.ControlText;
		}

        /// <summary>
        /// Gets the color of the button text.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns>Color</returns>
        public virtual Color GetButtonTextColor(DrawerState state) { 
			return SystemColors.ControlText;
		}

        /// <summary>
        /// Gets the expand border pen.
        /// </summary>
        /// <param name="Expanded">if set to <c>true</c> [expanded].</param>
        /// <param name="IsMouseOver">if set to <c>true</c> [is mouse over].</param>
        /// <returns>Pen</returns>
        public Pen GetExpandBorderPen(bool Expanded, bool IsMouseOver) {
            // An empty border colour means no border pen. Callers must accept null.
            if (!ExpandBorderColor.IsEmpty)
                return new Pen(ExpandBorderColor, 1f);
            return null;
        }

        /// <summary>
        /// Gets the expand pen.
        /// </summary>
        /// <param name="Expanded">if set to <c>true</c> [expanded].</param>
        /// <param name="IsMouseOver">if set to <c>true</c> [is mouse over].</param>
        /// <returns>Pen</returns>
        public Pen GetExpandPen(bool Expanded, bool IsMouseOver) {
            // When no separate line colour is set, the plus and minus signs use the border pen.
            if (ExpandLineColor.IsEmpty)
                return GetExpandBorderPen(Expanded, IsMouseOver);
            return new Pen(ExpandLineColor, 1f);

        }

        /// <summary>
        /// Gets the expand brush.
        /// </summary>
        /// <param name="r">Rectangle</param>
        /// <returns>Brush</returns>
        public virtual Brush GetExpandBrush(Rectangle r) {
            return new SolidBrush(DefaultCellBackground);
        }

        /// <summary>
        /// Gets the splitter pen.
        /// </summary>
        /// <returns>Pen</returns>
        public Pen GetSplitterPen() {
            return new Pen(this.SplitterColor) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot, Width = 1 };
        }

        /// <summary>
        /// Drawers the state to button state.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns>ButtonState</returns>
        public static ButtonState DrawerStateToButtonState(DrawerState state) {
            if (state == DrawerState.Pressed)
                return ButtonState.Pushed;
            else if (state == DrawerState.Disabled)
                return ButtonState.Inactive;
            return ButtonState.Normal;
        }

        /// <summary>
        /// Checks the state to windows forms.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns>CheckState</returns>
        public static CheckState CheckStateToWindowsForms(FastReport.Olap.Types.CheckState state) {
            if (state == Types.CheckState.Checked)
                return CheckState.Checked;
            else if (state == Types.CheckState.Unchecked)
                return CheckState.Unchecked;
            return CheckState.Indeterminate;
        }

        /// <summary>
        /// Paints the highlight.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="path">GraphicsPath</param>
        /// <param name="brush">Brush</param>
        /// <param name="pen">Pen</param>
        protected void PaintHighlight(Graphics g, Rectangle r, System.Drawing.Drawing2D.GraphicsPath path,
                Brush brush, Pen pen) {
            // If both brush and pen are null, nothing is drawn. Rectangles smaller than 2x2 are
            // skipped as well.
            if (r.Width < 2 || r.Height < 2 || g == null || brush == null && pen == null)
                return;

            if (brush != null) {
                System.Drawing.Drawing2D.SmoothingMode oldMode = g.SmoothingMode;
                // hack: fix panned cube cell corner artifact in Office 2003 style
                if (brush is SolidBrush && path == null) g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                if (path == null) g.FillRectangle(brush, r);
                else g.FillPath(brush, path);
                // The caller's smoothing mode is restored, because the Graphics object is shared
                // across cells.
                g.SmoothingMode = oldMode;
            }

            if (pen != null) {
                if (path == null) g.DrawRectangle(pen, r);
                else g.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Paints the highlight.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="IsActive">if set to <c>true</c> [is active].</param>
        public virtual void PaintHighlight(Graphics g, Rectangle r, bool IsActive) {
            using (Brush brush = new SolidBrush(SystemColors.Highlight))
                PaintHighlight(g, r, null, brush, null);
        }

        /// <summary>
        /// Draws the expand button.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="Expanded">if set to <c>true</c> [expanded].</param>
        /// <param name="IsMouseOver">if set to <c>true</c> [is mouse over].</param>
        public virtual void DrawExpandButton(Graphics g, Rectangle r, bool Expanded, bool IsMouseOver) {
            if (r.IsEmpty)
                return;

            Brush b = this.GetExpandBrush(r);
            if (b != null) {
                g.FillRectangle(b, r);
                b.Dispose();
            }

            Pen pen = this.GetExpandBorderPen(Expanded, IsMouseOver);
            if (pen != null) {
                g.DrawRectangle(pen, r);
                pen.Dispose();
                pen = null;
            }

            if (Expanded) {
                pen = this.GetExpandPen(Expanded, IsMouseOver);
                if (pen != null) {
                    g.DrawLine(pen, r.X + 2, r.Y + r.Height / 2, r.Right - 2, r.Y + r.Height / 2);
                    pen.Dispose();
                }
            } else {
                pen = this.GetExpandPen(Expanded, IsMouseOver);
                if (pen != null) {
                    g.DrawLine(pen, r.X + 2, r.Y + r.Height / 2, r.Right - 2, r.Y + r.Height / 2);
                    g.DrawLine(pen, r.X + r.Width / 2, r.Y + 2, r.X + r.Width / 2, r.Bottom - 2);
                    pen.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets the state of the check box.
        /// </summary>
        /// <param name="checkState">State of the check.</param>
        /// <param name="state">The state.</param>
        /// <returns>CheckBoxState</returns>
        protected CheckBoxState GetCheckBoxState(Types.CheckState checkState, DrawerState state) {
            int elem = Convert.ToInt32(checkState);
            int stat = Convert.ToInt32(state);
            // The result relies on the CheckBoxState layout of four states per check value,
            // starting at 1. For example, Checked (1) with state 2 gives 1*4+2+1 = 7. This only
            // holds while CheckState and DrawerState keep those numeric orders and DrawerState has
            // at most four values.
            return (CheckBoxState)(elem * 4 + stat + 1);
        }

        /// <summary>
        /// Gets the state of the radio button.
        /// </summary>
        /// <param name="checkState">State of the check.</param>
        /// <param name="state">The state.</param>
        /// <returns>RadioButtonState</returns>
        protected RadioButtonState GetRadioButtonState(Types.CheckState checkState, DrawerState state) {
            int elem = Convert.ToInt32(checkState);
            int stat = Convert.ToInt32(state);
            // Same arithmetic as for check boxes. RadioButtonState also groups four states per
            // check value starting at 1, but it has no mixed group, so an indeterminate check
            // state falls outside the defined values.
            return (RadioButtonState)(elem * 4 + stat + 1);
        }

        /// <summary>
        /// Gets the state of the push button.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns>PushButtonState</returns>
        protected PushButtonState GetPushButtonState(DrawerState state) {
            int stat = Convert.ToInt32(state);
            // PushButtonState starts at 1 (Normal), so DrawerState 0 maps to 1. Any reordering of
            // DrawerState changes the rendered button.
            return (PushButtonState)(stat + 1);
        }

        /// <summary>
        /// Paints the cell checkBox.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="checkState">State of the check.</param>
        /// <param name="IsRadio">if set to <c>true</c> a radio button is drawn.</param>
        /// <param name="state">The state.</param>
        public virtual void PaintCheckBox(Graphics g, Rectangle r, Types.CheckState checkState, bool IsRadio, DrawerState state) {
            if (IsRadio)
                RadioButtonRenderer.DrawRadioButton(g, r.Location, GetRadioButtonState(checkState, state));
            else
                CheckBoxRenderer.DrawCheckBox(g, r.Location, GetCheckBoxState(checkState, state));
        }

        /// <summary>
        /// Gets the connector pen.
        /// </summary>
        /// <returns>Pen</returns>
        protected Pen GetConnectorPen() {
            return new Pen(SystemColors.Highlight, 1f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot };
        }

        /// <summary>
        /// Draws the connector.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="start">Point</param>
        /// <param name="end">Point</param>
        public void DrawConnector(Graphics g, Point start, Point end) {
            Pen pen = this.GetConnectorPen();
            System.Drawing.Drawing2D.SmoothingMode oldMode = g.SmoothingMode;
            // Dotted lines are drawn with default smoothing, because antialiasing blurs the dots.
            if (pen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            g.DrawLine(pen, start, end);
            g.SmoothingMode = oldMode;
        }

        /// <summary>
        /// Separated for creating BorderGradient.
        /// </summary>
        /// <param name="r">Rectangle</param>
        /// <param name="color1">Color1</param>
        /// <param name="color2">Color2</param>
        /// <param name="mode">LinearGradientMode</param>
        /// <returns>LinearGradientBrush</returns>
        public static System.Drawing.Drawing2D.LinearGradientBrush CreateLinearGradientBrush(Rectangle r, Color color1, Color color2, System.Drawing.Drawing2D.LinearGradientMode mode) {
            // LinearGradientBrush throws on a zero-size rectangle, so each dimension is at least
            // 1.
            if (r.Width <= 0) r.Width = 1;
            if (r.Height <= 0) r.Height = 1;
            // The brush rectangle is grown by one pixel and shifted up and left, so the gradient
            // covers the edge pixels of r. Without this, GDI+ tiling can show a stray line of the
            // opposite colour.
            return new System.Drawing.Drawing2D.LinearGradientBrush(new RectangleF(r.X - 0.5f, r.Y - 1, r.Width + 1, r.Height + 1), color1, color2, mode);
        }

        /// <summary>
        /// Draws the gradient.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="c1">Color</param>
        /// <param name="c2">Color</param>
        /// <param name="gradientType">Type of the gradient.</param>
        public static void DrawGradient(Graphics g, Rectangle r, Color c1, Color c2, FastReport.Olap.Types.GradientType gradientType) {
            Brush fillBrush = null;
            switch (gradientType) {
                case FastReport.Olap.Types.GradientType.Horizontal: // horizontal
                    fillBrush = CreateLinearGradientBrush(r, c1, c2, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    break;
                case FastReport.Olap.Types.GradientType.Vertical: // vertical
                    fillBrush = CreateLinearGradientBrush(r, c1, c2, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    break;
                case FastReport.Olap.Types.GradientType.HorizontalCenter:
                    fillBrush = CreateLinearGradientBrush(r, c1, c2, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    ((System.Drawing.Drawing2D.LinearGradientBrush)fillBrush).SetBlendTriangularShape(0.5f);
                    break;

                case FastReport.Olap.Types.GradientType.VerticalCenter:
                    fillBrush = CreateLinearGradientBrush(r, c1, c2, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    ((System.Drawing.Drawing2D.LinearGradientBrush)fillBrush).SetBlendTriangularShape(0.5f);
                    break;

                case FastReport.Olap.Types.GradientType.Diagonal1:
                    fillBrush = CreateLinearGradientBrush(r, c1, c2, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
                    break;

                case FastReport.Olap.Types.GradientType.Diagonal2:
                    fillBrush = CreateLinearGradientBrush(r, c1, c2, System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal);
                    break;

                case FastReport.Olap.Types.GradientType.Diagonal1Center:
                    // The colours are swapped and the diagonal direction flipped here. The centred
                    // diagonal variants therefore use the opposite direction from Diagonal1 and
                    // Diagonal2.
                    fillBrush = CreateLinearGradientBrush(r, c2, c1, System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal);
                    ((System.Drawing.Drawing2D.LinearGradientBrush)fillBrush).SetBlendTriangularShape(0.5f);
                    break;

                case FastReport.Olap.Types.GradientType.Diagonal2Center:
                    fillBrush = CreateLinearGradientBrush(r, c2, c1, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
                    ((System.Drawing.Drawing2D.LinearGradientBrush)fillBrush).SetBlendTriangularShape(0.5f);
                    break;

                case FastReport.Olap.Types.GradientType.Corner1:
                    System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
                    gp.AddRectangle(r);
                    fillBrush = new System.Drawing.Drawing2D.PathGradientBrush(gp);
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).CenterColor = c1;
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).CenterPoint = new Point(r.Left, r.Top);
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).SurroundColors = new Color[] { c2 };
                    break;

                case FastReport.Olap.Types.GradientType.Corner2:
                    System.Drawing.Drawing2D.GraphicsPath gp2 = new System.Drawing.Drawing2D.GraphicsPath();
                    gp2.AddRectangle(r);
                    fillBrush = new System.Drawing.Drawing2D.PathGradientBrush(gp2);
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).CenterColor = c1;
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).CenterPoint = new Point(r.Right, r.Top);
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).SurroundColors = new Color[] { c2 };
                    break;

                case FastReport.Olap.Types.GradientType.Corner3:
                    System.Drawing.Drawing2D.GraphicsPath gp3 = new System.Drawing.Drawing2D.GraphicsPath();
                    gp3.AddRectangle(r);
                    fillBrush = new System.Drawing.Drawing2D.PathGradientBrush(gp3);
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).CenterColor = c1;
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).CenterPoint = new Point(r.Right, r.Bottom);
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).SurroundColors = new Color[] { c2 };
                    break;

                case FastReport.Olap.Types.GradientType.Corner4:
                    System.Drawing.Drawing2D.GraphicsPath gp4 = new System.Drawing.Drawing2D.GraphicsPath();
                    gp4.AddRectangle(r);
                    fillBrush = new System.Drawing.Drawing2D.PathGradientBrush(gp4);
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).CenterColor = c1;
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).CenterPoint = new Point(r.Left, r.Bottom);
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).SurroundColors = new Color[] { c2 };
                    break;

                case FastReport.Olap.Types.GradientType.Center:
                    System.Drawing.Drawing2D.GraphicsPath gp5 = new System.Drawing.Drawing2D.GraphicsPath();
                    gp5.AddRectangle(r);
                    fillBrush = new System.Drawing.Drawing2D.PathGradientBrush(gp5);
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).CenterColor = c2;
                    ((System.Drawing.Drawing2D.PathGradientBrush)fillBrush).SurroundColors = new Color[] { c1 };
                    break;

                default:
                    fillBrush = new SolidBrush(c1);
                    break;
            }
            if (fillBrush != null) {
                System.Drawing.Drawing2D.SmoothingMode oldMode = g.SmoothingMode;
                // hack: fix panned cube cell corner artifact in Office 2003 style
                if (fillBrush is SolidBrush) g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                g.FillRectangle(fillBrush, r);
                g.SmoothingMode = oldMode;
                fillBrush.Dispose();
            }

        }


        /// <summary>
        /// Draws the style background.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="style">Style</param>
        public static void DrawStyleBackground(Graphics g, Rectangle r, Style style) {
            // An empty fill or gradient colour falls back to white.
            Color c1 = style.FillColor.IsEmpty ? Color.White : style.FillColor;
            Color c2 = style.GradientColor.IsEmpty ? Color.White : style.GradientColor;
            DrawGradient(g, r, c1, c2, style.GradientType);
        }

        /// <summary>
        /// Draws the style border.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="style">Style</param>
        public static void DrawStyleBorder(Graphics g, Rectangle r, Style style) {
            Pen p = new Pen(Color.FromArgb(229, 215, 208)); //кисть для границы ячейки
            g.DrawRectangle(p, r);
            p.Dispose();
        }

        /// <summary>
        /// Draws the style text.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="style">Style</param>
        /// <param name="text">string</param>
        /// <param name="flags">TextFormatFlags</param>
        public static void DrawStyleText(Graphics g, Rectangle r, Style style, string text, TextFormatFlags flags) {
            TextRenderer.DrawText((IDeviceContext)g, text,
                style.Font != null ? style.Font : DrawUtils.DefaultFont,
                r, style.TextColor, flags);
        }

        /// <summary>
        /// Draws the text.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="f">Font</param>
        /// <param name="textColor">Color</param>
        /// <param name="r">Rectangle</param>
        /// <param name="text">string</param>
        /// <param name="flags">TextFormatFlags</param>
        public static void DrawText(Graphics g, Font f, Color textColor, Rectangle r, string text, TextFormatFlags flags) {
            TextRenderer.DrawText((IDeviceContext)g, text, f, r, textColor, flags);
        }

        /// <summary>
        /// Draws the selected text.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="f">Font</param>
        /// <param name="r">Rectangle</param>
        /// <param name="Text">string</param>
        /// <param name="flags">TextFormatFlags</param>
        /// <param name="spacing">The spacing.</param>
        /// <param name="selStart">The sel start.</param>
        /// <param name="selLength">Length of the sel.</param>
        public void DrawSelText(Graphics g, Font f, Rectangle r, string Text, TextFormatFlags flags, int spacing, int selStart, int selLength) {
            Rectangle rc = r;
            rc.Inflate(-spacing, -spacing);
            string first = "";
            string last = "";
            if (selLength > 0) {
                // selStart+selLength must lie within Text, otherwise Substring throws. When the
                // selection length is zero or less, the whole text is drawn unselected.
                first = Text.Substring(selStart, selLength);
                last = Text.Substring(selStart + selLength);
                // Text keeps only the part before the selection. That part is drawn first and
                // measured to place the highlight.
                Text = Text.Remove(selStart);
            }
            if (Text != "") {
                TextRenderer.DrawText((IDeviceContext)g, Text, f, rc, SystemColors.WindowText, flags);
            }
            if (first != "") {
                Size s1 = TextRenderer.MeasureText((IDeviceContext)g, Text, f, rc.Size, flags);
                Size s2 = TextRenderer.MeasureText((IDeviceContext)g, first, f, rc.Size, flags);
                // The highlight extends half the spacing above the inset rectangle and is spacing
                // taller, so it covers the text line plus its margin.
                Rectangle rcs = new Rectangle(rc.X + s1.Width, rc.Y - (spacing >> 1), s2.Width, rc.Height + spacing);
                g.FillRectangle(SystemBrushes.WindowText, rcs);
                rcs.Inflate(0, -(spacing >> 1));
                TextRenderer.DrawText((IDeviceContext)g, first, f, rcs, SystemColors.Window, SystemColors.WindowText, flags);
                // Trailing text starts after the highlighted run.
                rc.Width -= rcs.Right - rc.X;
                rc.X = rcs.Right;
            }
            if (last != "") {
                TextRenderer.DrawText((IDeviceContext)g, last, f, rc, SystemColors.WindowText, flags);
            }
        }

        /// <summary>
        /// Draws the picture cell.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="State">State.</param>
        public virtual void DrawImageCell(Graphics g, Rectangle r, DrawerState State) {
            if (State == DrawerState.Pressed) {
                PaintHighlight(g, r, null, SystemBrushes.Highlight, null);
            } else if (State == DrawerState.MouseOver) {
                PaintHighlight(g, r, null, SystemBrushes.HotTrack, null);
            }
        }

        /// <summary>
        /// Draws the sort.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="pt">Point</param>
        /// <param name="sortDirection">The sort direction.</param>
        protected virtual void DrawSort(Graphics g, Point pt, FastReport.Olap.Types.SortDirection sortDirection) {
            using (System.Drawing.Drawing2D.GraphicsPath p = DrawUtils.GetTrianglePath(pt, sortSize,
                    sortDirection == Types.SortDirection.Ascending ? DrawUtils.TriangleDirection.Top : DrawUtils.TriangleDirection.Bottom)) {
                System.Drawing.Drawing2D.SmoothingMode oldMode = g.SmoothingMode;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                using (SolidBrush brush = new SolidBrush(SortIndicatorColor)) {
                    g.FillPath(brush, p);
                }
                g.SmoothingMode = oldMode;
            }
        }

        /// <summary>
        /// Gets the header element.
        /// </summary>
        /// <param name="State">State.</param>
        /// <returns>VisualStyleElement</returns>
        protected VisualStyleElement GetHeaderElement(DrawerState State) {
            switch (State) {
                case DrawerState.MouseOver: 
                    return VisualStyleElement.Header.Item.Hot;
                case DrawerState.Pressed: 
                    return VisualStyleElement.Header.Item.Pressed;
            }
            return VisualStyleElement.Header.Item.Normal;
        }

        /// <summary>
        /// Draws the col header bg.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="State">State.</param>
        /// <param name="IsSelected">if set to <c></c> [is selected].</param>
        protected virtual void DrawColHeaderBg(Graphics g, Rectangle r, DrawerState State, bool IsSelected) {
            // call for default drawing 
            VisualStyleElement el = GetHeaderElement(State);
            if (VisualStyleRenderer.IsSupported && VisualStyleRenderer.IsElementDefined(el)) {
                VisualStyleRenderer rend = new VisualStyleRenderer(el);
                rend.DrawBackground(g, r);
            } else {
                Pen p = new Pen(DefaultCellBorder);
                if (p != null) {
                    g.DrawRectangle(p, r.Left, r.Top, r.Width - 1, r.Height - 1);
                    p.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws the row header bg.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="State">State.</param>
        /// <param name="IsSelected">if set to <c></c> [is selected].</param>
        protected virtual void DrawRowHeaderBg(Graphics g, Rectangle r, DrawerState State, bool IsSelected) {
            // call for default drawing 
            VisualStyleElement el = GetHeaderElement(State);
            if (VisualStyleRenderer.IsSupported && VisualStyleRenderer.IsElementDefined(el)) {
                VisualStyleRenderer rend = new VisualStyleRenderer(el);
                rend.DrawBackground(g, r);
            } else {
                Pen p = new Pen(DefaultCellBorder);
                if (p != null) {
                    g.DrawRectangle(p, r.Left, r.Top, r.Width - 1, r.Height - 1);
                    p.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws the col header cell.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="f">Font</param>
        /// <param name="r">Rectangle</param>
        /// <param name="text">string</param>
        /// <param name="State">State.</param>
        /// <param name="IsSelected">if set to <c></c> [is selected].</param>
        /// <param name="options">ItemOptions</param>
        /// <param name="sortDirection">The sort direction.</param>
        public virtual void DrawColHeaderCell(Graphics g, Font f, Rectangle r, string text, DrawerState State, bool IsSelected, ItemOptions options, FastReport.Olap.Types.SortDirection sortDirection) {
            DrawColHeaderBg(g, r, State, IsSelected);
            Rectangle r2 = r;
            r2.Inflate(-2, -2);
            r2.X++;
            r2.Width--;
            // With a drop-down the sort glyph is not drawn here, only the text space is reserved.
            // The drop-down button shows the sort state instead.
            if ((options & ItemOptions.DropDown) != 0) {
                Rectangle br = GetItemButtonDropRect(r, options);
                if (!br.IsEmpty)
                    r2.Width -= br.Width + 1;
            } else {
                if (sortDirection != Types.SortDirection.None && !SortIndicatorColor.IsEmpty) {
                    // The sort glyph is placed 12 pixels from the right edge. The text rectangle
                    // is then narrowed by sortSize+4 so the two don't overlap.
                    DrawSort(g, new Point(r.Right - 12, r.Y + (r.Height - 5) / 2), sortDirection);
                    r2.Width -= sortSize + 4;
                }
            }
            if (text != "") {
                Color textColor = GetHeaderTextColor(IsSelected);
                if ((options & ItemOptions.Filtered) != 0) {
                    Font italicF = new Font(f, FontStyle.Italic);
                    // ModifyString lets TextRenderer write the ellipsis back into the string, so a
                    // copy is passed to keep the caller's string unchanged.
                    TextRenderer.DrawText((IDeviceContext)g, string.Copy(text), italicF, r2, textColor, 
                        TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
                    italicF.Dispose();
                } else {
                    TextRenderer.DrawText((IDeviceContext)g, string.Copy(text), f, r2, textColor, 
                        TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
                }
            }
        }

        /// <summary>
        /// Draws the row header cell.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="f">Font</param>
        /// <param name="r">Rectangle</param>
        /// <param name="Text">string</param>
        /// <param name="State">State.</param>
        /// <param name="IsSelected">if set to <c></c> [is selected].</param>
        public virtual void DrawRowHeaderCell(Graphics g, Font f, Rectangle r, string Text, DrawerState State, bool IsSelected) {
            DrawRowHeaderBg(g, r, State, IsSelected);
            r.Inflate(-1, -1);
            if (Text != "") {
                TextRenderer.DrawText((IDeviceContext)g, Text, f, r, GetHeaderTextColor(IsSelected), TextFormatFlags.EndEllipsis | TextFormatFlags.ExpandTabs | TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
            }
        }

        /// <summary>
        /// Draws the data cell.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="f">Font</param>
        /// <param name="r">Rectangle</param>
        /// <param name="text">string</param>
        /// <param name="cs">CellState</param>
        /// <param name="alignment">The alignment </param>
        /// <param name="ds">DrawerState</param>
        /// <param name="images">The images.</param>
        /// <param name="imageIndex">Index of the image.</param>
        /// <param name="style">Style</param>
        /// <param name="highlightDraw">The highlight draw.</param>
        /// <param name="data">The data.</param>
        public virtual void DrawDataCell(Graphics g, Font f, Rectangle r, string text, CellState cs, 
            DrawerState ds, FastReport.Olap.Types.Alignment alignment = FastReport.Olap.Types.Alignment.Left, 
            ImageList images = null, int imageIndex = -1, Style style = null, 
            HighlightDrawHandler highlightDraw = null, object data = null
            ) {
            if (style == null || style.GradientType == Types.GradientType.None && style.FillColor == System.Drawing.Color.Empty) {
                System.Drawing.Color backgroundColor = Color.Empty;
                // The selected background applies only when the cell is selected and not focused.
                // A focused cell gets the default background and a focus rectangle.
                if ((cs & (CellState.Focused | CellState.Selected)) == CellState.Selected)
                    backgroundColor = SelectedCellBackground;
                else
                    backgroundColor = DefaultCellBackground;

                Brush b = new SolidBrush(backgroundColor);
                if (b != null) {
                    System.Drawing.Drawing2D.SmoothingMode oldMode = g.SmoothingMode;
                    // hack: fix panned cube cell corner artifact in Office 2003 style
                    if (b is SolidBrush) g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                    g.FillRectangle(b, r);
                    g.SmoothingMode = oldMode;
                    b.Dispose();
                }
            } else Drawer.DrawStyleBackground(g, r, style);

            //рисуем границу ячейки
            Pen p = new Pen(DefaultCellBorder);
            if (p != null) {
                // Only the bottom and right edges are drawn. Neighbouring cells supply the top and
                // left, so shared borders stay one pixel wide.
                g.DrawLine(p, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
                g.DrawLine(p, r.Right - 1, r.Top, r.Right - 1, r.Bottom);
                p.Dispose();
            }

            // рисуем рамку вокруг ячейки
            if ((cs & CellState.Focused) != 0)
                ControlPaint.DrawFocusRectangle(g, r);
            r.Inflate(-1, -1);
            
            // рисуем картинку
            bool isDrawableImages = true;
            bool isDrawableText = true;
            if (highlightDraw != null)
                highlightDraw(g, r, ref isDrawableImages, ref isDrawableText, data);
            r.Inflate(-2, 0);
            if (isDrawableImages) {
                if ((images != null) && (imageIndex != -1)) {
                    int pt = r.Y + (r.Height - images.ImageSize.Height) / 2;
                    images.Draw(g, new Point(r.X, pt), imageIndex);
                    r.X += images.ImageSize.Width + 2;
                    r.Width -= images.ImageSize.Width + 2;
                }
            }
            if (isDrawableText) { 
                if (text != "") {
                    Color textColor = style == null || style.TextColor == Color.Empty 
                        ? DefaultCellText
                        : style.TextColor;

                    Font f2 = style == null || style.Font == null
                        ? f
                        : style.Font;

                    // PreserveGraphicsClipping keeps the text inside the caller's clip region.
                    TextRenderer.DrawText((IDeviceContext)g, text, f2, r, textColor, AlignmentToFlags(alignment) | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.ExpandTabs | TextFormatFlags.EndEllipsis | TextFormatFlags.PreserveGraphicsClipping);
                }
            }
        }

        /// <summary>
        /// Draws the row indicator.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        public void DrawRowIndicator(Graphics g, Rectangle r) {
            Point pt = new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
            Point[] points = new Point[] { 
                new Point(pt.X-2, pt.Y-3),
                new Point(pt.X-2, pt.Y+3),
                new Point(pt.X+1, pt.Y), };
            g.FillPolygon(Brushes.Black, points);
        }

        /// <summary>
        /// Draws the sizing line.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="Start">Point</param>
        /// <param name="Stop">Point.</param>
        public void DrawSizingLine(Graphics g, Point Start, Point Stop) {
            Pen p = GetSplitterPen();
            if (p != null) {
                g.DrawLine(p, Start, Stop);
                p.Dispose();
            }
        }

        /// <summary>
        /// Draws the grid body.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        public virtual void DrawGridBody(Graphics g, Rectangle r) {
            Brush b = new SolidBrush(BackgroundColor);
            System.Drawing.Drawing2D.SmoothingMode oldMode = g.SmoothingMode;
            // hack: fix panned cube cell corner artifact in Office 2003 style
            if (b is SolidBrush) g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            g.FillRectangle(b, r);
            g.SmoothingMode = oldMode;
            b.Dispose();
        }


        /// <summary>
        /// Gets the item button drop rectangle.
        /// </summary>
        /// <param name="r">Rectangle</param>
        /// <param name="options">ItemOptions</param>
        /// <returns>Rectangle</returns>
        public Rectangle GetItemButtonDropRect(Rectangle r, ItemOptions options) {
            int cy = 16;
            Rectangle br = r;
            // Buttons narrower than itemButtonMinTextRect get no drop area, so callers must check
            // for Rectangle.Empty.
            if (br.Width < itemButtonMinTextRect)
                return Rectangle.Empty;

            if (br.Height > cy) {
                // The drop area is at most 16 pixels tall and is centred vertically in taller
                // buttons.
                br.Y += (br.Height - cy) / 2;
                br.Height = cy;
            }

            // The width fits the sort and filter glyphs side by side with spacing: 2*4 + 9 + 5 =
            // 22 pixels.
            int cx = ItemButtonThemeSpacing.Width * 4 + fuelPolygonSize.Width + sortPolygonSize.Width;
            br.X = br.Right - cx;
            br.Width = cx;
            return br;
        }

        /// <summary>
        /// Draws the state of the item button background.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="state">State.</param>
        protected virtual void DrawItemButtonBackground(Graphics g, Rectangle r, DrawerState state) {
            ButtonRenderer.DrawButton(g, r, GetPushButtonState(state));
        }

        /// <summary>
        /// Draws the item button.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="f">Font</param>
        /// <param name="r">Rectangle</param>
        /// <param name="text">string</param>
        /// <param name="options">ItemOptions</param>
        /// <param name="sortDirection">The sort direction.</param>
        /// <param name="state">DrawerState</param>
        /// <param name="images">The images.</param>
        /// <param name="imageIndex">Index of the image.</param>
        public virtual void DrawItemButton(Graphics g, Font f, Rectangle r, string text, 
            ImageList images, int imageIndex, 
            ItemOptions options, Types.SortDirection sortDirection, DrawerState state
        ) {
            DrawItemButtonBackground(g, r, state);
            Rectangle r2 = r;
            r2.Inflate(-2, -2);
            r2.X++;
            r2.Width--;
            
            if (images != null && imageIndex != -1) {
                images.Draw(g, r2.X, Math.Max(0, r2.Y + (r2.Height - images.ImageSize.Height) / 2), imageIndex);
                r2.X += images.ImageSize.Width + 2;
                r2.Width -= images.ImageSize.Width + 2;
            }

            if ((options & ItemOptions.DropDown) != 0) {
                Rectangle br = GetItemButtonDropRect(r, options);
                if (!br.IsEmpty)
                    r2.Width -= br.Width + 1;
            }

            if (text != "") {
                Color textColor = GetButtonTextColor(state);
                if ((options & ItemOptions.Filtered) != 0) {
                    Font italicF = new Font(f, FontStyle.Italic);
                    TextRenderer.DrawText((IDeviceContext)g, string.Copy(text), italicF, r2, textColor,
                        TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
                    italicF.Dispose();
                } else {
                    TextRenderer.DrawText((IDeviceContext)g, string.Copy(text), f, r2, textColor,
                        TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
                }
            }       
        }

        /// <summary>
        /// Gets the fuel polygon.
        /// </summary>
        /// <param name="r">Rectangle</param>
        /// <returns>Point[]</returns>
        protected Point[] GetFuelPolygon(Rectangle r) {
            Point[] points = new Point[6];
            // The funnel is 9 pixels wide and 8 tall, and is centred in r. The offsets below must
            // stay within fuelPolygonSize.
            points[0].X = r.Left + (r.Width - fuelPolygonSize.Width) / 2;
            points[0].Y = r.Top + (r.Height - fuelPolygonSize.Height) / 2;
            points[1].X = points[0].X + 9;
            points[1].Y = points[0].Y;
            points[2].X = points[0].X + 6;
            points[2].Y = points[0].Y + 3;
            points[3].X = points[0].X + 6;
            points[3].Y = points[0].Y + 8;
            points[4].X = points[0].X + 3;
            points[4].Y = points[0].Y + 8;
            points[5].X = points[0].X + 3;
            points[5].Y = points[0].Y + 3;
            return points;
        }

        /// <summary>
        /// Gets the sort polygon.
        /// </summary>
        /// <param name="r">Rectangle</param>
        /// <param name="sortDirection">The sort direction.</param>
        /// <returns>Point[]</returns>
        protected Point[] GetSortPolygon(Rectangle r, FastReport.Olap.Types.SortDirection sortDirection) {
            switch (sortDirection) {
                case Types.SortDirection.Ascending:
                    Point[] topSortPoints = new Point[5];
                    // The arrow's vertical stem is at X = left + (width+5)/2, and its head sits at
                    // the top for ascending.
                    topSortPoints[0].X = r.Left + (r.Width + sortPolygonSize.Width) / 2;
                    topSortPoints[0].Y = r.Top + (r.Height - sortPolygonSize.Height) / 2 + 1;
                    topSortPoints[1].X = topSortPoints[0].X - 1;
                    topSortPoints[1].Y = topSortPoints[0].Y + 1;
                    topSortPoints[2].X = topSortPoints[0].X + 1;
                    topSortPoints[2].Y = topSortPoints[0].Y + 1;
                    topSortPoints[3].X = topSortPoints[0].X;
                    topSortPoints[3].Y = topSortPoints[0].Y + 1;
                    topSortPoints[4].X = topSortPoints[0].X;
                    topSortPoints[4].Y = topSortPoints[0].Y + 7;
                    return topSortPoints;
                case Types.SortDirection.Descending:
                    Point[] downSortPoints = new Point[5];
                    downSortPoints[0].X = r.Left + (r.Width + sortPolygonSize.Width) / 2;
                    downSortPoints[0].Y = r.Top + (r.Height - sortPolygonSize.Height) / 2 + 8;
                    downSortPoints[1].X = downSortPoints[0].X - 1;
                    downSortPoints[1].Y = downSortPoints[0].Y - 1;
                    downSortPoints[2].X = downSortPoints[0].X + 1;
                    downSortPoints[2].Y = downSortPoints[0].Y - 1;
                    downSortPoints[3].X = downSortPoints[0].X;
                    downSortPoints[3].Y = downSortPoints[0].Y - 1;
                    downSortPoints[4].X = downSortPoints[0].X;
                    downSortPoints[4].Y = downSortPoints[0].Y - 7;
                    return downSortPoints;
                default:
                    Point[] sortPoints = new Point[3];
                    sortPoints[0].X = r.Left + r.Width / 2;
                    // The neutral glyph is a small triangle pointing down, 5 pixels wide and 3
                    // tall.
                    sortPoints[0].Y = r.Top + (r.Height - sortPolygonSize.Height) / 2 + 6;
                    sortPoints[1].X = sortPoints[0].X + 5;
                    sortPoints[1].Y = sortPoints[0].Y;
                    sortPoints[2].X = sortPoints[0].X + 2;
                    sortPoints[2].Y = sortPoints[0].Y + 3;
                    return sortPoints;
            }
        }

        /// <summary>
        /// Gets the drop polygon.
        /// </summary>
        /// <param name="r">Rectangle</param>
        /// <returns>Point[]</returns>
        protected Point[] GetDropPolygon(Rectangle r) {
            Point[] points = new Point[3];
            points[0].X = r.Left + (r.Width - dropPolygonSize.Width) / 2;
            points[0].Y = r.Top + (r.Height - dropPolygonSize.Height) / 2;
            points[1].X = points[0].X + 7;
            points[1].Y = points[0].Y;
            points[2].X = points[0].X + 3;
            points[2].Y = points[0].Y + 4;
            return points;
        }

        /// <summary>
        /// Draws the state of the drop down button background.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="state">State.</param>
        protected virtual void DrawDropDownButtonBackground(Graphics g, Rectangle r, DrawerState state) {
            using (Pen pen = new Pen(SystemColors.ButtonShadow)) {
                // Only a vertical separator line is drawn, inset 3 pixels from the top and bottom.
                g.DrawLine(pen, r.X, r.Y + 3, r.X, r.Bottom - 3);
            }
        }

        /// <summary>
        /// Draws the drop down button.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="options">ItemOptions</param>
        /// <param name="sortDirection">The sort direction.</param>
        /// <param name="state">DrawerState</param>
        public virtual void DrawDropDownButton(Graphics g, Rectangle r, ItemOptions options, FastReport.Olap.Types.SortDirection sortDirection, DrawerState state) {
            if (r.IsEmpty)
                return;

            if ((options & ItemOptions.DropDown) == 0)
                return;

            DrawDropDownButtonBackground(g, r, state);
            r.Inflate(-ItemButtonThemeSpacing.Width, 0);
            Point[] points;
            Color color = GetButtonTextColor(DrawerState.MouseOver);
            if ((options & ItemOptions.Filtered) != 0) {
                // A filtered item shows the sort glyph (filled when unsorted, outlined when
                // sorted) followed by the filter funnel.
                Rectangle sortRect = r;
                sortRect.Width = sortPolygonSize.Width;
                points = GetSortPolygon(sortRect, sortDirection);
                if (sortDirection == Types.SortDirection.None) {
                    using (SolidBrush brush = new SolidBrush(color)) {
                        g.FillPolygon(brush, points);
                    }
                } else {
                    using (Pen pen = new Pen(color)) {
                        g.DrawPolygon(pen, points);
                    }
                }

                r.X += sortRect.Width;
                r.Width -= sortRect.Width;
                points = GetFuelPolygon(r);
                using (SolidBrush brush = new SolidBrush(color)) {
                    g.FillPolygon(brush, points);
                }
            } else if (sortDirection != Types.SortDirection.None) {
                // Without a filter, the unsorted and directional sort glyphs are drawn as a pair,
                // centred in the space the funnel would take: (9-5)/2 = 2 pixels of inset on each
                // side.
                int d = (fuelPolygonSize.Width - sortPolygonSize.Width) / 2;
                r.Inflate(-d, 0);
                Rectangle sortRect = r;
                sortRect.Width = sortPolygonSize.Width;
                points = GetSortPolygon(sortRect, Types.SortDirection.None);
                using (SolidBrush brush = new SolidBrush(color)) {
                    g.FillPolygon(brush, points);
                }

                // The directional arrow overlaps the neutral glyph by one column and is raised one
                // pixel.
                sortRect.Offset(sortRect.Width - 1, -1);
                points = GetSortPolygon(sortRect, sortDirection);
                using (Pen pen = new Pen(color)) {
                    g.DrawPolygon(pen, points);
                }
            } else {
                // With neither filter nor sort, a plain drop-down triangle is drawn.
                points = GetDropPolygon(r);
                using (SolidBrush brush = new SolidBrush(color)) {
                    g.FillPolygon(brush, points);
                }
            }
        }

        /// <summary>
        /// Get size for any scoller.
        /// </summary>
        /// <returns></returns>
        public Size GetScrollerSize() {
            return new Size(14, 10);
        }

        /// <summary>
        /// Draws the chevron.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="color">Color</param>
        /// <param name="scroll">The scroll.</param>
        protected void DrawChevron(Graphics g, Rectangle r, Color color, Scrollers scroll) {
            // flip mirrors the X offsets, so Left scrollers point left and all others point right.
            int flip = scroll == Scrollers.Left ? -1 : 1;
            Point[] points = new Point[3];
            using (Pen pen = new Pen(color)) {
                points[0].X = r.Left + (r.Width - 7 * flip) / 2;
                points[0].Y = r.Top + (r.Height - 4) / 2;
                points[1].X = points[0].X + 2 * flip;
                points[1].Y = points[0].Y + 2;
                points[2].X = points[0].X;
                points[2].Y = points[0].Y + 4;
                // Two chevrons are drawn, each two pixels thick, with a gap between them.
                g.DrawLines(pen, points);
                points[0].X += flip;
                points[1].X += flip;
                points[2].X += flip;
                g.DrawLines(pen, points);
                points[0].X += 3 * flip;
                points[1].X += 3 * flip;
                points[2].X += 3 * flip;
                g.DrawLines(pen, points);
                points[0].X += flip;
                points[1].X += flip;
                points[2].X += flip;
                g.DrawLines(pen, points);
            }
        }

        /// <summary>
        /// Draws the scroll.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        /// <param name="state">DrawerState</param>
        /// <param name="scroll">The scroll.</param>
        public virtual void DrawScroll(Graphics g, Rectangle r, DrawerState state, Scrollers scroll) {
            DrawItemButtonBackground(g, r, state);
            DrawChevron(g, r, GetButtonTextColor(state), scroll);
        }

        /// <summary>
        /// Draws the drop indicator.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">Rectangle</param>
        public virtual void DrawDropIndicator(Graphics g, Rectangle r) {
            Point[] points = new Point[2];
            using (Pen pen = new Pen(DefaultCellText)) {
                points[0].X = r.X;
                points[0].Y = r.Y;
                // Draws an I-shaped marker: top and bottom lines with a two-pixel-wide bar on the
                // left.
                points[1].X = r.Right - 1;
                points[1].Y = r.Y;
                g.DrawLine(pen, points[0], points[1]);
                points[0].X = r.X + 1;
                points[0].Y = r.Y;
                points[1].X = points[0].X;
                points[1].Y = r.Bottom - 1;
                g.DrawLine(pen, points[0], points[1]);
                points[0].X = r.X + 2;
                points[0].Y = r.Y;
                points[1].X = points[0].X;
                points[1].Y = r.Bottom - 1;
                g.DrawLine(pen, points[0], points[1]);
                points[0].X = r.X;
                points[0].Y = r.Bottom - 1;
                points[1].X = r.Right - 1;
                points[1].Y = r.Bottom - 1;
                g.DrawLine(pen, points[0], points[1]);
            }
        }

        /// <summary>
        /// Determines whether [has space for tree button] [the specified r].
        /// </summary>
        /// <param name="r">Rectangle</param>
        /// <returns>bool</returns>
        protected bool HasSpaceForTreeButton(Rectangle r) {
            // The button needs axisCellSpacing on each side in both directions. An 8x8 button
            // therefore needs at least 14x14.
            return r.Height - axisCellSpacing * 2 >= TreeButtonSize.Height &&
                r.Width - axisCellSpacing * 2 >= TreeButtonSize.Width;
        }

        /// <summary>
        /// Converts alignment to text register flags.
        /// </summary>
        /// <param name="alignment">The alignment parameter.</param>
        /// <returns>TextFormatFlags object.</returns>
        protected TextFormatFlags AlignmentToFlags(FastReport.Olap.Types.Alignment alignment) {
            switch (alignment) {
                case Types.Alignment.Left:
                    // Left and unknown alignments use the default flags, which place text at the
                    // left.
                    return TextFormatFlags.Default;
                case Types.Alignment.Center:
                    return TextFormatFlags.HorizontalCenter;
                case Types.Alignment.Right:
                    return TextFormatFlags.Right;
                default:
                    return TextFormatFlags.Default;
            }
        }

        /// <summary>
        /// Measures the axis cell.
        /// </summary>
        /// <param name="f">Font</param>
        /// <param name="sz">Size</param>
        /// <param name="text">string</param>
        /// <param name="cellProperties">Type of the cell.</param>
        /// <param name="alignment">The alignment </param>
        /// <param name="state">State.</param>
        /// <param name="groupInHeight">if set to <c></c> [group in height].</param>
        /// <param name="images">The images.</param>
        /// <param name="imageIndex">Index of the image.</param>
        /// <returns>Size</returns>
        public Size MeasureAxisCell(Font f, Size sz, string text, FastReport.Olap.Types.PropertyOfCellAxis cellProperties, FastReport.Olap.Types.Alignment alignment, DrawerState state, bool groupInHeight, ImageList images, int imageIndex) {
            Size szIcons = new Size(0, 0);
            // The width added here must match the insets DrawAxisCell subtracts: a left spacing,
            // the tree and hierarchy buttons, the sort glyph and the image. Otherwise measured
            // cells clip their text.
            szIcons.Width += axisCellSpacing;    // left border

            szIcons.Width += axisCellSpacing * 2;  // spaces

            if ((cellProperties & (Types.PropertyOfCellAxis.Expanded | Types.PropertyOfCellAxis.Collapsed)) != 0)
                szIcons.Width += TreeButtonSize.Width + axisCellSpacing;
            if ((cellProperties & (Types.PropertyOfCellAxis.HExpanded | Types.PropertyOfCellAxis.HCollapsed | Types.PropertyOfCellAxis.GExpanded | Types.PropertyOfCellAxis.GCollapsed)) != 0)
                szIcons.Width += TreeButtonSize.Width + axisCellSpacing;

            if ((cellProperties & Types.PropertyOfCellAxis.Sort) != 0)
                szIcons.Width += sortSize + axisCellSpacing;

            if ((images != null) && (imageIndex != -1)) {
                szIcons.Width += images.ImageSize.Width + axisCellSpacing;
                szIcons.Height = images.ImageSize.Height;
            }

            // Text gets the width left after icons. If the icons exceed sz.Width, this width
            // becomes negative.
            Size szText = new Size(sz.Width - szIcons.Width, sz.Height);
            TextFormatFlags flags = TextFormatFlags.NoClipping | TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak |
                 AlignmentToFlags(alignment);

            text = text.Trim();
            if (groupInHeight) {
                // An empty label is measured as one character, so grouped cells still get one line
                // of height.
                if (text == "")
                    text = "X";
                // When grouped in height, the text keeps the wrapped measurement within the
                // available width and is not widened.
                szText = TextRenderer.MeasureText(text, f, szText, flags);
            } else {
                szText = TextRenderer.MeasureText(text, f, szText, flags);
                int h = Math.Max(szText.Height, szIcons.Height);
                if (h > sz.Height && text != "") {
                    // do the size adjusting, if the text height is largher than the merged size
                    int w = szText.Width;
                    // Measuring as a single line on the primary screen's size gives the height of
                    // one text line. That height is used as the divisor below.
                    int oneLineH = TextRenderer.MeasureText(text, f, Screen.GetBounds(new Point(0, 0)).Size, flags | TextFormatFlags.SingleLine).Height;
                    // This widens the measuring box so the text wraps into no more lines than fit
                    // in sz.Height. For example, w=40, h=60 and a one-line height of 15 give a
                    // width of 40*60/15 = 160. An empty text measures a zero height, so it
                    // skips this step.
                    szText = TextRenderer.MeasureText(text, f, new Size(w * h / oneLineH, sz.Height), flags);
                }
            }

            szIcons.Width += szText.Width;
            // Adds spacing above and below, matching the vertical padding the cell is drawn with.
            szIcons.Height = Math.Max(szText.Height, szIcons.Height) + axisCellSpacing * 2;
            return szIcons;
        }

        /// <summary>
        /// Draws the axis cell.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="f">Font</param>
        /// <param name="isColumns">if set to <c>true</c> [is columns].</param>
        /// <param name="r">Rectangle</param>
        /// <param name="text">string</param>
        /// <param name="cellProperties">Type of the cell.</param>
        /// <param name="alignment">The alignment </param>
        /// <param name="state">State.</param>
        /// <param name="style">Style</param>
        /// <param name="isSelected">if set to <c></c> [is selected].</param>
        /// <param name="treeButtonLocation">Point</param>
        /// <param name="hierButtonLocation">Point</param>
        /// <param name="images">The images.</param>
        /// <param name="imageIndex">Index of the image.</param>
        /// <param name="showEllipsis">if set to <c>true</c> [show ellipsis].</param>
        public virtual void DrawAxisCell(Graphics g, Font f, bool isColumns, Rectangle r, 
                string text, FastReport.Olap.Types.PropertyOfCellAxis cellProperties, FastReport.Olap.Types.Alignment alignment, DrawerState state, 
                Style style, bool isSelected, out Point treeButtonLocation, out Point hierButtonLocation, 
                ImageList images, int imageIndex, bool showEllipsis
                ) {
                treeButtonLocation = new Point(-1, -1);
                hierButtonLocation = new Point(-1, -1);
            // Both out points are set before this early return, so callers always get (-1, -1) for
            // a button that was not drawn.
            if (r.IsEmpty || r.Height <= 2 || r.Width <= axisCellSpacing)
                return;

            if (style == null || style.GradientType == Types.GradientType.None && style.FillColor == System.Drawing.Color.Empty) {
                if (isColumns)
                    DrawColHeaderBg(g, r, state, isSelected);
                else
                    DrawRowHeaderBg(g, r, state, isSelected);
            } else DrawStyleBackground(g, r, style);

            r.Inflate(-1, -1);
            r.X += axisCellSpacing;
            r.Width -= axisCellSpacing;
            if ((cellProperties & (Types.PropertyOfCellAxis.Expanded | Types.PropertyOfCellAxis.Collapsed)) != 0) {
                if (HasSpaceForTreeButton(r)) {
                    treeButtonLocation = new Point(r.Left, r.Top + 3);
                    // The button is drawn as expanded unless the Collapsed flag is set. Expanded
                    // draws a minus sign and collapsed draws a plus.
                    DrawExpandButton(g, new Rectangle(treeButtonLocation, TreeButtonSize), (cellProperties & Types.PropertyOfCellAxis.Collapsed) == 0, false);
                }

                // The button's slot is reserved even when it was too small to draw, so text stays
                // aligned with sibling cells that do show the button.
                r.X += TreeButtonSize.Width + axisCellSpacing;
                r.Width -= TreeButtonSize.Width + axisCellSpacing;
            }
            if ((cellProperties & (Types.PropertyOfCellAxis.HExpanded | Types.PropertyOfCellAxis.HCollapsed | Types.PropertyOfCellAxis.GExpanded | Types.PropertyOfCellAxis.GCollapsed)) != 0) {
                if (HasSpaceForTreeButton(r)) {
                    hierButtonLocation = new Point(r.Left, r.Top + 3);
                    // Both the H and G collapsed flags count as collapsed for the hierarchy
                    // button.
                    DrawExpandButton(g, new Rectangle(hierButtonLocation, TreeButtonSize), (cellProperties & (Types.PropertyOfCellAxis.HCollapsed | Types.PropertyOfCellAxis.GCollapsed)) == 0, false);
                }

                r.X += TreeButtonSize.Width + axisCellSpacing;
                r.Width -= TreeButtonSize.Width + axisCellSpacing;
            }
            if ((cellProperties & Types.PropertyOfCellAxis.Sort) != 0) {
                DrawSort(g, new Point(r.X, r.Y + 3), Types.SortDirection.None);
                r.X += sortSize + axisCellSpacing;
                r.Width -= sortSize + axisCellSpacing;
            }

            // Right-hand spacing, so the text does not touch the cell border.
            r.Width -= axisCellSpacing;
            r.Y++;
            r.Height--;
            
            if ((images != null) && (imageIndex != -1)) {
                // The image sits at the top-left of the text area. The text area starts after it
                // and is narrowed by the same amount.
                images.Draw(g, r.Location, imageIndex);
                r.X += images.ImageSize.Width + axisCellSpacing;
                r.Width -= images.ImageSize.Width + axisCellSpacing;
            }

            if (text != "") {
                Color textColor = style == null || style.TextColor == Color.Empty 
                    ? GetHeaderTextColor(isSelected)
                    : style.TextColor;

                Font f2 = style == null || style.Font == null 
                    ? f
                    : style.Font;

                TextFormatFlags flags = 
                    TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | AlignmentToFlags(alignment) 
                    | TextFormatFlags.PreserveGraphicsClipping;

                if (showEllipsis) {
                    flags |= TextFormatFlags.EndEllipsis;
                }

                TextRenderer.DrawText((IDeviceContext)g, 
                        text.Trim(), f2, r, textColor, flags);
            }
        }
        #endregion Public Methods
    }
}
