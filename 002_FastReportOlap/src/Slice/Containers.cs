using System;
using System.Collections.Generic;
using FastReport.Olap.Types;

namespace FastReport.Olap.Slice
{
  /// <summary>
  /// A container of axis fields: the filters and the two axes.
  /// </summary>
  public abstract class ItemsContainer : FieldsContainer
  {
    internal ItemsContainer(Slice slice, SliceContainerType sliceContainerType) : base(slice, sliceContainerType)
    {
      fields = new AxisFields();
    }

    /// <summary>The fields of the container.</summary>
    public AxisFields AxisFields { get { return (AxisFields)fields; } }

    /// <summary>Position of the measures field in the container, or -1.</summary>
    public virtual int MeasuresLevel { get { return HasMeasuresField ? AxisFields.IndexOf(slice.MeasuresContainer.MeasuresField) : -1; } }

    /// <summary>True for the axes, false for the filters.</summary>
    public virtual bool IsAxis { get { return true; } }

    /// <summary>Adds the measures field at the end and returns its position.</summary>
    public virtual int AddMeasuresField()
    {
      return InsertMeasuresField(AxisFields.Count);
    }

    /// <summary>Inserts the measures field at the given position and returns its position.</summary>
    public virtual int InsertMeasuresField(int index)
    {
      return InsertAxisField(slice.MeasuresContainer.MeasuresField, index);
    }

    /// <summary>Removes the measures field from the container.</summary>
    public virtual void DeleteMeasuresField()
    {
      if (HasMeasuresField)
        RemoveAxisField(slice.MeasuresContainer.MeasuresField);
    }

    /// <summary>
    /// Inserts a field at the given position (-1 or past the end appends), moving it from the container it was in, and returns its position.
    /// </summary>
    public int InsertAxisField(AxisField axisField, int index)
    {
      if (axisField == null)
        return -1;
      ItemsContainer old = axisField.ItemsContainer;
      if (old != null)
      {
        int oldIndex = old.fields.list.IndexOf(axisField);
        old.fields.list.Remove(axisField);
        if (old == this && oldIndex < index)
          index--;
      }
      if (index < 0 || index > fields.Count)
        index = fields.Count;
      fields.list.Insert(index, axisField);
      axisField.ItemsContainer = this;
      axisField.BindCaptionWidth = BindCaptionWidth;
      slice.Changed(SliceAlerts.None);
      return index;
    }

    /// <summary>Adds a field at the end, moving it from the container it was in.</summary>
    public void AddAxisField(AxisField field)
    {
      InsertAxisField(field, fields.Count);
    }

    /// <summary>Removes a field from the container.</summary>
    public void RemoveAxisField(AxisField axisField)
    {
      if (axisField != null && fields.list.Remove(axisField))
      {
        axisField.ItemsContainer = null;
        slice.Changed(SliceAlerts.None);
      }
    }

    /// <summary>
    /// Puts a slice field at the given position: the axis field that shows it is moved here, or a new one is made.
    /// </summary>
    public void InsertSliceFieldToPosition(SliceField sliceField, int index)
    {
      if (sliceField == null)
        return;
      AxisField field = slice.FindAxisField(sliceField);
      InsertAxisField(field ?? new AxisField(slice, sliceField), index);
    }
  }

  /// <summary>
  /// An axis of a slice: the columns (X) or the rows (Y).
  /// </summary>
  public class AxisContainer : ItemsContainer
  {
    private AxisType axisType = AxisType.Standard;
    private AxisSortType axisSortType = AxisSortType.ByAxisValue;
    private TotalPosition grandTotalPosition = TotalPosition.After;
    private readonly AggregateFunctions additionalGrandTotalFunctions;
    internal readonly Dictionary<string, ExpandState> expandStates = new Dictionary<string, ExpandState>();
    internal readonly Dictionary<AxisField, bool> levelExpanded = new Dictionary<AxisField, bool>();
    internal bool rootExpanded = true;
    internal readonly HashSet<string> hidden = new HashSet<string>();

    internal AxisContainer(Slice slice, SliceContainerType sliceContainerType) : base(slice, sliceContainerType)
    {
      additionalGrandTotalFunctions = new AggregateFunctions(null, slice);
    }

