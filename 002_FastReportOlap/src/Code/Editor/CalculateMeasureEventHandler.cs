using System;
using System.Collections.Generic;
using FastReport.Olap.Slice;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Code.Editor
{
  /// <summary>
  /// A script method that calculates the value of a cell, such as a cell of an axis's calculated
  /// grand total; the sender is the axis.
  /// </summary>
  public delegate void CalculateMeasureEventHandler(object sender, CalculateMeasureEventArgs e);

  /// <summary>
  /// The cell a <see cref="CalculateMeasureEventHandler"/> calculates.
  /// </summary>
  public class CalculateMeasureEventArgs : EventArgs
  {
    private readonly Dictionary<string, object> names;

    internal CalculateMeasureEventArgs(MeasureField measure, Dictionary<string, object> names)
    {
      Measure = measure;
      this.names = names;
      Value = (double)names[ExpressionEvaluator.ValueName];
    }

    /// <summary>The measure of the cell.</summary>
    public MeasureField Measure { get; private set; }

    /// <summary>The value of the cell: its measure's aggregate on entry, the result on return.</summary>
    public Variant Value { get; set; }

    /// <summary>
    /// The value of a measure at the cell (a double), or the member of a field at the cell (a
    /// string, empty where the cell spans the field), by name.
    /// </summary>
    public object this[string name]
    {
      get { return names[name]; }
    }
  }
}
