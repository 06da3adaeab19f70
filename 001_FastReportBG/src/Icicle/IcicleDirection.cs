/*
 * The four directions available for laying out an icicle chart.
 */
namespace FastReport.BG.Icicle
{
    public enum IcicleDirection
    {
        Down,
        Up,
        Right,
        Left,
    }
}
