/*
 * Draws the month-scale header: a top row naming each month and a bottom row of day labels, with
 * the vertical grid drawn at each day segment. Both rows walk months from the renderer's MinDate.
 * Draw needs the month count and per-day width that MonthRenderer computes. The owner's
 * HeaderPosition, ShowTopDateInHeader and BottomDateView decide which labels and separators
 * appear.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Globalization;
using FastReport.BG.Styling;

namespace FastReport.BG.Gantt
{
    class MonthGanttHeader : GanttHeaderBase
    {
        private MonthRenderer renderer;

        public MonthGanttHeader(RectangleF Bounds, GanttChart owner, MonthRenderer renderer)
            : base(Bounds, owner)
        {
            this.renderer = renderer;
        }


        public override void Draw(Graphics g, int monthCount, float oneDayWidth)
        {
            DrawMonths(g, monthCount, oneDayWidth);
            DrawDaysAndVericalGrid(g, oneDayWidth, monthCount);
        }

        private void DrawMonths(Graphics g, int monthCount, float oneDayWidth)
        {
            // No month row when the top date is hidden or there is no header; the day row and grid
            // are still drawn.
            if (!owner.ShowTopDateInHeader)
                return;
            if (owner.HeaderPosition == HeaderPosition.None)
                return;

            float startY = GetYTop();

            DateTime currentDate = renderer.MinDate;

            float currentX = X;

            for (int i = 0; i < monthCount; i++)
            {
                float intervalWidth = GetMonthWidth(oneDayWidth, currentDate);

                SizeF textSize = g.MeasureString(currentDate.ToString(GetPattern(), CultureInfo.CurrentCulture), owner.Font);

                using (StringFormat verticalStringFormat = new StringFormat())
                {
                    verticalStringFormat.Alignment = StringAlignment.Center;
                    verticalStringFormat.LineAlignment = StringAlignment.Center;

                    FastReport.BG.Styling.Drawer.DrawText(g, 
                        new RectangleF(currentX, startY, intervalWidth, SegmentHeight), 
                        owner.Styles.DefaultDraw, 
                        currentDate.ToString(GetPattern(), CultureInfo.CurrentCulture), 
                        verticalStringFormat);
                }
                // Separator at the left edge of each month cell in the top row.
                g.DrawLine(Pens.Black, currentX, startY, currentX, startY + SegmentHeight);
                currentX += intervalWidth;
                currentDate = currentDate.AddMonths(1);
            }

            // Closes the month row with a horizontal line one segment below Y.
            g.DrawLine(Pens.Black, X, Y + SegmentHeight, Width, Y + SegmentHeight);
        }

        private void DrawDaysAndVericalGrid(Graphics g, float oneDayWidth, int monthCount)
        {
            float startY = GetYBottom();

            DateTime currentDate = renderer.MinDate;

            float currentX = X;

            for (int i = 0; i < monthCount; i++)
            {
                // Each month is cut into SegmentationInHeader segments, but never more than its
                // day count, and each segment is oneDayWidth times days/divider wide. A 31-day
                // month with SegmentationInHeader 4 gives step 7.75 and labels 1, 8, 16 and 24,
                // from truncating 1, 8.75, 16.5 and 24.25.
                int intervalCount = DateTime.DaysInMonth(currentDate.Year, currentDate.Month);
                int divider = owner.SegmentationInHeader;

                if (divider > intervalCount)
                    divider = intervalCount;
                
                float step = intervalCount / (divider * 1f);
                float currentDay = 1;

                float intervalWidth = (oneDayWidth * DateTime.DaysInMonth(currentDate.Year, currentDate.Month) * 1f) / (divider * 1f);

                for (int j = 0; j < divider; j++)
                {
                    // The first segment of each month is flagged for DrawGrid.
                    bool isFirstSeparator = j == 0 ? true : false;

                    // With no header the day labels and ticks are skipped, but DrawGrid below
                    // still runs for every segment.
                    if (owner.HeaderPosition != HeaderPosition.None)
                    {

                        float height = SegmentHeight;
                        float currentStartY = startY;
                        using (StringFormat verticalStringFormat = new StringFormat())
                        {
                            verticalStringFormat.Alignment = StringAlignment.Center;
                            verticalStringFormat.LineAlignment = StringAlignment.Center;

                            float labelX = currentX;

                            // In centre view the label is shifted back half a segment, so it is
                            // centred on the tick, and the tick shrinks to a quarter of the
                            // segment height; with the header on top the tick is lowered into the
                            // bottom quarter.
                            if (owner.BottomDateView == BottomDateView.Center)
                            {
                                if (owner.HeaderPosition == HeaderPosition.Top)
                                    currentStartY = currentStartY + SegmentHeight / 2 + SegmentHeight / 4;

                                labelX -= intervalWidth / 2;
                                height = SegmentHeight / 4;
                            }

                            // The label is drawn at startY with the full height even in centre view;
                            // only the tick uses the adjusted values.
                            FastReport.BG.Styling.Drawer.DrawText(g, new RectangleF(labelX, startY, intervalWidth, SegmentHeight), owner.Styles.DefaultDraw, ((int)currentDay).ToString(), verticalStringFormat);
                        }

                        // The tick sits on the segment boundary and uses the centre-view start and
                        // height when they were set.
                        g.DrawLine(Pens.Black, currentX, currentStartY, currentX, currentStartY + height);
                    }

                    DrawGrid(g, currentX, startY, isFirstSeparator);

                    currentDay += step;
                    currentX += intervalWidth;
                }
                currentDate = currentDate.AddMonths(1);
            }

            // Without a horizontal grid, a line bounds the day row. It goes at the row's top edge
            // for a bottom header and at its lower edge for a top header; other positions get
            // none.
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
