using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace FastReport.BG.Styling
{
    /// <summary>
    /// Provides drawing tools of FastReport.BG
    /// </summary>
    public static class Drawer
    {
        /// <summary>
        /// Width of arrow in BreadCrumb button.
        /// </summary>
        public static readonly int breadCrumbArrowWidth = 5;
        /// <summary>
        /// Spacing between text in BreadCrumb button and border/arrow.
        /// </summary>
        public static readonly int breadCrumbSpacing = 5;
        /// <summary>
        /// Creates path of BreadCrumb control button.
        /// </summary>
        /// <param name="r">Button rectangle.</param>
        /// <param name="cropLeft">True to skip drawing left arrow.</param>
        /// <param name="cropRight">True to skip drawing right arrow.</param>
        /// <returns>Geometry path of button border.</returns>
        public static GraphicsPath GetBreadCrumbPath(Rectangle r, bool cropLeft, bool cropRight)
        {
            var pt = new List<Point>
            {
                new Point(cropLeft?r.X:r.X - breadCrumbArrowWidth,r.Y),
                new Point(r.Right,r.Y)
            };
            if (!cropRight) pt.Add(new Point(r.Right + breadCrumbArrowWidth, r.Top + r.Height / 2));
            pt.Add(new Point(r.Right, r.Bottom));
            pt.Add(new Point(cropLeft?r.X:r.X - breadCrumbArrowWidth, r.Bottom));
            if (!cropLeft) pt.Add(new Point(r.X, r.Top + r.Height / 2));
            var path = new GraphicsPath();
            path.AddPolygon(pt.ToArray());
            return path;
        }
        /// <summary>
        /// Draws BreadCrumb button.
        /// </summary>
        /// <param name="g">Graphics context.</param>
        /// <param name="r">Rectangle to draw.</param>
        /// <param name="style">Button style.</param>
        /// <param name="text">Button text.</param>
        /// <param name="cropLeft">True to skip drawing left arrow.</param>
        /// <param name="cropRight">True to skip drawing right arrow.</param>
        public static void DrawBreadCrumb(Graphics g, Rectangle r, Style style, string text, bool cropLeft, bool cropRight)
        {
            if (cropLeft) r.Width -= breadCrumbArrowWidth;
            else if (cropRight) r.X += breadCrumbArrowWidth;
            else r.Inflate(-breadCrumbArrowWidth, 0);
            using (var path = GetBreadCrumbPath(r, cropLeft, cropRight))
            {
                using (var b = style.CreateBrush(path))
                    g.FillPath(b, path);
                using (var p = style.CreatePen())
                    g.DrawPath(p, path);
            }
            r.Inflate(-breadCrumbSpacing, -breadCrumbSpacing);
            TextRenderer.DrawText(g, text, style.Font, r, style.TextColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

        }
        /// <summary>
        /// Measures size of specified BreadCrumb controll button.
        /// </summary>
        /// <param name="style">Button style.</param>
        /// <param name="text">Button text.</param>
        /// <param name="cropLeft">True to skip drawing left arrow.</param>
        /// <param name="cropRight">True to skip drawing right arrow.</param>
        /// <returns>Size of BreadCrumb button.</returns>
        public static Size MeasureBreadCrumb(Style style, string text, bool cropLeft, bool cropRight)
        {
            var sz = TextRenderer.MeasureText(text, style.Font);
            return new Size(sz.Width + breadCrumbSpacing * 2 + breadCrumbArrowWidth * (!cropLeft && !cropRight ? 2 : 1), sz.Height + breadCrumbSpacing * 2);
        }

        /// <summary>
        /// Gets a point on a circle at specified angle.
        /// </summary>
        /// <param name="center">Center of circle.</param>
        /// <param name="angleRad">Angle in radians.</param>
        /// <param name="radius">Radius of circle.</param>
        /// <returns>Point on circle.</returns>
        public static PointF GetArcPoint(PointF center, double angleRad, float radius)
        {
            return new PointF((float)(center.X + radius * Math.Cos(angleRad)), (float)(center.Y + radius * Math.Sin(angleRad)));
        }
        /// <summary>
        /// Gets length of chord for specified angle and radius.
        /// </summary>
        /// <param name="angleRad">Angle in radians.</param>
        /// <param name="radius">Radius of circle.</param>
        /// <returns>Chord length.</returns>
        public static float GetChordLen(double angleRad, float radius)
        {
            return (float)Math.Sin(Math.Abs(angleRad) / 2) * radius * 2f;
        }
        /// <summary>
        /// Creates path of doughnut sector.
        /// </summary>
        /// <param name="aStart">Start angle of sector in degrees.</param>
        /// <param name="aSweep">Sweep angle of sector in degrees.</param>
        /// <param name="center">Center of doughnut.</param>
        /// <param name="rMin">Internal radius of doughnut.</param>
        /// <param name="rMax">External radius of doughnut.</param>
        /// <returns>GraphicsPath of doughnut sector.</returns>
        public static GraphicsPath CreateDoughnutSectorPath(float aStart, float aSweep, PointF center, float rMin, float rMax)
        {
            var startRad = (aStart / 180f) * Math.PI;
            var endRad = ((aStart + aSweep) / 180f) * Math.PI;
            var rcInner = new RectangleF(center.X - rMin, center.Y - rMin, 2 * rMin, 2 * rMin);
            var rcOuter = new RectangleF(center.X - rMax, center.Y - rMax, 2 * rMax, 2 * rMax);
            if (rcInner.IsEmpty || rcOuter.IsEmpty) return null;
            var path = new GraphicsPath();
            path.StartFigure();
            path.AddArc(rcInner, aStart, aSweep);
            path.AddLine(GetArcPoint(center, endRad, rMin), GetArcPoint(center, endRad, rMax));
            path.AddArc(rcOuter, aStart + aSweep, -aSweep);
            path.AddLine(GetArcPoint(center, startRad, rMax), GetArcPoint(center, startRad, rMin));
            path.CloseFigure();
            return path;
        }
        /// <summary>
        /// Draws a text in circular manner around current rect. Uses only part of available space to draw text.
        /// </summary>
        /// <param name="g">Graphics context.</param>
        /// <param name="rect">Rectangle to draw.</param>
        /// <param name="style">Text style.</param>
        /// <param name="text">Text to draw.</param>
        /// <param name="sf">String format.</param>
        public static void DrawRadialText(Graphics g, RectangleF rect, Style style, string text, StringFormat sf)
        {
            SizeF szReal;
            if (((sf.FormatFlags) & StringFormatFlags.NoWrap) != 0)
                szReal = g.MeasureString(text, style.Font);
            else
            {
                var szMax = new SizeF(2 * rect.Width / 3, float.MaxValue);
                szReal = g.MeasureString(text, style.Font, szMax, sf);
            }
            var shortR = new RectangleF(rect.X + rect.Width / 5, rect.Y, 3 * rect.Width / 5, rect.Height * 0.25f);
            if (szReal.Width <= shortR.Width && szReal.Height <= shortR.Height)
            {
                if (style.TextGlowColor.IsEmpty)
                    using (Brush b = new SolidBrush(style.TextColor))
                        g.DrawString(text, style.Font, b, shortR, sf);
                else using (var path = new GraphicsPath())
                    {
                        path.AddString(text, style.Font.FontFamily, (int)style.Font.Style, g.DpiY * style.Font.SizeInPoints / 72.0f, shortR, sf);
                        if (!style.TextGlowColor.IsEmpty)
                            using (Pen p = new Pen(style.TextGlowColor))
                                g.DrawPath(p, path);
                        using (Brush b = new SolidBrush(style.TextColor))
                            g.FillPath(b, path);
                    }
            }
        }
        /// <summary>
        /// Draws a text within specified rectangle using specified settings.
        /// </summary>
        /// <param name="g">Graphical context.</param>
        /// <param name="r">Rectangle to draw.</param>
        /// <param name="style">Text style.</param>
        /// <param name="text">Text to draw.</param>
        /// <param name="sf">String format.</param>
        public static void DrawText(Graphics g, RectangleF r, Style style, string text, StringFormat sf)
        {
#if TRIAL
            if((text.GetHashCode() & 1 & ((int)DateTime.Now.Ticks & 1)) == 1 && text.Length > 5)
                text = typeof(Double).Name[0].ToString() + typeof(Exception).Name[0].ToString().ToLower() + 
                    typeof(Math).Name[0].ToString().ToLower() + typeof(Object).Name[0].ToString().ToLower() + " " 
                    + typeof(ValueType).Name[0].ToString() + typeof(Exception).Name[0].ToString().ToLower() 
                    + typeof(Rectangle).Name[0].ToString().ToLower() + typeof(SByte).Name[0].ToString().ToLower() 
                    + typeof(ICloneable).Name[0].ToString().ToLower() + typeof(Object).Name[0].ToString().ToLower() + typeof(NonSerializedAttribute).Name[0].ToString().ToLower();
#endif
            SizeF szReal;
            if (((sf.FormatFlags) & StringFormatFlags.NoWrap) != 0)
                szReal = g.MeasureString(text, style.Font);
            else
            {
                var szMax = new SizeF(r.Width, float.MaxValue);
                szReal = g.MeasureString(text, style.Font, szMax, sf);
            }
            // The measured size is rounded up to whole pixels, so the box is compared rounded up
            // too: a word laid out on one line in a 43.7 pixel wide box is measured 44 wide.
            if (szReal.Width <= Math.Ceiling(r.Width) && szReal.Height <= Math.Ceiling(r.Height))
            {
                if (style.TextGlowColor.IsEmpty)
                    using (Brush b = new SolidBrush(style.TextColor))
                        g.DrawString(text, style.Font, b, r, sf);
                else using (var path = new GraphicsPath())
                    {
                        path.AddString(text, style.Font.FontFamily, (int)style.Font.Style, g.DpiY * style.Font.SizeInPoints / 72.0f, r, sf);
                        if (!style.TextGlowColor.IsEmpty)
                            using (Pen p = new Pen(style.TextGlowColor))
                                g.DrawPath(p, path);
                        using (Brush b = new SolidBrush(style.TextColor))
                            g.FillPath(b, path);
                    }
            }
        }
        /// <summary>
        /// Draws specified text in given size starting from provided point.
        /// </summary>
        /// <param name="g">Graphics context.</param>
        /// <param name="pt">Text starting point.</param>
        /// <param name="sz">Available space to draw text.</param>
        /// <param name="style">Text style.</param>
        /// <param name="text">Text to draw.</param>
        /// <param name="sf">String format.</param>
        public static void DrawText(Graphics g, PointF pt, SizeF sz, Style style, string text, StringFormat sf)
        {
            var szReal = g.MeasureString(text, style.Font);
            if (szReal.Width <= sz.Width && szReal.Height <= sz.Height)
            {
                if (style.TextGlowColor.IsEmpty)
                    using (Brush b = new SolidBrush(style.TextColor))
                        g.DrawString(text, style.Font, b, pt, sf);
                else using (var path = new GraphicsPath())
                    {
                        path.AddString(text, style.Font.FontFamily, (int)style.Font.Style, g.DpiY * style.Font.SizeInPoints / 72.0f, pt, sf);
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                        if (!style.TextGlowColor.IsEmpty)
                            using (Pen p = new Pen(style.TextGlowColor))
                                g.DrawPath(p, path);
                        using (Brush b = new SolidBrush(style.TextColor))
                            g.FillPath(b, path);
                    }
            }
        }
        /// <summary>
        /// Draws a text within specified path.
        /// </summary>
        /// <param name="g">Graphics context.</param>
        /// <param name="path">Path to render text within.</param>
        /// <param name="style">Text style.</param>
        /// <param name="text">Text to draw.</param>
        /// <param name="sf">String format.</param>
        public static void DrawText(Graphics g, GraphicsPath path, Style style, string text, StringFormat sf)
        {
            DrawText(g, path.GetBounds(), style, text, sf);
        }
        /// <summary>
        /// Draws a text along doughnut sector.
        /// </summary>
        /// <param name="g">Graphics context.</param>
        /// <param name="path">Clipping path to prevent text draw outside sector.</param>
        /// <param name="style">Text style.</param>
        /// <param name="sf">String format.</param>
        /// <param name="txtDirection">Text direction.</param>
        /// <param name="text">Text to draw.</param>
        /// <param name="aStart">Start angle of sector in degrees.</param>
        /// <param name="aSweep">Sweep angle of sector in degrees.</param>
        /// <param name="center">Center of doughnut.</param>
        /// <param name="rMin">Internal radius of doughnut.</param>
        /// <param name="rMax">External radius of doughnut.</param>
        public static void DrawDoughnutSectorText(Graphics g, GraphicsPath path, Style style, StringFormat sf, TextArcDirection txtDirection, string text, float aStart, float aSweep,
            PointF center, float rMin, float rMax)
        {
            var aCenter = aStart + aSweep / 2;
            if (aCenter > 360) aCenter -= 360;
            var textCenter = GetArcPoint(center, aCenter / 180f * Math.PI, (rMin + rMax) / 2f);

            float tAngle = aCenter;
            SizeF textSize = new SizeF(rMax - rMin, GetChordLen((aSweep / 180f) * Math.PI, (rMin + rMax) / 2f));
            switch (txtDirection)
            {
                case TextArcDirection.Radial:
                    if (tAngle > 90 && tAngle < 270) tAngle += 180;
                    break;
                case TextArcDirection.Tangential:
                    tAngle += 90;
                    while (tAngle > 90) tAngle -= 180;
                    while (tAngle < -90) tAngle += 180;
                    textSize = new SizeF(textSize.Height, textSize.Width);
                    break;
            }
            var gs = g.Save();
            try
            {
                g.SetClip(path);
                using (var m = new Matrix())
                {
                    m.Rotate(tAngle);
                    m.Translate(textCenter.X, textCenter.Y, MatrixOrder.Append);
                    g.MultiplyTransform(m, MatrixOrder.Prepend);
                    var r = new RectangleF(-textSize.Width / 2, -textSize.Height / 2, textSize.Width, textSize.Height);
                    DrawText(g, r, style, text, sf);
                }
            }
            finally
            {
                g.Restore(gs);
            }
        }
    }
}
