/*
 * Hosts a sunburst chart control that draws hierarchical records as rings of arc segments around a
 * center. A data source change loads its root record into rootNode and rebuilds the node tree.
 * FullUpdate then clears the selection and calls UpdateLayout, which builds a SunburstGeometry for
 * the drill-down node (or rootNode when none is set), lets that node lay itself out, applies
 * MaxDepth visibility and repaints. Nodes ask the control for layout builders and draw each record
 * through it, so the GetLayoutBuilder and DrawRecord events can replace either step. Size,
 * padding, depth, start angle and text direction changes all rerun the layout.
 */
using System;
using FastReport.BG.Common;
using System.Drawing;
using FastReport.BG.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using FastReport.BG.Forms;
using FastReport.BG.Styling;
using FastReport.BG.Utils;

namespace FastReport.BG.Sunburst
{
  [ToolboxItem(true)]
  public class Sunburst : HierarchicalChartBase, ISupportInitialize
  {
    /// <summary>
    /// Readonly and subscribed once in the constructor; the Styles setter copies into it instead of
    /// replacing it, so the Changed handler stays attached.
    /// </summary>
    private readonly SunburstStyles styles;
    TextArcDirection textDirection;
    /// <summary>
    /// Angle in degrees where the first ring segment starts; passed unchanged into each layout
    /// geometry.
    /// </summary>
    private int startAngle = -90;
    
    public Sunburst()
    {
      styles = new SunburstStyles();
      styles.Changed += new EventHandler(Styles_Changed);

      Palette.Changed += new EventHandler(Palette_Changed);

      // The root begins with an empty record so layout and drawing have a node before any data
      // source is set.
      rootNode = new SunburstRootNode(this, new HierarchicalRecord());
      drillDownNode = rootNode;
    }

    private void Styles_Changed(object sender, EventArgs e)
    {
      Invalidate();
    }

    private void Palette_Changed(object sender, EventArgs e)
    {
      Invalidate();
    }

    /// <summary>
    /// The ring count is the drill-down node's depth, capped at MaxDepth + 1 when MaxDepth is
    /// nonzero. For example, depth 5 with MaxDepth 2 gives 3 rings, each min(width, height) / 2 / 3
    /// pixels wide. The geometry starts at level 0 and sweeps the full 360 degrees from startAngle.
    /// </summary>
    private void BuildNodes()
    {
      SunburstNode node = ((DrillDownNode ?? rootNode) as SunburstNode);
      Rectangle r = this.DisplayRectangle;

      int depth = node.GetDepth();
      SunburstGeometry geom = new SunburstGeometry(r, MaxDepth == 0 ? depth : Math.Min(depth, MaxDepth + 1), 0, startAngle, 360, TextDirection);
      node.Build(geom);
    }
     
    /// <summary>
    /// Order matters: nodes are rebuilt before visibility is recomputed against MaxDepth, and the
    /// repaint comes last.
    /// </summary>
    private void UpdateLayout()
    {
      BuildNodes();
      (DrillDownNode ?? rootNode).UpdateVisible(0, MaxDepth);
      Invalidate();
    }
    
    protected override void FullUpdate()
    {
      // Skipped while UpdateCount is nonzero, so a batch of changes does not relayout once per
      // change.
      if (UpdateCount != 0)
        return;

      // The selection is cleared first because the node layout is about to be rebuilt.
      ClearSelection();
      UpdateLayout();
      DoChange();
    }

    internal void DoDrawRecord(SunburstRecordDrawEventArgs e)
    {
      // A DrawRecord handler replaces the default background, border and text drawing entirely, so
      // it must draw everything it wants shown.
      if (DrawRecord != null)
      {
        DrawRecord.Invoke(this, e);
      }
      else
      {
        e.DrawBackground();
        e.DrawBorder();
        e.DrawText();
      }
    }

    internal SunburstLayoutBuilderBase NewLayoutBuilder(SunburstGeometry geometry, SunburstNode node)
    {
      SunburstGetLayoutBuilderEventArgs args = new SunburstGetLayoutBuilderEventArgs(geometry, node);
      // A handler may set LayoutBuilder to a custom builder; if it leaves it null, the default
      // SunburstLayoutBuilder is used.
      GetLayoutBuilder?.Invoke(this, args);
      if (args.LayoutBuilder == null)
        return new SunburstLayoutBuilder(geometry, node);
      return args.LayoutBuilder;
    }

    private void ContextItemClick(object sender, EventArgs e)
    {
      ToolStripMenuItem item = sender as ToolStripMenuItem;

      if (item != null)
      {
        // Index 1 is the Properties entry when the MaxDepth entry sits at index 0, as
        // CreateContextMenu assumes; other entries do nothing here.
        int itemIndex = (item.Owner as ContextMenuStrip).Items.IndexOf(item);

        if(itemIndex == 1)
        {
          SunburstEditorForm.Edit(this);
        }
      }
    }

    private void MaxDepthItemClick(object sender, EventArgs e)
    {
      ToolStripMenuItem item = sender as ToolStripMenuItem;
      if (item != null)
      {
        // Positions in the MaxDepth submenu: 0 is Unlimited and 1 is the separator. From 2 on,
        // each entry means level itemIndex - 1, so the entry at index 3 sets MaxDepth to 2.
        int itemIndex = (item.OwnerItem as ToolStripMenuItem).DropDownItems.IndexOf(item);
        switch (itemIndex)
        {
          case 0: 
            MaxDepth = 0;
            break;
          case 1: 
            break;
          default:
            MaxDepth = itemIndex - 1;
            break;
        }
      }
    }

