using System;
using System.Collections.Generic;

namespace FastReport.Olap.Types
{
  /// <summary>
  /// Arguments of an event about one node.
  /// </summary>
  public class NodeEventArgs : EventArgs
  {
    /// <summary>The node.</summary>
    public object Node { get; private set; }

    /// <summary>Creates the arguments.</summary>
    public NodeEventArgs(object node)
    {
      Node = node;
    }
  }

  /// <summary>
  /// Handler of an event about one node.
  /// </summary>
  public delegate void NodeEventHandler(object sender, NodeEventArgs e);

  /// <summary>
  /// Arguments of the event raised after a popup closed.
  /// </summary>
  public class AfterCloseUpEventArgs : EventArgs
  {
    /// <summary>True when the popup was cancelled.</summary>
    public bool Cancel { get; set; }
  }

  /// <summary>
  /// Handler of the event raised after a popup closed.
  /// </summary>
  public delegate void AfterCloseUpEventHandler(object sender, AfterCloseUpEventArgs e);

  /// <summary>
  /// Arguments of the event that asks for the kind of a node.
  /// </summary>
  public class NodeKindEventArgs : EventArgs
  {
    /// <summary>The node.</summary>
    public object Node { get; set; }
    /// <summary>The kind; the handler may change it.</summary>
    public NodeKind NodeKind { get; set; }
  }

  /// <summary>
  /// Handler of the event that asks for the kind of a node.
  /// </summary>
  public delegate void NodeKindEventHandler(object sender, NodeKindEventArgs e);

  /// <summary>
  /// Called for each node of a traversal; returns true to stop.
  /// </summary>
  public delegate bool ProviderTraverseHandler(object node);

  /// <summary>
  /// A node of a <see cref="NodeTree"/>.
  /// </summary>
  public class Node
  {
    /// <summary>The data of the node.</summary>
    public object Data { get; set; }
    /// <summary>The kind tag of the node.</summary>
    public int Tag { get; set; }
    /// <summary>The parent node, or null.</summary>
    public Node Parent { get; internal set; }
    /// <summary>The first child, or null.</summary>
    public Node FirstChild { get; internal set; }
    /// <summary>The last child, or null.</summary>
    public Node LastChild { get; internal set; }
    /// <summary>The next sibling, or null.</summary>
    public Node NextSibling { get; internal set; }
    /// <summary>The previous sibling, or null.</summary>
    public Node PrevSibling { get; internal set; }
    /// <summary>True when the children are shown.</summary>
    public bool Expanded { get; set; }

    /// <summary>Depth of the node; 0 for a top node.</summary>
    public int Level
    {
      get
      {
        int result = 0;
        for (Node p = Parent; p != null; p = p.Parent)
          result++;
        return result;
      }
    }
  }

  /// <summary>
  /// A tree of <see cref="Node"/>.
  /// </summary>
  public class NodeTree
  {
    /// <summary>The first top node.</summary>
    public Node FirstNode { get; private set; }
    private Node lastNode;

    /// <summary>
    /// Adds a node as the last child of parent (or as the last top node when parent is null).
    /// </summary>
    public Node Add(Node parent, object data, int tag)
    {
      Node node = new Node() { Data = data, Tag = tag, Parent = parent };
      Node last = parent == null ? lastNode : parent.LastChild;
      if (last == null)
      {
        if (parent == null)
          FirstNode = node;
        else
          parent.FirstChild = node;
      }
      else
      {
        last.NextSibling = node;
        node.PrevSibling = last;
      }
      if (parent == null)
        lastNode = node;
      else
        parent.LastChild = node;
      return node;
    }

    /// <summary>
    /// Returns the first node, in pre-order, whose data equals the given value.
    /// </summary>
    public Node FindByData(object data)
    {
      return Find(FirstNode, data);
    }

    private Node Find(Node node, object data)
    {
      for (; node != null; node = node.NextSibling)
      {
        if (Equals(node.Data, data))
          return node;
        Node result = Find(node.FirstChild, data);
        if (result != null)
          return result;
      }
      return null;
    }
  }

  /// <summary>
  /// Base of the providers that show data as a list or a tree of check nodes in popups and in the web grid.
  /// </summary>
  public class CustomNodeProvider
  {
    /// <summary>Raised after the popup closed.</summary>
    public event AfterCloseUpEventHandler AfterCloseUp;
    /// <summary>Raised when the data changed and the view must be rebuilt.</summary>
    public event EventHandler DataChanged;
    /// <summary>Raised by <see cref="PerformDefaultNodeAction"/>.</summary>
    public event NodeEventHandler DefaultActionHandler;
    /// <summary>Raised when a node was expanded or collapsed.</summary>
    public event NodeEventHandler ExpandChanged;
    /// <summary>Raised by <see cref="PerformNodeDblClick"/>.</summary>
    public event NodeEventHandler NodeDblClick;
    /// <summary>Raised when the state of a node changed.</summary>
    public event NodeEventHandler StateChanged;

