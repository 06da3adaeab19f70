/*
 * Builds and lays out the node tree behind the bubble chart. Each node's constructor recursively
 * creates child nodes from its record and adds each child's circle to its own circle packer. Build
 * stores a rectangle, and UpdateBounds then recurses: each node's packer places the child circles,
 * and each child's rectangle is derived from its circle's center and radius. Draw paints a node
 * through Bubble.DoDrawRecord and then its children; GetNodeAt searches children first, using
 * circular hit tests. BubbleRootNode is the top node: it is always visible, draws only its
 * children, maps palette colors by index and rebuilds its children when data changes.
 */
using System;
using System.Drawing;
using System.Linq;

namespace FastReport.BG.Bubble
{
    public class BubbleNode : Common.HierarchicalNode
    {
        protected Bubble bubble;
        /// <summary>
        /// Set by UpdateBounds when the node's rectangle is shorter than minNodeThreshold; children
        /// are then neither drawn nor used to choose radial text.
        /// </summary>
        private bool hideChildren;
        private Rectangle rect;
        private static readonly int minNodeThreshold = 30; // Minimal node height in pixels before its children are invisible
        private static readonly int minValueThreshold = 5; // Minimal value in pixels before node and its children are invisible

        internal static readonly int bodySpacing = 2; // Inner spacing for the bubble
        internal static readonly int textSpacing = 2;
        private static readonly int paddingX = 5;
        private static readonly int paddingY = 5;
        /// <summary>
        /// circle.Value holds the radius, circle.Object points back to this node, and circle.Packer
        /// arranges the circles of the child nodes.
        /// </summary>
        public CirclePacking.Circle circle = new CirclePacking.Circle();

        #region Public Constructors

        public BubbleNode(BubbleNode parent, Data.HierarchicalRecord record, Bubble bubble) : base(parent, record)
        {
            this.bubble = bubble;
            // The node subscribes to the chart's style and palette events until it is discarded.
            this.bubble.Styles.Changed += Styles_Changed;
            this.bubble.Palette.Changed += Palette_Changed;
            UpdateStyle();
            circle.Object = this;
            // Example: a value of 100 gives a radius of about 5.64 in Square mode and 100
            // otherwise.
            circle.Value = bubble.ValueViewType == ValueViewType.Square ? Math.Sqrt(record.Value / Math.PI) : record.Value;
            // Children with a value of 0 get no node and no packed circle; negative values are
            // still added.
            if (record.Children != null && record.Children.Count() > 0)
            {
                children = new BubbleNodes();
                foreach (Data.HierarchicalRecord rec in record.Children)
                    if (rec.Value != 0)
                    {
                        var node = new BubbleNode(this, rec, bubble);
                        circle.Packer.Add(node.circle);
                        children.Add(node);
                    }
            }
        }

        #endregion // Public Constructors

        #region Public Properties

        public override Rectangle Bounds
        {
            get { return rect; }
        }

        public BubbleNodes Children
        {
            get { return (BubbleNodes)children; }
        }

        /// <summary>
        /// The rectangle is shrunk by 7 pixels on each side; for example, 100×100 becomes 86×86.
        /// </summary>
        public virtual Rectangle ClientRectangle
        {
            get
            {
                var r = rect;
                r.Inflate(-bodySpacing - paddingX, -bodySpacing - paddingY);
                return r;
            }
        }

        public BubbleNode Parent
        {
            get { return (BubbleNode)parent; }
        }

        #endregion // Public Properties

        #region Public Methods

        #region Public Methods

        /// <summary>
        /// UpdateBounds reads rect as its input area, so it must be assigned first.
        /// </summary>
        public void Build(Rectangle r)
        {
            rect = r;
            UpdateBounds(this);
        }

        /// <summary>
        /// Children are searched first, so the deepest visible node under the point wins over its
        /// ancestors.
        /// </summary>
        public override Common.HierarchicalNode GetNodeAt(Point pt)
        {
            if (Visible)
            {
                if (children != null)
                {
                    var n = Children.GetNodeAt(pt);
                    if (n != null)
                        return n;
                }
                if (HitTest(pt))
                    return this;
            }
            return null;
        }

        /// <summary>
        /// The index argument is ignored. The node asks its parent for the color at its own record
        /// index and derives a fill color from it, so the chain ends at BubbleRootNode, which reads
        /// the palette.
        /// </summary>
        public virtual Color GetPaletteColor(int index)
        {
            return Utils.ColorUtils.GetFillColor(Parent.GetPaletteColor(Record.Index));
        }

