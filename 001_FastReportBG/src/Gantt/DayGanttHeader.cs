/*
 * Draws the day-scale header of a Gantt chart in two rows: a month row and a day-number row. The
 * month row appears only when the owner asks for a top date and has a header. Draw runs DrawMonths
 * and then DrawDays. Both start at the renderer's MinDate truncated to midnight and at the
 * header's X, then advance an x position by multiples of the day width. DrawDays also calls
 * DrawGrid at every label position, so vertical grid lines are drawn even when HeaderPosition is
 * None and no labels appear.
 */
using System;
using System.Drawing;
using System.Globalization;
using FastReport.BG.Styling;

namespace FastReport.BG.Gantt
{
    /// <summary>
    /// Two-line header for day distance: month names on top and day numbers below, plus the
    /// vertical grid lines.
    /// </summary>
    class DayGanttHeader : GanttHeaderBase
    {
        /// <summary>
        /// Supplies MinDate, the first day shown; both rows count their dates and x positions from
        /// it.
        /// </summary>
        private DayRenderer renderer;

        public DayGanttHeader(RectangleF Bounds, GanttChart owner, DayRenderer renderer)
            : base(Bounds, owner)
        {
            this.renderer = renderer;
        }

        /// <summary>
        /// Here the count is the number of days on the timeline.
        /// </summary>
        public override void Draw(Graphics g, int dayCount, float oneDayWidth)
        {
            DrawMonths(g, dayCount, oneDayWidth);
            DrawDays(g, dayCount, oneDayWidth);
        }

        private void DrawMonths(Graphics g, int dayCount, float oneDayWidth)
        {
            if (!owner.ShowTopDateInHeader || owner.HeaderPosition == HeaderPosition.None)
                return;

            float startY = GetYTop();
            DateTime currentDate = renderer.MinDate.Date;
            // lastDate is exclusive: the loop keeps drawing months while a month's start lies
            // before MinDate plus dayCount days.
            DateTime lastDate = renderer.MinDate.Date.AddDays(dayCount);
            float currentX = X;

            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                while (currentDate < lastDate)
                {
                    // The first month starts at MinDate's day, the others at their first day.
                    float intervalWidth = GetMonthWidth(oneDayWidth, currentDate);
                    Drawer.DrawText(g, new RectangleF(currentX, startY, intervalWidth, SegmentHeight), owner.Styles.DefaultDraw,
                        currentDate.ToString(GetPattern(), CultureInfo.CurrentCulture), sf);
                    // A vertical line marks the left edge of every month cell, including the
                    // first.
                    g.DrawLine(Pens.Black, currentX, startY, currentX, startY + SegmentHeight);
                    currentX += intervalWidth;
                    // Jumps to the first of the next month whatever day the cell began on, so
                    // starting on the 17th moves to the 1st of the following month; AddMonths also
                    // rolls December into January of the next year.
                    currentDate = new DateTime(currentDate.Year, currentDate.Month, 1).AddMonths(1);
                }
            }

            // A separator one segment below Y spans the whole header width; the early return skips
            // it along with the month row.
            g.DrawLine(Pens.Black, X, Y + SegmentHeight, X + Width, Y + SegmentHeight);
        }

        private void DrawDays(Graphics g, int dayCount, float oneDayWidth)
        {
            float startY = GetYBottom();
            DateTime currentDate = renderer.MinDate.Date;
            float currentX = X;
            // Labels are thinned out so that each one has room for two digits.
            float labelWidth = g.MeasureString("000", owner.Styles.DefaultDraw.Font).Width;
            // Example: labels 18 wide on days 5 wide give Ceiling(3.6) = 4, so every fourth day is
            // labelled and each label cell is 20 wide; days at least as wide as a label give step
            // 1.
            int step = Math.Max(1, (int)Math.Ceiling(labelWidth / oneDayWidth));

            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                for (int i = 0; i < dayCount; i += step)
                {
                    // One label cell covers step days, so x and the date advance by the same
                    // amount and stay in line.
                    float width = oneDayWidth * step;
                    if (owner.HeaderPosition != HeaderPosition.None)
                    {
                        float labelX = currentX;
                        float tickY = startY;
                        float tickHeight = SegmentHeight;
                        // In centre view the label is centred on the tick, and the tick is a
                        // quarter of the segment high.
                        if (owner.BottomDateView == BottomDateView.Center)
                        {
                            // With SegmentHeight 20 and the header on top, the tick runs from
                            // startY + 15 to startY + 20, touching the row's lower edge; with the
                            // header at the bottom it stays at startY and runs to startY + 5.
                            if (owner.HeaderPosition == HeaderPosition.Top)
                                tickY += SegmentHeight * 3 / 4;
                            // Moving left by half a cell centres the label on the tick at currentX
                            // instead of starting it there.
                            labelX -= width / 2;
                            tickHeight = SegmentHeight / 4;
                        }
                        Drawer.DrawText(g, new RectangleF(labelX, startY, width, SegmentHeight), owner.Styles.DefaultDraw,
                            currentDate.Day.ToString(), sf);
                        g.DrawLine(Pens.Black, currentX, tickY, currentX, tickY + tickHeight);
                    }

                    // Grid lines go at every label position whether or not labels are drawn; the
                    // last argument flags the first one.
                    DrawGrid(g, currentX, startY, i == 0);
                    currentX += width;
                    currentDate = currentDate.AddDays(step);
                }
            }

            // Without horizontal grid lines a border is drawn along the day row: on its top edge
            // for a bottom header and on its bottom edge for a top header.
            if (!owner.DrawHorizontalGrid)
            {
                if (owner.HeaderPosition == HeaderPosition.Bottom)
                    g.DrawLine(Pens.Black, 0, startY, Width, startY);
                else if (owner.HeaderPosition == HeaderPosition.Top)
                    g.DrawLine(Pens.Black, 0, startY + SegmentHeight, Width, startY + SegmentHeight);
            }
        }
    }
}
