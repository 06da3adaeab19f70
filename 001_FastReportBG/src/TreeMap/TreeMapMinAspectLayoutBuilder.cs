/*
 * Lays out a tree map node's sorted children one per strip. Each child takes the full free length
 * along the shorter side and a thickness proportional to its area, and the free rectangle shrinks
 * past it before the next child. The final child takes all the remaining extent.
 */
using System;
using System.Drawing;

namespace FastReport.BG.TreeMap
{
  public class TreeMapMinAspectLayoutBuilder : TreeMapLayoutBuilderBase
  {
    public enum Direction
    {
      Vertical, Horizontal
    }

    private int filledWidth;
    private int filledHeight;
    private int count;
    private int allocations;

    public TreeMapMinAspectLayoutBuilder(Rectangle bounds, TreeMapNode root) :
      base(bounds, root)
    {
      count = root.Children.Count;
    }

    protected int FreeWidth { get { return bounds.Width - filledWidth; } }
    protected int FreeHeight { get { return bounds.Height - filledHeight; } }

    /// <summary>
    /// Vertical when free height is positive and no more than free width, giving a column along the
    /// height; otherwise a row along the width.
    /// </summary>
    protected Direction UseDirection
    {
      get
      {
        int freeH = FreeHeight;
        return (freeH > 0 && freeH <= FreeWidth) ? Direction.Vertical : Direction.Horizontal;
      }
    }

    protected int FreeSize
    {
      get
      {
        return UseDirection == Direction.Vertical ? FreeHeight : FreeWidth;
      }
    }

    protected int FreeOtherSize
    {
      get
      {
        return UseDirection == Direction.Vertical ? FreeWidth : FreeHeight;
      }
    }

    private void Layout(TreeMapNode node)
    {
      Direction dir = UseDirection;

      int availSize = FreeSize;
      int availOtherSize = FreeOtherSize;
      double nodeRealSize = node.Record.Value * ratio;

      // Thickness is area over length, rounded and capped by the free extent. In a free 200 x 100
      // area, a child with 5000 pixels of area gets a 50 x 100 column at the left. The last child
      // (allocations + 1 == count) uses the whole remaining extent.
      availOtherSize = Math.Min(availOtherSize, allocations + 1 == count ? availOtherSize : (int)Math.Round(nodeRealSize / availSize));

      if (dir == Direction.Horizontal)
      {
        allocations++;
        node.Build(new Rectangle(bounds.X, bounds.Y, availSize, availOtherSize));

        filledHeight += availOtherSize;
        bounds.Y += availOtherSize;
      }
      else
      {
        allocations++;
        node.Build(new Rectangle(bounds.X, bounds.Y, availOtherSize, availSize));

        bounds.X += availOtherSize;
        filledWidth += availOtherSize;
      }
    }

    public override void BuildLayout()
    {
      root.Children.Sort();

      foreach (TreeMapNode child in root.Children)
      {
        Layout(child);
      }
    }
  }
}
