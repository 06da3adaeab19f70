using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using FastReport.Olap;
using FastReport.Olap.Export;
using FastReport.Olap.Slice;
using FastReport.Olap.Utils;
using FastReport.Olap.Types;
using FastReport.Olap.Styling;

namespace FastReport.Olap.Highlight
{
/// <summary>
/// The base class for all "continuous" cell highlights (with color scale, 
/// bar chart or icon set).
/// </summary>
public class ContinuousHighlight : GraphicHighlight
{
  /// <summary>
  /// Registered icon sets, addressed by list position. The IconSet property and saved XML store
  /// that position, so new sets must be appended and existing ones never reordered.
  /// </summary>
  private static List<int[]> iconSets; // array of icon sets
  private static List<int> iconSetsByIndex = new List<int>();
  
  /// <summary>
  /// Returns the index the set was stored under, which is the value to put in IconSet to select it.
  /// The set is listed at the end of IconSetsByIndex.
  /// </summary>
  private static int RegisterIconSet(int[] icons)
  {
    iconSets.Add(icons);
    iconSetsByIndex.Add(iconSets.Count - 1);
    return iconSets.Count - 1;
  }

  /// <summary>
  /// Gets the IconSet values in the order the editor lists them.
  /// </summary>
  public static List<int> IconSetsByIndex
  {
    get { return iconSetsByIndex; }
  }
  
  /// <summary>
  /// Gets the list of icon sets available.
  /// </summary>
  public static List<int[]> IconSets
  {
    get { return iconSets; }
  }
  
  /// <summary>
  /// Builds the shared table once per process. Sets hold 3, 4 or 5 image indices into the
  /// "highlight" image list, ordered from the lowest-value icon to the highest.
  /// </summary>
  static ContinuousHighlight()
  {
    iconSets = new List<int[]>();
    
    RegisterIconSet(new[] {1, 2, 0});
    RegisterIconSet(new[] {6, 7, 5});
    RegisterIconSet(new[] {36, 35, 34});
    RegisterIconSet(new[] {30, 29, 28});
    RegisterIconSet(new[] {39, 38, 37});
    RegisterIconSet(new[] {33, 32, 28});
    RegisterIconSet(new[] {42, 41, 40});
    RegisterIconSet(new[] {45, 44, 43});
    RegisterIconSet(new[] {48, 47, 46});
    RegisterIconSet(new[] {51, 50, 49});
    RegisterIconSet(new[] {1, 4, 3, 0});
    RegisterIconSet(new[] {6, 9, 8, 5});
    RegisterIconSet(new[] {13, 12, 11, 10});
    RegisterIconSet(new[] {21, 20, 19, 18});
    RegisterIconSet(new[] {31, 30, 29, 28});
    RegisterIconSet(new[] {1, 4, 2, 3, 0});
    RegisterIconSet(new[] {6, 9, 7, 8, 5});
    RegisterIconSet(new[] {22, 21, 20, 19, 18});
    RegisterIconSet(new[] {17, 16, 15, 14, 13});
    RegisterIconSet(new[] {27, 26, 25, 24, 23});
  }
  
  /// <summary>
  /// The array of strings containing the readable kind string of rule. 
  /// Used in the toolbar buttons.
  /// </summary>
  public static string[] kindStr = new string[] {"Strings,sTwoColorScale",
    "Strings,sThreeColorScale", "Strings,sBarChart", "Strings,sIconSet"};
  
  private ContinuousHighlightKind kind;
  private double minValue;
  private double maxValue;
  /// <summary>
  /// Defaults to the 50th percentile by row, so a new three-colour scale centres on the row median.
  /// </summary>
  private double midValue = 50;
  private ContinuousHighlightValueType minValueType;
  private ContinuousHighlightValueType maxValueType;
  private ContinuousHighlightValueType midValueType = ContinuousHighlightValueType.Percentile;
  private Color minValueColor = Color.Red;
  private Color maxValueColor = Color.Green;
  private Color midValueColor = Color.Yellow;
  private bool showCellValue = true;
  private bool gradientDraw = true;
  private Color frameColor = Color.Red;
  private Color negativeBarColor = Color.Empty;
  private Color negativeFrameColor = Color.Empty;
  private ContinuousHighlightBarAxisPosition barAxisPosition;
  private Color barAxisColor = Color.Black;
  private int iconSet;
  private IconRule[] icons;
  /// <summary>
  /// Both are created on first use and rebuilt after the matching colour setter disposes them. They
  /// must not be held elsewhere across a colour change.
  /// </summary>
  private Brush barBrush;
  private Pen framePen;

  /// <summary>
  /// Initializes a new instance of the <see cref="ContinuousHighlight" /> class.
  /// </summary>
  /// <param name="owner">The owner.</param>
  public ContinuousHighlight(CustomHighlights owner) : base(owner)
  {
    // Every instance starts with icon set 0, so the icons array is never null and ImageCount is
    // valid right after construction.
    InternalSetIconSet(0);
  }

  #region Utility methods
  
  /// <summary>
  /// Loads a color from the XML item.
  /// </summary>
  protected static Color LoadColor(XmlItem item, string propName)
  {
    if (item.PropExists(propName + "Alpha"))
    {
      int alpha = item.GetIntProp(propName + "Alpha");
      if (alpha != 0)
        return Color.FromArgb(alpha);
      else
        return Color.Empty;
    }
    else
      return VCLTypeConverter.GetNetColor((uint)item.GetIntProp(propName));    
  }
  
