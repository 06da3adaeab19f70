using System;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Format
{
  /// <summary>
  /// Formats a value with a .NET format string (for example "#0.##"); an empty format gives the
  /// value's own text.
  /// </summary>
  public class CustomFormat
  {
    /// <summary>The format string applied to numbers and dates.</summary>
    public string Format { get; set; } = "";

    /// <summary>Returns the value as text in this format; texts and empty values stay as they are.</summary>
    public string FormatValue(Variant v)
    {
      if (string.IsNullOrEmpty(Format))
        return v.ToString();
      if (v.IsNumeric)
        return ((double)v).ToString(Format);
      if (v.IsDateTime)
        return ((DateTime)v).ToString(Format);
      return v.ToString();
    }
  }
}
