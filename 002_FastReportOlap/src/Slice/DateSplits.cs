using System;
using System.Collections.Generic;
using System.Globalization;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
  /// <summary>
  /// A slice field derived from a date field: one part of the date (year, month, …) computed from each record.
  /// </summary>
  public class DateSplitField : SliceField
  {
    /// <summary>The date field the values come from.</summary>
    public SliceField SourceField { get; private set; }

    /// <summary>The part of the date.</summary>
    public DateTimePart Part { get; private set; }

    internal DateSplitField(SliceField source, DateTimePart part)
      : base(source.slice, null, source.Name + "." + part.ToString(), source.Caption + " " + Res.Get("Strings,s" + part.ToString()))
    {
      SourceField = source;
      Part = part;
    }

    /// <inheritdoc/>
    public override DataType DataType
    {
      get { return Part == DateTimePart.Date ? DataType.Date : Part == DateTimePart.Time ? DataType.String : DataType.Numeric; }
    }

    internal override Variant GetRecordValue(int record)
    {
      Variant v = SourceField.GetRecordValue(record);
      if (!v.IsDateTime)
        return new Variant();
      DateTime d = (DateTime)v;
      switch (Part)
      {
        case DateTimePart.Date: return d.Date;
        case DateTimePart.Time: return d.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        case DateTimePart.Year: return d.Year;
        case DateTimePart.Quarter: return (d.Month - 1) / 3 + 1;
        case DateTimePart.YearMonth: return d.Year * 100 + d.Month;
        case DateTimePart.Month: return d.Month;
        case DateTimePart.WeekNumber: return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        case DateTimePart.DayOfWeek: return d.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)d.DayOfWeek;
        case DateTimePart.Day: return d.Day;
        case DateTimePart.DayOfYear: return d.DayOfYear;
        case DateTimePart.Hour: return d.Hour;
        case DateTimePart.Minute: return d.Minute;
        case DateTimePart.Second: return d.Second;
        case DateTimePart.Millisecond: return d.Millisecond;
        case DateTimePart.HalfYear: return d.Month <= 6 ? 1 : 2;
      }
      return new Variant();
    }

    /// <inheritdoc/>
    public override string GetUniqueValueCaption(int index)
    {
      if (index < 0 || index >= UniqueValueCount || !GetUniqueValue(index).IsNumeric)
        return base.GetUniqueValueCaption(index);
      int n = (int)GetUniqueValue(index);
      DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
      switch (Part)
      {
        case DateTimePart.Quarter: return "Q" + n.ToString();
        case DateTimePart.HalfYear: return "H" + n.ToString();
        case DateTimePart.Month: return format.GetMonthName(n);
        case DateTimePart.YearMonth: return new DateTime(n / 100, n % 100, 1).ToString("MMM yyyy", CultureInfo.CurrentCulture);
        case DateTimePart.DayOfWeek: return format.GetDayName((DayOfWeek)(n % 7));
      }
      return n.ToString(CultureInfo.CurrentCulture);
    }
  }

  public partial class SliceField
  {
    private const DateTimePart TimeParts = DateTimePart.Time | DateTimePart.Hour | DateTimePart.Minute | DateTimePart.Second | DateTimePart.Millisecond;

    /// <summary>True for a date field, whose parts can be split into fields of their own.</summary>
    public bool CanUseDateTimeSplit
    {
      get { return !(this is DateSplitField) && (DataType == DataType.Date || DataType == DataType.DateTime); }
    }

    /// <summary>True when the part applies to the field (time parts need a date-and-time field).</summary>
    public bool CanCreateDateTimeSplit(DateTimePart part)
    {
      return CanUseDateTimeSplit && (DataType == DataType.DateTime || (part & TimeParts) == 0);
    }

    /// <summary>True when the field has a split of the part.</summary>
    public bool HaveDateTimeSplit(DateTimePart part)
    {
      return FindDateTimeSplit(part) != null;
    }

    private DateSplitField FindDateTimeSplit(DateTimePart part)
    {
      return slice.derivedFields.Find(f => f.SourceField == this && f.Part == part);
    }

    /// <summary>
    /// Adds the slice field of a part of the date; when this field is on an axis, the new field goes just before it.
    /// </summary>
    public void AddDateTimeSplit(DateTimePart part)
    {
      if (!CanCreateDateTimeSplit(part) || HaveDateTimeSplit(part))
        return;
      DateSplitField split = new DateSplitField(this, part);
      split.BuildUniqueValues();
      slice.derivedFields.Add(split);
      slice.SliceFields.list.Add(split);
      slice.BeginUpdate();
      try
      {
        AxisField axisField = slice.FindAxisField(this);
        if (axisField != null && axisField.ItemsContainer.IsAxis)
          axisField.ItemsContainer.InsertSliceFieldToPosition(split, axisField.Index);
        slice.Changed(SliceAlerts.None);
      }
      finally
      {
        slice.EndUpdate();
      }
    }

    /// <summary>Removes the slice field of a part of the date, with its places and measures.</summary>
    public void RemoveDateTimeSplit(DateTimePart part)
    {
      DateSplitField split = FindDateTimeSplit(part);
      if (split == null)
        return;
      slice.BeginUpdate();
      try
      {
        slice.RemoveSliceField(split);
        slice.derivedFields.Remove(split);
        slice.SliceFields.list.Remove(split);
        slice.Changed(SliceAlerts.None);
      }
      finally
      {
        slice.EndUpdate();
      }
    }
  }

  public partial class Slice
  {
    internal readonly List<DateSplitField> derivedFields = new List<DateSplitField>();

    /// <summary>
    /// Puts the date splits whose source field is still in the cube back after the cube fields; the others stay in the removed list.
    /// </summary>
    private void UpdateDerivedFields(List<SliceField> removed)
    {
      foreach (DateSplitField split in derivedFields.ToArray())
        if (sliceFields.list.Contains(split.SourceField))
        {
          sliceFields.list.Add(split);
          removed.Remove(split);
        }
        else
          derivedFields.Remove(split);
    }

    partial void SaveExtraFields(XmlItem item)
    {
      foreach (DateSplitField split in derivedFields)
      {
        XmlItem s = item.Add("SPLIT");
        s.SetProp("Source", split.SourceField.Name);
        s.SetProp("Part", split.Part.ToString());
      }
    }

    partial void LoadExtraFields(XmlItem item)
    {
      foreach (DateSplitField split in derivedFields.ToArray())
        split.SourceField.RemoveDateTimeSplit(split.Part);
      for (int i = 0; i < item.Count; i++)
      {
        SliceField source = FindSliceField(item[i].GetProp("Source"));
        DateTimePart part;
        if (source != null && Enum.TryParse(item[i].GetProp("Part"), out part))
          source.AddDateTimeSplit(part);
      }
    }
  }
}