  /// <summary>
  /// Saves the color to the XML item.
  /// </summary>
  protected static void SaveColor(XmlItem item, string propName, Color color)
  {
    // Both forms are written so that either reader in LoadColor gets a value. Empty is stored as 0
    // because an opaque colour's ARGB is never 0.
    item.SetIntProp(propName + "Alpha", color.IsEmpty ? 0 : color.ToArgb());
    item.SetIntProp(propName, (int)VCLTypeConverter.GetVCLColor(color));
  }

  #endregion

  #region Private methods

  private void LoadImageInfo(int icon, XmlItem item)
  {
    // Items with any other name are skipped and leave that icon's current settings in place.
    if (item.Name != "ICON")
      return;
    SetImageIndex(icon, item.GetIntProp("ImageIndex"));
    SetImageValue(icon, item.GetFloatProp("ImageValue"));
    SetImageValueType(icon, HighlightXMLExtension.XmlToContinuousHighlightValueType(item.GetProp("ImageValueType")));
    SetImageValueGreaterEqual(icon, item.GetBoolProp("ImageValueGE"));
  }

  private void SaveImageInfo(int icon, XmlItem item)
  {
    item.Name = "ICON";
    item.SetIntProp("ImageIndex", GetImageIndex(icon));
    item.SetFloatProp("ImageValue", GetImageValue(icon));
    item.SetProp("ImageValueType", HighlightXMLExtension.ContinuousHighlightValueTypeToXml(GetImageValueType(icon)));
    item.SetBoolProp("ImageValueGE", GetImageValueGreaterEqual(icon));
  }

  #endregion

  #region Public methods
  
  /// <summary>
  /// Loads the current instance from XML item.
  /// </summary>
  /// <param name="item">The source <see cref="FastReport.Olap.Utils.XmlItem" />.</param>
  public override void Load(XmlItem item)
  {
    // The base state is loaded first, matching the order used by Save.
    base.Load(item);
    kind = HighlightXMLExtension.XmlToContinuousHighlightKind(item.GetProp("Kind"));
    minValue = item.GetFloatProp("MinValue");
    maxValue = item.GetFloatProp("MaxValue");
    midValue = item.GetFloatProp("MidValue");
    minValueType = HighlightXMLExtension.XmlToContinuousHighlightValueType(item.GetProp("MinValueType"));
    maxValueType = HighlightXMLExtension.XmlToContinuousHighlightValueType(item.GetProp("MaxValueType"));
    midValueType = HighlightXMLExtension.XmlToContinuousHighlightValueType(item.GetProp("MidValueType"));
    minValueColor = LoadColor(item, "MinValueColor");
    maxValueColor = LoadColor(item, "MaxValueColor");
    midValueColor = LoadColor(item, "MidValueColor");
    gradientDraw = item.GetBoolProp("GradientDraw");
    frameColor = LoadColor(item, "FrameColor");
    showCellValue = item.GetBoolProp("ShowCellValue");
    negativeBarColor = LoadColor(item, "NegativeBarColor");
    negativeFrameColor = LoadColor(item, "NegativeFrameColor");
    barAxisPosition = (ContinuousHighlightBarAxisPosition)item.GetIntProp("BarAxisPosition");
    barAxisColor = LoadColor(item, "BarAxisColor");
    XmlItem iconItem = item.FindItem("ICONSET");
    // IconSet must be set before the ICON children are read: it resizes the icons array, and the
    // loop bound ImageCount comes from that new size. The setter only rebuilds when the index
    // differs, so a saved index equal to the current one keeps the existing array. The children
    // are then read by position, so the i-th ICON item belongs to the i-th icon.
    IconSet = iconItem.GetIntProp("Value");
    for (int i = 0; i < ImageCount; i++)
      LoadImageInfo(i, iconItem[i]);
  }
  
  /// <summary>
  /// Saves the current instance to XML item.
  /// </summary>
  /// <param name="item">The destination <see cref="FastReport.Olap.Utils.XmlItem" />.</param>
  public override void Save(XmlItem item)
  {
    base.Save(item);
    item.SetProp("Kind", HighlightXMLExtension.ContinuousHighlightKindToXml(kind));
    item.SetFloatProp("MinValue", minValue);
    item.SetFloatProp("MaxValue", maxValue);
    item.SetFloatProp("MidValue", midValue);
    item.SetProp("MinValueType", HighlightXMLExtension.ContinuousHighlightValueTypeToXml(minValueType));
    item.SetProp("MaxValueType", HighlightXMLExtension.ContinuousHighlightValueTypeToXml(maxValueType));
    item.SetProp("MidValueType", HighlightXMLExtension.ContinuousHighlightValueTypeToXml(midValueType));
    SaveColor(item, "MinValueColor", minValueColor);
    SaveColor(item, "MaxValueColor", maxValueColor);
    SaveColor(item, "MidValueColor", midValueColor);
    item.SetBoolProp("GradientDraw", gradientDraw);
    SaveColor(item, "FrameColor", frameColor);
    item.SetBoolProp("ShowCellValue", showCellValue);
    SaveColor(item, "NegativeBarColor", negativeBarColor);
    SaveColor(item, "NegativeFrameColor", negativeFrameColor);
    item.SetIntProp("BarAxisPosition", (int)barAxisPosition);
    SaveColor(item, "BarAxisColor", barAxisColor);
    // From here on, item refers to the new ICONSET child. The icon entries are nested under it
    // rather than under the rule item.
    item = item.Add();
    item.Name = "ICONSET";
    item.SetIntProp("Value", IconSet);
    for (int i = 0; i < ImageCount; i++)
      SaveImageInfo(i, item.Add());
  }

