using System.Collections.Generic;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Slice
{
  /// <summary>
  /// A named group of unique values of a slice field. The "other" group holds every value that is in no other group.
  /// </summary>
  public class Group
  {
    internal readonly GroupsManager manager;
    internal readonly List<int> valueIds = new List<int>();

    /// <summary>Name of the group.</summary>
    public string Name { get; internal set; }

    /// <summary>True for the group of the values that are in no other group.</summary>
    public bool IsOther { get; internal set; }

    internal Group(GroupsManager manager, string name)
    {
      this.manager = manager;
      Name = name;
    }

    /// <summary>The value ids of the group in value order.</summary>
    internal List<int> Values
    {
      get
      {
        if (!IsOther)
          return valueIds;
        List<int> result = new List<int>();
        for (int i = 0; i < manager.field.UniqueValueCount; i++)
          if (manager.GetRegularGroupOfValue(i) == null)
            result.Add(i);
        return result;
      }
    }
  }

  /// <summary>
  /// The groups of the unique values of a slice field.
  /// </summary>
  public class GroupsManager
  {
    internal readonly SliceField field;
    internal readonly List<Group> groups = new List<Group>();
    private int updateCount;
    private bool changed;

    internal GroupsManager(SliceField field)
    {
      this.field = field;
    }

    /// <summary>Number of groups.</summary>
    public int Count { get { return groups.Count; } }

    /// <summary>True when the field has an "other" group.</summary>
    public bool ExistsOtherGroup { get { return groups.Exists(g => g.IsOther); } }

    /// <summary>Creates an empty group and returns it.</summary>
    public Group CreateGroup(string name)
    {
      Group g = new Group(this, name);
      // The "other" group stays last.
      int index = groups.FindIndex(x => x.IsOther);
      groups.Insert(index == -1 ? groups.Count : index, g);
      Changed();
      return g;
    }

    /// <summary>Creates the group of the values that are in no other group (once per field).</summary>
    public void CreateOtherGroup(string otherName)
    {
      if (ExistsOtherGroup)
        return;
      groups.Add(new Group(this, otherName) { IsOther = true });
      Changed();
    }

    /// <summary>Creates a group of the values that match the ranges and are in no group yet.</summary>
    public void CreateGroupByRange(string name, Ranges ranges)
    {
      BeginUpdate();
      try
      {
        Group g = CreateGroup(name);
        for (int i = 0; i < field.UniqueValueCount; i++)
          if (GetRegularGroupOfValue(i) == null && ranges.Match(field.GetUniqueValue(i)))
            AddUniqueValueIdToGroup(i, g);
      }
      finally
      {
        EndUpdate();
      }
    }

    /// <summary>Returns the group with the given name, or null.</summary>
    public Group GetGroupByName(string name)
    {
      return groups.Find(g => g.Name == name);
    }

    /// <summary>Returns the group at the given position, or null.</summary>
    public Group GetGroupByOrder(int order)
    {
      return order >= 0 && order < groups.Count ? groups[order] : null;
    }

    /// <summary>Moves a value into a group (out of the group it was in).</summary>
    public void AddUniqueValueIdToGroup(int valueId, Group group)
    {
      if (group == null || group.IsOther || valueId < 0 || valueId >= field.UniqueValueCount)
        return;
      foreach (Group g in groups)
        g.valueIds.Remove(valueId);
      int i = group.valueIds.BinarySearch(valueId);
      group.valueIds.Insert(i < 0 ? ~i : i, valueId);
      Changed();
    }

    /// <summary>Takes a value out of its group.</summary>
    public void RemoveUniqueValueIdFromGroup(int valueId)
    {
      foreach (Group g in groups)
        if (g.valueIds.Remove(valueId))
          Changed();
    }

    /// <summary>Deletes the group at the given position (the group id of a header); its values become ungrouped.</summary>
    public void RemoveGroupById(int groupId)
    {
      if (groupId >= 0 && groupId < groups.Count)
      {
        groups.RemoveAt(groupId);
        Changed();
      }
    }

    /// <summary>Deletes every group.</summary>
    public void Clear()
    {
      if (groups.Count > 0)
      {
        groups.Clear();
        Changed();
      }
    }

    /// <summary>Starts a batch of changes.</summary>
    public void BeginUpdate()
    {
      updateCount++;
    }

    /// <summary>Ends a batch of changes and applies them.</summary>
    public void EndUpdate()
    {
      if (updateCount > 0 && --updateCount == 0 && changed)
      {
        changed = false;
        field.slice.Changed(SliceAlerts.None);
      }
    }

    private void Changed()
    {
      if (updateCount > 0)
        changed = true;
      else
        field.slice.Changed(SliceAlerts.None);
    }

    /// <summary>Returns the group (not the "other" one) that holds the value, or null.</summary>
    internal Group GetRegularGroupOfValue(int valueId)
    {
      foreach (Group g in groups)
        if (!g.IsOther && g.valueIds.Contains(valueId))
          return g;
      return null;
    }

    /// <summary>Returns the position of the group that holds the value ("other" included), or -1.</summary>
    internal int GetGroupOrderOfValue(int valueId)
    {
      Group g = GetRegularGroupOfValue(valueId);
      if (g != null)
        return groups.IndexOf(g);
      return groups.FindIndex(x => x.IsOther);
    }

    /// <summary>The value ids that are in no group, in value order.</summary>
    internal List<int> UngroupedValues
    {
      get
      {
        List<int> result = new List<int>();
        for (int i = 0; i < this.field.UniqueValueCount; i++)
          if (GetGroupOrderOfValue(i) == -1)
            result.Add(i);
        return result;
      }
    }

    /// <summary>Moves the value ids to the new ids of their values after the unique values were read again; values that are gone drop out.</summary>
    internal void Validate(List<Variant> oldValues)
    {
      foreach (Group g in groups)
      {
        List<int> ids = g.valueIds.ConvertAll(v => v < oldValues.Count ? field.GetUniqueValueId(oldValues[v]) : -1);
        g.valueIds.Clear();
        g.valueIds.AddRange(ids.FindAll(v => v >= 0));
      }
    }
  }

  /// <summary>
  /// The values level of a grouped axis field (the groups are on the level of the field itself).
  /// </summary>
  public class SubGroupField : AxisField
  {
    /// <summary>The grouped axis field.</summary>
    public AxisField ParentAxisField { get; private set; }

    /// <inheritdoc/>
    public override bool IsSubGroup { get { return true; } }

    internal SubGroupField(AxisField parent) : base(parent.slice, parent.SliceField)
    {
      ParentAxisField = parent;
      Name = parent.Name + ".Values";
    }
  }

  public partial class AxisField
  {
    private SubGroupField subGroupField;

    /// <summary>The values level of the field when it has groups.</summary>
    internal SubGroupField SubGroupField
    {
      get
      {
        if (subGroupField == null)
          subGroupField = new SubGroupField(this);
        return subGroupField;
      }
    }

    /// <summary>Number of groups of the field.</summary>
    public int GroupsCount { get { return SliceField == null ? 0 : SliceField.GroupsManager.Count; } }

    /// <summary>Returns the name of the group at the given position.</summary>
    public string GetGroupNameByOrder(int index)
    {
      return SliceField == null ? "" : SliceField.GetGroupName(index);
    }
  }

  public partial class SliceField
  {
    private GroupsManager groupsManager;

    /// <summary>The groups of the values of the field.</summary>
    public GroupsManager GroupsManager
    {
      get
      {
        if (groupsManager == null)
          groupsManager = new GroupsManager(this);
        return groupsManager;
      }
    }

    /// <summary>True when the field has groups.</summary>
    public bool HasGroups { get { return groupsManager != null && groupsManager.Count > 0; } }

    /// <summary>Returns the name of the group at the given position.</summary>
    public string GetGroupName(int index)
    {
      Group g = GroupsManager.GetGroupByOrder(index);
      return g == null ? "" : g.Name;
    }

    /// <summary>Renames the group at the given position.</summary>
    public void SetGroupName(int valueIndex, string name)
    {
      Group g = GroupsManager.GetGroupByOrder(valueIndex);
      if (g != null && g.Name != name)
      {
        g.Name = name;
        slice.Changed(SliceAlerts.None);
      }
    }

    /// <summary>Returns the id of the value at a position of a group.</summary>
    public int GetUniqueValueIdInGroupByOrder(int groupOrder, int index)
    {
      Group g = GroupsManager.GetGroupByOrder(groupOrder);
      if (g == null)
        return -1;
      List<int> values = g.Values;
      return index >= 0 && index < values.Count ? values[index] : -1;
    }

    /// <summary>Returns the caption of the value at a position of a group.</summary>
    public string GetGroupedUniqueValueCaption(int group, int index)
    {
      return GetUniqueValueCaption(GetUniqueValueIdInGroupByOrder(group, index));
    }

    /// <summary>Returns the id of the ungrouped value at the given position.</summary>
    public int GetUnGroupedUniqueValueIdByOrder(int index)
    {
      List<int> values = GroupsManager.UngroupedValues;
      return index >= 0 && index < values.Count ? values[index] : -1;
    }

    /// <summary>Returns the caption of the ungrouped value at the given position.</summary>
    public string GetUnGroupedUniqueValueCaption(int index)
    {
      return GetUniqueValueCaption(GetUnGroupedUniqueValueIdByOrder(index));
    }

    /// <summary>Returns the filter state of a group: checked when all its values are allowed, unchecked when none is.</summary>
    public CheckState GetUniqueValuesFilterStateOfGroup(int index)
    {
      Group g = GroupsManager.GetGroupByOrder(index);
      if (g == null)
        return CheckState.Unchecked;
      int allowedCount = 0;
      List<int> values = g.Values;
      foreach (int v in values)
        if (IsValueAllowed(v))
          allowedCount++;
      if (allowedCount == 0)
        return CheckState.Unchecked;
      return allowedCount == values.Count ? CheckState.Checked : CheckState.Indeterminate;
    }

    /// <summary>Allows (Checked) or denies (any other state) every value of a group.</summary>
    public void SetUniqueValuesFilterStateOfGroup(int index, CheckState state)
    {
      Group g = GroupsManager.GetGroupByOrder(index);
      if (g == null)
        return;
      bool changed = false;
      foreach (int v in g.Values)
        changed |= SetAllowed(v, state == CheckState.Checked);
      if (changed)
        FilterChanged();
    }

    /// <summary>Allows the values of one group only.</summary>
    public void SetUniqueValuesGroupSingleIndex(int index)
    {
      Group g = GroupsManager.GetGroupByOrder(index);
      if (g == null)
        return;
      List<int> values = g.Values;
      uvFilterType = UniqueValuesFilterType.MultiSelect;
      for (int i = 0; i < allowed.Length; i++)
        allowed[i] = values.Contains(i);
      FilterChanged();
    }

    /// <summary>
    /// Builds the tree of a grouped field: group nodes (0x0200, Data = group order) with their values (0x0300, Data = order in the group),
    /// then the ungrouped values (0x0400, Data = order); null when the field has no groups.
    /// </summary>
    private NodeTree BuildGroupedTree(bool[] available)
    {
      if (!HasGroups)
        return null;
      NodeTree tree = new NodeTree();
      for (int g = 0; g < groupsManager.Count; g++)
      {
        List<int> values = groupsManager.groups[g].Values;
        Node groupNode = null;
        for (int i = 0; i < values.Count; i++)
          if (available == null || available[values[i]])
          {
            if (groupNode == null)
              groupNode = tree.Add(null, g, 0x0200);
            tree.Add(groupNode, i, 0x0300);
          }
        if (groupNode == null && available == null)
          tree.Add(null, g, 0x0200);
      }
      List<int> ungrouped = groupsManager.UngroupedValues;
      for (int i = 0; i < ungrouped.Count; i++)
        if (available == null || available[ungrouped[i]])
          tree.Add(null, i, 0x0400);
      return tree;
    }
  }
}