    internal AxisLayout Layout { get { return SliceContainerType == SliceContainerType.XAxis ? slice.Matrix.X : slice.Matrix.Y; } }

    /// <summary>Layout of the headers.</summary>
    public AxisType AxisType
    {
      get { return axisType; }
      set
      {
        if (axisType != value)
        {
          axisType = value;
          slice.Changed(SliceAlerts.None);
        }
      }
    }

    /// <summary>
    /// How the members of the axis are ordered. Setting BySelected takes the cell the slice has selected now:
    /// the rows are then ordered by the values of its column, the columns by the values of its row.
    /// </summary>
    public AxisSortType AxisSortType
    {
      get { return axisSortType; }
      set
      {
        if (axisSortType != value || value == AxisSortType.BySelected)
        {
          axisSortType = value;
          if (value == AxisSortType.BySelected)
            sortSelection = slice.selection.Clone();
          slice.Changed(SliceAlerts.None);
        }
      }
    }

    internal Slice.Selection sortSelection = new Slice.Selection();

    /// <summary>Position of the grand total.</summary>
    public TotalPosition GrandTotalPosition
    {
      get { return grandTotalPosition; }
      set
      {
        if (grandTotalPosition != value)
        {
          grandTotalPosition = value;
          slice.Changed(SliceAlerts.None);
        }
      }
    }

    /// <summary>Functions of the extra grand totals, one total each.</summary>
    public AggregateFunctions AdditionalGrandTotalFunctions { get { return additionalGrandTotalFunctions; } }

    /// <summary>Name of the calculation of the extra grand totals.</summary>
    public string CalculateAdditionalGrandTotalEvent { get; set; }

    /// <summary>Adds a slice field at the end of the axis.</summary>
    public void AddSliceField(SliceField baseSliceField)
    {
      InsertSliceFieldToPosition(baseSliceField, AxisFields.Count);
    }

    /// <summary>Sets the total position of every field of the axis.</summary>
    public void SetTotalPosition(TotalPosition position)
    {
      slice.BeginUpdate();
      try
      {
        for (int i = 0; i < AxisFields.Count; i++)
          AxisFields.GetAxisFieldByIndex(i).TotalPosition = position;
      }
      finally
      {
        slice.EndUpdate();
      }
    }

    /// <summary>Number of header levels (fields, group levels and the measures level).</summary>
    public int LevelsCount { get { return Layout.Levels.Count; } }

    /// <summary>Header level of the measures, or -1.</summary>
    public override int MeasuresLevel { get { return Layout.MeasuresLevel; } }

    /// <summary>Number of header levels shown: all levels; for a tree axis the members column, and the measures column when the axis holds the measures.</summary>
    public int VisibleLevelsCount { get { return Layout.Tree ? (MeasuresLevel >= 0 ? 2 : 1) : LevelsCount; } }

    /// <summary>Number of cells along the axis (columns or rows of the matrix).</summary>
    public int VisibleNodeCount { get { return Layout.Leaves.Count; } }

    /// <summary>The cells along the axis.</summary>
    public VisibleAxisNodes visibleAxisNodes { get { return new VisibleAxisNodes(VisibleNodeCount); } }

    /// <summary>Returns the description of a header level.</summary>
    public AxisLevelInfo GetLevelInfo(int level)
    {
      return Layout.Levels[level];
    }

    /// <summary>Returns the description of a shown header level.</summary>
    public AxisLevelInfo GetVisibleLevelInfo(int fieldIndex)
    {
      if (Layout.Tree)
        return fieldIndex == 0 ? Layout.Dims[0] : Layout.Levels[MeasuresLevel];
      return Layout.Levels[fieldIndex];
    }

    /// <summary>Returns the size of a shown header level: the caption width of its field on the rows, the header height on the columns.</summary>
    public int GetVisibleLevelSize(int level)
    {
      if (axisType == AxisType.Tree || level < 0 || level >= LevelsCount)
        return 0;
      AxisLevelInfo info = Layout.Levels[level];
      if (SliceContainerType == SliceContainerType.YAxis)
        return info.RegionField.CaptionWidth;
      return AxisLevelInfo.DefaultHeight;
    }

