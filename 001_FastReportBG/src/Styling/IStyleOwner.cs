/*
 * Implemented by anything that exposes a Style for drawing.
 */
namespace FastReport.BG.Styling
{
    public interface IStyleOwner
    {
        Style Style { get; }
    }
}