  /// <summary>
  /// Resets every icon to default thresholds. The set has 3, 4 or 5 entries. The step 100 / Length
  /// uses integer division: for 3 icons it is 33, giving thresholds of 0, 33 and 66 percent by row,
  /// all using &gt;=. index must be a valid position in iconSets.
  /// </summary>
  private void InternalSetIconSet(int index)
  {
    iconSet = index;
    InternalSetImageCount(iconSets[index].Length);
    for (int i = 0; i < icons.Length; i++)
    {
      icons[i].ImageIndex = iconSets[iconSet][i];
      icons[i].ValueType = ContinuousHighlightValueType.Percent;
      icons[i].IsGreaterEqual = true;
      icons[i].Value = 100 / icons.Length * i;
    }
  }

  private void InternalSetImageCount(int count)
  {
    icons = new IconRule[count];
  }
  
  /// <summary>
  /// Assignes one highlight to another.
  /// </summary>
  /// <param name="source">Source highlight.</param>
  public override void Assign(CustomHighlight source)
  {
    // The update bracket groups the many field writes and the base assignment into one change. The
    // finally block keeps the bracket balanced even if the copy throws.
    BeginUpdate();
    try
    {
      // Continuous fields are copied only from another ContinuousHighlight. Any other source type
      // passes through to the base assignment alone.
      if (source is ContinuousHighlight)
      {
        ContinuousHighlight cont = (ContinuousHighlight)source;
        kind = cont.kind;
        minValue = cont.minValue;
        maxValue = cont.maxValue;
        midValue = cont.midValue;
        minValueType = cont.minValueType;
        maxValueType = cont.maxValueType;
        midValueType = cont.midValueType;
        MinValueColor = cont.minValueColor;
        maxValueColor = cont.maxValueColor;
        midValueColor = cont.midValueColor;
        showCellValue = cont.showCellValue;
        gradientDraw = cont.gradientDraw;
        FrameColor = cont.frameColor;
        negativeBarColor = cont.negativeBarColor;
        negativeFrameColor = cont.negativeFrameColor;
        barAxisPosition = cont.barAxisPosition;
        barAxisColor = cont.barAxisColor;
        // The field is assigned directly instead of through IconSet, so the source's icon
        // thresholds are not reset to defaults.
        iconSet = cont.iconSet;
        InternalSetImageCount(cont.ImageCount);
        for (int i = 0; i < ImageCount; i++)
          icons[i] = cont.icons[i];
        // The fields are set directly, so the change is reported here, once at EndUpdate; the
        // editors refresh themselves on it.
        DoChange();
      }
      base.Assign(source);
    }
    finally
    {
      EndUpdate();
    }
  }
  
  /// <summary>
  /// Returns <b>true</b> if specified cell value is acceptable to apply this rule.
  /// </summary>
  /// <param name="value">Cell value.</param>
  /// <returns><b>true</b> if value is acceptable.</returns>
  public override bool AcceptValue(Variant value)
  {
    // Only a null value is rejected, so the rule covers every non-null cell.
    return value != null;
  }

  /// <summary>
  /// Draws the example.
  /// </summary>
  public override void DrawExample(Graphics g, Rectangle r)
  {
    switch (kind)
    {
      case ContinuousHighlightKind.TwoColorScale:
        Drawer.DrawGradient(g, r, MinValueColor, MaxValueColor, GradientType.Horizontal);
        break;
        
      // The preview is split into two gradients meeting at the mid colour. With an odd width the
      // left half gets the extra pixel: a width of 101 becomes 51 on the left and 50 on the right.
      case ContinuousHighlightKind.ThreeColorScale:
        Rectangle r1 = r;
        r1.X += r1.Width / 2;
        r1.Width /= 2;
        r.Width -= r1.Width;
        Drawer.DrawGradient(g, r, MinValueColor, MidValueColor, GradientType.Horizontal);
        Drawer.DrawGradient(g, r1, MidValueColor, MaxValueColor, GradientType.Horizontal);
        break;
        
      case ContinuousHighlightKind.BarChart:
        // GDI+ DrawRectangle paints one pixel past Width and Height, so the rectangle is shrunk by
        // 1 to keep the outline inside r and then restored.
        r.Width--;
        r.Height--;
        g.DrawRectangle(Pens.Gray, r);
        r.Width++;
        r.Height++;
        // A 2-pixel gap is left between the gray preview border and the bar.
        r.Inflate(-2, -2);
        if (!frameColor.IsEmpty)
        {
          r.Width--;
          r.Height--;
          g.DrawRectangle(FramePen, r);
          r.Width++;
          r.Height++;
          // The fill is inset one more pixel so it does not cover the frame.
          r.Inflate(-1, -1);
        }
        if (gradientDraw)
        {
          // The gradient ends at the mid colour with its luminosity forced to 1, not at
          // MaxValueColor. DrawValue uses the same end colour, so the preview matches the cells.
          Drawer.DrawGradient(g, r, MinValueColor, BarLightColor, GradientType.Horizontal);
        }
        else
          g.FillRectangle(BarBrush, r);
        break;
        
      case ContinuousHighlightKind.IconSet:
        ImageList il = Images;
        if (il == null)
          return;
        // Icons are laid out left to right with a 3-pixel gap and centred vertically.
        int offset = 0;
        for (int i = 0; i < ImageCount; i++)
        {
          il.Draw(g, r.Left + offset, r.Top + (r.Height - il.ImageSize.Height) / 2, GetImageIndex(i));
          offset += il.ImageSize.Width + 3;
        }
        break;
    }
  }
  
