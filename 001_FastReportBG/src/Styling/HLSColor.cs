using System;
using System.Drawing;

namespace FastReport.BG.Styling
{
    /// <summary>
    /// Defines information about the hue-luminance-saturation (HLS) color model.
    /// </summary>
    public struct HLSColor
    {
        /// <summary>
        /// Indicate the "position" of a color within a continuous spectrum.
        /// </summary>
        public double hue;
        /// <summary>
        /// Indicate the relative brightness of a color.
        /// </summary>
        public double luminosity;
        /// <summary>
        /// Indicate the "pureness" or "richness" of a color.
        /// </summary>
        public double saturation;
        /// <summary>
        /// Constructs HLS object from specified color.
        /// </summary>
        /// <param name="rgb">Color to make HLS from.</param>
        public HLSColor(Color rgb)
        {
            // Scales hue from degrees to 0..1, matching the 1/3 offsets used in ToColor.
            hue = rgb.GetHue() / 360.0;
            luminosity = rgb.GetBrightness();
            saturation = rgb.GetSaturation();
        }
        /// <summary>
        /// Makes highlighted color from specified color and concrete luminosity.
        /// </summary>
        /// <param name="rgb">Base color.</param>
        /// <param name="luminosity">Luminosity to apply to base color.</param>
        /// <returns>Highlighted color.</returns>
        public static Color GetHighlightColor(Color rgb, double luminosity)
        {
            var res = new HLSColor(rgb);
            // Clamps the shifted luminosity to 0..1. For example, 0.9 + 0.3 gives 1, which is
            // white.
            res.luminosity = Math.Max(0, Math.Min(1, res.luminosity + luminosity));
            return res.ToColor();
        }
        /// <summary>
        /// Makes RGB color from given HLS values.
        /// </summary>
        /// <returns>RGB color with values derived from HLS.</returns>
        public Color ToColor()
        {
            double r = 0.0;
            double g = 0.0;
            double b = 0.0;
            // A luminosity of zero or below gives black.
            if (luminosity > 0.0)
            {
                // Zero saturation is a grey with every channel equal to the luminosity.
                if (saturation == 0.0)
                {
                    var br = luminosity;
                    b = br;
                    g = br;
                    r = br;
                }
                else
                {
                    // For luminosity 0.25 and saturation 0.5, temp2 = 0.375 and temp1 = 0.125.
                    // Each channel then lies between these two values.
                    double temp2 = (luminosity < 0.5) ? (luminosity * (1.0 + saturation)) : ((luminosity + saturation) - (luminosity * saturation));
                    double temp1 = 2.0 * luminosity - temp2;
                    r = GetColorComponent(temp1, temp2, hue + 1.0 / 3.0);
                    g = GetColorComponent(temp1, temp2, hue);
                    b = GetColorComponent(temp1, temp2, hue - 1.0 / 3.0);
                }
            }
            // The cast truncates, so 0.5 becomes 127, not 128.
            return Color.FromArgb((int)(255 * r), (int)(255 * g), (int)(255 * b));

        }
        private static double GetColorComponent(double temp1, double temp2, double temp3)
        {
            temp3 = MoveIntoRange(temp3);
            if (temp3 < (1.0 / 6.0))
                return temp1 + ((temp2 - temp1) * 6.0 * temp3);
            if (temp3 < 0.5)
                return temp2;
            if (temp3 < (2.0 / 3.0))
                return temp1 + ((temp2 - temp1) * ((2.0 / 3.0) - temp3) * 6.0);
            return temp1;
        }
        private static double MoveIntoRange(double temp3)
        {
            // A single wrap is enough because hue is in 0..1 and the offsets are ±1/3.
            if (temp3 < 0.0) temp3++;
            else if (temp3 > 1.0) temp3--;
            return temp3;
        }

    }
}
