using System;
using System.Collections.Generic;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
  /// <summary>
  /// Called for each header cell of an axis; returns true to stop the traversal.
  /// </summary>
  public delegate bool SliceAxisDrawCellHandler(AxisContainer sender, SliceDrawHeader rec);

  /// <summary>
  /// The span of a header cell in the level × cell grid of an axis.
  /// </summary>
  public class SliceTreeRect
  {
    /// <summary>First level.</summary>
    public int Level { get; internal set; }
    /// <summary>Number of levels.</summary>
    public int SizeLevel { get; internal set; }
    /// <summary>First cell.</summary>
    public int Cell { get; internal set; }
    /// <summary>Number of cells.</summary>
    public int SizeCell { get; internal set; }
  }

  /// <summary>
  /// A header cell of an axis.
  /// </summary>
  public class SliceDrawHeader
  {
    /// <summary>Text of the header.</summary>
    public string Text { get; internal set; }
    /// <summary>The span of the header.</summary>
    public SliceTreeRect TreeRect { get; internal set; }
    /// <summary>First level of the header within the traversed levels.</summary>
    public int Level { get; internal set; }
    /// <summary>First cell of the header within the traversed cells.</summary>
    public int Cell { get; internal set; }
    /// <summary>Level of a member or measure header; -1 for totals.</summary>
    public int NodeLevel { get; internal set; }
    /// <summary>Index of the member node (pass it to the expand calls).</summary>
    public int NodeIndex { get; internal set; }
    /// <summary>Index of the measure of the header, or of the measure above it; -1 when none.</summary>
    public int MeasureIndex { get; internal set; }
    /// <summary>0 for a member or main total; k for the k-th additional total.</summary>
    public int TotalIndex { get; internal set; }
    /// <summary>Unique value id of the member (group id for group headers); -1 when none.</summary>
    public int ValueIndex { get; internal set; }
    /// <summary>Alignment of the text.</summary>
    public Alignment Alignment { get; internal set; }
    /// <summary>Properties of the header.</summary>
    public PropertyOfCellAxis CellProperties { get; internal set; }
  }

  /// <summary>
  /// Description of a header level of an axis.
  /// </summary>
  public class AxisLevelInfo
  {
    internal const int DefaultHeight = 20;

    /// <summary>The axis field of the level (the measures field for the measures level).</summary>
    public AxisField RegionField { get; internal set; }
    /// <summary>Kind of the level.</summary>
    public AxisLevelType LevelType { get; internal set; }
    /// <summary>True for the measures level.</summary>
    public bool IsMeasure { get { return LevelType == AxisLevelType.Measures; } }
  }

  /// <summary>
  /// A data cell of a slice.
  /// </summary>
  public class MeasureCell
  {
    /// <summary>The formatted value.</summary>
    public string Text { get; set; }
    /// <summary>The value (no value for an empty cell).</summary>
    public Variant Value { get; set; }
    /// <summary>Index of the measure of the cell, -1 when none.</summary>
    public int MeasureIndex { get; set; }
    /// <summary>Alignment of the text.</summary>
    public Alignment Alignment { get; set; }
    /// <summary>True for a cell of a total (grand totals included).</summary>
    public bool IsTotal { get; set; }
    /// <summary>True for a cell of a grand total.</summary>
    public bool IsGrandTotal { get; set; }
    /// <summary>True when the cell is shown as a trial cell.</summary>
    public bool IsTrial { get; set; }
    /// <summary>Column of the cell.</summary>
    public int Col { get; set; }
    /// <summary>Row of the cell.</summary>
    public int Row { get; set; }
    /// <summary>Index of the scan line of the cell (for highlights).</summary>
    public int BaseIndex { get; set; }
    /// <summary>Index of the other line of the cell (for highlights).</summary>
    public int SecondIndex { get; set; }

    /// <summary>Creates an empty cell.</summary>
    public MeasureCell()
    {
      Text = "";
      MeasureIndex = -1;
    }
  }

  /// <summary>
  /// A member of an axis tree: the root (grand total) or a value of a field under its parent.
  /// </summary>
  internal class AxisNode
  {
    internal int Id;
    internal AxisNode Parent;
    internal AxisField Field;
    internal int ValueId = -1;
    internal int Depth;
    internal string Key = "";
    /// <summary>A group of values; ValueId is the group order.</summary>
    internal bool IsGroup;
    /// <summary>The subgroup placeholder of a value that is in no group.</summary>
    internal bool IsEmptySub;
    /// <summary>The "others" member of a TopN.</summary>
    internal bool IsOthers;
    /// <summary>A member a TopN leaves out of the axis (its records still count in the totals).</summary>
    internal bool Hidden;
    internal readonly List<AxisNode> Children = new List<AxisNode>();
    private Dictionary<int, AxisNode> childMap;

    /// <summary>Returns the child with the key (a value id, ~order for a group), making it when missing.</summary>
    internal AxisNode GetChild(int key, AxisField field, AxisLayout layout)
    {
      if (childMap == null)
        childMap = new Dictionary<int, AxisNode>();
      AxisNode child;
      if (!childMap.TryGetValue(key, out child))
      {
        bool isGroup = key < 0;
        child = new AxisNode() { Parent = this, Field = field, ValueId = isGroup ? ~key : key, IsGroup = isGroup, Depth = Depth + 1 };
        child.IsOthers = key == SliceMatrix.OthersId;
        child.IsEmptySub = field.IsSubGroup && !IsGroup;
        // Keyed by the value, not its id, so that states stay with the value when a reload or an append shifts the ids.
        child.Key = Key + "/" + field.Name + (isGroup ? ":g" + child.ValueId.ToString() : child.IsOthers ? ":o" : ":" + Slice.ValueText(field.SliceField.GetUniqueValue(child.ValueId)));
        childMap[key] = child;
        layout.AddNode(child);
        Children.Add(child);
      }
      return child;
    }
  }

  /// <summary>
  /// A cell along an axis (a column or a row of the matrix).
  /// </summary>
  internal class AxisLeaf
  {
    internal AxisNode Node;
    internal int Measure = -1;
    internal bool IsTotal;
    internal bool IsGrandTotal;
    internal int TotalIndex;
    internal AggregateFunction Function;
    /// <summary>True for the calculated grand total: an additional grand total without a function.</summary>
    internal bool IsCalculated { get { return IsGrandTotal && TotalIndex > 0 && Function == AggregateFunction.None; } }
    /// <summary>The way the measure of the cell is shown (one cell per flag of the measure's DisplayValueAs).</summary>
    internal DisplayValueAs Display;

    internal string Key
    {
      get { return Node.Key + "|" + Measure.ToString() + (IsTotal ? "|T" + TotalIndex.ToString() : "") + (Display != 0 ? "|D" + ((int)Display).ToString() : ""); }
    }
  }

  /// <summary>
  /// Running aggregate of the values of one measure over the records of one cell.
  /// </summary>
  internal class Accumulator
  {
    internal int Records;
    internal int ValueCount;
    internal int NumCount;
    internal double Sum;
    internal double Min = double.MaxValue;
    internal double Max = double.MinValue;

    internal void Add(Variant v)
    {
      Records++;
      if (v.IsNull)
        return;
      ValueCount++;
      if (v.IsNumeric)
      {
        double d = (double)v;
        NumCount++;
        Sum += d;
        if (d < Min) Min = d;
        if (d > Max) Max = d;
      }
    }

    internal Variant Result(AggregateFunction function, bool hasField)
    {
      switch (function)
      {
        case AggregateFunction.Count:
          return hasField ? ValueCount : Records;
        case AggregateFunction.Sum:
          return NumCount > 0 ? (Variant)Sum : new Variant();
        case AggregateFunction.Min:
          return NumCount > 0 ? (Variant)Min : new Variant();
        case AggregateFunction.Max:
          return NumCount > 0 ? (Variant)Max : new Variant();
        case AggregateFunction.Avg:
          return NumCount > 0 ? (Variant)(Sum / NumCount) : new Variant();
      }
      return Records;
    }
  }

  /// <summary>
  /// The levels, member tree, cells and headers of one axis.
  /// </summary>
  internal class AxisLayout
  {
    internal readonly AxisContainer Axis;
    internal readonly List<AxisLevelInfo> Levels = new List<AxisLevelInfo>();
    internal int MeasuresLevel = -1;
    /// <summary>The member levels (all levels but the measures level).</summary>
    internal readonly List<AxisLevelInfo> Dims = new List<AxisLevelInfo>();
    internal readonly AxisNode Root = new AxisNode();
    internal readonly List<AxisNode> Nodes = new List<AxisNode>();
    internal readonly Dictionary<string, AxisNode> NodesByKey = new Dictionary<string, AxisNode>();
    internal readonly List<AxisLeaf> Leaves = new List<AxisLeaf>();
    internal readonly List<SliceDrawHeader> Headers = new List<SliceDrawHeader>();

    /// <summary>True for a tree axis with member levels: one header column of indented members, plus a column of measures when the axis holds them.</summary>
    internal bool Tree { get { return Axis.AxisType == AxisType.Tree && Dims.Count > 0; } }

    /// <summary>The level the cells of a tree member start at: the measures level, or past the last level.</summary>
    internal int TreeCellsLevel { get { return MeasuresLevel >= 0 ? MeasuresLevel : Levels.Count; } }

    internal AxisLayout(AxisContainer axis)
    {
      Axis = axis;
      AddNode(Root);
    }

    internal void AddNode(AxisNode node)
    {
      node.Id = Nodes.Count;
      Nodes.Add(node);
      NodesByKey[node.Key] = node;
    }

    /// <summary>Returns the ancestor (or the node itself) that is a member of the field of the level.</summary>
    internal AxisNode NodeAtLevel(AxisNode node, int level)
    {
      if (level < 0 || level >= Levels.Count)
        return null;
      AxisField field = Levels[level].RegionField;
      for (; node != null; node = node.Parent)
        if (node.Field == field)
          return node;
      return null;
    }

    /// <summary>The level a header stands in: its own level, or on a tree axis its shown level (0 members, 1 measures).</summary>
    internal int ShownLevel(SliceDrawHeader h)
    {
      return !Tree ? h.TreeRect.Level : (h.CellProperties & PropertyOfCellAxis.TreeMeasureCell) != 0 ? 1 : 0;
    }

    /// <summary>True when a field level follows the level.</summary>
    internal bool HasFieldLevelAfter(int level)
    {
      for (int i = level + 1; i < Levels.Count; i++)
        if (!Levels[i].IsMeasure)
          return true;
      return false;
    }
  }

  /// <summary>
  /// The computed matrix of a slice: the aggregates of every pair of row and column members, and the layout of both axes.
  /// </summary>
  internal partial class SliceMatrix
  {
    private readonly Slice slice;
    internal AxisLayout X;
    internal AxisLayout Y;
    internal readonly List<MeasureField> VisibleMeasures = new List<MeasureField>();
    internal int DefaultMeasure = -1;
    private readonly Dictionary<long, Accumulator[]> cells = new Dictionary<long, Accumulator[]>();
    private Func<AxisLeaf, bool> keep;
    private DisplayValueAs display;

    internal SliceMatrix(Slice slice)
    {
      this.slice = slice;
      X = new AxisLayout(slice.XAxisContainer);
      Y = new AxisLayout(slice.YAxisContainer);
    }

    internal void Build()
    {
      MeasuresContainer mc = slice.MeasuresContainer;
      for (int i = 0; i < mc.MeasuresCount; i++)
        if (mc.MeasureFields[i].Visible)
          VisibleMeasures.Add(mc.MeasureFields[i]);
      BuildLevels(X);
      BuildLevels(Y);
      slice.ComputeTopNs();
      bool measuresOnAxis = X.MeasuresLevel >= 0 || Y.MeasuresLevel >= 0;
      if (!measuresOnAxis && VisibleMeasures.Count > 0)
        DefaultMeasure = VisibleMeasures[0].Index;
      Aggregate();

      BuildLayout(X, null);
      BuildLayout(Y, slice.HideRowZeros ? (Func<AxisLeaf, bool>)(row => HasValue(row, X.Leaves, true)) : null);
      if (slice.HideColZeros)
        BuildLayout(X, col => HasValue(col, Y.Leaves, false));
    }

    private void BuildLevels(AxisLayout layout)
    {
      AxisFields fields = layout.Axis.AxisFields;
      for (int i = 0; i < fields.Count; i++)
      {
        AxisField f = fields.GetAxisFieldByIndex(i);
        if (f.IsMeasuresField)
        {
          if (VisibleMeasures.Count > 0)
          {
            layout.MeasuresLevel = layout.Levels.Count;
            layout.Levels.Add(new AxisLevelInfo() { RegionField = f, LevelType = AxisLevelType.Measures });
          }
        }
        else if (f.SliceField != null)
          AddFieldLevels(layout, f);
      }
    }

    /// <summary>Adds the levels of a dimension field: one, or a group level and a subgroup level when the field has groups.</summary>
    private void AddFieldLevels(AxisLayout layout, AxisField f)
    {
      AxisLevelInfo info = new AxisLevelInfo() { RegionField = f, LevelType = AxisLevelType.Field };
      layout.Dims.Add(info);
      layout.Levels.Add(info);
      if (f.SliceField.HasGroups)
      {
        SubGroupField sub = f.SubGroupField;
        sub.ItemsContainer = f.ItemsContainer;
        info = new AxisLevelInfo() { RegionField = sub, LevelType = AxisLevelType.SubGroup };
        layout.Dims.Add(info);
        layout.Levels.Add(info);
        int[] groupOf = new int[f.SliceField.UniqueValueCount];
        for (int i = 0; i < groupOf.Length; i++)
          groupOf[i] = f.SliceField.GroupsManager.GetGroupOrderOfValue(i);
        groupOfValue[f.SliceField] = groupOf;
      }
    }

    internal const int OthersId = int.MaxValue;
    private readonly Dictionary<SliceField, int[]> groupOfValue = new Dictionary<SliceField, int[]>();

    /// <summary>Fills the member path of a record along an axis (path[0] is the root); false when a TopN leaves the record out.</summary>
    private bool BuildPath(AxisLayout layout, int record, AxisNode[] path)
    {
      AxisNode node = layout.Root;
      int lastId = -1;
      for (int d = 0; d < layout.Dims.Count; d++)
      {
        AxisLevelInfo info = layout.Dims[d];
        AxisField f = info.RegionField;
        if (info.LevelType == AxisLevelType.SubGroup)
        {
          // The subgroup level repeats the value under its group, or under itself when it is in no group.
          node = node.GetChild(lastId, f, layout);
          path[d + 1] = node;
          continue;
        }
        int id = f.SliceField.recordIds[record];
        bool hidden = false;
        if (!ApplyTopN(f, ref id, ref hidden))
          return false;
        int[] groupOf;
        int key = id;
        if (id != OthersId && groupOfValue.TryGetValue(f.SliceField, out groupOf) && groupOf[id] >= 0)
          key = ~groupOf[id];
        node = node.GetChild(key, f, layout);
        lastId = id;
        if (hidden && key == id)
          node.Hidden = true;
        path[d + 1] = node;
      }
      return true;
    }

    private void Aggregate()
    {
      if (slice.Cube == null)
        return;
      int mCount = slice.MeasuresContainer.MeasuresCount;
      AxisNode[] rowPath = new AxisNode[Y.Dims.Count + 1];
      AxisNode[] colPath = new AxisNode[X.Dims.Count + 1];
      rowPath[0] = Y.Root;
      colPath[0] = X.Root;
      Variant[] values = new Variant[mCount];
      int recordCount = slice.Cube.RecordCount;
      for (int r = 0; r < recordCount; r++)
      {
        if (!slice.IsRecordAllowed(r, null))
          continue;
        if (!BuildPath(Y, r, rowPath) || !BuildPath(X, r, colPath))
          continue;
        for (int m = 0; m < mCount; m++)
        {
          MeasureField mf = slice.MeasuresContainer.MeasureFields[m];
          values[m] = mf.Visible && mf.BaseSliceField != null ? mf.BaseSliceField.GetRecordValue(r) : new Variant();
        }
        foreach (AxisNode row in rowPath)
          foreach (AxisNode col in colPath)
          {
            long key = CellKey(row, col);
            Accumulator[] accs;
            if (!cells.TryGetValue(key, out accs))
            {
              accs = new Accumulator[mCount];
              for (int m = 0; m < mCount; m++)
                accs[m] = new Accumulator();
              cells[key] = accs;
            }
            for (int m = 0; m < mCount; m++)
              accs[m].Add(values[m]);
          }
      }
    }

    private static long CellKey(AxisNode row, AxisNode col)
    {
      return ((long)row.Id << 32) | (uint)col.Id;
    }

    /// <summary>Returns the aggregate of a measure over the records of a row member and a column member.</summary>
    internal Variant GetValue(AxisNode row, AxisNode col, int measure, AggregateFunction function)
    {
      Accumulator[] accs;
      if (row == null || col == null || measure < 0 || !cells.TryGetValue(CellKey(row, col), out accs) || measure >= accs.Length)
        return new Variant();
      return accs[measure].Result(function, slice.MeasuresContainer.MeasureFields[measure].BaseSliceField != null);
    }

    /// <summary>Returns the raw value of a cell of the matrix, with its measure and function.</summary>
    internal Variant GetCellValue(AxisLeaf col, AxisLeaf row, out int measure, out AggregateFunction function)
    {
      measure = row.Measure >= 0 ? row.Measure : col.Measure >= 0 ? col.Measure : DefaultMeasure;
      function = AggregateFunction.None;
      if (measure < 0)
        return new Variant();
      MeasureField mf = slice.MeasuresContainer.MeasureFields[measure];
      function = row.TotalIndex > 0 ? row.Function : col.TotalIndex > 0 ? col.Function : mf.EffectiveFunction;
      if (row.IsCalculated || col.IsCalculated)
      {
        Variant value = new Variant();
        CalculateGrandTotal(row.IsCalculated ? Y.Axis : X.Axis, row.Node, col.Node, measure, ref value);
        return value;
      }
      if (function == AggregateFunction.None)
        function = AggregateFunction.Count;
      return GetValue(row.Node, col.Node, measure, function);
    }

    /// <summary>Fills a cell of the matrix from its column and row.</summary>
    internal void FillCell(MeasureCell cell, AxisLeaf col, AxisLeaf row)
    {
      int measure;
      AggregateFunction function;
      Variant value = GetCellValue(col, row, out measure, out function);
      cell.MeasureIndex = measure;
      cell.IsTotal = col.IsTotal || row.IsTotal;
      cell.IsGrandTotal = col.IsGrandTotal || row.IsGrandTotal;
      cell.BaseIndex = cell.Row;
      cell.SecondIndex = cell.Col;
      if (measure < 0)
        return;
      MeasureField mf = slice.MeasuresContainer.MeasureFields[measure];
      cell.Alignment = mf.Alignment;
      AxisLeaf measureLeaf = row.Measure >= 0 ? row : col;
      DisplayValueAs display = measureLeaf.Display != 0 ? measureLeaf.Display : Displays(mf)[0];
      if (display != DisplayValueAs.OriginalValue)
        value = Display(display, col.Node, row.Node, measure, function, value);
      cell.Value = value;
      if (value.IsNumeric && display >= DisplayValueAs.RowPercentTotal && display <= DisplayValueAs.GrandTotalPercent)
        cell.Text = ((double)value).ToString("0.00", System.Globalization.CultureInfo.CurrentCulture) + "%";
      else
        cell.Text = mf.FormatValue(value, display == DisplayValueAs.OriginalValue ? function : AggregateFunction.Count);
    }

    /// <summary>The ways a measure is shown, one cell each: every flag set, or the value itself when none is.</summary>
    private static List<DisplayValueAs> Displays(MeasureField mf)
    {
      List<DisplayValueAs> result = new List<DisplayValueAs>();
      foreach (DisplayValueAs d in Enum.GetValues(typeof(DisplayValueAs)))
        if ((mf.DisplayValueAs & d) != 0)
          result.Add(d);
      if (result.Count == 0)
        result.Add(DisplayValueAs.OriginalValue);
      return result;
    }

    /// <summary>Header text of a measure shown one way: its caption, followed by the way when it is shown in several.</summary>
    private static string DisplayCaption(MeasureField mf, DisplayValueAs d, int count)
    {
      return count == 1 ? mf.Caption : mf.Caption + " (" + Res.Get("Strings,s" + d.ToString()) + ")";
    }

    /// <summary>
    /// Turns the value of a cell into a percent of its row total, column total, parent member along the row or the column,
    /// or grand total; or into its rank among its sibling cells of the row or the column (1 = greatest).
    /// </summary>
    private Variant Display(DisplayValueAs display, AxisNode col, AxisNode row, int measure, AggregateFunction function, Variant value)
    {
      if (!value.IsNumeric)
        return value;
      double v = (double)value;
      Variant denominator;
      switch (display)
      {
        case DisplayValueAs.RowPercentTotal:
          denominator = GetValue(row, X.Root, measure, function);
          break;
        case DisplayValueAs.ColPercentTotal:
          denominator = GetValue(Y.Root, col, measure, function);
          break;
        case DisplayValueAs.RowPercentGroup:
          denominator = GetValue(row, col.Parent ?? col, measure, function);
          break;
        case DisplayValueAs.ColPercentGroup:
          denominator = GetValue(row.Parent ?? row, col, measure, function);
          break;
        case DisplayValueAs.GrandTotalPercent:
          denominator = GetValue(Y.Root, X.Root, measure, function);
          break;
        case DisplayValueAs.RowRank:
          return Rank(v, col, sibling => GetValue(row, sibling, measure, function));
        case DisplayValueAs.ColRank:
          return Rank(v, row, sibling => GetValue(sibling, col, measure, function));
        default:
          return value;
      }
      if (!denominator.IsNumeric || (double)denominator == 0)
        return new Variant();
      return v / (double)denominator * 100;
    }

    private static Variant Rank(double value, AxisNode node, Func<AxisNode, Variant> valueOf)
    {
      int rank = 1;
      if (node.Parent != null)
        foreach (AxisNode sibling in node.Parent.Children)
        {
          Variant s = valueOf(sibling);
          if (sibling != node && !sibling.Hidden && s.IsNumeric && (double)s > value)
            rank++;
        }
      return rank;
    }

    private bool HasValue(AxisLeaf leaf, List<AxisLeaf> others, bool leafIsRow)
    {
      int m;
      AggregateFunction f;
      foreach (AxisLeaf other in others)
      {
        Variant v = leafIsRow ? GetCellValue(other, leaf, out m, out f) : GetCellValue(leaf, other, out m, out f);
        if (!v.IsNull && !(v.IsNumeric && (double)v == 0))
          return true;
      }
      return false;
    }

    private void BuildLayout(AxisLayout layout, Func<AxisLeaf, bool> keep)
    {
      this.keep = keep;
      layout.Leaves.Clear();
      layout.Headers.Clear();
      if (layout.Levels.Count == 0)
        AddLeaf(layout, new AxisLeaf() { Node = layout.Root });
      else
        EmitLevel(layout, 0, layout.Root, -1);
      layout.Headers.Sort((a, b) => a.TreeRect.Cell != b.TreeRect.Cell ? a.TreeRect.Cell.CompareTo(b.TreeRect.Cell) : layout.ShownLevel(a).CompareTo(layout.ShownLevel(b)));
      this.keep = null;
    }

    private bool AddLeaf(AxisLayout layout, AxisLeaf leaf)
    {
      if (leaf.Measure >= 0)
        leaf.Display = display;
      if (keep != null && !keep(leaf))
        return false;
      layout.Leaves.Add(leaf);
      return true;
    }

    private void AddHeader(AxisLayout layout, int level, int sizeLevel, int cell, int sizeCell, string text, PropertyOfCellAxis props,
      AxisNode node, int nodeLevel, int measure, int totalIndex, int valueIndex, Alignment alignment)
    {
      layout.Headers.Add(new SliceDrawHeader()
      {
        Text = text,
        TreeRect = new SliceTreeRect() { Level = level, SizeLevel = sizeLevel, Cell = cell, SizeCell = sizeCell },
        Level = level,
        Cell = cell,
        NodeLevel = nodeLevel,
        NodeIndex = node.Id,
        MeasureIndex = measure,
        TotalIndex = totalIndex,
        ValueIndex = valueIndex,
        Alignment = alignment,
        CellProperties = props
      });
    }

    private bool IsHidden(AxisLayout layout, int level, AxisNode node, int measure, bool isTotal, int totalIndex)
    {
      return layout.Axis.hidden.Count > 0 && layout.Axis.hidden.Contains(AxisContainer.HiddenKey(level, node, measure, isTotal, totalIndex));
    }

    /// <summary>Emits the cells and headers of the levels from level on, for the members under node.</summary>
    private int EmitLevel(AxisLayout layout, int level, AxisNode node, int measure)
    {
      if (level >= layout.Levels.Count)
        return AddLeaf(layout, new AxisLeaf() { Node = node, Measure = measure }) ? 1 : 0;
      AxisLevelInfo info = layout.Levels[level];
      if (info.IsMeasure && layout.Tree)
        return EmitLevel(layout, level + 1, node, measure);
      if (info.IsMeasure)
      {
        int total = 0;
        foreach (MeasureField m in VisibleMeasures)
        {
          if (IsHidden(layout, level, node, m.Index, false, 0))
            continue;
          List<DisplayValueAs> displays = Displays(m);
          foreach (DisplayValueAs d in displays)
          {
            display = d;
            int start = layout.Leaves.Count;
            int n = EmitLevel(layout, level + 1, node, m.Index);
            if (n > 0)
              AddHeader(layout, level, 1, start, n, DisplayCaption(m, d, displays.Count), PropertyOfCellAxis.MeasureCell, node, level, m.Index, 0, -1, m.Alignment);
            total += n;
          }
        }
        return total;
      }
      bool isRoot = node.Parent == null;
      if (isRoot && node.Children.Count > 0 && !layout.Axis.IsExpanded(node, measure))
        return EmitTotals(layout, level, node, measure, true);
      // A tree member shows its values in its own row, which stands for its total.
      TotalPosition pos = isRoot ? layout.Axis.GrandTotalPosition : layout.Tree ? TotalPosition.Hide : TotalPositionOf(layout, node.Field);
      // A value in no group has only its placeholder below it: a total would repeat it.
      if (!isRoot && !node.IsGroup && node.Children.Count == 1 && node.Children[0].IsEmptySub)
        pos = TotalPosition.Hide;
      int count = 0;
      if (pos == TotalPosition.Before)
        count += EmitTotals(layout, level, node, measure, false);
      foreach (AxisNode child in SortChildren(layout, node, measure))
        count += layout.Tree ? EmitTreeMember(layout, level, child) : EmitMember(layout, level, child, measure);
      if (pos == TotalPosition.After)
        count += EmitTotals(layout, level, node, measure, false);
      return count;
    }

    private TotalPosition TotalPositionOf(AxisLayout layout, AxisField field)
    {
      if (field.UseTotalPositionFromMeasure && layout.MeasuresLevel >= 0)
        return layout.Levels[layout.MeasuresLevel].RegionField.TotalPosition;
      return field.TotalPosition;
    }

    /// <summary>Text of a member header.</summary>
    private string MemberText(AxisNode node)
    {
      if (node.IsOthers)
        return node.IsEmptySub ? "" : Res.Get("Strings,sOthers");
      if (node.IsGroup)
        return node.Field.SliceField.GetGroupName(node.ValueId);
      if (node.IsEmptySub)
        return "";
      return node.Field.SliceField.GetUniqueValueCaption(node.ValueId);
    }

    private int EmitMember(AxisLayout layout, int level, AxisNode node, int measure)
    {
      if (IsHidden(layout, level, node, measure, false, 0))
        return 0;
      int start = layout.Leaves.Count;
      bool deeper = layout.HasFieldLevelAfter(level);
      PropertyOfCellAxis props = node.IsEmptySub ? PropertyOfCellAxis.EmptySubGroup : PropertyOfCellAxis.None;
      int n, sizeLevel;
      bool groupLevel = level + 1 < layout.Levels.Count && layout.Levels[level + 1].LevelType == AxisLevelType.SubGroup;
      if (node.IsGroup)
      {
        bool expanded = layout.Axis.IsGroupExpanded(node, measure);
        props |= expanded ? PropertyOfCellAxis.GExpanded : PropertyOfCellAxis.GCollapsed;
        deeper = !expanded;
      }
      else if (groupLevel)
        deeper = false;
      if (!deeper || (!node.IsGroup && layout.Axis.IsExpanded(node, measure)))
      {
        n = EmitLevel(layout, level + 1, node, measure);
        sizeLevel = 1;
        if (deeper)
          props |= PropertyOfCellAxis.Expanded;
      }
      else
      {
        int spanEnd = measure < 0 && layout.MeasuresLevel > level ? layout.MeasuresLevel : layout.Levels.Count;
        n = EmitTail(layout, spanEnd, node, measure, false, false, 0, AggregateFunction.None);
        sizeLevel = spanEnd - level;
        if (!node.IsGroup)
          props |= PropertyOfCellAxis.Collapsed;
      }
      if (n > 0)
        AddHeader(layout, level, sizeLevel, start, n, MemberText(node), props, node, level, measure, 0, node.ValueId, node.Field.Alignment);
      return n;
    }

    /// <summary>Emits a member of a tree axis: its own cells (its values), then the members under it when it is expanded.</summary>
    private int EmitTreeMember(AxisLayout layout, int level, AxisNode node)
    {
      // The subgroup placeholder of a value in no group: the members under it follow the value directly.
      if (node.IsEmptySub)
        return layout.HasFieldLevelAfter(level) ? EmitLevel(layout, level + 1, node, -1) : 0;
      if (IsHidden(layout, level, node, -1, false, 0))
        return 0;
      bool inNoGroup = node.Children.Count == 1 && node.Children[0].IsEmptySub;
      bool deeper = layout.HasFieldLevelAfter(inNoGroup ? level + 1 : level);
      bool expanded = node.IsGroup ? layout.Axis.IsGroupExpanded(node, -1) : deeper && layout.Axis.IsExpanded(node, -1);
      PropertyOfCellAxis props = node.IsGroup ? (expanded ? PropertyOfCellAxis.GExpanded : PropertyOfCellAxis.GCollapsed)
        : !deeper ? PropertyOfCellAxis.None : expanded ? PropertyOfCellAxis.Expanded : PropertyOfCellAxis.Collapsed;
      int start = layout.Leaves.Count;
      int n = EmitTail(layout, layout.TreeCellsLevel, node, -1, false, false, 0, AggregateFunction.None);
      if (n > 0)
        AddHeader(layout, level, 1, start, n, MemberText(node), props, node, level, -1, 0, node.ValueId, node.Field.Alignment);
      return n + (expanded ? EmitLevel(layout, level + 1, node, -1) : 0);
    }

    /// <summary>Emits the cells of a member that spans the levels down to spanEnd, with measure headers when spanEnd is the measures level.</summary>
    private int EmitTail(AxisLayout layout, int spanEnd, AxisNode node, int measure, bool isTotal, bool isGrandTotal, int totalIndex, AggregateFunction function)
    {
      if (spanEnd >= layout.Levels.Count)
        return AddLeaf(layout, new AxisLeaf() { Node = node, Measure = measure, IsTotal = isTotal, IsGrandTotal = isGrandTotal, TotalIndex = totalIndex, Function = function }) ? 1 : 0;
      int total = 0;
      foreach (MeasureField m in VisibleMeasures)
      {
        List<DisplayValueAs> displays = Displays(m);
        foreach (DisplayValueAs d in displays)
        {
          display = d;
          int start = layout.Leaves.Count;
          if (AddLeaf(layout, new AxisLeaf() { Node = node, Measure = m.Index, IsTotal = isTotal, IsGrandTotal = isGrandTotal, TotalIndex = totalIndex, Function = function }))
          {
            AddHeader(layout, spanEnd, layout.Tree ? 1 : layout.Levels.Count - spanEnd, start, 1, DisplayCaption(m, d, displays.Count),
              layout.Tree ? PropertyOfCellAxis.TreeMeasureCell : PropertyOfCellAxis.MeasureCell, node, spanEnd, m.Index, totalIndex, -1, m.Alignment);
            total++;
          }
        }
      }
      return total;
    }

    private int EmitTotals(AxisLayout layout, int level, AxisNode node, int measure, bool collapsed)
    {
      bool isGrand = node.Parent == null;
      List<AggregateFunction> functions = new List<AggregateFunction>() { AggregateFunction.None };
      functions.AddRange(isGrand ? layout.Axis.AdditionalGrandTotalFunctions : node.Field.AdditionalTotalFunctions);
      if (isGrand && !string.IsNullOrEmpty(layout.Axis.CalculateAdditionalGrandTotalEvent))
        functions.Add(AggregateFunction.None);
      int spanEnd = layout.Tree ? layout.TreeCellsLevel : measure < 0 && layout.MeasuresLevel > level ? layout.MeasuresLevel : layout.Levels.Count;
      int count = 0;
      for (int k = 0; k < functions.Count; k++)
      {
        if (IsHidden(layout, level, node, measure, true, k))
          continue;
        int start = layout.Leaves.Count;
        int n = EmitTail(layout, spanEnd, node, measure, true, isGrand, k, functions[k]);
        if (n == 0)
          continue;
        string funcText = k == 0 ? Res.Get("Strings,sTotal") : functions[k] == AggregateFunction.None ?
          layout.Axis.CalculateAdditionalGrandTotalEvent : Res.Get(Constants.aggregateStr[(int)functions[k]]);
        string text;
        PropertyOfCellAxis props;
        if (isGrand)
        {
          text = k == 0 ? Res.Get("Strings,sGrandTotal") : Res.Get("Strings,sGrandTotal") + " " + funcText;
          props = PropertyOfCellAxis.GrandTotal;
          if (k == 0 && node.Children.Count > 0)
            props |= collapsed ? PropertyOfCellAxis.Collapsed : PropertyOfCellAxis.Expanded;
        }
        else
        {
          text = MemberText(node) + " " + funcText;
          props = PropertyOfCellAxis.StartTotal;
        }
        AddHeader(layout, level, layout.Tree ? 1 : spanEnd - level, start, n, text, props, node, -1, measure, k, node.ValueId, isGrand ? Alignment.Left : node.Field.Alignment);
        count += n;
      }
      return count;
    }

    /// <summary>Orders the children of a member by the sort of their field and of the axis.</summary>
    private List<AxisNode> SortChildren(AxisLayout layout, AxisNode node, int measure)
    {
      List<AxisNode> list = node.Children.FindAll(c => !c.Hidden);
      if (list.Count < 2)
        return list;
      AxisField field = list[0].Field;
      int dir = field.SortDirection == SortDirection.Descending ? -1 : 1;
      AxisSortType sortType = layout.Axis.AxisSortType;
      Dictionary<AxisNode, double> keys = null;
      if (sortType != AxisSortType.ByAxisValue && field.SortDirection != SortDirection.None)
        keys = SortKeys(layout, list, measure, sortType);
      // The "others" member stays last in either direction.
      list.Sort((a, b) =>
      {
        if (a.IsOthers != b.IsOthers)
          return a.IsOthers ? 1 : -1;
        int c = keys == null ? 0 : keys[a].CompareTo(keys[b]);
        return dir * (c != 0 ? c : CompareMembers(a, b));
      });
      return list;
    }

    /// <summary>Compares two members of a field by value, groups first (the value ids follow the order of the values).</summary>
    private static int CompareMembers(AxisNode a, AxisNode b)
    {
      if (a.IsGroup != b.IsGroup)
        return a.IsGroup ? -1 : 1;
      return a.ValueId.CompareTo(b.ValueId);
    }

    private Dictionary<AxisNode, double> SortKeys(AxisLayout layout, List<AxisNode> nodes, int measure, AxisSortType sortType)
    {
      bool isRows = layout == Y;
      AxisLayout other = isRows ? X : Y;
      AxisNode otherNode = other.Root;
      int m = measure;
      if (sortType == AxisSortType.BySelected)
      {
        Slice.Selection sel = layout.Axis.sortSelection;
        string key = isRows ? sel.ColNodeKey : sel.RowNodeKey;
        if (key == null || !other.NodesByKey.TryGetValue(key, out otherNode))
          return null;
        if (m < 0)
          m = sel.Measure;
      }
      if (m < 0)
        m = VisibleMeasures.Count > 0 ? VisibleMeasures[0].Index : -1;
      if (m < 0)
        return null;
      AggregateFunction f = slice.MeasuresContainer.MeasureFields[m].EffectiveFunction;
      Dictionary<AxisNode, double> result = new Dictionary<AxisNode, double>();
      foreach (AxisNode n in nodes)
      {
        Variant v = isRows ? GetValue(n, otherNode, m, f) : GetValue(otherNode, n, m, f);
        result[n] = v.IsNumeric ? (double)v : double.NegativeInfinity;
      }
      return result;
    }
  }
}