    /// <summary>Returns the first header level of the field at the given position.</summary>
    public int GetLevelOfRegionField(int index)
    {
      if (index < 0 || index >= AxisFields.Count)
        return -1;
      AxisField field = AxisFields.GetAxisFieldByIndex(index);
      for (int i = 0; i < LevelsCount; i++)
        if (Layout.Levels[i].RegionField == field)
          return i;
      return -1;
    }

    /// <summary>Returns the distinct value ids of a level along the cells selStart..selEnd.</summary>
    public List<int> GetDimValuesId(int level, int selStart, int selEnd)
    {
      List<int> result = new List<int>();
      AxisLayout layout = Layout;
      for (int i = Math.Max(0, selStart); i <= selEnd && i < layout.Leaves.Count; i++)
      {
        AxisNode node = layout.NodeAtLevel(layout.Leaves[i].Node, level);
        if (node != null && node.ValueId >= 0 && !result.Contains(node.ValueId))
          result.Add(node.ValueId);
      }
      return result;
    }

    /// <summary>Returns the first cell whose member at the level has the value id (-1 when none), and the last one.</summary>
    public int GetVisibleIndicesAtDimValueID(int level, int index, out int lastIndex)
    {
      int first = -1;
      lastIndex = -1;
      AxisLayout layout = Layout;
      // The values of a grouped field stand on its subgroup level; its own level holds the groups.
      if (level + 1 < layout.Levels.Count && layout.Levels[level + 1].LevelType == AxisLevelType.SubGroup)
        level++;
      for (int i = 0; i < layout.Leaves.Count; i++)
      {
        AxisNode node = layout.NodeAtLevel(layout.Leaves[i].Node, level);
        if (node != null && node.ValueId == index)
        {
          if (first == -1)
            first = i;
          lastIndex = i;
        }
      }
      return first;
    }

    /// <summary>
    /// Expands or collapses one member (level -1: the grand total); a collapsed member shows only its total.
    /// </summary>
    public void SetExpanded(int level, int nodeIndex, int measureIndex, bool expanded)
    {
      AxisLayout layout = Layout;
      if (level == -1)
      {
        expandStates[ExpandKey(layout.Root, measureIndex)] = new ExpandState(null, expanded);
        slice.Changed(SliceAlerts.None);
        return;
      }
      if (nodeIndex < 0 || nodeIndex >= layout.Nodes.Count)
        return;
      AxisNode node = layout.Nodes[nodeIndex];
      expandStates[ExpandKey(node, measureIndex)] = new ExpandState(node.Field, expanded);
      slice.Changed(SliceAlerts.None);
    }

    /// <summary>Expands or collapses every member of a level (level -1: the grand total).</summary>
    public void SetExpandedLevel(int level, bool expanded)
    {
      AxisField field = null;
      if (level == -1)
        rootExpanded = expanded;
      else
      {
        if (level >= LevelsCount)
          return;
        field = Layout.Levels[level].RegionField;
        levelExpanded[field] = expanded;
      }
      List<string> keys = new List<string>();
      foreach (KeyValuePair<string, ExpandState> p in expandStates)
        if (p.Value.Field == field)
          keys.Add(p.Key);
      foreach (string key in keys)
        expandStates.Remove(key);
      slice.Changed(SliceAlerts.None);
    }

    /// <summary>Hides a member or a total without filtering the data.</summary>
    public void SetHidden(int level, int nodeIndex, int measureIndex, bool isTotal, int totalIndex)
    {
      AxisLayout layout = Layout;
      AxisNode node = nodeIndex < 0 || nodeIndex >= layout.Nodes.Count ? layout.Root : layout.Nodes[nodeIndex];
      hidden.Add(HiddenKey(level, node, measureIndex, isTotal, totalIndex));
      slice.Changed(SliceAlerts.None);
    }

    /// <summary>Shows every hidden member and total again.</summary>
    public void ShowAllHidden()
    {
      if (hidden.Count > 0)
      {
        hidden.Clear();
        slice.Changed(SliceAlerts.None);
      }
    }

    internal static string ExpandKey(AxisNode node, int measure)
    {
      return measure.ToString() + "|" + node.Key;
    }

    internal static string HiddenKey(int level, AxisNode node, int measure, bool isTotal, int totalIndex)
    {
      return level.ToString() + "|" + measure.ToString() + "|" + node.Key + (isTotal ? "|T" + totalIndex.ToString() : "");
    }

