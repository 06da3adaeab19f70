/*
 * Adapters that expose slice data to popup tree controls. SliceFieldDataProvider lists a field's
 * unique values, and optionally its groups, as a NodeTree, and maps each node's check or radio
 * state to and from the field's unique-values filter. SliceMeasureDataProvider presents the
 * measures as a flat, check-only list whose nodes are the MeasureField objects themselves. Both
 * raise DoDataChanged or DoStateChanged so the control repaints. Both also depend on the popup
 * calling DoBeforePopup before DoAfterCloseUp.
 */
using System;
using FastReport.Olap.Types;
using FastReport.Olap.Slice;

namespace FastReport.Olap.Controls
{
  public class SliceFieldDataProvider : CustomTreeProvider
  {
    /// <summary>
    /// Passing null through the Field setter gives an empty tree, but the node methods read this
    /// field unguarded.
    /// </summary>
    private SliceField field;
    
    /// <summary>
    /// Kept so that UpdateTree applies the same availability choice the constructor was given.
    /// </summary>
    private bool showAvailable;

    /// <summary>
    /// The field whose values are listed; setting another field rebuilds the tree.
    /// </summary>
    public SliceField Field
    {
      get { return this.field; }
      set
      {
        this.field = value;
        UpdateTree();
      }
    }

    /// <summary>
    /// Rebuilds the tree from the field's values, listing only the available ones when the provider or the field asks for it.
    /// </summary>
    public override void UpdateTree()
    {
      Tree = field == null ? new NodeTree() : field.BuildUniqueValuesTree(showAvailable || field.PopupShowAvailable);
      DoDataChanged();
    }

    public override bool IsTreeLike()
    {
      return field.HasGroups;
    }

    /// <summary>
    /// Single-value filters show radio buttons, and every other filter type shows check boxes.
    /// </summary>
    public override NodeKind GetNodeKind(object node)
    {
      if(field.UVFilterType != UniqueValuesFilterType.Single)
        return NodeKind.Check;
      return NodeKind.Radio;
    }
    
    public override string GetNodeText(object node)
    {
      int t = ((Node)node).Tag;
      int d = Convert.ToInt32(((Node)node).Data);
      // Only the high byte of Tag picks the node kind. A Tag of 0x0305 masks to 0x0300, so its low
      // byte is ignored here.
      switch(t & 0xFF00)
      {
        case 0x0100:
          return field.GetUniqueValueCaption(d);
        case 0x0200:
          return field.GetGroupName(d);
        case 0x0300:
          // These nodes carry their position inside a group, so the group order comes from the
          // parent node's Data.
          return field.GetGroupedUniqueValueCaption(Convert.ToInt32(((Node)node).Parent.Data), d);
        case 0x0400:
          return field.GetUnGroupedUniqueValueCaption(d);
      }
      return "";
    }
    
    public override CheckState GetNodeState(object node)
    {
      int t = ((Node)node).Tag;
      int d = Convert.ToInt32(((Node)node).Data);
      // In multi-select mode a value is checked when it is allowed. In the other modes it is
      // checked only when its id equals UniqueValueSingleIndex.
      switch(t & 0xFF00)
      {
        case 0x0100:
          if(field.UVFilterType == UniqueValuesFilterType.MultiSelect)
          {
            if(field.GetAllowedUniqueValue(d))
              return CheckState.Checked;
            else
              return CheckState.Unchecked;
          }
          else
          {  
            if(field.UniqueValueSingleIndex == d)
              return CheckState.Checked;
            else
              return CheckState.Unchecked;
          }
        case 0x0200:
          return field.GetUniqueValuesFilterStateOfGroup(d);
        case 0x0300:
          // Data holds an order inside the parent group, so it is converted to a unique value id
          // before the field is queried.
          int gOrder = Convert.ToInt32(((Node)node).Parent.Data);
          if(field.UVFilterType == UniqueValuesFilterType.MultiSelect)
          {
            if(field.GetAllowedUniqueValue(field.GetUniqueValueIdInGroupByOrder(gOrder, d)))
              return CheckState.Checked;
            else
              return CheckState.Unchecked;
          }
          else
          {  
            if(field.UniqueValueSingleIndex == field.GetUniqueValueIdInGroupByOrder(gOrder, d))
              return CheckState.Checked;
            else
              return CheckState.Unchecked;
          }
        case 0x0400:
          if(field.UVFilterType == UniqueValuesFilterType.MultiSelect)
          {
            // Data here is an order among the ungrouped values and is converted to an id first.
            if(field.GetAllowedUniqueValue(field.GetUnGroupedUniqueValueIdByOrder(d)))
              return CheckState.Checked;
            else
              return CheckState.Unchecked;
          }
          else
          {  
            if(field.UniqueValueSingleIndex == field.GetUnGroupedUniqueValueIdByOrder(d))
              return CheckState.Checked;
            else
              return CheckState.Unchecked;
          }
      }
      // Tags whose high byte matches no known kind report Indeterminate.
      return CheckState.Indeterminate;
    }
    
