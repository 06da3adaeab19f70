using FastReport.Olap.Types;

namespace FastReport.Olap.Cube
{
  /// <summary>
  /// A field (column) of a cube.
  /// </summary>
  public class CubeField
  {
    /// <summary>Name of the field.</summary>
    public string Name { get; internal set; }
    /// <summary>Caption shown for the field.</summary>
    public string Caption { get; set; }
    /// <summary>Type of the values.</summary>
    public DataType DataType { get; internal set; }
    /// <summary>Position of the field in the cube.</summary>
    public int Index { get; internal set; }
    /// <summary>The cube of the field.</summary>
    public Cube Cube { get; internal set; }

    internal CubeField(Cube cube, string name, string caption, DataType dataType, int index)
    {
      Cube = cube;
      Name = name;
      Caption = string.IsNullOrEmpty(caption) ? name : caption;
      DataType = dataType;
      Index = index;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
      return Caption;
    }
  }
}
