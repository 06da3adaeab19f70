using System;
using System.Collections.Generic;

namespace FastReport.Olap.Code
{
  /// <summary>
  /// The errors of the last compile of the slice script, one line each.
  /// </summary>
  public class CodeErrors : List<string>
  {
    /// <summary>All errors, one per line.</summary>
    public string Text
    {
      get { return string.Join(Environment.NewLine, ToArray()); }
    }
  }
}
