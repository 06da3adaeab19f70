/*
 * Selection modes: none, a single item, or multiple items.
 */
namespace FastReport.BG.Common
{
    public enum SelectionType
    {
        None,
        Single,
        Multiple
    }
}
