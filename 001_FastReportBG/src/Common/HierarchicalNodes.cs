namespace FastReport.BG.Common
{
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Represents a collection of the HierarchicalNode class objects.
  /// </summary>
  public class HierarchicalNodes : List<HierarchicalNode>
  {
    /// <summary>
    /// Ordering nodes in the descending.
    /// </summary>
    public void Sort()
    {
      Sort((r1, r2) =>
      {
        // Reversed comparison gives descending order by Value; List.Sort is not stable, so equal
        // values may reorder.
        return r1.Record.Value < r2.Record.Value ? 1 : r1.Record.Value > r2.Record.Value ? -1 : 0;
      });
    }

    /// <summary>
    /// Gets the sum of node values.
    /// </summary>
    public double Sum()
    {
      return this.Sum(r => r.Record.Value);
    }

    /// <summary>
    /// Gets the maximum value of the nodes.
    /// </summary>
    public double Max()
    {
      // Throws on an empty collection, as Enumerable.Max does for value types.
      return this.Max(r => r.Record.Value);
    }

    /// <summary>
    /// Gets the node depth (number of levels of nesting).
    /// </summary>
    public int GetDepth()
    {
      // Uses only the first node's depth; an empty collection counts as depth 0.
      if (Count > 0)
        return this[0].GetDepth();
      return 0;
    }

    /// <summary>
    /// Calls the specified Action-delegate for each node in object and all child nodes.
    /// </summary>
    /// <param name="action">Delegate Action, which is called for each node in the the object and it's children.</param>
    public void ForChildrenBranch(System.Action<HierarchicalNode> action)
    {
      foreach (HierarchicalNode node in this)
        node.ForChildrenBranch(action);
    }

    /// <summary>
    /// Finds the node, which references the specified record.
    /// </summary>
    /// <param name="record">Record, which should find a node.</param>
    /// <returns>Node, find the desired record.</returns>
    public HierarchicalNode FindByRecord(Data.HierarchicalRecord record)
    {
      foreach (HierarchicalNode child in this)
      {
        HierarchicalNode result = child.FindByRecord(record);
        if (result != null)
          return result;
      }

      return null;
    }

    /// <summary>
    /// Finds the node, which references a record found by the specified text.
    /// </summary>
    /// <param name="text">The name of the record, which is found the node.</param>
    /// <returns>Node, find the desired record.</returns>
    public HierarchicalNode FindByText(string text)
    {
      foreach (HierarchicalNode child in this)
      {
        // Returns the first child with matching text, so duplicate texts among siblings are
        // unreachable beyond the first.
        if (child.Record.Text == text)
        {
          return child;
        }
      }

      return null;
    }

    /// <summary>
    /// Updates the visibility of records, starting with the specified level nesting.
    /// </summary>
    /// <param name="level">Level nesting, starting with which to count.</param>
    /// <param name="maxDepth">The maximum depth, which should be displayed.</param>
    internal void UpdateVisible(int level, int maxDepth)
    {
      foreach (HierarchicalNode node in this)
        node.UpdateVisible(level, maxDepth);
    }
  }
}
