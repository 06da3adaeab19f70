namespace FastReport.BG.Utils
{
    /// <summary>
    /// Paragraph settings of the HTML text renderer.
    /// </summary>
    public class ParagraphFormat
    {
        /// <summary>
        /// Gets or sets the line spacing: a factor for Multiple, else pixels.
        /// </summary>
        public float LineSpacing { get; set; } = 1;

        /// <summary>
        /// Gets or sets how <see cref="LineSpacing"/> is applied.
        /// </summary>
        public LineSpacingType LineSpacingType { get; set; } = LineSpacingType.Single;

        /// <summary>
        /// Returns a copy whose pixel spacing is multiplied by the scale; a Multiple factor is kept.
        /// </summary>
        public ParagraphFormat MultipleScale(float scale)
        {
            ParagraphFormat result = new ParagraphFormat();
            result.LineSpacingType = LineSpacingType;
            result.LineSpacing = LineSpacingType == LineSpacingType.Multiple ? LineSpacing : LineSpacing * scale;
            return result;
        }
    }
}
