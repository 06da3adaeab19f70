namespace FastReport.Olap.Code.Editor
{
  /// <summary>
  /// How a calculation is given: as an expression, or as the name of a method of the slice script.
  /// </summary>
  public enum CalculationType
  {
    /// <summary>An expression over the cell's value and the measure and field names.</summary>
    Expression,
    /// <summary>A method of the slice script.</summary>
    ScriptMethod
  }
}
