using System;
using System.Collections.Generic;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
  /// <summary>
  /// The TopN of an axis field: only the top (or bottom) N members by a measure stay on the axis; with CreateOthers the rest is
  /// gathered in an "others" member.
  /// </summary>
  public class TopNProcessor
  {
    private readonly AxisField owner;
    private bool active;
    internal bool[] kept;

    internal TopNProcessor(AxisField field)
    {
      this.owner = field;
    }

    /// <summary>The axis field of the TopN.</summary>
    public AxisField AxisField { get { return owner; } }

    /// <summary>True when the TopN applies.</summary>
    public bool Active
    {
      get { return active; }
      set
      {
        if (active != value)
        {
          active = value;
          owner.DoChanged(SliceAlerts.None, true);
        }
      }
    }

    /// <summary>The measure that ranks the members (null: the first visible measure).</summary>
    public MeasureField Measure { get; internal set; }

    /// <summary>Top or bottom members.</summary>
    public TopType TopType { get; internal set; }

    /// <summary>Number of members kept.</summary>
    public int TopCount { get; internal set; }

    /// <summary>True to gather the other members in an "others" member.</summary>
    public bool CreateOthers { get; internal set; }

    /// <summary>Ranks the members of the field by the measure over the records the filters leave and marks the kept ones.</summary>
    internal void Compute(Slice slice)
    {
      kept = null;
      SliceField sf = owner.SliceField;
      MeasureField m = Measure != null && Measure.MeasuresContainer != null ? Measure : slice.MeasuresContainer.GetVisibleMeasureField(0);
      if (sf == null || m == null || slice.Cube == null)
        return;
      Accumulator[] accs = new Accumulator[sf.UniqueValueCount];
      for (int r = 0; r < slice.Cube.RecordCount; r++)
        if (slice.IsRecordAllowed(r, null))
        {
          int id = sf.recordIds[r];
          if (accs[id] == null)
            accs[id] = new Accumulator();
          accs[id].Add(m.BaseSliceField == null ? new Variant() : m.BaseSliceField.GetRecordValue(r));
        }
      List<KeyValuePair<int, double>> ranked = new List<KeyValuePair<int, double>>();
      for (int i = 0; i < accs.Length; i++)
        if (accs[i] != null)
        {
          Variant v = accs[i].Result(m.EffectiveFunction, m.BaseSliceField != null);
          ranked.Add(new KeyValuePair<int, double>(i, v.IsNumeric ? (double)v : double.NegativeInfinity));
        }
      int dir = TopType == TopType.Top ? -1 : 1;
      ranked.Sort((a, b) => a.Value != b.Value ? dir * a.Value.CompareTo(b.Value) : a.Key.CompareTo(b.Key));
      kept = new bool[accs.Length];
      for (int i = 0; i < ranked.Count && i < TopCount; i++)
        kept[ranked[i].Key] = true;
    }
  }

  /// <summary>
  /// The TopNs of a slice.
  /// </summary>
  public class TopNs
  {
    private readonly Slice slice;
    private bool asFilter;

    internal TopNs(Slice slice)
    {
      this.slice = slice;
    }

    /// <summary>
    /// True when the TopNs filter the data: the records of the members left out no longer count anywhere (totals included).
    /// False leaves them in the totals and only takes them off the axis.
    /// </summary>
    public bool AsFilter
    {
      get { return asFilter; }
      set
      {
        if (asFilter != value)
        {
          asFilter = value;
          slice.Changed(SliceAlerts.None);
        }
      }
    }

    /// <summary>Sets and activates the TopN of an axis field.</summary>
    public void SetTopN(AxisField dimension, MeasureField measure, TopType topType, int topCount, bool createOthers)
    {
      if (dimension == null || dimension.SliceField == null)
        return;
      TopNProcessor p = dimension.TopNProcessor;
      p.Measure = measure;
      p.TopType = topType;
      p.TopCount = topCount;
      p.CreateOthers = createOthers;
      if (p.Active)
        slice.Changed(SliceAlerts.None);
      else
        p.Active = true;
    }

    /// <summary>Switches every TopN off.</summary>
    public void ClearTopN()
    {
      slice.BeginUpdate();
      try
      {
        foreach (TopNProcessor p in Processors(true))
          p.Active = false;
      }
      finally
      {
        slice.EndUpdate();
      }
    }

    /// <summary>Number of active TopNs.</summary>
    public int ActiveCount
    {
      get
      {
        int result = 0;
        foreach (TopNProcessor p in Processors(true))
          result++;
        return result;
      }
    }

    /// <summary>The TopNs of the axis fields (only the active ones when asked).</summary>
    internal IEnumerable<TopNProcessor> Processors(bool activeOnly)
    {
      foreach (AxisContainer axis in new AxisContainer[] { slice.XAxisContainer, slice.YAxisContainer })
        for (int i = 0; i < axis.AxisFields.Count; i++)
        {
          AxisField f = axis.AxisFields.GetAxisFieldByIndex(i);
          if (f.SliceField != null && f.topNProcessor != null && (!activeOnly || f.topNProcessor.Active))
            yield return f.topNProcessor;
        }
    }
  }

  public partial class AxisField
  {
    internal TopNProcessor topNProcessor;

    /// <summary>The TopN of the field.</summary>
    public TopNProcessor TopNProcessor
    {
      get
      {
        if (topNProcessor == null)
          topNProcessor = new TopNProcessor(this);
        return topNProcessor;
      }
    }
  }

  public partial class Slice
  {
    private TopNs topNs;
    private bool computingTopN;

    /// <summary>The TopNs of the slice.</summary>
    [System.ComponentModel.Browsable(false)]
    public TopNs TopNs
    {
      get
      {
        if (topNs == null)
          topNs = new TopNs(this);
        return topNs;
      }
    }

    /// <summary>Ranks the members of every active TopN.</summary>
    internal void ComputeTopNs()
    {
      computingTopN = true;
      try
      {
        foreach (TopNProcessor p in TopNs.Processors(false))
          p.kept = null;
        foreach (TopNProcessor p in TopNs.Processors(true))
          p.Compute(this);
      }
      finally
      {
        computingTopN = false;
      }
    }

    /// <summary>True when a record passes the TopNs that filter the data (AsFilter without an "others" member).</summary>
    internal bool IsRecordAllowedByTopN(int record)
    {
      if (computingTopN || topNs == null || !topNs.AsFilter)
        return true;
      foreach (TopNProcessor p in topNs.Processors(true))
        if (p.kept != null && !p.CreateOthers && !p.kept[p.AxisField.SliceField.recordIds[record]])
          return false;
      return true;
    }

    partial void SaveTopNs(XmlItem item)
    {
      item.SetBoolProp("AsFilter", TopNs.AsFilter);
      foreach (TopNProcessor p in TopNs.Processors(false))
      {
        XmlItem t = item.Add("TOPN");
        t.SetProp("Field", p.AxisField.SliceField.Name);
        t.SetProp("Measure", p.Measure == null ? "" : p.Measure.Name);
        t.SetProp("TopType", p.TopType.ToString());
        t.SetIntProp("Count", p.TopCount);
        t.SetBoolProp("Others", p.CreateOthers);
        t.SetBoolProp("Active", p.Active);
      }
    }

    partial void LoadTopNs(XmlItem item)
    {
      TopNs.AsFilter = item.GetBoolProp("AsFilter");
      for (int i = 0; i < item.Count; i++)
      {
        XmlItem t = item[i];
        AxisField f = FindAxisField(FindSliceField(t.GetProp("Field")));
        if (f == null)
          continue;
        TopType type;
        Enum.TryParse(t.GetProp("TopType"), out type);
        TopNs.SetTopN(f, MeasuresContainer.FindByName(t.GetProp("Measure")), type, t.GetIntProp("Count"), t.GetBoolProp("Others"));
        f.TopNProcessor.Active = t.GetBoolProp("Active");
      }
    }
  }

  internal partial class SliceMatrix
  {
    /// <summary>
    /// Applies the TopN of a field to the value id of a record: a member left out becomes the "others" member, is hidden, or
    /// (as a filter) drops the record (false).
    /// </summary>
    private bool ApplyTopN(AxisField f, ref int id, ref bool hidden)
    {
      TopNProcessor p = f.topNProcessor;
      if (p == null || !p.Active || p.kept == null || p.kept[id])
        return true;
      if (p.CreateOthers)
        id = OthersId;
      else if (slice.TopNs.AsFilter)
        return false;
      else
        hidden = true;
      return true;
    }
  }
}
