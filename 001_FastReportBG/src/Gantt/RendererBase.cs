/*
 * Base class for the Gantt renderers. It captures the owner's bounds, the rows and the caption
 * column size. With no records it shows a message instead of a chart; otherwise it finds the date
 * range of the records. Subclasses call base.Draw first and then read MinDate and MaxDate, which
 * are refreshed only when records exist.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FastReport.BG.Gantt
{
    class RendererBase
    {
        /// <summary>
        /// Size of one row: Width is the caption column width and Height is the row height.
        /// </summary>
        protected SizeF actvivitiesSize;
        protected GanttChart owner;
        protected List<GanttNode> ganttNodes;

        internal DateTime MaxDate { get; set; }
        internal DateTime MinDate { get; set; }

        public Rectangle Bounds { get; private set; }
        public int X { get { return Bounds.Location.X; } }
        public int Y { get { return Bounds.Location.Y; } }
        public int Top { get { return Bounds.Top; } }
        public int Left { get { return Bounds.Left; } }
        public int Width { get { return Bounds.Width; } }
        public int Height { get { return Bounds.Height; } }
        public int Bottom { get { return Top + Height; } }
        public int Right { get { return Left + Width; } }

        public RendererBase(GanttChart owner, List<GanttNode> ganttNodes, SizeF actvivitiesSize) 
        {
            this.owner = owner;
            this.ganttNodes = ganttNodes;
            // Bounds is a struct read once here, so a later change to the owner's bounds is not
            // seen by this renderer.
            Bounds = owner.Bounds;
            this.actvivitiesSize = actvivitiesSize;
        }

        public virtual void Draw(Graphics g) 
        {
            // With no records the red message fills the renderer area, and the method returns
            // before MinDate and MaxDate are set.
            if (ganttNodes.Count == 0)
            {
                using (StringFormat sf = new StringFormat())
                {
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    g.DrawString("The diagram must contain at least one record!", owner.Font, Brushes.Red, new Rectangle(0, 0, Width, Height), sf);
                }
                return;
            }

            InitMinMaxDates();
        }

        private void InitMinMaxDates()
        {
            // Starting from the extreme values makes the first record set both; the range runs
            // from the earliest StartDate to the latest EndDate.
            MinDate = DateTime.MaxValue;
            MaxDate = DateTime.MinValue;

            foreach (GanttNode ganttNode in ganttNodes)
            {
                if (ganttNode.Record.StartDate < MinDate)
                    MinDate = ganttNode.Record.StartDate;
                if (ganttNode.Record.EndDate > MaxDate)
                    MaxDate = ganttNode.Record.EndDate;
            }
        }

        /// <summary>
        /// Header rectangle to the right of the caption column, at the top (Top or All) or below
        /// the last row.
        /// The default height is two rows.
        /// </summary>
        protected RectangleF GetRectangle()
        {
            // For bottom positions the header starts right under the last row: 10 rows of 20
            // pixels put it at y = 200.
            return new Rectangle
                (
                    (int)Math.Round(actvivitiesSize.Width),
                    owner.HeaderPosition == HeaderPosition.Top || owner.HeaderPosition == HeaderPosition.All ? 0 : (int)Math.Round(actvivitiesSize.Height * ganttNodes.Count),
                    Width,
                    owner.DefaultHeaderHeight ? (int)Math.Round(actvivitiesSize.Height * 2) : (int)Math.Round(owner.HeaderHeight)
                 );

        }
    }
}
