namespace FastReport.Olap.Slice
{
  /// <summary>
  /// Kind of a slice container.
  /// </summary>
  public enum SliceContainerType
  {
    /// <summary>The filters container.</summary>
    Filters,
    /// <summary>The columns axis.</summary>
    XAxis,
    /// <summary>The rows axis.</summary>
    YAxis,
    /// <summary>The measures container.</summary>
    Measures
  }

  /// <summary>
  /// Base of all containers of a slice.
  /// </summary>
  public abstract class SliceContainer
  {
    /// <summary>The slice of the container.</summary>
    protected internal Slice slice;
    private readonly SliceContainerType sliceContainerType;

    /// <summary>The slice of the container.</summary>
    public Slice Slice { get { return slice; } }

    /// <summary>The kind of the container.</summary>
    public SliceContainerType SliceContainerType { get { return sliceContainerType; } }

    internal SliceContainer(Slice slice, SliceContainerType sliceContainerType)
    {
      this.slice = slice;
      this.sliceContainerType = sliceContainerType;
    }
  }
}