  public override void DrawValue(Graphics g, Rectangle r, MeasureCell Value, 
    ref bool CanDrawImage, ref bool CanDrawText)
  {
    switch (kind)
    {
      case ContinuousHighlightKind.BarChart:
        double minValue = GetMinValue(Value);
        double maxValue = GetMaxValue(Value);
        double cellValue = GetValue(Value);
        int axis = GetBarAxis(r.Width, minValue, maxValue);
        if (axis >= 0)
        {
          DrawAxisBar(g, r, axis, minValue, maxValue, cellValue);
          break;
        }
        int width = r.Width;
        // One tenth of the cell width is always drawn as a minimum stub, and only the other nine
        // tenths scale with the value. Example: with a width of 100 and a value halfway between
        // min and max, the bar is 10 + round(90 * 0.5) = 55. Values at or below min get just the
        // stub. Values at or above max fill the whole cell, because width stays at its full 90.
        int minBarWidth = width / 10;
        width -= minBarWidth;
        if (cellValue <= minValue)
          width = 0;
        else
        if (cellValue < maxValue)
          width = (int)Math.Round(width * (cellValue - minValue) / (maxValue - minValue));
        r.Width = width + minBarWidth;
        if (!frameColor.IsEmpty)
        {
          r.Width--;
          r.Height--;
          g.DrawRectangle(FramePen, r);
          r.Width++;
          r.Height++;
          r.Inflate(-1, -1);
        }
        if (gradientDraw)
        {
          Drawer.DrawGradient(g, r, MinValueColor, BarLightColor, GradientType.Horizontal);
        }
        else
          g.FillRectangle(BarBrush, r);
        break;

      case ContinuousHighlightKind.IconSet:
        ImageList il = Images;
        if (il == null)
          return;
        cellValue = GetValue(Value);
        int found = 0;
        // Icons are tested from the highest index down, and the first match wins. Index 0 is never
        // tested: it is the fallback for values that match no other threshold.
        for (int i = ImageCount - 1; i > 0; i--)
        {
          if (MatchIcon(i, Value, cellValue))
          {
            found = i;
            break;
          }
        }
        il.Draw(g, r.Left, r.Top + (r.Height - il.ImageSize.Height) / 2, GetImageIndex(found));
        break;
    }

    // Image and text stay enabled only when the caller allowed them and ShowCellValue is on. This
    // runs for every kind, including the colour scales.
    CanDrawImage = CanDrawImage && ShowCellValue;
    CanDrawText = CanDrawText && ShowCellValue;
  }
  
  /// <summary>
  /// The far end of a gradient bar: the mid color with its luminosity forced to 1.
  /// </summary>
  private Color BarLightColor
  {
    get
    {
      DrawUtils.HLSColor lightColor = new DrawUtils.HLSColor(midValueColor);
      lightColor.luminosity = 1;
      return lightColor.GetRGB();
    }
  }

  /// <summary>
  /// The offset of the bar axis in a cell of the given width: zero's place between min and max
  /// for Auto when min is negative, the middle for Middle; -1 when bars start at the left edge.
  /// </summary>
  private int GetBarAxis(int width, double min, double max)
  {
    switch (barAxisPosition)
    {
      case ContinuousHighlightBarAxisPosition.Middle:
        return width / 2;
      case ContinuousHighlightBarAxisPosition.Auto:
        if (min >= 0)
          return -1;
        if (max <= 0)
          return width;
        return (int)Math.Round(width * -min / (max - min));
      default:
        return -1;
    }
  }

  /// <summary>
  /// Draws a bar from the axis, then the axis as a dashed line. A positive value goes right, scaled
  /// by max; a negative one goes left in the negative colors, scaled by min. With a middle axis
  /// both sides share the larger of the two.
  /// </summary>
  private void DrawAxisBar(Graphics g, Rectangle r, int axis, double min, double max, double value)
  {
    bool negative = value < 0;
    double bound = negative ? -min : max;
    if (barAxisPosition == ContinuousHighlightBarAxisPosition.Middle)
      bound = Math.Max(Math.Abs(min), Math.Abs(max));
    int room = negative ? axis : r.Width - axis;
    int length = bound <= 0 ? 0 : (int)Math.Round(room * Math.Min(1, Math.Abs(value) / bound));
    Rectangle bar = new Rectangle(negative ? r.Left + axis - length : r.Left + axis, r.Top, length, r.Height);
    Color frame = negative && !NegativeFrameColorIsEmpty ? negativeFrameColor : frameColor;
    Color fill = negative && !NegativeBarColorIsEmpty ? negativeBarColor : minValueColor;
    if (length > 0)
    {
      if (!frame.IsEmpty)
      {
        using (Pen pen = new Pen(frame))
          g.DrawRectangle(pen, bar.X, bar.Y, bar.Width - 1, bar.Height - 1);
        bar.Inflate(-1, -1);
      }
      // The strong color sits at the axis on both sides.
      if (gradientDraw)
        Drawer.DrawGradient(g, bar, negative ? BarLightColor : fill, negative ? fill : BarLightColor, GradientType.Horizontal);
      else
        using (Brush brush = new SolidBrush(fill))
          g.FillRectangle(brush, bar);
    }
    using (Pen pen = new Pen(barAxisColor))
    {
      pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
      g.DrawLine(pen, r.Left + axis, r.Top, r.Left + axis, r.Bottom - 1);
    }
  }

