/*
 * Gantt chart options: header placement, time unit, text position and bottom date layout.
 */
namespace FastReport.BG.Gantt
{
    public enum HeaderPosition
    {
        Top,
        Bottom,
        All = 2,
        None = 3,
    }

    public enum Distance
    {
        Year,
        Month,
        Day
    }

    public enum TextPosition
    {
        Left,
        Center
    }

    public enum BottomDateView
    {
        Center,
        Cell
    }
}
