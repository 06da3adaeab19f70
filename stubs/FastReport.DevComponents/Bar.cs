// Stand-in for FastReport.DevComponents.DotNetBar.Bar, BaseItem, ItemContainer and
// SubItemsCollection (commercial toolbar library): a Bar is a WinForms ToolStrip that shows the
// buttons of the item containers added to it.
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FastReport.DevComponents.DotNetBar
{
  /// <summary>Corner shape of a title.</summary>
  public enum eCornerType
  {
    Square
  }

  /// <summary>Vertical alignment of the items of a container.</summary>
  public enum eVerticalItemsAlignment
  {
    Top
  }

  /// <summary>An item of a bar that may hold sub-items.</summary>
  public abstract class BaseItem
  {
    private readonly SubItemsCollection subItems;

    internal BaseItem Parent { get; set; }

    /// <summary>The sub-items: the buttons of a container, the entries of a button's popup.</summary>
    public SubItemsCollection SubItems { get { return subItems; } }

    protected BaseItem()
    {
      subItems = new SubItemsCollection(this);
    }

    /// <summary>Tells the bar that shows this item to build its strip again.</summary>
    internal virtual void Changed()
    {
      if (Parent != null)
        Parent.Changed();
    }
  }

  /// <summary>The sub-items of an item.</summary>
  public class SubItemsCollection : CollectionBase
  {
    private readonly BaseItem owner;

    internal SubItemsCollection(BaseItem owner)
    {
      this.owner = owner;
    }

    /// <summary>Adds an item.</summary>
    public int Add(BaseItem item)
    {
      return List.Add(item);
    }

    /// <summary>The item at an index.</summary>
    public BaseItem this[int index] { get { return (BaseItem)List[index]; } }

    protected override void OnInsertComplete(int index, object value)
    {
      ((BaseItem)value).Parent = owner;
      owner.Changed();
    }
  }

  /// <summary>Style of a container's title.</summary>
  public class ItemTitleStyle
  {
    public eCornerType CornerType { get; set; }
  }

  /// <summary>A group of buttons shown side by side on a bar.</summary>
  public class ItemContainer : BaseItem
  {
    private readonly ItemTitleStyle titleStyle = new ItemTitleStyle();

    public ItemTitleStyle TitleStyle { get { return titleStyle; } }

    public eVerticalItemsAlignment VerticalItemAlignment { get; set; }
  }

  /// <summary>A toolbar: shows the buttons of its item containers on a ToolStrip.</summary>
  [ToolboxItem(false)]
  public class Bar : Control, ISupportInitialize
  {
    private class Root : BaseItem
    {
      private readonly Bar bar;

      internal Root(Bar bar)
      {
        this.bar = bar;
      }

      internal override void Changed()
      {
        bar.Rebuild();
      }
    }

    private readonly ToolStrip strip = new ToolStrip();
    private readonly Root root;
    private int initCount;

    public Bar()
    {
      root = new Root(this);
      strip.GripStyle = ToolStripGripStyle.Hidden;
      strip.Dock = DockStyle.Fill;
      strip.ShowItemToolTips = true;
      Controls.Add(strip);
    }

    protected override Size DefaultSize
    {
      get { return new Size(200, 25); }
    }

    /// <summary>The item containers of the bar.</summary>
    public SubItemsCollection Items { get { return root.SubItems; } }

    /// <summary>Builds the strip from the containers: one strip item per button, a separator before each group.</summary>
    private void Rebuild()
    {
      if (initCount > 0)
        return;
      strip.Items.Clear();
      foreach (BaseItem container in Items)
        foreach (ButtonItem button in container.SubItems)
        {
          if (button.BeginGroup && strip.Items.Count > 0)
            strip.Items.Add(new ToolStripSeparator());
          strip.Items.Add(button.CreateStripItem(true));
        }
    }

    public void BeginInit()
    {
      initCount++;
    }

    public void EndInit()
    {
      if (initCount > 0)
        initCount--;
      Rebuild();
    }
  }
}
