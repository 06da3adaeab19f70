using System.Collections.Generic;
using System.Drawing;

namespace FastReport.BG.Gantt
{
    /// <summary>
    /// Renderer for day distance: the timeline covers the days from MinDate's day to MaxDate's day.
    /// </summary>
    class DayRenderer : RendererBase
    {
        public DayRenderer(GanttChart owner, List<GanttNode> ganttNodes, SizeF actvivitiesSize) : base(owner, ganttNodes, actvivitiesSize)
        {
        }

        public override void Draw(Graphics g)
        {
            base.Draw(g);
            if (ganttNodes.Count == 0)
                return;

            // Both ends count, so a single day gives one cell.
            int dayCount = (MaxDate.Date - MinDate.Date).Days + 1;
            float oneDayWidth = (Width - actvivitiesSize.Width) / (dayCount * 1f);

            DayGanttHeader header = new DayGanttHeader(GetRectangle(), owner, this);

            GanttNodeLayoutBuilder nodeLayoutBuilder = new GanttNodeLayoutBuilder(owner, ganttNodes, new GanttGeometry(owner.Distance, owner.TextOnIntervals, owner.TextPosition, oneDayWidth, actvivitiesSize, MinDate, header.Height, Rectangle.Empty, owner.MaxLeftPartWidth));
            nodeLayoutBuilder.BuildNodes();

            foreach (GanttNode ganttNode in ganttNodes)
                ganttNode.Draw(g);

            header.Draw(g, dayCount, oneDayWidth);

            foreach (GanttNode ganttNode in ganttNodes)
                ganttNode.DrawInterval(g);
        }
    }
}
