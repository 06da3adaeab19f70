/*
 * Selects a chart color palette: seventeen named palettes plus a final Custom entry.
 */
namespace FastReport.BG.Styling
{
    public enum PaletteType
    {
        Bright,
        Grayscale,
        OfficeColorful1,
        OfficeColorful2,
        OfficeColorful3,
        OfficeColorful4,
        Tableu10,
        Tableu20,
        Light,
        Pastel,
        EarthTones,
        SemiTransparent,
        Berry,
        Chocolate,
        Fire,
        SeaGreen,
        BrightPastel,
        Custom
    }
}
