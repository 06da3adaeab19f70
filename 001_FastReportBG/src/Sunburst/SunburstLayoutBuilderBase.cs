/*
 * Base for sunburst layout builders; the constructor turns the root's value into degrees per unit
 * (ratio), which subclasses multiply by each child's value.
 */
namespace FastReport.BG.Sunburst
{
  public abstract class SunburstLayoutBuilderBase
  {
    protected SunburstGeometry geometry;
    protected readonly SunburstNode root;
    protected readonly double ratio;

    public SunburstLayoutBuilderBase(SunburstGeometry geometry, SunburstNode root)
    {
      this.geometry = geometry;
      this.root = root;

      // A zero root value would divide by zero, so the full sweep itself becomes the ratio.
      ratio = root.Record.Value == 0 ? geometry.SweepAngle : geometry.SweepAngle/ root.Record.Value;
    }

    public abstract void BuildLayout();
  }
}