    /// <summary>True when nodes can be dragged.</summary>
    public virtual bool AllowDrag { get { return false; } }

    /// <summary>Called before the popup opens.</summary>
    public virtual void DoBeforePopup() { }

    /// <summary>Called after the popup closed.</summary>
    public virtual void DoAfterCloseUp(bool Cancel)
    {
      if (AfterCloseUp != null)
        AfterCloseUp(this, new AfterCloseUpEventArgs() { Cancel = Cancel });
    }

    /// <summary>Raises <see cref="DataChanged"/>.</summary>
    public void DoDataChanged()
    {
      if (DataChanged != null)
        DataChanged(this, EventArgs.Empty);
    }

    /// <summary>Raises <see cref="StateChanged"/>.</summary>
    public void DoStateChanged(object node)
    {
      if (StateChanged != null)
        StateChanged(this, new NodeEventArgs(node));
    }

    /// <summary>Raises <see cref="ExpandChanged"/>.</summary>
    protected void DoExpandChanged(object node)
    {
      if (ExpandChanged != null)
        ExpandChanged(this, new NodeEventArgs(node));
    }

    /// <summary>Raises <see cref="NodeDblClick"/>.</summary>
    public void PerformNodeDblClick(object node)
    {
      if (NodeDblClick != null)
        NodeDblClick(this, new NodeEventArgs(node));
    }

    /// <summary>Raises <see cref="DefaultActionHandler"/>.</summary>
    public void PerformDefaultNodeAction(object node)
    {
      if (DefaultActionHandler != null)
        DefaultActionHandler(this, new NodeEventArgs(node));
    }

    /// <summary>Returns the item that is dragged for the node.</summary>
    public virtual object GetDragItem(object Node) { return Node; }
    /// <summary>Returns the first child of the node.</summary>
    public virtual object GetFirstChild(object Node) { return null; }
    /// <summary>Returns the first top node.</summary>
    public virtual object GetFirstNode() { return null; }
    /// <summary>Returns the next sibling of the node.</summary>
    public virtual object GetNextSibling(object Node) { return null; }
    /// <summary>Returns the previous sibling of the node.</summary>
    public virtual object GetPrevSibling(object Node) { return null; }
    /// <summary>Returns the parent of the node.</summary>
    public virtual object GetParent(object Node) { return null; }
    /// <summary>Returns true when the children of the node are shown.</summary>
    public virtual bool GetNodeExpanded(object Node) { return false; }
    /// <summary>Sets whether the children of the node are shown.</summary>
    public virtual void SetNodeExpanded(object Node, bool Value) { }
    /// <summary>Returns the kind of the node.</summary>
    public virtual NodeKind GetNodeKind(object Node) { return NodeKind.None; }
    /// <summary>Returns the depth of the node.</summary>
    public virtual int GetNodeLevel(object Node)
    {
      int result = 0;
      for (object p = GetParent(Node); p != null; p = GetParent(p))
        result++;
      return result;
    }
    /// <summary>Returns the check state of the node.</summary>
    public virtual CheckState GetNodeState(object Node) { return CheckState.Unchecked; }
    /// <summary>Sets the check state of the node.</summary>
    public virtual void SetNodeState(object Node, CheckState State) { }
    /// <summary>Checks the node alone (radio behaviour).</summary>
    public virtual void SetSingleCheck(object Node) { }
    /// <summary>Returns the text of the node.</summary>
    public virtual string GetNodeText(object Node) { return ""; }
    /// <summary>Returns true when the nodes form a tree rather than a list.</summary>
    public virtual bool IsTreeLike() { return false; }

    /// <summary>Returns the node shown at the given row, or null.</summary>
    public virtual object GetVisibleByIndex(int Index)
    {
      int i = 0;
      return FirstMatch(true, n => i++ == Index);
    }

    /// <summary>Returns the row of the node, or -1 when it is not shown.</summary>
    public virtual int GetVisibleIndex(object Node)
    {
      int i = -1;
      return FirstMatch(true, n => { i++; return n == Node; }) == null ? -1 : i;
    }

    /// <summary>Returns the number of shown nodes.</summary>
    public virtual int GetVisibleNodeCount()
    {
      int result = 0;
      TraverseVisible(GetFirstNode(), n => { result++; return false; });
      return result;
    }

