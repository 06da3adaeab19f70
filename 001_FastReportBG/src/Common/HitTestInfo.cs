namespace FastReport.BG.Common
{
  using System;

  /// <summary>
  /// Contains information about the element (if any) located at the specified screen point.
  /// </summary>
  public sealed class HitTestInfo
  {
    private HitTestType type;
    private NodeBase node;

    public HitTestInfo(HitTestType type, NodeBase node = null)
    {
      this.type = type;
      this.node = node;
    }

    public override Int32 GetHashCode()
    {
      // Consistent with Equals: equal type and same node reference give equal hashes; a missing
      // node contributes 0.
      return 23 + Type.GetHashCode() + (Node != null ? Node.GetHashCode() : 0) * 23;
    }

    public override Boolean Equals(Object obj)
    {
      if (!(obj is HitTestInfo)) return false;

      HitTestInfo hitInfo = (HitTestInfo)obj;
      // Nodes are compared by reference, so two infos match only for the very same node instance.
      return hitInfo.Type == Type && hitInfo.Node == Node;
    }


    /// <summary>
    /// Gets the location of the significant element (pie, node) associated with the point.
    /// </summary>
    public HitTestType Type { get { return type; } }

    /// <summary>
    /// Gets a significant element (pie, node) that is associated with the point.
    /// </summary>
    public NodeBase Node { get { return node; } }
  }
}
