/*
 * Carries what a DoDrawRecord handler needs to paint one node: the target Graphics, the node's
 * geometry and path, the style to draw with, and the record. A handler can call the three helpers
 * to fill, outline and label the shape. Each helper creates and disposes its own brush, pen or
 * string format.
 */
using FastReport.BG.Data;
using FastReport.BG.Styling;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FastReport.BG.Sunburst
{
    public class SunburstRecordDrawEventArgs : System.EventArgs
    {
        private readonly Graphics g;

        private SunburstGeometry geometry;

        private GraphicsPath path;

        private readonly Style style;

        private readonly HierarchicalRecord record;

        public Graphics Graphics
        {
            get { return g; }
        }

        public SunburstGeometry Geometry
        {
            get { return geometry; }
        }

        public GraphicsPath Path
        {
            get { return path; }
        }
        public Style Style
        {
            get { return style; }
        }

        public HierarchicalRecord Record
        {
            get { return record; }
        }

        public SunburstRecordDrawEventArgs(Graphics g, SunburstGeometry geometry, GraphicsPath path, Style style, HierarchicalRecord record)
        {
            this.g = g;
            this.geometry = geometry;
            this.path = path;
            this.style = style;
            this.record = record;
        }

        /// <summary>
        /// The brush is disposed after each fill, so every call creates a new one.
        /// </summary>
        public void DrawBackground()
        {
            using (var brush = this.style.CreateBrush(this.path))
            {
                this.g.FillPath(brush, this.path);
            }
        }

        public void DrawBorder()
        {
            using (var pen = this.style.CreatePen())
            {
                this.g.DrawPath(pen, this.path);
            }
        }

        /// <summary>
        /// Text is centred both ways and trimmed with an ellipsis when it does not fit. Level 0
        /// draws text inside its circular path. Other levels pass the angles, radii and
        /// TextDirection to the ring-sector text routine.
        /// </summary>
        public void DrawText()
        {
            using (var format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;

                if (this.geometry.Level == 0)
                {
                    Drawer.DrawText(this.g, this.path, this.style, this.record.Text, format);
                }
                else
                {
                    Drawer.DrawDoughnutSectorText(
                        this.g, this.path, this.style, format, this.geometry.TextDirection,
                        this.record.Text, this.geometry.StartAngle, this.geometry.SweepAngle,
                        this.geometry.Center, this.geometry.MinRadius, this.geometry.MaxRadius
                    );

                }
            }
        }
    }
}