  /// <summary>
  /// Draws the icon set specified.
  /// </summary>
  public void DrawIconSet(Graphics g, Rectangle r, int index)
  {
    ImageList il = Images;
    if (il == null)
      return;
    // Unlike DrawExample, this starts 5 pixels in and reads the static set table, so it can
    // preview any set without selecting it.
    int offset = 5;
    for (int i = 0; i < iconSets[index].Length; i++)
    {
      il.Draw(g, r.Left + offset, r.Top + (r.Height - il.ImageSize.Height) / 2, iconSets[index][i]);
      offset += il.ImageSize.Width + 3;
    }
  }

  /// <summary>
  /// Gets the style for the cell.
  /// </summary>
  /// <param name="Value">Cell value.</param>
  /// <returns>Style to be applied for this cell.</returns>
  /// <remarks>
  /// <para>
  /// <b>Note:</b> do not change the contents of the returned style. Doing so
  /// will change base style also. Make a copy of it if need.
  /// </para>
  /// <para>
  /// This method returns a <b>ValueStyle</b> property if <b>IsCustomDrawn</b> is false, 
  /// otherwise it returns <b>BaseStyle</b>.
  /// </para>
  /// </remarks>
  public override Style GetStyleFor(MeasureCell Value)
  {
    switch (kind)
    {
      case ContinuousHighlightKind.TwoColorScale:
        // The shared Style object is changed in place, as the remarks warn, so the FillColor set
        // here replaces the previous cell's colour.
        Style style = this.Style;

        double minValue = GetMinValue(Value);
        double maxValue = GetMaxValue(Value);
        double cellValue = GetValue(Value);
        // Comparing against max first means that when min >= max, every cell gets either the max
        // or the min colour and the division below is never reached.
        if (cellValue >= maxValue)
          style.FillColor = maxValueColor;
        else if (cellValue <= minValue)
          style.FillColor = minValueColor;
        else
        {
          // Each RGB channel is interpolated linearly, and FromArgb with three arguments gives an
          // opaque result. Example: red (255,0,0) to green (0,128,0) at ratio 0.5 gives
          // (127,64,0). Math.Round rounds -127.5 to the even value -128.
          double ratio = (cellValue - minValue) / (maxValue - minValue);
          style.FillColor = Color.FromArgb(minValueColor.R + (int)Math.Round((maxValueColor.R - minValueColor.R) * ratio),
            minValueColor.G + (int)Math.Round((maxValueColor.G - minValueColor.G) * ratio), 
            minValueColor.B + (int)Math.Round((maxValueColor.B - minValueColor.B) * ratio));
        }
        
        return style;
        
      case ContinuousHighlightKind.ThreeColorScale:
        style = this.Style;

        minValue = GetMinValue(Value);
        double midValue = GetMidValue(Value);
        maxValue = GetMaxValue(Value);
        cellValue = GetValue(Value);
        if (cellValue >= maxValue)
          style.FillColor = maxValueColor;
        else if (cellValue <= minValue)
          style.FillColor = minValueColor;
        else if (cellValue == midValue)
          style.FillColor = midValueColor;
        else if (cellValue < midValue)
        {
          double ratio = (cellValue - minValue) / (midValue - minValue);
          style.FillColor = Color.FromArgb(minValueColor.R + (int)Math.Round((midValueColor.R - minValueColor.R) * ratio),
            minValueColor.G + (int)Math.Round((midValueColor.G - minValueColor.G) * ratio), 
            minValueColor.B + (int)Math.Round((midValueColor.B - minValueColor.B) * ratio));
        }
        else
        {
          double ratio = (cellValue - midValue) / (maxValue - midValue);
          style.FillColor = Color.FromArgb(midValueColor.R + (int)Math.Round((maxValueColor.R - midValueColor.R) * ratio),
            midValueColor.G + (int)Math.Round((maxValueColor.G - midValueColor.G) * ratio), 
            midValueColor.B + (int)Math.Round((maxValueColor.B - midValueColor.B) * ratio));
        }
        
        return style;
        
      default:
        return base.GetStyleFor(Value);
    }
  }

  /// <summary>
  /// Gets the string representation of current object.
  /// </summary>
  public override string ToString()
  {
    // The kind's ordinal indexes kindStr, so the two must stay in step.
    return FastReport.Olap.Utils.Res.Get(kindStr[Convert.ToInt32(kind)]);
  }
  
  #endregion

  /// <summary>
  /// See base class.
  /// </summary>
  protected override void StyleChanged(object sender, EventArgs e)
  {
  }

  #region Private methods
  
