/*
 * Collection of tree map nodes that returns typed items and hit-tests them: the first node whose
 * bounds contain the point handles the lookup, and null means none did.
 */
using System;
using System.Drawing;
using FastReport.BG.Common;

namespace FastReport.BG.TreeMap
{
  public class TreeMapNodes : HierarchicalNodes
  {
    public HierarchicalNode GetNodeAt(Point pt)
    {
      foreach (HierarchicalNode node in this)
      {
        if (node.Bounds.Contains(pt))
          return node.GetNodeAt(pt);
      }

      return null;
    }
    
    public new TreeMapNode this[int Index] => (TreeMapNode)base[Index];
  }
}
