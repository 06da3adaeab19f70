using System;
using SlicedObject = FastReport.Olap.Slice.CustomHighlight;
using FastReport.Olap.Utils;
using System.Drawing;
using System.Windows.Forms;

namespace FastReport.Olap.Controls
{
  /// <summary>
  /// Base for highlights that paint cells with a Style. It owns the style and turns style changes
  /// into DoChange.
  /// </summary>
  public abstract class GraphicHighlight : FastReport.Olap.Slice.CustomHighlight
  {
    Style style = new Style(null);

    public GraphicHighlight(FastReport.Olap.Slice.CustomHighlights owner) : 
      base(owner) 
	  {
      style.Changed += StyleChanged;
	  }

    public override void Load(XmlItem item)
    {
      base.Load(item);
      style.Load(item.FindItem("STYLE"));
    }

    public override void Save(XmlItem item)
    {
      base.Save(item);
      style.Save(item.Add());
    }

    protected virtual void StyleChanged(object sender, EventArgs e)
    {
      DoChange();
    }

    public override void Assign(SlicedObject source)
    {
      // EndUpdate runs even if assigning throws.
      BeginUpdate();
      try
      {
        // A non-graphic source leaves this style as it is, and only the base fields are copied.
        if (source is GraphicHighlight)
          this.style.Assign(((GraphicHighlight)source).style);
        base.Assign(source);
      }
      finally
      {
        EndUpdate();
      }
    }

    public virtual void DrawExample(Graphics g, Rectangle r)
	  {
      // A style with neither a gradient nor a fill colour is previewed on white.
      if (style.GradientType != GradientType.None || !style.FillColor.IsEmpty)
      {
        Drawer.DrawStyleBackground(g, r, style);
      }
      else
      {
        g.FillRectangle(Brushes.White, r);
      }
      Drawer.DrawText(g, style.Font, style.TextColor, r,
        Res.Get("Strings,sExample"), TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
	  }

    /// <summary>
    /// Does nothing by default, so both flags stay as the caller set them.
    /// </summary>
    public virtual void DrawValue(Graphics g, Rectangle r, Slice.MeasureCell Value,
      ref bool CanDrawImage, ref bool CanDrawText)
    {
    }

    public virtual Style GetStyleFor(FastReport.Olap.Slice.MeasureCell value)
    {
      return style;
    }

    public Style Style
    {
      get
      {
        return style;
      }
      set
      {
        // Copies into the existing instance, so the StyleChanged subscription stays attached.
        style.Assign(value);
      }
    }
  }
}
