/*
 * Lets a control read, set and watch a chart's current drill-down node.
 */
using System;

namespace FastReport.BG.Common
{
    public interface IDrillDownSupport
    {
        IHierarchicalNode DrillDownNode { get; set; }
        event EventHandler DrillDownChange;
    }
}
