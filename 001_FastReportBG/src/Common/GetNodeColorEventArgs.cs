/*
 * Handler signature for events that pass GetNodeColorEventArgs.
 */
namespace FastReport.BG.Common
{
    public delegate void GetNodeColorEventHandler(object sender, GetNodeColorEventArgs e);
}
