/*
 * Base for header painters that draw inside given bounds for an owning GanttChart, reading its
 * HeaderPosition, ShowTopDateInHeader, DrawVerticalGrid, Distance and Pattern. The bounds-derived
 * properties give the edges. SegmentHeight and the GetY helpers place the optional top date row
 * and the segment row. DrawGrid extends vertical lines from the header into the chart area,
 * GetMonthWidth turns one day's width into a month's width, and derived types implement Draw from
 * the month count and day width.
 */
using System;
using System.Drawing;

namespace FastReport.BG.Gantt
{
    internal abstract class GanttHeaderBase
    {
        protected GanttChart owner
        {
            get; private set;
        }

        public GanttHeaderBase(RectangleF Bounds, GanttChart owner)
        {
            this.Bounds = Bounds;
            this.owner = owner;
        }

        /// <summary>
        /// Half the header when the top date row is shown, since the header then holds two rows;
        /// the whole header otherwise.
        /// </summary>
        protected float SegmentHeight
        {
            get
            {
                if (owner.ShowTopDateInHeader)
                {
                    return Height / 2;
                }
                return Height;
            }
        }
        public RectangleF Bounds
        {
            get; private set;
        }

        public float X
        {
            get
            {
                return Bounds.Location.X;
            }
        }
        public float Y
        {
            get
            {
                return Bounds.Location.Y;
            }
        }
        public float Top
        {
            get
            {
                return Bounds.Top;
            }
        }
        public float Left
        {
            get
            {
                return Bounds.Left;
            }
        }
        public float Width
        {
            get
            {
                return Bounds.Width;
            }
        }
        public float Height
        {
            get
            {
                return Bounds.Height;
            }
        }
        public float Bottom
        {
            get
            {
                return Top + Height;
            }
        }
        public float Right
        {
            get
            {
                return Left + Width;
            }
        }
        /// <summary>
        /// Y of the top date row: 0 for Top, the header's middle for Bottom, and 0 for All and
        /// None, since value keeps its initial 0.
        /// </summary>
        protected float GetYTop()
        {
            float value = 0;
            switch (owner.HeaderPosition)
            {
                case HeaderPosition.Top:
                    value = 0;
                    break;
                case HeaderPosition.Bottom:
                    value = this.Y + this.Height / 2f;
                    break;
                case HeaderPosition.All:
                    break;
            }
            return value;
        }
        /// <summary>
        /// Y where the segment row starts. All places it as Top does; None returns 0.
        /// </summary>
        protected float GetYBottom()
        {
            float value = 0;
            switch (owner.HeaderPosition)
            {
                case HeaderPosition.All:
                case HeaderPosition.Top:
                    // With the top date row shown, the segment row takes the lower half; otherwise
                    // it starts at 0 and fills the header.
                    if (owner.ShowTopDateInHeader)
                    {
                        value = this.Height / 2;
                    }
                    else
                    {
                        value = 0;
                    }
                    break;
                case HeaderPosition.Bottom:
                    value = Y;
                    break;
            }
            return value;
        }

        /// <summary>
        /// DrawAnyway draws even when DrawVerticalGrid is off. Top runs the line from the header's
        /// bottom to the chart's bottom, Bottom from 0 down to y, All over the whole chart height,
        /// and None draws nothing.
        /// </summary>
        protected void DrawGrid(Graphics g, float x, float y, bool DrawAnyway = false)
        {
            if (!DrawAnyway && !owner.DrawVerticalGrid)
            {
                return;
            }
            switch (owner.HeaderPosition)
            {
                case HeaderPosition.Top:
                    g.DrawLine(Pens.Black, x, this.Bottom, x, owner.Bottom);
                    break;
                case HeaderPosition.Bottom:
                    g.DrawLine(Pens.Black, x, 0, x, y);
                    break;
                case HeaderPosition.All:
                    g.DrawLine(Pens.Black, x, 0, x, owner.Bottom);
                    break;
            }
        }
        /// <summary>
        /// At Year or Month scale this is a whole month's width. At Day scale it covers only the
        /// days from date to month end, date included: with 10 per day, 30 March gives (31 - 30 +
        /// 1) * 10 = 20 instead of 310.
        /// </summary>
        protected float GetMonthWidth(float oneDayWidth, DateTime date)
        {
            if (owner.Distance != Distance.Day)
            {
                return (oneDayWidth * DateTime.DaysInMonth(date.Year, date.Month));
            }
            return (DateTime.DaysInMonth(date.Year, date.Month) - date.Day + 1) * oneDayWidth;
        }

        /// <summary>
        /// Trial-formats a default DateTime with the owner's Pattern and returns that pattern, or
        /// an empty string when formatting throws.
        /// </summary>
        protected string GetPattern()
        {
            try
            {
                DateTime time = new DateTime();
                time.ToString(owner.Pattern);
                return owner.Pattern;
            }
            catch
            {
                return "";
            }
        }
        public abstract void Draw(Graphics g, int monthCount, float oneDayWidth); 
    }
}
