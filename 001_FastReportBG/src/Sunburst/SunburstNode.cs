/*
 * Represents one segment of a sunburst chart as a node in a tree that mirrors a tree of
 * hierarchical records, and the constructor builds that tree recursively. Each node takes its fill
 * from the chart's palette and recomputes it when the chart's styles or palette raise Changed.
 * Build must run before drawing or hit testing: it stores the geometry, creates the path, and has
 * the chart lay out the next level. Draw and GetNodeAt then walk the tree, parent first.
 */
using FastReport.BG.Common;
using FastReport.BG.Data;
using FastReport.BG.Styling;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace FastReport.BG.Sunburst
{
    public class SunburstNode : HierarchicalNode
    {
        /// <summary>
        /// Both stay null until Build runs; Bounds, Draw and GetNodeAt treat a null path as nothing
        /// to show.
        /// </summary>
        private SunburstGeometry geometry;

        private GraphicsPath path;

        protected Sunburst sunburst;

        public SunburstGeometry Geometry { get { return geometry; } }

        public GraphicsPath Path { get { return path; } }

        public SunburstNode Parent { get { return (SunburstNode)parent; } }

        public SunburstNodes Children { get { return (SunburstNodes)children; } }

        public override Rectangle Bounds
        {
            get
            {
                if (path != null)
                {
                    return Rectangle.Round(path.GetBounds());
                }

                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Works on a copy, so highlighting never changes the stored style; Selected wins over
        /// Hover.
        /// </summary>
        protected virtual Style DrawStyle
        {
            get
            {
                var style = new Style();
                style.Assign(this.style);

                if (Selected)
                {
                    style.MergeWith(sunburst.Styles.RecordSelected);
                }
                else if (Hover)
                {
                    style.MergeWith(sunburst.Styles.RecordHover);
                }
                return style;
            }
        }

        public SunburstNode(SunburstNode parent, HierarchicalRecord record, Sunburst sunburst) : base(parent, record)
        {
            this.sunburst = sunburst;

            this.sunburst.Styles.Changed += new EventHandler(Styles_Changed);
            this.sunburst.Palette.Changed += new EventHandler(Palette_Changed);

            UpdateStyle();

            // Leaf records leave children null, and Draw and Build check for that.
            if (record.Children != null && record.Children.Count() > 0)
            {
                children = new SunburstNodes();
                foreach (var item in record.Children)
                {
                    children.Add(new SunburstNode(this, item, sunburst));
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
        /// A hidden node skips its whole subtree. Children draw after their parent, so they paint
        /// over it.
        /// </summary>
        public override void Draw(Graphics g)
        {
            if (!Visible)
            {
                return;
            }

            if (path != null)
            {
                var args = new SunburstRecordDrawEventArgs(g, geometry, path, DrawStyle, this.Record);
                sunburst.DoDrawRecord(args);
            }

            if (children != null)
            {
                foreach (SunburstNode child in children)
                {
                    child.Draw(g);
                }
            }
        }

        /// <summary>
        /// The fill starts as the parent's palette lookup, and a DoGetNodeColor handler may replace
        /// it before it is stored.
        /// </summary>
        protected virtual void UpdateStyle()
        {
            this.style.Assign(this.sunburst.Styles.Record);

            var args = new GetNodeColorEventArgs(this, this.Parent.GetPaletteColor(Record.Index));
            sunburst.DoGetNodeColor(args);

            this.style.FillColor = args.Color;
        }

        /// <summary>
        /// Ignores index and asks upward with this node's own Record.Index, so deep nodes get their
        /// top-level ancestor's palette color. For example, a level-2 node asks its parent; that
        /// parent has Record.Index 1, so it gets Palette[1] from the root.
        /// </summary>
        public virtual Color GetPaletteColor(int index)
        {
            return this.Parent.GetPaletteColor(Record.Index);
        }

        /// <summary>
        /// Returns null before any Build call, since there is no path to test yet, and for a
        /// hidden node. A hit on a node is returned before its children are searched.
        /// </summary>
        public override HierarchicalNode GetNodeAt(Point pt)
        {
            if (path == null || !Visible)
            {
                return null;
            }
            else if (path.IsVisible(pt))
            {
                return this;
            }
            else if (children != null)
            {
                return Children.GetNodeAt(pt);
            }
            else
            {
                return null;
            }
        }

        public virtual void Build(SunburstGeometry geometry)
        {
            this.geometry = geometry;

            // Level 0 gets a full circle of radius DeltaRadius; any other level gets a ring sector
            // between MinRadius and MaxRadius.
            if (geometry.Level == 0)
            {
                var radius = geometry.DeltaRadius;

                this.path = new GraphicsPath();
                this.path.AddEllipse(
                    new RectangleF(geometry.Center.X - radius, geometry.Center.Y - radius, 2 * radius, 2 * radius)
                );
            }
            else
            {
                this.path = Drawer.CreateDoughnutSectorPath(geometry.StartAngle, geometry.SweepAngle, geometry.Center, geometry.MinRadius, geometry.MaxRadius);
            }

            if (children != null)
            {
                // Children are laid out one level deeper from this node's geometry, after this
                // node's own path exists.
                sunburst.NewLayoutBuilder(new SunburstGeometry(this.geometry, geometry.Level + 1), this).BuildLayout();
            }
        }
    }
}
