using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using DynamicExpresso;

namespace FastReport.Olap.Code
{
  /// <summary>
  /// Evaluates the expressions of highlights and calculated grand totals (C# syntax, through the
  /// DynamicExpresso interpreter) over the names of a cell: Value (the cell's own value), each
  /// measure (its value at the cell, a double) and each field (its member at the cell, a string).
  /// A name that is no identifier is written in brackets, such as [Sum of Amount].
  /// </summary>
  internal static class ExpressionEvaluator
  {
    /// <summary>The name of the cell's own value.</summary>
    internal const string ValueName = "Value";
    private static readonly Interpreter interpreter = new Interpreter(InterpreterOptions.Default | InterpreterOptions.CaseInsensitive);
    // Parsed expressions (or their errors) by text and names.
    private static readonly Dictionary<string, KeyValuePair<Lambda, string>> cache = new Dictionary<string, KeyValuePair<Lambda, string>>();

    /// <summary>Evaluates the expression over the names; false (with the error as result) when it does not parse or fails.</summary>
    internal static bool TryEvaluate(string expression, Dictionary<string, object> names, out object result)
    {
      List<Parameter> parameters = new List<Parameter>();
      object[] args = new object[names.Count];
      StringBuilder key = new StringBuilder(expression);
      string text = expression;
      foreach (KeyValuePair<string, object> p in names)
      {
        string id = Regex.IsMatch(p.Key, @"^[A-Za-z_]\w*$") ? p.Key : "_n" + parameters.Count;
        text = text.Replace("[" + p.Key + "]", id);
        args[parameters.Count] = p.Value;
        parameters.Add(new Parameter(id, p.Value.GetType()));
        key.Append('|').Append(p.Key).Append(':').Append(p.Value.GetType().Name);
      }
      KeyValuePair<Lambda, string> entry;
      lock (cache)
        if (!cache.TryGetValue(key.ToString(), out entry))
        {
          try
          {
            entry = new KeyValuePair<Lambda, string>(interpreter.Parse(text, parameters.ToArray()), null);
          }
          catch (Exception e)
          {
            entry = new KeyValuePair<Lambda, string>(null, e.Message);
          }
          cache[key.ToString()] = entry;
        }
      result = entry.Value;
      if (entry.Key == null)
        return false;
      try
      {
        result = entry.Key.Invoke(args);
        return true;
      }
      catch (Exception e)
      {
        result = e.Message;
        return false;
      }
    }
  }
}
