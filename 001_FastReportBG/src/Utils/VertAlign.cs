/*
 * Vertical text alignment: top, center or bottom.
 */
namespace FastReport.BG.Utils
{
    public enum VertAlign
    {
        Top,
        Center,
        Bottom
    }
}
