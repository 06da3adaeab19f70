/*
 * How text placed along an arc is oriented: radial or tangential.
 */
namespace FastReport.BG.Styling
{
    public enum TextArcDirection
    {
        Radial,
        Tangential,
    }
}
