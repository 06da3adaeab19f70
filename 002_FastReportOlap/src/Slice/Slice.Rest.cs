using System;
using System.Collections.Generic;
using System.Drawing;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
  /// <summary>
  /// What <see cref="Slice.GetHierarchicalData"/> walks: the axis and the name of the measure.
  /// </summary>
  public class HierarchicalDataParams
  {
    /// <summary>The axis whose members are walked.</summary>
    public AxisRegion axis;
    /// <summary>The Name of the measure whose totals are reported (the first measure when not found).</summary>
    public string measureName;
  }

  /// <summary>
  /// Receives one member of <see cref="Slice.GetHierarchicalData"/>: level -1 is the root (grand total).
  /// </summary>
  public delegate void HierarchicalDataHandler(Slice sender, HierarchicalDataParams hierarchicalDataParams, int levelIndex, string levelText, double levelValue);

  public partial class Slice
  {
    /// <summary>
    /// Applies the function to the numeric values of the cells in the selection; no value for an empty selection.
    /// </summary>
    public Variant CalcFuncForSelectedArea(AggregateFunction function, FastReport.Olap.Controls.Selection selection)
    {
      if (selection == null || selection.IsEmpty)
        return new Variant();
      Rectangle r = selection.Rect;
      Accumulator acc = new Accumulator();
      for (int row = Math.Max(0, r.Top); row <= r.Bottom && row < RowCount; row++)
        for (int col = Math.Max(0, r.Left); col <= r.Right && col < ColCount; col++)
        {
          Variant v = GetMeasureCell(col, row).Value;
          if (v.IsNumeric)
            acc.Add(v);
        }
      return acc.Result(function, true);
    }

    /// <summary>
    /// Reports the grand total of the measure (level -1), then every member of the axis depth-first
    /// (level 0 for the first field) with the measure's total over the other axis.
    /// </summary>
    public void GetHierarchicalData(HierarchicalDataParams hierarchicalDataParams, HierarchicalDataHandler dataHandler)
    {
      int measure = -1;
      for (int i = 0; i < measuresContainer.MeasuresCount && measure < 0; i++)
        if (measuresContainer.MeasureFields[i].Name == hierarchicalDataParams.measureName)
          measure = i;
      if (measure < 0 && measuresContainer.MeasuresCount > 0)
        measure = 0;
      Matrix.WalkHierarchy(hierarchicalDataParams, measure, (level, text, value) =>
        dataHandler(this, hierarchicalDataParams, level, text, value));
    }

    /// <summary>Adds the records behind the cell at the column and row, in record order.</summary>
    internal void GetCellRecords(int col, int row, List<int> records)
    {
      SliceMatrix m = Matrix;
      if (cube == null || col < 0 || row < 0 || col >= m.X.Leaves.Count || row >= m.Y.Leaves.Count)
        return;
      for (int r = 0; r < cube.RecordCount; r++)
        if (IsRecordAllowed(r, null) && m.IsRecordInCell(r, m.X.Leaves[col].Node, m.Y.Leaves[row].Node))
          records.Add(r);
    }

    // The highlights of a measure are kept in the slice schema, under its MEASURE item.
    partial void SaveMeasureExtras(MeasureField measure, XmlItem item)
    {
      if (measure.Highlights.Count > 0)
        measure.Highlights.Save(item.Add("HIGHLIGHTS"));
      item.SetProp("DisplayFormat", measure.DisplayFormat);
    }

    partial void LoadMeasureExtras(MeasureField measure, XmlItem item)
    {
      measure.DisplayFormat = item.GetProp("DisplayFormat");
      int i = item.Find("HIGHLIGHTS");
      if (i >= 0)
        measure.Highlights.Load(item[i]);
    }
  }

  internal partial class SliceMatrix
  {
    private Dictionary<long, MeasureCellHighlights> highlightStatistics;

    /// <summary>True when the member path of the record on each axis passes through the cell's member.</summary>
    internal bool IsRecordInCell(int record, AxisNode colNode, AxisNode rowNode)
    {
      AxisNode[] rowPath = new AxisNode[Y.Dims.Count + 1], colPath = new AxisNode[X.Dims.Count + 1];
      rowPath[0] = Y.Root;
      colPath[0] = X.Root;
      return BuildPath(Y, record, rowPath) && BuildPath(X, record, colPath) &&
        rowPath[rowNode.Depth] == rowNode && colPath[colNode.Depth] == colNode;
    }

    internal void WalkHierarchy(HierarchicalDataParams p, int measure, Action<int, string, double> handler)
    {
      AxisLayout layout = p.axis == AxisRegion.Rows ? Y : X;
      AxisLayout other = layout == Y ? X : Y;
      AggregateFunction function = measure < 0 ? AggregateFunction.Count : slice.MeasuresContainer.MeasureFields[measure].EffectiveFunction;
      Func<AxisNode, double> value = node =>
      {
        Variant v = layout == Y ? GetValue(node, other.Root, measure, function) : GetValue(other.Root, node, measure, function);
        return v.IsNumeric ? (double)v : 0;
      };
      handler(-1, Res.Get("Strings,sGrandTotal"), value(layout.Root));
      WalkMembers(layout, layout.Root, 0, measure, value, handler);
    }

    // Members a TopN takes off the axis are left out; the placeholder of a value in no group passes its level on to its children.
    private void WalkMembers(AxisLayout layout, AxisNode node, int level, int measure, Func<AxisNode, double> value, Action<int, string, double> handler)
    {
      foreach (AxisNode child in SortChildren(layout, node, measure))
      {
        if (child.Hidden)
          continue;
        if (child.IsEmptySub)
        {
          WalkMembers(layout, child, level, measure, value, handler);
          continue;
        }
        handler(level, MemberText(child), value(child));
        WalkMembers(layout, child, level + 1, measure, value, handler);
      }
    }

    /// <summary>
    /// The statistics of the cell's row (Base, by BaseIndex) and column (Second, by SecondIndex), over the
    /// numeric cells of the same measure and kind (cell, total or grand total); built once per matrix.
    /// </summary>
    internal MeasureCellHighlights GetHighlightStatistics(MeasureCell cell)
    {
      if (highlightStatistics == null)
        BuildHighlightStatistics();
      MeasureCellHighlights result = LineStatistics(StatisticsKey(cell, 0, cell.BaseIndex));
      MeasureCellHighlights second = LineStatistics(StatisticsKey(cell, 1, cell.SecondIndex));
      result.MinSecond = second.MinBase;
      result.MaxSecond = second.MaxBase;
      result.PercentilesSecond = second.PercentilesBase;
      return result;
    }

    // The statistics of one line in the Base part; a line without numbers gives zeros.
    private MeasureCellHighlights LineStatistics(long key)
    {
      MeasureCellHighlights result;
      if (!highlightStatistics.TryGetValue(key, out result))
        result.PercentilesBase = Percentiles(new List<double>(), out result.MinBase, out result.MaxBase);
      return result;
    }

    // A line is a row (axis 0) or a column (axis 1) of the cells of one measure and kind.
    private static long StatisticsKey(MeasureCell cell, int axis, int line)
    {
      int kind = cell.IsGrandTotal ? 2 : cell.IsTotal ? 1 : 0;
      return ((long)(cell.MeasureIndex + 1) << 40) | ((long)(kind * 2 + axis) << 32) | (uint)line;
    }

    private void BuildHighlightStatistics()
    {
      Dictionary<long, List<double>> lines = new Dictionary<long, List<double>>();
      for (int r = 0; r < Y.Leaves.Count; r++)
        for (int c = 0; c < X.Leaves.Count; c++)
        {
          MeasureCell cell = new MeasureCell() { Col = c, Row = r };
          FillCell(cell, X.Leaves[c], Y.Leaves[r]);
          if (!cell.Value.IsNumeric)
            continue;
          AddLine(lines, StatisticsKey(cell, 0, cell.BaseIndex), (double)cell.Value);
          AddLine(lines, StatisticsKey(cell, 1, cell.SecondIndex), (double)cell.Value);
        }
      highlightStatistics = new Dictionary<long, MeasureCellHighlights>();
      foreach (KeyValuePair<long, List<double>> line in lines)
      {
        MeasureCellHighlights s = new MeasureCellHighlights();
        s.PercentilesBase = Percentiles(line.Value, out s.MinBase, out s.MaxBase);
        highlightStatistics[line.Key] = s;
      }
    }

    private static void AddLine(Dictionary<long, List<double>> lines, long key, double value)
    {
      List<double> list;
      if (!lines.TryGetValue(key, out list))
        lines[key] = list = new List<double>();
      list.Add(value);
    }

    // Percentile k (0..99) interpolates linearly between the sorted values at rank k / 100 * (n - 1).
    private static double[] Percentiles(List<double> values, out double min, out double max)
    {
      double[] result = new double[100];
      values.Sort();
      min = values.Count > 0 ? values[0] : 0;
      max = values.Count > 0 ? values[values.Count - 1] : 0;
      for (int k = 0; k < 100 && values.Count > 0; k++)
      {
        double rank = k / 100.0 * (values.Count - 1);
        int lo = (int)Math.Floor(rank);
        int hi = Math.Min(lo + 1, values.Count - 1);
        result[k] = values[lo] + (values[hi] - values[lo]) * (rank - lo);
      }
      return result;
    }
  }

  public partial class MeasureField
  {
    private CustomHighlights highlights;

    /// <summary>The conditional highlights of the measure's cells.</summary>
    public CustomHighlights Highlights
    {
      get
      {
        if (highlights == null)
          highlights = new CustomHighlights(this);
        return highlights;
      }
    }
  }
}
