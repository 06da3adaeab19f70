namespace FastReport.BG.Common
{
  using System.ComponentModel;
  using FastReport.BG.Data;
  using System.Drawing;
  using FastReport.BG.Styling;

  /// <summary>
  /// Represents a diagram node.
  /// </summary>
  public abstract class NodeBase : INode, IRecordOwner, IStyleOwner
  {
    /// <summary>
    /// Protected so derived nodes such as HierarchicalNode can replace the record through
    /// SetRecord.
    /// </summary>
    protected RecordBase record;
    protected bool selected;
    protected bool hover;

    protected Style style = new Style();

    public NodeBase(RecordBase record)
    {
      this.record = record;
    }

    /// <summary>
    /// Rendering a node.
    /// </summary>
    /// <param name="g">The Graphics, in which the rendering occurs.</param>
    public abstract void Draw(Graphics g);

    /// <summary>
    /// Gets the node location.
    /// </summary>
    [Browsable(false)]
    public abstract Rectangle Bounds { get; }

    /// <summary>
    /// Gets associated with the record node.
    /// </summary>
    [Browsable(false)]
    public virtual RecordBase Record { get { return record; } }

    /// <summary>
    /// Gets the node rendering style.
    /// </summary>
    [Browsable(false)]
    public virtual Style Style { get { return style; } }

    /// <summary>
    /// Gets or sets the color modification mode through the mouse hover mode.
    /// </summary>
    [Browsable(false)]
    public virtual bool Hover
    {
      get { return hover; }
      set { hover = value; }
    }

    /// <summary>
    /// Gets or sets the color modification mode by selection to the left mouse button.
    /// </summary>
    [Browsable(false)]
    public virtual bool Selected
    {
      get { return selected; }
      set { selected = value; }
    }

    /// <summary>
    /// Explicit implementation routes through the virtual Record, so overrides like
    /// HierarchicalNode's typed Record are used.
    /// </summary>
    [Browsable(false)]
    IRecord IRecordOwner.Record { get { return Record; } }
  }
}
