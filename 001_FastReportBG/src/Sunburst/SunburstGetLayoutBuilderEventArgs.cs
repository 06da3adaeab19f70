/*
 * Event data through which a GetLayoutBuilder handler sees the geometry and node being laid out
 * and can supply its own builder in LayoutBuilder; a builder left null makes the chart fall back
 * to its default one.
 */
using System;

namespace FastReport.BG.Sunburst
{
  public class SunburstGetLayoutBuilderEventArgs : EventArgs
  {
    private SunburstLayoutBuilderBase layoutBuilder;
    private SunburstGeometry geometry;
    private SunburstNode node;

    public SunburstGetLayoutBuilderEventArgs(SunburstGeometry geometry, SunburstNode node)
    {
      this.geometry = geometry;
      this.node = node;
    }

    public SunburstGeometry Geometry { get { return geometry; } }
    
    public SunburstNode Node { get { return node; } }

    public SunburstLayoutBuilderBase LayoutBuilder { get { return layoutBuilder; } set { layoutBuilder = value; } }
  }
}
