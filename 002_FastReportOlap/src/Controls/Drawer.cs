using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Utils;
using FastReport.DevComponents.AdvTree.Display;
using FastReport.DevComponents.WinForms.Drawing;
using FastReport.DevComponents.DotNetBar;
using FastReport.DevComponents.DotNetBar.Rendering;
using FastReport.Olap;
using System.Drawing.Drawing2D;
using FastReport.Olap.Types;

namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Represents the class that controls the grid drawing.
    /// </summary>
    public class Drawer
    {
        #region Fields
        private UIStyle style = UIStyle.Office2007Blue;

        private static Office2007CheckBoxItemPainter checkBoxPainter = new Office2007CheckBoxItemPainter();

        internal ColorScheme ColorScheme = new ColorScheme(DevComponents.AdvTree.eColorSchemeStyle.Office2007);

        private Color SortIndicatorColor = Color.Gray;
        private Color ExpandBorderColor = Color.Empty;
        private Color ExpandLineColor = Color.Empty;
        private Color SplitterColor = SystemColors.ControlDarkDark;
        private Color SelectedCellBackground = SystemColors.Highlight;
        private int sortSize = 9;
        private Size sortPolygonSize = new Size(5, 8);
        private Size fuelPolygonSize = new Size(9, 8);
        private Size dropPolygonSize = new Size(7, 4);
        #endregion

        #region Public fields
        /// <summary>
        /// Indicates the current paint mode.
        /// </summary>
        public SelectionColorTable HighlightCellsColorTable;
        /// <summary>
        /// Indicates the paint mode by default.
        /// </summary>
        public SelectionColorTable HighlightCellsInactiveColorTable;
        /// <summary>
        /// Paint mode used when the mouse is clicked inside the space of screenshot.
        /// </summary>
        public SelectionColorTable PressedImageCell;
        /// <summary>
        /// Paint mode used when the pointer is over the screenshot space.
        /// </summary>
        public SelectionColorTable ActiveImageCell;
        #endregion Public Fields

        #region Properties
        /// <summary>
        /// Gets or sets the checkbox validation pattern.
        /// </summary>
        public static Office2007CheckBoxItemPainter CheckBoxPainter
        {
            get { return checkBoxPainter; }
            set { checkBoxPainter = value; }
        }

        /// <summary>
        /// Gets or sets the style of the report.
        /// </summary>
        public UIStyle Style
        {
            get { return style; }
            set
            {
                style = value;
                // Changing the style rebuilds the scheme, refreshes the theme colour table from
                // the global renderer and rebuilds the highlight tables. The global renderer must
                // be an Office2007Renderer, or the cast throws.
                ColorScheme = new ColorScheme(UIStyleUtils.GetDotNetBarStyle(value));
                ColorTable = ((Office2007Renderer)GlobalManager.Renderer).ColorTable;
                // ColorFactory.Empty is passed, so the colour values below are used without any
                // theme blending applied by this class.
                InitCommonColors(ColorFactory.Empty);
            }
        }

        #endregion

        #region Private Fields
        private Office2007ColorTable ColorTable;
        private Fill ExpandBackground;
        #endregion

        #region Private Methods
        /// <summary>
        /// Gets the outline of the button that expands the cell "Total".
        /// </summary>
        /// <param name="Expanded">If true cell is deployed.</param>
        public Pen GetExpandBorderPen(bool Expanded, bool IsMouseOver)
        {
            // This returns null when no border colour is set, and every caller checks for null
            // before drawing. The two flags are not used in choosing the pen.
            return (!ExpandBorderColor.IsEmpty) ? new Pen(ExpandBorderColor, 1) : null;
        }
        /// <summary>
        /// Gets the outline of the button that deploys the button "Total".
        /// </summary>
        /// <param name="Expanded">If true cell is deployed.</param>
        public Pen GetExpandPen(bool Expanded, bool IsMouseOver)
        {
            // If no line colour is set, the sign falls back to the border pen, so the plus and
            // minus signs are drawn in the border colour.
            return (ExpandLineColor.IsEmpty) ? GetExpandBorderPen(Expanded, IsMouseOver) :
                new Pen(ExpandLineColor, 1);
        }

        /// <summary>
        /// Gets the pen to separate the columns.
        /// </summary>
        public Pen GetSplitterPen()
        {
            // The splitter pen is new on every call, and callers must dispose of it.
            return new Pen(SplitterColor) { DashStyle = DashStyle.Dot, Width = 1 };
        }

        /// <summary>
        /// Returns the style of button checkbox.
        /// </summary>
        public static ButtonState DrawerStateToButtonState(DrawerState state)
        {
            switch (state)
            {
                case DrawerState.Pressed: return ButtonState.Pushed;
                case DrawerState.Disabled: return ButtonState.Inactive;
                default: return ButtonState.Normal;
            }
        }

        /// <summary>
        /// Converts a state control on the old version states in the new design.
        /// </summary>
        public static System.Windows.Forms.CheckState CheckStateToWindowsForms(Types.CheckState state)
        {
            switch (state)
            {
                case Types.CheckState.Unchecked: return System.Windows.Forms.CheckState.Unchecked;
                case Types.CheckState.Checked: return System.Windows.Forms.CheckState.Checked;
                default: return System.Windows.Forms.CheckState.Indeterminate;
            }
        }

        private void InitCommonColors(ColorFactory factory)
        {
            // Initializes the paint mode of the selected cells in the data table.
            SelectionColorTable ct = new SelectionColorTable();
            ct.Fill = new GradientFill(new ColorStop[]{
				new ColorStop(factory.GetColor(16776409), 0f),
				new ColorStop(factory.GetColor(16770957), 0.4f),
				new ColorStop(factory.GetColor(16766792), 0.4f),
				new ColorStop(factory.GetColor(16770963), 1f)});
            ct.Border = new SolidBorder(factory.GetColor(14536603), 1);
            ct.BorderCornerRadius = 2;
            ct.InnerBorder = new SolidBorder(factory.GetColor(192, 16773822), 1);
            HighlightCellsColorTable = ct;

            // Initializes the paint mode of the selected cells when the form is inactive.
            ct = new SelectionColorTable();
            ct.Fill = new GradientFill(factory.GetColor(16448251), factory.GetColor(15066597), 90);
            ct.Border = new SolidBorder(factory.GetColor(14277081), 1);
            ct.BorderCornerRadius = 2;
            ct.InnerBorder = new SolidBorder(factory.GetColor(228, 16777215), 1);
            HighlightCellsInactiveColorTable = ct;

            // Initializes the paint mode of screenshot cells when dragging and dropping elements.
            ct = new SelectionColorTable();
            ct.Fill = new SolidFill(factory.GetColor(16760943));
            ct.Border = new SolidBorder(factory.GetColor(16755519), 1);
            ct.BorderCornerRadius = 0;
            PressedImageCell = ct;

            // Initializes the paint mode of screenshot cells when the mouse is positioned on them.
            ct = new SelectionColorTable();
            ct.Fill = new SolidFill(factory.GetColor(16772802));
            ct.Border = new SolidBorder(factory.GetColor(15847757), 1);
            ct.BorderCornerRadius = 0;
            ActiveImageCell = ct;

            // Initialize colors and brush to expand cells.
            ExpandBorderColor = factory.GetColor(9868950);
            ExpandBackground = new GradientFill(new ColorStop[]{
				new ColorStop(factory.GetColor(16777215), 0f),
				new ColorStop(factory.GetColor(16777215), 0.4f),
				new ColorStop(factory.GetColor(11974326), 1f)}, 45);

            // Initializes the color of the data in the selected cell.
            SelectedCellBackground = factory.GetColor(15396085);
        }
        #endregion

        #region Ctor
        /// <summary>
        /// Initializes a new instance of grid drawer.
        /// </summary>
        public Drawer()
        {
            this.Style = UIStyle.Office2007Blue;
        }
        #endregion

        /// <summary>
        /// Draws an object using the specified style control paint mode, location and number of pixels.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Overall area painting.</param>
        /// <param name="ct">Style control paint mode.</param>
        private void PaintHighlight(Graphics g, Rectangle r, SelectionColorTable ct)
        {
            // Rectangles under 2 pixels in either direction are skipped, as are tables with
            // neither fill nor border.
            if (r.Width < 2 || r.Height < 2 || g == null || (ct.Fill == null && ct.Border == null))
                return;

            GraphicsPath path = null;
            // A rounded path is built only when the radius is positive. Otherwise the plain
            // rectangle calls are used.
            if (ct.BorderCornerRadius > 0)
            {
                CornerRadius cr = new CornerRadius(ct.BorderCornerRadius);
                path = DisplayHelp.GetRoundedRectanglePath(r, cr.TopLeft, cr.TopRight, cr.BottomRight, cr.BottomLeft);
            }
            if (ct.Fill != null)
            {
                Brush br = ct.Fill.CreateBrush(r);
                if (br != null)
                {
                    SmoothingMode orgMode = g.SmoothingMode;
                    // Antialiasing is turned off only for solid fills of a plain rectangle, so the
                    // edges stay crisp. The caller's mode is restored afterwards.
                    if (br is SolidBrush && path == null)
                        g.SmoothingMode = SmoothingMode.None;
                    if (path == null)
                        g.FillRectangle(br, r);
                    else
                        g.FillPath(br, path);
                    g.SmoothingMode = orgMode;
                    br.Dispose();
                }
            }
            if (ct.Border != null)
            {
                Pen p = ct.Border.CreatePen();
                if (p != null)
                {
                    if (path == null)
                        g.DrawRectangle(p, r);
                    else
                        g.DrawPath(p, path);
                    p.Dispose();
                }
            }
            // The path is disposed last, because both the fill and the border use it.
            if (path != null)
                path.Dispose();
        }
        /// <summary>
        /// Draws an object using the specified style control paint mode, location and number of pixels.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Overall area painting.</param>
        /// <param name="IsActive">If true it applies a paint mode that corresponds to the selected shape.</param>
        public void PaintHighlight(Graphics g, Rectangle r, bool IsActive)
        {
            PaintHighlight(g, r, IsActive ? HighlightCellsColorTable : HighlightCellsInactiveColorTable);
        }

        /// <summary>
        /// Draws a button that expand the "Total" cell shape that corresponds to the specified status.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Overall area painting.</param>
        /// <param name="Expanded">If true cell is deployed.</param>
        public void DrawExpandButton(Graphics g, Rectangle r, bool Expanded, bool IsMouseOver)
        {
            // The background brush is created without a null check on ExpandBackground.
            // InitCommonColors, which runs in the constructor, sets it.
            if (r.IsEmpty) return;

            Brush br = ExpandBackground.CreateBrush(r);
            if (br != null)
            {
                g.FillRectangle(br, r);
                br.Dispose();
            }
            Pen p = GetExpandBorderPen(Expanded, IsMouseOver);
            if (p != null)
            {
                g.DrawRectangle(p, r);
                p.Dispose();
                p = null;
            }
            // Both states draw the horizontal bar 2 pixels in from each edge. Only the collapsed
            // state adds the vertical bar, turning the sign into a plus.
            if (Expanded)
            {
                p = GetExpandPen(Expanded, IsMouseOver);
                if (p != null)
                {
                    g.DrawLine(p, r.X + 2, r.Y + r.Height / 2, r.Right - 2, r.Y + r.Height / 2);
                    p.Dispose();
                }
            }
            else
            {
                p = GetExpandPen(Expanded, IsMouseOver);
                if (p != null)
                {
                    g.DrawLine(p, r.X + 2, r.Y + r.Height / 2, r.Right - 2, r.Y + r.Height / 2);
                    g.DrawLine(p, r.X + r.Width / 2, r.Y + 2, r.X + r.Width / 2, r.Bottom - 2);
                    p.Dispose();
                }

            }
        }
        /// <summary>
        /// Draws a check box with the status and type of specified button.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Overall area painting.</param>
        /// <param name="checkState">Check box indicator status.</param>
        /// <param name="IsRadio">If true button is similar to RadioButton.</param>
        /// <param name="state">Button current state.</param>
        public void PaintCheckBox(Graphics g, Rectangle r, Types.CheckState checkState, bool IsRadio, DrawerState state)
        {
            // When no painter is set, the classic Windows Forms checkbox is drawn instead. In that
            // path a radio request still draws a checkbox.
            if (CheckBoxPainter != null)
            {
                Office2007CheckBoxStateColorTable col = GetCheckBoxStateColorTable(ColorScheme, state);

                if (IsRadio)
                    CheckBoxPainter.PaintRadioButton(g, r, col, checkState == Types.CheckState.Checked);
                else
                    CheckBoxPainter.PaintCheckBox(g, r, col, CheckStateToWindowsForms(checkState));
            }
            else
            {
                ButtonState state2 = DrawerStateToButtonState(state);
                // ButtonState is a flags enum, so Checked is combined with the state taken from
                // the DrawerState.
                if (checkState == Types.CheckState.Checked) state2 |= ButtonState.Checked;
                ControlPaint.DrawCheckBox(g, r, state2);
            }
        }

        /// <summary>
        /// Gets a dashed pen that corresponds to the current color scheme, used to draw the connector when you drag a PivotView.
        /// </summary>
        private Pen GetConnectorPen()
        {
            return new Pen(SystemColors.Highlight, 1)
            {
                DashStyle = DashStyle.Dot
            };
        }
        /// <summary>
        /// Draws a dashed line that serves as a link made when dragging PivotView.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="start">Starting point line.</param>
        /// <param name="end">Ending point line.</param>
        public void DrawConnector(Graphics g, Point start, Point end)
        {
            Pen p = GetConnectorPen();
            SmoothingMode sm = g.SmoothingMode;
            // Antialiasing is set back to the default for dashed lines, and the caller's mode is
            // restored after drawing. The pen is not disposed here.
            if (p.DashStyle != DashStyle.Solid)
                g.SmoothingMode = SmoothingMode.Default;
            g.DrawLine(p, start, end);
            g.SmoothingMode = sm;
        }

        private Office2007CheckBoxStateColorTable GetCheckBoxStateColorTable(ColorScheme ColorScheme, DrawerState State)
        {
            Office2007CheckBoxStateColorTable colors;
            // The theme's own checkbox colours are used when they exist and the scheme is an
            // Office 2007 style. Otherwise a table is built from the ColorScheme for each state.
            if (ColorTable.CheckBoxItem != null && BarFunctions.IsOffice2007Style(ColorScheme.Style))
            {
                Office2007CheckBoxColorTable ct = ColorTable.CheckBoxItem;
                switch (State)
                {
                    case DrawerState.Disabled:
                        return ct.Disabled;
                    case DrawerState.Pressed:
                        return ct.Pressed;
                    case DrawerState.MouseOver:
                        return ct.MouseOver;
                    default:
                        return ct.Default;
                }
            }

            ColorScheme cs = ColorScheme;
            colors = new Office2007CheckBoxStateColorTable();
            switch (State)
            {
                case DrawerState.Disabled:
                    colors.CheckBackground = new LinearGradientColorTable(cs.MenuBackground, Color.Empty);
                    colors.CheckBorder = cs.ItemDisabledText;
                    colors.CheckInnerBorder = cs.ItemDisabledText;
                    colors.CheckInnerBackground = new LinearGradientColorTable();
                    colors.CheckSign = new LinearGradientColorTable(cs.ItemDisabledText, Color.Empty);
                    colors.Text = cs.ItemDisabledText;
                    break;
                case DrawerState.Pressed:
                    colors.CheckBackground = new LinearGradientColorTable(cs.MenuBackground, Color.Empty);
                    colors.CheckBorder = cs.ItemPressedBorder;
                    colors.CheckInnerBorder = cs.ItemPressedBorder;
                    colors.CheckInnerBackground = new LinearGradientColorTable(cs.ItemPressedBackground, cs.ItemPressedBackground2);
                    colors.CheckSign = new LinearGradientColorTable(cs.ItemPressedText, Color.Empty);
                    colors.Text = cs.ItemPressedText;
                    break;
                case DrawerState.MouseOver:
                    colors.CheckBackground = new LinearGradientColorTable(cs.MenuBackground, Color.Empty);
                    colors.CheckBorder = cs.ItemHotBorder;
                    colors.CheckInnerBorder = cs.ItemHotBorder;
                    colors.CheckInnerBackground = new LinearGradientColorTable(cs.ItemHotBackground, cs.ItemHotBackground2);
                    colors.CheckSign = new LinearGradientColorTable(cs.ItemHotText, Color.Empty);
                    colors.Text = cs.ItemHotText;
                    break;
                default:
                    colors.CheckBackground = new LinearGradientColorTable(cs.MenuBackground, Color.Empty);
                    colors.CheckBorder = cs.PanelBorder;
                    // In the default state, the inner border is a softened version of the panel
                    // border, blended with white.
                    colors.CheckInnerBorder = ColorBlendFactory.SoftLight(cs.PanelBorder, Color.White);
                    colors.CheckInnerBackground = new LinearGradientColorTable(cs.MenuBackground, Color.Empty);
                    colors.CheckSign = new LinearGradientColorTable(cs.ItemText, Color.Empty);
                    colors.Text = cs.ItemText;
                    break;
            }

            return colors;
        }

        /// <summary>
        /// Gets a brush for drawing.
        /// </summary>
        /// <param name="r">Area line summon.</param>
        /// <param name="color1">The first color.</param>
        /// <param name="color2">Second color.</param>
        /// <param name="mode">Mode.</param>
        public static LinearGradientBrush CreateLinearGradientBrush(Rectangle r, Color color1, Color color2, LinearGradientMode mode)
        {
            // Zero or negative sizes are clamped to 1, because LinearGradientBrush throws on an
            // empty rectangle.
            if (r.Width <= 0) r.Width = 1;
            if (r.Height <= 0) r.Height = 1;
            // The brush rectangle is shifted half a pixel left, one pixel up, and made one pixel
            // larger. The gradient then covers the edge pixels that the fill touches.
            return new LinearGradientBrush(new RectangleF(r.X - 0.5f, r.Y - 1, r.Width + 1, r.Height + 1), color1, color2, mode);
        }
        /// <summary>
        /// Draws an object using a gradient.
        /// </summary>
        /// <param name="r">Coordinate area that is painted.</param>
        /// <param name="c1">The first color.</param>
        /// <param name="c2">Second color</param>
        /// <param name="gradientType">Gradient.</param>
        public static void DrawGradient(Graphics g, Rectangle r, Color c1, Color c2, GradientType gradientType)
        {
            Brush b = null;

            switch (gradientType)
            {
                case GradientType.Horizontal:
                    b = CreateLinearGradientBrush(r, c1, c2, LinearGradientMode.Horizontal);
                    break;
                case GradientType.Vertical:
                    b = CreateLinearGradientBrush(r, c1, c2, LinearGradientMode.Vertical);
                    break;
                case GradientType.HorizontalCenter:
                    b = CreateLinearGradientBrush(r, c1, c2, LinearGradientMode.Horizontal);
                    ((LinearGradientBrush)b).SetBlendTriangularShape(0.5f);
                    break;
                case GradientType.VerticalCenter:
                    b = CreateLinearGradientBrush(r, c1, c2, LinearGradientMode.Vertical);
                    ((LinearGradientBrush)b).SetBlendTriangularShape(0.5f);
                    break;
                case GradientType.Diagonal1:
                    b = CreateLinearGradientBrush(r, c1, c2, LinearGradientMode.ForwardDiagonal);
                    break;
                case GradientType.Diagonal2:
                    b = CreateLinearGradientBrush(r, c1, c2, LinearGradientMode.BackwardDiagonal);
                    break;
                case GradientType.Diagonal1Center:
                    // The diagonal centre modes swap the colours, so c1 lies along the diagonal
                    // through the middle and c2 at the corners.
                    b = CreateLinearGradientBrush(r, c2, c1, LinearGradientMode.BackwardDiagonal);
                    ((LinearGradientBrush)b).SetBlendTriangularShape(0.5f);
                    break;
                case GradientType.Diagonal2Center:
                    b = CreateLinearGradientBrush(r, c2, c1, LinearGradientMode.ForwardDiagonal);
                    ((LinearGradientBrush)b).SetBlendTriangularShape(0.5f);
                    break;
                case GradientType.Corner1:
                    GraphicsPath path1 = new GraphicsPath();
                    path1.AddRectangle(r);
                    // The corner modes put the centre point of the path gradient on one corner of
                    // r. Corner1 to Corner4 are the top-left, top-right, bottom-right and
                    // bottom-left corners.
                    b = new PathGradientBrush(path1);
                    ((PathGradientBrush)b).CenterColor = c1;
                    ((PathGradientBrush)b).CenterPoint = new Point(r.Left, r.Top);
                    ((PathGradientBrush)b).SurroundColors = new Color[] { c2 };
                    break;
                case GradientType.Corner2:
                    GraphicsPath path2 = new GraphicsPath();
                    path2.AddRectangle(r);
                    b = new PathGradientBrush(path2);
                    ((PathGradientBrush)b).CenterColor = c1;
                    ((PathGradientBrush)b).CenterPoint = new Point(r.Right, r.Top);
                    ((PathGradientBrush)b).SurroundColors = new Color[] { c2 };
                    break;
                case GradientType.Corner3:
                    GraphicsPath path3 = new GraphicsPath();
                    path3.AddRectangle(r);
                    b = new PathGradientBrush(path3);
                    ((PathGradientBrush)b).CenterColor = c1;
                    ((PathGradientBrush)b).CenterPoint = new Point(r.Right, r.Bottom);
                    ((PathGradientBrush)b).SurroundColors = new Color[] { c2 };
                    break;
                case GradientType.Corner4:
                    GraphicsPath path4 = new GraphicsPath();
                    path4.AddRectangle(r);
                    b = new PathGradientBrush(path4);
                    ((PathGradientBrush)b).CenterColor = c1;
                    ((PathGradientBrush)b).CenterPoint = new Point(r.Left, r.Bottom);
                    ((PathGradientBrush)b).SurroundColors = new Color[] { c2 };
                    break;
                case GradientType.Center:
                    GraphicsPath path5 = new GraphicsPath();
                    path5.AddRectangle(r);
                    b = new PathGradientBrush(path5);
                    ((PathGradientBrush)b).CenterColor = c2;
                    ((PathGradientBrush)b).SurroundColors = new Color[] { c1 };
                    break;
                default:
                    // Unknown and empty gradient types fall back to a solid fill with c1.
                    b = new SolidBrush(c1);
                    break;
            }

            if (b != null)
            {
                SmoothingMode orgMode = g.SmoothingMode;
                if (b is SolidBrush)
                    g.SmoothingMode = SmoothingMode.None;
                g.FillRectangle(b, r);
                g.SmoothingMode = orgMode;
                b.Dispose();
            }
        }

        /// <summary>
        /// Draws the background cells on a predefined style.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Region drawing cell.</param>
        /// <param name="Style">Cell style.</param>
        public static void DrawStyleBackground(Graphics g, Rectangle r, Style style)
        {
            // Empty colours become white, so a style with only one colour set fades to white.
            Color color1 = (style.FillColor.IsEmpty ? Color.White : style.FillColor);
            Color color2 = (style.GradientColor.IsEmpty ? Color.White : style.GradientColor);

            DrawGradient(g, r, color1, color2, style.GradientType);
        }
        /// <summary>
        /// Draws the borders of the cells on a predefined style.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Region drawing border.</param>
        /// <param name="Style">Cell style.</param>
        public static void DrawStyleBorder(Graphics g, Rectangle r, Style style)
        {
            // The border colour is fixed, and the style argument does not change it.
            Pen p = new Pen(Color.FromArgb(229, 215, 208));
            g.DrawRectangle(p, r);
            p.Dispose();
        }
        /// <summary>
        /// Draws the text in the cells using a predefined style.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Region drawing text.</param>
        /// <param name="Style">Cell style.</param>
        /// <param name="text">Text to draw.</param>
        /// <param name="flags">Flags control.</param>
        public static void DrawStyleText(Graphics g, Rectangle r, Style style, string text,
            TextFormatFlags flags)
        {
            TextRenderer.DrawText(g, text, style.Font, r, style.TextColor, flags);
        }
        /// <summary>
        /// Draws the text in the cells using the set font.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Region drawing text.</param>
        /// <param name="text">Text to draw.</param>
        /// <param name="flags">Flags control.</param>
        public static void DrawText(Graphics g, Font f, Color textColor, Rectangle r, string text, TextFormatFlags flags)
        {
            TextRenderer.DrawText(g, text, f, r, textColor, flags);
        }

        /// <summary>
        /// Draws cell data with a highlight.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="font">Data cell font.</param>
        /// <param name="r">Region drawing text.</param>
        /// <param name="text">Text.</param>
        /// <param name="flags">Flags control.</param>
        /// <param name="spacing">Spacing allocated area.</param>
        /// <param name="selStart">Beginning allocated area.</param>
        /// <param name="selLength">The length of the allocated area.</param>
        public void DrawSelText(Graphics g, Font f, Rectangle r, string Text, TextFormatFlags flags, int spacing, int selStart, int selLength)
        {
            r.Inflate(-spacing, -spacing);
            string sel = "";
            string after = "";
            // selStart and selLength must lie inside Text, or Substring throws. When selLength is
            // zero or less, the whole text is drawn unselected.
            if (selLength > 0)
            {
                sel = Text.Substring(selStart, selLength);
                after = Text.Substring(selStart + selLength);
                // After this line, Text holds only the part before the selection. Its width is
                // measured later to find where the selection box goes.
                Text = Text.Remove(selStart);
            }
            if (Text != "")
                TextRenderer.DrawText(g, Text, f, r, SystemColors.WindowText, flags);
            if (sel != "")
            {
                Size sz = TextRenderer.MeasureText(g, Text, f, r.Size, flags);
                Size szSel = TextRenderer.MeasureText(g, sel, f, r.Size, flags);
                // The selection box starts where the unselected prefix ends. It grows by half the
                // spacing above and below, so its background fills the padding that the Inflate
                // step removed.
                Rectangle rSel = new Rectangle(r.X + sz.Width, r.Y - (spacing >> 1), szSel.Width, r.Height + spacing);
                g.FillRectangle(SystemBrushes.WindowText, rSel);
                rSel.Inflate(0, -(spacing >> 1));
                TextRenderer.DrawText(g, sel, f, rSel, SystemColors.Window, SystemColors.WindowText, flags);
                // The tail rectangle is moved past both the prefix and the selection, so the tail
                // text is drawn after the selection box.
                r.Width -= rSel.Right - r.X;
                r.X = rSel.Right;
            }
            if (after != "")
                TextRenderer.DrawText(g, after, f, r, SystemColors.WindowText, flags);
        }

        /// <summary>
        /// Draws screenshot cell.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Region drawing text.</param>
        /// <param name="State">Cell state.</param>
        public void DrawImageCell(Graphics g, Rectangle r, DrawerState State)
        {
            switch (State)
            {
                case DrawerState.Pressed:
                    PaintHighlight(g, r, PressedImageCell);
                    break;
                case DrawerState.MouseOver:
                    PaintHighlight(g, r, ActiveImageCell);
                    break;
            }
        }

        private void DrawSort(Graphics g, Point pt, SortDirection sortDirection)
        {
            using (GraphicsPath path = DrawUtils.GetTrianglePath(pt, sortSize,
                (sortDirection == SortDirection.Ascending) ? DrawUtils.TriangleDirection.Up : DrawUtils.TriangleDirection.Down))
            {
                SolidBrush br;
                SmoothingMode orgMode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.Default;
                using (br = new SolidBrush(SortIndicatorColor))
                {
                    g.FillPath(br, path);
                }
                g.SmoothingMode = orgMode;
            }
        }

        private void DrawColHeaderBg(Graphics g, Rectangle r, DrawerState State, bool IsSelected)
        {
            LinearGradientColorTable ct = null;
            Color c = Color.Empty;
            switch (State)
            {
                case DrawerState.MouseOver:
                    ct = IsSelected ? ColorTable.DataGridView.ColumnHeaderSelectedMouseOverBackground : ColorTable.DataGridView.ColumnHeaderMouseOverBackground;
                    c = IsSelected ? ColorTable.DataGridView.ColumnHeaderSelectedMouseOverBorder : ColorTable.DataGridView.ColumnHeaderMouseOverBorder;
                    break;
                case DrawerState.Pressed:
                    ct = ColorTable.DataGridView.ColumnHeaderPressedBackground;
                    c = ColorTable.DataGridView.ColumnHeaderPressedBorder;
                    break;
                default:
                    ct = IsSelected ? ColorTable.DataGridView.ColumnHeaderSelectedBackground : ColorTable.DataGridView.ColumnHeaderNormalBackground;
                    c = IsSelected ? ColorTable.DataGridView.ColumnHeaderSelectedBorder : ColorTable.DataGridView.ColumnHeaderNormalBorder;
                    break;
            }
            DisplayHelp.FillRectangle(g, r, ct);
            DisplayHelp.DrawRectangle(g, c, r);
        }

        private void DrawRowHeaderBg(Graphics g, Rectangle r, DrawerState State, bool IsSelected)
        {
            LinearGradientColorTable ct = null;
            Color c = Color.Empty;
            switch (State)
            {
                case DrawerState.MouseOver:
                    ct = IsSelected ? ColorTable.DataGridView.RowSelectedMouseOverBackground : ColorTable.DataGridView.RowMouseOverBackground;
                    c = IsSelected ? ColorTable.DataGridView.RowSelectedMouseOverBorder : ColorTable.DataGridView.RowMouseOverBorder;
                    break;
                case DrawerState.Pressed:
                    ct = ColorTable.DataGridView.RowPressedBackground;
                    c = ColorTable.DataGridView.RowPressedBorder;
                    break;
                default:
                    ct = IsSelected ? ColorTable.DataGridView.RowSelectedBackground : ColorTable.DataGridView.RowNormalBackground;
                    c = IsSelected ? ColorTable.DataGridView.RowSelectedBorder : ColorTable.DataGridView.RowNormalBorder;
                    break;
            }
            DisplayHelp.FillRectangle(g, r, ct);
            DisplayHelp.DrawRectangle(g, c, r);
        }
        /// <summary>
        /// Draws a cell column header.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="f">Used to draw the font.</param>
        /// <param name="r">Cell position.</param>
        /// <param name="text">The text draw.</param>
        /// <param name="State">Cells state.</param>
        /// <param name="IsSelected">If true, the shade appears for grabbing.</param>
        /// <param name="options">Cell options.</param>
        /// <param name="sortDirection">Sort.</param>
        public void DrawColHeaderCell(Graphics g, Font f, Rectangle r, string text, DrawerState State, bool IsSelected, ItemOptions options, SortDirection sortDirection)
        {
            DrawColHeaderBg(g, r, State, IsSelected);
            // The text rectangle gets 2 pixels of padding, plus 1 more pixel on the left.
            Rectangle tr = r;
            tr.Inflate(-2, -2);
            tr.X++;
            tr.Width--;
            // The drop area and the sort mark do not appear together. When DropDown is set, the
            // sort mark is left out here and any sort shows through the drop button glyphs.
            if ((options & ItemOptions.DropDown) != 0)
            {
                Rectangle r2 = GetItemButtonDropRect(r, options);
                if (!r2.IsEmpty) tr.Width -= r2.Width + 1;
            }
            else
                if (sortDirection != Types.SortDirection.None && !SortIndicatorColor.IsEmpty)
                {
                    // The sort triangle is placed 12 pixels in from the right edge. The text then
                    // gives up sortSize + 4 = 13 pixels.
                    DrawSort(g, new Point(r.Right - 12, r.Y + (r.Height - 5) / 2), sortDirection);
                    tr.Width -= sortSize + 4;
                }
            if (text != "")
            {
                Color tc = IsSelected ? ColorTable.DataGridView.ColumnHeaderSelectedText : ColorTable.DataGridView.ColumnHeaderNormalText;
                // Filtered items show their caption in italics.
                if ((options & ItemOptions.Filtered) != 0)
                {
                    using (Font font2 = new Font(f, FontStyle.Italic))
                        TextRenderer.DrawText(g, string.Copy(text), font2, tr, tc,
                            TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
                }
                else
                    TextRenderer.DrawText(g, string.Copy(text), f, tr, tc,
                        TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
            }
        }
        /// <summary>
        /// Lines string header.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="f">Used to draw the font.</param>
        /// <param name="r">Cell position.</param>
        /// <param name="text">The text draw.</param>
        /// <param name="State">Cells state.</param>
        /// <param name="IsSelected">If true, the shade appears for grabbing.</param>
        public void DrawRowHeaderCell(Graphics g, Font f, Rectangle r, string Text, DrawerState State, bool IsSelected)
        {
            DrawRowHeaderBg(g, r, State, IsSelected);
            r.Inflate(-1, -1);
            if (Text != "")
                TextRenderer.DrawText(g, Text, f, r, IsSelected ? ColorTable.DataGridView.ColumnHeaderSelectedText : ColorTable.DataGridView.ColumnHeaderNormalText,
                    TextFormatFlags.ExpandTabs | TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine |
					TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        /// <summary>
        /// Draws a cell with data.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="f">Used to font to draw.</param>
        /// <param name="r">Cell position.</param>
        /// <param name="text">Drawable text.</param>
        /// <param name="cs">Cell state.</param>
        /// <param name="ds">Rallying drawing.</param>
        /// <param name="alignment">Alignment data.</param>
        /// <param name="images">Preview data.</param>
        /// <param name="imageIndex">Image index, if any.</param>
        /// <param name="style">The corresponding pattern.</param>
        /// <param name="highlightDraw">Selection Process.</param>
		/// <param name="data">Linked data.</param>
        public void DrawDataCell(Graphics g, Font f, Rectangle r, string text, CellState cs, DrawerState ds,
            Types.Alignment alignment = Types.Alignment.Left, ImageList images = null, int imageIndex = -1, Style style = null, HighlightDrawHandler highlightDraw = null, object data = null)
        {
            // A style with no gradient and no fill colour counts as unset, so the theme colours
            // apply.
            if (style == null || (style.GradientType == GradientType.Empty && style.FillColor == Color.Empty))
            {
                Color ct = Color.Empty;
                // The selection colour is used only for cells that are selected and not focused. A
                // focused cell keeps the default background and gets a focus rectangle instead.
                if ((cs & (CellState.Selected | CellState.Focused)) == CellState.Selected)
                    ct = SelectedCellBackground;
                else
                    ct = ColorTable.DataGridView.DefaultCellBackground;
                Brush br = new SolidBrush(ct);
                if (br != null)
                {
                    SmoothingMode orgMode = g.SmoothingMode;
                    if (br is SolidBrush)
                        g.SmoothingMode = SmoothingMode.None;
                    g.FillRectangle(br, r);
                    g.SmoothingMode = orgMode;
                    br.Dispose();
                }
            }
            else
                DrawStyleBackground(g, r, style);
            Pen p = new Pen(ColorTable.DataGridView.GridColor);
            if (p != null)
            {
                // Only the bottom and right grid lines are drawn, at Bottom - 1 and Right - 1.
                // Neighbouring cells then share single-pixel lines.
                g.DrawLine(p, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
                g.DrawLine(p, r.Right - 1, r.Top, r.Right - 1, r.Bottom);
                p.Dispose();
            }

            if ((cs & CellState.Focused) != 0)
                ControlPaint.DrawFocusRectangle(g, r);
            r.Inflate(-1, -1);

            bool DrawImage = true;
            bool DrawText = true;
            // The highlight handler can turn off the image or the text. It receives the rectangle
            // after the 1-pixel inset but before the 2-pixel horizontal padding.
            if (highlightDraw != null)
                highlightDraw(g, r, ref DrawImage, ref DrawText, data);

            r.Inflate(-2, 0);
            if (DrawImage)
            {
                if (images != null && imageIndex != -1)
                {
                    // The image is centred vertically. Its width plus a 2-pixel gap is then taken
                    // off the text area.
                    int y = r.Y + (r.Height - images.ImageSize.Height) / 2;
                    images.Draw(g, new Point(r.X, y), imageIndex);
                    r.X += images.ImageSize.Width + 2;
                    r.Width -= (images.ImageSize.Width + 2);
                }
            }
            if (DrawText && text != "")
            {
                Color cText = (style == null || style.TextColor == Color.Empty) ? ColorTable.DataGridView.DefaultCellText : style.TextColor;
                Font fText = (style == null || style.Font == null) ? f : style.Font;
                TextRenderer.DrawText(g, text, fText, r, cText,
                    AlignmentToFlags(alignment) | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine |
                    TextFormatFlags.ExpandTabs | TextFormatFlags.EndEllipsis | TextFormatFlags.PreserveGraphicsClipping);
            }
        }

        /// <summary>
        /// Draws a current string indicator.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Cell position.</param>
        public void DrawRowIndicator(Graphics g, Rectangle r)
        {
            // This draws a small right-pointing triangle, 3 pixels wide and 6 high, centred in r.
            Point center = new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
            Point[] pts = new Point[] { new Point(center.X - 2, center.Y - 3), new Point(center.X - 2, center.Y + 3),
                new Point(center.X + 1, center.Y)};
            g.FillPolygon(Brushes.Black, pts);
        }

        /// <summary>
        /// Draws a line shift table columns.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="Start">Beginning line.</param>
        /// <param name="Stop">Line ends.</param>
        public void DrawSizingLine(Graphics g, Point Start, Point Stop)
        {
            Pen p = GetSplitterPen();
            if (p != null)
            {
                g.DrawLine(p, Start, Stop);
                p.Dispose();
            }
        }

        /// <summary>
        /// Fills the background of the cell table with data.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Cell position.</param>
        public void DrawGridBody(Graphics g, Rectangle r)
        {
            Brush br = new SolidBrush(ColorTable.DataGridView.BackgroundColor);
            SmoothingMode orgMode = g.SmoothingMode;
            if (br is SolidBrush)
                g.SmoothingMode = SmoothingMode.None;
            g.FillRectangle(br, r);
            g.SmoothingMode = orgMode;
            br.Dispose();
        }

        /// <summary>
        /// Return to a button cell size dropdown Fuel.
        /// </summary>
        /// <param name="r">Size reference cell.</param>
        /// <param name="options">Cell options.</param>
        public Rectangle GetItemButtonDropRect(Rectangle r, ItemOptions options)
        {
            int h = 16;
            Rectangle dr = r;
            // Cells narrower than itemButtonMinTextRect get no drop area, and callers then leave
            // the text width unchanged.
            if (dr.Width < itemButtonMinTextRect) return Rectangle.Empty;
            // The area is at most 16 pixels high and is centred vertically in taller cells.
            if (dr.Height > h)
            {
                dr.Y += (dr.Height - h) / 2;
                dr.Height = h;
            }
            // The drop area is four spacings plus the filter glyph plus the sort glyph: 2 * 4 + 9
            // + 5 = 22 pixels wide, placed at the right edge of the cell.
            int w = ItemButtonThemeSpacing.Width * 4 + fuelPolygonSize.Width + sortPolygonSize.Width;
            dr.X = dr.Right - w;
            dr.Width = w;
            return dr;
        }

        private Office2007ButtonItemStateColorTable GetButtonStateColors(eButtonColor color, DrawerState state)
        {
            Office2007ButtonItemStateColorTable stateColors = null;
            // The colour set is looked up by the enum member's name, so the colour table must
            // contain an entry with that exact name.
            Office2007ButtonItemColorTable colors = ColorTable.ButtonItemColors[Enum.GetName(typeof(eButtonColor), color)];
            switch (state)
            {
                case DrawerState.Default:
                    stateColors = colors.Default;
                    break;
                case DrawerState.Disabled:
                    stateColors = colors.Disabled;
                    break;
                case DrawerState.MouseOver:
                    stateColors = colors.MouseOver;
                    break;
                case DrawerState.Pressed:
                    stateColors = colors.Pressed;
                    break;
            }
            // Any DrawerState not listed returns null, and the callers that check for null then
            // skip the background.
            return stateColors;
        }
        /// <summary>
        /// Draws a cell with a caption (the program drops the display when capitalization).
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="f">Used to font to draw.</param>
        /// <param name="r">Cell position.</param>
        /// <param name="text">Drawable text.</param>
        /// <param name="images">Preview data.</param>
        /// <param name="imageIndex">Image index, if any.</param>
        /// <param name="options">The cell options.</param>
        /// <param name="sortDirection">Sort.</param>
        /// <param name="state">Rallying drawing.</param>
        public void DrawItemButton(Graphics g, Font f, Rectangle r, string text, ImageList images, int imageIndex,
            ItemOptions options, SortDirection sortDirection, DrawerState state)
        {
            Office2007ButtonItemStateColorTable bc = GetButtonStateColors(eButtonColor.OrangeWithBackground, state);
            if (bc != null)
                Office2007ButtonItemPainter.PaintBackground(g, bc, r, RoundRectangleShapeDescriptor.RectangleShape, false, true);
            Rectangle tr = r;
            tr.Inflate(-2, -2);
            tr.X++;
            tr.Width--;
            if (images != null && imageIndex != -1)
            {
                // The image top is clamped at 0, so a short rectangle near the top does not push
                // the image above the surface.
                images.Draw(g, tr.X, Math.Max(0, tr.Y + (tr.Height - images.ImageSize.Height) / 2), imageIndex);
                tr.X += images.ImageSize.Width + 2;
                tr.Width -= (images.ImageSize.Width + 2);
            }
            if ((options & ItemOptions.DropDown) != 0)
            {
                Rectangle r2 = GetItemButtonDropRect(r, options);
                if (!r2.IsEmpty) tr.Width -= r2.Width + 1;
            }
            if (text != "")
            {
                if ((options & ItemOptions.Filtered) != 0)
                {
                    using (Font font2 = new Font(f, FontStyle.Italic))
                        TextRenderer.DrawText(g, string.Copy(text), font2, tr, bc.Text,
                            TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
                }
                else
                    TextRenderer.DrawText(g, string.Copy(text), f, tr, bc.Text,
                        TextFormatFlags.EndEllipsis | TextFormatFlags.ModifyString | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
            }
        }

        private Point[] GetFuelPolygon(Rectangle r)
        {
            Point[] pts = new Point[6];
            // This makes a funnel shape 9 pixels wide and 8 high, with its top-left corner centred
            // in r. The offsets match fuelPolygonSize.
            pts[0].X = r.Left + (r.Width - fuelPolygonSize.Width) / 2; pts[0].Y = r.Top + (r.Height - fuelPolygonSize.Height) / 2;
            pts[1].X = pts[0].X + 9; pts[1].Y = pts[0].Y;
            pts[2].X = pts[0].X + 6; pts[2].Y = pts[0].Y + 3;
            pts[3].X = pts[0].X + 6; pts[3].Y = pts[0].Y + 8;
            pts[4].X = pts[0].X + 3; pts[4].Y = pts[0].Y + 8;
            pts[5].X = pts[0].X + 3; pts[5].Y = pts[0].Y + 3;
            return pts;
        }

        private Point[] GetSortPolygon(Rectangle r, SortDirection sortDirection)
        {
            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    Point[] pts = new Point[5];
                    // The ascending mark is an arrow pointing up: a short head at the top and a
                    // stem 7 pixels down. The descending case mirrors it from the bottom.
                    pts[0].X = r.Left + (r.Width + sortPolygonSize.Width) / 2; pts[0].Y = r.Top + (r.Height - sortPolygonSize.Height) / 2 + 1;
                    pts[1].X = pts[0].X - 1; pts[1].Y = pts[0].Y + 1;
                    pts[2].X = pts[0].X + 1; pts[2].Y = pts[0].Y + 1;
                    pts[3].X = pts[0].X; pts[3].Y = pts[0].Y + 1;
                    pts[4].X = pts[0].X; pts[4].Y = pts[0].Y + 7;
                    return pts;
                case SortDirection.Descending:
                    pts = new Point[5];
                    pts[0].X = r.Left + (r.Width + sortPolygonSize.Width) / 2; pts[0].Y = r.Top + (r.Height - sortPolygonSize.Height) / 2 + 8;
                    pts[1].X = pts[0].X - 1; pts[1].Y = pts[0].Y - 1;
                    pts[2].X = pts[0].X + 1; pts[2].Y = pts[0].Y - 1;
                    pts[3].X = pts[0].X; pts[3].Y = pts[0].Y - 1;
                    pts[4].X = pts[0].X; pts[4].Y = pts[0].Y - 7;
                    return pts;
                default:
                    pts = new Point[3];
                    // With no direction, a small downward triangle 5 pixels wide and 3 high is
                    // placed at (Height - 8) / 2 + 6 from the top.
                    pts[0].X = r.Left + (r.Width) / 2; pts[0].Y = r.Top + (r.Height - sortPolygonSize.Height) / 2 + 6;
                    pts[1].X = pts[0].X + 5; pts[1].Y = pts[0].Y;
                    pts[2].X = pts[0].X + 2; pts[2].Y = pts[0].Y + 3;
                    return pts;
            }
        }

        private Point[] GetDropPolygon(Rectangle r)
        {
            Point[] pts = new Point[3];
            // This is a downward triangle 7 pixels wide and 4 high, centred in r to match
            // dropPolygonSize.
            pts[0].X = r.Left + (r.Width - dropPolygonSize.Width) / 2; pts[0].Y = r.Top + (r.Height - dropPolygonSize.Height) / 2;
            pts[1].X = pts[0].X + 7; pts[1].Y = pts[0].Y;
            pts[2].X = pts[0].X + 3; pts[2].Y = pts[0].Y + 4;
            return pts;
        }
        /// <summary>
        /// Draws the button dropdown Fuel in a box.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Cell position.</param>
        /// <param name="options">Cell options.</param>
        /// <param name="sortDirection">Sort.</param>
        /// <param name="state">Cell state.</param>
        public void DrawDropDownButton(Graphics g, Rectangle r, ItemOptions options, SortDirection sortDirection, DrawerState state)
        {
            if (r.IsEmpty) return;
            if ((options & ItemOptions.DropDown) != 0)
            {
                Point[] pts;
                // The separator and glyph colours always come from the MouseOver table, whatever
                // the cell state, so the drop part looks the same in every state.
                Office2007ButtonItemStateColorTable bc = GetButtonStateColors(eButtonColor.OrangeWithBackground, DrawerState.MouseOver);
                if (bc != null)
                {
                    // Two vertical lines side by side, one dark and one light, make the split edge
                    // on the left of the drop area.
                    pts = new Point[4];
                    pts[0] = new Point(r.X, r.Y);
                    pts[1] = new Point(r.X, r.Bottom);
                    pts[2] = new Point(r.X + 1, r.Y);
                    pts[3] = new Point(r.X + 1, r.Bottom);
                    using (Pen p = new Pen(bc.SplitBorder.Start))
                        g.DrawLine(p, pts[0], pts[1]);
                    using (Pen p = new Pen(bc.SplitBorderLight.Start))
                        g.DrawLine(p, pts[2], pts[3]);
                }
                r.Inflate(-ItemButtonThemeSpacing.Width, 0);
                // bc is read here even when the check above found it null.
                Color cText = bc.Text;

                if ((options & ItemOptions.Filtered) != 0)
                {
                    Rectangle r2 = r;
                    r2.Width = sortPolygonSize.Width;
                    pts = GetSortPolygon(r2, sortDirection);
                    // In the filtered case, no sort direction gives a filled triangle, and a real
                    // direction gives an outlined arrow. The funnel is drawn to its right.
                    if (sortDirection == SortDirection.None)
                        using (SolidBrush br = new SolidBrush(cText))
                            g.FillPolygon(br, pts);
                    else
                        using (Pen p = new Pen(cText))
                            g.DrawPolygon(p, pts);
                    r.X += r2.Width;
                    r.Width -= r2.Width;
                    pts = GetFuelPolygon(r);
                    using (SolidBrush br = new SolidBrush(cText))
                        g.FillPolygon(br, pts);
                }
                else
                {
                    if (sortDirection != Types.SortDirection.None)
                    {
                        // With a sort direction, the glyphs are narrowed by (9 - 5) / 2 = 2 pixels
                        // on each side so that the triangle and the arrow together fit the width
                        // of the funnel.
                        int x = (fuelPolygonSize.Width - sortPolygonSize.Width) / 2;
                        r.Inflate(-x, 0);
                        Rectangle r2 = r;
                        r2.Width = sortPolygonSize.Width;
                        pts = GetSortPolygon(r2, Types.SortDirection.None);
                        using (SolidBrush br = new SolidBrush(cText))
                            g.FillPolygon(br, pts);
                        // The arrow is moved one glyph width to the right and 1 pixel up, so it
                        // sits beside the triangle.
                        r2.Offset(r2.Width - 1, -1);
                        pts = GetSortPolygon(r2, sortDirection);
                        using (Pen p = new Pen(cText))
                            g.DrawPolygon(p, pts);
                    }
                    else
                    {
                        pts = GetDropPolygon(r);
                        using (SolidBrush br = new SolidBrush(cText))
                            g.FillPolygon(br, pts);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the size of the slider.
        /// </summary>
        public Size GetScrollerSize()
        {
            // The size is fixed and does not depend on the theme.
            return new Size(14, 10);
        }

        private void DrawChevron(Graphics g, Rectangle r, Color color, Scrollers scroll)
        {
            // d mirrors the chevron: -1 points it left, and any other value points it right.
            int d = scroll == Scrollers.Left ? -1 : 1;
            Point[] pts = new Point[3];
            using (Pen p = new Pen(color))
            {
                // Each chevron is 2 pixels deep and 4 high. Two strokes 1 pixel apart make one
                // thick chevron, and a second pair 3 pixels further along makes a double chevron.
                pts[0].X = r.Left + (r.Width - 7 * d) / 2; pts[0].Y = r.Top + (r.Height - 4) / 2;
                pts[1].X = pts[0].X + 2 * d; pts[1].Y = pts[0].Y + 2;
                pts[2].X = pts[0].X; pts[2].Y = pts[0].Y + 4;
                g.DrawLines(p, pts);
                pts[0].X += d; pts[1].X += d; pts[2].X += d;
                g.DrawLines(p, pts);
                pts[0].X += 3 * d; pts[1].X += 3 * d; pts[2].X += 3 * d;
                g.DrawLines(p, pts);
                pts[0].X += d; pts[1].X += d; pts[2].X += d;
                g.DrawLines(p, pts);
            }
        }

        /// <summary>
        /// Draws the slider.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Cell position.</param>
        /// <param name="state">Cell state.</param>
        /// <param name="scroll">Rallying drawing.</param>
        public void DrawScroll(Graphics g, Rectangle r, DrawerState state, Scrollers scroll)
        {
            Office2007ButtonItemStateColorTable bc = GetButtonStateColors(eButtonColor.OrangeWithBackground, state);

            if (bc != null)
                Office2007ButtonItemPainter.PaintBackground(g, bc, r, RoundRectangleShapeDescriptor.RectangleShape, false, true);
            // bc.Text is used here even when bc is null.
            DrawChevron(g, r, bc.Text, scroll);
        }

        /// <summary>
        /// Draws an indicator drag and drop shape.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="r">Cell position.</param>
        public void DrawDropIndicator(Graphics g, Rectangle r)
        {
            Point[] pts = new Point[2];
            using (Pen p = new Pen(ColorTable.DataGridView.DefaultCellText))
            {
                // The indicator is an open bracket: a top line, a 3-pixel-thick left bar and a
                // bottom line.
                pts[0].X = r.X; pts[0].Y = r.Y;
                pts[1].X = r.Right - 1; pts[1].Y = r.Y;
                g.DrawLine(p, pts[0], pts[1]);
                pts[0].X = r.X + 1; pts[0].Y = r.Y;
                pts[1].X = pts[0].X; pts[1].Y = r.Bottom - 1;
                g.DrawLine(p, pts[0], pts[1]);
                pts[0].X = r.X + 2; pts[0].Y = r.Y;
                pts[1].X = pts[0].X; pts[1].Y = r.Bottom - 1;
                g.DrawLine(p, pts[0], pts[1]);
                pts[0].X = r.X; pts[0].Y = r.Bottom - 1;
                pts[1].X = r.Right - 1; pts[1].Y = r.Bottom - 1;
                g.DrawLine(p, pts[0], pts[1]);
            }
        }

        private bool HasSpaceForTreeButton(Rectangle r)
        {
            // Two spacings are taken off each side before comparing with the button size. For
            // example, an 8x8 button needs a cell of at least 14x14.
            return (r.Height - (axisCellSpacing << 1) >= TreeButtonSize.Height) && (r.Width - (axisCellSpacing << 1) >= TreeButtonSize.Width);
        }

        private TextFormatFlags AlignmentToFlags(Types.Alignment alignment)
        {
            switch (alignment)
            {
                case Types.Alignment.Left: return TextFormatFlags.Default;
                case Types.Alignment.Center: return TextFormatFlags.HorizontalCenter;
                case Types.Alignment.Right: return TextFormatFlags.Right;
                default: return TextFormatFlags.Default;
            }
        }

        /// <summary>
        /// Calculates the size of the cell in conjunction with the width of the text drawn and the size of the sorting knob.
        /// </summary>
        /// <param name="f">Used to font to draw.</param>
        /// <param name="text">Data text.</param>
        /// <param name="cellProperties">Axis cell properties.</param>
        /// <param name="alignment">Text alignment.</param>
        /// <param name="state">Cell state.</param>
        /// <param name="groupInHeight">If true grouping.</param>
        /// <param name="sz">Width less grid size text to draw.</param>
        /// <param name="images">Header.</param>
        /// <param name="imageIndex">Index axis.</param>
        /// <returns>New Axis cell size.</returns>
        public Size MeasureAxisCell(Font f, Size sz, string text, PropertyOfCellAxis cellProperties, Types.Alignment alignment, DrawerState state, bool groupInHeight, ImageList images, int imageIndex)
        {
            Size szCell = new Size(0, 0);
            // The width is built from the same steps that DrawAxisCell takes off: one spacing for
            // the left inset and two for the right side. Buttons, the sort mark and the image each
            // add their own size plus one spacing.
            szCell.Width += axisCellSpacing;
            szCell.Width += axisCellSpacing << 1;
            if ((cellProperties & (PropertyOfCellAxis.Expanded | PropertyOfCellAxis.Collapsed)) != 0)
                szCell.Width += TreeButtonSize.Width + axisCellSpacing;
            if ((cellProperties & (PropertyOfCellAxis.HExpanded | PropertyOfCellAxis.HCollapsed | PropertyOfCellAxis.GExpanded | PropertyOfCellAxis.GCollapsed)) != 0)
                szCell.Width += TreeButtonSize.Width + axisCellSpacing;
            if ((cellProperties & PropertyOfCellAxis.Sort) != 0)
                szCell.Width += sortSize + axisCellSpacing;
            if (images != null && imageIndex != -1)
            {
                szCell.Width += images.ImageSize.Width + axisCellSpacing;
                szCell.Height = images.ImageSize.Height;
            }

            // The text gets whatever width is left after the fixed parts. This can be zero or
            // negative when sz is narrower than the buttons.
            Size szText = new Size(sz.Width - szCell.Width, sz.Height);
            TextFormatFlags flags = TextFormatFlags.NoClipping | TextFormatFlags.NoPrefix |
                TextFormatFlags.WordBreak | AlignmentToFlags(alignment);
            // Trimming here matches DrawAxisCell, which also trims before drawing, so the measured
            // and drawn widths agree.
            text = text.Trim();
            if (groupInHeight)
            {
                // When grouping in height, an empty caption is measured as "X" so the cell still
                // gets the height of one line of text.
                if (text == "") text = "X";
                szText = TextRenderer.MeasureText(text, f, szText, flags);
            }
            else
            {
                szText = TextRenderer.MeasureText(text, f, szText, flags);
                // The height that counts is the taller of the text and the image, so an image
                // alone can push the cell over sz.Height and trigger the widening step, unless the
                // text is empty and measures a zero h0.
                int h = Math.Max(szText.Height, szCell.Height);
                if (h > sz.Height && text != "")
                {
                    int w = szText.Width;
                    // When the wrapped text is taller than the allowed height, the width is
                    // widened in proportion to the number of lines and the text is measured again.
                    // For example, with w = 100, h = 60 and a single-line height h0 = 15, the new
                    // width is 100 * 60 / 15 = 400. h0 is measured against the primary screen size
                    // so that it gives the height of one unwrapped line.
                    int h0 = TextRenderer.MeasureText(text, f, System.Windows.Forms.Screen.GetBounds(Point.Empty).Size, flags | TextFormatFlags.SingleLine).Height;
                    szText = TextRenderer.MeasureText(text, f, new Size(w * h / h0, sz.Height), flags);
                }
            }
            szCell.Width += szText.Width;
            // Two spacings are added to the height, one above and one below. For example, text 15
            // high gives a cell 15 + 6 = 21 high.
            szCell.Height = Math.Max(szText.Height, szCell.Height) + (axisCellSpacing << 1);

            return szCell;
        }

        /// <summary>
        /// Draws cell axis of a matrix.
        /// </summary>
        /// <param name="g">Graph class is used to draw.</param>
        /// <param name="f">Used to font to draw.</param>
        /// <param name="isColumns">True if cell column.</param>
        /// <param name="r">Cell position.</param>
        /// <param name="text">Cell text.</param>
        /// <param name="cellProperties">Axis cell properties.</param>
        /// <param name="alignment">Text alignment.</param>
        /// <param name="state">Cell state.</param>
        /// <param name="style">Cell style.</param>
        /// <param name="IsSelected">If true highlight color applies.</param>
        /// <param name="treeButtonLocation">If the axis type tree is a button to the point in tree form.</param>
        /// <param name="hierButtonLocation">If the axis type hierarchy is a button to the point in the form.</param>
		/// <param name="images">Header.</param>
		/// <param name="imageIndex">Index axis.</param>
		/// <param name="showEllipsis">If true points indicating no fit text.</param>
        public void DrawAxisCell(Graphics g, Font f, bool isColumns, Rectangle r, string text, PropertyOfCellAxis cellProperties, Types.Alignment alignment,
            DrawerState state, Style style, bool isSelected, out Point treeButtonLocation, out Point hierButtonLocation,
            ImageList images, int imageIndex, bool showEllipsis)
        {
            treeButtonLocation = new Point(-1, -1);
            hierButtonLocation = new Point(-1, -1);
            // Cells too small to hold any content are skipped. The button locations then stay at
            // (-1, -1), which callers can read as "no button".
            if (!r.IsEmpty && r.Height > 2 && r.Width > axisCellSpacing)
            {
                if (style == null || style.GradientType == GradientType.Empty && style.FillColor == Color.Empty)
                {
                    if (isColumns)
                        DrawColHeaderBg(g, r, state, isSelected);
                    else
                        DrawRowHeaderBg(g, r, state, isSelected);
                }
                else
                    DrawStyleBackground(g, r, style);
                // The order of these insets must match MeasureAxisCell, or the measured size and
                // the drawn layout will not agree.
                r.Inflate(-1, -1);
                r.X += axisCellSpacing;
                r.Width -= axisCellSpacing;
                if ((cellProperties & (PropertyOfCellAxis.Expanded | PropertyOfCellAxis.Collapsed)) != 0)
                {
                    // The button is drawn only if it fits, but its space is reserved either way,
                    // so the text column stays aligned across cells.
                    if (HasSpaceForTreeButton(r))
                    {
                        treeButtonLocation = new Point(r.Left, r.Top + 3);
                        // An Expanded cell draws a minus sign; only Collapsed gives a plus sign.
                        DrawExpandButton(g, new Rectangle(treeButtonLocation, TreeButtonSize),
                            (cellProperties & PropertyOfCellAxis.Collapsed) == 0, false);
                    }
                    r.X += TreeButtonSize.Width + axisCellSpacing;
                    r.Width -= TreeButtonSize.Width + axisCellSpacing;
                }
                if ((cellProperties & (PropertyOfCellAxis.HExpanded | PropertyOfCellAxis.HCollapsed
                    | PropertyOfCellAxis.GExpanded | PropertyOfCellAxis.GCollapsed)) != 0)
                {
                    if (HasSpaceForTreeButton(r))
                    {
                        hierButtonLocation = new Point(r.Left, r.Top + 3);
                        DrawExpandButton(g, new Rectangle(hierButtonLocation, TreeButtonSize),
                            (cellProperties & (PropertyOfCellAxis.HCollapsed | PropertyOfCellAxis.GCollapsed)) == 0, false);
                    }
                    r.X += TreeButtonSize.Width + axisCellSpacing;
                    r.Width -= TreeButtonSize.Width + axisCellSpacing;
                }
                if ((cellProperties & PropertyOfCellAxis.Sort) != 0)
                {
                    // The axis sort mark is always drawn with SortDirection.None, which DrawSort
                    // turns into a downward triangle.
                    DrawSort(g, new Point(r.X, r.Y + 3), Types.SortDirection.None);
                    r.X += sortSize + axisCellSpacing;
                    r.Width -= sortSize + axisCellSpacing;
                }
                r.Width -= axisCellSpacing;
                r.Y++;
                r.Height--;
                if (images != null && imageIndex != -1)
                {
                    // The left edge moves past the image and the width shrinks by the same amount,
                    // so the text rectangle stays inside the cell.
                    images.Draw(g, r.Location, imageIndex);
                    r.X += images.ImageSize.Width + axisCellSpacing;
                    r.Width -= images.ImageSize.Width + axisCellSpacing;
                }
                if (text != "")
                {
                    Color tc = ((style == null || style.TextColor == Color.Empty) ? (isSelected ?
                        ColorTable.DataGridView.ColumnHeaderSelectedText : ColorTable.DataGridView.ColumnHeaderNormalText) : style.TextColor);
                    Font fText = (style == null || style.Font == null) ? f : style.Font;
                    TextFormatFlags tff = TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak |
                        AlignmentToFlags(alignment) | TextFormatFlags.PreserveGraphicsClipping;
                    if (showEllipsis)
                        tff |= TextFormatFlags.EndEllipsis;
                    TextRenderer.DrawText(g, text.Trim(), fText, r, tc, tff);
                }
            }
        }

        /// <summary>
        /// Cells narrower than this get no drop button area.
        /// </summary>
        private static readonly int itemButtonMinTextRect = 46;
        /// <summary>
        /// Space between the several elements is determined in the Fuel dropdown button.
        /// </summary>
        public static readonly Size ItemButtonThemeSpacing = new Size(2, 2);
        /// <summary>
        /// He specified the size of the sign in the form of tree cells.
        /// </summary>
        public static readonly Size TreeButtonSize = new Size(8, 8);
        /// <summary>
        /// This is the gap used between axis cell parts. MeasureAxisCell and DrawAxisCell both
        /// depend on it, so changing it changes both the measured and the drawn layout.
        /// </summary>
        private static readonly int axisCellSpacing = 3;
    }

}
