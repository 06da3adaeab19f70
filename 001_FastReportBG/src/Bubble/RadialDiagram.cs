/*
 * Two ways of showing a bubble value, and the bubble record-draw handler signature.
 */
namespace FastReport.BG.Bubble
{
    public enum ValueViewType
    {
        Absolute,
        Square
    }

    public delegate void BubbleRecordDrawEventHandler(object sender, BubbleRecordDrawEventArgs e);
}
