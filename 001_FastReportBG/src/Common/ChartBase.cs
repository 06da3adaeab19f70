using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FastReport.BG.Common
{
  /// <summary>
  /// Base control of every chart: painting through <see cref="Draw"/>, hit testing, the hovered
  /// node, tooltips, the context menu and node colours.
  /// </summary>
  public abstract class ChartBase : Control
  {
    private readonly ToolTip tip;
    private NodeBase hoveredNode;
    private ContextMenuStrip contextMenu;
    private HitTestInfo lastHitTestInfo = new HitTestInfo(HitTestType.None);

    /// <summary>
    /// Occurs when the chart has been rebuilt from its data.
    /// </summary>
    public event EventHandler Change;

    /// <summary>
    /// Occurs before a tooltip is shown; handlers may change its text or cancel it.
    /// </summary>
    public event ToolTipShowEventHandler ToolTipShow;

    /// <summary>
    /// Occurs when a tooltip is drawn; a handler replaces the default drawing.
    /// </summary>
    public event ToolTipDrawEventHandler ToolTipDraw;

    /// <summary>
    /// Occurs when the colour of a node is chosen.
    /// </summary>
    public event GetNodeColorEventHandler GetNodeColor;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChartBase"/> class.
    /// </summary>
    public ChartBase()
    {
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
        ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
      tip = new ToolTip(this);
    }

    /// <summary>
    /// Draws the chart.
    /// </summary>
    /// <param name="g">The Graphics to draw on.</param>
    public abstract void Draw(Graphics g);

    /// <summary>
    /// Gets the node located at the specified point, or null.
    /// </summary>
    protected abstract NodeBase GetNodeAt(Point pt);

    /// <summary>
    /// Gets what is located at the specified point.
    /// </summary>
    public HitTestInfo HitTest(Point pt)
    {
      NodeBase node = GetNodeAt(pt);
      return node == null ? new HitTestInfo(HitTestType.None) : new HitTestInfo(HitTestType.Node, node);
    }

    /// <summary>
    /// Gets or sets the result of the last hit test made by a mouse action.
    /// </summary>
    protected HitTestInfo LastHitTestInfo
    {
      get { return lastHitTestInfo; }
      set { lastHitTestInfo = value; }
    }

    /// <summary>
    /// Gets the node under the mouse, or null.
    /// </summary>
    protected NodeBase HoveredNode { get { return hoveredNode; } }

    /// <summary>
    /// Gets the tooltip settings.
    /// </summary>
    [Category("Behavior")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public ToolTipOptions ToolTipOptions { get { return tip.Options; } }

    /// <summary>
    /// Marks or unmarks the node as hovered and repaints it.
    /// </summary>
    protected virtual void UpdateHoveredNode(NodeBase node, bool hover)
    {
      if (node == null) return;
      node.Hover = hover;
      InvalidateNode(node);
    }

    /// <summary>
    /// Repaints the area of the node.
    /// </summary>
    protected void InvalidateNode(NodeBase node)
    {
      if (node == null) return;
      Rectangle r = node.Bounds;
      r.Inflate(2, 2);
      Invalidate(r);
    }

    /// <summary>
    /// Raises the Change event.
    /// </summary>
    protected void DoChange()
    {
      Change?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Fills the tooltip text of the hovered record from the template and raises ToolTipShow.
    /// </summary>
    internal virtual void ShowToolTip(ToolTipShowEventArgs e)
    {
      e.Text = string.Format(ToolTipOptions.Template, e.Record.Text, e.Record.Value);
      DoToolTipShow(e);
    }

    /// <summary>
    /// Raises the ToolTipShow event.
    /// </summary>
    protected internal void DoToolTipShow(ToolTipShowEventArgs e)
    {
      ToolTipShow?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the ToolTipDraw event, or draws the background, legend and text by default.
    /// </summary>
    internal void DoToolTipDraw(ToolTipDrawEventArgs e)
    {
      if (ToolTipDraw != null)
        ToolTipDraw(this, e);
      else
      {
        e.DrawBackground();
        if (e.ShowLegend)
          e.DrawLegend();
        e.DrawText();
      }
    }

    /// <summary>
    /// Raises the GetNodeColor event.
    /// </summary>
    internal void DoGetNodeColor(GetNodeColorEventArgs e)
    {
      GetNodeColor?.Invoke(this, e);
    }

    /// <summary>
    /// Creates the context menu; descendants add their items to the empty strip made here.
    /// </summary>
    protected virtual ContextMenuStrip CreateContextMenu()
    {
      return new ContextMenuStrip();
    }

    /// <summary>
    /// Gets a freshly created context menu.
    /// </summary>
    protected ContextMenuStrip ContextMenuNeeded()
    {
      if (contextMenu != null)
        contextMenu.Dispose();
      contextMenu = CreateContextMenu();
      return contextMenu;
    }

    /// <summary>
    /// Shows the context menu at the point; (-1, -1) means the keyboard opened it.
    /// </summary>
    /// <returns>True if a menu was shown.</returns>
    protected virtual bool HandleContextPopup(Point pt)
    {
      return false;
    }

    /// <inheritdoc/>
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      Draw(e.Graphics);
    }

    /// <inheritdoc/>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      SetHoveredNode(GetNodeAt(e.Location));
    }

    /// <inheritdoc/>
    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      SetHoveredNode(null);
    }

    /// <inheritdoc/>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (e.Button == MouseButtons.Right)
        HandleContextPopup(e.Location);
    }

    /// <inheritdoc/>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e.KeyCode == Keys.Apps || (e.KeyCode == Keys.F10 && e.Shift))
        e.Handled = HandleContextPopup(new Point(-1, -1));
    }

    private void SetHoveredNode(NodeBase node)
    {
      if (node == hoveredNode)
        return;
      UpdateHoveredNode(hoveredNode, false);
      hoveredNode = node;
      UpdateHoveredNode(hoveredNode, true);
      if (ToolTipOptions.Enable)
        tip.Node = node;
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        tip.Dispose();
        if (contextMenu != null)
          contextMenu.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
