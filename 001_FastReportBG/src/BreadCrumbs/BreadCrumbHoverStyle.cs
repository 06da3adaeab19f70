/*
 * Hover crumb style: hatch fill, with black at alpha 128 as the second color.
 */
using FastReport.BG.Styling;
using System.Drawing;

namespace FastReport.BG.BreadCrumbs
{
    public class BreadCrumbHoverStyle : BreadCrumbStyle
    {
        protected override Color DefaultColor2 => Color.FromArgb(128, Color.Black);

        protected override FillStyle DefaultFillStyle => FillStyle.Hatch;
    }
}