        /// <summary>
        /// Tests the point against the circle inscribed in Bounds, using the width as the diameter.
        /// Example: for Bounds (10,10,40,40), point (30,30) gives a distance of 0, which is inside;
        /// point (10,10) gives a distance of about 28.3, which is not below 20.
        /// </summary>
        public bool HitTest(Point pt)
        {
            float dx = pt.X - Bounds.X - Bounds.Width / 2;
            float dy = pt.Y - Bounds.Y - Bounds.Height / 2;
            return Math.Sqrt(dx * dx + dy * dy) < Bounds.Width / 2;
        }

        #endregion // Public Methods

        #region Protected Methods

        /// <summary>
        /// Copies the base record style and takes the parent-derived palette color. The chart's
        /// node-color event can then override that color, and the border is a highlight of the
        /// final fill.
        /// </summary>
        protected virtual void UpdateStyle()
        {
            style.Assign(bubble.Styles.Record);
            var args = new Common.GetNodeColorEventArgs(this, Parent.GetPaletteColor(Record.Index));
            bubble.DoGetNodeColor(args);
            style.FillColor = args.Color;
            style.BorderColor = Styling.HLSColor.GetHighlightColor(style.FillColor, 0.2);
        }

        #endregion // Protected Methods

        #endregion // Public Methods

        #region Private Methods

        #region Private Methods

        private void Palette_Changed(object sender, EventArgs e)
        {
            UpdateStyle();
        }

        private void Styles_Changed(object sender, EventArgs e)
        {
            UpdateStyle();
        }

        /// <summary>
        /// Removes this node's handlers and those of its whole subtree; it is called before the
        /// root discards its children.
        /// </summary>
        internal void DetachEvents()
        {
            bubble.Styles.Changed -= Styles_Changed;
            bubble.Palette.Changed -= Palette_Changed;
            if (children != null)
                foreach (BubbleNode n in children)
                    n.DetachEvents();
        }

        /// <summary>
        /// The root packs into its full rectangle. Any other node is first reduced to a centered
        /// square of side min(width, height), with the packer area shifted down by 7% of that side.
        /// Example: rect (0,0,100,60) gives w = 60 and becomes (20,0,60,60), with the packer top at
        /// 4.2.
        /// </summary>
        private void UpdateBounds(BubbleNode node)
        {
            node.hideChildren = node.rect.Height < minNodeThreshold;
            var isRoot = bubble.RootNode == node;
            var p = node.circle.Packer;
            var w = Math.Min(node.rect.Width, node.rect.Height);

            if (isRoot)
            {
                p.Left = node.rect.Left;
                p.Top = node.rect.Top;
                p.Width = node.rect.Width;
                p.Height = node.rect.Height;
            }
            else
            {
                var left = node.rect.Width / 2 - w / 2;
                var top = node.rect.Height / 2 - w / 2;

                node.rect = new Rectangle(node.rect.Left + left, node.rect.Top + top, w, w);
                p.Left = node.rect.Left;
                p.Top = node.rect.Top + w * 0.07;
                p.Width = w;
                p.Height = w;
            }
            p.Update(isRoot ? CirclePacking.Packer.AreaType.Packed : CirclePacking.Packer.AreaType.Always);

            if (node.Children != null)
                foreach (BubbleNode nn in node.Children)
                {
                    // circle.Left and circle.Top act as the center here. The radius is cast to int
                    // before doubling. Example: center (50,40) with radius 10.6 gives rect
                    // (39,29,20,20).
                    nn.rect = new Rectangle((int)(nn.circle.Left - nn.circle.Value), (int)(nn.circle.Top - nn.circle.Value),
                        (int)nn.circle.Value * 2, (int)nn.circle.Value * 2);
                    UpdateBounds(nn);
                }
        }

        #endregion // Private Methods

        #endregion // Private Methods

        #region Public Methods

        #region Public Methods

