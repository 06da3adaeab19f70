using FastReport.Olap.Utils;

namespace FastReport.Olap.Format
{
  /// <summary>
  /// Formats a value with a .NET format string (for example "#0.##"); an empty format gives the
  /// value's own text.
  /// </summary>
  public class CustomFormat
  {
    /// <summary>The format string applied to numbers.</summary>
    public string Format { get; set; } = "";

    /// <summary>Returns the value as text in this format; other values give their own text.</summary>
    public string FormatValue(Variant v)
    {
      return v.IsNumeric && !string.IsNullOrEmpty(Format) ? ((double)v).ToString(Format) : v.ToString();
    }
  }
}
