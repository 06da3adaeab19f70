/*
 * Handler signatures for sunburst record drawing and layout builder requests.
 */
using FastReport.BG.Data;

namespace FastReport.BG.Sunburst
{
    public delegate void SunburstRecordDrawEventHandler(object sender, SunburstRecordDrawEventArgs e);
    public delegate void SunburstGetLayoutBuilderEventHandler(object sender, SunburstGetLayoutBuilderEventArgs e);
}
