/*
 * Default crumb style, taking its border, fill and text colors from the system control colors.
 */
using FastReport.BG.Styling;
using System.Drawing;

namespace FastReport.BG.BreadCrumbs
{
    public class BreadCrumbStyle : Style
    {
        protected override Color DefaultBorderColor => SystemColors.ControlDarkDark;

        protected override Color DefaultFillColor => SystemColors.ControlDark;

        protected override Color DefaultTextColor => SystemColors.Control;
    }
}
