/*
 * Draws a tree of records as nested circles and handles drill-down, selection and a context menu
 * for it. When the data source changes, the root node rebuilds its child nodes from
 * DataSource.Root. FullUpdate then lays them out in DisplayRectangle, applies MaxDepth visibility
 * and invalidates. Painting, hit testing and layout all start at the drill-down node, or at
 * rootNode when that is null. Style and palette changes only repaint the control; each node
 * listens to the same events to refresh its own colors.
 */
using FastReport.BG.Common;
using FastReport.BG.Data;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FastReport.BG.Bubble
{
    [ToolboxItem(true)]
    public class Bubble : HierarchicalChartBase, ISupportInitialize
    {
        #region Private Fields

        /// <summary>
        /// Created once in the constructor; the Styles setter copies values in with Assign, so the
        /// Changed subscription made in the constructor stays attached.
        /// </summary>
        private readonly BubbleStyles styles;

        #endregion // Private Fields

        #region Public Events

        /// <summary>
        /// When a handler is attached, it replaces the default background, border and text drawing
        /// of every bubble, so the handler must do all the drawing itself.
        /// </summary>
        public event BubbleRecordDrawEventHandler DrawRecord;

        #endregion // Public Events

        #region Public Properties

        [Category("Appearance"),
         TypeConverter(typeof(ExpandableObjectConverter)),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BubbleStyles Styles
        {
            get { return styles; }
            set { styles.Assign(value); }
        }

        /// <summary>
        /// Square sets each circle's radius to sqrt(value/π), so the circle's area follows the
        /// value; any other setting uses the value itself as the radius. Nodes read it only when
        /// they are constructed.
        /// </summary>
        public ValueViewType ValueViewType { get; set; } = ValueViewType.Square;

        #endregion // Public Properties

        #region Public Constructors

        /// <summary>
        /// The root wraps an empty record until a data source is assigned, and the drill-down node
        /// starts at the root so drawing and hit testing always have a target.
        /// </summary>
        public Bubble() : base()
        {
            styles = new BubbleStyles();
            styles.Changed += Styles_Changed;
            Palette.Changed += Palette_Changed;
            rootNode = new BubbleRootNode(new HierarchicalRecord(), this);
            drillDownNode = rootNode;
        }

        #endregion // Public Constructors

        #region Public Methods

        public override void Draw(Graphics g)
        {
            // Anti-aliasing gives smooth circle edges; high-quality SourceOver compositing blends
            // the translucent parts of fills, such as the transparent hatch color of selected
            // records.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.CompositingMode = CompositingMode.SourceOver;
            g.CompositingQuality = CompositingQuality.HighQuality;
            (DrillDownNode ?? rootNode).Draw(g);
        }

        #endregion // Public Methods

        #region Internal Methods

        /// <summary>
        /// Called by each BubbleNode.Draw. A subscribed DrawRecord handler takes over completely;
        /// otherwise background, border and text are drawn in that order so the text sits on top.
        /// </summary>
        internal void DoDrawRecord(BubbleRecordDrawEventArgs e)
        {
            if (DrawRecord != null)
            {
                DrawRecord(this, e);
            }
            else
            {
                e.DrawBackground();
                e.DrawBorder();
                e.DrawText();
            }
        }

        #endregion // Internal Methods

        #region Protected Methods

        #region Protected Methods

        /// <summary>
        /// Does nothing while UpdateCount is nonzero. Otherwise the selection is cleared, nodes are
        /// re-laid out and visibility is reapplied before DoChange is raised.
        /// </summary>
        protected override void FullUpdate()
        {
            if (UpdateCount != 0) return;
            ClearSelection();
            UpdateLayout();
            DoChange();
        }

        #endregion // Protected Methods

        #endregion // Protected Methods

        #region Private Methods

        #region Private Methods

        /// <summary>
        /// Lays out only the current drill-down subtree inside DisplayRectangle; nodes outside it
        /// keep their previous rectangles.
        /// </summary>
        private void BuildNodes()
        {
            ((DrillDownNode ?? rootNode) as BubbleNode).Build(DisplayRectangle);
        }

        private void ContextItemClick(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // Depends on the item order built in CreateContextMenu, where index 1 is
                // Properties and index 0 is the MaxDepth submenu.
                if ((item.Owner as ContextMenuStrip).Items.IndexOf(item) == 1) // menu item #1
                { // [Properties]
                    Forms.BubbleEditorForm.Edit(this);
                }
            }
        }

        private void MaxDepthItemClick(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // Submenu layout: index 0 is Unlimited, index 1 the separator, and each later
                // index is one level deeper. For example, index 3 sets MaxDepth to 2.
                var value = (item.OwnerItem as ToolStripMenuItem).DropDownItems.IndexOf(item);
                switch (value)
                {
                    case 0: MaxDepth = 0; break; // Unlimited
                    case 1: break; // separator
                    default: MaxDepth = (value - 1); break;
                }
            }
        }

        private void Palette_Changed(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void Styles_Changed(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Bounds must be built before visibility is updated, and the repaint comes last so it sees
        /// both.
        /// </summary>
        private void UpdateLayout()
        {
            BuildNodes();
            UpdateMaxDepth();
            Invalidate();
        }

        #endregion // Private Methods

        #endregion // Private Methods

        #region Protected Methods

        #region Protected Methods

        /// <summary>
        /// Adds a MaxDepth submenu and a Properties item. strip.Items[0] is taken to be the
        /// MaxDepth entry added by the loop below.
        /// </summary>
        protected override ContextMenuStrip CreateContextMenu()
        {
            string[] menu = new string[] {
                "Strings,MaxDepth", // menu item #0
                "Strings,Properties", // menu item #1
            };

            var strip = base.CreateContextMenu();
            foreach (string s in menu)
            {
                // Entries equal to "-" become separators; every other entry is a localized menu
                // item wired to ContextItemClick.
                if (s == "-") strip.Items.Add(s);
                else strip.Items.Add(Utils.Res.Get(s), null, ContextItemClick);
            }

            var max = (strip.Items[0] as ToolStripMenuItem).DropDownItems.Add(
                Utils.Res.Get("Strings,Unlimited"), null, MaxDepthItemClick)
                as ToolStripMenuItem;
            max.Checked = MaxDepth == 0;
            // With depth d, the submenu offers levels 1 to d-2 after a separator. For example, d =
            // 4 gives Unlimited, separator, level 1, level 2; d = 2 adds the separator with no
            // levels.
            var d = rootNode.GetDepth();
            if (d > 1)
            {
                var levels = Utils.Res.Get("Strings,Levels");
                (strip.Items[0] as ToolStripMenuItem).DropDownItems.Add("-");
                for (int i = 1; i < d - 1; i++)
                {
                    var l = (strip.Items[0] as ToolStripMenuItem).DropDownItems.Add(
                        string.Format(levels, i), null, MaxDepthItemClick)
                        as ToolStripMenuItem;
                    l.Checked = MaxDepth == i;
                }
            }
            return strip;
        }

        /// <summary>
        /// DrillDownNode is cleared while the hierarchy is rebuilt, so code using it falls back to
        /// rootNode. Old nodes are detached from events before new ones are built, and layout runs
        /// before the drill-down is restored to the root.
        /// </summary>
        protected override void DataSourceChanged(object sender, EventArgs e)
        {
            DrillDownNode = null;
            rootNode.SetRecord(DataSource?.Root);
            (rootNode as BubbleRootNode).RebuildNodeHierarchy();
            FullUpdate();
            DrillDownNode = rootNode;
        }

        protected override void DrillDownChanged()
        {
            FullUpdate();
            base.DrillDownChanged();
        }

        protected override NodeBase GetNodeAt(Point pt)
        {
            return (DrillDownNode ?? rootNode).GetNodeAt(pt);
        }

        /// <summary>
        /// A point of (-1, -1) means the popup is not tied to a mouse position; the menu then opens
        /// at the bottom-right corner of the display rectangle.
        /// </summary>
        protected override bool HandleContextPopup(Point pt)
        {
            var strip = ContextMenuNeeded();
            if (pt.X == -1 && pt.Y == -1)
            {
                var r = DisplayRectangle;
                pt = new Point(r.Right, r.Bottom);
            }
            strip.Show(this, pt);
            return true;
        }

        protected override void MaxDepthChanged()
        {
            UpdateMaxDepth();
            base.MaxDepthChanged();
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            UpdateLayout();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // LastHitTestInfo is stored before the base call so click handlers can read it.
            LastHitTestInfo = HitTest(e.Location);
            if (e.Button == MouseButtons.Left)
            {
                var n = LastHitTestInfo.Node as BubbleNode;
                // Clicking empty space passes null with true; clicking a node toggles that node's
                // selection.
                SetNodeSelected(n, n == null || !n.Selected);
            }
            base.OnMouseClick(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            LastHitTestInfo = HitTest(e.Location);
            if (LastHitTestInfo.Node != null)
            {
                var n = LastHitTestInfo.Node as BubbleNode;
                // Because && binds tighter than ||, double-clicking a leaf, or the current
                // non-root drill-down node, moves up to its parent; double-clicking any other node
                // drills into it.
                if (n == DrillDownNode && DrillDownNode != rootNode || n.Children == null)
                {
                    DrillDownNode = n.Parent;
                }
                else
                {
                    DrillDownNode = n;
                }
            }
            base.OnMouseDoubleClick(e);
        }

        protected override void OnPaddingChanged(EventArgs e)
        {
            base.OnPaddingChanged(e);
            UpdateLayout();
        }

        /// <summary>
        /// Visibility depth is counted from the drill-down node as level 0, so MaxDepth limits
        /// levels below the current view, not below the root.
        /// </summary>
        protected void UpdateMaxDepth()
        {
            (DrillDownNode ?? rootNode).UpdateVisible(0, MaxDepth);
            Invalidate();
        }

        #endregion // Protected Methods

        #endregion // Protected Methods
    }
}
