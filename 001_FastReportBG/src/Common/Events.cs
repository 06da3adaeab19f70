/*
 * Event argument types: one passes an export object to handlers, the other passes a node and its
 * current color, and a handler may replace that color through the settable Color property.
 */
namespace FastReport.BG.Common
{
  using Export;
  using System;
  using System.Drawing;

  public class ExportParametersEventArgs : EventArgs
  {
    public readonly ExportBase Export;

    public ExportParametersEventArgs(ExportBase export)
    {
      Export = export;
    }
  }

  public class GetNodeColorEventArgs : EventArgs
  {
    private Color color;
    private NodeBase node;

    public GetNodeColorEventArgs(NodeBase node, Color color)
    {
      this.node = node;
      this.color = color;
    }

    public Color Color
    {
      get { return color; }
      set { color = value; }
    }
    public NodeBase Node { get { return node; } }
  }

}
