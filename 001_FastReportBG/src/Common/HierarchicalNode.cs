namespace FastReport.BG.Common
{
  using FastReport.BG.Data;
  using System;
  using System.Collections.Generic;
  using System.Drawing;

  /// <summary>
  /// The node of a hierarchical structure of elements.
  /// </summary>
  public abstract class HierarchicalNode : NodeBase, IHierarchicalNode
  {
    protected HierarchicalNode parent;
    protected HierarchicalNodes children;
    protected bool visible = true;

    public HierarchicalNode(HierarchicalNode parent, HierarchicalRecord record) : base(record)
    {
      this.parent = parent;
    }

    /// <summary>
    /// Gets the node located at the specified point.
    /// </summary>
    /// <param name="location">The point to test.</param>
    /// <returns>The node at the point, or null.</returns>
    public abstract HierarchicalNode GetNodeAt(Point location);

    public int GetDepth()
    {
      // Depth follows only the first child at each level, see HierarchicalNodes.GetDepth, so
      // unequal branches can be undercounted.
      if (Children != null)
        return Children.GetDepth() + 1;
      return 1;
    }

    internal void SetRecord(HierarchicalRecord record)
    {
      this.record = record;
    }

    internal virtual void UpdateVisible(Int32 level, Int32 maxDepth)
    {
      // MaxDepth 0 means unlimited; otherwise nodes deeper than maxDepth are hidden, e.g. maxDepth
      // 2 shows levels up to 2.
      Visible = maxDepth == 0 || !(level > maxDepth);

      if (Children != null)
        Children.UpdateVisible(level + 1, maxDepth);
    }

    /// <summary>
    /// Gets or sets a value determining whether the node currently displayed.
    /// </summary>
    /// <remarks>If the maximum number of displayed hierarchy levels (MaxDepth) node is over, the Visible property will be false.</remarks>
    public virtual Boolean Visible
    {
      get { return visible; }
      set { visible = value; }
    }

    /// <summary>
    /// Finds a node, which references a specified record.
    /// </summary>
    /// <param name="record">Record, which should find a node.</param>
    /// <returns>Node, find the desired record.</returns>
    public virtual HierarchicalNode FindByRecord(HierarchicalRecord record)
    {
      // Records are compared by reference; the search is depth-first and returns the first match.
      if (record == Record) return this;

      if (Children != null)
        return Children.FindByRecord(record);

      return null;
    }

    /// <summary>
    /// Calls the specified Action-delegate for this node and all child nodes.
    /// </summary>
    /// <param name="action">Delegate Action, which is called for each node and its children.</param>
    public virtual void ForChildrenBranch(Action<HierarchicalNode> action)
    {
      action(this);
      if (Children != null)
        Children.ForChildrenBranch(action);
    }

    /// <summary>
    /// Gets a record associated with the node.
    /// </summary>
    public virtual new HierarchicalRecord Record { get { return (HierarchicalRecord)record; } }

    /// <summary>
    /// Gets the nodes, which are children.
    /// </summary>
    public virtual HierarchicalNodes Children { get { return children; } }

    /// <summary>
    /// Gets a parent node, or null if it is the root node.
    /// </summary>
    public virtual HierarchicalNode Parent { get { return parent; } }

    IHierarchicalNode IHierarchicalNode.Parent { get { return Parent; } }

    IEnumerable<IHierarchicalNode> IHierarchicalNode.Children { get { return Children; } }
  }

}
