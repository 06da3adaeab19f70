/*
 * Horizontal text alignment: left, center, right or justified.
 */
namespace FastReport.BG.Utils
{
    public enum HorzAlign
    {
        Left,
        Center,
        Right,
        Justify
    }
}