  /// <summary>
  /// The bound of a value type on the cell's line: the column for the Columns scan direction, the
  /// row otherwise. ColumnLimit gives the line's maximum (max true) or minimum; Percent and
  /// Percentile take the stored number, in [0; 100], as the parameter; Number is the number itself.
  /// </summary>
  private double GetBound(MeasureCell value, ContinuousHighlightValueType type, double number, bool max)
  {
    bool byCol = ScanDirection == HighlightScanDirection.Columns;
    switch (type)
    {
      case ContinuousHighlightValueType.ColumnLimit:
        return owner.RequestMinMax(value, max, byCol);
      case ContinuousHighlightValueType.Percent:
        return owner.RequestPercent(value, number, byCol);
      case ContinuousHighlightValueType.Percentile:
        return owner.RequestPercentile(value, number, byCol);
      default:
        return number;
    }
  }

  private double GetMinValue(MeasureCell value)
  {
    return GetBound(value, minValueType, minValue, false);
  }
  
  private double GetMaxValue(MeasureCell value)
  {
    return GetBound(value, maxValueType, maxValue, true);
  }

  private double GetMidValue(MeasureCell value)
  {
    // ColumnLimit is no mid bound, so the mid value is then used as a plain number.
    return GetBound(value, midValueType == ContinuousHighlightValueType.ColumnLimit ? ContinuousHighlightValueType.Number : midValueType, midValue, true);
  }
  
  private double GetValue(MeasureCell value)
  {
    return owner.RequestValue(value);
  }
  
  /// <summary>
  /// ColumnLimit compares against the line's maximum, whatever the icon's stored value. The icon's
  /// condition picks &gt;= or &gt; for the comparison.
  /// </summary>
  private bool MatchIcon(int index, MeasureCell value, double cellValue)
  {
    double compareValue = GetBound(value, GetImageValueType(index), GetImageValue(index), true);
    
    if (GetImageValueGreaterEqual(index))
      return cellValue >= compareValue;
    else
      return cellValue > compareValue;
  }
  
  #endregion
  
  /// <summary>
  /// The brush uses MinValueColor. Only the MinValueColor setter discards it, and the other colours
  /// do not affect it.
  /// </summary>
  private Brush BarBrush
  {
    get 
    { 
      if (barBrush == null)
        barBrush = new SolidBrush(minValueColor);
      return barBrush; 
    }
  }

  private Pen FramePen
  {
    get 
    { 
      if (framePen == null)
        framePen = new Pen(frameColor);
      return framePen; 
    }
  }
  
  #region Public properties
  
  /// <summary>
  /// Gets or sets a value indicating scheme of colors.
  /// </summary>
  public ContinuousHighlightKind Kind
  {
    get { return kind; }
    set
    {
      // The setters call DoChange only on a real change, so assigning the same value raises no
      // change notification.
      if (kind != value)
      {
        kind = value;
        DoChange();
      }
    }
  }
  
  /// <summary>
  /// See base class.
  /// </summary>
  public override bool IsCustomDrawn
  {
    // Bar charts and icon sets are painted by DrawValue. The colour scales only change the fill
    // through GetStyleFor.
    get { return kind == ContinuousHighlightKind.IconSet || kind == ContinuousHighlightKind.BarChart; }
  }  
  
  /// <summary>
  /// See base class.
  /// </summary>
  public override bool HideValue
  {
    get { return !showCellValue; }
  }
  
  /// <summary>
  /// Gets or sets the minimum value of colors scheme or length of the maximum
  /// bar for bar chart.
  /// </summary>
  public double MinValue
  {
    get { return minValue; }
    set
    {
      if (minValue != value)
      {
        minValue = value;
        DoChange();
      }
    }
  }
  
  /// <summary>
  /// Gets or sets the maximum value of colors scheme or value, starting from which
  /// will be applied the last icon in icon set, or length of the maximum bar for 
  /// bar chart.
  /// </summary>
  public double MaxValue
  {
    get { return maxValue; }
    set
    {
      if (maxValue != value)
      {
        maxValue = value;
        DoChange();
      }
    }
  }

  /// <summary>
  /// Gets or sets the middle value of colors scheme. Ignored in bar chart and icon
  /// set styles.
  /// </summary>
  public double MidValue
  {
    get { return midValue; }
    set
    {
      if (midValue != value)
      {
        midValue = value;
        DoChange();
      }
    }
  }
  
  /// <summary>
  /// Gets or sets the type of min value (<see cref="MinValue" />).
  /// </summary>
  public ContinuousHighlightValueType MinValueType
  {
    get { return minValueType; }
    set
    {
      if (minValueType != value)
      {
        minValueType = value;
        DoChange();
      }
    }
  }
  
  /// <summary>
  /// Gets or sets the type of max value (<see cref="MaxValue" />).
  /// </summary>
  public ContinuousHighlightValueType MaxValueType
  {
    get { return maxValueType; }
    set
    {
      if (maxValueType != value)
      {
        maxValueType = value;
        DoChange();
      }
    }
  }
  
  /// <summary>
  /// Gets or sets the type of mid value (<see cref="MidValue" />).
  /// </summary>
  public ContinuousHighlightValueType MidValueType
  {
    get { return midValueType; }
    set
    {
      if (midValueType != value)
      {
        midValueType = value;
        DoChange();
      }
    }
  }
  
  /// <summary>
  /// Gets or sets the color for minimum value of colors scheme or base color for
  /// bar chart or gradient styles.
  /// </summary>
  public Color MinValueColor
  {
    get { return minValueColor; }
    set
    {
      if (minValueColor != value)
      {
        minValueColor = value;
        if (barBrush != null)
        {
          barBrush.Dispose();
          barBrush = null;
        }
        DoChange();
      }
    }
  }
  
