/*
 * Carries everything needed to draw one tooltip and offers default drawing steps. The client area
 * is the bounds minus tipPadding on each side. A boxSize legend square sits at the left edge,
 * vertically centered, and the text area starts to its right when ShowLegend is set. Text is drawn
 * either with the HTML renderer or with TextRenderer, in the owner's font.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FastReport.BG.Common
{
    public class ToolTipDrawEventArgs : EventArgs
    {
        #region Private Fields

        private readonly ToolTip tip;
        private readonly Graphics g;
        private Rectangle bounds;
        private readonly Data.RecordBase record;
        private readonly Styling.Style style;
        private readonly string text;
        private readonly bool htmlTags;
        private readonly bool showLegend;

        #endregion // Private Fields

        #region Public Constructors

        #region Public Constructors

        public ToolTipDrawEventArgs(ToolTip tip, Graphics g, Rectangle bounds, Data.RecordBase record, Styling.Style style, string text, bool htmlTags, bool showLegend)
        {
            this.tip = tip;
            this.g = g;
            this.bounds = bounds;
            this.record = record;
            this.style = style;
            this.text = text;
            this.htmlTags = htmlTags;
            this.showLegend = showLegend;
        }

        #endregion // Public Constructors

        #endregion // Public Constructors

        #region Public Properties

        #region Public Properties

        public Graphics Graphics
        {
            get { return g; }
        }

        public Rectangle Bounds
        {
            get { return bounds; }
        }

        public Data.RecordBase Record
        {
            get { return record; }
        }

        public Styling.Style Style
        {
            get { return style; }
        }

        public string Text
        {
            get { return text; }
        }

        public bool HTMLTags
        {
            get { return htmlTags; }
        }

        public bool ShowLegend
        {
            get { return showLegend; }
        }

        /// <summary>
        /// Example: bounds (0,0,120,30) give a client area of (5,5,110,20).
        /// </summary>
        public Rectangle ClientRectangle
        {
            get
            {
                var r = new Rectangle(bounds.Location, bounds.Size);
                r.Inflate(-ToolTip.tipPadding, -ToolTip.tipPadding);
                return r;
            }
        }

        public Rectangle LegendBox
        {
            get
            {
                // Example: with the client area (5,5,110,20), the box moves down by (20 - 10) / 2
                // = 5 and becomes (5,10,10,10).
                var r = ClientRectangle;
                var legendBox = new Rectangle(r.Location, new Size(ToolTip.boxSize, ToolTip.boxSize));
                legendBox.Y += (r.Height - ToolTip.boxSize) / 2;
                return legendBox;
            }
        }

        public Rectangle TextRectangle
        {
            get
            {
                // Example: with the client area (5,5,110,20) and the legend shown, the text area
                // becomes (20,5,95,20).
                var textRect = ClientRectangle;
                if (showLegend)
                {
                    textRect.X += ToolTip.boxSize + ToolTip.tipPadding;
                    textRect.Width -= (ToolTip.boxSize + ToolTip.tipPadding);
                }
                return textRect;
            }
        }

        #endregion // Public Properties

        #endregion // Public Properties

        #region Public Methods

        #region Public Methods

        public void DrawBackground()
        {
            // Fills the whole bounds with the system window color; no border is drawn here.
            Graphics.FillRectangle(SystemBrushes.Window, Bounds);
        }

        public void DrawLegend()
        {
            // Fills and outlines the legend square with the node's style, so it matches the
            // bubble's colors.
            var legendBox = LegendBox;
            using (var brush = Style.CreateBrush(legendBox))
            {
                Graphics.FillRectangle(brush, legendBox);
            }
            using (var pen = Style.CreatePen())
            {
                Graphics.DrawRectangle(pen, legendBox);
            }
        }

        public void DrawText()
        {
            // DrawText does not check ShowLegend; the TextRectangle calculation already leaves
            // room for the legend when it is shown.
            var textRect = TextRectangle;
            if (htmlTags)
            {
                // HTML text is drawn in black in the owner's font, left-aligned and vertically
                // centered, with paragraph and size scales of 96 divided by ScreenDpi. The
                // renderer is disposed after drawing.
                using (var renderer = new Utils.HtmlTextRenderer(text,
                    Graphics, tip.owner.Font.Name, tip.owner.Font.Size,
                    tip.owner.Font.Style, Color.Black, Color.Black, textRect,
                    false, StringFormat.GenericDefault, Utils.HorzAlign.Left, Utils.VertAlign.Center,
                    new Utils.ParagraphFormat().MultipleScale(96f / Styling.DrawUtils.ScreenDpi), false,
                    96f / Styling.DrawUtils.ScreenDpi, 96f / Styling.DrawUtils.ScreenDpi, tip.InlineImageCache, false))
                {
                    renderer.Draw();
                }
            }
            else
            {
                // Plain text is drawn in the system window-text color, vertically centered in the
                // text rectangle.
                TextRenderer.DrawText(Graphics, text, tip.owner.Font, textRect,
                    SystemColors.WindowText, TextFormatFlags.VerticalCenter);
            }
        }

        /// <summary>
        /// The chart that owns the tooltip, so a handler can read its font and other settings.
        /// </summary>
        public ChartBase Owner { get => tip.owner; }

        #endregion // Public Methods

        #endregion // Public Methods
    }
}