        /// <summary>
        /// A node whose radius is below minValueThreshold is marked invisible here and skipped
        /// together with its subtree.
        /// </summary>
        public override void Draw(Graphics g)
        {
            // Set minimal value to node
            if (circle.Value < minValueThreshold) Visible = false;
            if (!Visible) return;
            var rr = rect;
            if (rr.IsEmpty) return;
            // Shrinks the drawing area by 5 pixels on each side; for example, 60×60 is drawn as
            // 50×50.
            rr.Inflate(-paddingX, -paddingY);
            // Works on a copy so that merging the hover or selected style does not change the
            // node's stored style.
            var s = new Styling.Style();
            s.Assign(style);
            if (Selected)
                s.MergeWith(bubble.Styles.RecordSelected);
            else if (Hover)
                s.MergeWith(bubble.Styles.RecordHover);

            // Stops at the first visible child whose radius is at least the threshold. Any visible
            // child below the threshold found before it is hidden as a side effect.
            var hasValidChildren = false;
            if (children != null)
            {
                foreach (BubbleNode n in children)
                {
                    if (n.Visible)
                    {
                        // Set minimal value to children
                        if (n.circle.Value < minValueThreshold)
                            n.Visible = false;
                        else
                        {
                            hasValidChildren = true;
                            break;
                        }
                    }
                }
            }

            // The last argument selects Drawer.DrawRadialText. It is true only when children will
            // be drawn and at least one of them is large enough.
            var e = new BubbleRecordDrawEventArgs(g, rr, s, Record, hasValidChildren && !hideChildren && children != null);
            bubble.DoDrawRecord(e);

            // Children with a value of zero or less keep their nodes but are not drawn.
            if (!hideChildren && children != null)
                foreach (BubbleNode n in children)
                    if (n.Visible && n.Record.Value > 0)
                        n.Draw(g);
        }

        #endregion // Public Methods

        #endregion // Public Methods
    }

    public class BubbleNodes : Common.HierarchicalNodes
    {
        public BubbleNode this[int Index] { get { return (BubbleNode)base[Index]; } }

        #region Public Methods

        #region Public Methods

        /// <summary>
        /// Uses the first child whose circle contains the point and descends into it. If that child
        /// returns null, for example because it is invisible, the search ends without trying the
        /// remaining siblings.
        /// </summary>
        public Common.HierarchicalNode GetNodeAt(Point pt)
        {
            foreach (BubbleNode n in this)
                if (n.HitTest(pt))
                    return n.GetNodeAt(pt);
            return null;
        }

        #endregion // Public Methods

        #endregion // Public Methods
    }

    internal class BubbleRootNode : BubbleNode
    {
        #region Public Constructors

        /// <summary>
        /// The children collection is replaced with an empty one; RebuildNodeHierarchy fills it
        /// from the current record.
        /// </summary>
        public BubbleRootNode(Data.HierarchicalRecord record, Bubble bubble) : base(null, record, bubble)
        {
            children = new BubbleNodes();
        }

        #endregion // Public Constructors

        #region Public Properties

        public override System.Drawing.Rectangle ClientRectangle { get { return Bounds; } }
        /// <summary>
        /// Always reports visible and ignores assignments, so the root is never hidden by depth or
        /// size limits.
        /// </summary>
        public override bool Visible
        {
            get { return true; }
            set { }
        }

        #endregion // Public Properties

        #region Public Methods

        /// <summary>
        /// Draws no background of its own, only its children.
        /// </summary>
        public override void Draw(Graphics g)
        {
            foreach (BubbleNode n in children)
                n.Draw(g);
        }

        /// <summary>
        /// Top-level nodes receive the palette color at their record index; deeper nodes derive
        /// their color from this through GetPaletteColor.
        /// </summary>
        public override Color GetPaletteColor(int index)
        {
            return bubble.Palette[index];
        }

        /// <summary>
        /// Detaches the old nodes before clearing them and empties the packer before adding new
        /// circles. Zero-valued records are skipped, the same as in the BubbleNode constructor.
        /// </summary>
        internal void RebuildNodeHierarchy()
        {
            foreach (BubbleNode n in children)
                n.DetachEvents();
            children.Clear();
            circle.Packer.Clear();
            circle.Object = this;
            if (Record?.Children != null)
                foreach (Data.HierarchicalRecord rec in Record.Children)
                    if (rec.Value != 0)
                    {
                        var node = new BubbleNode(this, rec, bubble);
                        circle.Packer.Add(node.circle);
                        children.Add(node);
                    }
            circle.Pack(true);
        }

        #endregion // Public Methods

        #region Protected Methods

        /// <summary>
        /// Uses system colors instead of the palette, because the root has no parent to ask for a
        /// color.
        /// </summary>
        protected override void UpdateStyle()
        {
            style.Update(SystemColors.ControlText, SystemColors.Control, Color.Empty, SystemColors.ControlDark, Styling.FillStyle.Solid);
        }

        #endregion // Protected Methods
    }
}
