namespace FastReport.Olap.Types
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using FastReport.Olap.Utils;

  /// <summary>
  /// What a range compares: nothing (every value matches), a number, a date or a text.
  /// </summary>
  public enum RangeCompareObject
  {
    /// <summary>No condition.</summary>
    None,
    /// <summary>A number.</summary>
    Value,
    /// <summary>A date.</summary>
    Date,
    /// <summary>A text.</summary>
    Text
  }

  /// <summary>
  /// The condition of a number or date range.
  /// </summary>
  public enum RangeValueCondition
  {
    /// <summary>Equal to the low bound.</summary>
    Equal,
    /// <summary>Not equal to the low bound.</summary>
    NotEqual,
    /// <summary>Less than the low bound.</summary>
    Less,
    /// <summary>Less than or equal to the low bound.</summary>
    LessOrEqual,
    /// <summary>Greater than the low bound.</summary>
    Greater,
    /// <summary>Greater than or equal to the low bound.</summary>
    GreaterOrEqual,
    /// <summary>From the low bound to the high bound, both included.</summary>
    Between,
    /// <summary>Below the low bound or above the high bound.</summary>
    Beyond
  }

  /// <summary>
  /// The condition of a text range.
  /// </summary>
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
    /// <summary>Starts with the text.</summary>
    StartsWith,
    /// <summary>Ends with the text.</summary>
    EndsWith
  }

  /// <summary>
  /// How two neighbouring ranges of <see cref="Ranges"/> combine.
  /// </summary>
  public enum RangeBinaryOperator
  {
    /// <summary>Both must match.</summary>
    And,
    /// <summary>Either may match.</summary>
    Or
  }

  /// <summary>
  /// One condition on a value: a number or date compared with LowRange (and HighRange for Between
  /// and Beyond), or a text compared with Text.
  /// </summary>
  public class Range
  {
    /// <summary>Resource names of the <see cref="RangeCompareObject"/> values, in enum order.</summary>
    public static string[] CompareObjectStr = new string[] {
      "Strings,sRangeNone", "Strings,sRangeValue", "Strings,sRangeDate", "Strings,sRangeText" };
    /// <summary>Resource names of the <see cref="RangeValueCondition"/> values, in enum order.</summary>
    public static string[] ValueConditionStr = new string[] {
      "Strings,sRangeEqual", "Strings,sRangeNotEqual", "Strings,sRangeLess", "Strings,sRangeLessOrEqual",
      "Strings,sRangeGreater", "Strings,sRangeGreaterOrEqual", "Strings,sRangeBetween", "Strings,sRangeBeyond" };
    /// <summary>Resource names of the <see cref="RangeTextCondition"/> values, in enum order.</summary>
    public static string[] TextConditionStr = new string[] {
      "Strings,sRangeEqual", "Strings,sRangeNotEqual", "Strings,sRangeContains", "Strings,sRangeNotContains",
      "Strings,sRangeStartsWith", "Strings,sRangeEndsWith" };

    private RangeCompareObject compareObject;
    private RangeValueCondition valueCondition = RangeValueCondition.Between;
    private RangeTextCondition textCondition;
    private bool ignoreCase = true;
    private Variant lowRange;
    private Variant highRange;
    private string text = "";
    private int updateCount;
    private bool changed;

    /// <summary>Raised after a change (once per outer BeginUpdate/EndUpdate pair).</summary>
    public event EventHandler Changed;

    /// <summary>What the range compares.</summary>
    public RangeCompareObject CompareObject
    {
      get { return compareObject; }
      set { if (compareObject != value) { compareObject = value; DoChange(); } }
    }

    /// <summary>The condition used for numbers and dates.</summary>
    public RangeValueCondition ValueCondition
    {
      get { return valueCondition; }
      set { if (valueCondition != value) { valueCondition = value; DoChange(); } }
    }

    /// <summary>The condition used for texts.</summary>
    public RangeTextCondition TextCondition
    {
      get { return textCondition; }
      set { if (textCondition != value) { textCondition = value; DoChange(); } }
    }

    /// <summary>True when texts are compared without regard to case.</summary>
    public bool IgnoreCase
    {
      get { return ignoreCase; }
      set { if (ignoreCase != value) { ignoreCase = value; DoChange(); } }
    }

    /// <summary>The low bound: a number, a date or no value.</summary>
    public Variant LowRange
    {
      get { return lowRange; }
      set { if (lowRange != value) { lowRange = value; DoChange(); } }
    }

    /// <summary>The high bound of Between and Beyond: a number, a date or no value.</summary>
    public Variant HighRange
    {
      get { return highRange; }
      set { if (highRange != value) { highRange = value; DoChange(); } }
    }

    /// <summary>The text of a text condition.</summary>
    public string Text
    {
      get { return text; }
      set { if (text != (value ?? "")) { text = value ?? ""; DoChange(); } }
    }

    /// <summary>Starts a batch of changes; Changed is raised once by the matching EndUpdate.</summary>
    public void BeginUpdate()
    {
      updateCount++;
    }

    /// <summary>Ends a batch of changes.</summary>
    public void EndUpdate()
    {
      if (updateCount > 0 && --updateCount == 0 && changed)
        DoChange();
    }

    private void DoChange()
    {
      changed = true;
      if (updateCount > 0)
        return;
      changed = false;
      if (Changed != null)
        Changed(this, EventArgs.Empty);
    }

    /// <summary>Copies every setting of another range.</summary>
    public void Assign(Range range)
    {
      BeginUpdate();
      CompareObject = range.compareObject;
      ValueCondition = range.valueCondition;
      TextCondition = range.textCondition;
      IgnoreCase = range.ignoreCase;
      LowRange = range.lowRange;
      HighRange = range.highRange;
      Text = range.text;
      EndUpdate();
    }

    /// <summary>Returns true when the value meets the condition.</summary>
    public bool Match(Variant value)
    {
      switch (compareObject)
      {
        case RangeCompareObject.Value:
          if (!value.IsNumeric)
            return false;
          return MatchValue((double)value, lowRange.IsNull ? (double?)null : (double)lowRange,
            highRange.IsNull ? (double?)null : (double)highRange);
        case RangeCompareObject.Date:
          if (!value.IsDateTime)
            return false;
          return MatchValue(((DateTime)value).ToOADate(), lowRange.IsNull ? (double?)null : ((DateTime)lowRange).ToOADate(),
            highRange.IsNull ? (double?)null : ((DateTime)highRange).ToOADate());
        case RangeCompareObject.Text:
          return MatchText(value.ToString());
      }
      return true;
    }

    // A missing bound makes its own comparison fail, except NotEqual; Between and Beyond use the
    // bounds that are present.
    private bool MatchValue(double v, double? low, double? high)
    {
      switch (valueCondition)
      {
        case RangeValueCondition.Equal: return low.HasValue && v == low.Value;
        case RangeValueCondition.NotEqual: return !low.HasValue || v != low.Value;
        case RangeValueCondition.Less: return low.HasValue && v < low.Value;
        case RangeValueCondition.LessOrEqual: return low.HasValue && v <= low.Value;
        case RangeValueCondition.Greater: return low.HasValue && v > low.Value;
        case RangeValueCondition.GreaterOrEqual: return low.HasValue && v >= low.Value;
        case RangeValueCondition.Between:
          return (!low.HasValue || v >= low.Value) && (!high.HasValue || v <= high.Value);
        default:
          return (low.HasValue && v < low.Value) || (high.HasValue && v > high.Value);
      }
    }

    private bool MatchText(string s)
    {
      StringComparison cmp = ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
      switch (textCondition)
      {
        case RangeTextCondition.Equal: return string.Equals(s, text, cmp);
        case RangeTextCondition.NotEqual: return !string.Equals(s, text, cmp);
        case RangeTextCondition.Contains: return s.IndexOf(text, cmp) >= 0;
        case RangeTextCondition.NotContains: return s.IndexOf(text, cmp) < 0;
        case RangeTextCondition.StartsWith: return s.StartsWith(text, cmp);
        default: return s.EndsWith(text, cmp);
      }
    }

    /// <summary>Reads the range from the properties of an XML item.</summary>
    public void Load(XmlItem item)
    {
      BeginUpdate();
      CompareObject = (RangeCompareObject)item.GetIntProp("CompareObject");
      ValueCondition = (RangeValueCondition)item.GetIntProp("ValueCondition");
      TextCondition = (RangeTextCondition)item.GetIntProp("TextCondition");
      IgnoreCase = item.GetBoolProp("IgnoreCase");
      LowRange = ReadVariant(item, "LowRange");
      HighRange = ReadVariant(item, "HighRange");
      Text = item.GetProp("RangeText");
      EndUpdate();
    }

    /// <summary>Writes the range as properties of an XML item.</summary>
    public void Save(XmlItem item)
    {
      item.SetIntProp("CompareObject", (int)compareObject);
      item.SetIntProp("ValueCondition", (int)valueCondition);
      item.SetIntProp("TextCondition", (int)textCondition);
      item.SetBoolProp("IgnoreCase", ignoreCase);
      WriteVariant(item, "LowRange", lowRange);
      WriteVariant(item, "HighRange", highRange);
      item.SetProp("RangeText", text);
    }

    // A bound is kept as "n:" plus an invariant number, or "d:" plus a round-trip date.
    private static void WriteVariant(XmlItem item, string name, Variant v)
    {
      if (v.IsNumeric)
        item.SetProp(name, "n:" + ((double)v).ToString("R", CultureInfo.InvariantCulture));
      else if (v.IsDateTime)
        item.SetProp(name, "d:" + ((DateTime)v).ToString("o", CultureInfo.InvariantCulture));
      else if (item.PropExists(name))
        item.RemoveProp(name);
    }

    private static Variant ReadVariant(XmlItem item, string name)
    {
      string s = item.GetProp(name);
      if (s.StartsWith("n:"))
        return double.Parse(s.Substring(2), CultureInfo.InvariantCulture);
      if (s.StartsWith("d:"))
        return DateTime.Parse(s.Substring(2), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
      return (string)null;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
      switch (compareObject)
      {
        case RangeCompareObject.Value:
        case RangeCompareObject.Date:
          string s = Res.Get(ValueConditionStr[(int)valueCondition]) + " " + lowRange.ToString();
          if (valueCondition == RangeValueCondition.Between || valueCondition == RangeValueCondition.Beyond)
            s += " " + Res.Get("Strings,sAnd") + " " + highRange.ToString();
          return s;
        case RangeCompareObject.Text:
          return Res.Get(TextConditionStr[(int)textCondition]) + " \"" + text + "\"";
      }
      return Res.Get(CompareObjectStr[0]);
    }
  }

  /// <summary>
  /// A list of ranges joined left to right by And/Or operators; operator i joins range i and i + 1.
  /// </summary>
  public class Ranges
  {
    private List<Range> items = new List<Range>();
    private List<RangeBinaryOperator> operators = new List<RangeBinaryOperator>();

    /// <summary>Raised after a range, an operator or the list changed.</summary>
    public event EventHandler Changed;

    /// <summary>What a range made by <see cref="Add"/> compares.</summary>
    public RangeCompareObject DefaultCompareObject { get; set; }

    /// <summary>The number of ranges.</summary>
    public int Count { get { return items.Count; } }

    /// <summary>The range at the index.</summary>
    public Range this[int i] { get { return items[i]; } }

    /// <summary>Adds an empty range of the default compare object, joined to the last one by And.</summary>
    public void Add()
    {
      Range range = new Range();
      range.CompareObject = DefaultCompareObject;
      range.Changed += RangeChanged;
      if (items.Count > 0)
        operators.Add(RangeBinaryOperator.And);
      items.Add(range);
      DoChange();
    }

    /// <summary>Deletes the range at the index with the operator after it (the one before it for the last range).</summary>
    public void Delete(int index)
    {
      items[index].Changed -= RangeChanged;
      items.RemoveAt(index);
      if (operators.Count > 0)
        operators.RemoveAt(Math.Min(index, operators.Count - 1));
      DoChange();
    }

    /// <summary>The operator that joins range i and range i + 1.</summary>
    public RangeBinaryOperator GetOperator(int i)
    {
      return operators[i];
    }

    /// <summary>Sets the operator that joins range index and range index + 1.</summary>
    public void SetOperator(int index, RangeBinaryOperator binaryOperator)
    {
      if (operators[index] != binaryOperator)
      {
        operators[index] = binaryOperator;
        DoChange();
      }
    }

    /// <summary>Returns true when the value meets the ranges, combined left to right (true when empty).</summary>
    public bool Match(Variant value)
    {
      if (items.Count == 0)
        return true;
      bool result = items[0].Match(value);
      for (int i = 1; i < items.Count; i++)
        if (operators[i - 1] == RangeBinaryOperator.And)
          result = result && items[i].Match(value);
        else
          result = result || items[i].Match(value);
      return result;
    }

    private void RangeChanged(object sender, EventArgs e)
    {
      DoChange();
    }

    private void DoChange()
    {
      if (Changed != null)
        Changed(this, EventArgs.Empty);
    }
  }
}