    protected override NodeBase GetNodeAt(Point pt)
    {
      return (DrillDownNode ?? rootNode).GetNodeAt(pt);
    }

    protected override void DataSourceChanged(object sender, EventArgs e)
    {
      // DrillDownNode is cleared so that FullUpdate below lays out from rootNode through the ??
      // fallback; afterwards the root becomes the drill-down node again.
      DrillDownNode = null;
      // Without a data source the root keeps an empty record, as in the constructor.
      rootNode.SetRecord(DataSource?.Root ?? new HierarchicalRecord());
      (rootNode as SunburstRootNode).RebuildNodeHierarchy();

      FullUpdate();
      DrillDownNode = rootNode;
    }

    protected override ContextMenuStrip CreateContextMenu()
    {
      // Both entries get ContextItemClick. The MaxDepth entry also receives a submenu below, and
      // Items[0] is read as that entry.
      string[] itemStrings = new string[] { "Strings,MaxDepth", "Strings,Properties" };
      ContextMenuStrip menu = base.CreateContextMenu();

      foreach (string s in itemStrings)
      {
        if (s == "-")
          menu.Items.Add(s);
        else
          menu.Items.Add(Res.Get(s), null, ContextItemClick);
      }

      ToolStripMenuItem maxDepthItem = menu.Items[0] as ToolStripMenuItem;
      ((ToolStripMenuItem)maxDepthItem.DropDownItems.Add(Res.Get("Strings,Unlimited"), null, MaxDepthItemClick)).Checked = MaxDepth == 0;

      // Level entries run from 1 to depth - 2. For a root depth of 4, the submenu holds Unlimited,
      // a separator, and Levels 1 and 2. With depth 1 or less, only Unlimited is offered.
      int depth = rootNode.GetDepth();
      if(depth > 1)
      {
        string levelStr = Res.Get("Strings,Levels");
        maxDepthItem.DropDownItems.Add("-");
        for (int i = 1; i < depth - 1; i++)
        {
          ((ToolStripMenuItem)maxDepthItem.DropDownItems.Add(string.Format(levelStr, i), null, MaxDepthItemClick)).Checked = MaxDepth == i;
        }
      }

      return menu;
    }

    protected override bool HandleContextPopup(Point pt)
    {
      ContextMenuStrip menu = this.ContextMenuNeeded();
      // (-1, -1) means no mouse position came with the request, so the menu opens at the
      // bottom-right corner of the display area.
      if (pt.X == -1 && pt.Y == -1)
      {
        Rectangle r = this.DisplayRectangle;
        pt = new Point(r.Right, r.Bottom);
      }

      menu.Show(this, pt);
      return true;
    }

    protected override void MaxDepthChanged()
    {
      UpdateLayout();
      base.MaxDepthChanged();
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      LastHitTestInfo = HitTest(e.Location);

      if (e.Button == MouseButtons.Left)
      {
        // The root counts as no node, so clicking it passes null; any other node has its selection
        // toggled.
        SunburstNode node = LastHitTestInfo.Node as SunburstNode;
        if (node == rootNode)
          node = null;

        this.SetNodeSelected(node, node == null || !node.Selected);
      }

      base.OnMouseClick(e);
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      LastHitTestInfo = HitTest(e.Location);

      if (LastHitTestInfo.Node != null)
      {
        SunburstNode node = LastHitTestInfo.Node as SunburstNode;
        // Double-clicking the current drill-down node, unless it is the root, steps back up to its
        // parent; double-clicking any other node drills into it.
        if (node == DrillDownNode && DrillDownNode != rootNode)
          DrillDownNode = node.Parent;
        else
          DrillDownNode = node;
      }

      base.OnMouseDoubleClick(e);
    }

    public override void Draw(Graphics g)
    {
      // Antialiasing and high-quality compositing are set on the caller's Graphics before the
      // drill-down node (or the root) draws its subtree.
      g.SmoothingMode = SmoothingMode.AntiAlias;
      g.CompositingMode = CompositingMode.SourceOver;
      g.CompositingQuality = CompositingQuality.HighQuality;

      (DrillDownNode ?? rootNode).Draw(g);
    }

    protected override void OnClientSizeChanged(EventArgs e)
    {
      base.OnClientSizeChanged(e);
      UpdateLayout();
    }

    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);
      UpdateLayout();
    }

    protected override void DrillDownChanged()
    {
      FullUpdate();
      base.DrillDownChanged();
    }

    protected override Padding DefaultPadding
    {
      get
      {
        return new Padding(5);
      }
    }

    [Category("Appearance"),
    TypeConverter(typeof(ExpandableObjectConverter)),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public SunburstStyles Styles
    {
      get { return styles; }
      set { this.styles.Assign(value); }
    }

    [Browsable(true), DefaultValue(TextArcDirection.Radial)]
    public TextArcDirection TextDirection
    {
      get
      {
        return textDirection;
      }
      set
      {
        // Only a real change triggers a relayout, since text direction is part of the geometry
        // every node is built with.
        if (textDirection != value)
        {
          textDirection = value;
          UpdateLayout();
        }
      }
    }

    [DefaultValue(-90), Category("Behavior")]
    public int StartAngle
    {
      get
      {
        return startAngle;
      }
      set
      {
        if (startAngle != value)
        {
          startAngle = value;
          UpdateLayout();
        }			
      }
    }

    public event SunburstGetLayoutBuilderEventHandler GetLayoutBuilder;
    public event SunburstRecordDrawEventHandler DrawRecord;
  }
}
