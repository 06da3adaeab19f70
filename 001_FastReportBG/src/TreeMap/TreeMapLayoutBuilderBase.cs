/*
 * Base for tree map layout builders; ratio converts a record value into pixels of area within
 * bounds. A 200 x 100 rectangle holds 20000 pixels, so a root value of 400 gives 50 per unit, and
 * a zero value uses the whole area as the ratio.
 */
using System.Drawing;

namespace FastReport.BG.TreeMap
{
  public abstract class TreeMapLayoutBuilderBase
  {
    protected Rectangle bounds;
    protected readonly TreeMapNode root;
    protected readonly int square;
    protected readonly double ratio;

    public TreeMapLayoutBuilderBase(Rectangle bounds, TreeMapNode root)
    {
      this.bounds = bounds;
      this.root = root;

      square = bounds.Width * bounds.Height;
      ratio = root.Record.Value == 0 ? square : square / root.Record.Value;
    }

    public abstract void BuildLayout();
  }
}
