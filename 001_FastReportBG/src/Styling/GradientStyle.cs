/*
 * Gradient fill variants: horizontal, vertical, diagonal and corner directions, their centered
 * forms, and a center fill.
 */
namespace FastReport.BG.Styling
{
    public enum GradientStyle
    {
        Horizontal,
        Vertical,
        HorizontalCenter,
        VerticalCenter,
        Diagonal1,
        Diagonal2,
        Diagonal1Center,
        Diagonal2Center,
        Corner1,
        Corner2,
        Corner3,
        Corner4,
        Center,
    }
}
