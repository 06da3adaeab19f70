using System;
using System.Collections.Generic;
using FastReport.Olap.Cube;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
  /// <summary>
  /// A tree provider that keeps a check state per node, which the caller sets and reads.
  /// </summary>
  public class CheckStateTreeProvider : CustomTreeProvider
  {
    private Dictionary<Node, CheckState> states = new Dictionary<Node, CheckState>();

    /// <inheritdoc/>
    public override CheckState GetNodeState(object node)
    {
      CheckState result;
      return states.TryGetValue((Node)node, out result) ? result : CheckState.Unchecked;
    }

    /// <inheritdoc/>
    public override void SetNodeState(object node, CheckState state)
    {
      states[(Node)node] = state;
      DoStateChanged(node);
    }
  }

  /// <summary>
  /// Flat list of the fields of a cube (Node.Data is the CubeField) with a check state per node that
  /// the caller sets and reads; the node kind can be changed through <see cref="NodeKindNeeded"/>.
  /// </summary>
  public class CubeFieldsDataProvider : CheckStateTreeProvider
  {
    /// <summary>The cube whose fields are listed.</summary>
    public Cube.Cube cube;

    /// <summary>Asks for the kind of a node (Check by default).</summary>
    public event NodeKindEventHandler NodeKindNeeded;

    /// <summary>Lists the fields of the cube.</summary>
    public CubeFieldsDataProvider(Cube.Cube cube)
    {
      this.cube = cube;
      if (cube != null)
        for (int i = 0; i < cube.FieldCount; i++)
          Tree.Add(null, cube.GetField(i), 0);
    }

    /// <inheritdoc/>
    public override string GetNodeText(object node)
    {
      return ((CubeField)((Node)node).Data).Caption;
    }

    /// <inheritdoc/>
    public override NodeKind GetNodeKind(object node)
    {
      NodeKindEventArgs e = new NodeKindEventArgs() { Node = node, NodeKind = NodeKind.Check };
      if (NodeKindNeeded != null)
        NodeKindNeeded(this, e);
      return e.NodeKind;
    }

    /// <inheritdoc/>
    public override void SetSingleCheck(object node)
    {
      Traverse(GetFirstNode(), n => { SetNodeState(n, n == node ? CheckState.Checked : CheckState.Unchecked); return false; });
    }
  }

  /// <summary>
  /// Flat list of the values of a cube field filter (Node.Data is the value index); a checked node
  /// is an allowed value.
  /// </summary>
  public class UniqueValuesFieldFilterDataProvider : CustomTreeProvider
  {
    /// <summary>The filter shown.</summary>
    public UniqueValuesFieldFilter Filter { get; private set; }

    /// <summary>Lists the values of the filter.</summary>
    public UniqueValuesFieldFilterDataProvider(UniqueValuesFieldFilter filter)
    {
      Filter = filter;
      UpdateTree();
    }

    /// <summary>Rebuilds the list; with PopupShowAvailable only the values present under the other filters.</summary>
    public override void UpdateTree()
    {
      NodeTree tree = new NodeTree();
      bool[] available = Filter.PopupShowAvailable ? Filter.GetAvailableValues() : null;
      for (int i = 0; i < Filter.UniqueValueCount; i++)
        if (available == null || available[i])
          tree.Add(null, i, 0x0100);
      Tree = tree;
      base.UpdateTree();
    }

    /// <inheritdoc/>
    public override string GetNodeText(object node)
    {
      return Filter.GetUniqueValueCaption((int)((Node)node).Data);
    }

    /// <inheritdoc/>
    public override CheckState GetNodeState(object node)
    {
      return Filter.GetAllowed((int)((Node)node).Data) ? CheckState.Checked : CheckState.Unchecked;
    }

    /// <inheritdoc/>
    public override void SetNodeState(object node, CheckState state)
    {
      Filter.SetAllowed((int)((Node)node).Data, state == CheckState.Checked);
      DoStateChanged(node);
    }

    /// <inheritdoc/>
    public override void SetSingleCheck(object node)
    {
      int index = (int)((Node)node).Data;
      for (int i = 0; i < Filter.UniqueValueCount; i++)
        Filter.SetAllowed(i, i == index);
      DoDataChanged();
    }
  }

  /// <summary>
  /// Flat list of the fields of a slice (Node.Data is the SliceField or VirtualField) that can be
  /// dragged onto the axes and the measures.
  /// </summary>
  public class SliceFieldsDataProvider : CustomTreeProvider
  {
    /// <summary>The slice whose fields are listed.</summary>
    public Slice slice;

    /// <summary>Lists the fields of the slice.</summary>
    public SliceFieldsDataProvider(Slice slice)
    {
      this.slice = slice;
      UpdateTree();
    }

    /// <summary>Rebuilds the list from the slice fields.</summary>
    public override void UpdateTree()
    {
      NodeTree tree = new NodeTree();
      if (slice != null)
      {
        foreach (SliceField f in slice.SliceFields)
          tree.Add(null, f, 0);
        // The count of records, which becomes a measure without a base field.
        tree.Add(null, new VirtualField(slice, AggregateFunction.Count, "Count", Res.Get("Strings,sAggCount")), 0);
      }
      Tree = tree;
      base.UpdateTree();
    }

    /// <inheritdoc/>
    public override bool AllowDrag { get { return true; } }

    /// <inheritdoc/>
    public override object GetDragItem(object node)
    {
      return ((Node)node).Data;
    }

    /// <inheritdoc/>
    public override NodeKind GetNodeKind(object node)
    {
      return NodeKind.None;
    }

    /// <inheritdoc/>
    public override string GetNodeText(object node)
    {
      return ((SliceField)((Node)node).Data).Caption;
    }
  }

  /// <summary>
  /// The values (and groups) of the slice field of an axis field, as the member filter of that axis field.
  /// </summary>
  public class AxisFieldDataProvider : FastReport.Olap.Controls.SliceFieldDataProvider
  {
    private AxisField axisField;

    /// <summary>Lists the values of the axis field; with showAvailable only those the other filters leave.</summary>
    public AxisFieldDataProvider(AxisField axisField, bool showAvailable) : base(axisField.SliceField, showAvailable)
    {
      this.axisField = axisField;
    }

    /// <summary>The axis field; setting another one rebuilds the tree.</summary>
    public AxisField AxisField
    {
      get { return axisField; }
      set
      {
        axisField = value;
        Field = value.SliceField;
      }
    }

    /// <summary>The unique value id of a value node; -1 for a group node.</summary>
    public int GetNodeIndex(object node)
    {
      Node n = (Node)node;
      int d = Convert.ToInt32(n.Data);
      switch (n.Tag & 0xFF00)
      {
        case 0x0100:
          return d;
        case 0x0300:
          return Field.GetUniqueValueIdInGroupByOrder(Convert.ToInt32(n.Parent.Data), d);
        case 0x0400:
          return Field.GetUnGroupedUniqueValueIdByOrder(d);
      }
      return -1;
    }
  }

  /// <summary>
  /// Flat list of the TopNs set on the axis fields of a slice (Node.Data is the TopNProcessor) with
  /// a check state per node that the caller sets and reads.
  /// </summary>
  public class TopNDataProvider : CheckStateTreeProvider
  {
    /// <summary>Lists the TopNs of the slice.</summary>
    public TopNDataProvider(Slice slice)
    {
      if (slice != null)
        foreach (TopNProcessor p in slice.TopNs.Processors(false))
          if (p.TopCount > 0)
            Tree.Add(null, p, 0);
    }

    /// <inheritdoc/>
    public override string GetNodeText(object node)
    {
      TopNProcessor p = (TopNProcessor)((Node)node).Data;
      string text = Utils.Res.Get(Constants.topTypeStr[(int)p.TopType]) + " " + p.TopCount.ToString() + ": " + p.AxisField.Caption;
      return p.Measure == null ? text : text + " (" + p.Measure.Caption + ")";
    }
  }
}

