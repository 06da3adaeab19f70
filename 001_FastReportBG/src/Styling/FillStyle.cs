/*
 * How a shape is filled: solid color, gradient or hatch pattern.
 */
namespace FastReport.BG.Styling
{
    public enum FillStyle
    {
        Solid,
        Gradient,
        Hatch
    }
}
