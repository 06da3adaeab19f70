/*
 * Handler signatures for icicle record drawing and layout builder requests.
 */
using FastReport.BG.Data;

namespace FastReport.BG.Icicle
{
    public delegate void IcicleRecordDrawEventHandler(object sender, IcicleRecordDrawEventArgs e);
    public delegate void IcicleGetLayoutBuilderEventHandler(object sender, IcicleGetLayoutBuilderEventArgs e);
}
