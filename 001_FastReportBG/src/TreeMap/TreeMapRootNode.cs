/*
 * Invisible top of the tree map hierarchy: it draws only its children, gives its whole bounds to
 * their layout, and hands them colors straight from the chart palette by index.
 * RebuildNodeHierarchy replaces the children from the current record.
 */
using System.Drawing;
using FastReport.BG.Data;
using FastReport.BG.Styling;

namespace FastReport.BG.TreeMap
{
  internal class TreeMapRootNode : TreeMapNode
  {
    public TreeMapRootNode(HierarchicalRecord record, TreeMap treeMap) :
      base(null, record, treeMap)
    {
      // The root starts with an empty child collection, which RebuildNodeHierarchy fills.
      this.children=new TreeMapNodes();
    }

    protected override void UpdateStyle()
    {
      // Fixed system colors, independent of the chart's styles and palette.
      style.Update(SystemColors.ControlText, SystemColors.Control, Color.Empty, SystemColors.ControlDark,
        FillStyle.Solid);
    }

    internal void RebuildNodeHierarchy()
    {
      // Replaces all children; the old ones are detached from treeMap's events.
      foreach (TreeMapNode n in this.children)
        n.DetachEvents();
      this.children.Clear();
      // A missing record, or one without children, leaves the root empty.
      if (Record?.Children == null)
        return;

      foreach(var childRecord in Record.Children)
      {
        this.children.Add(new TreeMapNode(this, childRecord, treeMap));
      }
    }

    public override Color GetPaletteColor(int index)
    {
      return treeMap.Palette[index];
    }

    public override void Draw(Graphics g)
    {
      foreach(var node in this.children)
      {
        ((TreeMapNode)node).Draw(g);
      }
    }

    public override Rectangle ClientRectangle { get { return this.Bounds;} }

    /// <summary>
    /// Always visible; setting the value has no effect.
    /// </summary>
    public override bool Visible { get { return true; } set {} }
  }
}
