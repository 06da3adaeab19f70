/*
 * Carries one row's Graphics, geometry, style copies and record to the chart's draw handlers. It
 * also supplies helpers that paint the row background, border, caption text and task bar. The
 * bar's x position and width come from minutes since a reference date times a per-minute width
 * taken from OneDayWidth, shifted right by the caption column width. Caption text sits in the left
 * part of the row. Bar text is either centred in the bar or placed to end at its left edge.
 */
using System;
using System.Drawing;
using FastReport.BG.Styling;

namespace FastReport.BG.Gantt
{
    public class GanttRecordDrawEventArgs : EventArgs
    {
        private readonly Graphics g;
        private GanttGeometry geometry;
        private readonly Style style;
        private readonly Style intervalStyle;
        private readonly GanttRecord record;
        
        public GanttRecordDrawEventArgs(Graphics g, GanttGeometry geometry, Style style, Style intervalStyle, GanttRecord record)
        {
            this.g = g;
            this.geometry = geometry;
            this.style = style;
            this.intervalStyle = intervalStyle;
            this.record = record;
        }

        public Graphics Graphics { get { return g; } }
        public Rectangle Bounds { get { return geometry.Bounds; } }
        public int X { get { return Bounds.Location.X; } }
        public int Y { get { return Bounds.Location.Y; } }
        public int Top { get { return Bounds.Top; } }
        public int Left { get { return Bounds.Left; } }
        public int Width { get { return Bounds.Width; } }
        public int Height { get { return Bounds.Height; } }
        public int Bottom { get { return Top + Height; } }
        public int Right { get { return Left + Width; } }

        public Rectangle TextRectangle
        {
            get
            {
                // Width is the smaller of MaxNodeNameWidth and the row width, then Inflate with
                // -textSpacing trims 2 pixels from each side: a 500x20 row at (0,20) with
                // MaxNodeNameWidth 120 gives (2,22,116,16).
                Rectangle textROI = new Rectangle(Bounds.Location, 
                    new Size(geometry.MaxNodeNameWidth < Bounds.Width ? geometry.MaxNodeNameWidth : Bounds.Width, Bounds.Height));
                textROI.Inflate(-GanttNode.textSpacing, -GanttNode.textSpacing);
                return textROI;
            }
        }

        public Style Style { get { return style; } }
        public Style IntervalStyle { get { return intervalStyle; } }
        public GanttRecord Record { get { return record; } }

        public void DrawBackground()
        {
            using (Brush b = style.CreateBrush(Bounds))
                g.FillRectangle(b, Bounds);
        }

        public void DrawBorder()
        {
            using (Pen p = style.CreatePen())
                g.DrawRectangle(p, Bounds);
        }

        public void DrawText()
        {
            using (StringFormat sf = new StringFormat())
            {
                sf.Trimming = StringTrimming.None;
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;

                DrawText(sf);
            }
        }

        public void DrawText(StringFormat sf)
        {
            FastReport.BG.Styling.Drawer.DrawText(g, TextRectangle, style, record.Text, sf);
        }

        public Color DrawColor { get { return intervalStyle.FillColor; } }
        public DateTime EndDate { get { return record.EndDate; } }
        public DateTime StartDate { get { return record.StartDate; } }
        public string TaskName { get { return record.Text; } }

        private float GetIntervalX(float oneMinuteWidth)
        {
            // Outside Day distance the offset is counted from day 1 of MinDate's month, the same
            // origin the month header's first column uses. With MinDate on the 5th and a start on
            // the 7th at 06:30, this gives 6 days plus 390 minutes, 9030 minutes.
            if (geometry.Distance != Distance.Day)
                return (float)StartDate.Subtract(GetDateToSubstract()).TotalMinutes * oneMinuteWidth;

            // In Day distance both dates are cut to midnight and the start's hour and minute are
            // added back, so seconds are dropped: MinDate on the 5th at 10:00 and a start on the
            // 7th at 06:30 give 2880 + 390 = 3270 minutes.
            DateTime currentDate = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, 0, 0, 0);
            DateTime minDate = new DateTime(geometry.MinDate.Year, geometry.MinDate.Month, geometry.MinDate.Day, 0, 0, 0);
            TimeSpan minutesBetween = currentDate.Subtract(minDate);
            return (float)minutesBetween.TotalMinutes * oneMinuteWidth + (StartDate.Hour * oneMinuteWidth * 60 + StartDate.Minute * oneMinuteWidth);   
        }
        