    public override void SetNodeState(object node, CheckState state)
    {
      int t = ((Node)node).Tag;
      int d = Convert.ToInt32(((Node)node).Data);
      switch(t & 0xFF00)
      {
        case 0x0100:
          if(field.UVFilterType == UniqueValuesFilterType.MultiSelect)
          {
            field.SetAllowedUniqueValue(d, state == CheckState.Checked);
            DoStateChanged(node);
          }
          else if(field.UniqueValueSingleIndex != d)
          {
            // The node that held the old single index is notified before the index moves, so both
            // the old and the new node repaint. Clicking the current value does nothing.
            DoStateChanged(Tree.FindByData(field.UniqueValueSingleIndex));
            field.UniqueValueSingleIndex = d;
            DoStateChanged(node);
          }  
          break;
        case 0x0200:
          //Group
          field.SetUniqueValuesFilterStateOfGroup(d, state);
          DoStateChanged(node);
          // Changing a group's state can change its children, so each direct child is notified as
          // well.
          Node child = ((Node)node).FirstChild;
          while(child != null)
          {
            DoStateChanged(child);
            child = child.NextSibling;
          }
          break;
        case 0x0300:
          Node parent = ((Node)node).Parent;
          int gOrder = Convert.ToInt32(parent.Data);
          field.SetAllowedUniqueValue(field.GetUniqueValueIdInGroupByOrder(gOrder, d), state == CheckState.Checked);
          DoStateChanged(node);
          // The parent group is refreshed because its state is read back from its values through
          // GetUniqueValuesFilterStateOfGroup.
          DoStateChanged(parent);
          break;
        case 0x0400:
          field.SetAllowedUniqueValue(field.GetUnGroupedUniqueValueIdByOrder(d), state == CheckState.Checked);
          DoStateChanged(node);
          break;
      }
    }
    
    public override void SetSingleCheck(object node)
    {
      int t = ((Node)node).Tag;
      int d = Convert.ToInt32(((Node)node).Data);
      switch(t & 0xFF00)
      {
        case 0x0100:
          field.UniqueValueSingleIndex = d;
          break;
        case 0x0200:
          // A group node sets the group's own single index rather than a unique value id.
          field.SetUniqueValuesGroupSingleIndex(d);
          break;
        case 0x0300:
          Node parent = ((Node)node).Parent;
          int gOrder = Convert.ToInt32(parent.Data);
          field.UniqueValueSingleIndex = field.GetUniqueValueIdInGroupByOrder(gOrder, d);
          break;
        case 0x0400:
          field.UniqueValueSingleIndex = field.GetUnGroupedUniqueValueIdByOrder(d);
          break;
      }
      // In a multi-select filter only the single value stays allowed, as a group's single check does.
      if((t & 0xFF00) != 0x0200 && field.UVFilterType == UniqueValuesFilterType.MultiSelect)
      {
        field.SetAllDenied();
        field.SetAllowedUniqueValue(field.UniqueValueSingleIndex, true);
      }
    }
    
    public override void DoBeforePopup()
    {
      // Without automatic filtering, the popup's edits are collected as one batch. DoAfterCloseUp
      // then either rolls them back or commits them, so the two calls must arrive in that order.
      if(field != null && !field.Slice.AutoUniqueValuesFilter)
        field.BeginUpdateField();
    }
    
    public override void DoAfterCloseUp(bool cancel)
    {
      if(field != null && !field.Slice.AutoUniqueValuesFilter)
      {
        if(cancel)
          field.RollBackField();
        else
          field.EndUpdateField();
      }
      base.DoAfterCloseUp(cancel);
    }
    
    public SliceFieldDataProvider(SliceField field)
    {
      // Unlike the Field setter, the constructors set Tree without raising DoDataChanged.
      this.field = field;
      Tree = field.BuildUniqueValuesTree(field.PopupShowAvailable);
    }

    /// <summary>
    /// Creates the provider; with showAvailable the values that the other filters remove are left out as well.
    /// </summary>
    public SliceFieldDataProvider(SliceField field, bool showAvailable)
    {
      this.field = field;
      this.showAvailable = showAvailable;
      Tree = field.BuildUniqueValuesTree(showAvailable || field.PopupShowAvailable);
    }
  }
    
  /// <summary>
  /// Nodes are MeasureField instances, and sibling navigation uses each measure's Index, so the
  /// list has one level and no parents or children.
  /// </summary>
  public class SliceMeasureDataProvider : CustomNodeProvider
  {
    private MeasuresContainer container;
    
