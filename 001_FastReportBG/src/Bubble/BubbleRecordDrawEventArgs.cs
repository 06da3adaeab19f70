/*
 * Passes one bubble's Graphics, bounds, style and record to DrawRecord handlers, and offers the
 * default drawing steps they can call. Background and border are drawn as an ellipse inscribed in
 * the bounds. Text is centered on a single line, or drawn radially when the node also draws its
 * children.
 */
using FastReport.BG.Styling;
using System;
using System.Drawing;

namespace FastReport.BG.Bubble
{
    public class BubbleRecordDrawEventArgs : EventArgs
    {
        #region Private Fields

        private readonly Graphics g;
        private Rectangle bounds;
        private readonly Data.HierarchicalRecord record;
        private readonly Style style;
        /// <summary>
        /// Chosen by BubbleNode.Draw; it is true only when the node's children will also be drawn
        /// inside it.
        /// </summary>
        private readonly bool radial;

        #endregion // Private Fields

        #region Public Constructors

        #region Public Constructors

        public BubbleRecordDrawEventArgs(Graphics g, Rectangle bounds, Style style, Data.HierarchicalRecord record, bool radial)
        {
            this.g = g;
            this.bounds = bounds;
            this.style = style;
            this.record = record;
            this.radial = radial;
        }

        #endregion // Public Constructors

        #endregion // Public Constructors

        #region Public Properties

        #region Public Properties

        public Rectangle Bounds
        {
            get { return bounds; }
        }

        /// <summary>
        /// Bounds shrunk by bodySpacing on each side; for example, 50×50 becomes 46×46. The default
        /// drawing methods use the full bounds, not this rectangle.
        /// </summary>
        public Rectangle ClientRectangle
        {
            get
            {
                var r = new Rectangle(bounds.Location, bounds.Size);
                r.Inflate(-BubbleNode.bodySpacing, -BubbleNode.bodySpacing);
                return r;
            }
        }

        public Graphics Graphics
        {
            get { return g; }
        }

        public Data.HierarchicalRecord Record
        {
            get { return record; }
        }

        public Style Style
        {
            get { return style; }
        }

        #endregion // Public Properties

        #endregion // Public Properties

        #region Public Methods

        #region Public Methods

        public void DrawBackground()
        {
            // The brush is built for these bounds and disposed after the single fill.
            using (var brush = style.CreateBrush(bounds))
            {
                g.FillEllipse(brush, bounds);
            }
        }

        public void DrawBorder()
        {
            using (var pen = style.CreatePen())
            {
                g.DrawEllipse(pen, bounds);
            }
        }

        /// <summary>
        /// Centered, single-line text trimmed with an ellipsis, drawn radially or flat according to
        /// the node's radial flag.
        /// </summary>
        public void DrawText()
        {
            using (var sf = new StringFormat())
            {
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                DrawText(sf, radial);
            }
        }

        /// <summary>
        /// Lets a DrawRecord handler supply its own format and choose radial or flat text
        /// regardless of the node's flag.
        /// </summary>
        public void DrawText(StringFormat sf, bool radialText)
        {
            if (radialText)
            {
                Drawer.DrawRadialText(g, bounds, style, record.Text, sf);
            }
            else
            {
                Drawer.DrawText(g, bounds, style, record.Text, sf);
            }
        }

        #endregion // Public Methods

        #endregion // Public Methods
    }
}
