using System;
using System.Collections.Generic;
using System.Globalization;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Types
{
  /// <summary>What a range compares.</summary>
  public enum RangeCompareObject
  {
    /// <summary>Nothing: every value matches.</summary>
    None,
    /// <summary>Numbers.</summary>
    Value,
    /// <summary>Dates.</summary>
    Date,
    /// <summary>Texts.</summary>
    Text
  }

  /// <summary>Condition of a number or date range.</summary>
  public enum RangeValueCondition
  {
    /// <summary>Equal to the low bound.</summary>
    Equal,
    /// <summary>Not equal to the low bound.</summary>
    NotEqual,
    /// <summary>Greater than the low bound.</summary>
    Greater,
    /// <summary>Greater than or equal to the low bound.</summary>
    GreaterOrEqual,
    /// <summary>Less than the low bound.</summary>
    Less,
    /// <summary>Less than or equal to the low bound.</summary>
    LessOrEqual,
    /// <summary>From the low to the high bound.</summary>
    Between,
    /// <summary>Outside the low to high bounds.</summary>
    Beyond
  }

  /// <summary>Condition of a text range.</summary>
  public enum RangeTextCondition
  {
    /// <summary>Equal to the text.</summary>
    Equal,
    /// <summary>Not equal to the text.</summary>
    NotEqual,
    /// <summary>Contains the text.</summary>
    Contains,
    /// <summary>Does not contain the text.</summary>
    NotContains,
    /// <summary>Begins with the text.</summary>
    BeginsWith,
    /// <summary>Ends with the text.</summary>
    EndsWith
  }

  /// <summary>How a range joins the result of the ranges before it.</summary>
  public enum RangeBinaryOperator
  {
    /// <summary>Both must match.</summary>
    And,
    /// <summary>Either may match.</summary>
    Or
  }

  /// <summary>
  /// A condition on a value: a number or date range, or a text condition.
  /// </summary>
  public class Range
  {
    /// <summary>Captions of <see cref="RangeCompareObject"/>.</summary>
    public static readonly string[] CompareObjectStr = { "Strings,sRangeNone", "Strings,sRangeValue", "Strings,sRangeDate", "Strings,sRangeText" };
    /// <summary>Captions of <see cref="RangeValueCondition"/>.</summary>
    public static readonly string[] ValueConditionStr = { "Strings,sEqual", "Strings,sNotEqual", "Strings,sGreater", "Strings,sGreaterOrEqual", "Strings,sLess", "Strings,sLessOrEqual", "Strings,sBetween", "Strings,sBeyond" };
    /// <summary>Captions of <see cref="RangeTextCondition"/>.</summary>
    public static readonly string[] TextConditionStr = { "Strings,sEqual", "Strings,sNotEqual", "Strings,sContains", "Strings,sNotContains", "Strings,sBeginsWith", "Strings,sEndsWith" };

    private int updateCount;
    private bool changed;
    private RangeCompareObject compareObject;
    private RangeValueCondition valueCondition;
    private RangeTextCondition textCondition;
    private Variant lowRange;
    private Variant highRange;
    private string text = "";
    private bool ignoreCase;

    /// <summary>Raised when the range changed.</summary>
    public event EventHandler Changed;

    /// <summary>What the range compares.</summary>
    public RangeCompareObject CompareObject { get { return compareObject; } set { Set(ref compareObject, value); } }
    /// <summary>Condition for numbers and dates.</summary>
    public RangeValueCondition ValueCondition { get { return valueCondition; } set { Set(ref valueCondition, value); } }
    /// <summary>Condition for texts.</summary>
    public RangeTextCondition TextCondition { get { return textCondition; } set { Set(ref textCondition, value); } }
    /// <summary>Low bound (or the only one).</summary>
    public Variant LowRange { get { return lowRange; } set { Set(ref lowRange, value); } }
    /// <summary>High bound of Between and Beyond.</summary>
    public Variant HighRange { get { return highRange; } set { Set(ref highRange, value); } }
    /// <summary>Text of a text condition.</summary>
    public string Text { get { return text; } set { Set(ref text, value ?? ""); } }
    /// <summary>True to compare texts without case.</summary>
    public bool IgnoreCase { get { return ignoreCase; } set { Set(ref ignoreCase, value); } }

    /// <summary>Starts a batch of changes.</summary>
    public void BeginUpdate()
    {
      updateCount++;
    }

    /// <summary>Ends a batch of changes and raises one <see cref="Changed"/>.</summary>
    public void EndUpdate()
    {
      if (updateCount > 0 && --updateCount == 0 && changed)
      {
        changed = false;
        DoChanged();
      }
    }

    // Sets a field, and reports a change only when the value differs: the editors refresh
    // themselves on Changed and set the same values back.
    private void Set<T>(ref T field, T value)
    {
      if (!Equals(field, value))
      {
        field = value;
        DoChanged();
      }
    }

    private void DoChanged()
    {
      if (updateCount > 0)
        changed = true;
      else if (Changed != null)
        Changed(this, EventArgs.Empty);
    }

    /// <summary>Copies another range.</summary>
    public void Assign(Range range)
    {
      BeginUpdate();
      CompareObject = range.compareObject;
      ValueCondition = range.valueCondition;
      TextCondition = range.textCondition;
      LowRange = range.lowRange;
      HighRange = range.highRange;
      Text = range.text;
      IgnoreCase = range.ignoreCase;
      EndUpdate();
    }

    /// <summary>The condition as text, such as "greater than 100" or "contains abc".</summary>
    public override string ToString()
    {
      if (compareObject == RangeCompareObject.None)
        return Res.Get(CompareObjectStr[0]);
      if (compareObject == RangeCompareObject.Text)
        return Res.Get(TextConditionStr[(int)textCondition]) + " " + text;
      string s = Res.Get(ValueConditionStr[(int)valueCondition]) + " " + lowRange;
      if (valueCondition == RangeValueCondition.Between || valueCondition == RangeValueCondition.Beyond)
        s += " " + Res.Get("Strings,sAnd") + " " + highRange;
      return s;
    }

    /// <summary>Returns true when the value meets the condition.</summary>
    public bool Match(Variant value)
    {
      switch (compareObject)
      {
        case RangeCompareObject.Value:
          if (value.IsNull || (!value.IsNumeric && !value.IsString))
            return false;
          return MatchValue(((double)value).CompareTo((double)lowRange), ((double)value).CompareTo((double)highRange));
        case RangeCompareObject.Date:
          if (!value.IsDateTime)
            return false;
          return MatchValue(((DateTime)value).CompareTo((DateTime)lowRange), ((DateTime)value).CompareTo((DateTime)highRange));
        case RangeCompareObject.Text:
          return MatchText(value.ToString());
      }
      return true;
    }

    private bool MatchValue(int low, int high)
    {
      switch (valueCondition)
      {
        case RangeValueCondition.Equal: return low == 0;
        case RangeValueCondition.NotEqual: return low != 0;
        case RangeValueCondition.Greater: return low > 0;
        case RangeValueCondition.GreaterOrEqual: return low >= 0;
        case RangeValueCondition.Less: return low < 0;
        case RangeValueCondition.LessOrEqual: return low <= 0;
        case RangeValueCondition.Between: return low >= 0 && high <= 0;
        default: return low < 0 || high > 0;
      }
    }

    private bool MatchText(string s)
    {
      StringComparison c = ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
      switch (textCondition)
      {
        case RangeTextCondition.Equal: return string.Equals(s, text, c);
        case RangeTextCondition.NotEqual: return !string.Equals(s, text, c);
        case RangeTextCondition.Contains: return s.IndexOf(text, c) >= 0;
        case RangeTextCondition.NotContains: return s.IndexOf(text, c) < 0;
        case RangeTextCondition.BeginsWith: return s.StartsWith(text, c);
        default: return s.EndsWith(text, c);
      }
    }

    /// <summary>Writes the range into the properties of an item.</summary>
    public void Save(XmlItem item)
    {
      item.SetProp("CompareObject", compareObject.ToString());
      item.SetProp("ValueCondition", valueCondition.ToString());
      item.SetProp("TextCondition", textCondition.ToString());
      SaveBound(item, "LowRange", lowRange);
      SaveBound(item, "HighRange", highRange);
      item.SetProp("Text", text);
      item.SetBoolProp("IgnoreCase", ignoreCase);
    }

    private static void SaveBound(XmlItem item, string name, Variant v)
    {
      item.SetProp(name + "Type", v.IsNumeric ? "N" : v.IsDateTime ? "D" : v.IsString ? "S" : "");
      item.SetProp(name, v.IsNull ? "" : Converter.ToInvariantString(v));
    }

    private static Variant LoadBound(XmlItem item, string name)
    {
      string s = item.GetProp(name);
      switch (item.GetProp(name + "Type"))
      {
        case "N": return double.Parse(s, CultureInfo.InvariantCulture);
        case "D": return DateTime.Parse(s, CultureInfo.InvariantCulture);
        case "S": return s;
      }
      return new Variant();
    }

    /// <summary>Reads the range from the properties of an item.</summary>
    public void Load(XmlItem item)
    {
      BeginUpdate();
      RangeCompareObject co;
      Enum.TryParse(item.GetProp("CompareObject"), out co);
      CompareObject = co;
      RangeValueCondition vc;
      Enum.TryParse(item.GetProp("ValueCondition"), out vc);
      ValueCondition = vc;
      RangeTextCondition tc;
      Enum.TryParse(item.GetProp("TextCondition"), out tc);
      TextCondition = tc;
      LowRange = LoadBound(item, "LowRange");
      HighRange = LoadBound(item, "HighRange");
      Text = item.GetProp("Text");
      IgnoreCase = item.GetBoolProp("IgnoreCase");
      EndUpdate();
    }
  }

  /// <summary>
  /// A list of ranges joined left to right by And/Or.
  /// </summary>
  public class Ranges
  {
    private readonly List<Range> ranges = new List<Range>();
    private readonly List<RangeBinaryOperator> operators = new List<RangeBinaryOperator>();

    /// <summary>Raised when a range or an operator changed.</summary>
    public event EventHandler Changed;

    /// <summary>What the added ranges compare.</summary>
    public RangeCompareObject DefaultCompareObject { get; set; }

    /// <summary>Number of ranges.</summary>
    public int Count { get { return ranges.Count; } }

    /// <summary>The range at the given position.</summary>
    public Range this[int i] { get { return ranges[i]; } }

    /// <summary>Adds a range of the default kind (joined by Or).</summary>
    public void Add()
    {
      Range r = new Range() { CompareObject = DefaultCompareObject };
      r.Changed += (s, e) => DoChanged();
      ranges.Add(r);
      if (ranges.Count > 1)
        operators.Add(RangeBinaryOperator.Or);
      DoChanged();
    }

    /// <summary>Deletes the operator at the given position and the range it joins on: the range
    /// editor's delete button sits on the operator row above that range.</summary>
    public void Delete(int index)
    {
      ranges.RemoveAt(index + 1);
      operators.RemoveAt(index);
      DoChanged();
    }

    /// <summary>Returns the operator between the range at the position and the next one.</summary>
    public RangeBinaryOperator GetOperator(int i)
    {
      return operators[i];
    }

    /// <summary>Sets the operator between the range at the position and the next one.</summary>
    public void SetOperator(int index, RangeBinaryOperator binaryOperator)
    {
      operators[index] = binaryOperator;
      DoChanged();
    }

    /// <summary>Returns true when the value meets the ranges, evaluated left to right.</summary>
    public bool Match(Variant value)
    {
      if (ranges.Count == 0)
        return true;
      bool result = ranges[0].Match(value);
      for (int i = 1; i < ranges.Count; i++)
        result = operators[i - 1] == RangeBinaryOperator.And ? result && ranges[i].Match(value) : result || ranges[i].Match(value);
      return result;
    }

    private void DoChanged()
    {
      if (Changed != null)
        Changed(this, EventArgs.Empty);
    }
  }
}
