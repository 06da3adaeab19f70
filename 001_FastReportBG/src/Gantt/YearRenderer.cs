/*
 * Draws a Gantt chart on a month scale. It totals the days of every month from MinDate's month
 * through MaxDate's month and spreads the width left after the activity column across those days
 * to get pixels per day. It then lays out the nodes and draws the bars, the header and the
 * intervals in that order.
 */
namespace FastReport.BG.Gantt
{
  using System.Collections.Generic;
  using System.Drawing;
  using System;


  class YearRenderer : RendererBase
  {
    public YearRenderer(GanttChart owner, List<GanttNode> ganttNodes, SizeF actvivitiesSize)
      : base(owner, ganttNodes, actvivitiesSize)
    {
    }
    public override void Draw(Graphics g)
    {
      base.Draw(g);
      if (ganttNodes.Count == 0) return;
      int countdays = 0;

      var currentDate = MinDate;
      int monthCount;
      int interval;
      float intervalDay;

      YearGanttHeader ganttHeader;

      // The month range is inclusive: January 2023 to March 2024 gives |1-3+12*(-1)|+1 = 15
      // months.
      monthCount = Math.Abs(MinDate.Month - MaxDate.Month + 12 * (MinDate.Year - MaxDate.Year)) + 1;
      interval = (int)(this.Width - actvivitiesSize.Width);

      for (int i = 0; i < monthCount; i++)
      {
        countdays = countdays + DateTime.DaysInMonth(currentDate.Year, currentDate.Month);
        currentDate = currentDate.AddMonths(1);
      }

      // The width is truncated to an int before division, so 730 pixels over 365 days gives 2
      // pixels per day.
      intervalDay = interval / (countdays * 1f);
      ganttHeader = new YearGanttHeader(GetRectangle(), owner, this);

      var ganttNodeLayoutBuilder =
        new GanttNodeLayoutBuilder(
          owner,
          ganttNodes,
          new GanttGeometry(
            owner.Distance,
            owner.TextOnIntervals,
            owner.TextPosition,
            intervalDay,
            actvivitiesSize,
            MinDate,
            ganttHeader.Height,
            Rectangle.Empty,
            owner.MaxLeftPartWidth));

      ganttNodeLayoutBuilder.BuildNodes();

      foreach (var ganttNode in ganttNodes)
        ganttNode.Draw(g);

      // The header is drawn after the bars, and the intervals last, so the intervals paint on top
      // of both.
      ganttHeader.Draw(g, monthCount, intervalDay);

      foreach (var ganttNode in ganttNodes)
        ganttNode.DrawInterval(g);
    }
  }
}
