/*
 * Writes a slice layout to an XML tree and reads it back. Save walks the measures, both axes, the
 * filter area, sizes and selection, and adds member groups, filter states and charts when their
 * flags are set. Load rebuilds the same pieces in a fixed order inside one BeginUpdate/EndUpdate
 * pair. Fields are stored by name and member values as invariant text, so Load looks each one up
 * in the current slice and skips any name or value it cannot find. Measures must exist before the
 * axes are read, because an axis entry flagged Measures reinserts the one shared measures field.
 */
using System;
using System.Collections.Generic;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
  public partial class Slice
  {
    /// <summary>
    /// Saves the layout of the slice to an .mds file: measures, the fields of each axis and of the filters in order with their settings,
    /// axis settings, expand and hidden states, sizes and selection; the member filters, groups and charts when the extras say so.
    /// </summary>
    public void Save(string fileName, SliceSaveExtras extras)
    {
      XmlItem root = new XmlItem("SLICE");
      root.SetIntProp("Version", 1);
      root.SetBoolProp("HideRowZeros", hideRowZeros);
      root.SetBoolProp("HideColZeros", hideColZeros);
      root.SetBoolProp("AutoUniqueValuesFilter", AutoUniqueValuesFilter);
      root.SetProp("Script", script);
      // Extra fields are written first here and read first in Load, before anything is looked up
      // by name.
      SaveExtraFields(root.Add("SPLITS"));
      XmlItem measures = root.Add("MEASURES");
      for (int i = 0; i < measuresContainer.MeasuresCount; i++)
      {
        MeasureField m = measuresContainer.MeasureFields[i];
        XmlItem item = measures.Add("MEASURE");
        item.SetProp("Name", m.Name);
        item.SetProp("Caption", m.Caption);
        item.SetProp("Function", m.AggregateFunction.ToString());
        // A measure without a base field gets an empty name. Load keeps such a measure with a null
        // base, but it drops a measure whose non-empty base name the slice does not have.
        item.SetProp("BaseField", m.BaseSliceField == null ? "" : m.BaseSliceField.Name);
        item.SetProp("DisplayValueAs", m.DisplayValueAs.ToString());
        item.SetBoolProp("Visible", m.Visible);
        item.SetProp("Alignment", m.Alignment.ToString());
        item.SetIntProp("CaptionWidth", m.CaptionWidth);
        // Hook for further measure settings; Load calls its counterpart on the new measure before
        // AddMeasure.
        SaveMeasureExtras(m, item);
      }
      SaveAxis(root.Add("XAXIS"), xAxisContainer);
      SaveAxis(root.Add("YAXIS"), yAxisContainer);
      // The filter area holds only fields, so it goes through SaveFields alone, without the axis
      // settings and states.
      SaveFields(root.Add("FILTERS"), filtersContainer);
      XmlItem sizes = root.Add("SIZES");
      // Column widths and row heights share one section and differ only in element name; Load
      // sends COL to colWidths and any other element to rowHeights.
      foreach (KeyValuePair<string, int> p in colWidths)
      {
        XmlItem item = sizes.Add("COL");
        item.SetProp("Key", p.Key);
        item.SetIntProp("Size", p.Value);
      }
      foreach (KeyValuePair<string, int> p in rowHeights)
      {
        XmlItem item = sizes.Add("ROW");
        item.SetProp("Key", p.Key);
        item.SetIntProp("Size", p.Value);
      }
      // The selection is kept both as indexes and as node and leaf keys; Load reads a missing
      // index as -1 and an empty key as null.
      XmlItem sel = root.Add("SELECTION");
      sel.SetIntProp("Col", selection.Col);
      sel.SetIntProp("Row", selection.Row);
      sel.SetIntProp("Measure", selection.Measure);
      sel.SetProp("ColNode", selection.ColNodeKey);
      sel.SetProp("RowNode", selection.RowNodeKey);
      sel.SetProp("ColLeaf", selection.ColLeafKey);
      sel.SetProp("RowLeaf", selection.RowLeafKey);
      SaveTopNs(root.Add("TOPNS"));
      // Each of Groups, Filters and Charts adds its section only when its bit is set in extras.
      if ((extras & SliceSaveExtras.Groups) != 0)
      {
        XmlItem groups = root.Add("GROUPS");
        // Only fields that have groups are listed, and their groups are written in GetGroupByOrder
        // order, which Load reproduces by creating them in the same order.
        foreach (SliceField f in AllFields())
          if (f.HasGroups)
          {
            XmlItem item = groups.Add("FIELD");
            item.SetProp("Name", f.Name);
            for (int g = 0; g < f.GroupsManager.Count; g++)
            {
              Group group = f.GroupsManager.GetGroupByOrder(g);
              XmlItem gi = item.Add("GROUP");
              gi.SetProp("Name", group.Name);
              gi.SetBoolProp("Other", group.IsOther);
              // An Other group stores no members. Members are written as value text, not as ids,
              // and Load matches that text against the field's current unique values.
              if (!group.IsOther)
                foreach (int id in group.valueIds)
                  gi.Add("V").SetProp("Value", ValueText(f.GetUniqueValue(id)));
            }
          }
      }
      if ((extras & SliceSaveExtras.Filters) != 0)
      {
        XmlItem filters = root.Add("FILTERSTATES");
        foreach (SliceField f in AllFields())
          if (f.DeniedUniqueValuesCount > 0)
          {
            XmlItem item = filters.Add("FIELD");
            item.SetProp("Name", f.Name);
            item.SetProp("Type", f.UVFilterType.ToString());
            // With no unique values there is no single value to read, so an empty string is
            // written instead of calling GetUniqueValue.
            item.SetProp("Single", f.UniqueValueCount > 0 ? ValueText(f.GetUniqueValue(f.UniqueValueSingleIndex)) : "");
            // Each disallowed value becomes one DENY entry; allowed values are not written.
            for (int i = 0; i < f.UniqueValueCount; i++)
              if (!f.GetAllowedUniqueValue(i))
                item.Add("DENY").SetProp("Value", ValueText(f.GetUniqueValue(i)));
          }
      }
      if ((extras & SliceSaveExtras.Charts) != 0)
        SaveCharts(root.Add("CHARTS"));
      // The file is written only after the whole tree has been built.
      root.Save(fileName);
    }

    /// <summary>Text of a value in a schema ("\u0001" marks no value).</summary>
    internal static string ValueText(Variant v)
    {
      // A null value gets the marker so that it can be told apart from a value whose text is
      // empty. Invariant formatting keeps numbers and dates comparable across machines with
      // different cultures.
      return v.IsNull ? "\u0001" : Converter.ToInvariantString(v);
    }

    /// <summary>
    /// Scans all unique values, formatting each with ValueText so that both sides are formatted the
    /// same way, and returns the first index whose text equals the saved text. Returns -1 when
    /// nothing matches, for example for a member the cube does not have.
    /// </summary>
    private static int FindValueId(SliceField f, string text)
    {
      for (int i = 0; i < f.UniqueValueCount; i++)
        if (ValueText(f.GetUniqueValue(i)) == text)
          return i;
      return -1;
    }

    /// <summary>
    /// Joins the enum names with commas: Sum alone gives "Sum", and an empty set gives an empty
    /// string.
    /// </summary>
    private static string FunctionsText(IEnumerable<AggregateFunction> functions)
    {
      List<string> list = new List<string>();
      foreach (AggregateFunction f in functions)
        list.Add(f.ToString());
      return string.Join(",", list.ToArray());
    }

    /// <summary>
    /// Replaces the target's contents: the target is cleared first, and empty pieces are dropped,
    /// so "" yields an empty set. Names that Enum.TryParse cannot read are skipped without error;
    /// TryParse is case-sensitive here and also accepts numeric text.
    /// </summary>
    private static void ReadFunctions(string text, AggregateFunctions target)
    {
      target.Clear();
      foreach (string s in text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
      {
        AggregateFunction f;
        if (Enum.TryParse(s, out f))
          target.Add(f);
      }
    }

    /// <summary>
    /// States are stored by node key and field name, and LoadAxis reads them only after it has put
    /// the fields back.
    /// </summary>
    private void SaveAxis(XmlItem item, AxisContainer axis)
    {
      item.SetProp("AxisType", axis.AxisType.ToString());
      item.SetProp("AxisSortType", axis.AxisSortType.ToString());
      item.SetProp("GrandTotalPosition", axis.GrandTotalPosition.ToString());
      item.SetProp("AdditionalGrandTotals", FunctionsText(axis.AdditionalGrandTotalFunctions));
      item.SetProp("CalculateAdditionalGrandTotalEvent", axis.CalculateAdditionalGrandTotalEvent);
      item.SetBoolProp("RootExpanded", axis.rootExpanded);
      item.SetProp("SortColNode", axis.sortSelection.ColNodeKey);
      item.SetProp("SortRowNode", axis.sortSelection.RowNodeKey);
      item.SetIntProp("SortMeasure", axis.sortSelection.Measure);
      SaveFields(item.Add("FIELDS"), axis);
      XmlItem states = item.Add("STATES");
      // An expand state without a field is written with an empty field name; LoadAxis turns it
      // back into a null field when no axis field has that name.
      foreach (KeyValuePair<string, ExpandState> p in axis.expandStates)
      {
        XmlItem s = states.Add("EXPAND");
        s.SetProp("Key", p.Key);
        s.SetProp("Field", p.Value.Field == null ? "" : p.Value.Field.Name);
        s.SetBoolProp("Expanded", p.Value.Expanded);
      }
      // Level states are keyed by the axis field object itself, so they are saved under the
      // field's name.
      foreach (KeyValuePair<AxisField, bool> p in axis.levelExpanded)
      {
        XmlItem s = states.Add("LEVEL");
        s.SetProp("Field", p.Key.Name);
        s.SetBoolProp("Expanded", p.Value);
      }
      foreach (string key in axis.hidden)
        states.Add("HIDDEN").SetProp("Key", key);
    }

    /// <summary>
    /// Fields are written in index order, which LoadFields rebuilds by appending each one at the
    /// end. The measures field has no slice field, so it is marked by the Measures flag and given
    /// an empty name.
    /// </summary>
    private void SaveFields(XmlItem item, ItemsContainer container)
    {
      for (int i = 0; i < container.AxisFields.Count; i++)
      {
        AxisField f = container.AxisFields.GetAxisFieldByIndex(i);
        XmlItem fi = item.Add("FIELD");
        fi.SetBoolProp("Measures", f.IsMeasuresField);
        fi.SetProp("Name", f.IsMeasuresField ? "" : f.SliceField.Name);
        fi.SetProp("Caption", f.Caption);
        fi.SetProp("SortDirection", f.SortDirection.ToString());
        fi.SetProp("TotalPosition", f.TotalPosition.ToString());
        fi.SetBoolProp("UseTotalPositionFromMeasure", f.UseTotalPositionFromMeasure);
        fi.SetProp("AdditionalTotals", FunctionsText(f.AdditionalTotalFunctions));
        fi.SetProp("Alignment", f.Alignment.ToString());
        fi.SetIntProp("CaptionWidth", f.CaptionWidth);
      }
    }

    /// <summary>
    /// Loads a layout saved by <see cref="Save"/>; fields the cube lacks are skipped. Raises one alert with <see cref="SliceAlerts.Load"/>.
    /// </summary>
    public void Load(string fileName)
    {
      XmlItem root = new XmlItem();
      root.Load(fileName);
      // EndUpdate sits in finally, so even a load that throws part-way ends the update.
      BeginUpdate();
      try
      {
        Clear();
        LoadExtraFields(root.FindItem("SPLITS"));
        // A schema saved without groups or filter states has an empty section.
        XmlItem groups = root.FindItem("GROUPS");
        for (int i = 0; i < groups.Count; i++)
        {
          // Groups for a field the slice lacks are skipped. For a field that is found, its
          // existing groups are cleared and the saved ones are created in saved order.
          SliceField f = FindSliceField(groups[i].GetProp("Name"));
          if (f == null)
            continue;
          f.GroupsManager.Clear();
          for (int g = 0; g < groups[i].Count; g++)
          {
            XmlItem gi = groups[i][g];
            // An Other group is made by name alone; an ordinary group receives each member whose
            // saved text FindValueId matches.
            if (gi.GetBoolProp("Other"))
              f.GroupsManager.CreateOtherGroup(gi.GetProp("Name"));
            else
            {
              Group group = f.GroupsManager.CreateGroup(gi.GetProp("Name"));
              for (int v = 0; v < gi.Count; v++)
                f.GroupsManager.AddUniqueValueIdToGroup(FindValueId(f, gi[v].GetProp("Value")), group);
            }
          }
        }
        XmlItem measures = root.FindItem("MEASURES");
        for (int i = 0; i < measures.Count; i++)
        {
          XmlItem item = measures[i];
          AggregateFunction func;
          // The return value is ignored, so a name that cannot be parsed leaves func at
          // default(AggregateFunction), the enum's zero value.
          Enum.TryParse(item.GetProp("Function"), out func);
          SliceField baseField = FindSliceField(item.GetProp("BaseField"));
          if (baseField == null && item.GetProp("BaseField") != "")
            continue;
          MeasureField m = new MeasureField(this, func, baseField, null, null, item.GetProp("Name"), item.GetProp("Caption"), false);
          DisplayValueAs dva;
          // Each enum setting is applied only when it parses; otherwise the measure keeps the
          // value its constructor gave it.
          if (Enum.TryParse(item.GetProp("DisplayValueAs"), out dva))
            m.DisplayValueAs = dva;
          Alignment al;
          if (Enum.TryParse(item.GetProp("Alignment"), out al))
            m.Alignment = al;
          m.CaptionWidth = item.GetIntProp("CaptionWidth");
          m.Visible = item.GetBoolProp("Visible");
          LoadMeasureExtras(m, item);
          measuresContainer.AddMeasure(m);
        }
        // AddMeasure placed the measures field on the columns; the saved containers put it where it was.
        if (measuresContainer.ItemsContainer != null)
          measuresContainer.ItemsContainer.RemoveAxisField(measuresContainer.MeasuresField);
        // The axes must come after the measures, because an axis entry flagged Measures inserts
        // measuresContainer.MeasuresField.
        LoadAxis(root.FindItem("XAXIS"), xAxisContainer);
        LoadAxis(root.FindItem("YAXIS"), yAxisContainer);
        LoadFields(root.FindItem("FILTERS"), filtersContainer);
        hideRowZeros = root.GetBoolProp("HideRowZeros");
        hideColZeros = root.GetBoolProp("HideColZeros");
        // A file without this property turns the automatic filter on; otherwise the saved value is
        // used.
        AutoUniqueValuesFilter = !root.PropExists("AutoUniqueValuesFilter") || root.GetBoolProp("AutoUniqueValuesFilter");
        Script = root.GetProp("Script");
        XmlItem sizes = root.FindItem("SIZES");
        for (int i = 0; i < sizes.Count; i++)
          (sizes[i].Name == "COL" ? colWidths : rowHeights)[sizes[i].GetProp("Key")] = sizes[i].GetIntProp("Size");
        XmlItem sel = root.FindItem("SELECTION");
        // A missing index reads as -1; for example, a file with no Col gives Col -1.
        selection = new Selection()
        {
          Col = sel.PropExists("Col") ? sel.GetIntProp("Col") : -1,
          Row = sel.PropExists("Row") ? sel.GetIntProp("Row") : -1,
          Measure = sel.PropExists("Measure") ? sel.GetIntProp("Measure") : -1,
          ColNodeKey = NullIfEmpty(sel.GetProp("ColNode")),
          RowNodeKey = NullIfEmpty(sel.GetProp("RowNode")),
          ColLeafKey = NullIfEmpty(sel.GetProp("ColLeaf")),
          RowLeafKey = NullIfEmpty(sel.GetProp("RowLeaf"))
        };
        // Filter states are applied after the axes; each DENY entry disallows the value whose text
        // matches.
        XmlItem filters = root.FindItem("FILTERSTATES");
        for (int i = 0; i < filters.Count; i++)
        {
          SliceField f = FindSliceField(filters[i].GetProp("Name"));
          if (f == null)
            continue;
          for (int v = 0; v < filters[i].Count; v++)
            f.SetAllowedUniqueValue(FindValueId(f, filters[i][v].GetProp("Value")), false);
          // The single index changes only when its saved text is found; a -1 from FindValueId
          // leaves the current index.
          int single = FindValueId(f, filters[i].GetProp("Single"));
          if (single >= 0)
            f.UniqueValueSingleIndex = single;
          UniqueValuesFilterType type;
          if (Enum.TryParse(filters[i].GetProp("Type"), out type))
            f.UVFilterType = type;
        }
        LoadTopNs(root.FindItem("TOPNS"));
        LoadCharts(root.FindItem("CHARTS"));
        // One Changed call, made inside the update, with Load and RebuildMeasuresContaner stands
        // for the whole load.
        Changed(SliceAlerts.Load | SliceAlerts.RebuildMeasuresContaner);
      }
      finally
      {
        EndUpdate();
      }
    }

    private static string NullIfEmpty(string s)
    {
      // Empty and null both become null; any other text is returned unchanged.
      return string.IsNullOrEmpty(s) ? null : s;
    }

    /// <summary>Returns the slice field (cube or derived) with the given name, or null.</summary>
    internal SliceField FindSliceField(string name)
    {
      // An empty or null name returns null without a lookup, which is how an empty BaseField or
      // Name means no field.
      return string.IsNullOrEmpty(name) ? null : sliceFields.GetFieldByName(name);
    }

    private void LoadAxis(XmlItem item, AxisContainer axis)
    {
      AxisType at;
      if (Enum.TryParse(item.GetProp("AxisType"), out at))
        axis.AxisType = at;
      AxisSortType st;
      // BySelected is held back here. It is set only after LoadFields, together with a sort
      // selection rebuilt from the saved keys and measure index; every other sort type applies at
      // once.
      if (Enum.TryParse(item.GetProp("AxisSortType"), out st) && st != AxisSortType.BySelected)
        axis.AxisSortType = st;
      TotalPosition tp;
      if (Enum.TryParse(item.GetProp("GrandTotalPosition"), out tp))
        axis.GrandTotalPosition = tp;
      ReadFunctions(item.GetProp("AdditionalGrandTotals"), axis.AdditionalGrandTotalFunctions);
      axis.CalculateAdditionalGrandTotalEvent = item.GetProp("CalculateAdditionalGrandTotalEvent");
      // A missing RootExpanded means the root is expanded.
      axis.rootExpanded = !item.PropExists("RootExpanded") || item.GetBoolProp("RootExpanded");
      LoadFields(item.FindItem("FIELDS"), axis);
      if (st == AxisSortType.BySelected)
      {
        axis.AxisSortType = st;
        axis.sortSelection = new Selection()
        {
          ColNodeKey = NullIfEmpty(item.GetProp("SortColNode")),
          RowNodeKey = NullIfEmpty(item.GetProp("SortRowNode")),
          Measure = item.GetIntProp("SortMeasure")
        };
      }
      XmlItem states = item.FindItem("STATES");
      for (int i = 0; i < states.Count; i++)
      {
        XmlItem s = states[i];
        // The field is found by name among the fields just loaded. An EXPAND entry keeps a null
        // field when none matches, while a LEVEL entry without a field is dropped; element names
        // other than EXPAND, LEVEL and HIDDEN are ignored.
        AxisField field = FindAxisFieldByName(axis, s.GetProp("Field"));
        if (s.Name == "EXPAND")
          axis.expandStates[s.GetProp("Key")] = new ExpandState(field, s.GetBoolProp("Expanded"));
        else if (s.Name == "LEVEL" && field != null)
          axis.levelExpanded[field] = s.GetBoolProp("Expanded");
        else if (s.Name == "HIDDEN")
          axis.hidden.Add(s.GetProp("Key"));
      }
    }

    /// <summary>
    /// Linear search on AxisField.Name: the first match wins, and null comes back when nothing
    /// matches.
    /// </summary>
    private static AxisField FindAxisFieldByName(ItemsContainer container, string name)
    {
      for (int i = 0; i < container.AxisFields.Count; i++)
        if (container.AxisFields.GetAxisFieldByIndex(i).Name == name)
          return container.AxisFields.GetAxisFieldByIndex(i);
      return null;
    }

    /// <summary>
    /// Appends each saved field at the end of the container, so fields return in saved order minus
    /// any the slice lacks; a skipped field's settings are dropped with it.
    /// </summary>
    private void LoadFields(XmlItem item, ItemsContainer container)
    {
      for (int i = 0; i < item.Count; i++)
      {
        XmlItem fi = item[i];
        AxisField f;
        if (fi.GetBoolProp("Measures"))
        {
          // The one shared measures field goes to the position the file gave it.
          container.InsertAxisField(measuresContainer.MeasuresField, container.AxisFields.Count);
          f = measuresContainer.MeasuresField;
        }
        else
        {
          SliceField sf = FindSliceField(fi.GetProp("Name"));
          if (sf == null)
            continue;
          container.InsertSliceFieldToPosition(sf, container.AxisFields.Count);
          f = FindAxisField(sf);
        }
        f.Caption = fi.GetProp("Caption");
        SortDirection sd;
        if (Enum.TryParse(fi.GetProp("SortDirection"), out sd))
          f.SortDirection = sd;
        TotalPosition tp;
        if (Enum.TryParse(fi.GetProp("TotalPosition"), out tp))
          f.TotalPosition = tp;
        f.UseTotalPositionFromMeasure = fi.GetBoolProp("UseTotalPositionFromMeasure");
        ReadFunctions(fi.GetProp("AdditionalTotals"), f.AdditionalTotalFunctions);
        Alignment al;
        if (Enum.TryParse(fi.GetProp("Alignment"), out al))
          f.Alignment = al;
        // CaptionWidth is set only when it is present, so a file without it leaves the field's
        // width unchanged.
        if (fi.PropExists("CaptionWidth"))
          f.CaptionWidth = fi.GetIntProp("CaptionWidth");
      }
    }

    /// <summary>
    /// Partial methods: when no part of the class gives one a body, every call to it is dropped, so
    /// Save and Load must work whether or not these sections are written and read.
    /// </summary>
    partial void SaveExtraFields(XmlItem item);
    partial void LoadExtraFields(XmlItem item);
    partial void SaveTopNs(XmlItem item);
    partial void LoadTopNs(XmlItem item);
    partial void SaveMeasureExtras(MeasureField measure, XmlItem item);
    partial void LoadMeasureExtras(MeasureField measure, XmlItem item);
    partial void SaveCharts(XmlItem item);
    partial void LoadCharts(XmlItem item);
  }
}
