using System;
using System.Drawing;

namespace FastReport.Olap.Utils
{
  /// <summary>
  /// Converts the colours and font styles of files written by the Delphi edition (VCL values) to
  /// and from .NET values.
  /// </summary>
  public static class VCLTypeConverter
  {
    /// <summary>A VCL font style set.</summary>
    [Flags]
    public enum VCLFontStyle
    {
      None = 0,
      Bold = 1,
      Italic = 2,
      Underline = 4,
      StrikeOut = 8
    }

    /// <summary>A VCL colour ($00BBGGRR) as an opaque .NET colour.</summary>
    public static Color GetNetColor(uint vclColor)
    {
      return Color.FromArgb((int)(vclColor & 0xFF), (int)((vclColor >> 8) & 0xFF), (int)((vclColor >> 16) & 0xFF));
    }

    /// <summary>A .NET colour as a VCL colour ($00BBGGRR).</summary>
    public static int GetVCLColor(Color color)
    {
      return color.R | (color.G << 8) | (color.B << 16);
    }

    public static FontStyle GetNetFontStyle(VCLFontStyle style)
    {
      FontStyle result = FontStyle.Regular;
      if ((style & VCLFontStyle.Bold) != 0)
        result |= FontStyle.Bold;
      if ((style & VCLFontStyle.Italic) != 0)
        result |= FontStyle.Italic;
      if ((style & VCLFontStyle.Underline) != 0)
        result |= FontStyle.Underline;
      if ((style & VCLFontStyle.StrikeOut) != 0)
        result |= FontStyle.Strikeout;
      return result;
    }

    public static VCLFontStyle GetVCLFontStyle(FontStyle style)
    {
      VCLFontStyle result = VCLFontStyle.None;
      if ((style & FontStyle.Bold) != 0)
        result |= VCLFontStyle.Bold;
      if ((style & FontStyle.Italic) != 0)
        result |= VCLFontStyle.Italic;
      if ((style & FontStyle.Underline) != 0)
        result |= VCLFontStyle.Underline;
      if ((style & FontStyle.Strikeout) != 0)
        result |= VCLFontStyle.StrikeOut;
      return result;
    }
  }
}
