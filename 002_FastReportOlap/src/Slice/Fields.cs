using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
  /// <summary>
  /// Base of the fields shown in the containers of a slice (axis fields and measures).
  /// </summary>
  public class ContainerField
  {
    internal Slice slice;
    private string caption = "";
    private int captionWidth = 100;
    private Alignment alignment = Alignment.Left;

    /// <summary>Name of the field.</summary>
    public string Name { get; set; }

    /// <summary>Caption of the field.</summary>
    public string Caption
    {
      get { return caption; }
      set
      {
        if (caption != value)
        {
          caption = value ?? "";
          DoChanged(SliceAlerts.None, false);
        }
      }
    }

    /// <summary>Width of the caption button, also the width of its header column on the rows axis.</summary>
    public int CaptionWidth
    {
      get { return captionWidth; }
      set
      {
        if (captionWidth != value)
        {
          captionWidth = value;
          DoChanged(SliceAlerts.None, false);
        }
      }
    }

    /// <summary>True when the caption width follows the width of the column.</summary>
    public bool BindCaptionWidth { get; set; }

    /// <summary>Alignment of the texts of the field.</summary>
    public Alignment Alignment
    {
      get { return alignment; }
      set
      {
        if (alignment != value)
        {
          alignment = value;
          DoChanged(SliceAlerts.None, false);
        }
      }
    }

    /// <summary>Reports a change to the slice; data changes rebuild the matrix.</summary>
    internal void DoChanged(SliceAlerts alerts, bool data)
    {
      if (slice != null && Attached)
      {
        if (data)
          slice.Changed(alerts);
        else
          slice.PropertiesChanged();
      }
    }

    /// <summary>True while the field is in a container of the slice.</summary>
    internal virtual bool Attached { get { return false; } }

    internal ContainerField(Slice slice)
    {
      this.slice = slice;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
      return Caption;
    }
  }

  /// <summary>
  /// A list of container fields.
  /// </summary>
  public class ContainerFields : IEnumerable
  {
    internal readonly List<ContainerField> list = new List<ContainerField>();

    /// <summary>Number of fields.</summary>
    public int Count { get { return list.Count; } }

    /// <summary>Returns the field at the given position.</summary>
    public ContainerField GetFieldByIndex(int index)
    {
      return list[index];
    }

    /// <inheritdoc/>
    public IEnumerator GetEnumerator()
    {
      return list.GetEnumerator();
    }
  }

  /// <summary>
  /// The fields of an items container.
  /// </summary>
  public class AxisFields : ContainerFields
  {
    /// <summary>Returns the field at the given position.</summary>
    public AxisField GetAxisFieldByIndex(int index)
    {
      return (AxisField)list[index];
    }

    /// <summary>Returns the position of the field, or -1.</summary>
    public int IndexOf(AxisField field)
    {
      return list.IndexOf(field);
    }
  }

  /// <summary>
  /// The measures of a slice.
  /// </summary>
  public class MeasureFields : ContainerFields
  {
    /// <summary>Returns the measure at the given position.</summary>
    public MeasureField GetMeasureFieldByIndex(int index)
    {
      return (MeasureField)list[index];
    }

    /// <summary>The measure at the given position.</summary>
    public MeasureField this[int index] { get { return (MeasureField)list[index]; } }
  }

  /// <summary>
  /// A list of aggregate functions whose changes rebuild the slice.
  /// </summary>
  public class AggregateFunctions : Collection<AggregateFunction>
  {
    private readonly ContainerField owner;
    private readonly Slice slice;

    internal AggregateFunctions(ContainerField owner, Slice slice)
    {
      this.owner = owner;
      this.slice = slice;
    }

    private void Changed()
    {
      if (owner != null)
        owner.DoChanged(SliceAlerts.None, true);
      else if (slice != null)
        slice.Changed(SliceAlerts.None);
    }

    /// <inheritdoc/>
    protected override void InsertItem(int index, AggregateFunction item) { base.InsertItem(index, item); Changed(); }
    /// <inheritdoc/>
    protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
    /// <inheritdoc/>
    protected override void SetItem(int index, AggregateFunction item) { base.SetItem(index, item); Changed(); }
    /// <inheritdoc/>
    protected override void ClearItems() { base.ClearItems(); Changed(); }
  }

  /// <summary>
  /// A field placed on an axis or in the filters container.
  /// </summary>
  public partial class AxisField : ContainerField
  {
    private SortDirection sortDirection = SortDirection.Ascending;
    private TotalPosition totalPosition = TotalPosition.After;
    private bool useTotalPositionFromMeasure;
    private readonly AggregateFunctions additionalTotalFunctions;

    /// <summary>The slice field shown by this axis field (null for the measures field).</summary>
    public SliceField SliceField { get; internal set; }

    /// <summary>The container of the field.</summary>
    public ItemsContainer ItemsContainer { get; internal set; }

    /// <summary>Position of the field in its container.</summary>
    public int Index { get { return ItemsContainer == null ? -1 : ItemsContainer.AxisFields.IndexOf(this); } }

    internal override bool Attached { get { return ItemsContainer != null || IsMeasuresField; } }

    /// <summary>True for the measures field.</summary>
    public virtual bool IsMeasuresField { get { return false; } }

    /// <summary>True for the values level of a grouped field.</summary>
    public virtual bool IsSubGroup { get { return false; } }

    /// <summary>Order of the members of the field.</summary>
    public SortDirection SortDirection
    {
      get { return sortDirection; }
      set
      {
        if (sortDirection != value)
        {
          sortDirection = value;
          DoChanged(SliceAlerts.None, true);
        }
      }
    }

    /// <summary>Position of the totals of the members of the field.</summary>
    public TotalPosition TotalPosition
    {
      get { return totalPosition; }
      set
      {
        if (totalPosition != value)
        {
          totalPosition = value;
          DoChanged(SliceAlerts.None, true);
        }
      }
    }

    /// <summary>
    /// True when the totals take their position from the measures field (where the measures sit on this axis) instead of this field.
    /// </summary>
    public bool UseTotalPositionFromMeasure
    {
      get { return useTotalPositionFromMeasure; }
      set
      {
        if (useTotalPositionFromMeasure != value)
        {
          useTotalPositionFromMeasure = value;
          DoChanged(SliceAlerts.None, true);
        }
      }
    }

    /// <summary>Functions of the extra totals of the members of the field, one total each.</summary>
    public AggregateFunctions AdditionalTotalFunctions { get { return additionalTotalFunctions; } }

    internal AxisField(Slice slice, SliceField sliceField) : base(slice)
    {
      SliceField = sliceField;
      additionalTotalFunctions = new AggregateFunctions(this, slice);
      if (sliceField != null)
      {
        Name = sliceField.Name;
        Caption = sliceField.Caption;
      }
    }
  }

  /// <summary>
  /// The pseudo field "Measures" that places the measures on an axis.
  /// </summary>
  public class MeasuresField : AxisField
  {
    /// <inheritdoc/>
    public override bool IsMeasuresField { get { return true; } }

    internal MeasuresField(Slice slice) : base(slice, null)
    {
      Name = "Measures";
      Caption = Res.Get("Strings,sMeasures");
    }
  }

  /// <summary>
  /// A measure of a slice: an aggregate function over a slice field; a measure without a field counts records.
  /// </summary>
  public partial class MeasureField : ContainerField
  {
    private AggregateFunction aggregateFunction;
    private SliceField baseSliceField;
    private DisplayValueAs displayValueAs = DisplayValueAs.OriginalValue;
    private bool visible = true;
    private string displayFormat = "";

    /// <summary>The container of the measure.</summary>
    public MeasuresContainer MeasuresContainer { get; internal set; }

    /// <summary>Position of the measure in the measures.</summary>
    public int Index { get { return MeasuresContainer == null ? -1 : MeasuresContainer.MeasureFields.list.IndexOf(this); } }

    internal override bool Attached { get { return MeasuresContainer != null; } }

    /// <summary>The aggregate function.</summary>
    public AggregateFunction AggregateFunction
    {
      get { return aggregateFunction; }
      set
      {
        if (aggregateFunction != value)
        {
          aggregateFunction = value;
          DoChanged(SliceAlerts.None, true);
        }
      }
    }

    /// <summary>The field whose values are aggregated (null counts records).</summary>
    public SliceField BaseSliceField
    {
      get { return baseSliceField; }
      set
      {
        if (baseSliceField != value)
        {
          baseSliceField = value;
          DoChanged(SliceAlerts.None, true);
        }
      }
    }

    /// <summary>How the values are shown.</summary>
    public DisplayValueAs DisplayValueAs
    {
      get { return displayValueAs; }
      set
      {
        if (displayValueAs != value)
        {
          displayValueAs = value;
          DoChanged(SliceAlerts.None, true);
        }
      }
    }

    /// <summary>The .NET format string of the measure's numbers; empty for the default format.</summary>
    public string DisplayFormat
    {
      get { return displayFormat; }
      set
      {
        if (displayFormat != (value ?? ""))
        {
          displayFormat = value ?? "";
          DoChanged(SliceAlerts.None, true);
        }
      }
    }

    /// <summary>True when the measure is shown.</summary>
    public bool Visible
    {
      get { return visible; }
      set
      {
        if (visible != value)
        {
          visible = value;
          DoChanged(SliceAlerts.RebuildMeasuresContaner, true);
        }
      }
    }

    /// <summary>The function that actually aggregates: a measure without a field counts records.</summary>
    internal AggregateFunction EffectiveFunction
    {
      get { return baseSliceField == null || aggregateFunction == AggregateFunction.None ? AggregateFunction.Count : aggregateFunction; }
    }

    /// <summary>Creates a blank measure (a record count) to be edited.</summary>
    public MeasureField(Slice slice) : base(slice)
    {
      Alignment = Alignment.Right;
      Name = "";
    }

    /// <summary>Creates a measure.</summary>
    /// <param name="slice">The slice.</param>
    /// <param name="aggregateFunction">The aggregate function.</param>
    /// <param name="baseSliceField">The aggregated field, or null to count records.</param>
    /// <param name="distinctField">Unused second field; pass null.</param>
    /// <param name="expression">Unused expression; pass null.</param>
    /// <param name="name">Name of the measure.</param>
    /// <param name="caption">Caption of the measure.</param>
    /// <param name="calculated">Unused; pass false.</param>
    public MeasureField(Slice slice, AggregateFunction aggregateFunction, SliceField baseSliceField, SliceField distinctField, string expression, string name, string caption, bool calculated) : this(slice)
    {
      this.aggregateFunction = aggregateFunction;
      this.baseSliceField = baseSliceField;
      Name = name ?? "";
      Caption = string.IsNullOrEmpty(caption) ? (baseSliceField != null ? baseSliceField.Caption : Res.Get(Constants.aggregateStr[(int)aggregateFunction])) : caption;
    }

    /// <summary>Formats a value of the measure: counts as integers, other numbers with up to two decimals.</summary>
    internal string FormatValue(Variant value, AggregateFunction function)
    {
      if (value.IsNull)
        return "";
      if (value.IsNumeric && displayFormat != "")
        return new FastReport.Olap.Format.CustomFormat() { Format = displayFormat }.FormatValue(value);
      if (value.IsNumeric)
      {
        double d = (double)value;
        if (function == AggregateFunction.Count || d == System.Math.Round(d))
          return d.ToString("#,0", System.Globalization.CultureInfo.CurrentCulture);
        return d.ToString("#,0.00", System.Globalization.CultureInfo.CurrentCulture);
      }
      return value.ToString();
    }
  }

  /// <summary>
  /// A draggable pseudo field that becomes a measure without a base field (for example the count of records).
  /// </summary>
  public class VirtualField : SliceField
  {
    /// <summary>The aggregate function of the measure it becomes.</summary>
    public AggregateFunction AggregateFunction { get; private set; }

    internal VirtualField(Slice slice, AggregateFunction aggregateFunction, string name, string caption) : base(slice, null, name, caption)
    {
      AggregateFunction = aggregateFunction;
    }
  }

  /// <summary>
  /// The slice fields of a slice, one per cube field.
  /// </summary>
  public class SliceFieldsCollection : IEnumerable<SliceField>
  {
    internal readonly List<SliceField> list = new List<SliceField>();

    /// <summary>Number of fields.</summary>
    public int Count { get { return list.Count; } }

    /// <summary>The field at the given position.</summary>
    public SliceField this[int index] { get { return list[index]; } }

    /// <summary>Returns the field with the given name, or null.</summary>
    public SliceField GetFieldByName(string name)
    {
      foreach (SliceField f in list)
        if (string.Equals(f.Name, name, System.StringComparison.OrdinalIgnoreCase))
          return f;
      return null;
    }

    /// <inheritdoc/>
    public IEnumerator<SliceField> GetEnumerator() { return list.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
  }
}
