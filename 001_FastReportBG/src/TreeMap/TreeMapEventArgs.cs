/*
 * Handler signatures for treemap record drawing and layout builder requests.
 */
using FastReport.BG.Data;

namespace FastReport.BG.TreeMap
{
    public delegate void TreeMapRecordDrawEventHandler(object sender, TreeMapRecordDrawEventArgs e);
    public delegate void TreeMapGetLayoutBuilderEventHandler(object sender, TreeMapGetLayoutBuilderEventArgs e);
}