    /// <summary>Expands or collapses a group member; a collapsed group shows only its total.</summary>
    public void SetExpandedGroup(int level, int nodeIndex, int measureIndex, bool expanded)
    {
      AxisLayout layout = Layout;
      if (nodeIndex < 0 || nodeIndex >= layout.Nodes.Count)
        return;
      AxisNode node = layout.Nodes[nodeIndex];
      expandStates["G" + ExpandKey(node, measureIndex)] = new ExpandState(node.Field, expanded);
      slice.Changed(SliceAlerts.None);
    }

    internal bool IsGroupExpanded(AxisNode node, int measure)
    {
      ExpandState state;
      return !expandStates.TryGetValue("G" + ExpandKey(node, measure), out state) || state.Expanded;
    }

    internal bool IsExpanded(AxisNode node, int measure)
    {
      ExpandState state;
      if (expandStates.TryGetValue(ExpandKey(node, measure), out state))
        return state.Expanded;
      if (node.Field == null)
        return rootExpanded;
      bool result;
      return levelExpanded.TryGetValue(node.Field, out result) ? result : true;
    }

    /// <summary>Exchanges the settings and states of two axes (for a transpose).</summary>
    internal void SwapSettings(AxisContainer other)
    {
      AxisType t = axisType; axisType = other.axisType; other.axisType = t;
      AxisSortType s = axisSortType; axisSortType = other.axisSortType; other.axisSortType = s;
      TotalPosition p = grandTotalPosition; grandTotalPosition = other.grandTotalPosition; other.grandTotalPosition = p;
      SwapContent(additionalGrandTotalFunctions, other.additionalGrandTotalFunctions);
      SwapContent(expandStates, other.expandStates);
      SwapContent(levelExpanded, other.levelExpanded);
      bool r = rootExpanded; rootExpanded = other.rootExpanded; other.rootExpanded = r;
      SwapContent(hidden, other.hidden);
      Slice.Selection sel = sortSelection;
      sortSelection = other.sortSelection;
      other.sortSelection = sel;
    }

    /// <summary>Exchanges the items of two collections, each keeping its own instance.</summary>
    internal static void SwapContent<T>(ICollection<T> a, ICollection<T> b)
    {
      List<T> t = new List<T>(a);
      a.Clear();
      foreach (T item in b)
        a.Add(item);
      b.Clear();
      foreach (T item in t)
        b.Add(item);
    }

    internal void ClearStates()
    {
      expandStates.Clear();
      levelExpanded.Clear();
      hidden.Clear();
      rootExpanded = true;
    }

    /// <summary>
    /// Calls the handler for each header cell that lies in the shown levels firstLevel..lastLevel and ends at or after the cell firstCell,
    /// ordered by cell and level, until the handler returns true. On a tree axis the members lie in shown level 0 (TreeRect.Level keeps
    /// their level) and the measures in shown level 1.
    /// </summary>
    public void TraverseAxis(int firstLevel, int lastLevel, int firstCell, SliceAxisDrawCellHandler handler)
    {
      AxisLayout layout = Layout;
      bool tree = layout.Tree;
      foreach (SliceDrawHeader h in layout.Headers)
      {
        SliceTreeRect r = h.TreeRect;
        int level = layout.ShownLevel(h);
        if (r.Cell + r.SizeCell - 1 < firstCell || level + (tree ? 1 : r.SizeLevel) - 1 < firstLevel || level > lastLevel)
          continue;
        h.Cell = Math.Max(r.Cell, firstCell);
        h.Level = Math.Max(level, firstLevel);
        if (handler(this, h))
          break;
      }
    }
  }

  /// <summary>
  /// The expand state of one member.
  /// </summary>
  internal class ExpandState
  {
    internal readonly AxisField Field;
    internal readonly bool Expanded;

    internal ExpandState(AxisField field, bool expanded)
    {
      Field = field;
      Expanded = expanded;
    }
  }

  /// <summary>
  /// The cells along an axis.
  /// </summary>
  public class VisibleAxisNodes
  {
    /// <summary>Number of cells.</summary>
    public readonly int count;

    internal VisibleAxisNodes(int count)
    {
      this.count = count;
    }
  }

  /// <summary>
  /// The measures of a slice and the measures field that places them on an axis.
  /// </summary>
  public class MeasuresContainer : FieldsContainer
  {
    private readonly MeasuresField measuresField;