  /// <summary>
  /// Gets or sets the color for maximum value of colors scheme.
  /// </summary>
  public Color MaxValueColor
  {
    get { return maxValueColor; }
    set
    {
      if (maxValueColor != value)
      {
        maxValueColor = value;
        DoChange();
      }
    }
  }

  /// <summary>
  /// Gets or sets the color for middle value of colors scheme.
  /// </summary>
  public Color MidValueColor
  {
    get { return midValueColor; }
    set
    {
      if (midValueColor != value)
      {
        midValueColor = value;
        DoChange();
      }
    }
  }
  
  /// <summary>
  /// Gets or sets a value indicating whether the bar chart has a gradient fill.
  /// </summary>
  public bool GradientDraw
  {
    get { return gradientDraw; }
    set
    {
      if (gradientDraw != value)
      {
        gradientDraw = value;
        DoChange();
      }
    }
  }
  
  /// <summary>
  /// Gets or sets the frame color for bar chart.
  /// </summary>
  public Color FrameColor
  {
    get { return frameColor; }
    set
    {
      if (frameColor != value)
      {
        frameColor = value;
        if (framePen != null)
        {
          framePen.Dispose();
          framePen = null;
        }
        DoChange();
      }
    }
  }
  
  /// <summary>
  /// Gets or sets the fill color of negative bars; Color.Empty draws them in the bar color.
  /// </summary>
  public Color NegativeBarColor
  {
    get { return negativeBarColor; }
    set
    {
      if (negativeBarColor != value)
      {
        negativeBarColor = value;
        DoChange();
      }
    }
  }

  /// <summary>
  /// Gets a value indicating whether negative bars take the bar color.
  /// </summary>
  public bool NegativeBarColorIsEmpty
  {
    get { return negativeBarColor.IsEmpty; }
  }

  /// <summary>
  /// Gets or sets the frame color of negative bars; Color.Empty draws them with the frame color.
  /// </summary>
  public Color NegativeFrameColor
  {
    get { return negativeFrameColor; }
    set
    {
      if (negativeFrameColor != value)
      {
        negativeFrameColor = value;
        DoChange();
      }
    }
  }

  /// <summary>
  /// Gets a value indicating whether negative bars take the frame color.
  /// </summary>
  public bool NegativeFrameColorIsEmpty
  {
    get { return negativeFrameColor.IsEmpty; }
  }

  /// <summary>
  /// Gets or sets where the axis between negative and positive bars lies.
  /// </summary>
  public ContinuousHighlightBarAxisPosition BarAxisPosition
  {
    get { return barAxisPosition; }
    set
    {
      if (barAxisPosition != value)
      {
        barAxisPosition = value;
        DoChange();
      }
    }
  }

  /// <summary>
  /// Gets or sets the color of the bar axis.
  /// </summary>
  public Color BarAxisColor
  {
    get { return barAxisColor; }
    set
    {
      if (barAxisColor != value)
      {
        barAxisColor = value;
        DoChange();
      }
    }
  }
  
  /// <summary>
  /// Gets or sets a value indicating whether the cell value should be visible.
  /// </summary>
  public bool ShowCellValue
  {
    get { return showCellValue; }
    set
    {
      if (showCellValue != value)
      {
        showCellValue = value;
        DoChange();
      }
    }
  }

  /// <summary>
  /// Gets or sets an index of icon set.
  /// </summary>
  public int IconSet
  {
    get { return iconSet; }
    set
    {
      if (iconSet != value)
      {
        // Changing the set discards all per-icon settings and rebuilds them with default
        // thresholds.
        InternalSetIconSet(value);
        DoChange();
      }
    }
  }
  
  /// <summary>
  /// Gets the icons collection.
  /// </summary>
  public ImageList Images
  {
    get
    {
      return FastReport.Olap.Utils.Res.GetImages("highlight");
    }
  }
  
  /// <summary>
  /// Gets the amount of icons supported.
  /// </summary>
  public int ImageCount
  {
    get { return icons.Length; }
  }

  /// <summary>
  /// Gets the image index of icon.
  /// </summary>
  public int GetImageIndex(int icon)
  {
    return icons[icon].ImageIndex;
  }
  
  /// <summary>
  /// Sets the image index.
  /// </summary>
  public void SetImageIndex(int icon, int imageIndex)
  {
    if (icons[icon].ImageIndex != imageIndex)
    {
      icons[icon].ImageIndex = imageIndex;
      DoChange();
    }
  }

  /// <summary>
  /// Gets the value for the icon.
  /// </summary>
  public double GetImageValue(int icon)
  {
    return icons[icon].Value;
  }
  
  /// <summary>
  /// Sets the value for the icon.
  /// </summary>
  public void SetImageValue(int icon, double value)
  {
    if (icons[icon].Value != value)
    {
      icons[icon].Value = value;
      DoChange();
    }
  }
  
  /// <summary>
  /// Gets the value type for the icon.
  /// </summary>
  public ContinuousHighlightValueType GetImageValueType(int icon)
  {
    return icons[icon].ValueType;
  }

  /// <summary>
  /// Sets the value type for the icon.
  /// </summary>
  public void SetImageValueType(int icon, ContinuousHighlightValueType value)
  {
    if (icons[icon].ValueType != value)
    {
      icons[icon].ValueType = value;
      DoChange();
    }
  }

