/*
 * Defines the three tree map styles and the collection that holds them at fixed indexes 0 to 2.
 * Each subclass overrides only defaults: records draw white text, hover adds a HotTrack border
 * color, and selection draws a cross hatch with a transparent second color. NewStyle creates the
 * matching subclass for an index, and nodes merge the hover or selected style over the record
 * style when drawing.
 */
using System;
using System.ComponentModel;
using FastReport.BG.Utils;
using FastReport.BG.Styling;

namespace FastReport.BG.TreeMap
{
  public class RecordStyle : Style
  {
    protected override System.Drawing.Color DefaultTextColor => System.Drawing.Color.White;
  }

  public class RecordHoverStyle : RecordStyle
  {
    protected override System.Drawing.Color DefaultBorderColor => System.Drawing.SystemColors.HotTrack;
  }

  public class RecordSelectedStyle : RecordStyle
  {
    protected override FillStyle DefaultFillStyle => FillStyle.Hatch;
    protected override System.Drawing.Drawing2D.HatchStyle DefaultHatchStyle 
      => System.Drawing.Drawing2D.HatchStyle.Cross;
    protected override System.Drawing.Color DefaultColor2 
      => System.Drawing.Color.Transparent;
  }

  public class TreeMapStyles : ArrayStyles
  {
    /// <summary>
    /// Resource keys for display names, in index order; GetStyleName reads this array by index, so
    /// the constants below must match its positions.
    /// </summary>
    private static readonly string[] styleNames = { "Styles,Record", "Styles,RecordHover", "Styles,RecordSelected"};
    private const int idxRecord            = 0;
    private const int idxRecordHover       = 1;
    private const int idxRecordSelected    = 2;

    protected override Style NewStyle(int index)
    {
      switch (index)
      {
        case idxRecord: return new RecordStyle();
        case idxRecordHover: return new RecordHoverStyle();
        case idxRecordSelected: return new RecordSelectedStyle();
      }

      // Indexes outside 0 to 2 are left to the base collection.
      return base.NewStyle(index);
    }
    
    public override string GetStyleName(int Index)
    {
      if (Index >= FirstIndex && Index <= LastIndex)
        return Res.Get(styleNames[Index]);

      return base.GetStyleName(Index);
    }
    
    /// <summary>
    /// FirstIndex and LastIndex bound the range that GetStyleName resolves from styleNames.
    /// </summary>
    [Browsable(false)]
    public override int FirstIndex
    {
      get
      {
        return idxRecord;
      }
    }

    [Browsable(false)]
    public override int LastIndex
    {
      get
      {
        return idxRecordSelected;
      }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Style Record => this[idxRecord];

    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Style RecordHover => this[idxRecordHover];

    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Style RecordSelected => this[idxRecordSelected];
  }
}
