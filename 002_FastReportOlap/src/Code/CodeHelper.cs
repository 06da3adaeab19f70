using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.CSharp;

namespace FastReport.Olap.Code
{
  /// <summary>
  /// Reads and extends the slice script: lists its handlers of a delegate type, adds a new one and
  /// finds one for the code editor.
  /// </summary>
  public class CodeHelper
  {
    private readonly Slice.Slice slice;
    private CodeDomProvider provider;

    internal CodeHelper(Slice.Slice slice)
    {
      this.slice = slice;
    }

    /// <summary>The assemblies the script is compiled with.</summary>
    internal static AssemblyCollection References
    {
      get
      {
        AssemblyCollection result = new AssemblyCollection();
        result.AddRange(new AssemblyDescriptor[] { new AssemblyDescriptor("System.dll"), new AssemblyDescriptor("System.Core.dll"),
          new AssemblyDescriptor("System.Drawing.dll"), new AssemblyDescriptor(typeof(Slice.Slice).Assembly.Location) });
        return result;
      }
    }

    /// <summary>The C# code provider of the script.</summary>
    public CodeDomProvider GetCodeProvider()
    {
      if (provider == null)
        provider = new CSharpCodeProvider();
      return provider;
    }

    private static bool Matches(MethodInfo method, Type delegateType)
    {
      MethodInfo invoke = delegateType.GetMethod("Invoke");
      ParameterInfo[] a = method.GetParameters(), b = invoke.GetParameters();
      if (method.ReturnType != invoke.ReturnType || a.Length != b.Length)
        return false;
      for (int i = 0; i < a.Length; i++)
        if (a[i].ParameterType != b[i].ParameterType)
          return false;
      return true;
    }

    /// <summary>The names of the script's methods that match the delegate type (none while the script does not compile).</summary>
    public List<string> GetEvents(Type eventHandler)
    {
      List<string> result = new List<string>();
      object script = slice.CompileScript();
      if (script != null)
        foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
          if (Matches(m, eventHandler))
            result.Add(m.Name);
      return result;
    }

    /// <summary>Returns the handler of the delegate type with the name, or null.</summary>
    internal Delegate GetHandler(Type eventHandler, string name)
    {
      object script = slice.CompileScript();
      MethodInfo m = script == null ? null : script.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
      return m != null && Matches(m, eventHandler) ? Delegate.CreateDelegate(eventHandler, script, m) : null;
    }

    private string TypeName(Type type)
    {
      string name = GetCodeProvider().GetTypeOutput(new CodeTypeReference(type));
      return slice.Script.Contains("using " + type.Namespace + ";") && name.StartsWith(type.Namespace + ".") ?
        name.Substring(type.Namespace.Length + 1) : name;
    }

    /// <summary>Adds an empty method with the name and the signature of the delegate type at the end of the script class.</summary>
    public void AddHandler(Type eventHandler, string newObjectName)
    {
      slice.CodeDesigner.UpdateLanguage();
      ParameterInfo[] parameters = eventHandler.GetMethod("Invoke").GetParameters();
      List<string> list = new List<string>();
      foreach (ParameterInfo p in parameters)
        list.Add(TypeName(p.ParameterType) + " " + p.Name);
      string method = "  private " + TypeName(eventHandler.GetMethod("Invoke").ReturnType) + " " + newObjectName + "(" +
        string.Join(", ", list.ToArray()) + ")\r\n  {\r\n  }\r\n";
      string script = slice.Script.TrimEnd();
      int end = script.LastIndexOf('}');
      string head = script.Substring(0, end < 0 ? script.Length : end).TrimEnd();
      slice.Script = head + (head.EndsWith("{") ? "\r\n" : "\r\n\r\n") + method + "}\r\n";
      LocateHandler(newObjectName);
    }

    /// <summary>Puts the code editor's caret on the method with the name (at the start when there is none).</summary>
    public void LocateHandler(string newValue)
    {
      Match m = Regex.Match(slice.Script, @"\b" + Regex.Escape(newValue) + @"\s*\(");
      slice.CodeDesigner.caret = m.Success ? m.Index : 0;
    }
  }
}
