using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using FastReport.Olap.Styling;
using FastReport.DevComponents.DotNetBar;
using FastReport.Olap;

namespace FastReport.Olap.Controls
{
  internal interface IMetaContainer
  {
    void UpdateState();
    MetaItem GetMeta();
  }


  /// <summary>
  /// Represents a toolbar with buttons.
  /// </summary>
  /// <remarks>
  /// The Toolbar class is used to create a set of push buttons or drop-down buttons  
  /// that represent MetaItems.
  /// </remarks>
  [ToolboxItem(false)]
  public class Toolbar : System.Windows.Forms.Control, ISupportInitialize, IDrawerOwner
  {
    /// <summary>
    /// Associated with the toolbar event
    /// </summary>
    public event ToolbarMetaClickEventHandler OnMetaClick;

    /// <summary>
    /// Associated with the toolbar event
    /// </summary>
    public event ToolbarMetaVisibleEventHandler OnGetMetaVisible;

    /// <summary>
    /// Associated with the toolbar event
    /// </summary>
    public event ToolbarMetaGetItemsEventHandler OnGetMetaItems;

    /// <summary>
    /// Each toolbar owns its own drawer, bar and container. The container holds every top-level
    /// button.
    /// </summary>
    private Drawer drawer = UIStyleUtils.NewDrawer();
    private Bar toolbar = new Bar();
    private ItemContainer container = new ItemContainer();


    /// <summary>
    /// Creates a new instance of Toolbar class
    /// </summary>
    public Toolbar()
    {
      toolbar.Parent = this;
      toolbar.Dock = DockStyle.Fill;
      UpdateUIStyle();

      container.TitleStyle.CornerType = eCornerType.Square;
      container.VerticalItemAlignment = eVerticalItemsAlignment.Top;
      toolbar.Items.Add(container);
    }


    /// <inheritdoc/>
    protected override System.Drawing.Size DefaultSize
    {
      get { return new System.Drawing.Size(200, 25); }
    }

    /// <summary>
    /// Builds one button per item from ToolItems. A null list from an OnGetMetaItems handler leaves
    /// the toolbar empty.
    /// </summary>
    private void CreateChildren()
    {
      List<MetaItem> items = ToolItems;
      if (items == null)
      {
        return;
      };
      for (int i = 0; i < items.Count; i++)
      {
        MetaItem meta = items[i];
        ToolbarItem item = new ToolbarItem(this, meta);
        container.SubItems.Add(item);
      }
    }

    /// <summary>
    /// An OnMetaClick handler can suppress the default action by clearing UseDefault. The item
    /// state is then left as it was.
    /// </summary>
    internal void DoButtonClick(IMetaContainer item)
    {
      MetaItem meta = item.GetMeta();
      if (OnMetaClick != null)
      {
        ToolbarMetaClickEventArgs e = new ToolbarMetaClickEventArgs(meta);
        OnMetaClick(this, e);
        if (!e.UseDefault)
          return;
      }
      meta.DoClick(this);
      // Refreshes the clicked button afterwards, so a toggle such as Hide zeros shows its new
      // check state.
      item.UpdateState();
    }

    /// <summary>
    /// Returns a changed list of toolbar items
    /// </summary>
    /// <param name="items">Original list of the MetaItems</param>
    protected List<MetaItem> DoGetMetaItems(List<MetaItem> items)
    {
      if (OnGetMetaItems != null)
      {
        ToolbarMetaGetItemsEventArgs e = new ToolbarMetaGetItemsEventArgs(items);
        OnGetMetaItems(this, e);
        // The handler may replace or reorder the list. Whatever it leaves in e.Items is used, even
        // null.
        return e.Items;
      }
      return items;
    }


    /// <summary>
    /// A list of toolbar items.
    /// Normally, return the list of actions.
    /// </summary>
    public virtual List<MetaItem> ToolItems
    {
      get
      {
        return DoGetMetaItems(new List<MetaItem>());
      }
    }


    /// <inheritdoc/>
    internal virtual ImageList  GetImageList()
    {
      return null;
    }

    /// <inheritdoc/>
    protected void UpdateState()
    {
      // Only top-level buttons are refreshed here. Sub-items update their check marks when their
      // popup opens.
      foreach (ButtonItem b in container.SubItems)
      {
       if (b is IMetaContainer)
        (b as IMetaContainer).UpdateState();
      }
    }

    internal bool CheckVisible(MetaItem meta)
    {
      bool visible = true;
      // Items are visible unless an OnGetMetaVisible handler says otherwise.
      if (meta != null && OnGetMetaVisible != null)
      {
        ToolbarMetaVisibleEventArgs e = new ToolbarMetaVisibleEventArgs(meta, visible);
        OnGetMetaVisible(this, e);
        visible = e.Visible;
      }
      return visible;
    }

    /// <summary>
    /// Gets or sets the toolbar UI style.
    /// </summary>
    [DefaultValue(UIStyle.Office2007Blue)]
    public UIStyle UIStyle
    {
      get
      {
        return drawer.UIStyle;
      }
      set
      {
        drawer.UIStyle = value;
        UpdateUIStyle();
      }
    }

    /// <summary>
    /// Gets the drawer.
    /// </summary>
    public Drawer Drawer
    {
      get
      {
        return drawer;
      }
    }

    /// <inheritdoc/>
    protected void UpdateUIStyle()
    {
      drawer.SetControlStyle(toolbar);
      Invalidate();
    }

    /// <inheritdoc/>
    public void BeginInit()
    {
      ((ISupportInitialize)toolbar).BeginInit();
    }

    /// <inheritdoc/>
    public void EndInit()
    {
      // Buttons are created at EndInit, not in the constructor, so a subclass's ToolItems and any
      // handlers attached during init are in place first.
      CreateChildren();
      UpdateState();
      ((ISupportInitialize)toolbar).EndInit();
    }
  }
}