    /// <summary>Returns the node at the given pre-order position over all nodes, expanded or not.</summary>
    public object GetNodeByIndex(int index)
    {
      int i = 0;
      return FirstMatch(false, n => i++ == index);
    }

    /// <summary>Returns the first node, in pre-order (shown nodes only when asked), that matches, or null.</summary>
    private object FirstMatch(bool visibleOnly, Predicate<object> match)
    {
      object result = null;
      DoTraverse(GetFirstNode(), n =>
      {
        if (!match(n))
          return false;
        result = n;
        return true;
      }, visibleOnly);
      return result;
    }

    /// <summary>Calls the handler for the node, its descendants and its next siblings, in pre-order, until it returns true.</summary>
    public void Traverse(object startNode, ProviderTraverseHandler handler)
    {
      DoTraverse(startNode, handler, false);
    }

    /// <summary>Like <see cref="Traverse"/>, but enters only expanded nodes.</summary>
    public void TraverseVisible(object startNode, ProviderTraverseHandler handler)
    {
      DoTraverse(startNode, handler, true);
    }

    private bool DoTraverse(object node, ProviderTraverseHandler handler, bool visibleOnly)
    {
      for (; node != null; node = GetNextSibling(node))
      {
        if (handler(node))
          return true;
        if (!visibleOnly || GetNodeExpanded(node))
          if (DoTraverse(GetFirstChild(node), handler, visibleOnly))
            return true;
      }
      return false;
    }

    /// <summary>Every node in pre-order, gathered before the caller changes them.</summary>
    private List<object> AllNodes()
    {
      List<object> nodes = new List<object>();
      Traverse(GetFirstNode(), n => { nodes.Add(n); return false; });
      return nodes;
    }

    /// <summary>Sets the state of every check node.</summary>
    public void SetAllNodeState(CheckState state)
    {
      foreach (object n in AllNodes())
        if ((GetNodeKind(n) & NodeKind.Check) != 0)
          SetNodeState(n, state);
    }

    /// <summary>Inverts the state of every check node that has no children.</summary>
    public void InverseNodeState()
    {
      foreach (object n in AllNodes())
        if ((GetNodeKind(n) & NodeKind.Check) != 0 && GetFirstChild(n) == null)
          SetNodeState(n, GetNodeState(n) == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
    }

    /// <summary>Returns the first node whose text starts with the given text (case ignored), or null.</summary>
    public object SearchNode(string text)
    {
      return FirstMatch(false, n => GetNodeText(n).StartsWith(text, StringComparison.CurrentCultureIgnoreCase));
    }
  }

  /// <summary>
  /// A provider whose nodes are the <see cref="Node"/> objects of a <see cref="NodeTree"/>.
  /// </summary>
  public class CustomTreeProvider : CustomNodeProvider
  {
    private NodeTree tree = new NodeTree();

    /// <summary>The tree of nodes.</summary>
    public NodeTree Tree
    {
      get { return tree; }
      set { tree = value ?? new NodeTree(); }
    }

    /// <summary>Rebuilds the tree from its source; the base only reports the change.</summary>
    public virtual void UpdateTree()
    {
      DoDataChanged();
    }

    /// <summary>Expands or collapses every node.</summary>
    public void SetAllNodeExpanded(bool expanded)
    {
      Traverse(GetFirstNode(), n => { ((Node)n).Expanded = expanded; return false; });
      DoDataChanged();
    }

    /// <inheritdoc/>
    public override object GetFirstNode() { return tree.FirstNode; }
    /// <inheritdoc/>
    public override object GetFirstChild(object node) { return ((Node)node).FirstChild; }
    /// <inheritdoc/>
    public override object GetNextSibling(object node) { return ((Node)node).NextSibling; }
    /// <inheritdoc/>
    public override object GetPrevSibling(object node) { return ((Node)node).PrevSibling; }
    /// <inheritdoc/>
    public override object GetParent(object node) { return ((Node)node).Parent; }
    /// <inheritdoc/>
    public override int GetNodeLevel(object node) { return ((Node)node).Level; }
    /// <inheritdoc/>
    public override bool GetNodeExpanded(object node) { return ((Node)node).Expanded; }
    /// <inheritdoc/>
    public override void SetNodeExpanded(object node, bool value)
    {
      if (((Node)node).Expanded != value)
      {
        ((Node)node).Expanded = value;
        DoExpandChanged(node);
      }
    }
    /// <inheritdoc/>
    public override NodeKind GetNodeKind(object node) { return NodeKind.Check; }
  }
}
