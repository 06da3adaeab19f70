/*
 * A node in a tree that exposes its parent and children along with its record and style.
 */
using FastReport.BG.Data;
using FastReport.BG.Styling;
using System.Collections.Generic;

namespace FastReport.BG.Common
{
    public interface IHierarchicalNode : INode, IRecordOwner, IStyleOwner
    {
        IHierarchicalNode Parent { get; }
        IEnumerable<IHierarchicalNode> Children { get; }
    }
}