    public MeasuresContainer Container { get { return container; } }

    /// <summary>
    /// Dragging a node hands out the MeasureField itself as the drag item.
    /// </summary>
    public override bool AllowDrag { get { return true; } }
    
    public override NodeKind GetNodeKind(object Node)
    {
      return NodeKind.Check;
    }

    public override object GetDragItem(object Node)
    {
      return GetMeasure(Node);
    }
    
    /// <summary>
    /// Moves the measure at index to newIndex; positions out of range are ignored.
    /// </summary>
    public void Move(int index, int newIndex)
    {
      // DoDataChanged is raised only when MoveMeasure reports that a move took place.
      if(container.MoveMeasure(index, newIndex))
        DoDataChanged();
    }

    public MeasureField GetMeasure(object Node)
    {
      return (MeasureField)Node;
    }
    
    public override object GetFirstChild(object Node)
    {
      return null;
    }

    public override object GetFirstNode()
    {
      return GetVisibleByIndex(0);
    }

    public override object GetNextSibling(object Node)
    {
      int iIndex = GetMeasure(Node).Index;
      // With three measures, the one at Index 2 is last and returns null.
      if(iIndex >= container.MeasureFields.Count - 1)
        return null;
      return container.MeasureFields.GetMeasureFieldByIndex(iIndex + 1);
    }

    public override bool GetNodeExpanded(object Node)
    {
      return true;
    }

    public override int GetNodeLevel(object Node)
    {
      return 0;
    }

    public override CheckState GetNodeState(object Node)
    {
      if(GetMeasure(Node).Visible)
        return CheckState.Checked;
      return CheckState.Unchecked;
    }

    public override string GetNodeText(object Node)
    {
      return GetMeasure(Node).Caption;
    }

    public override object GetParent(object Node)
    {
      return null;
    }

    public override object GetPrevSibling(object Node)
    {
      int iIndex = GetMeasure(Node).Index;
      if(iIndex <= 0)
        return null;
      return container.MeasureFields.GetMeasureFieldByIndex(iIndex - 1);
    }

    public override object GetVisibleByIndex(int Index)
    {
      // An out-of-range index returns null rather than throwing, so an empty container yields a
      // null first node.
      if(Index < 0 || Index >= container.MeasureFields.Count)
        return null;
      return container.MeasureFields.GetFieldByIndex(Index);
    }

    public override int GetVisibleIndex(object Node)
    {
      if(Node == null)
        return -1;
      return GetMeasure(Node).Index;
    }

    public override int GetVisibleNodeCount()
    {
      // A null container reports zero nodes, although the other methods use the container without
      // checking it.
      if(container == null)
        return 0;
      return container.MeasureFields.Count;
    }

    public override bool IsTreeLike()
    {
      return false;
    }

    public override void SetNodeExpanded(object Node, bool Value)
    {
    }

    public override void SetNodeState(object Node, CheckState State)
    {
      GetMeasure(Node).Visible = (State == CheckState.Checked);
      DoStateChanged(Node);
    }

    public override void SetSingleCheck(object Node)
    {
      // All visibility changes happen between BeginUpdate and EndUpdate, so the slice gets them as
      // one update. Only the chosen measure stays visible.
      container.slice.BeginUpdate();
      for(int i = 0; i < container.MeasureFields.Count; i++)
      {
        MeasureField field = container.MeasureFields.GetMeasureFieldByIndex(i);
        field.Visible = (field == GetMeasure(Node));
      }
      container.slice.EndUpdate();
    }
    
    public SliceMeasureDataProvider(MeasuresContainer MeasureContainer)
    {
      container = MeasureContainer;
      // The handler is attached only when the container has a slice, and DoAfterCloseUp detaches
      // it. Removing a new delegate works because delegates with the same target and method
      // compare equal.
      if(container.slice != null)
        container.slice.AlertEventHandler += new SliceAlertEventHandler(SliceAlert);
    }
    
    public override void DoAfterCloseUp(bool Cancel)
    {
      if(container != null && container.slice != null)
        container.slice.AlertEventHandler -= new SliceAlertEventHandler(SliceAlert);
      base.DoAfterCloseUp(Cancel);
    }
    
    private void SliceAlert(System.ComponentModel.Component sender, SliceAlertEventArgs e)
    {
      // Only slice-level alerts that carry the RebuildMeasuresContaner flag reload the list, and
      // all other alerts are ignored.
      if((e.AlertType == AlertType.Slice) && ((e.SliceAlerts & SliceAlerts.RebuildMeasuresContaner) != 0))
        DoDataChanged();
    }
  }
}
