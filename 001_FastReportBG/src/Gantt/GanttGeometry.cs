/*
 * Carries, as one value-type struct, the layout values a renderer works with: scale, text
 * placement, width of one day, name-column size, earliest date, header height, bounds and a limit
 * on node name width.
 */
using System;
using System.Drawing;

namespace FastReport.BG.Gantt
{
    public struct GanttGeometry
    {
        public Distance Distance { get; set; }
        public bool TextOnIntervals { get; set; }
        public TextPosition TextPosition { get; set; }
        public float OneDayWidth { get; set; }
        public SizeF ActvivitiesSize { get; set; }
        public DateTime MinDate { get; set; }
        public float HeaderHeight { get; set; }
        public Rectangle Bounds { get; set; }
        public int MaxNodeNameWidth { get; set; }

        public GanttGeometry(Distance distance,
                             bool textOnIntervals,
                             TextPosition textPosition,
                             float oneDayWidth,
                             SizeF actvivitiesSize,
                             DateTime minDate,
                             float headerHeight,
                             Rectangle bounds,
                             int maxNodeNameWidth)
        {
            Distance = distance;
            TextOnIntervals = textOnIntervals;
            TextPosition = textPosition;
            OneDayWidth = oneDayWidth;
            ActvivitiesSize = actvivitiesSize;
            MinDate = minDate;
            HeaderHeight = headerHeight;
            Bounds = bounds;
            MaxNodeNameWidth = maxNodeNameWidth;
        }

        /// <summary>
        /// Copies every value from geometry but takes the given bounds, giving the same layout for
        /// a different area. Because this is a struct, the result is independent of the original.
        /// </summary>
        public GanttGeometry(GanttGeometry geometry, Rectangle bounds)
        {
            Distance = geometry.Distance;
            TextOnIntervals = geometry.TextOnIntervals;
            TextPosition = geometry.TextPosition;
            OneDayWidth = geometry.OneDayWidth;
            ActvivitiesSize = geometry.ActvivitiesSize;
            MinDate = geometry.MinDate;
            HeaderHeight = geometry.HeaderHeight;
            Bounds = bounds;
            MaxNodeNameWidth = geometry.MaxNodeNameWidth;
        }
    }
}
