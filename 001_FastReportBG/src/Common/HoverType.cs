/*
 * What the pointer is over: nothing, a node, RootBrunch or ChildrenBrunsh.
 */
namespace FastReport.BG.Common
{
    public enum HoverType
    {
        None,
        Node,
        RootBrunch,
        ChildrenBrunsh
    }
}
