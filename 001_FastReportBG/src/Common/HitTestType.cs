/*
 * Result kind of a hit test: nothing, or a node.
 */
namespace FastReport.BG.Common
{
    public enum HitTestType
    {
        None,
        Node
    }
}
