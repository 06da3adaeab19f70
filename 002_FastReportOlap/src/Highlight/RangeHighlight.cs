/*
 * Highlight that matches a value when it falls within its Range. The range is stored alongside the
 * base data in the same XML item and is copied only from another RangeHighlight. Changes to the
 * range raise the highlight's change, and ToString shows the range's own text.
 */
using System;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Highlight
{
  public class RangeHighlight : GraphicHighlight
  {
    Types.Range range = new Types.Range();

    public RangeHighlight(FastReport.Olap.Slice.CustomHighlights owner) : 
      base(owner) 
	  {
      // The Range property has no setter, so this handler stays attached to the one range instance
      // for the highlight's life.
      range.Changed += RangeChanged;
	  }

    public override void Load(XmlItem item)
    {
      base.Load(item);
      this.Range.Load(item);
    }

    public override void Save(XmlItem item)
    {
      base.Save(item);
      this.Range.Save(item);
    }

    private void RangeChanged(object sender, EventArgs e)
    {
      DoChange();
    }

    public override void Assign(Slice.CustomHighlight source)
    {
      BeginUpdate();
      try
      {
        if (source is RangeHighlight)
          this.range.Assign(((RangeHighlight)source).range);
        base.Assign(source);
      }
      finally
      {
        EndUpdate();
      }
    }

    public override string ToString()
    {
      return range.ToString();
    }

    public override bool AcceptValue(Variant value)
    {
      return range.Match(value);
    }

    public override string Caption
    {
      get
      {
        return Res.Get("Strings,sRangeHighlightCaption");
      }
    }

    public Types.Range Range
    {
      get { return range; }
    }
  }
}
