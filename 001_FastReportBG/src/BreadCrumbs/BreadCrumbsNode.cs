/*
 * One crumb in the trail. It wraps a hierarchical node, takes its caption from the node's record
 * or from a Res.Get root string, and draws itself with the owner's normal or hover style. The
 * owning control sets the crop flags and measured size through UpdateSizes and writes the bounds
 * directly during layout.
 */
using FastReport.BG.Common;
using FastReport.BG.Data;
using FastReport.BG.Utils;
using System.Drawing;

namespace FastReport.BG.BreadCrumbs
{
    public class BreadCrumbsNode : NodeBase
    {
        #region Private Fields

        private readonly BreadCrumbs owner;
        private readonly HierarchicalNode node;

        private bool cropLeft;
        private bool cropRight;
        private Size requiredSize;
        /// <summary>
        /// Written by BreadCrumbs.UpdateSizes; stays empty until the first layout.
        /// </summary>
        internal Rectangle bounds;

        #endregion Private Fields

        #region Constructor

        public BreadCrumbsNode(BreadCrumbs owner, HierarchicalNode node) : base(node.Record)
        {
            this.owner = owner;
            this.node = node;
        }

        #endregion Constructor

        #region Override Draw

        public override void Draw(Graphics g)
        {
            Styling.Drawer.DrawBreadCrumb(g, Bounds, Style, Text, cropLeft, cropRight);

        }

        #endregion Override Draw

        #region Internal Methods

        /// <summary>
        /// Stores which ends are cropped so that Draw uses the same flags the size was measured
        /// with. Measuring always uses the normal style, even while the crumb is hovered.
        /// </summary>
        internal void UpdateSizes(bool cropLeft, bool cropRight)
        {
            this.cropLeft = cropLeft;
            this.cropRight = cropRight;
            requiredSize = Styling.Drawer.MeasureBreadCrumb(owner.Styles.BreadCrumb, Text, cropLeft, cropRight);
        }

        #endregion Internal Methods

        #region Properties

        public Size RequiredSize
        {
            get
            {
                return requiredSize;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                return bounds;
            }
        }

        public string Text
        {
            get
            {
                // Falls back to the root resource string when there is no record or its text is
                // null or empty.
                if (Record != null && !string.IsNullOrEmpty(Record.Text))
                    return Record.Text;

                return Res.Get("Strings,Root");
            }
        }

        public override Styling.Style Style
        {
            get
            {
                if (Hover)
                    return owner.Styles.BreadCrumbHover;

                return owner.Styles.BreadCrumb;
            }
        }

        public HierarchicalNode Node
        {
            get
            {
                return node;
            }
        }

        #endregion Properties
    }
}
