/*
 * Parses a small HTML subset once, in the constructor, into lines of measured pieces, each a word
 * or a space with its own font and colour. CalcWidth and CalcHeight read those lines, and Draw
 * paints them. Nested style and font tags are tracked with stacks whose tops give the current
 * style and colour. Fonts are created on demand, cached by style and owned by the renderer, so
 * Dispose must follow the last Draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;

namespace FastReport.BG.Utils
{
    /// <summary>
    /// Lays out and draws text with simple HTML tags: b, i, u, s, br and font color.
    /// </summary>
    public class HtmlTextRenderer : IDisposable
    {
        /// <summary>
        /// A measured run of text; X is its offset from the line's left edge and Width its measured
        /// width.
        /// </summary>
        private class Piece
        {
            public string Text;
            public Font Font;
            public Color Color;
            public float X, Width;
        }

        /// <summary>
        /// Width is the sum of its pieces' widths; Height is the tallest font on the line, later
        /// adjusted for line spacing.
        /// </summary>
        private class Line
        {
            public readonly List<Piece> Pieces = new List<Piece>();
            public float Width, Height;
        }

        /// <summary>
        /// Alternatives in order: a tag with slash, name and attributes in groups 1 to 3, a word
        /// with its trailing whitespace, a whitespace run, or a lone '&lt;' that starts no complete
        /// tag, so every character of the text lands in some token.
        /// </summary>
        private static readonly Regex tokens = new Regex(@"<(/?)(\w+)([^>]*)>|[^<\s]+\s*|\s+|<", RegexOptions.Compiled);
        /// <summary>
        /// Captures the value after color=, quoted or not, up to the first character that is
        /// neither a word character nor '#'.
        /// </summary>
        private static readonly Regex colorAttr = new Regex(@"color\s*=\s*[""']?([#\w]+)", RegexOptions.IgnoreCase);

        private readonly Graphics g;
        private readonly RectangleF rect;
        private readonly StringFormat format;
        private readonly HorzAlign horzAlign;
        private readonly VertAlign vertAlign;
        private readonly List<Line> lines = new List<Line>();
        /// <summary>
        /// Keyed by style alone, because every lookup uses the same name and scaled size.
        /// </summary>
        private readonly Dictionary<FontStyle, Font> fonts = new Dictionary<FontStyle, Font>();

        /// <summary>
        /// Lays out the text in the rectangle, wrapping words at its width.
        /// </summary>
        public HtmlTextRenderer(string text, Graphics g, string fontName, float size, FontStyle style,
            Color color, Color underlineColor, RectangleF rect, bool underlines, StringFormat format,
            HorzAlign horzAlign, VertAlign vertAlign, ParagraphFormat paragraphFormat, bool forceJustify,
            float scale, float fontScale, InlineImageCache cache, bool isPrinting)
        {
            this.g = g;
            this.rect = rect;
            // MeasureTrailingSpaces lets a word's trailing space count in its width, and NoWrap
            // keeps each piece on one line because wrapping is done by hand here.
            this.format = new StringFormat(StringFormat.GenericTypographic);
            this.format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            this.horzAlign = horzAlign;
            this.vertAlign = vertAlign;

            var styles = new Stack<FontStyle>();
            var colors = new Stack<Color>();
            // The bottom entries hold the base style and colour and are never popped.
            styles.Push(style);
            colors.Push(color);
            Line line = new Line();
            lines.Add(line);

            foreach (Match m in tokens.Matches(text ?? ""))
            {
                if (m.Groups[2].Success)
                {
                    string tag = m.Groups[2].Value.ToLowerInvariant();
                    bool close = m.Groups[1].Value == "/";
                    FontStyle flag = tag == "b" ? FontStyle.Bold : tag == "i" ? FontStyle.Italic :
                        tag == "u" ? FontStyle.Underline : tag == "s" ? FontStyle.Strikeout : FontStyle.Regular;
                    if (tag == "br")
                    {
                        // br ends the line at once; the empty line that follows still gets a
                        // height in FinishLine, so two br tags leave a blank line.
                        FinishLine(line, fontName, size * fontScale, styles.Peek());
                        line = new Line();
                        lines.Add(line);
                    }
                    else if (flag != FontStyle.Regular)
                    {
                        // Example: <b><i> stacks Bold and then Bold|Italic. A close tag pops the
                        // top entry whichever tag pushed it, and a close with only the base entry
                        // left is ignored.
                        if (close && styles.Count > 1) styles.Pop();
                        else if (!close) styles.Push(styles.Peek() | flag);
                    }
                    else if (tag == "font")
                    {
                        if (close && colors.Count > 1) colors.Pop();
                        else if (!close)
                        {
                            Match c = colorAttr.Match(m.Groups[3].Value);
                            // Without a colour attribute the current colour is pushed again, so
                            // the matching close still pops exactly one entry.
                            colors.Push(c.Success ? ColorTranslator.FromHtml(c.Groups[1].Value) : colors.Peek());
                        }
                    }
                    // Tags other than these are skipped without effect.
                    continue;
                }

                // Whitespace runs collapse to one space and entities such as &amp; are decoded, so
                // a token becomes a word, a word plus one space, or a single space.
                string word = System.Net.WebUtility.HtmlDecode(Regex.Replace(m.Value, @"\s+", " "));
                // A space at the start of a line is dropped.
                if (word == " " && line.Pieces.Count == 0)
                    continue;
                Font font = GetFont(fontName, size * fontScale, styles.Peek());
                float w = g.MeasureString(word, font, PointF.Empty, this.format).Width;
                // Wrapping needs a piece already on the line, so a word wider than the rectangle
                // sits alone on its line and runs past it. Example: rect.Width 100, line at 80 and
                // a word 30 wide give 110 > 100, so the word starts a new line.
                if (line.Pieces.Count > 0 && line.Width + w > rect.Width)
                {
                    FinishLine(line, fontName, size * fontScale, styles.Peek());
                    line = new Line();
                    lines.Add(line);
                    // A space that would cause the wrap is dropped rather than starting the new
                    // line.
                    if (word == " ")
                        continue;
                }
                line.Pieces.Add(new Piece { Text = word, Font = font, Color = colors.Peek(), X = line.Width, Width = w });
                line.Width += w;
            }
            FinishLine(line, fontName, size * fontScale, styles.Peek());

            if (paragraphFormat != null && paragraphFormat.LineSpacingType != LineSpacingType.Single)
                foreach (Line l in lines)
                    l.Height = paragraphFormat.LineSpacingType == LineSpacingType.Multiple ? l.Height * paragraphFormat.LineSpacing :
                        paragraphFormat.LineSpacingType == LineSpacingType.Exactly ? paragraphFormat.LineSpacing : Math.Max(l.Height, paragraphFormat.LineSpacing);
        }

        private Font GetFont(string name, float size, FontStyle style)
        {
            if (!fonts.TryGetValue(style, out Font font))
            {
                // Each style's font is made once and released only in Dispose, because pieces keep
                // referring to it until drawing.
                font = new Font(name, size, style);
                fonts[style] = font;
            }
            return font;
        }

        private void FinishLine(Line line, string fontName, float size, FontStyle style)
        {
            // A trailing space takes no room, and an empty line keeps the height of the current font.
            if (line.Pieces.Count > 0 && line.Pieces[line.Pieces.Count - 1].Text == " ")
            {
                line.Width -= line.Pieces[line.Pieces.Count - 1].Width;
                line.Pieces.RemoveAt(line.Pieces.Count - 1);
            }
            // Height is the tallest of the current font and every piece's font, so a line with a
            // taller styled word grows to fit it.
            line.Height = GetFont(fontName, size, style).GetHeight(g);
            foreach (Piece p in line.Pieces)
                line.Height = Math.Max(line.Height, p.Font.GetHeight(g));
        }

        /// <summary>
        /// Gets the width of the widest line.
        /// </summary>
        public float CalcWidth()
        {
            float width = 0;
            foreach (Line line in lines)
                width = Math.Max(width, line.Width);
            return width;
        }

        /// <summary>
        /// Gets the height of all lines.
        /// </summary>
        public float CalcHeight()
        {
            float height = 0;
            foreach (Line line in lines)
                height += line.Height;
            return height;
        }

        /// <summary>
        /// Draws the text in the rectangle with the chosen alignment.
        /// </summary>
        public void Draw()
        {
            float y = rect.Top;
            // Offsets use the total text height, so text taller than the rectangle gets a negative
            // offset and extends past its edges.
            if (vertAlign == VertAlign.Center)
                y += (rect.Height - CalcHeight()) / 2;
            else if (vertAlign == VertAlign.Bottom)
                y += rect.Height - CalcHeight();

            foreach (Line line in lines)
            {
                float x = rect.Left;
                if (horzAlign == HorzAlign.Center)
                    x += (rect.Width - line.Width) / 2;
                else if (horzAlign == HorzAlign.Right)
                    x += rect.Width - line.Width;
                // Each piece is drawn at the line's bottom minus its own font height, so pieces of
                // different heights share a bottom edge; each brush is disposed right after use.
                foreach (Piece p in line.Pieces)
                    using (Brush brush = new SolidBrush(p.Color))
                        g.DrawString(p.Text, p.Font, brush, x + p.X, y + line.Height - p.Font.GetHeight(g), format);
                y += line.Height;
            }
        }

        /// <summary>
        /// Releases the fonts made for the text.
        /// </summary>
        public void Dispose()
        {
            // Only objects made here are released; the Graphics stays with the caller.
            foreach (Font font in fonts.Values)
                font.Dispose();
            fonts.Clear();
            format.Dispose();
        }
    }
}
