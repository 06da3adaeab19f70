namespace FastReport.BG.Forms
{
    /// <summary>
    /// The palette editor of a bubble chart; <see cref="SunburstEditorForm"/> serves every
    /// hierarchical chart.
    /// </summary>
    public static class BubbleEditorForm
    {
        /// <summary>
        /// Shows the palette editor; the chart changes only on OK.
        /// </summary>
        public static bool Edit(Bubble.Bubble bubble)
        {
            return SunburstEditorForm.Edit(bubble);
        }
    }
}
