using System;
using System.Drawing;

namespace FastReport.BG.TreeMap
{
  /// <summary>
  /// Lets a handler supply its own layout builder for the children of a node; left null, the
  /// builder of the chart's LayoutMode is used.
  /// </summary>
  public class TreeMapGetLayoutBuilderEventArgs : EventArgs
  {
    private readonly Rectangle bounds;
    private readonly TreeMapNode node;
    private TreeMapLayoutBuilderBase layoutBuilder;

    public TreeMapGetLayoutBuilderEventArgs(Rectangle bounds, TreeMapNode node)
    {
      this.bounds = bounds;
      this.node = node;
    }

    /// <summary>
    /// Gets the area the children are laid out in.
    /// </summary>
    public Rectangle Bounds { get { return bounds; } }

    /// <summary>
    /// Gets the node whose children are laid out.
    /// </summary>
    public TreeMapNode Node { get { return node; } }

    public TreeMapLayoutBuilderBase LayoutBuilder { get { return layoutBuilder; } set { layoutBuilder = value; } }
  }
}
