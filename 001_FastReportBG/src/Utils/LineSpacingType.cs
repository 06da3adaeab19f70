/*
 * Line spacing rules: single, at least, exactly, or a multiple.
 */
namespace FastReport.BG.Utils
{
    public enum LineSpacingType
    {
        Single,
        AtLeast,
        Exactly,
        Multiple
    }
}
