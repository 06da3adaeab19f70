using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using FastReport.Olap.Code;
using FastReport.Olap.Code.Editor;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
  // The script and expression members of the slice that compile and run code: WinForms library only.
  public partial class Slice
  {
    private CodeHelper codeHelper;
    private CodeDesigner codeDesigner;
    private readonly CodeErrors codeErrors = new CodeErrors();
    private string compiledScript = "";
    private object scriptObject;

    /// <summary>Reads and extends the script.</summary>
    [Browsable(false)]
    public CodeHelper CodeHelper { get { return codeHelper ?? (codeHelper = new CodeHelper(this)); } }

    /// <summary>The code editor of the script.</summary>
    [Browsable(false)]
    public CodeDesigner CodeDesigner { get { return codeDesigner ?? (codeDesigner = new CodeDesigner(this)); } }

    /// <summary>The errors of the script (compiled first when it changed), and of its methods' last failure.</summary>
    [Browsable(false)]
    public CodeErrors CodeErrors
    {
      get
      {
        CompileScript();
        return codeErrors;
      }
    }

    /// <summary>Compiles the script when it changed since the last compile; returns its object, or null when it is empty or has errors.</summary>
    internal object CompileScript()
    {
      if (script == compiledScript)
        return scriptObject;
      compiledScript = script;
      scriptObject = null;
      codeErrors.Clear();
      if (script.Trim() == "")
        return null;
      CompilerParameters parameters = new CompilerParameters() { GenerateInMemory = true };
      foreach (AssemblyDescriptor a in CodeHelper.References)
        parameters.ReferencedAssemblies.Add(a.Name);
      CompilerResults results = CodeHelper.GetCodeProvider().CompileAssemblyFromSource(parameters, script);
      foreach (CompilerError e in results.Errors)
        if (!e.IsWarning)
          codeErrors.Add(string.Format("({0},{1}): {2}", e.Line, e.Column, e.ErrorText));
      if (codeErrors.Count == 0)
        foreach (Type t in results.CompiledAssembly.GetTypes())
          if (t.IsPublic && t.IsClass && !t.IsAbstract)
          {
            scriptObject = Activator.CreateInstance(t);
            break;
          }
      return scriptObject;
    }

    /// <summary>
    /// The value of a calculation at a cell: the script method of that name, else the calculation as an expression.
    /// Empty when it fails; a failing method reports its error in <see cref="CodeErrors"/>.
    /// </summary>
    internal Variant Calculate(object sender, string calculation, MeasureField measure, Dictionary<string, object> names)
    {
      CalculateMeasureEventHandler handler = (CalculateMeasureEventHandler)CodeHelper.GetHandler(typeof(CalculateMeasureEventHandler), calculation);
      if (handler != null)
      {
        CalculateMeasureEventArgs e = new CalculateMeasureEventArgs(measure, names);
        try
        {
          handler(sender, e);
          return e.Value;
        }
        catch (Exception ex)
        {
          codeErrors.Add(calculation + ": " + ex.Message);
          return new Variant();
        }
      }
      object result;
      if (!ExpressionEvaluator.TryEvaluate(calculation, names, out result) || result is bool || !(result is IConvertible))
        return new Variant();
      double d = Convert.ToDouble(result);
      return double.IsNaN(d) || double.IsInfinity(d) ? new Variant() : (Variant)d;
    }

    /// <summary>Evaluates an expression at a cell of the matrix; false (with the error as result) when it fails.</summary>
    internal bool Evaluate(string expression, MeasureCell cell, out object result)
    {
      SliceMatrix m = Matrix;
      result = null;
      if (cell.Col < 0 || cell.Row < 0 || cell.Col >= m.X.Leaves.Count || cell.Row >= m.Y.Leaves.Count)
        return false;
      return ExpressionEvaluator.TryEvaluate(expression, m.Names(m.Y.Leaves[cell.Row].Node, m.X.Leaves[cell.Col].Node, cell.Value), out result);
    }
  }

  internal partial class SliceMatrix
  {
    partial void CalculateGrandTotal(AxisContainer axis, AxisNode row, AxisNode col, int measure, ref Variant value)
    {
      MeasureField mf = slice.MeasuresContainer.MeasureFields[measure];
      value = slice.Calculate(axis, axis.CalculateAdditionalGrandTotalEvent, mf, Names(row, col, GetValue(row, col, measure, mf.EffectiveFunction)));
    }

    /// <summary>
    /// The names an expression or a script method reads at the cell of a row and a column member: each field (its member there,
    /// empty where the cell spans it), each measure (its value there, 0 when empty) and Value, the value of the cell.
    /// </summary>
    internal Dictionary<string, object> Names(AxisNode row, AxisNode col, Variant value)
    {
      Dictionary<string, object> names = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
      foreach (SliceField f in slice.SliceFields)
        names[f.Name] = "";
      foreach (AxisNode node in new AxisNode[] { row, col })
        for (AxisNode n = node; n != null && n.Parent != null; n = n.Parent)
          if (!n.IsGroup && !n.IsEmptySub)
            names[n.Field.SliceField.Name] = MemberText(n);
      MeasuresContainer mc = slice.MeasuresContainer;
      for (int m = 0; m < mc.MeasuresCount; m++)
      {
        MeasureField mf = mc.MeasureFields[m];
        names[mf.Name != "" ? mf.Name : mf.Caption] = Number(GetValue(row, col, m, mf.EffectiveFunction));
      }
      names[ExpressionEvaluator.ValueName] = Number(value);
      return names;
    }

    private static double Number(Variant v)
    {
      return v.IsNumeric ? (double)v : 0;
    }
  }
}
