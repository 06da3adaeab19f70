/*
 * Carries the shape of one sunburst ring segment: bounds, center, ring width, level, angles and
 * text direction. The first constructor derives the center and the ring width from the bounds and
 * ring count. The two copy constructors keep those and change only the level, or the level and the
 * angles, so segments derived from one geometry share its center and ring width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastReport.BG.Styling;

namespace FastReport.BG.Sunburst
{
  public struct SunburstGeometry
  {
    private Rectangle bounds;
    private int depth;
    private float deltaRadius;
    private PointF center;
    private float startAngle;
    private float sweepAngle;
    private int level;
    private TextArcDirection textDirection;

    public SunburstGeometry(Rectangle bounds, int depth, int level, float startAngle, float sweepAngle, TextArcDirection textDirection)
    {
      this.bounds=bounds;
      this.startAngle = startAngle;
      this.sweepAngle = sweepAngle;
      this.depth = depth;
      this.level = level;
      this.textDirection = textDirection;

      center=new PointF(bounds.X+bounds.Width/2f, bounds.Y+bounds.Height/2f);
      // The ring width splits the shorter half-side among depth rings; a 400 x 300 rectangle with
      // depth 3 gives 150 / 3 = 50 pixels.
      deltaRadius = Math.Min(bounds.Width, bounds.Height) / 2f / depth;
    }

    public SunburstGeometry(SunburstGeometry source, int level)
    {
      bounds = source.bounds;
      depth = source.depth;
      deltaRadius = source.deltaRadius;
      this.center = source.center;
      this.startAngle = source.startAngle;
      this.sweepAngle = source.sweepAngle;
      this.textDirection = source.textDirection;
      this.level = level;
    }

    public SunburstGeometry(SunburstGeometry source, int level, float startAngle, float sweepAngle)
    {
      bounds = source.bounds;
      depth = source.depth;
      deltaRadius = source.deltaRadius;
      this.center = source.center;
      this.textDirection = source.textDirection;
      this.level = level;
      this.startAngle = startAngle;
      this.sweepAngle = sweepAngle;
    }

    public Rectangle Bounds { get { return bounds; } }
    public int Level { get { return level; } }
    public int Depth { get { return depth; } }
    public float DeltaRadius { get { return deltaRadius; } }

    /// <summary>
    /// Inner radius of the ring at this level; with a ring width of 50, level 2 spans 100 to 150
    /// pixels from the center.
    /// </summary>
    public float MinRadius
    {
      get
      {
        return level * deltaRadius;
      }
    }

    public float MaxRadius
    {
      get 
      {
        return MinRadius + deltaRadius;
      }
    }

    public PointF Center { get { return center; } }
    public float StartAngle { get { return startAngle; } }
    public float SweepAngle { get { return sweepAngle; } }

    public TextArcDirection TextDirection { get { return textDirection; } }
  }
}
