/*
 * Handler signatures for the tooltip draw and tooltip show events.
 */
using System.Windows.Forms;

namespace FastReport.BG.Common
{
    public delegate void ToolTipDrawEventHandler(object sender, ToolTipDrawEventArgs e);
    public delegate void ToolTipShowEventHandler(object sender, ToolTipShowEventArgs e);
}
