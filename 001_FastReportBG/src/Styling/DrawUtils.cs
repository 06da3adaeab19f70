using System.Drawing;

namespace FastReport.BG.Styling
{
    /// <summary>
    /// Shared drawing objects: the default chart font, the screen resolution and a graphics object
    /// for measuring text.
    /// </summary>
    public static class DrawUtils
    {
        private static Font defaultChartFont;
        private static Graphics measureGraphics;
        private static float screenDpi;

        /// <summary>
        /// Gets the font used by chart styles by default.
        /// </summary>
        public static Font DefaultChartFont
        {
            get
            {
                if (defaultChartFont == null)
                    defaultChartFont = new Font("Tahoma", 8.25f);
                return defaultChartFont;
            }
        }

        /// <summary>
        /// Gets a graphics object to measure text with.
        /// </summary>
        public static Graphics MeasureGraphics
        {
            get
            {
                if (measureGraphics == null)
                    measureGraphics = Graphics.FromImage(new Bitmap(1, 1));
                return measureGraphics;
            }
        }

        /// <summary>
        /// Gets the horizontal resolution of the screen, in dots per inch.
        /// </summary>
        public static float ScreenDpi
        {
            get
            {
                if (screenDpi == 0)
                    screenDpi = MeasureGraphics.DpiX;
                return screenDpi;
            }
        }
    }
}
