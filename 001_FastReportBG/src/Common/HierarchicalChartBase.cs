/*
 * Holds the shared state of tree-based charts: the data source, the drill-down node, the maximum
 * depth, the hover and selection modes, the palette and the selected nodes. Property setters
 * compare the new value with the current one, then raise an event or call an abstract hook
 * (DataSourceChanged, FullUpdate) that derived charts implement to rebuild and redraw. Selection
 * is an observable collection, and each change to it raises SelectionChange. Every node whose
 * Hover or Selected flag changes is invalidated so that it gets redrawn. BeginInit and EndInit
 * bracket batched setup, and EndInit finishes with a full update.
 */
namespace FastReport.BG.Common
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Collections.Specialized;
  using FastReport.BG.Data;
  using FastReport.BG.Styling;
  using System.Linq;

  /// <summary>
  /// Base class for charts built on a tree data structure.
  /// </summary>
  public abstract class HierarchicalChartBase : ChartBase, IDrillDownSupport
  {
    private HierarchicalDataSourceBase dataSource;
    private bool enableDrillDown = true;
    private int maxDepth;
    /// <summary>
    /// Counts BeginInit calls that have not yet been matched by EndInit; derived classes read it
    /// through UpdateCount.
    /// </summary>
    private int updateCount;
    private HoverType hoverType = HoverType.Node;
    private SelectionType selectionType;
    /// <summary>
    /// Keeps nodes in the order they were added, so the last element is the newest selection, which
    /// SelectedRecordTextPath uses as the end of the path.
    /// </summary>
    private ObservableCollection<HierarchicalNode> selection = new ObservableCollection<HierarchicalNode>();
    private Palette palette = new Palette(PaletteType.OfficeColorful1);

    // The hierarchical node link to the diagram root record.
    protected HierarchicalNode drillDownNode;

    // The root node of the diagram.
    protected HierarchicalNode rootNode;

    public event EventHandler MaxDepthChange;
    public event EventHandler DrillDownChange;
    public event EventHandler SelectionChange;

    /// <summary>
    /// Initializes a new instance of the <see cref="HierarchicalChartBase"/> class.
    /// </summary>
    public HierarchicalChartBase()
    {
      // With this subscription, every Add, Remove and Clear on the selection raises
      // SelectionChange, whether it comes from the public collection or from SetNodeSelected and
      // ClearSelection.
      selection.CollectionChanged += Selection_CollectionChanged;
    }

    private void Selection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (SelectionChange != null)
        SelectionChange(this, EventArgs.Empty);
    }

    protected virtual void DrillDownChanged()
    {
      if (DrillDownChange != null)
        DrillDownChange(this, EventArgs.Empty);
    }

    protected abstract void FullUpdate();

    protected abstract void DataSourceChanged(object sender, EventArgs e);

    protected virtual void MaxDepthChanged()
    {
      if (MaxDepthChange != null)
        MaxDepthChange(this, EventArgs.Empty);
    }

    public void BeginInit()
    {
      updateCount++;
      palette.BeginInit();
    }

    /// <summary>
    /// FullUpdate runs on every EndInit, including the inner call of a nested BeginInit/EndInit
    /// pair, because it does not check updateCount.
    /// </summary>
    public void EndInit()
    {
      updateCount--;
      palette.EndInit();
      FullUpdate();
    }

    protected override void UpdateHoveredNode(NodeBase node, bool hover)
    {
      // Under RootBrunch the flag goes from the node up through every Parent, including the root;
      // under ChildrenBrunsh it goes to the node and all its descendants. Both cases cast the node
      // to HierarchicalNode.
      if (node == null) return;

      switch (HoverType)
      {
        case HoverType.None:
          break;
        case HoverType.Node:
          node.Hover = hover;
          InvalidateNode(node);
          break;
        case HoverType.RootBrunch:
          for (HierarchicalNode hNode = (HierarchicalNode)node; hNode != null; hNode = hNode.Parent)
          {
            hNode.Hover = hover;
            InvalidateNode(hNode);
          }
          break;
        case HoverType.ChildrenBrunsh:
          ((HierarchicalNode)node).ForChildrenBranch(item =>
          {
            item.Hover = hover;
            InvalidateNode(item);
          });
          break;
      }
    }

    public void ClearSelection()
    {
      // Flags are reset and nodes invalidated before the single Clear, so the whole reset raises
      // one collection change instead of one per node.
      foreach (HierarchicalNode hNode in selection)
      {
        hNode.Selected = false;
        InvalidateNode(hNode);
      }

      selection.Clear();
    }

    public void SetNodeSelected(HierarchicalNode node, bool selected)
    {
      // In Single mode the old selection is always cleared first, so a null node or selected=false
      // just empties the selection. In Multiple mode the Selected checks stop a node from being
      // added twice or removed when it is absent, and a null node clears everything.
      switch (SelectionType)
      {
        case SelectionType.None:
          // No change.
          break;
        case SelectionType.Single:
          ClearSelection();
          if (node != null && selected)
          {
            node.Selected = true;
            selection.Add(node);
            InvalidateNode(node);
          }
          break;
        case SelectionType.Multiple:
          if (node == null)
          {
            ClearSelection();
            break;
          }
          if (selected && !node.Selected)
          {
            node.Selected = true;
            selection.Add(node);
            InvalidateNode(node);
          }
          if (!selected && node.Selected)
          {
            node.Selected = false;
            selection.Remove(node);
            InvalidateNode(node);
          }
          break;
      }
    }

    protected int UpdateCount { get { return updateCount; } }

    /// <summary>
    /// Gets or sets whether to enable the chevron cliks.
    /// </summary>
    [DefaultValue(true)]
    [Category("Behavior")]
    public bool EnableDrillDown
    {
      get { return enableDrillDown; }
      set { enableDrillDown = value; }
    }

    /// <summary>
    /// Gets or sets the node link to the diagram root node, which was selected after the chevron click.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public HierarchicalRecord DrillDownRecord
    {
      get { return DrillDownNode?.Record; }
      set
      {
        // The record is searched for in the RootNode subtree. A record that is not found gives
        // null, and DrillDownNode treats null as showing the top level.
        DrillDownNode = RootNode.FindByRecord(value);
      }
    }

    /// <summary>
    /// Gets or sets the node link to the diagram root node, or null (if the root root node was shown).
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public HierarchicalNode DrillDownNode
    {
      get { return drillDownNode; }
      set
      {
        // While drill-down is disabled, every assignment is ignored, including a reset to null. A
        // real change clears the selection before DrillDownChange is raised.
        if (EnableDrillDown && drillDownNode != value)
        {
          ClearSelection();
          drillDownNode = value;
          DrillDownChanged();
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    IHierarchicalNode IDrillDownSupport.DrillDownNode
    {
      get { return DrillDownNode; }
      // Any value that is not a HierarchicalNode is assigned as null.
      set { DrillDownNode = value as HierarchicalNode; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public HierarchicalNode RootNode { get { return rootNode; } }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public HierarchicalRecord RootRecord { get { return rootNode.Record; } }

    /// <summary>
    /// The maximum depth, which should be displayed.
    /// </summary>
    [DefaultValue(0)]
    [Category("Behavior")]
    public int MaxDepth
    {
      get { return maxDepth; }
      set
      {
        // MaxDepthChange is raised only on an actual change. HierarchicalNode.UpdateVisible treats
        // 0 as no depth limit.
        if (maxDepth != value)
        {
          maxDepth = value;
          MaxDepthChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets the palette, which is used to calculate colors of diagram elements.
    /// </summary>
    [Category("Appearance")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Palette Palette
    {
      get { return palette; }
      set
      {
        // The palettes are compared by reference, so assigning the same instance does not repaint.
        if (palette != value)
        {
          palette = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets or sets the mouse hover mode.
    /// </summary>
    [DefaultValue(HoverType.Node)]
    [Category("Behavior")]
    public HoverType HoverType
    {
      get { return hoverType; }
      set
      {
        if (hoverType != value)
        {
          // The hover is cleared under the old mode and reapplied under the new one. For example,
          // switching from RootBrunch to Node removes the hover flags left on the ancestors.
          UpdateHoveredNode(HoveredNode, false);
          hoverType = value;
          UpdateHoveredNode(HoveredNode, true);
        }
      }
    }

    /// <summary>
    /// Gets or sets the left click selection mode.
    /// </summary>
    [DefaultValue(SelectionType.None)]
    [Category("Behavior")]
    public SelectionType SelectionType
    {
      get { return selectionType; }
      set
      {
        if (selectionType != value)
        {
          // The selection is cleared before the mode switches, so nodes chosen under Multiple do
          // not stay selected under Single.
          ClearSelection();
          selectionType = value;
        }
      }
    }

    /// <summary>
    /// Gets a collection of highlighted nodes
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ICollection<HierarchicalNode> SelectedNodes { get { return selection; } }

    /// <summary>
    /// Gets a collection of selected records.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ICollection<HierarchicalRecord> SelectedRecords
    {
      get
      {
        // Returns a snapshot array, so later selection changes do not show up in it.
        HierarchicalRecord[] records = new HierarchicalRecord[selection.Count];
        for (int i = 0; i < selection.Count; i++)
          records[i] = selection[i].Record;
        return records;
      }
    }

    /// <summary>
    /// Gets or sets the selected sequence of text records (from root to child).
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ICollection<string> SelectedRecordTextPath
    {
      get
      {
        // The path length is the last selected record's Level plus one. For example, Level 2 gives
        // three entries, filled from the end by walking parent upward, which places the top-level
        // text at index 0.
        int count = selection.Count == 0 ? 0 : selection[selection.Count - 1].Record.Level + 1;
        string[] result = new string[count];

        if (count > 0)
        {
          HierarchicalRecord p = selection[selection.Count - 1].Record;

          result[count - 1] = p.Text;
          for (int i = count - 2; i >= 0; i--)
          {
            p = p.parent;
            result[i] = p.Text;
          }
        }

        return result;
      }
      set
      {
        HierarchicalNode node = rootNode;

        // An empty path returns without touching the current selection.
        if (value.Count == 0)
        {
          return;
        }

        var arr = value.ToArray();

        for (int i = 0; i < value.Count; i++)
        {
          // The first text is matched among RootNode.Children, and each further text among the
          // previous match's children. Once a step misses, the null carries through to the end,
          // and SetNodeSelected(null, true) then clears the selection in Single and Multiple
          // modes.
          node = node?.Children.FindByText(arr[i]);
        }

        SetNodeSelected(node, true);
      }
    }

    /// <summary>
    /// Data source for the diagram.
    /// </summary>
    [Category("Data")]
    [DefaultValue(null)]
    public HierarchicalDataSourceBase DataSource
    {
      get { return dataSource; }
      set
      {
        if (dataSource != value)
        {
          // The chart unsubscribes from the old source, so its Change events no longer reach this
          // chart.
          if (dataSource != null)
            dataSource.Change -= DataSourceChanged;

          dataSource = value;

          if (dataSource != null)
            dataSource.Change += DataSourceChanged;

          // The hook is called directly once, so the chart rebuilds even when the new source is
          // null or raises no event.
          DataSourceChanged(null, null);
        }
      }
    }
  }
}
