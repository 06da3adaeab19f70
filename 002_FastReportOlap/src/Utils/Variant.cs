using System;
using System.Globalization;

namespace FastReport.Olap.Utils
{
  /// <summary>
  /// A value of a cell or of a range bound: a string, a number, a date or nothing.
  /// </summary>
  public struct Variant : IComparable
  {
    private readonly object value;

    private Variant(object value)
    {
      this.value = value;
    }

    /// <summary>The value: string, double, DateTime or null.</summary>
    public object Value { get { return value; } }
    /// <summary>True when there is no value.</summary>
    public bool IsNull { get { return value == null; } }
    /// <summary>True when the value is a number.</summary>
    public bool IsNumeric { get { return value is double; } }
    /// <summary>True when the value is a date.</summary>
    public bool IsDateTime { get { return value is DateTime; } }
    /// <summary>True when the value is a string.</summary>
    public bool IsString { get { return value is string; } }

    /// <summary>Makes a variant of any supported value (numbers become double).</summary>
    public static Variant FromObject(object value)
    {
      if (value == null || value is DBNull)
        return new Variant(null);
      if (value is string || value is DateTime || value is double)
        return new Variant(value);
      if (value is Variant)
        return (Variant)value;
      if (value is IConvertible && !(value is char) && !(value is bool))
        return new Variant(Convert.ToDouble(value, CultureInfo.InvariantCulture));
      return new Variant(value.ToString());
    }

    /// <summary>From a string.</summary>
    public static implicit operator Variant(string value) { return new Variant(value); }
    /// <summary>From a number.</summary>
    public static implicit operator Variant(double value) { return new Variant(value); }
    /// <summary>From an integer.</summary>
    public static implicit operator Variant(int value) { return new Variant((double)value); }
    /// <summary>From a date.</summary>
    public static implicit operator Variant(DateTime value) { return new Variant(value); }

    /// <summary>To a string (null for no value).</summary>
    public static explicit operator string(Variant v) { return v.value == null ? null : v.ToString(); }

    /// <summary>To a number (0 for no value; strings are parsed).</summary>
    public static explicit operator double(Variant v)
    {
      if (v.value is double)
        return (double)v.value;
      if (v.value is DateTime)
        return ((DateTime)v.value).ToOADate();
      double d;
      if (v.value is string && double.TryParse((string)v.value, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
        return d;
      return 0;
    }

    /// <summary>To an integer.</summary>
    public static explicit operator int(Variant v) { return (int)Math.Round((double)v); }

    /// <summary>To a date (numbers are OLE dates; strings are parsed).</summary>
    public static explicit operator DateTime(Variant v)
    {
      if (v.value is DateTime)
        return (DateTime)v.value;
      if (v.value is double)
        return DateTime.FromOADate((double)v.value);
      DateTime d;
      if (v.value is string && DateTime.TryParse((string)v.value, CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
        return d;
      return DateTime.MinValue;
    }

    /// <summary>Equal values (numbers and dates by value, strings ordinal).</summary>
    public static bool operator ==(Variant a, Variant b) { return Equals(a.value, b.value); }
    /// <summary>Different values.</summary>
    public static bool operator !=(Variant a, Variant b) { return !Equals(a.value, b.value); }

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
      if (obj is Variant)
        return this == (Variant)obj;
      return Equals(value, FromObject(obj).value);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
      return value == null ? 0 : value.GetHashCode();
    }

    /// <summary>
    /// Orders values: no value first, then numbers, dates and strings (strings compared by the current culture).
    /// </summary>
    public int CompareTo(object obj)
    {
      object other = obj is Variant ? ((Variant)obj).value : FromObject(obj).value;
      int r1 = Rank(value), r2 = Rank(other);
      if (r1 != r2)
        return r1.CompareTo(r2);
      if (value == null)
        return 0;
      if (value is string)
        return string.Compare((string)value, (string)other, StringComparison.CurrentCulture);
      return ((IComparable)value).CompareTo(other);
    }

    private static int Rank(object v)
    {
      if (v == null) return 0;
      if (v is double) return 1;
      if (v is DateTime) return 2;
      return 3;
    }

    /// <summary>The value as text in the current culture.</summary>
    public override string ToString()
    {
      if (value == null)
        return "";
      if (value is DateTime)
      {
        DateTime d = (DateTime)value;
        return d.TimeOfDay == TimeSpan.Zero ? d.ToShortDateString() : d.ToString(CultureInfo.CurrentCulture);
      }
      if (value is double)
        return ((double)value).ToString(CultureInfo.CurrentCulture);
      return value.ToString();
    }
  }
}
