using System;
using System.Collections.Generic;
using FastReport.Olap.Slice;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Highlight
{
  /// <summary>
  /// How a value is compared with the average of its line.
  /// </summary>
  public enum AverageValueCondition
  {
    /// <summary>Greater than the average plus StdDev standard deviations.</summary>
    Above,
    /// <summary>Less than the average minus StdDev standard deviations.</summary>
    Below,
    /// <summary>Greater than or equal to the average plus StdDev standard deviations.</summary>
    AboveOrEqual,
    /// <summary>Less than or equal to the average minus StdDev standard deviations.</summary>
    BelowOrEqual
  }

  /// <summary>
  /// Highlights the values above or below the average of their line, shifted by a number of
  /// standard deviations.
  /// </summary>
  public class AverageHighlight : GraphicHighlight
  {
    /// <summary>
    /// The names of the conditions, in the order of AverageValueCondition.
    /// </summary>
    public static string[] ValueConditionStr = new string[] { "Highlight,Average,Above",
      "Highlight,Average,Below", "Highlight,Average,AboveOrEqual", "Highlight,Average,BelowOrEqual" };

    private AverageValueCondition condition;
    private decimal stdDev;

    public AverageHighlight(CustomHighlights owner) : base(owner)
    {
    }

    /// <summary>
    /// Gets or sets the comparison with the average.
    /// </summary>
    public AverageValueCondition Condition
    {
      get { return condition; }
      set { if (condition != value) { condition = value; DoChange(); } }
    }

    /// <summary>
    /// Gets or sets the number of standard deviations (population) the bound lies beyond the average.
    /// </summary>
    public decimal StdDev
    {
      get { return stdDev; }
      set { if (stdDev != value) { stdDev = value; DoChange(); } }
    }

    public override string Caption
    {
      get { return Res.Get("Highlight,Average,Caption"); }
    }

    /// <summary>
    /// Accepts a number of the measure that lies beyond the bound of its line.
    /// </summary>
    public override bool AcceptCell(MeasureCell cell)
    {
      if (!base.AcceptCell(cell) || !cell.Value.IsNumeric)
        return false;
      List<double> values = GetLineValues(cell);
      double sum = 0, squares = 0;
      foreach (double v in values)
        sum += v;
      double mean = sum / values.Count;
      foreach (double v in values)
        squares += (v - mean) * (v - mean);
      double shift = (double)stdDev * Math.Sqrt(squares / values.Count);
      double value = owner.RequestValue(cell);
      switch (condition)
      {
        case AverageValueCondition.Above:
          return value > mean + shift;
        case AverageValueCondition.Below:
          return value < mean - shift;
        case AverageValueCondition.AboveOrEqual:
          return value >= mean + shift;
        default:
          return value <= mean - shift;
      }
    }

    public override void Assign(CustomHighlight source)
    {
      BeginUpdate();
      AverageHighlight average = source as AverageHighlight;
      if (average != null)
      {
        Condition = average.condition;
        StdDev = average.stdDev;
      }
      base.Assign(source);
      EndUpdate();
    }

    public override void Load(XmlItem item)
    {
      base.Load(item);
      condition = (AverageValueCondition)item.GetIntProp("Condition");
      stdDev = (decimal)item.GetFloatProp("StdDev");
    }

    public override void Save(XmlItem item)
    {
      base.Save(item);
      item.SetIntProp("Condition", (int)condition);
      item.SetFloatProp("StdDev", (double)stdDev);
    }
  }
}
