using System;

namespace FastReport.Olap.Types
{
  /// <summary>
  /// Aggregate function of a measure or of an additional total. Value 0 is never offered in the menus.
  /// </summary>
  public enum AggregateFunction
  {
    /// <summary>No function: the measure counts records.</summary>
    None,
    /// <summary>Sum of the values.</summary>
    Sum,
    /// <summary>Count of the values.</summary>
    Count,
    /// <summary>Minimum value.</summary>
    Min,
    /// <summary>Maximum value.</summary>
    Max,
    /// <summary>Average value.</summary>
    Avg
  }

  /// <summary>
  /// Kind of an alert raised by a cube, a slice or a filter manager.
  /// </summary>
  public enum AlertType
  {
    /// <summary>The data (filters) changed.</summary>
    Data,
    /// <summary>The slice layout or matrix changed.</summary>
    Slice,
    /// <summary>The cube structure or records changed.</summary>
    Structure,
    /// <summary>The measures changed.</summary>
    Measures,
    /// <summary>A slice property that does not touch the data changed.</summary>
    SliceProperties
  }

  /// <summary>
  /// What a slice alert asks its listeners to refresh.
  /// </summary>
  [Flags]
  public enum SliceAlerts
  {
    /// <summary>Nothing special.</summary>
    None = 0,
    /// <summary>The slice was loaded from a schema.</summary>
    Load = 1,
    /// <summary>The axes were exchanged.</summary>
    ChangeAxis = 2,
    /// <summary>The list of measures changed.</summary>
    RebuildMeasuresContaner = 4
  }

  /// <summary>
  /// Change of the cube reported by <see cref="AlertType.Structure"/>.
  /// </summary>
  public enum CubeChangeType
  {
    /// <summary>No change.</summary>
    None,
    /// <summary>The cube was loaded.</summary>
    Load,
    /// <summary>Records were appended.</summary>
    Append
  }

  /// <summary>
  /// Change of the cube filters reported by <see cref="AlertType.Data"/>.
  /// </summary>
  public enum FiltersChangeType
  {
    /// <summary>No change.</summary>
    None,
    /// <summary>A filter changed.</summary>
    Changed
  }

  /// <summary>
  /// Horizontal alignment of a text.
  /// </summary>
  public enum Alignment
  {
    /// <summary>Left.</summary>
    Left,
    /// <summary>Right.</summary>
    Right,
    /// <summary>Center.</summary>
    Center
  }

  /// <summary>
  /// Type of the data of a field.
  /// </summary>
  public enum DataType
  {
    /// <summary>Text.</summary>
    String,
    /// <summary>Number.</summary>
    Numeric,
    /// <summary>Date without time.</summary>
    Date,
    /// <summary>Date and time.</summary>
    DateTime
  }

  /// <summary>
  /// Position of the totals of an axis field or of the grand total of an axis.
  /// </summary>
  public enum TotalPosition
  {
    /// <summary>Before the members.</summary>
    Before,
    /// <summary>After the members.</summary>
    After,
    /// <summary>Not shown.</summary>
    Hide
  }

  /// <summary>
  /// How the members of an axis are ordered.
  /// </summary>
  public enum AxisSortType
  {
    /// <summary>By the member values.</summary>
    ByAxisValue,
    /// <summary>By the total of the member.</summary>
    ByTotalValue,
    /// <summary>By the values of the selected column (rows) or row (columns).</summary>
    BySelected
  }

  /// <summary>
  /// Layout of an axis.
  /// </summary>
  public enum AxisType
  {
    /// <summary>One header level per field.</summary>
    Standard,
    /// <summary>One indented header column.</summary>
    Tree
  }

  /// <summary>
  /// Sort direction of a field.
  /// </summary>
  public enum SortDirection
  {
    /// <summary>Not sorted.</summary>
    None,
    /// <summary>Ascending.</summary>
    Ascending,
    /// <summary>Descending.</summary>
    Descending
  }

  /// <summary>
  /// Region of a slice.
  /// </summary>
  public enum AxisRegion
  {
    /// <summary>The columns (X axis).</summary>
    Columns,
    /// <summary>The rows (Y axis).</summary>
    Rows
  }

  /// <summary>
  /// Kind of an axis level.
  /// </summary>
  public enum AxisLevelType
  {
    /// <summary>A level of field members (or of the groups of a grouped field).</summary>
    Field,
    /// <summary>The values level of a grouped field.</summary>
    SubGroup,
    /// <summary>The measures level.</summary>
    Measures
  }

  /// <summary>
  /// State of a check box.
  /// </summary>
  public enum CheckState
  {
    /// <summary>Not checked.</summary>
    Unchecked,
    /// <summary>Checked.</summary>
    Checked,
    /// <summary>Partly checked.</summary>
    Indeterminate
  }

  /// <summary>
  /// Kind of a tree node.
  /// </summary>
  [Flags]
  public enum NodeKind
  {
    /// <summary>Plain node.</summary>
    None = 0,
    /// <summary>Node with a check box.</summary>
    Check = 1,
    /// <summary>Node with a radio button.</summary>
    Radio = 2,
    /// <summary>Mask of the clickable kinds.</summary>
    ClickMask = Check | Radio
  }

