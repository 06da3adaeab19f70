/*
 * Base for highlights drawn with a Style. The style is loaded, saved and copied with the
 * highlight, and any change to it is raised as the highlight's own change. Subclasses decide which
 * values match; the base returns the same style for every cell and draws nothing in DrawValue.
 * GetLineValues gives subclasses the numeric values of a cell's row or column, cached per line and
 * dropped when the slice moves to another matrix.
 */
using System;
using System.Collections.Generic;
using FastReport.Olap.Utils;
using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Styling;
using FastReport.Olap.Types;

namespace FastReport.Olap.Highlight
{
  public abstract class GraphicHighlight : FastReport.Olap.Slice.CustomHighlight
  {
    Style style = new Style(null);
    // The values of the lines of the matrix they were read from (see GetLineValues).
    object linesMatrix;
    Dictionary<long, List<double>> lines = new Dictionary<long, List<double>>();

    public GraphicHighlight(FastReport.Olap.Slice.CustomHighlights owner) : 
      base(owner) 
	  {
      style.Changed += StyleChanged;
	  }

    public override void Load(XmlItem item)
    {
      base.Load(item);
      style.Load(item.FindItem("STYLE"));
    }

    public override void Save(XmlItem item)
    {
      base.Save(item);
      style.Save(item.Add());
    }

    protected virtual void StyleChanged(object sender, EventArgs e)
    {
      DoChange();
    }

    public override void Assign(Slice.CustomHighlight source)
    {
      // EndUpdate sits in finally so it runs even when an Assign throws; the style is copied only
      // when the source is also a GraphicHighlight.
      BeginUpdate();
      try
      {
        if (source is GraphicHighlight)
          this.style.Assign(((GraphicHighlight)source).style);
        base.Assign(source);
      }
      finally
      {
        EndUpdate();
      }
    }

    public virtual void DrawExample(Graphics g, Rectangle r)
	  {
      // The style's background is used when it has a gradient or a fill colour; otherwise the
      // sample is drawn on white.
      if (style.GradientType != GradientType.None || !style.FillColor.IsEmpty)
      {
        Drawer.DrawStyleBackground(g, r, style);
      }
      else
      {
        g.FillRectangle(Brushes.White, r);
      }
      Drawer.DrawText(g, style.Font, style.TextColor, r,
        Res.Get("Strings,sExample"), TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
	  }

    public virtual void DrawValue(Graphics g, Rectangle r, Slice.MeasureCell Value,
      ref bool CanDrawImage, ref bool CanDrawText)
    {
    }

    public virtual Style GetStyleFor(FastReport.Olap.Slice.MeasureCell value)
    {
      return style;
    }

    /// <summary>
    /// The numbers of the cell's line: the cells of the same measure and kind (cell, total or grand
    /// total) in its column for the Columns scan direction, in its row otherwise. Read once per
    /// matrix of the slice.
    /// </summary>
    protected List<double> GetLineValues(Slice.MeasureCell cell)
    {
      Slice.Slice slice = owner.MeasureField.slice;
      // Compared by reference: a new matrix object empties the cache, so lines read from an
      // earlier matrix are not reused.
      if (linesMatrix != slice.Matrix)
      {
        lines.Clear();
        linesMatrix = slice.Matrix;
      }
      bool byCol = ScanDirection == Slice.HighlightScanDirection.Columns;
      int kind = cell.IsGrandTotal ? 2 : cell.IsTotal ? 1 : 0;
      // The line index is shifted past three low bits that hold kind*2 plus direction (at most 5).
      // For example, a column scan of a total cell in column 5 gives (5 << 3) | 3 = 43.
      long key = ((long)(byCol ? cell.Col : cell.Row) << 3) | (long)(kind * 2 + (byCol ? 1 : 0));
      List<double> result;
      if (!lines.TryGetValue(key, out result))
      {
        result = new List<double>();
        int count = byCol ? slice.RowCount : slice.ColCount;
        for (int i = 0; i < count; i++)
        {
          Slice.MeasureCell c = byCol ? slice.GetMeasureCell(cell.Col, i) : slice.GetMeasureCell(i, cell.Row);
          // Non-numeric cells are skipped, so the list can be shorter than the line, or empty.
          if (c.MeasureIndex == cell.MeasureIndex && c.IsTotal == cell.IsTotal &&
            c.IsGrandTotal == cell.IsGrandTotal && c.Value.IsNumeric)
            result.Add((double)c.Value);
        }
        lines[key] = result;
      }
      return result;
    }

    public Style Style
    {
      get
      {
        return style;
      }
      set
      {
        // Copies into the existing style instead of replacing it, so the Changed handler attached
        // in the constructor keeps firing.
        style.Assign(value);
      }
    }
  }
}
