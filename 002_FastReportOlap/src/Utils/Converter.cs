using System.Globalization;
using System.Text;

namespace FastReport.Olap.Utils
{
  /// <summary>
  /// Conversions of values to text.
  /// </summary>
  public static class Converter
  {
    /// <summary>
    /// Escapes a text for a JSON string literal (without the quotes).
    /// </summary>
    public static string ToJson(string value)
    {
      if (string.IsNullOrEmpty(value))
        return "";
      StringBuilder sb = new StringBuilder(value.Length + 8);
      foreach (char c in value)
      {
        switch (c)
        {
          case '"': sb.Append("\\\""); break;
          case '\\': sb.Append("\\\\"); break;
          case '\n': sb.Append("\\n"); break;
          case '\r': sb.Append("\\r"); break;
          case '\t': sb.Append("\\t"); break;
          case '\b': sb.Append("\\b"); break;
          case '\f': sb.Append("\\f"); break;
          default:
            if (c < ' ' || c == '<' || c == '>' || c == '\u2028' || c == '\u2029')
              sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
            else
              sb.Append(c);
            break;
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Escapes the text of any value for a JSON string literal.
    /// </summary>
    public static string ToJson(object value)
    {
      return ToJson(value == null ? null : value.ToString());
    }

    /// <summary>
    /// Writes a value for a file: numbers and dates in the invariant culture, so they read back the same on any machine.
    /// </summary>
    public static string ToInvariantString(Variant value)
    {
      if (value.IsNumeric)
        return ((double)value).ToString("R", CultureInfo.InvariantCulture);
      if (value.IsDateTime)
        return ((System.DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
      return (string)value;
    }
  }
}
