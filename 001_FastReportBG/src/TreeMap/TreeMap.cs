/*
 * A Windows Forms control that keeps a tree of nodes mirroring the data source's hierarchy and
 * lays it out inside DisplayRectangle. Changes to the data source, drill-down, depth, size,
 * padding and layout mode all lead to UpdateLayout, which rebuilds from the node currently drilled
 * into and repaints. FullUpdate also clears the selection and raises the change notification, but
 * does nothing while UpdateCount is nonzero. Painting and hit testing start at the drill-down
 * node, so only its subtree is visible. Clicks toggle selection, double clicks drill in or out,
 * and the context menu sets MaxDepth or opens the editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FastReport.BG.Common;
using FastReport.BG.Data;
using FastReport.BG.Utils;

namespace FastReport.BG.TreeMap
{
  /// <summary>
  /// Chart that draws hierarchical records as nested rectangles whose areas follow their values.
  /// </summary>
  [ToolboxItem(true)]
  public class TreeMap : HierarchicalChartBase, ISupportInitialize
  {
    /// <summary>
    /// Created once and never replaced, so the Changed subscription made in the constructor stays
    /// attached.
    /// </summary>
    private readonly TreeMapStyles styles;
    private TreeMapLayoutMode layoutMode;

    public TreeMap()
    {
      styles = new TreeMapStyles();
      styles.Changed += Styles_Changed;
      Palette.Changed += Palette_Changed;
      // An empty record gives the control a root node before any data source is set, and drilling
      // starts at that root.
      rootNode = new TreeMapRootNode(new HierarchicalRecord(), this);
      drillDownNode = rootNode;
    }

    public event TreeMapRecordDrawEventHandler DrawRecord;
    public event TreeMapGetLayoutBuilderEventHandler GetLayoutBuilder;

    [Category("Appearance"),
    TypeConverter(typeof(ExpandableObjectConverter)),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public TreeMapStyles Styles
    {
      get { return styles; }
      // Assign copies the values into the existing instance instead of swapping it.
      set { styles.Assign(value); }
    }

    /// <summary>
    /// Gets or sets the strategy that lays out the rectangles.
    /// </summary>
    [DefaultValue(TreeMapLayoutMode.UseMinAspect), Category("Behavior")]
    public TreeMapLayoutMode LayoutMode
    {
      get { return layoutMode; }
      set
      {
        // Only a real change triggers the rebuild and repaint.
        if (layoutMode != value)
        {
          layoutMode = value;
          UpdateLayout();
        }
      }
    }

    private void Styles_Changed(object sender, EventArgs e)
    {
      Invalidate();
    }

    private void Palette_Changed(object sender, EventArgs e)
    {
      Invalidate();
    }

    private void UpdateLayout()
    {
      // Lays out only the drilled-into subtree, falling back to the root when no drill-down is
      // set.
      TreeMapNode node = (DrillDownNode ?? rootNode) as TreeMapNode;
      // Without a record (no data source) there is nothing to lay out.
      if (node.Record != null)
        node.Build(DisplayRectangle);
      // Visibility is refreshed even when nothing was built, counting levels from 0; MaxDepth 0 is
      // the value the Unlimited menu entry sets.
      node.UpdateVisible(0, MaxDepth);
      Invalidate();
    }

    protected override void FullUpdate()
    {
      // While UpdateCount is nonzero the call does nothing at all, not even a repaint.
      if (UpdateCount != 0)
        return;

      // Selection is cleared first, so no selection survives a full update.
      ClearSelection();
      UpdateLayout();
      DoChange();
    }

    internal void DoDrawRecord(TreeMapRecordDrawEventArgs e)
    {
      // A DrawRecord handler replaces all default drawing.
      if (DrawRecord != null)
        DrawRecord(this, e);
      else
      {
        // Default order paints the fill, then the border over it, then the text on top of both.
        e.DrawBackground();
        e.DrawBorder();
        e.DrawText();
      }
    }

    internal TreeMapLayoutBuilderBase NewLayoutBuilder(Rectangle bounds, TreeMapNode node)
    {
      TreeMapGetLayoutBuilderEventArgs args = new TreeMapGetLayoutBuilderEventArgs(bounds, node);
      // A GetLayoutBuilder handler may supply its own builder, which then wins over LayoutMode.
      GetLayoutBuilder?.Invoke(this, args);
      if (args.LayoutBuilder != null)
        return args.LayoutBuilder;
      // Only BestAspectRatio selects the best-ratio builder; UseMinAspect and every other mode get
      // the min-aspect one.
      if (layoutMode == TreeMapLayoutMode.BestAspectRatio)
        return new TreeMapBestRatioLayoutBuilder(bounds, node);
      return new TreeMapMinAspectLayoutBuilder(bounds, node);
    }

    private void ContextItemClick(object sender, EventArgs e)
    {
      // Both top-level items share this handler, so the item's index tells them apart and the
      // depth item does nothing here.
      ToolStripMenuItem item = sender as ToolStripMenuItem;
      // Index 1 is Properties; index 0 is the depth submenu.
      if (item != null && (item.Owner as ContextMenuStrip).Items.IndexOf(item) == 1)
        Forms.SunburstEditorForm.Edit(this);
    }

    private void MaxDepthItemClick(object sender, EventArgs e)
    {
      ToolStripMenuItem item = sender as ToolStripMenuItem;
      if (item != null)
      {
        // 0 is Unlimited, 1 the separator, and N is level N-1.
        int itemIndex = (item.OwnerItem as ToolStripMenuItem).DropDownItems.IndexOf(item);
        if (itemIndex == 0)
          MaxDepth = 0;
        else if (itemIndex > 1)
          MaxDepth = itemIndex - 1;
      }
    }

    protected override ContextMenuStrip CreateContextMenu()
    {
      ContextMenuStrip menu = base.CreateContextMenu();
      menu.Items.Add(Res.Get("Strings,MaxDepth"), null, ContextItemClick);
      menu.Items.Add(Res.Get("Strings,Properties"), null, ContextItemClick);

      // Item 0 is taken as the depth submenu, the same index ContextItemClick relies on; Unlimited
      // is checked when MaxDepth is 0.
      ToolStripMenuItem maxDepthItem = menu.Items[0] as ToolStripMenuItem;
      ((ToolStripMenuItem)maxDepthItem.DropDownItems.Add(Res.Get("Strings,Unlimited"), null, MaxDepthItemClick)).Checked = MaxDepth == 0;

      // The level list follows the root's current depth each time the menu is created, so it
      // matches the loaded data.
      int depth = rootNode.GetDepth();
      if (depth > 1)
      {
        string levelStr = Res.Get("Strings,Levels");
        maxDepthItem.DropDownItems.Add("-");
        // Levels run from 1 to depth - 2, so a depth of 4 lists levels 1 and 2 at indices 2 and 3,
        // which MaxDepthItemClick maps back to MaxDepth 1 and 2; the current MaxDepth gets the
        // check mark.
        for (int i = 1; i < depth - 1; i++)
          ((ToolStripMenuItem)maxDepthItem.DropDownItems.Add(string.Format(levelStr, i), null, MaxDepthItemClick)).Checked = MaxDepth == i;
      }

      return menu;
    }

    protected override bool HandleContextPopup(Point pt)
    {
      ContextMenuStrip menu = ContextMenuNeeded();
      // (-1,-1) means the keyboard opened the menu, so it opens at the bottom-right corner.
      if (pt.X == -1 && pt.Y == -1)
      {
        Rectangle r = DisplayRectangle;
        pt = new Point(r.Right, r.Bottom);
      }
      menu.Show(this, pt);
      return true;
    }

    protected override NodeBase GetNodeAt(Point pt)
    {
      HierarchicalNode node = (DrillDownNode ?? rootNode).GetNodeAt(pt);
      // The root is only a container, so it is never hit.
      return node == rootNode ? null : node;
    }

    protected override void DataSourceChanged(object sender, EventArgs e)
    {
      // The drill-down is cleared before the root takes the new record, so FullUpdate lays out
      // from the root, and is set back to the root afterwards. A null DataSource gives the root a
      // null record, and UpdateLayout then skips building.
      DrillDownNode = null;
      rootNode.SetRecord(DataSource?.Root);
      (rootNode as TreeMapRootNode).RebuildNodeHierarchy();
      FullUpdate();
      DrillDownNode = rootNode;
    }

    protected override void MaxDepthChanged()
    {
      // Depth decides which nodes are visible, so the layout is refreshed before the base reacts.
      UpdateLayout();
      base.MaxDepthChanged();
    }

    protected override void DrillDownChanged()
    {
      FullUpdate();
      base.DrillDownChanged();
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      LastHitTestInfo = HitTest(e.Location);
      if (e.Button == MouseButtons.Left)
      {
        TreeMapNode node = LastHitTestInfo.Node as TreeMapNode;
        // A left click selects an unselected node and deselects a selected one; with no node hit,
        // the call gets null and true.
        SetNodeSelected(node, node == null || !node.Selected);
      }
      base.OnMouseClick(e);
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      LastHitTestInfo = HitTest(e.Location);
      TreeMapNode node = LastHitTestInfo.Node as TreeMapNode;
      if (node != null)
      {
        // Double-clicking the current drill-down node goes up one level; any other node drills
        // into it.
        if (node == DrillDownNode && DrillDownNode != rootNode)
          DrillDownNode = node.Parent;
        else
          DrillDownNode = node;
      }
      base.OnMouseDoubleClick(e);
    }

    public override void Draw(Graphics g)
    {
      // Antialiasing smooths rectangle edges and text; drawing starts at the drill-down node, so
      // nothing outside its subtree is painted.
      g.SmoothingMode = SmoothingMode.AntiAlias;
      g.CompositingMode = CompositingMode.SourceOver;
      g.CompositingQuality = CompositingQuality.HighQuality;
      (DrillDownNode ?? rootNode).Draw(g);
    }

    protected override void OnClientSizeChanged(EventArgs e)
    {
      // Size and padding both change DisplayRectangle, the area the layout is built in.
      base.OnClientSizeChanged(e);
      UpdateLayout();
    }

    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);
      UpdateLayout();
    }
  }
}
