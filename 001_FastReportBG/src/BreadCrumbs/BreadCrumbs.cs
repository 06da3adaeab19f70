/*
 * A Windows Forms control that shows the path from the root to the attached view's current
 * drill-down node as a row of clickable crumbs. Assigning DrillDownView subscribes to the view's
 * change event. That assignment and every later change rebuild the crumb list root first, force
 * the control height to the measured crumb height plus padding, and lay the crumbs out left to
 * right, centered in the display area. Measuring happens inside the RequiredSize getter, which
 * also tells each crumb whether it is first or last, so layout must read RequiredSize before it
 * reads any crumb's own size. A left click on a crumb drills the view to that crumb's node.
 */
using FastReport.BG.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FastReport.BG.BreadCrumbs
{
    [ToolboxItem(true)]
    public class BreadCrumbs : ChartBase
    {
        #region Private Fields

        /// <summary>
        /// Attached view; while it is null the trail is empty and the control keeps one text line
        /// of height.
        /// </summary>
        private IDrillDownSupport drillDownView;
        private BreadCrumbsStyles styles = new BreadCrumbsStyles();
        /// <summary>
        /// Crumbs in order, root first; UpdateCrumbs rebuilds the list wholesale, and UpdateSizes
        /// writes each crumb's bounds.
        /// </summary>
        private readonly List<BreadCrumbsNode> breadCrumbs = new List<BreadCrumbsNode>();

        #endregion Private Fields

        #region Constructor

        public BreadCrumbs()
            : base()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, false);

            // Style edits only repaint and do not remeasure, so a style change that alters crumb
            // sizes reaches the layout only at the next resize or drill-down change.
            styles.Changed += Styles_Changed;
            // When this changes the size, OnClientSizeChanged runs UpdateLayout, which replaces
            // the height with DefaultSize.Height.
            ClientSize = Size.Empty;
        }

        #endregion Constructor

        #region Event Handlers

        private void Styles_Changed(object sender, EventArgs e)
        {
            Invalidate();
        }

        #endregion Event Handlers

        #region Private Methods

        /// <summary>
        /// Recurses to the parent before adding, so the list comes out root first: for root &gt; A
        /// &gt; B it yields [root, A, B]. The recursion stops at a null parent.
        /// </summary>
        private void FillCrumbs(HierarchicalNode recordVisual)
        {
            if (recordVisual == null)
                return;

            FillCrumbs(recordVisual.Parent);
            breadCrumbs.Add(new BreadCrumbsNode(this, recordVisual));
        }

        private void UpdateCrumbs()
        {
            breadCrumbs.Clear();
            FillCrumbs(DrillDownNode);
        }

        private void UpdateSizes()
        {
            // Nothing to place when the list is empty.
            if (breadCrumbs.Count - 1 == -1)
                return;

            Rectangle r = DisplayRectangle;
            // Reading RequiredSize also remeasures every crumb through
            // BreadCrumbsNode.UpdateSizes, and the loop below reads those fresh sizes.
            Size sz = RequiredSize;
            // Shrinks the rectangle by half the slack on each side to center the row: a 200-wide
            // area and a 120-wide row inflate by -40, giving X+40 and width 120.
            r.Inflate(-(r.Width - sz.Width) / 2, -(r.Height - sz.Height) / 2);

            foreach (BreadCrumbsNode visual in breadCrumbs)
            {
                sz = visual.RequiredSize;
                Rectangle r2 = new Rectangle(r.X, r.Y, sz.Width, sz.Height);
                visual.bounds = r2;
                // Each crumb starts where the previous one ends, with no gap.
                r.X += sz.Width;
                r.Width -= sz.Width;
            }
        }

        private void DoDrillDownChange(object sender, EventArgs e)
        {
            FullUpdate();
        }

        private void UpdateLayout()
        {
            Size sz = ClientSize;
            // Only the height is forced, to RequiredSize height plus vertical padding; the width
            // stays as set. Setting ClientSize re-enters through OnClientSizeChanged, and that
            // second pass finds the heights equal and does not set it again.
            sz.Height = DefaultSize.Height;

            if (sz.Height != ClientSize.Height)
                ClientSize = sz;

            UpdateSizes();
            Invalidate();
        }

        private void FullUpdate()
        {
            UpdateCrumbs();
            UpdateLayout();
        }

        #endregion Private Methods

        #region Properties

        public IDrillDownSupport DrillDownView
        {
            get
            {
                return drillDownView;
            }
            set
            {
                // Unhooks the old view first so its changes no longer rebuild this control.
                if (drillDownView != null)
                    drillDownView.DrillDownChange -= DoDrillDownChange;

                drillDownView = value;

                if (drillDownView != null)
                    drillDownView.DrillDownChange += DoDrillDownChange;

                // Rebuilds even when null is assigned, which leaves the trail empty.
                FullUpdate();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HierarchicalNode DrillDownNode
        {
            get
            {
                if (drillDownView == null)
                    return null;

                // Also yields null when the view's node is not a HierarchicalNode, giving an empty
                // trail.
                return drillDownView.DrillDownNode as HierarchicalNode;
            }
            set
            {
                // Requires DrillDownView to be assigned. The node is handed to the view, and the
                // trail is rebuilt only if the view raises DrillDownChange.
                drillDownView.DrillDownNode = value;
            }
        }

        [Category("Appearance")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BreadCrumbsStyles Styles
        {
            get
            {
                return styles;
            }
            set
            {
                // Copies into the existing instance, so the Changed subscription made in the
                // constructor stays in place.
                styles.Assign(value);
            }
        }

        #endregion Properties

        #region Protected Properties

        protected override Padding DefaultPadding
        {
            get
            {
                return new Padding(5);
            }
        }

        protected Size RequiredSize
        {
            get
            {
                Size result = Size.Empty;
                int end = breadCrumbs.Count - 1;

                // With no crumbs, the size is one line of sample text plus the drawer's crumb
                // spacing above and below, so the control never collapses to zero height.
                if (end == -1)
                {
                    result = TextRenderer.MeasureText("Fj", Font);
                    result.Height += Styling.Drawer.breadCrumbSpacing * 2;
                    return result;
                }
                else
                {
                    for (int i = 0; i <= end; i++)
                    {
                        // Only the first crumb is cropped on the left and only the last on the
                        // right; a single crumb gets both flags. The row is as wide as all the
                        // crumbs together and as tall as the tallest one.
                        breadCrumbs[i].UpdateSizes(i == 0, i == end);
                        Size sz = breadCrumbs[i].RequiredSize;
                        result.Width += sz.Width;
                        result.Height = Math.Max(result.Height, sz.Height);
                    }
                }
                return result;
            }
        }

        protected override Size DefaultSize
        {
            get
            {
                Size result = RequiredSize;
                result.Height += Padding.Vertical;
                result.Width += Padding.Horizontal;
                return result;
            }
        }

        #endregion Protected Properties

        #region Protected Methods

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // Lays out again on every resize so the row stays centered.
            UpdateLayout();
        }

        protected override NodeBase GetNodeAt(Point pt)
        {
            // The first crumb whose bounds contain the point wins; null means empty space.
            foreach (BreadCrumbsNode visual in breadCrumbs)
                if (visual.Bounds.Contains(pt))
                    return visual;

            return null;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            LastHitTestInfo = HitTest(e.Location);

            if (e.Button == MouseButtons.Left)
            {
                if (LastHitTestInfo.Type == HitTestType.Node)
                {
                    // Drills the view to the clicked crumb's node; clicking the last crumb assigns
                    // the current node again.
                    DrillDownNode = (LastHitTestInfo.Node as BreadCrumbsNode).Node;
                }
            }

            base.OnMouseUp(e);
        }

        #endregion Protected Methods

        #region Override Draw

        public override void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (BreadCrumbsNode visual in breadCrumbs)
                visual.Draw(g);
        }

        #endregion Override Draw
    }
}