  /// <summary>
  /// Properties of an axis header cell (bit values are part of the web client contract).
  /// </summary>
  [Flags]
  public enum PropertyOfCellAxis
  {
    /// <summary>No property.</summary>
    None = 0,
    /// <summary>Expanded node with a tree button.</summary>
    Expanded = 1,
    /// <summary>Collapsed node with a tree button.</summary>
    Collapsed = 2,
    /// <summary>Expanded hierarchy button.</summary>
    HExpanded = 4,
    /// <summary>Collapsed hierarchy button.</summary>
    HCollapsed = 8,
    /// <summary>Expanded group node.</summary>
    GExpanded = 16,
    /// <summary>Collapsed group node.</summary>
    GCollapsed = 32,
    /// <summary>Grand total header.</summary>
    GrandTotal = 64,
    /// <summary>Subtotal header.</summary>
    StartTotal = 128,
    /// <summary>Empty placeholder.</summary>
    Empty = 256,
    /// <summary>Placeholder in a subgroup level for a value that is in no group.</summary>
    EmptySubGroup = 512,
    /// <summary>Measure header.</summary>
    MeasureCell = 1024,
    /// <summary>Measure header of a tree axis.</summary>
    TreeMeasureCell = 2048,
    /// <summary>The members of the level are sorted by value.</summary>
    Sort = 4096
  }

  /// <summary>
  /// Extra parts written to a slice schema.
  /// </summary>
  [Flags]
  public enum SliceSaveExtras
  {
    /// <summary>Only the layout.</summary>
    None = 0,
    /// <summary>The groups of the fields.</summary>
    Groups = 1,
    /// <summary>The filter states of the fields.</summary>
    Filters = 2,
    /// <summary>The charts.</summary>
    Charts = 4
  }

  /// <summary>
  /// Kind of the unique values filter of a field.
  /// </summary>
  public enum UniqueValuesFilterType
  {
    /// <summary>Any set of values.</summary>
    MultiSelect,
    /// <summary>One value.</summary>
    Single
  }

  /// <summary>
  /// Part of a date that a date split extracts (in the order of the split menu).
  /// </summary>
  [Flags]
  public enum DateTimePart
  {
    /// <summary>Date.</summary>
    Date = 1,
    /// <summary>Time.</summary>
    Time = 1 << 1,
    /// <summary>Year.</summary>
    Year = 1 << 2,
    /// <summary>Quarter.</summary>
    Quarter = 1 << 3,
    /// <summary>Year and month.</summary>
    YearMonth = 1 << 4,
    /// <summary>Month.</summary>
    Month = 1 << 5,
    /// <summary>Week number.</summary>
    WeekNumber = 1 << 6,
    /// <summary>Day of week.</summary>
    DayOfWeek = 1 << 7,
    /// <summary>Day of month.</summary>
    Day = 1 << 8,
    /// <summary>Day of year.</summary>
    DayOfYear = 1 << 9,
    /// <summary>Hour.</summary>
    Hour = 1 << 10,
    /// <summary>Minute.</summary>
    Minute = 1 << 11,
    /// <summary>Second.</summary>
    Second = 1 << 12,
    /// <summary>Millisecond.</summary>
    Millisecond = 1 << 13,
    /// <summary>Half year.</summary>
    HalfYear = 1 << 14
  }

  /// <summary>
  /// How the values of a measure are displayed (in the order of the measure menu).
  /// </summary>
  [Flags]
  public enum DisplayValueAs
  {
    /// <summary>The value itself.</summary>
    OriginalValue = 1,
    /// <summary>Percent of the row total.</summary>
    RowPercentTotal = 2,
    /// <summary>Percent of the column total.</summary>
    ColPercentTotal = 4,
    /// <summary>Percent of the parent group in the rows.</summary>
    RowPercentGroup = 8,
    /// <summary>Percent of the parent group in the columns.</summary>
    ColPercentGroup = 16,
    /// <summary>Percent of the grand total.</summary>
    GrandTotalPercent = 32,
    /// <summary>Rank within the row.</summary>
    RowRank = 64,
    /// <summary>Rank within the column.</summary>
    ColRank = 128
  }

  /// <summary>
  /// Top or bottom members.
  /// </summary>
  public enum TopType
  {
    /// <summary>The greatest values.</summary>
    Top,
    /// <summary>The smallest values.</summary>
    Bottom
  }

  /// <summary>
  /// Restrictions of a grid zone.
  /// </summary>
  [Flags]
  public enum ZoneRestrictions
  {
    /// <summary>No restriction.</summary>
    None = 0,
    /// <summary>Items can not be dragged in.</summary>
    DenyDragIn = 1,
    /// <summary>The layout can not be changed.</summary>
    DenyLayoutChange = 2,
    /// <summary>Properties can not be edited.</summary>
    DenyPropertiesEditing = 4,
    /// <summary>No popup menu.</summary>
    DontShowPopupMenu = 8,
    /// <summary>No measure can be created.</summary>
    DontCreateMeasure = 16,
    /// <summary>Items can not be dropped.</summary>
    DontDropItems = 32,
    /// <summary>Properties can not be modified.</summary>
    DontModifyProperties = 64,
    /// <summary>Items can not be moved.</summary>
    DontMoveItems = 128,
    /// <summary>No function button.</summary>
    DontShowFunctionButton = 256,
    /// <summary>No TopN dialog.</summary>
    DontShowTopnDialog = 512,
    /// <summary>Unfiltered fields can not be edited.</summary>
    DontEditUnfilteredFields = 1024
  }
}
