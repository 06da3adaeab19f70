/*
 * Holds one node's children and hit-tests them in collection order. It returns the first node or
 * descendant whose path contains the point, or null if there is none or the collection is empty.
 */
using FastReport.BG.Common;
using System;
using System.Drawing;

namespace FastReport.BG.Sunburst
{
    public class SunburstNodes : HierarchicalNodes
    {
        public HierarchicalNode GetNodeAt(Point pt)
        {
            HierarchicalNode result = null;
            foreach (SunburstNode node in this)
            {
                result = node.GetNodeAt(pt);
                if (result != null)
                {
                    break;
                }
            }
            return result;
        }

        public new SunburstNode this[int Index] { get { return (SunburstNode)base[Index]; } }
    }
}
