/*
 * Represents one record in a tree map as a rectangle that contains its children's rectangles. The
 * constructor builds the child nodes recursively from the record and subscribes each node to the
 * chart's style and palette changes, which DetachEvents undoes for a whole subtree. Build stores
 * the rectangle and, when the area under the text header is big enough, has the chart's layout
 * builder place the children, which call Build in turn. Draw and GetNodeAt then walk the same tree
 * from parent to children.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastReport.BG.Common;
using System.Linq;
using FastReport.BG.Styling;

namespace FastReport.BG.TreeMap
{
  public class TreeMapNode : HierarchicalNode
  {
    /// <summary>
    /// Inset applied to rect before drawing; bodySpacing and the text header further shrink the
    /// area children get.
    /// </summary>
    private static readonly int paddingX = 2;
    private static readonly int paddingY = 1;
    internal static readonly int bodySpacing = 2;
    internal static readonly int textSpaing = 2;
    /// <summary>
    /// Children are hidden when the client area is under this many pixels in either dimension.
    /// </summary>
    private static readonly int minThreshold = 8;

    private Rectangle rect;
    private bool hideChildren;

    protected TreeMap treeMap;

    public TreeMapNode(TreeMapNode parent, FastReport.BG.Data.HierarchicalRecord record, TreeMap treeMap) :
      base(parent, record)
    {
      this.treeMap = treeMap;

      // Handlers subscribe to treeMap's events until the node is discarded.
      this.treeMap.Styles.Changed += Styles_Changed;
      this.treeMap.Palette.Changed += Palette_Changed;

      // Runs during construction, before any children exist; the root overrides UpdateStyle, so
      // the Parent lookup there is not reached with a null parent.
      UpdateStyle();

      if(record.Children != null && record.Children.Count() > 0)
      {
        children = new TreeMapNodes();
        foreach (var childRecord in record.Children)
        {
          children.Add(new TreeMapNode(this, childRecord, treeMap));
        }
      }
    }

    private void Palette_Changed(object sender, EventArgs e)
    {
      UpdateStyle();
    }

    private void Styles_Changed(object sender, EventArgs e)
    {
      UpdateStyle();
    }

    /// <summary>
    /// Must run before a node is dropped, or the chart's Changed events keep calling into it; it
    /// recurses into all children.
    /// </summary>
    internal void DetachEvents()
    {
      treeMap.Styles.Changed -= Styles_Changed;
      treeMap.Palette.Changed -= Palette_Changed;
      if (children != null)
        foreach (TreeMapNode n in children)
          n.DetachEvents();
    }

    public override void Draw(Graphics g)
    {
      if (!Visible)
        return;

      Rectangle r = rect;
      if (r.IsEmpty)
        return;

      r.Inflate(-paddingX, -paddingY);

      // A fresh copy, so merging the selected or hover style does not alter the node's own style;
      // selected takes priority over hover.
      Style s = new Style();
      s.Assign(style);

      if (Selected)
      {
        s.MergeWith(treeMap.Styles.RecordSelected);
      }
      else if (Hover)
      {
        s.MergeWith(treeMap.Styles.RecordHover);
      }

      TreeMapRecordDrawEventArgs args = new TreeMapRecordDrawEventArgs(g, r, s, Record);
      treeMap.DoDrawRecord(args);

      // Children draw after the parent, over its background, unless Build found too little room
      // for them.
      if (!hideChildren && children != null)
      {
        foreach(HierarchicalNode node in children)
        {
          ((TreeMapNode)node).Draw(g);
        }
      }
    }

    /// <summary>
    /// Each update starts over from the chart's Record style and takes the color at Record.Index in
    /// the parent's palette. DoGetNodeColor may replace that color, and the border color is derived
    /// from the fill with HLSColor.GetHighlightColor at 0.2.
    /// </summary>
    protected virtual void UpdateStyle()
    {
      style.Assign(treeMap.Styles.Record);

      var args = new GetNodeColorEventArgs(this, Parent.GetPaletteColor(Record.Index));
      treeMap.DoGetNodeColor(args);
      style.FillColor = args.Color;
      style.BorderColor = HLSColor.GetHighlightColor(style.FillColor, 0.2);
    }

    private Size TextSize { get { return TextRenderer.MeasureText(this.record.Text, Style.Font); } }

    /// <summary>
    /// Color offered to this node's children: this node's own color in its parent's palette, passed
    /// through ColorUtils.GetFillColor.
    /// </summary>
    public virtual Color GetPaletteColor(int index)
    {
      return Utils.ColorUtils.GetFillColor(Parent.GetPaletteColor(Record.Index));
    }

    /// <summary>
    /// Returns the deepest visible descendant under the point, or this node when no visible child
    /// contains it; an invisible node returns null.
    /// </summary>
    public override HierarchicalNode GetNodeAt(Point pt)
    {
      if (!Visible)
        return null;

      if (children != null)
      {
        HierarchicalNode childNode = Children.GetNodeAt(pt);
        if (childNode != null)
          return childNode;
      }

      return this;
    }

    public TreeMapNode Parent => (TreeMapNode)parent;
    
    public TreeMapNodes Children => (TreeMapNodes)children;

    public override Rectangle Bounds { get { return rect; } }

    /// <summary>
    /// Area left for children: rect inset by 4 pixels horizontally and 3 vertically, then minus a
    /// text header. For rect (0, 0, 100, 60) and 13-pixel text this gives (4, 18, 92, 39).
    /// </summary>
    public virtual Rectangle ClientRectangle
    {
      get
      {
        Rectangle r = rect;
        r.Inflate(-bodySpacing - paddingX, -bodySpacing - paddingY);

        Size textSize = TextSize;
        r.Y += textSize.Height + textSpaing;
        r.Height -= textSize.Height + textSpaing;

        return r;
      }
    }

    /// <summary>
    /// The rectangle is stored before ClientRectangle is read, since that property derives from it.
    /// </summary>
    public void Build(Rectangle r)
    {
      rect = r;

      Rectangle clientRect = ClientRectangle;
      hideChildren = clientRect.Height < minThreshold || clientRect.Width < minThreshold;
      if (hideChildren || children == null)
        return;

      treeMap.NewLayoutBuilder(clientRect, this).BuildLayout();	    
    }

  }
}
