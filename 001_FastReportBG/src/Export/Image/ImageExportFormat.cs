/*
 * Image file formats available for chart export.
 */
namespace FastReport.BG.Export.Image
{
    public enum ImageExportFormat
    {
        Bmp,
        Png,
        Jpeg,
        Gif,
        Tiff,
        Metafile,
    }
}