    internal MeasuresContainer(Slice slice, SliceContainerType sliceContainerType) : base(slice, sliceContainerType)
    {
      fields = new MeasureFields();
      measuresField = new MeasuresField(slice);
    }

    /// <summary>The measures.</summary>
    public MeasureFields MeasureFields { get { return (MeasureFields)fields; } }

    /// <summary>Number of measures.</summary>
    public int MeasuresCount { get { return fields.Count; } }

    /// <summary>The measures field.</summary>
    public AxisField MeasuresField { get { return measuresField; } }

    /// <summary>The container that holds the measures field, or null.</summary>
    public ItemsContainer ItemsContainer { get { return measuresField.ItemsContainer; } }

    /// <summary>Adds a measure; the first measure puts the measures field on the columns when it is nowhere.</summary>
    public void AddMeasure(MeasureField measure)
    {
      if (measure == null || fields.list.Contains(measure))
        return;
      slice.BeginUpdate();
      try
      {
        measure.slice = slice;
        measure.MeasuresContainer = this;
        if (string.IsNullOrEmpty(measure.Name))
          measure.Name = UniqueName();
        fields.list.Add(measure);
        if (ItemsContainer == null)
          slice.XAxisContainer.AddMeasuresField();
        slice.Changed(SliceAlerts.RebuildMeasuresContaner);
      }
      finally
      {
        slice.EndUpdate();
      }
    }

    private string UniqueName()
    {
      string name;
      int i = 1;
      do
        name = "Measure" + (i++).ToString();
      while (FindByName(name) != null);
      return name;
    }

    /// <summary>Returns the measure with the given name, or null.</summary>
    public MeasureField FindByName(string name)
    {
      for (int i = 0; i < MeasuresCount; i++)
        if (string.Equals(MeasureFields[i].Name, name, StringComparison.OrdinalIgnoreCase))
          return MeasureFields[i];
      return null;
    }

    /// <summary>Deletes the measure at the given position.</summary>
    public void DeleteMeasure(int index)
    {
      if (index >= 0 && index < MeasuresCount)
        DeleteMeasure(MeasureFields[index]);
    }

    /// <summary>Deletes a measure; deleting the last one takes the measures field off its axis.</summary>
    public void DeleteMeasure(MeasureField measure)
    {
      if (measure == null || !fields.list.Contains(measure))
        return;
      slice.BeginUpdate();
      try
      {
        fields.list.Remove(measure);
        measure.MeasuresContainer = null;
        if (MeasuresCount == 0 && ItemsContainer != null)
          ItemsContainer.DeleteMeasuresField();
        slice.Changed(SliceAlerts.RebuildMeasuresContaner);
      }
      finally
      {
        slice.EndUpdate();
      }
    }

    /// <summary>Moves a measure to another position; returns false when a position is out of range.</summary>
    public bool MoveMeasure(int index, int newIndex)
    {
      if (index < 0 || index >= MeasuresCount || newIndex < 0 || newIndex >= MeasuresCount)
        return false;
      if (index == newIndex)
        return true;
      ContainerField m = fields.list[index];
      fields.list.RemoveAt(index);
      fields.list.Insert(newIndex, m);
      slice.Changed(SliceAlerts.RebuildMeasuresContaner);
      return true;
    }

    /// <summary>Returns the measure at the given position.</summary>
    public MeasureField GetMeasureField(int measureIndex)
    {
      return measureIndex >= 0 && measureIndex < MeasuresCount ? MeasureFields[measureIndex] : null;
    }

    /// <summary>Returns the visible measure at the given position among the visible ones.</summary>
    public MeasureField GetVisibleMeasureField(int measureIndex)
    {
      int n = 0;
      for (int i = 0; i < MeasuresCount; i++)
        if (MeasureFields[i].Visible && n++ == measureIndex)
          return MeasureFields[i];
      return null;
    }

    /// <summary>Makes every measure visible.</summary>
    public void SetAllVisible()
    {
      slice.BeginUpdate();
      try
      {
        for (int i = 0; i < MeasuresCount; i++)
          MeasureFields[i].Visible = true;
      }
      finally
      {
        slice.EndUpdate();
      }
    }
  }
}
