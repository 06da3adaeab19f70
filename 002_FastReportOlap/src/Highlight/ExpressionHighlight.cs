using FastReport.Olap.Slice;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Highlight
{
  /// <summary>
  /// Highlights the cells for which an expression is true, such as "Value > 1000": C# syntax over
  /// the cell's Value and the names of the measures and fields at the cell.
  /// </summary>
  public class ExpressionHighlight : GraphicHighlight
  {
    private string expression = "";

    public ExpressionHighlight(CustomHighlights owner) :
      base(owner)
    {
    }

    public override void Load(XmlItem item)
    {
      base.Load(item);
      Expression = item.GetProp("Expression");
    }

    public override void Save(XmlItem item)
    {
      base.Save(item);
      item.SetProp("Expression", expression);
    }

    public override void Assign(CustomHighlight source)
    {
      BeginUpdate();
      try
      {
        if (source is ExpressionHighlight)
          Expression = ((ExpressionHighlight)source).expression;
        base.Assign(source);
      }
      finally
      {
        EndUpdate();
      }
    }

    public override string ToString()
    {
      return expression;
    }

    /// <summary>True for a cell of the measure with a value for which the expression is true.</summary>
    public override bool AcceptCell(MeasureCell cell)
    {
      if (!base.AcceptCell(cell) || owner == null || owner.MeasureField == null || owner.MeasureField.slice == null)
        return false;
      object result;
      return owner.MeasureField.slice.Evaluate(expression, cell, out result) && result is bool && (bool)result;
    }

    public override string Caption
    {
      get
      {
        return Res.Get("Strings,sExpressionHighlightCaption");
      }
    }

    /// <summary>The condition of the highlighted cells.</summary>
    public string Expression
    {
      get { return expression; }
      set
      {
        if (expression != (value ?? ""))
        {
          expression = value ?? "";
          DoChange();
        }
      }
    }
  }
}
