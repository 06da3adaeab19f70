/*
 * Maps each predefined palette type to a fixed list of colours built from packed 0xRRGGBB integers
 * by FromRgb. The semi-transparent palette passes that list through WithAlpha to lower its
 * opacity. Every call builds a fresh array, so a caller may change the returned colours without
 * affecting later calls.
 */
using System.Drawing;

namespace FastReport.BG.Styling
{
    /// <summary>
    /// The colour tables of the predefined palettes.
    /// </summary>
    public static class PaletteColors
    {
        /// <summary>
        /// Each int is read as a packed ARGB colour whose alpha byte is zero for these six-digit
        /// values. Color.FromArgb(255, ...) keeps red, green and blue and forces full opacity,
        /// because a zero alpha would draw nothing. Example: 0x123456 keeps red 0x12, green 0x34
        /// and blue 0x56 and gains alpha 255.
        /// </summary>
        private static Color[] FromRgb(params int[] rgb)
        {
            Color[] colors = new Color[rgb.Length];
            for (int i = 0; i < rgb.Length; i++)
                colors[i] = Color.FromArgb(255, Color.FromArgb(rgb[i]));
            return colors;
        }

        /// <summary>
        /// Overwrites the alpha of every entry in the array passed in and returns that same array,
        /// not a copy. Alpha must lie in 0 to 255, or Color.FromArgb throws.
        /// </summary>
        private static Color[] WithAlpha(int alpha, Color[] colors)
        {
            for (int i = 0; i < colors.Length; i++)
                colors[i] = Color.FromArgb(alpha, colors[i]);
            return colors;
        }

        /// <summary>
        /// Gets a new array with the colours of the specified palette; Custom has none.
        /// </summary>
        public static Color[] GetPaletteColors(PaletteType type)
        {
            // The lists differ in length, from 10 to 20 entries, so a caller cycling through
            // colours must take the count from the returned array's Length.
            switch (type)
            {
                case PaletteType.Bright:
                    return FromRgb(0x008000, 0x0000FF, 0x800080, 0x00FF00, 0xFF00FF, 0x008080, 0xFFFF00, 0x808080, 0x00FFFF, 0x000080, 0x800000, 0xFF0000, 0x808000, 0xC0C0C0, 0xFF6347, 0xFFE4B5);
                case PaletteType.Grayscale:
                    return FromRgb(0xC8C8C8, 0xBDBDBD, 0xB2B2B2, 0xA7A7A7, 0x9C9C9C, 0x919191, 0x868686, 0x7B7B7B, 0x707070, 0x656565, 0x5A5A5A, 0x4F4F4F, 0x444444, 0x393939, 0x2E2E2E, 0x232323);
                case PaletteType.OfficeColorful1:
                    return FromRgb(0x4472C4, 0xED7D31, 0xA5A5A5, 0xFFC000, 0x5B9BD5, 0x70AD47, 0x264478, 0x9E480E, 0x636363, 0x997300);
                case PaletteType.OfficeColorful2:
                    return FromRgb(0x4F81BD, 0xC0504D, 0x9BBB59, 0x8064A2, 0x4BACC6, 0xF79646, 0x2C4D75, 0x772C2A, 0x5F7530, 0x4D3B62);
                case PaletteType.OfficeColorful3:
                    return FromRgb(0x5B9BD5, 0xA5A5A5, 0x4472C4, 0x255E91, 0x636363, 0x264478, 0x7CAFDD, 0xB7B7B7, 0x698ED0, 0x327DC2);
                case PaletteType.OfficeColorful4:
                    return FromRgb(0x70AD47, 0xFFC000, 0xED7D31, 0xA5A5A5, 0x5B9BD5, 0x4472C4, 0x43682B, 0x997300, 0x9E480E, 0x636363);
                case PaletteType.Tableu10:
                    return FromRgb(0x1F77B4, 0xFF7F0E, 0x2CA02C, 0xD62728, 0x9467BD, 0x8C564B, 0xE377C2, 0x7F7F7F, 0xBCBD22, 0x17BECF);
                case PaletteType.Tableu20:
                    return FromRgb(0x1F77B4, 0xAEC7E8, 0xFF7F0E, 0xFFBB78, 0x2CA02C, 0x98DF8A, 0xD62728, 0xFF9896, 0x9467BD, 0xC5B0D5,
                        0x8C564B, 0xC49C94, 0xE377C2, 0xF7B6D2, 0x7F7F7F, 0xC7C7C7, 0xBCBD22, 0xDBDB8D, 0x17BECF, 0x9EDAE5);
                case PaletteType.Light:
                    return FromRgb(0xE6E6FA, 0xFFF0F5, 0xFFDAB9, 0xFFFACD, 0xFFE4E1, 0xF0FFF0, 0xF0F8FF, 0xF5F5F5, 0xFAEBD7, 0xE0FFFF);
                case PaletteType.Pastel:
                    return FromRgb(0x87CEEB, 0x32CD32, 0xBA55D3, 0xF08080, 0x4682B4, 0x9ACD32, 0x40E0D0, 0xFF69B4, 0xF0E68C, 0xD2B48C, 0x8FBC8B, 0x6495ED, 0xDDA0DD, 0x5F9EA0, 0xFFDAB9, 0xFFA07A);
                case PaletteType.EarthTones:
                    return FromRgb(0xFF8000, 0xB8860B, 0xC04000, 0x6B8E23, 0xCD853F, 0xC0C000, 0x228B22, 0xD2691E, 0x808000, 0x20B2AA, 0xF4A460, 0x00C000, 0x8FBC8B, 0xB22222, 0x8B4513, 0xC00000);
                case PaletteType.SemiTransparent:
                    // Alpha 150 of 255 leaves these colours about 59 percent opaque, so whatever
                    // lies beneath them shows through.
                    return WithAlpha(150, FromRgb(0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0x00FFFF, 0xFF00FF, 0xAA7814, 0x0000FF, 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0xFF00FF, 0xAA7814));
                case PaletteType.Berry:
                    return FromRgb(0x8A2BE2, 0xBA55D3, 0x4169E1, 0xC71585, 0x0000FF, 0x8A2BE2, 0xDA70D6, 0x7B68EE, 0xC000C0, 0x0000CD, 0x800080);
                case PaletteType.Chocolate:
                    return FromRgb(0xA0522D, 0xD2691E, 0x8B0000, 0xCD853F, 0xA52A2A, 0xF4A460, 0x8B4513, 0xC04000, 0xB22222, 0xB65C3A);
                case PaletteType.Fire:
                    return FromRgb(0xFFD700, 0xFF0000, 0xFF1493, 0xDC143C, 0xFF8C00, 0xFF00FF, 0xFFFF00, 0xFF4500, 0xC71585, 0xDDE221);
                case PaletteType.SeaGreen:
                    return FromRgb(0x2E8B57, 0x66CDAA, 0x4682B4, 0x008B8B, 0x5F9EA0, 0x3CB371, 0x48D1CC, 0xB0C4DE, 0xFFFFFF, 0x87CEEB);
                case PaletteType.BrightPastel:
                    return FromRgb(0x418CF0, 0xFCB441, 0xE0400A, 0x056492, 0xBFBFBF, 0x1A3B69, 0xFFE382, 0x129CDD, 0xCA6B4B, 0x005CDB, 0xF3D288, 0x506381, 0xF1B9A8, 0xE0830A, 0x7893BE);
                // Custom and any value without a case get an empty array, never null, so callers
                // must cope with zero colours.
                default:
                    return new Color[0];
            }
        }
    }
}
