using System;
using System.Collections.Generic;
using FastReport.Olap.Slice;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Highlight
{
  /// <summary>
  /// Highlights the greatest (Top) or smallest (Bottom) values of each line: a number of them, or
  /// that percent of the line's values.
  /// </summary>
  public class TopHighlight : GraphicHighlight
  {
    private TopType topType;
    private int topCount = 5;
    private bool topPercent;

    public TopHighlight(CustomHighlights owner) : base(owner)
    {
    }

    /// <summary>
    /// Gets or sets whether the greatest or the smallest values are highlighted.
    /// </summary>
    public TopType TopType
    {
      get { return topType; }
      set { if (topType != value) { topType = value; DoChange(); } }
    }

    /// <summary>
    /// Gets or sets the number (or the percent) of values highlighted in a line.
    /// </summary>
    public int TopCount
    {
      get { return topCount; }
      set { if (topCount != value) { topCount = value; DoChange(); } }
    }

    /// <summary>
    /// Gets or sets whether TopCount is a percent of the line's values.
    /// </summary>
    public bool TopPercent
    {
      get { return topPercent; }
      set { if (topPercent != value) { topPercent = value; DoChange(); } }
    }

    public override string Caption
    {
      get { return Res.Get("Highlight,Top,Caption"); }
    }

    /// <summary>
    /// Accepts a number of the measure when fewer than the count of its line's values lie beyond
    /// it; a percent count is rounded up.
    /// </summary>
    public override bool AcceptCell(MeasureCell cell)
    {
      if (!base.AcceptCell(cell) || !cell.Value.IsNumeric)
        return false;
      List<double> values = GetLineValues(cell);
      double value = owner.RequestValue(cell);
      int count = topPercent ? (int)Math.Ceiling(values.Count * topCount / 100.0) : topCount;
      int beyond = 0;
      foreach (double v in values)
        if (topType == TopType.Top ? v > value : v < value)
          beyond++;
      return beyond < count;
    }

    public override void Assign(CustomHighlight source)
    {
      BeginUpdate();
      TopHighlight top = source as TopHighlight;
      if (top != null)
      {
        TopType = top.topType;
        TopCount = top.topCount;
        TopPercent = top.topPercent;
      }
      base.Assign(source);
      EndUpdate();
    }

    public override void Load(XmlItem item)
    {
      base.Load(item);
      topType = (TopType)item.GetIntProp("TopType");
      topCount = item.GetIntProp("TopCount");
      topPercent = item.GetBoolProp("TopPercent");
    }

    public override void Save(XmlItem item)
    {
      base.Save(item);
      item.SetIntProp("TopType", (int)topType);
      item.SetIntProp("TopCount", topCount);
      item.SetBoolProp("TopPercent", topPercent);
    }
  }
}
