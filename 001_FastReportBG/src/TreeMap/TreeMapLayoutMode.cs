/*
 * Treemap layout modes: UseMinAspect or BestAspectRatio.
 */
namespace FastReport.BG.TreeMap
{
    public enum TreeMapLayoutMode
    {
        UseMinAspect,
        BestAspectRatio
    }
}
