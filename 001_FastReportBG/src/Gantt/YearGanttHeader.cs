/*
 * Draws the year-scale header. The top row has one cell per calendar year, sized by how many
 * months of the range fall in that year; the bottom row has equal-width month cells and the
 * vertical grid. GetYearsDictionary counts months per year between the renderer's MinDate and
 * MaxDate, and DrawYears walks those years in order from MinDate's year. The renderer passed in
 * must be a YearRenderer, or the constructor's cast throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using FastReport.BG.Styling;

namespace FastReport.BG.Gantt
{
    class YearGanttHeader : GanttHeaderBase
    {
        private YearRenderer renderer;

        public YearGanttHeader(RectangleF Bounds, GanttChart owner, RendererBase renderer) : base(Bounds, owner)
        {
            this.renderer = (YearRenderer)renderer;
        }

        public override void Draw(Graphics g, int monthCount, float oneDayWidth)
        {
            Dictionary<int, int> yearsAndMonth = GetYearsDictionary();

            DrawYears(g, yearsAndMonth, oneDayWidth);
            DrawMonths(g, monthCount, oneDayWidth);
        }


        private void DrawMonths(Graphics g, int monthCount, float oneDayWidth)
        {
            float verticalGridY = GetYBottom();

            DateTime currentDate = renderer.MinDate;

            float currentX = X;

            for (int i = 0; i < monthCount; i++)
            {
                bool isFirstSeparator = i == 0 ? true : false;

                // Every month gets the same width, (Bounds.Width - X) / monthCount, unlike the
                // month header's day-based widths; 800 pixels over 12 months gives about 66.67
                // each.
                float widthInPixels = (Bounds.Width - X) / (monthCount * 1f);

                float currentStartY = verticalGridY;
                float height = SegmentHeight;
                using (StringFormat verticalStringFormat = new StringFormat())
                {
                    verticalStringFormat.Alignment = StringAlignment.Center;
                    verticalStringFormat.LineAlignment = StringAlignment.Center;

                    // Labels need a header; the grid below is drawn even without one.
                    if (owner.HeaderPosition != HeaderPosition.None)
                    {
                        float labelX = currentX;
                        // Centre view moves the label back half a month and shortens the tick, as in
                        // the month header.
                        if (owner.BottomDateView == BottomDateView.Center)
                        {
                            if (owner.HeaderPosition == HeaderPosition.Top)
                                currentStartY = currentStartY + SegmentHeight / 2 + SegmentHeight / 4;

                            labelX -= widthInPixels / 2;
                            height = SegmentHeight / 4;
                        }

                        Drawer.DrawText(g, new RectangleF(labelX, verticalGridY, widthInPixels, SegmentHeight), owner.Styles.DefaultDraw, currentDate.ToString(GetPattern(), CultureInfo.CurrentCulture), verticalStringFormat);
                    }
                }
                if (owner.HeaderPosition != HeaderPosition.None)
                    g.DrawLine(Pens.Black, currentX, currentStartY, currentX, currentStartY + height);

                DrawGrid(g, currentX, verticalGridY, isFirstSeparator);
                
                currentX += widthInPixels;
                currentDate = currentDate.AddMonths(1);
            }

            // As in the month header, without a horizontal grid a line bounds the month row, for
            // top or bottom headers only.
            if (!owner.DrawHorizontalGrid)
            {
                if (owner.HeaderPosition == HeaderPosition.Bottom)
                    g.DrawLine(Pens.Black, 0, verticalGridY, Width, verticalGridY);
                else if (owner.HeaderPosition == HeaderPosition.Top)
                    g.DrawLine(Pens.Black, 0, verticalGridY + SegmentHeight, Width, verticalGridY + SegmentHeight);
            }
        }

        private void DrawYears(Graphics g, Dictionary<int, int> yearsAndMonth, float oneDayWidth)
        {
            if (!owner.ShowTopDateInHeader)
                return;
            if (owner.HeaderPosition == HeaderPosition.None)
                return;

            float startY = GetYTop();

            DateTime currentDate = renderer.MinDate;

            float currentX = X;

            // Years are visited by adding one year to MinDate each time. This matches the
            // dictionary because its keys are consecutive years.
            for (int i = 0; i < yearsAndMonth.Count; i++)
            {
                // A year's width is its share of all counted months: 2 of 4 months over 800 pixels
                // gives 400.
                float intervalWidth = WidthInMonths(currentDate, yearsAndMonth[currentDate.Year], yearsAndMonth.Values.Sum()); 

                using (StringFormat verticalStringFormat = new StringFormat())
                {
                    verticalStringFormat.Alignment = StringAlignment.Center;
                    verticalStringFormat.LineAlignment = StringAlignment.Center;

                    Drawer.DrawText(g, new RectangleF(currentX, startY, intervalWidth, SegmentHeight), owner.Styles.DefaultDraw, currentDate.Year.ToString(), verticalStringFormat);
                }
                g.DrawLine(Pens.Black, currentX, startY, currentX, startY + SegmentHeight);
                currentDate = currentDate.AddYears(1);
                currentX += intervalWidth;
            }

            g.DrawLine(Pens.Black, X, owner.HeaderPosition == HeaderPosition.Bottom ? GetYTop() : GetYBottom(), X + Width, owner.HeaderPosition == HeaderPosition.Bottom ? GetYTop() : GetYBottom());
        }

        private float WidthInMonths(DateTime startDate, int monthCount, float totalMonth)
        {
            float wholeWidth = (Width - X) / (totalMonth * 1f);

            return wholeWidth * monthCount;
        }

        /// <summary>
        /// Counts months per calendar year from MinDate's month through MaxDate's month, stepping
        /// one month at a time and opening a new key at each change of year. For November of one
        /// year to February of the next, the first year closes with 2 on reaching January. The new
        /// year starts at 1 and reaches 2 at February, so the result is 2 and 2.
        /// </summary>
        private Dictionary<int, int> GetYearsDictionary()
        {
            Dictionary<int, int> yearsAndMonth = new Dictionary<int, int>();
            DateTime current = renderer.MinDate;
            yearsAndMonth.Add(renderer.MinDate.Year, 1);
            int year = 1;
            int month = 1;

            // When MinDate and MaxDate fall in the same month, the loop is skipped and the result
            // is a single year with 1 month.
            while ((current.Month != renderer.MaxDate.Month || current.Year != renderer.MaxDate.Year) && current < renderer.MaxDate)
            {
                if(current.Month == renderer.MaxDate.Month && current.Year == renderer.MaxDate.Year && month > 0)
                        break;
               
                DateTime next = current;
                current = current.AddMonths(1);

                if(next.Year < current.Year)
                {
					yearsAndMonth[next.Year] = month;
					year++;
					month = 0;
					yearsAndMonth.Add(current.Year, 1);
                }
                month++;
            }
            int fixMinus = (yearsAndMonth[current.Year] == 1 ? 0 : 1);
            yearsAndMonth[current.Year] = month - fixMinus;

            return yearsAndMonth;
        }
    }
}
