using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace FastReport.Olap.Utils
{
  /// <summary>
  /// The localized strings of the library, read from the English resource file (one "Section,key=text" line each).
  /// </summary>
  public static partial class Res
  {
    private static Dictionary<string, string> strings;
    private static readonly object locker = new object();

    private static Dictionary<string, string> Strings
    {
      get
      {
        lock (locker)
        {
          if (strings == null)
          {
            Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Assembly assembly = typeof(Res).Assembly;
            foreach (string name in assembly.GetManifestResourceNames())
            {
              if (!name.EndsWith("English.txt", StringComparison.OrdinalIgnoreCase))
                continue;
              using (Stream stream = assembly.GetManifestResourceStream(name))
              using (StreamReader reader = new StreamReader(stream))
              {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                  int eq = line.IndexOf('=');
                  if (eq > 0 && !line.StartsWith("#"))
                    result[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
                }
              }
            }
            strings = result;
          }
          return strings;
        }
      }
    }

    /// <summary>
    /// Returns the text of a "Section,key" name, or the name itself when the file has no such entry.
    /// </summary>
    public static string Get(string name)
    {
      string result;
      if (name != null && Strings.TryGetValue(name, out result))
        return result;
      return name;
    }
  }
}
