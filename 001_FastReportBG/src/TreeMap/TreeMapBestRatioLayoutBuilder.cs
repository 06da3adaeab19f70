/*
 * Lays out a tree map node's children by filling the free rectangle with strips. Children are
 * sorted, then gathered into a pending strip while AddIfAspectRatioAllows reports that adding the
 * next one brings the strip's items closer to squares. When it refuses, Layout places the pending
 * strip against one edge and shrinks the free area, and a new strip starts with that child. Pixel
 * areas come from each value times ratio, and the last strip takes all remaining free extent.
 */
using System;
using System.Drawing;

namespace FastReport.BG.TreeMap
{
  public class TreeMapBestRatioLayoutBuilder : TreeMapLayoutBuilderBase
  {
    /// <summary>
    /// Total number of children; Layout compares it with allocations to recognise the final strip.
    /// </summary>
    private readonly int count;
    private int allocations;
    private int filledWidth;
    private int filledHeight;

    private double minRatio = double.MaxValue;
    private double maxRatio = double.MinValue;

    public TreeMapBestRatioLayoutBuilder(Rectangle bounds, TreeMapNode root) :
      base(bounds, root)
    {
      count = root.Children.Count;
    }

    public enum Direction
    {
      Vertical, Horizontal
    }

    /// <summary>
    /// Free width and height are the bounds minus what earlier strips used; bounds also moves its
    /// origin past each strip.
    /// </summary>
    protected int FreeWidth { get { return bounds.Width - filledWidth; } }
    protected int FreeHeight { get { return bounds.Height - filledHeight; } }

    /// <summary>
    /// Vertical when the free area still has height and is no taller than it is wide, so the strip
    /// runs along the shorter side; with 200 x 100 free, a column 100 high is placed at the left.
    /// </summary>
    protected Direction UseDirection
    {
      get
      {
        int freeH = FreeHeight;
        return (freeH > 0 && freeH <= FreeWidth) ? Direction.Vertical : Direction.Horizontal;
      }
    }

    /// <summary>
    /// Length available along the strip; FreeOtherSize is the extent across it, from which the
    /// strip thickness is taken.
    /// </summary>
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

    private void Reset()
    {
      minRatio = double.MaxValue;
      maxRatio = double.MinValue;
    }

    private bool AddIfAspectRatioAllows(TreeMapNodes nodes, TreeMapNode next)
    {
      // Combined pixel area of the pending items plus the candidate; dividing it by the strip
      // length gives the thickness the strip would have.
      double sum = (next.Record.Value + nodes.Sum()) * ratio;
      
      double freeAreaSize = FreeSize;
      double itemSize = sum / freeAreaSize;

      if (nodes.Count == 0)
      {
        // For the first item, the score is the thickness-to-length proportion folded to at most 1,
        // so 1 means a square.
        maxRatio = Math.Min(itemSize / freeAreaSize, freeAreaSize / itemSize);
        minRatio = maxRatio;
        nodes.Add(next);
        return true;
      }
      else
      {
        // Square of the strip thickness, the area a square item would have in this strip.
        // nextRatio and maxNodeRatio score how near the candidate and the largest pending item
        // come to it, each at most 1.
        double maxSize = itemSize * itemSize;

        double nextSize = next.Record.Value * ratio;
        double nextRatio = Math.Min(maxSize / nextSize, nextSize / maxSize);

        double maxNodeSize = nodes.Max() * ratio;
        double maxNodeRatio = Math.Min(maxSize / maxNodeSize, maxNodeSize / maxSize);

        // The candidate joins only when the summed change of both scores since the last accepted
        // item is positive; otherwise false tells BuildLayout to close the strip.
        double diff = (nextRatio - minRatio) + (maxNodeRatio - maxRatio);
        if (diff > 0)
        {
          maxRatio = maxNodeRatio;
          minRatio = nextRatio;
          nodes.Add(next);
          return true;
        }
      }

      return false;
    }

    private void Layout(TreeMapNodes nodes)
    {
      int count = nodes.Count;
      Direction dir = UseDirection;

      int availSize = FreeSize;
      int availOtherSize = FreeOtherSize;

      double nodesSum = nodes.Sum() * ratio;

      // Strip thickness is the strip's area over its length, rounded, e.g. 4000 / 100 = 40. The
      // final strip instead takes all the free extent, and the result never exceeds what is free.
      availOtherSize = Math.Min(availOtherSize, allocations + count == this.count ? availOtherSize : (int)Math.Round(nodesSum / availSize));

      if (dir == Direction.Horizontal)
      {
        if (count == 1)
        {
          allocations++;
          nodes[0].Build(new Rectangle(bounds.X, bounds.Y, availSize, availOtherSize));
        }
        else
        {
          int offsetX = bounds.X;
          int sum = 0;
          for (int i = 0; i < count; i++)
          {
            // Each item's length is its area over the thickness, rounded, and the last item takes
            // what is left so the strip fills availSize exactly. For example, areas 2400 and 1600
            // at thickness 40 over 100 pixels give lengths 60 and 40.
            int nodeWidth = i == count - 1 ? availSize - sum : (int)Math.Round(nodes[i].Record.Value * ratio / availOtherSize);
            allocations++;
            nodes[i].Build(new Rectangle(offsetX, bounds.Y, nodeWidth, availOtherSize));
            offsetX += nodeWidth;
            sum += nodeWidth;
          }
        }

        // A horizontal strip sits on the top edge, so the free area starts below it.
        filledHeight += availOtherSize;
        bounds.Y += availOtherSize;
      }
      else
      {
        if (nodes.Count == 1)
        {
          allocations++;
          nodes[0].Build(new Rectangle(bounds.X, bounds.Y, availOtherSize, availSize));
        }
        else
        {
          int sum = 0;
          int offsetY = bounds.Y;

          for (int i = 0; i < count; i++)
          {
            int nodeHeight = i == count - 1 ? availSize - sum : (int)Math.Round(nodes[i].Record.Value * ratio / availOtherSize);

            allocations++;
            nodes[i].Build(new Rectangle(bounds.X, offsetY, availOtherSize, nodeHeight));
            offsetY += nodeHeight;
            sum += nodeHeight;
          }
        }

        // A vertical strip sits on the left edge, so the free area starts to its right.
        bounds.X += availOtherSize;
        filledWidth += availOtherSize;
      }
    }

    public override void BuildLayout()
    {
      root.Children.Sort();

      TreeMapNodes nodes = new TreeMapNodes();

      foreach (TreeMapNode child in root.Children)
      {
        // On refusal, the pending strip is placed, the scores are reset and the child starts a new
        // strip; the first add to an empty strip always succeeds.
        if (!AddIfAspectRatioAllows(nodes, child))
        {
          Layout(nodes);
          nodes.Clear();
          Reset();
          AddIfAspectRatioAllows(nodes, child);
        }
      }

      // Lays out the strip still pending after the loop; with no children, nothing is placed.
      if (nodes.Count > 0)
      {
        Layout(nodes);
      }
    }
  }
}
