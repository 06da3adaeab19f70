/*
 * Handler signature for the Gantt record draw event.
 */
namespace FastReport.BG.Gantt
{
    public delegate void GanttRecordDrawEventHandler(object sender, GanttRecordDrawEventArgs e);
}