        private float GetIntervalWidth(float oneMinuteWidth)
        {
            return (float)EndDate.Subtract(StartDate).TotalMinutes * oneMinuteWidth;
        }

        private DateTime GetDateToSubstract()
        {
            return new DateTime(geometry.MinDate.Year, geometry.MinDate.Month, 1);
        }

        public void DrawRecordInterval()
        {
            int height = (int)(Height * 0.8f);
            // Per-minute width: OneDayWidth spread over the 1440 minutes of a day.
            float oneMinuteWidth = geometry.OneDayWidth / 1440;

            float intervalX = GetIntervalX(oneMinuteWidth);
            float intervalWidth = GetIntervalWidth(oneMinuteWidth);

            // The bar fills the middle 80% of the row height, starting 10% below the row top.
            // Horizontally it starts one pixel right of the caption column plus the date offset.
            RectangleF intervalRectangle = new RectangleF(geometry.ActvivitiesSize.Width + intervalX + 1, (float)(Top + Height * 0.1), intervalWidth, height);
            using (Brush brush = IntervalStyle.CreateBrush(intervalRectangle))
                g.FillRectangle(brush, intervalRectangle);

            using (Pen pen = new Pen(IntervalStyle.BorderColor, intervalStyle.BorderWidth))
                g.DrawRectangle(pen, intervalRectangle.X, intervalRectangle.Y, intervalRectangle.Width, intervalRectangle.Height);
            
            if (geometry.TextOnIntervals)
            {
                // In centred mode the text is measured wrapped to the bar width, and it is drawn
                // only if its height fits within the bar.
                SizeF textSize = g.MeasureString(TaskName, IntervalStyle.Font, (int)intervalWidth);

                if(geometry.TextPosition == TextPosition.Center)
                {
                    // Each inset is the absolute difference of the half sizes, so it stays
                    // non-negative whichever of text or bar is larger.
                    float startX = intervalRectangle.Width / 2 > textSize.Width / 2 ? intervalRectangle.Width / 2 - textSize.Width / 2 : textSize.Width / 2 - intervalRectangle.Width / 2;
                    float startY = height / 2 > textSize.Height / 2 ? height / 2 - textSize.Height / 2 : textSize.Height / 2 - height / 2;
                    RectangleF stringRectangle = new RectangleF((int)(intervalRectangle.X + startX), (int)(Top + Height * 0.1 + startY), (int)intervalWidth, intervalRectangle.Height);

                    if (textSize.Height <= height)
                        g.DrawString(TaskName, IntervalStyle.Font, Brushes.Black, stringRectangle);
                }
                else
                { 
                    // Outside centred mode the text is measured unwrapped and placed to end at the
                    // bar's left edge. It is drawn only when it starts right of the caption
                    // column.
                    textSize = g.MeasureString(TaskName, IntervalStyle.Font);

                    float startX = intervalRectangle.X - textSize.Width;
                    float startY = height / 2 > textSize.Height / 2 ? height / 2 - textSize.Height / 2 : textSize.Height / 2 - height / 2;
                   
                    RectangleF stringRectangle = new RectangleF((int)(intervalRectangle.X - textSize.Width), (int)(Top + Height * 0.1 + startY), ((int)textSize.Width) + 2, intervalRectangle.Height);

                    if(startX > geometry.ActvivitiesSize.Width)
                        g.DrawString(TaskName, IntervalStyle.Font, Brushes.Black, stringRectangle);
                }
            }
        }
    }
}
