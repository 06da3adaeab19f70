/*
 * Renders the month-scale chart. After base.Draw finds the date range, it spreads the plot width
 * over the days of every month the range touches and lays out the rows. It then draws row
 * backgrounds, the header over them, and the task bars last so they stay on top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace FastReport.BG.Gantt
{
    class MonthRenderer : RendererBase
    {
        public MonthRenderer(GanttChart owner, List<GanttNode> ganttNodes, SizeF actvivitiesSize):base(owner, ganttNodes, actvivitiesSize)
        {
            
        }

        public override void Draw(Graphics g)
        {
            base.Draw(g);
            if (ganttNodes.Count == 0)
                return;

            int daysCount = 0;
            DateTime currentDate = MinDate;

            // Inclusive month count: November of one year to February of the next gives |11 - 2 +
            // 12 * -1| + 1 = 4.
            int monthCountInGantt = (Math.Abs(MinDate.Month - MaxDate.Month + 12 * (MinDate.Year - MaxDate.Year))) + 1;

            int widthInPixels = (int)(Width - actvivitiesSize.Width);
            for (int i = 0; i < monthCountInGantt; i++)
            {
                daysCount += DateTime.DaysInMonth(currentDate.Year, currentDate.Month);
                currentDate = currentDate.AddMonths(1);
            }

            // Whole months are counted, so the axis starts on day 1 of MinDate's month; 800 pixels
            // over 120 days gives about 6.67 pixels per day.
            float oneDayWidth = (widthInPixels / (daysCount * 1f));

            MonthGanttHeader header = new MonthGanttHeader(GetRectangle(), owner, this);

            // The header is built first because its Height sets the rows' top offset.
            GanttNodeLayoutBuilder nodeLayoutBuilder =  new GanttNodeLayoutBuilder(owner, ganttNodes, new GanttGeometry(owner.Distance, owner.TextOnIntervals, owner.TextPosition, oneDayWidth, actvivitiesSize, MinDate, header.Height, Rectangle.Empty, owner.MaxLeftPartWidth));
            nodeLayoutBuilder.BuildNodes();
            
            foreach (GanttNode ganttNode in ganttNodes)
                ganttNode.Draw(g);

            header.Draw(g, monthCountInGantt, oneDayWidth);

            foreach (GanttNode ganttNode in ganttNodes)
                ganttNode.DrawInterval(g);
        }
    }
}
