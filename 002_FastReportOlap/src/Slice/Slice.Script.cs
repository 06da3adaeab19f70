using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
  public partial class Slice
  {
    private string script = "";

    /// <summary>
    /// The C# script of the slice, saved with the schema: its methods calculate what the slice names
    /// by method (such as an axis's calculated grand total). It is compiled where the WinForms library runs.
    /// </summary>
    public string Script
    {
      get { return script; }
      set
      {
        if (script != (value ?? ""))
        {
          script = value ?? "";
          Changed(SliceAlerts.None);
        }
      }
    }
  }

  internal partial class SliceMatrix
  {
    /// <summary>
    /// Gives the value of a cell of an axis's calculated grand total (<see cref="AxisContainer.CalculateAdditionalGrandTotalEvent"/>):
    /// an expression or a script method, evaluated where the WinForms library runs; the cell stays empty elsewhere.
    /// </summary>
    partial void CalculateGrandTotal(AxisContainer axis, AxisNode row, AxisNode col, int measure, ref Variant value);
  }
}
