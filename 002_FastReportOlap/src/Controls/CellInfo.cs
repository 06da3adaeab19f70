using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using FastReport.Olap.Slice;
using FastReport.Olap.Styling;

namespace FastReport.Olap.Controls
{
  /// <summary>
  /// A header cell of an axis zone as laid out on screen: the engine's header, its bounds and the
  /// places of its buttons.
  /// </summary>
  public class CellInfo
  {
    /// <summary>Bounds of the cell in the zone.</summary>
    public Rectangle bounds;
    /// <summary>True when the cell was drawn selected.</summary>
    public bool isSelected;
    /// <summary>Where the expand button was drawn; X is -1 when there is none.</summary>
    public Point TreeButtonLocation = new Point(-1, -1);
    /// <summary>Where the group button was drawn; X is -1 when there is none.</summary>
    public Point HierButtonLocation = new Point(-1, -1);

    public CellInfo(SliceDrawHeader data)
    {
      Data = data;
    }

    /// <summary>The engine's header of the cell.</summary>
    public SliceDrawHeader Data { get; private set; }

    public Rectangle Bounds { get { return bounds; } }

    public bool IsSelected { get { return isSelected; } }

    /// <summary>The room the cell's text is measured in.</summary>
    public Size GraphicSize { get; set; }

    /// <summary>Copies another cell.</summary>
    public void Assign(CellInfo info)
    {
      Data = info.Data;
      bounds = info.bounds;
      isSelected = info.isSelected;
      TreeButtonLocation = info.TreeButtonLocation;
      HierButtonLocation = info.HierButtonLocation;
      GraphicSize = info.GraphicSize;
    }
  }

  /// <summary>
  /// The header cells of an axis zone for the levels FirstLevel..LastLevel and the items from
  /// FirstCell on, with the deepest cell of each item.
  /// </summary>
  public class CellInfos : IEnumerable<CellInfo>
  {
    private readonly List<CellInfo> list = new List<CellInfo>();
    private readonly List<CellInfo> lastIndices = new List<CellInfo>();
    internal readonly List<int> offsets = new List<int>();

    public CellInfos(AxisZone zone)
    {
      TreeLevelSize = 120;
      TreeLevelSpacing = 12;
      TreeMeasureSize = 100;
    }

    public int FirstLevel { get; set; }
    public int LastLevel { get; set; }
    public int FirstCell { get; set; }
    public int LastCell { get; set; }
    /// <summary>Width of the members column of a tree axis, before the indents.</summary>
    public int TreeLevelSize { get; set; }
    /// <summary>Indent of each deeper level of a tree axis.</summary>
    public int TreeLevelSpacing { get; set; }
    /// <summary>Width of the measures column of a tree axis.</summary>
    public int TreeMeasureSize { get; set; }
    /// <summary>False when the cells must be laid out again.</summary>
    public bool Valid { get; set; }

    public int Count { get { return list.Count; } }

    public CellInfo this[int i] { get { return list[i]; } }

    public void Clear()
    {
      list.Clear();
      lastIndices.Clear();
      offsets.Clear();
    }

    /// <summary>Adds a cell; a cell one item wide that reaches the last level is that item's deepest cell.</summary>
    internal void Add(CellInfo info, bool reachesLastLevel)
    {
      list.Add(info);
      if (reachesLastLevel && info.Data.TreeRect.SizeCell == 1)
      {
        int i = info.Data.TreeRect.Cell - FirstCell;
        while (lastIndices.Count <= i)
          lastIndices.Add(null);
        lastIndices[i] = info;
      }
    }

    /// <summary>The cell under a point, or null.</summary>
    public CellInfo FindByLocation(Point pt)
    {
      foreach (CellInfo info in list)
        if (info.bounds.Contains(pt))
          return info;
      return null;
    }

    /// <summary>Number of items from FirstCell on whose deepest cell is known.</summary>
    public int LastIndicesCount
    {
      get
      {
        int i = 0;
        while (i < lastIndices.Count && lastIndices[i] != null)
          i++;
        return i;
      }
    }

    /// <summary>The deepest cell of the item FirstCell + index.</summary>
    public CellInfo GetItemByLastIndex(int index)
    {
      return lastIndices[index];
    }

    public IEnumerator<CellInfo> GetEnumerator()
    {
      return list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return list.GetEnumerator();
    }
  }

  /// <summary>Data of the event that gives the image of a header cell.</summary>
  public class AxisCellImageIndexEventArgs : EventArgs
  {
    public CellInfo Cell { get; private set; }
    /// <summary>Index in the zone's images; -1 for none.</summary>
    public int ImageIndex { get; set; }

    public AxisCellImageIndexEventArgs(CellInfo cell)
    {
      Cell = cell;
      ImageIndex = -1;
    }
  }

  public delegate void AxisCellImageIndexEventHandler(object sender, AxisCellImageIndexEventArgs e);

  /// <summary>Data of the event that gives the size of a header cell.</summary>
  public class AxisCellSizeEventArgs : EventArgs
  {
    public CellInfo Cell { get; private set; }
    public DrawerState State { get; private set; }
    /// <summary>True when the text may wrap and grow the height.</summary>
    public bool GrowInHeight { get; private set; }
    public Size Size { get; set; }

    public AxisCellSizeEventArgs(CellInfo cell, DrawerState cs, bool growInHeight, Size defSize)
    {
      Cell = cell;
      State = cs;
      GrowInHeight = growInHeight;
      Size = defSize;
    }
  }

  public delegate void AxisCellSizeEventHandler(object sender, AxisCellSizeEventArgs e);

  /// <summary>Data of the event that gives the style of a header cell.</summary>
  public class AxisCellStyleEventArgs : EventArgs
  {
    public CellInfo Cell { get; private set; }
    public DrawerState State { get; private set; }
    /// <summary>The style to fill in.</summary>
    public Style Style { get; private set; }

    public AxisCellStyleEventArgs(CellInfo cell, DrawerState cs, Style style)
    {
      Cell = cell;
      State = cs;
      Style = style;
    }
  }

  public delegate void AxisCellStyleEventHandler(object sender, AxisCellStyleEventArgs e);

  /// <summary>Data of the event that gives the text of a header cell.</summary>
  public class AxisCellTextEventArgs : EventArgs
  {
    public CellInfo Cell { get; private set; }
    public string Text { get; set; }

    public AxisCellTextEventArgs(CellInfo cell, string text)
    {
      Cell = cell;
      Text = text;
    }
  }

  public delegate void AxisCellTextEventHandler(object sender, AxisCellTextEventArgs e);

  /// <summary>Data of the event that gives the image of an item of an items zone.</summary>
  public class ImageIndexEventArgs : EventArgs
  {
    public int Index { get; private set; }
    /// <summary>Index in the zone's images; -1 for none.</summary>
    public int ImageIndex { get; set; }

    public ImageIndexEventArgs(int index)
    {
      Index = index;
      ImageIndex = -1;
    }
  }

  public delegate void ImageIndexEventHandler(object sender, ImageIndexEventArgs e);
}
