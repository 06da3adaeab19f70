using System;
using System.Collections.Generic;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
  /// <summary>
  /// The kinds of cells a highlight applies to. The rule editor lists them at the value shifted
  /// right by one, so the values are 1, 2 and 4.
  /// </summary>
  [Flags]
  public enum HighlightApply
  {
    /// <summary>Ordinary cells.</summary>
    Cells = 1,
    /// <summary>Total cells.</summary>
    Totals = 2,
    /// <summary>Grand total cells.</summary>
    GrandTotal = 4
  }

  /// <summary>
  /// The direction in which a highlight compares cells.
  /// </summary>
  public enum HighlightScanDirection
  {
    /// <summary>Chosen by the highlight.</summary>
    Auto,
    /// <summary>Along the rows.</summary>
    Rows,
    /// <summary>Along the columns.</summary>
    Columns
  }

  /// <summary>
  /// The base of the conditional highlights of a measure: which cells it applies to and whether it
  /// accepts a cell. The owner (null for a throw-away instance) gives the row and column statistics.
  /// </summary>
  public abstract class CustomHighlight
  {
    /// <summary>The list that holds this highlight, or null.</summary>
    protected CustomHighlights owner;
    private HighlightApply applyTo = HighlightApply.Cells;
    private HighlightScanDirection scanDirection;
    private int updateCount;
    private bool changed;

    /// <summary>Raised after a change (once per outer BeginUpdate/EndUpdate pair).</summary>
    public event EventHandler Changed;

    /// <summary>Creates a highlight of the owner list (null allowed).</summary>
    public CustomHighlight(CustomHighlights owner)
    {
      this.owner = owner;
    }

    /// <summary>The kinds of cells the highlight applies to.</summary>
    public HighlightApply ApplyTo
    {
      get { return applyTo; }
      set { if (applyTo != value) { applyTo = value; DoChange(); } }
    }

    /// <summary>The direction in which cells are compared.</summary>
    public HighlightScanDirection ScanDirection
    {
      get { return scanDirection; }
      set { if (scanDirection != value) { scanDirection = value; DoChange(); } }
    }

    /// <summary>The name of the highlight kind.</summary>
    public virtual string Caption { get { return GetType().Name; } }

    /// <summary>True when the highlight draws the cell itself.</summary>
    public virtual bool IsCustomDrawn { get { return false; } }

    /// <summary>True when the cell value is not drawn.</summary>
    public virtual bool HideValue { get { return false; } }

    /// <summary>
    /// True when the cell belongs to the owner's measure and its value is accepted by <see cref="AcceptValue"/>.
    /// </summary>
    public virtual bool AcceptCell(MeasureCell cell)
    {
      if (cell == null)
        return false;
      if (owner != null && owner.MeasureField != null && cell.MeasureIndex != owner.MeasureField.Index)
        return false;
      return AcceptValue(cell.Value);
    }

    /// <summary>True when the value is highlighted; the base accepts every non-empty value.</summary>
    public virtual bool AcceptValue(Variant value)
    {
      return !value.IsNull;
    }

    /// <summary>Copies the settings of another highlight.</summary>
    public virtual void Assign(CustomHighlight source)
    {
      BeginUpdate();
      ApplyTo = source.applyTo;
      ScanDirection = source.scanDirection;
      EndUpdate();
    }

    /// <summary>Reads the settings from an XML item.</summary>
    public virtual void Load(XmlItem item)
    {
      BeginUpdate();
      if (item.PropExists("ApplyTo"))
        ApplyTo = (HighlightApply)item.GetIntProp("ApplyTo");
      ScanDirection = (HighlightScanDirection)item.GetIntProp("ScanDirection");
      EndUpdate();
    }

    /// <summary>Writes the settings to an XML item.</summary>
    public virtual void Save(XmlItem item)
    {
      item.SetIntProp("ApplyTo", (int)applyTo);
      item.SetIntProp("ScanDirection", (int)scanDirection);
    }

    /// <summary>Starts a batch of changes.</summary>
    public void BeginUpdate()
    {
      updateCount++;
    }

    /// <summary>Ends a batch of changes; raises Changed once if anything changed.</summary>
    public void EndUpdate()
    {
      if (updateCount > 0 && --updateCount == 0 && changed)
        DoChange();
    }

    /// <summary>Reports a change to the listeners and to the owner.</summary>
    public void DoChange()
    {
      changed = true;
      if (updateCount > 0)
        return;
      changed = false;
      if (Changed != null)
        Changed(this, EventArgs.Empty);
      if (owner != null)
        owner.DoChange();
    }
  }

  /// <summary>
  /// The highlights of a measure, with the row and column statistics of its cells that the
  /// highlights compare with.
  /// </summary>
  public class CustomHighlights
  {
    private List<CustomHighlight> items = new List<CustomHighlight>();

    /// <summary>Creates the list of the measure.</summary>
    public CustomHighlights(MeasureField measureField)
    {
      MeasureField = measureField;
    }

    /// <summary>The measure whose cells are highlighted.</summary>
    public MeasureField MeasureField { get; private set; }

    /// <summary>The number of highlights.</summary>
    public int Count { get { return items.Count; } }

    /// <summary>The highlight at the index.</summary>
    public CustomHighlight this[int index] { get { return items[index]; } }

    /// <summary>Adds a highlight.</summary>
    public void Add(CustomHighlight highlight)
    {
      items.Add(highlight);
      DoChange();
    }

    // A highlight was added or changed: the slice raises SliceProperties.
    internal void DoChange()
    {
      if (MeasureField != null && MeasureField.slice != null)
        MeasureField.slice.PropertiesChanged();
    }

    /// <summary>
    /// Writes one child item per highlight (its class name in "ClassName").
    /// </summary>
    public void Save(XmlItem item)
    {
      foreach (CustomHighlight h in items)
      {
        XmlItem child = item.Add("HIGHLIGHT");
        child.SetProp("ClassName", h.GetType().FullName);
        h.Save(child);
      }
    }

    /// <summary>Reads the highlights written by <see cref="Save"/>; classes that cannot be found are skipped.</summary>
    public void Load(XmlItem item)
    {
      items.Clear();
      for (int i = 0; i < item.Count; i++)
        if (item[i].Name == "HIGHLIGHT")
        {
          Type type = FindType(item[i].GetProp("ClassName"));
          if (type == null)
            continue;
          CustomHighlight h = (CustomHighlight)Activator.CreateInstance(type, this);
          h.Load(item[i]);
          items.Add(h);
        }
      DoChange();
    }

    private static Type FindType(string name)
    {
      foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
      {
        Type t = a.GetType(name);
        if (t != null && typeof(CustomHighlight).IsAssignableFrom(t))
          return t;
      }
      return null;
    }

    private MeasureCellHighlights GetStatistics(MeasureCell cell)
    {
      return MeasureField.slice.Matrix.GetHighlightStatistics(cell);
    }

    /// <summary>The number of the cell (0 when it has no number).</summary>
    public double RequestValue(MeasureCell cell)
    {
      return (double)cell.Value;
    }

    /// <summary>The maximum (max true) or minimum of the measure's cells of the same kind in the cell's row, or column (byCol).</summary>
    public double RequestMinMax(MeasureCell cell, bool max, bool byCol)
    {
      MeasureCellHighlights s = GetStatistics(cell);
      if (byCol)
        return max ? s.MaxSecond : s.MinSecond;
      return max ? s.MaxBase : s.MinBase;
    }

    /// <summary>The given percent of the maximum in the cell's row, or column (byCol).</summary>
    public double RequestPercent(MeasureCell cell, double value, bool byCol)
    {
      return RequestMinMax(cell, true, byCol) * value / 100;
    }

    /// <summary>The given percentile (0 to 100) of the cell's row, or column (byCol), interpolated linearly.</summary>
    public double RequestPercentile(MeasureCell cell, double value, bool byCol)
    {
      MeasureCellHighlights s = GetStatistics(cell);
      double[] p = byCol ? s.PercentilesSecond : s.PercentilesBase;
      double max = byCol ? s.MaxSecond : s.MaxBase;
      value = Math.Max(0, Math.Min(100, value));
      int k = (int)Math.Floor(value);
      if (k >= p.Length)
        return max;
      double next = k + 1 < p.Length ? p[k + 1] : max;
      return p[k] + (next - p[k]) * (value - k);
    }
  }
}
