namespace FastReport.Olap.Code
{
  /// <summary>
  /// An assembly the slice script references when it is compiled: a file name the compiler finds
  /// in its own folders (such as "System.dll"), or the full path of a loaded assembly.
  /// </summary>
  internal class AssemblyDescriptor
  {
    public AssemblyDescriptor(string name)
    {
      Name = name;
    }

    /// <summary>The file name or path handed to the compiler.</summary>
    public string Name { get; private set; }
  }
}
