using System.Drawing;
using FastReport.BG.Styling;

namespace FastReport.BG.Utils
{
    /// <summary>
    /// Colour helpers for nested chart elements.
    /// </summary>
    public static class ColorUtils
    {
        /// <summary>
        /// Gets the fill colour of a child element: the parent colour made lighter by 0.1.
        /// </summary>
        public static Color GetFillColor(Color parent)
        {
            return HLSColor.GetHighlightColor(parent, 0.1);
        }
    }
}
