/*
 * Default sunburst layout: after sorting the root's children, it gives each one a consecutive arc
 * starting at the geometry's start angle, whose sweep is the child's value times the base ratio,
 * and has the child build its own subtree in that arc.
 */
using System;

namespace FastReport.BG.Sunburst
{
  public class SunburstLayoutBuilder : SunburstLayoutBuilderBase
  {
    private int count;
    private float curAngle;
    private int allocations = 0;

    public SunburstLayoutBuilder(SunburstGeometry geometry, SunburstNode root)
      : base(geometry, root)
    {
      count = root.Children.Count;
    }

    private void Layout(SunburstNode node)
    {
      float curStartAngle = curAngle;
      // With a parent value of 200 over 360 degrees the ratio is 1.8, so a child with value 50
      // gets 90 degrees.
      float sweepAngle=(float)(node.Record.Value * ratio);
      // The child keeps the level of the geometry this builder was given; only the angles change.
      node.Build(new SunburstGeometry(geometry, geometry.Level, curStartAngle, sweepAngle));
      curAngle += sweepAngle;
      allocations++;
    }

    public override void BuildLayout()
    {
      root.Children.Sort();

      allocations = 0;
      curAngle = geometry.StartAngle;
      foreach (SunburstNode child in root.Children)
      {
        Layout(child);
      }
    }
  }
}
