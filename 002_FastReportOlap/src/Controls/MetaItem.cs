using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Controls
{
  /// <summary>
  /// How a toolbar item shows and behaves.
  /// </summary>
  [Flags]
  public enum ItemOption
  {
    None = 0,
    /// <summary>The item is a check button.</summary>
    Check = 1,
    /// <summary>The item opens a drop-down of its sub-items.</summary>
    HasDropDown = 2,
    /// <summary>A separator goes before the item.</summary>
    StartGroup = 4,
    /// <summary>The item shows no image.</summary>
    NoImage = 8,
    /// <summary>The item's text is a resource name.</summary>
    HasLocText = 16,
    /// <summary>The item has sub-items.</summary>
    HasSubItems = 32,
    /// <summary>The tooltip is shown when the item is clicked.</summary>
    ShowTooltipOnClick = 64,
    /// <summary>The item drops a list.</summary>
    Drop = 128,
    /// <summary>The item has sub-items.</summary>
    SubItems = 256
  }

  /// <summary>
  /// A command of a toolbar: its text, image, tooltip and options, its sub-items, and what a click
  /// does. A sub-item hands its click and check state to its parent.
  /// </summary>
  public class MetaItem
  {
    private string text;
    private string tooltip = "";
    private int imageIndex = -1;
    private ItemOption options;
    /// <summary>The sub-items, in order.</summary>
    protected List<MetaItem> subItems = new List<MetaItem>();

    /// <summary>Raised when the text, image or tooltip changed.</summary>
    public event EventHandler OnUpdate;

    public MetaItem()
    {
    }

    public MetaItem(string text, MetaItem parent)
      : this(text, ItemOption.None, parent, -1, "", null)
    {
    }

    public MetaItem(string text, MetaItem parent, Type data)
      : this(text, ItemOption.None, parent, -1, "", data)
    {
    }

    public MetaItem(string text, ItemOption options, MetaItem parent)
      : this(text, options, parent, -1, "", null)
    {
    }

    public MetaItem(string text, ItemOption options, MetaItem parent, int imageIndex, string tooltip, Type data)
    {
      this.text = text;
      this.options = options;
      this.imageIndex = imageIndex;
      this.tooltip = tooltip;
      Parent = parent;
      Data = data;
    }

    private void DoUpdate()
    {
      if (OnUpdate != null)
        OnUpdate(this, EventArgs.Empty);
    }

    /// <summary>The item whose sub-item this is; it gets this item's clicks.</summary>
    public MetaItem Parent { get; set; }

    /// <summary>Position of the item among its parent's sub-items.</summary>
    public int Index { get; private set; }

    /// <summary>The type the item stands for (an export or a cloud client), or null.</summary>
    public Type Data { get; set; }

    public string Text
    {
      get { return text; }
      set { text = value; DoUpdate(); }
    }

    public virtual string Tooltip
    {
      get { return tooltip; }
      set { tooltip = value; DoUpdate(); }
    }

    public virtual int ImageIndex
    {
      get { return imageIndex; }
      set { imageIndex = value; DoUpdate(); }
    }

    public virtual ItemOption Options
    {
      get { return options; }
      set { options = value; }
    }

    /// <summary>Adds a sub-item; an item without a parent gets this one.</summary>
    public void AddSubItem(MetaItem meta)
    {
      if (meta.Parent == null)
        meta.Parent = this;
      meta.Index = subItems.Count;
      subItems.Add(meta);
    }

    /// <summary>The sub-items, or null when there are none.</summary>
    public virtual MetaItem[] GetSubItems()
    {
      return subItems.Count == 0 ? null : subItems.ToArray();
    }

    /// <summary>Runs the command; a sub-item hands the click to its parent.</summary>
    public virtual void DoClick(Toolbar toolbar)
    {
      if (Parent != null)
        Parent.DoChildClick(toolbar, this);
    }

    /// <summary>Runs the command of a sub-item.</summary>
    public virtual void DoChildClick(Toolbar toolbar, MetaItem child)
    {
    }

    public virtual bool GetEnabled(Toolbar toolbar)
    {
      return true;
    }

    /// <summary>The check state; a sub-item asks its parent.</summary>
    public virtual bool GetChecked(Toolbar toolbar)
    {
      return Parent != null && Parent.GetChildChecked(toolbar, this);
    }

    public virtual bool GetChildChecked(Toolbar toolbar, MetaItem child)
    {
      return false;
    }
  }

  /// <summary>Data of the event raised when a toolbar item is clicked.</summary>
  public class ToolbarMetaClickEventArgs : EventArgs
  {
    /// <summary>The clicked item.</summary>
    public MetaItem Meta { get; private set; }

    /// <summary>Set to false to skip the item's own action.</summary>
    public bool UseDefault { get; set; }

    public ToolbarMetaClickEventArgs(MetaItem meta)
    {
      Meta = meta;
      UseDefault = true;
    }
  }

  public delegate void ToolbarMetaClickEventHandler(object sender, ToolbarMetaClickEventArgs e);

  /// <summary>Data of the event that decides whether a toolbar item is shown.</summary>
  public class ToolbarMetaVisibleEventArgs : EventArgs
  {
    public MetaItem Meta { get; private set; }

    public bool Visible { get; set; }

    public ToolbarMetaVisibleEventArgs(MetaItem meta, bool visible)
    {
      Meta = meta;
      Visible = visible;
    }
  }

  public delegate void ToolbarMetaVisibleEventHandler(object sender, ToolbarMetaVisibleEventArgs e);

  /// <summary>Data of the event that may change the list of toolbar items.</summary>
  public class ToolbarMetaGetItemsEventArgs : EventArgs
  {
    public List<MetaItem> Items { get; set; }

    public ToolbarMetaGetItemsEventArgs(List<MetaItem> items)
    {
      Items = items;
    }
  }

  public delegate void ToolbarMetaGetItemsEventHandler(object sender, ToolbarMetaGetItemsEventArgs e);

  /// <summary>
  /// A command of the cube grid toolbar, enabled when the toolbar's grid has a cube.
  /// </summary>
  public class CubeGridMetaItem : MetaItem
  {
    public override bool GetEnabled(Toolbar toolbar)
    {
      CubeGridToolbar tb = toolbar as CubeGridToolbar;
      return tb.Grid != null && tb.Grid.Cube != null;
    }
  }

  /// <summary>
  /// The toolbar of a cube grid: the export of the records.
  /// </summary>
  [ToolboxItem(true)]
  public class CubeGridToolbar : Toolbar
  {
    private CubeGrid grid;

    public CubeGridToolbar()
    {
      BeginInit();
      EndInit();
    }

    internal override ImageList GetImageList()
    {
      return Res.GetImages("grid");
    }

    public override List<MetaItem> ToolItems
    {
      get { return DoGetMetaItems(new List<MetaItem>() { new ExportCubeToolbarItems() }); }
    }

    /// <summary>The grid the toolbar works on.</summary>
    public CubeGrid Grid
    {
      get { return grid; }
      set
      {
        if (grid != value)
        {
          grid = value;
          UpdateState();
        }
      }
    }
  }
}