  /// <summary>
  /// Gets the IsGreaterEqual property for the icon.
  /// </summary>
  public bool GetImageValueGreaterEqual(int icon)
  {
    return icons[icon].IsGreaterEqual;
  }
  
  /// <summary>
  /// Sets the IsGreaterEqual property for the icon.
  /// </summary>
  public void SetImageValueGreaterEqual(int icon, bool value)
  {
    if (icons[icon].IsGreaterEqual != value)
    {
      icons[icon].IsGreaterEqual = value;
      DoChange();
    }
  }

  /// <summary>
  /// Gets the comparison of the icon's threshold.
  /// </summary>
  public ContinuousHighlightIconCondition GetImageValueCondition(int icon)
  {
    return GetImageValueGreaterEqual(icon) ? ContinuousHighlightIconCondition.GreaterOrEqual :
      ContinuousHighlightIconCondition.Greater;
  }

  /// <summary>
  /// Sets the comparison of the icon's threshold.
  /// </summary>
  public void SetImageValueCondition(int icon, ContinuousHighlightIconCondition value)
  {
    SetImageValueGreaterEqual(icon, value == ContinuousHighlightIconCondition.GreaterOrEqual);
  }

  /// <summary>
  /// Gets the information about icon for using as icon image tooltip.
  /// </summary>
  public  string GetImageInfo(int icon)
  {
    // The last icon has no upper bound, so it gets the plain text. Every other icon is described
    // by the next icon's threshold, with the comparison inverted. Example: if icon 2 starts at >=
    // 66, icon 1 reads "< 66".
    if (icon == icons.Length - 1)
      return FastReport.Olap.Utils.Res.Get("Strings,sIfValue");
    string s = string.Format(FastReport.Olap.Utils.Res.Get("Strings,sIfValue1"),
      GetImageValueGreaterEqual(icon + 1) ? "<" : "<=", GetImageValue(icon + 1));
    if (icon > 0)
      s += " " + FastReport.Olap.Utils.Res.Get("Strings,sAnd");
    return s;
  }

  /// <summary>
  /// Sets the reverse order of icons in set.
  /// </summary>
  public void SetImageReverseOrder()
  {
    BeginUpdate();
    try
    {
      // Icon image indices are swapped end for end. Thresholds and comparison types stay in place,
      // so only the pictures move.
      int n = ImageCount - 1;
      int t;
      for (int i = 0; i <= n / 2; i++)
      {
        if (i == n - 1)
          break;
        t = GetImageIndex(i);
        SetImageIndex(i, GetImageIndex(n - i));
        SetImageIndex(n - i, t);
      }  
    }
    finally
    {
      EndUpdate();
    }
  }

    public override string Caption
    {
      get {
          return Res.Get("Strings,sContinuousHighlightCaption");
      }
    }

    #endregion

  }  
}

namespace FastReport.Olap.Controls
{
/// <summary>
/// Base class for external export toolbar items.
/// </summary>
internal class ExportSliceToolbarItems : SliceGridMetaItem
{
  /// <summary>
  /// exports and exportNames are filled in parallel, so position i in each, and in subItems, refers
  /// to the same format.
  /// </summary>
  private List<ExportBase> exports = new List<ExportBase>();
  private List<string> exportNames = new List<string>();
  private MetaItem[] subItems;
  
  /// <summary>
  /// See base class.
  /// </summary>
  public override int ImageIndex
  {
    get { return 3; }
  }
  
  /// <summary>
  /// See base class.
  /// </summary>
  public override string Tooltip
  {
    get { return FastReport.Olap.Utils.Res.Get("Strings,sExportTo"); }
  }

  /// <summary>
  /// See base class.
  /// </summary>
  public override ItemOption Options
  {
    get { return ItemOption.HasLocText | ItemOption.HasSubItems; }
  }
  
  public ExportSliceToolbarItems() : base()
  {
    BuildExports();
    // With no registered exports, subItems stays null, and both GetSubItems and DoChildClick get
    // that null.
    if (exports.Count > 0)
    {
      subItems = new MetaItem[exports.Count];
      for (int i = 0; i < exports.Count; i++)
        subItems[i] = new MetaItem(FastReport.Olap.Utils.Res.Get(exportNames[i]), this);
    }
  }
  
  /// <summary>
  /// See base class.
  /// </summary>
  public override MetaItem[] GetSubItems()
  {
    return subItems;
  }
  
  /// <summary>
  /// See base class.
  /// </summary>
  public override void DoChildClick(Toolbar toolbar, MetaItem child)
  {
    // The clicked child is found by reference, and its position selects the export instance
    // created in BuildExports.
    for (int i = 0; i < subItems.Length; i++)
    {
      if (subItems[i] == child)
      {
        ((SliceGridToolbar)toolbar).Grid.Export(exports[i]);
        break;
      }
    }
  }
  
  private void BuildExports()
  {
    List<ObjectInfo> objList = new List<ObjectInfo>();
    RegisteredObjects.Objects.EnumItems(objList);
    foreach (ObjectInfo info in objList)
    {
      // Every registered type derived from ExportBase is added, in registry enumeration order, and
      // each gets one instance created through its parameterless constructor.
      if (info.Object != null && info.Object.IsSubclassOf(typeof(ExportBase)))
      {
        exportNames.Add(info.Text);
        exports.Add(Activator.CreateInstance(info.Object) as ExportBase);
      }
    }
  }
}
  
}
